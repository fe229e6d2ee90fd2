/*
 * Lists generation candidates in an infinite scroll view, shows the selected entry's materials and
 * description, and lets the user confirm one. Either public Open overload rebuilds m_artifactList,
 * then the private Open resets the selection state and builds the scroll view. Update drives
 * navigation, the material detail popup and the info panel. Clicking an enabled entry runs a
 * coroutine that asks yes or no; on yes it stores the entry's index in selectIndex and closes,
 * while a cancel leaves selectIndex at -1. Entries the user has viewed are marked browsed in save
 * data.
 */
namespace Garveto
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// アーティファク＆ギミック＆キャラクタースタンプ生成ウィンドウ.
	/// </summary>
	public class UiGenerateSystemWindow : UiBaseWindow
	{
		/// <summary>
		/// One list entry. m_index is its position in m_artifactList and becomes selectIndex on
		/// confirmation; m_isEnablePlace decides whether a click may start confirmation.
		/// </summary>
		public class ArtifactData
		{
			public int m_index;
			public string m_id;
			public string m_name;
			public string m_description;
			public bool m_isEnablePlace;
			public int m_overlapMax;
			public List<MstPresentData.Param> m_presentData;
		}

		/// <summary>
		/// Chooses the confirmation text. The id-based Open always sets Artifact; the name-based
		/// Open takes the type as an argument.
		/// </summary>
		public enum Type
		{
			Artifact,
			Character,
			Gimmick,
		}

		[SerializeField] private UiSelectableController m_btnClose;
		[SerializeField] private UiSelectableController m_btnMaterial;
		[SerializeField] private UiGenerateSystemMaterialInformation m_materialInformation;
		[SerializeField] private UiGenerateSystemWindowMaterialDetail m_materialDetail;
		[SerializeField] private UiInfiniteScrollItemBase m_scrollItemBase;
		[SerializeField] private UiAutoScrollToSelectedItem m_uiAutoScrollToSelectedItem;
		[SerializeField] private Text m_txtDescription;
		[SerializeField] private GameObject m_artifactPlaceInfo;
		[SerializeField] private Text m_txtNum;
		[SerializeField] private Text m_txtPossession;

		private List<ArtifactData> m_artifactList = new List<ArtifactData>();
		private ArtifactData m_artifactData;
		private Type m_type;
		/// <summary>
		/// True while the confirmation coroutine runs; Update and GetButtonHelpType both treat the
		/// window as busy then.
		/// </summary>
		private bool m_processing;
		/// <summary>
		/// Update clears it first, the material button callback may set it during base.Update, and
		/// the same Update then consumes it.
		/// </summary>
		private bool m_isClickedMaterial;
		private bool m_isDeleteBackgroundOnClose = true;
		/// <summary>
		/// Scroll item index of the entry last shown in the info panel, or -1; SetBrowsed does
		/// nothing while it is negative.
		/// </summary>
		private int m_selectedIndex = -1; //選択中のアイテム

		/// <summary>
		/// <para>表示中か。</para>
		/// <para>アクティブかどうかで判断するので、アニメーション中でも<c>true</c>になる。</para>
		/// </summary>
		public override bool showing { get { return this.gameObject.activeSelf; } }

		/// <summary>
		/// 再生中か.<c>showing</c>とは逆にアニメーション中である事だけを考慮.
		/// </summary>
		public bool playingAnimation { get { return this.animCtrl && this.animCtrl.playing == true; } }

		/// <summary>
		/// ユーザーの選択インデックス.
		/// </summary>
		public int selectIndex { get; private set; }

		/// <summary>
		/// 生成可能な数.
		/// </summary>
		public int enablePlaceCount { get; private set; }

		/// <summary>
		/// 素材リスト.
		/// </summary>
		public List<ArtifactData> artifactList { get { return m_artifactList; } }

		/// <summary>
		/// 初期化.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			this.SetActive(false);

			// Cross and Triangle are routed to the close and material buttons, so pad presses
			// reach the same callbacks as clicks.
			this.AddInputToClickUi(KeyConfig.Cross, m_btnClose);
			this.AddInputToClickUi(KeyConfig.Triangle, m_btnMaterial);

			this.AddClickUiAction(m_btnClose, this.OnBtnCloseClicked);
			this.AddClickUiAction(m_btnMaterial, this.OnBtnMaterialClicked);

			m_btnClose.DisableSelect();

			this.SetScrollItemClickUiAction(this.OnBtnItemClicked);
			m_btnClose.seIdClicked = 1;
		}

		/// <summary>
		/// 更新.
		/// </summary>
		protected override void Update()
		{
			// ステータス表示中.
			m_isClickedMaterial = false;
			// While the material detail popup is open it owns input, so nothing here runs.
			if (m_materialDetail.showing)
			{
				return;
			}

			// 確認処理中.
			if (m_processing)
			{
				return;
			}

			// アニメーション中.
			if (this.playingAnimation)
			{
				return;
			}

			// Captured before base.Update so the code below can tell whether base navigation moved
			// the selection this frame.
			UiSelectableController selectingUiTmp = this.selectingUi;

			base.Update();

			// 確認処理中.
			if (m_processing)
			{
				return;
			}

			if (m_isClickedMaterial)
			{
				if (m_artifactData != null)
				{
					m_materialDetail.Open(m_artifactData.m_presentData);
					SingletonMonoBehaviour<SoundManager>.instance.PlaySe(0);
				}
				else
				{
					SingletonMonoBehaviour<SoundManager>.instance.PlaySe(3);
				}
				return;
			}

			// 素材が1つ以下のときは無効.
			if (selectingUiTmp == this.selectingUi &&
				this.artifactList.Count > 1)
			{
				// 先頭候補へ
				if (inputDown)
				{
					// Reached only when base navigation did not move the selection, so an
					// unhandled down press wraps to index 0 and an unhandled up press to the last
					// index; with one entry or none, no wrapping happens.
					m_infiniteScrollView.Scroll(0);
					UiGenerateSystemArtifactListItem item = m_infiniteScrollView.GetScrollItem(0) as UiGenerateSystemArtifactListItem;
					if (item != null)
					{
						this.SetSelectUi(item.m_selectUis[0]);
					}
				}
				// 末尾候補へ
				else if (inputUp)
				{
					int lastItemIndex = m_artifactList.Count - 1;
					m_infiniteScrollView.Scroll(lastItemIndex);
					UiGenerateSystemArtifactListItem item = m_infiniteScrollView.GetScrollItem(lastItemIndex) as UiGenerateSystemArtifactListItem;
					if (item != null)
					{
						this.SetSelectUi(item.m_selectUis[0]);
					}
				}

				// Down.
				if (inputR2 || repeatR2)
				{
					int dataIndex = this.selectingUi.m_parentScrollItem.index;
					dataIndex += m_infiniteScrollView.displayItemNum;
					// Pages down by one screenful, clamped to the last item: index 5 with 4
					// displayed and 7 items gives 9, clamped to 6.
					dataIndex = Mathf.Min(dataIndex, m_infiniteScrollView.itemMaxCount - 1);
					m_infiniteScrollView.Scroll(dataIndex);
					this.SetSelectUi(this.m_infiniteScrollView.GetScrollItem(dataIndex).m_selectUis[0]);
					m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected(); // オートスクロールを強制反映しないとなぜかストップする
				}
				// Up.
				else if (inputL2 || repeatL2)
				{
					int dataIndex = this.selectingUi.m_parentScrollItem.index;
					dataIndex -= m_infiniteScrollView.displayItemNum;
					// Pages up with a floor of zero: index 2 with 4 displayed gives -2, clamped to
					// 0.
					dataIndex = Mathf.Max(dataIndex, 0);
					m_infiniteScrollView.Scroll(dataIndex);
					this.SetSelectUi(this.m_infiniteScrollView.GetScrollItem(dataIndex).m_selectUis[0]);
					m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected(); // オートスクロールを強制反映しないとなぜかストップする
				}
			}

			// Runs on every active frame but rewrites the panel only when the selected entry has
			// changed.
			this.UpdateItemInformation();
		}

		/// <summary>
		/// 閉じるボタンが押されたときに呼ばれます.
		/// </summary>
		/// <param name="clickedUi">選択されたUI.</param>
		private void OnBtnCloseClicked(UiSelectableController clickedUi)
		{
			// -1 tells callers reading selectIndex that nothing was chosen.
			this.selectIndex = -1;
			this.Close();
		}

		/// <summary>
		/// 素材ボタンが押されたときに呼ばれます.
		/// </summary>
		/// <param name="clickedUi">選択されたUI.</param>
		private void OnBtnMaterialClicked(UiSelectableController clickedUi)
		{
			m_isClickedMaterial = true;
		}

		/// <summary>
		/// ボタンが押されたときに呼ばれます.
		/// </summary>
		/// <param name="clickedUi">選択されたUI.</param>
		private void OnBtnItemClicked(UiSelectableController clickedUi)
		{
			// Clicks outside list items are ignored; a disabled entry gets the error sound and no
			// confirmation.
			UiGenerateSystemArtifactListItem item = clickedUi.m_parentScrollItem as UiGenerateSystemArtifactListItem;

			if (item != null)
			{
				ArtifactData data = item.GetClickedItem(clickedUi);
				if (!data.m_isEnablePlace)
				{
					SingletonMonoBehaviour<SoundManager>.instance.PlaySe(3);
					return;
				}
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(0);
				StartCoroutine(this.ConfirmFlowCoroutine(data));
			}
		}

		/// <summary>
		/// セットアクティブ.
		/// </summary>
		/// <param name="active">アクティブフラグ.</param>
		public override void SetActive(bool active)
		{
			base.SetActive(active);
		}

		/// <summary>
		/// ウィンドウを開く.
		/// </summary>
		public void Open(List<string> ids, List<List<MstPresentData.Param>> presents, string placedId = null, bool isDeleteBackgroundOnClose = true)
		{
			// 開いている or アニメーション中なので、処理を抜ける.
			if (this.showing ||
				(this.animCtrl != null && this.animCtrl.playing))
			{
				return;
			}

			m_isDeleteBackgroundOnClose = isDeleteBackgroundOnClose;

			this.enablePlaceCount = 0;
			m_artifactList.Clear();
			// Pairs ids and presents by position; extra elements in the longer list are dropped.
			for (int i = 0; i < ids.Count && i < presents.Count; ++i)
			{
				ArtifactData data = new ArtifactData();
				data.m_index = i;
				data.m_id = ids[i];
				data.m_name = UiCommon.GetArtifactNameText(ids[i]);
				data.m_description = UiCommon.GetArtifactDescriptionText(ids[i]);
				data.m_presentData = presents[i];
				var artifactParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetArtifactData(ids[i]);
				data.m_overlapMax = artifactParam.m_overlapMax;

				// An entry is enabled only if it is not the id already placed, its materials pass
				// IsEnablePlace, and fewer copies are placed than m_overlapMax. For example, with
				// a maximum of 2 and 2 placed, it is disabled. enablePlaceCount counts the enabled
				// entries.
				if (ids[i] != placedId &&
					ItemCommon.IsEnablePlace(presents[i]) &&
					 SingletonMonoBehaviour<SaveDataManager>.instance.GetPlacedArtifactCount(ids[i]) < artifactParam.m_overlapMax)
				{
					++this.enablePlaceCount;
					data.m_isEnablePlace = true;
				}
				else
				{
					data.m_isEnablePlace = false;
				}
				m_artifactList.Add(data);
			}
			m_type = Type.Artifact;
			m_materialInformation.enableQuestion = true;
			m_materialDetail.enableQuestion = true;
			this.Open();
			// The placement info and count texts are shown only here; the name-based overload
			// hides them.
			m_artifactPlaceInfo.gameObject.SetActive(true);
			m_txtNum.gameObject.SetActive(true);
			m_txtPossession.gameObject.SetActive(true);
		}

		/// <summary>
		/// ウィンドウを開く.(アイテム生成)
		/// </summary>
		public void Open(List<string> names, List<string> descriptions, List<List<MstPresentData.Param>> presents, Type type, bool isDeleteBackgroundOnClose = true)
		{
			// 開いている or アニメーション中なので、処理を抜ける.
			if (this.showing ||
				(this.animCtrl != null && this.animCtrl.playing))
			{
				return;
			}

			m_isDeleteBackgroundOnClose = isDeleteBackgroundOnClose;

			this.enablePlaceCount = 0;
			m_artifactList.Clear();
			// The count is the shortest of the three lists, and with no ids there is no placement
			// limit, so enabling rests on IsEnablePlace alone.
			for (int i = 0; i < names.Count && i < descriptions.Count && i < presents.Count; ++i)
			{
				ArtifactData data = new ArtifactData();
				data.m_index = i;
				data.m_name = names[i];
				data.m_description = descriptions[i];
				data.m_presentData = presents[i];
				if (ItemCommon.IsEnablePlace(presents[i]))
				{
					++this.enablePlaceCount;
					data.m_isEnablePlace = true;
				}
				else
				{
					data.m_isEnablePlace = false;
				}
				m_artifactList.Add(data);
			}
			m_type = type;
			m_materialInformation.enableQuestion = false;
			m_materialDetail.enableQuestion = false;
			this.Open();
			m_artifactPlaceInfo.gameObject.SetActive(false);
			m_txtNum.gameObject.SetActive(false);
			m_txtPossession.gameObject.SetActive(false);
		}

		/// <summary>
		/// ウィンドウを開く.
		/// </summary>
		private void Open()
		{
			this.SetActive(true);
			m_materialDetail.Close();
			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
			if (SingletonMonoBehaviour<UiManager>.instance.uiMinimapWindow != null)
			{
				SingletonMonoBehaviour<UiManager>.instance.uiMinimapWindow.Close();
			}

			// スクロールビューの初期化という名の中身入れそしてアクティブにする処理(これも何故か遅延することアリ)
			this.InitializeScrollView();

			// 一個目の選択をする
			if (m_artifactList.Count > 0)
			{
				// Selects the first scroll item's first selectable when there are entries;
				// otherwise it clears the selection.
				var item = m_infiniteScrollView.GetScrollItem(0) as UiGenerateSystemArtifactListItem;
				this.SetSelectUi(item.m_selectUis[0], false);
			}
			else
			{
				this.SetSelectUi(null, false);
			}

			// Reset after selecting, so UpdateItemInformation sees m_artifactData as null, treats
			// the entry as changed and fills the panel.
			m_selectedIndex = -1;
			this.selectIndex = -1;
			m_artifactData = null;
			this.UpdateItemInformation();

			// 開くアニメーション再生.
			this.PlayAnimationOpen();
		}

		/// <summary>
		/// ウィンドウを閉じる.
		/// </summary>
		/// <param name="isConfirmFlow">確認処理中か.</param>
		public void Close(bool isConfirmFlow = false)
		{
			// 閉じている or アニメーション中なので、処理を抜ける.
			if (this.showing == false ||
				(this.animCtrl != null && this.animCtrl.playing))
			{
				return;
			}

			// UpdateItemInformation marks an entry browsed as the selection leaves it; this call
			// covers the entry still selected at close.
			SetBrowsed();

			if (SingletonMonoBehaviour<UiManager>.instance.uiGenerateSystemBackgroundWindow != null)
			{
				SingletonMonoBehaviour<UiManager>.instance.uiGenerateSystemBackgroundWindow.Close(m_isDeleteBackgroundOnClose);
			}

			// 閉じる場合のアニメーションを再生.
			this.PlayAnimationClose(isConfirmFlow);
		}

		/// <summary>
		/// 素材情報表示を更新します.
		/// </summary>
		private void UpdateItemInformation()
		{
			if (this.selectingUi == null)
			{
				m_materialInformation.SetParameter(null);
				m_txtDescription.text = string.Empty;
				m_selectedIndex = -1;
				return;
			}

			UiGenerateSystemArtifactListItem item = this.selectingUi.m_parentScrollItem as UiGenerateSystemArtifactListItem;
			if (item != null)
			{
				ArtifactData preData = m_artifactData;
				m_artifactData = item.GetClickedItem(this.selectingUi);

				// Compared by reference, so the panel and save data are touched only when a
				// different entry is selected.
				if (preData != m_artifactData)
				{
					m_materialInformation.SetParameter(m_artifactData.m_presentData);
					m_txtDescription.text = m_artifactData.m_description;
					m_txtNum.text = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlacedArtifactCount(m_artifactData.m_id).ToString();
					m_txtPossession.text = m_artifactData.m_overlapMax.ToString();
					// Runs before m_selectedIndex is updated, so it marks the entry being left,
					// not the new one.
					SetBrowsed();
					m_selectedIndex = item.index;
				}
			}
		}

		/// <summary>
		/// スクロールビューを初期化します.
		/// </summary>
		private void InitializeScrollView()
		{
			// Each scroll item holds selectUiNum entries, so the count is rounded up: 7 entries at
			// 2 per item need 4 items.
			int itemNum = Mathf.CeilToInt((float)m_artifactList.Count / (float)m_scrollItemBase.selectUiNum);
			m_infiniteScrollView.Initialize(itemNum);
		}

		/// <summary>
		/// 確認までの流れを処理する、コルーチン.
		/// </summary>
		private IEnumerator ConfirmFlowCoroutine(ArtifactData artifactData)
		{
			// Blocks Update and makes the help type Invalid until the yes/no answer has been
			// handled.
			m_processing = true;

			string message = string.Empty;
			// Character and Gimmick share one text and placeholder; Artifact uses its own.
			switch (m_type)
			{
				case Type.Artifact:
					message = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD2007");
					message = message.Replace("<ARTIFACT_NAME>", artifactData.m_name);
					break;
				case Type.Character:
					message = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD1801");
					message = message.Replace("<GIMMICK_NAME>", artifactData.m_name);
					break;
				case Type.Gimmick:
					message = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD1801");
					message = message.Replace("<GIMMICK_NAME>", artifactData.m_name);
					break;
			}
			//ユーザー確認
			UiCommon.ShowYesNoSelectWindow(message);
			// Suspends until the yes/no window closes, then reads the answer.
			yield return new WaitWhile(() => UiCommon.IsYesNoSelectWindowShowing() == true);

			// OKだった場合 → ユーザーの選択IDを記録して終了.
			if (UiCommon.IsSelectYes())
			{
				// Passing true tells the close callback not to reopen the minimap.
				this.selectIndex = artifactData.m_index;
				Close(true);
			}

			// Cleared on both answers, so Update resumes after a No.
			m_processing = false;

			yield break;
		}

		/// <summary>
		/// 開くアニメーションを再生する.
		/// </summary>
		private void PlayAnimationOpen()
		{
			this.animCtrl.Play(
				"GenerateSystemArtifact@open", // アニメーション名.
				false, // ループするか.
				0f,
				1f,
				0f,
				null,
				this.OnFinishOrCancelOpen, // 終了時.
				this.OnFinishOrCancelOpen); // アニメーションキャンセル時.
		}

		/// <summary>
		/// 開くアニメーションが終了した際に呼ぶ.
		/// </summary>
		private void OnFinishOrCancelOpen()
		{

		}

		/// <summary>
		/// 閉じるアニメーションを再生する.
		/// </summary>
		private void PlayAnimationClose(bool isConfirmFlow)
		{
			// The lambdas carry isConfirmFlow into the callback, which runs on both completion and
			// cancellation.
			this.animCtrl.Play(
				"GenerateSystemArtifact@close", // アニメーション名
				false, // ループするか.
				0f,
				1f,
				0f,
				null,
				() => { this.OnFinishOrCancelClose(isConfirmFlow); }, // 終了時.
				() => { this.OnFinishOrCancelClose(isConfirmFlow); }); // アニメーションキャンセル時.
		}

		/// <summary>
		/// 閉じるアニメーションが終了した際に呼ぶ.
		/// </summary>
		private void OnFinishOrCancelClose(bool isConfirmFlow)
		{
			// Deactivating only here keeps showing true, and input blocked, until the close
			// animation ends.
			this.SetActive(false);
			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
			// The minimap closed by Open returns only on a plain close, not after a confirmed
			// choice.
			if (!isConfirmFlow && SingletonMonoBehaviour<UiManager>.instance.uiMinimapWindow != null)
			{
				SingletonMonoBehaviour<UiManager>.instance.uiMinimapWindow.Open(SingletonMonoBehaviour<SaveDataManager>.instance.minimapState);
			}
			m_txtDescription.text = string.Empty;
			m_materialInformation.SetParameter(null);
			// Clears the panel and resets the selection to m_defaultSelectUi; the next Open
			// replaces it with the first entry.
			this.SetSelectUi(m_defaultSelectUi, false);
		}

		/// <summary>
		/// Returns ArtifactList normally, and Invalid while the material detail is open or a
		/// confirmation is running.
		/// </summary>
		public UiButtonHelpWindow.Type GetButtonHelpType()
		{
			UiButtonHelpWindow.Type type = UiButtonHelpWindow.Type.ArtifactList;

			if (m_materialDetail.showing)
			{
				type = UiButtonHelpWindow.Type.Invalid;
			}
			if (m_processing == true)
			{
				type = UiButtonHelpWindow.Type.Invalid;
			}

			return type;
		}

		/// <summary>
		/// 見た事がある状態に更新
		/// NEWの更新
		/// </summary>
		private void SetBrowsed()
		{
			if (m_selectedIndex < 0)
			{
				return;
			}
			//選択中のアイテム.
			string itemId = m_artifactList[m_selectedIndex].m_id;

			// Entries absent from the artifact master list are never marked browsed.
			var artifactDataAll = SingletonMonoBehaviour<MasterDataManager>.instance.GetArtifactDataAllList();

			MstArtifactData.Param mstArtifactData = artifactDataAll.Find(x => x.m_id == itemId);
			if (mstArtifactData == null)
			{
				return;
			}
			//既読判定
			if (SingletonMonoBehaviour<SaveDataManager>.instance.IsArtifactBrowsed(itemId))
			{
				return;
			}
			//NEW解除
			SingletonMonoBehaviour<SaveDataManager>.instance.SetArtifactBrowsed(itemId);

			// Redraws the row so its display reflects the new browsed state.
			UiGenerateSystemArtifactListItem item = m_infiniteScrollView.GetScrollItem(m_selectedIndex) as UiGenerateSystemArtifactListItem;
			if (item != null)
			{
				item.UpdateItem(m_selectedIndex);
			}
		}
	}
}
