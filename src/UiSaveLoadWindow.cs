/*
 * Drives a save/load slot list that opens from the camp menu or elsewhere and reads every save
 * header, keeping the readable ones in m_saveDataList in slot order. In Save mode a blank "new"
 * entry sits at the top while fewer than 100 saves exist. Selection is tracked through the
 * infinite scroll view: the selected scroll item's index is the position in m_saveDataList.
 * m_isProcessing gates Update, clicks, Open and Close while list loading, save, load or delete
 * coroutines run, and each flow clears it when it ends. Closing finishes in the close animation
 * callback, which hides the window and calls the caller's onClose.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
public class UiSaveLoadWindow : UiBaseWindow
{
	public enum Type
	{
		Save,
		Load,
	}

	/// <summary>
	/// One row of the list: the slot parameters from the save list, the header read for that slot,
	/// and whether the row is the blank entry for writing a new save.
	/// </summary>
	public class SaveDataInfo
	{
		public bool isNew;
        public int index
		{
			get{ return m_param.slotNumber; }
			set{ m_param.userParam = value; }
		}
		public SaveDataInterface.SaveDataListParameter m_param = new SaveDataInterface.SaveDataListParameter();
		public SaveDataManager.SaveDataHeader m_header = new SaveDataManager.SaveDataHeader();

		public string GetTitleText()
		{
			return	m_header.m_scenarioProgress;
		}

		public string GetDateText()
		{
			// The master-data text is used as the DateTime format string, so the date layout comes
			// from data rather than code.
			var text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU2001");
			return m_param.saveDate.ToString(text);
		}

		public string GetTimeText()
		{
			var text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU2002");
			return m_param.saveDate.ToString(text);
		}

		public string GetLocationText()
		{
			return	m_header.m_floorId;
		}
	}

	/// <summary>
	/// Inspector-bound widgets for one character portrait in the detail panel; SetDetail fills them
	/// in order and hides any that have no character.
	/// </summary>
	[System.Serializable]
	private class CharacterObjects
	{
		public GameObject	m_go;
		public Image		m_imgIcon;
		public Text			m_txtName;
		public Text			m_txtLevel;
	}

	[SerializeField] UiPauseController	m_pauseCtrl;
	[SerializeField] GameObject			m_goSaveLoadWindow;
	[SerializeField] GameObject			m_goDetailWindow;
	[SerializeField] Text				m_txtLocation;
	[SerializeField] CharacterObjects[]	m_characterObjects;

	[SerializeField]
	private UiSelectableController		m_btnDelete;
	
	[SerializeField]
	private UiSelectableController		m_btnClose;

	[SerializeField]
    private UiInfiniteScrollItemBase	m_scrollItemBase;

	[SerializeField]
	private Sprite m_spriteButton;

	[SerializeField]
	private Sprite m_spriteButtonNew;

	[SerializeField]
	private Sprite[] m_spriteCharacters;

	[SerializeField]
	private Sprite m_spriteHelmetCP0008;

	[SerializeField]
	private UiMenuName m_uiMenuName;
	[SerializeField] GameObject m_goBackground;

	[SerializeField]
	private UiAutoScrollToSelectedItem m_uiAutoScrollToSelectedItem;

	private System.Action	m_onClose;
	private Type			m_type = Type.Load;
	private bool			m_isCallFromCamp; //カンプメニューから開く時にｔｒｕｅ

	/// <summary>
	/// Starts at -1 so the first comparison in Update against a real selection differs, which
	/// forces the first sprite and detail refresh.
	/// </summary>
	private int m_prevSelectIndex = -1;
	/// <summary>
	/// True while the list loads or a save, load or delete flow runs; Update, clicks, Open and
	/// Close all return early while it is set.
	/// </summary>
	private bool m_isProcessing;
	private int m_listIndexDeleted; //削除されたインデックス

	private List<SaveDataInfo> m_saveDataList = new List<SaveDataInfo>();

	 public override bool showing
	 {
	 	get{ return gameObject.activeSelf; }
	 }

	 public bool playingAnimation
	 {
	 	get
	 	{
	 		return animCtrl != null && animCtrl.playing == true;
	 	}
	 }

	/// <summary>
	/// Slot index chosen by the last save or load, or -1 after Open or a close through the Close
	/// button, so a caller can read the outcome.
	/// </summary>
	public int selectIndex
	{
		get;
		private set;
	}

	public List<SaveDataInfo> saveDataList
	{
		get{ return m_saveDataList; }
	}

	/// <summary>
	/// Sets the window inactive and binds Cross to Close and Triangle to Delete. The list is still
	/// empty here, so the scroll view starts with zero items until OpenCoroutine rebuilds it.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		m_pauseCtrl.SetIgnorePauseFlag( PauseFlag.Menu );

		SetActive( false );

		AddInputToClickUi( KeyConfig.Cross, m_btnClose );
		AddInputToClickUi( KeyConfig.Triangle, m_btnDelete );

		AddClickUiAction( m_btnClose, OnBtnCloseClicked );
		AddClickUiAction( m_btnDelete, OnBtnDeleteClicked );

		m_btnClose.DisableSelect();
		m_btnDelete.DisableSelect();

		// Rows are grouped selectUiNum to a scroll item, rounding up; for example 7 entries with 1
		// per item gives 7 items.
		var itemMaxCount	= Mathf.CeilToInt((float)m_saveDataList.Count / (float)m_scrollItemBase.selectUiNum);

		m_infiniteScrollView.Initialize( itemMaxCount );

		SetScrollItemClickUiAction(this.OnBtnSaveDataClicked);
        m_btnClose.seIdClicked = 1;
    }

	/// <summary>
	/// Runs only when nothing is loading or saving and neither this window nor the camp menu's
	/// child animations are playing. The selection before base.Update is kept so edge wraps and
	/// paging apply only when base navigation did not move the cursor.
	/// </summary>
	protected override void Update()
	{
		if(m_isProcessing){ return; }

		if(SingletonMonoBehaviour<UiManager>.instance.uiCampMenuWindow.isPlayingChildAnimation){ return; }

		if(animCtrl.playing){ return; } //アニメーションが再生中なら何もしない
		
		// Called every active frame so the help bar comes back after dialogs or the opening in
		// Open have closed it.
		SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open( UiButtonHelpWindow.Type.SaveDataList );
		
		var oldSelectingUi = selectingUi;

		base.Update();

		//下入力処理
		if( selectingUi == oldSelectingUi && m_infiniteScrollView.itemMaxCount >= 2)
		{
			//keyがinputUpならスタート地点と終了地点をくっつける
			if(inputUp)
			{	
				// Pressing up at the top wraps to the last item; the selection is cleared first so
				// the scroll jump does not act on the old item.
				SetSelectUi(null, false);
				m_infiniteScrollView.Scroll(m_infiniteScrollView.itemMaxCount - 1, true);
				SetSelectUi(m_infiniteScrollView.GetScrollItem(m_infiniteScrollView.itemMaxCount - 1).m_selectUis[0], true);
			}

			//keyがinputDownなら終了地点とスタート地点をくっつける
			else if (inputDown)
			{
				SetSelectUi(null, false);
				m_infiniteScrollView.Scroll(0, true);
				SetSelectUi(m_infiniteScrollView.GetScrollItem(0).m_selectUis[0], true);
			}

			// Paging moves by one screen of items and clamps at the end; for example item 3 with 5
			// items shown and 6 items in total goes to 8, clamped to 5.
			if( inputR2 || repeatR2 )
			{
				var itemIndex = selectingUi.m_parentScrollItem.index;

				itemIndex += m_infiniteScrollView.displayItemNum;
				itemIndex = Mathf.Min(itemIndex, m_infiniteScrollView.itemMaxCount - 1);

				m_infiniteScrollView.Scroll(itemIndex, true);
				SetSelectUi(m_infiniteScrollView.GetScrollItem(itemIndex).m_selectUis[0], true);
				// Forces the viewport onto the new selection, which the jump may have placed off
				// screen.
				m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
			}
			else if( inputL2 || repeatL2 )
			{
				var itemIndex = selectingUi.m_parentScrollItem.index;

				itemIndex -= m_infiniteScrollView.displayItemNum;
				itemIndex = Mathf.Max(itemIndex, 0);

				m_infiniteScrollView.Scroll(itemIndex, true);
				SetSelectUi(m_infiniteScrollView.GetScrollItem(itemIndex).m_selectUis[0], true);
				m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
			}
		}

		{
			// Compares slot indexes rather than UI objects, so the sprite and detail panel are
			// redrawn only when the selected save actually changes, including changing to no
			// selection (-1).
			var saveDataInfo = GetSelectingSaveDataInfo();
			int index = saveDataInfo != null ? saveDataInfo.index : -1;

			if(index != m_prevSelectIndex)
			{
				UpdateButtonSprite();
				SetDetail();
				m_prevSelectIndex = index;
			}
		}
	}

	public void OnBtnCloseClicked( UiSelectableController clickedUi )
	{
		selectIndex = -1;
		Close();
	}

	public void OnBtnDeleteClicked( UiSelectableController clickedUi )
	{
		if(!showing || (animCtrl != null && animCtrl.playing))
		{
			return;
		}

		// Runs on the shared CoroutineManager rather than on this component, so the flow keeps
		// going even if this object is deactivated.
		SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine( DeleteFlowCoroutine() );
	}

	public void OnBtnSaveDataClicked( UiSelectableController clickedUi )
	{
		if(!showing || (animCtrl != null && animCtrl.playing))
		{
			return;
		}

		if( m_isProcessing ){ return; }
		
		switch( m_type )
		{
			case Type.Save:
				SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine( SaveFlowCoroutine() );
				break;
			
			case Type.Load:
				SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine( LoadFlowCoroutine() );
				break;
		}
	}
	
	public override void SetActive( bool active )
	{
		base.SetActive( active );
	}

	/// <summary>
	/// Refused while already showing, animating or processing. m_isProcessing is set before the
	/// animation and the list load start, and only OpenCoroutine's completion clears it, so no
	/// input is handled until the list is built.
	/// </summary>
	public void Open( Type type,bool isActiveBackground,bool isCallFromCamp,System.Action onClose = null )
	{
		if(showing || (animCtrl != null && animCtrl.playing))
		{
			return;
		}
		
		if(m_isProcessing)
		{
			return;
		}
		
		m_type	    = type;
		m_onClose	= onClose;
		m_isProcessing	= false;

		selectIndex = -1;
		m_listIndexDeleted = -1;

		m_isCallFromCamp = isCallFromCamp;

		//メニュー名の設定
		SetMenuName();

		this.SetActive(true);

		m_goBackground.SetActive(isActiveBackground);

		//フェード開始
		m_isProcessing = true;

		if(m_isCallFromCamp)
		{
			m_uiMenuName.SetActive(false);
            SingletonMonoBehaviour<UiManager>.instance.uiMenuTitleWindow.Open();
			PlayAnimationCampOpen();
        }
		else
		{
			m_uiMenuName.SetActive(true);
			PlayAnimationOpen();
		}

		//セーブデータの一覧をロードする
		SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
		SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine( OpenCoroutine() ); //このタイミングで詳細を表示させる
	}

	/// <summary>
	/// Hides the scroll list while headers load, then builds the scroll view from the finished list
	/// and shows the first entry's details.
	/// </summary>
	IEnumerator OpenCoroutine()
	{
		// ロード中だけスクロールリストを非アクティブにしておきます
		m_goSaveLoadWindow.SetActive(false);

		yield return CreateSaveDataListCoroutine();
		
		// ロード完了後、アクティブに戻します
		m_goSaveLoadWindow.SetActive(true);

		InitializeScrollView();
		SetDetail();
		
		m_isProcessing = false;
	}

	/// <summary>
	/// Only starts the close animation; the window is hidden and onClose is called later, in
	/// OnFinishOrCancelClose. Save and load flows clear m_isProcessing before calling this because
	/// it is ignored while the flag is set.
	/// </summary>
	public void Close()
	{
		if(!showing || (animCtrl != null && animCtrl.playing))
		{
			return;
		}

		if( m_isProcessing ){ return; }
		
		if(m_isCallFromCamp)
		{
			SingletonMonoBehaviour<UiManager>.instance.uiMenuTitleWindow.Close();
			PlayAnimationCampClose();
		}
		else
		{
			PlayAnimationClose();
		}
	}

	/// <summary>
	/// Sizes the scroll view to the current list and selects the first row when there is one, so a
	/// Save opening lands on the new entry.
	/// </summary>
	void InitializeScrollView()
	{

		var itemMaxCount	= Mathf.CeilToInt((float)m_saveDataList.Count / (float)m_scrollItemBase.selectUiNum);

		//スクロールビューの初期化
		m_infiniteScrollView.Initialize( itemMaxCount );

		if (m_saveDataList.Count > 0)
		{		
			SetSelectUi(m_infiniteScrollView.m_scrollItemList[0].m_selectUis[0], false);
		}
		else
		{
			SetSelectUi(null, false);
		}

        UpdateButtonSprite();
	}

	/// <summary>
	/// Rebuilds the view after a deletion and keeps the cursor where the deleted row was, clamped
	/// to the new last row; for example deleting row 3 of 4 leaves 3 rows and selects row 2.
	/// </summary>
	void ResetScrollView()
	{
		var itemMaxCount = Mathf.CeilToInt((float)m_saveDataList.Count / (float)m_scrollItemBase.selectUiNum);
		m_infiniteScrollView.SetItemMaxCount( itemMaxCount );
		for( var i = 0; i < m_infiniteScrollView.m_scrollItemList.Count; ++i )
		{
			var scrollItem = m_infiniteScrollView.m_scrollItemList[i] as UiSaveLoadListItem;
			if( scrollItem != null )
			{ 
				scrollItem.ResetItem();
			}
		}
		
		if (m_saveDataList.Count <= 0)
		{		
			SetSelectUi(null, false);
		}
		else
		{
			var itemIndex = m_listIndexDeleted;
			if(itemIndex >= m_saveDataList.Count)
			{
				itemIndex = m_saveDataList.Count - 1;
			}
			var scrollItem = m_infiniteScrollView.GetScrollItem( itemIndex ) as UiSaveLoadListItem;
			if (scrollItem != null)
			{
				SetSelectUi(scrollItem.m_selectUis[0], false);
			}
		}

		//ボタンの画像を更新
		UpdateButtonSprite();
	}

	/// <summary>
	/// Save and Load use different title texts; the Save title also gets the camp menu Save icon,
	/// but only when opened from the camp menu.
	/// </summary>
	void SetMenuName()
	{
		switch(this.m_type)
		{
			case Type.Save : 
				{
					if(m_isCallFromCamp)
					{
						SingletonMonoBehaviour<UiManager>.instance.uiMenuTitleWindow.SetText(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData( "MNU0019" ));
						SingletonMonoBehaviour<UiManager>.instance.uiMenuTitleWindow.SetIcon(UiCampMenuWindowTop.MenuButton.Save);
					}
					else
					{
						m_uiMenuName.SetText( SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData( "MNU0019" ) );
					}
				} 
			break;
			
			case Type.Load : 
				{
					if(m_isCallFromCamp)
					{
						SingletonMonoBehaviour<UiManager>.instance.uiMenuTitleWindow.SetText(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData( "MNU0020" ));
					}
					else
					{
						m_uiMenuName.SetText( SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData( "MNU0020" ) );
					}
				} 
			break;
		}
	}

	/// <summary>
	/// Hidden when nothing is selected or the new entry is selected, since neither has a header to
	/// show.
	/// </summary>
	void SetDetail()
	{	
		var saveDataInfo = GetSelectingSaveDataInfo();
		if(saveDataInfo == null)
		{
			m_goDetailWindow.SetActive( false );
			return;
		}

		if(saveDataInfo.isNew)
		{
			m_goDetailWindow.SetActive( false );
			return;
		}

		m_goDetailWindow.SetActive( true );

		//場所の文字列
		m_txtLocation.text = saveDataInfo.GetLocationText();

		//現在選択しているインデックスのデータを取ってくる
		var indexList = new List<int>();
		// Keeps only the party slots whose saved level is above zero; for example levels 5, 0, 3
		// give indexes 0 and 2, shown in the first two portrait objects while the rest are hidden.
		for(var i = 0; i < Common.m_playerCharacterIdArray.Length; ++i)
		{
			if(saveDataInfo.m_header.m_playerLevel[i] <= 0)
			{
				continue;
			}

			indexList.Add(i);
		}
			
		//オブジェクトの設定
		for(var i = 0; i < m_characterObjects.Length; ++i)
		{
			if(i >= indexList.Count)
			{
				m_characterObjects[i].m_go.SetActive( false );
				continue;
			}

			m_characterObjects[i].m_go.SetActive( true );

			var characterIndex = indexList[i];

			m_characterObjects[i].m_txtName.text   = saveDataInfo.m_header.m_playerName[ characterIndex ];
			m_characterObjects[i].m_txtLevel.text  = saveDataInfo.m_header.m_playerLevel[ characterIndex ].ToString();
			Sprite characterSprite = null;
            switch (Common.m_playerCharacterIdArray[characterIndex])
            {
                // The header's parameter for this character picks the sprite: the regular sprite
                // when it is 1, otherwise the helmet sprite.
                case "CP_0008":
                    if (saveDataInfo.m_header.m_playerParameter[characterIndex] == 1)
                    {
                        characterSprite = m_spriteCharacters[characterIndex];
                    }
                    else
                    {
                        characterSprite = m_spriteHelmetCP0008;
                    }
                    break;
                default:
                    characterSprite = m_spriteCharacters[characterIndex];
                    break;
            }
            m_characterObjects[i].m_imgIcon.sprite = characterSprite;
		}
	}
	
	//セーブ処理
	System.Collections.IEnumerator SaveFlowCoroutine()
	{
		// Overwriting an existing save asks for confirmation first; the new entry skips the
		// dialog. selectIndex is recorded before the dialog, so it keeps the slot even if the
		// player answers No.
		var selectingSaveDataInfo = GetSelectingSaveDataInfo();
		if(selectingSaveDataInfo == null)
		{
			yield break;
		}

		m_isProcessing	 = true;
		selectIndex = selectingSaveDataInfo.index;

		if(!selectingSaveDataInfo.isNew)
		{
			var message = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0901");
			message = message.Replace("<SAVEDATA>",selectingSaveDataInfo.GetTitleText());

			UiCommon.ShowYesNoSelectWindow(message);
			// Waits for the shared yes/no window to close before reading the answer.
			yield return new WaitWhile(() =>{ return SingletonMonoBehaviour<UiManager>.instance.uiSystemSelectWindow.showing == true;});
			
			if( UiCommon.IsSelectNo() )
			{
				m_isProcessing = false;
				yield break;
			}
		}

		yield return UiCommon.SaveFlow(selectingSaveDataInfo.index);
		
		m_isProcessing = false;
		Close();
	}
	
	//ロード処理
	System.Collections.IEnumerator LoadFlowCoroutine()
	{
		var selectingSaveDataInfo = GetSelectingSaveDataInfo();
		if(selectingSaveDataInfo == null)
		{
			yield break;
		}

		m_isProcessing    = true;
		selectIndex = selectingSaveDataInfo.index;

		yield return UiCommon.LoadFlow(selectingSaveDataInfo.index,OnLoadSuccess,OnLoadError);
	}

	void OnLoadSuccess()
	{
		m_isProcessing = false;
		Close();
	}

	void OnLoadError()
	{
		m_isProcessing = false;
	}

	//セーブデータ削除
	System.Collections.IEnumerator DeleteFlowCoroutine()
	{
		var selectingSaveDataInfo = GetSelectingSaveDataInfo();
		// The new entry and an empty selection cannot be deleted; they only get sound effect 3.
		if(selectingSaveDataInfo == null || selectingSaveDataInfo.isNew)
		{
			SingletonMonoBehaviour<SoundManager>.instance.PlaySe(3);
			yield break;
		}
		
		SingletonMonoBehaviour<SoundManager>.instance.PlaySe(0);
		m_isProcessing = true;

		{
			var message = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0909");
			message = message.Replace("<SAVEDATA>",selectingSaveDataInfo.GetTitleText());
	
			//ダイアログ
			UiCommon.ShowYesNoSelectWindow(message);
			yield return new WaitWhile(() =>{ return SingletonMonoBehaviour<UiManager>.instance.uiSystemSelectWindow.showing == true;});
		}
		
		if(UiCommon.IsSelectNo())
		{
			m_isProcessing= false;
			yield break;
		}
		
		
		SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.StartProcess();
		SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.Delete(selectingSaveDataInfo.index);

		// Polls each frame until the save interface is no longer Busy, then resets its state
		// before reading the result below.
		for(;;)
	    {
	        if( SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.processState != SaveDataInterface.ProcessState.Busy )
	        {
	        	SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.ResetState();
	            break;
	        }
	        yield return null;
	    }

	    if(SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.processResult != SaveDataInterface.ProcessResult.Success)
	    {
	    	SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open( SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData( "MNU0908" ) );
			yield return new WaitWhile(() =>{ return  SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true;} );
	    	
			m_isProcessing = false;
			yield break;
	    }

	    // The success message is opened now but waited on only at the end, so the list is rebuilt
	    // behind it.
	    SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open( SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData( "MNU0907" ) );

		// The removed position is recorded for ResetScrollView to reselect.
		m_listIndexDeleted = m_saveDataList.IndexOf(selectingSaveDataInfo);
		m_saveDataList.Remove(selectingSaveDataInfo);

		// In Save mode a deletion may leave room for a new save, for example when 100 saves filled
		// every slot and no new entry existed, so a new entry is put back at the top.
		if(m_type == Type.Save)
		{
			var saveData = GetNewSaveDataInfo();
			if(saveData == null)
			{
				var saveDataInfo = new SaveDataInfo(); 
				saveDataInfo.isNew = true;
				saveDataInfo.index = -1;
				m_saveDataList.Insert(0, saveDataInfo);
			}
		}

		SetNewSaveDataIndex();
		ResetScrollView();
		SetDetail();

		yield return new WaitWhile(() =>{ return SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true;} );
		m_isProcessing = false;
	}

	/// <summary>
	/// GetHeaderData runs one slot at a time and waits while the interface is Busy before checking
	/// the header. Entries with an invalid header are dropped, so the list can be shorter than the
	/// files found.
	/// </summary>
	System.Collections.IEnumerator CreateSaveDataListCoroutine()
	{
		m_saveDataList.Clear();

		SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.StartProcess();
		
		SaveDataInterface.SaveDataListParameter[] list;
		SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.GetSaveDataList(out list);

		if( IsPossibleCreateNewSaveData( list ) )
		{
			var saveDataInfo = new SaveDataInfo();
			saveDataInfo.isNew = true;
			saveDataInfo.index = -1;
			m_saveDataList.Add(saveDataInfo);
		}
		

		for(var i = 0; i < list.Length; ++i)
		{
			var saveData = new SaveDataInfo();
			saveData.m_param = list[i];

			//ファイルが存在しても、読み込みに失敗しする場合があるので、それをチェック
			SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.GetHeaderData(saveData.m_param.slotNumber, out saveData.m_header);
			yield return new WaitWhile(() =>{ return SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.processState == SaveDataInterface.ProcessState.Busy; } );
			
			if(saveData.m_header.m_isInvalid)
			{
				continue;	
			}
			
			m_saveDataList.Add(saveData);
		}

		SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.EndProcess();

		SetNewSaveDataIndex();
	}

	/// <summary>
	/// Returns null for an empty list, no selection, or a scroll item past the end of the list.
	/// </summary>
	SaveDataInfo GetSelectingSaveDataInfo()
	{
		if( m_saveDataList.Count <= 0){ return null; }

		if(selectingUi == null)
		{
			return null;
		}

		if(selectingUi.m_parentScrollItem.index >= m_saveDataList.Count)
		{
			return null;
		}

		return m_saveDataList[ selectingUi.m_parentScrollItem.index ];
	}

	/// <summary>
	/// Gives the new entry the lowest value from 1 to 100 that no entry reports as its index, for
	/// example 3 when entries report 1, 2 and 4. With no new entry it does nothing.
	/// </summary>
	void SetNewSaveDataIndex()
	{
		var saveData = GetNewSaveDataInfo();
		if(saveData == null)
		{
			return;
		}

		for(var i = 1; i <= 100; ++i)
		{
			if(m_saveDataList.Find(x => {return x.index == i;}) == null)
			{
				saveData.index = i;
				break;
			}
		}
	}

	SaveDataInfo GetNewSaveDataInfo()
	{
		for(var i = 0; i < m_saveDataList.Count; ++i)
		{
			if(m_saveDataList[i].isNew)
			{
				return m_saveDataList[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Only Save mode offers a new entry, and only while fewer than 100 saves are listed.
	/// </summary>
	bool IsPossibleCreateNewSaveData(SaveDataInterface.SaveDataListParameter[] list)
	{
		if(m_type != Type.Save)
		{
			return false;
		}

		if(list.Length >= 100)
		{
			return false;
		}

		return true;
	}

	int GetSaveDataInfoNum()
	{
		var num = 0;
		for(var i = 0; i < m_saveDataList.Count; ++i)
		{
			num += m_saveDataList.Count;
		}

		return num;
	}

	/// <summary>
	/// Uses the new-entry sprite for the blank entry and the normal sprite for every other row that
	/// GetScrollItem returns; rows it does not return are skipped.
	/// </summary>
	void UpdateButtonSprite()
	{
		for(var i = 0; i < m_saveDataList.Count; ++i)
		{
			var scrollItem = m_infiniteScrollView.GetScrollItem(i) as UiSaveLoadListItem;
			if(scrollItem == null){ continue; }

			Sprite sprite = m_spriteButton;
			if(m_saveDataList[scrollItem.index].isNew)
			{
				sprite = m_spriteButtonNew;
			}

			scrollItem.SetSprite(sprite);
		}
	}

	/// <summary>
	/// The camp-menu variant plays the plain open animation; the other path uses the fade
	/// animation. Both finishing and cancelling use the same callback.
	/// </summary>
	void PlayAnimationCampOpen()
	{
		animCtrl.Play("SaveLoad_Window@open", false, 0f, 1f, 0f, null, OnFinishOrCancelOpen, OnFinishOrCancelOpen );
	}
	
	void PlayAnimationOpen()
	{
		animCtrl.Play("SaveLoad_Window@fadeopen", false, 0f, 1f, 0f, null, OnFinishOrCancelOpen, OnFinishOrCancelOpen );
	}
	
	void OnFinishOrCancelOpen()
	{

	}

	void PlayAnimationCampClose()
	{
		animCtrl.Play("SaveLoad_Window@close", false, 0f, 1f, 0f, null, OnFinishOrCancelClose, OnFinishOrCancelClose );
	}
	
	void PlayAnimationClose()
	{
		animCtrl.Play("SaveLoad_Window@fadeclose", false, 0f, 1f, 0f, null, OnFinishOrCancelClose, OnFinishOrCancelClose );
	}


	/// <summary>
	/// Runs when the close animation finishes or is cancelled: hides the help bar and the window,
	/// clears the selection, and only then calls the caller's onClose.
	/// </summary>
	void OnFinishOrCancelClose()
	{
		SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
		SetActive( false );
		SetSelectUi(null, false);
		m_onClose.Call();
	}
}
}
