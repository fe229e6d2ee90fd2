/*
 * Shows one character's status at a time in the camp menu, using the party list followed by the
 * sub-character list from the parent camp menu window. Open fills the face buttons, resets the
 * selection to the first entry and plays the open animation. The left, right and face buttons
 * change m_characterIndex and call SetCharacter, which moves the selection marker and rewrites
 * every status text. Renaming runs through InputText and InputTextCoroutine, and m_isInputText
 * makes Update hold back normal handling until the name input ends and the texts are refreshed.
 * Close can reopen the camp top menu, and the object is deactivated only when the close animation
 * ends or is cancelled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto {
	/// <summary>
	/// キャンプメニューのステータスを表示するUIクラス.
	/// </summary>
	public class UiCampMenuWindowStatus : UiBaseWindow {
	/// <summary>
	/// 戻るボタン.
	/// </summary>
	[SerializeField]
	private UiSelectableController	m_btnBack					= null;
	/// <summary>
	/// 名前の変更ボタン.
	/// </summary>
	[SerializeField]
	private UiSelectableController	m_btnChangeName				= null;

	/// <summary>
	/// キャラクター顔画像.
	/// </summary>
	[SerializeField]
	private Image					m_imgFace					= null;
	/// <summary>
	/// キャラクター名テキスト.
	/// </summary>
	[SerializeField]
	private Text					m_txtName					= null;
	/// <summary>
	/// キャラクターレベルテキスト.
	/// </summary>
	[SerializeField]
	private Text					m_txtLevel					= null;
	/// <summary>
	/// キャラクター経験値テキスト.
	/// </summary>
	[SerializeField]
	private Text					m_txtExp					= null;
	/// <summary>
	/// キャラクター経験値テキスト(次のレベルになるまで).
	/// </summary>
	[SerializeField]
	private Text					m_txtExpNext				= null;
	/// <summary>
	/// キャラクターHPテキスト(今).
	/// </summary>
	[SerializeField]
	private Text					m_txtHpNow					= null;
	/// <summary>
	/// キャラクターHPテキスト(最大).
	/// </summary>
	[SerializeField]
	private Text					m_txtHpMax					= null;
	/// <summary>
	/// キャラクターMPテキスト(今).
	/// </summary>
	[SerializeField]
	private Text					m_txtMpNow					= null;
	/// <summary>
	/// キャラクターMPテキスト(最大).
	/// </summary>
	[SerializeField]
	private Text					m_txtMpMax					= null;
	/// <summary>
	/// キャラクターステータス(攻撃力、防御力等全部).
	/// </summary>
	[SerializeField]
	private StatusObjects[]			m_characterStatusObjects	= null;
	/// <summary>
	/// キャラクターの武器アイコン.
	/// </summary>
	[SerializeField]
	private Image					m_imgWeaponIcon				= null;
	/// <summary>
	/// キャラクターの武器名称.
	/// </summary>
	[SerializeField]
	private Text					m_txtWeapon					= null;
	/// <summary>
	/// 武器の強化値のルートオブジェクト.
	/// </summary>
	[SerializeField]
	private GameObject				m_goWeaponStrengthening		= null;
	/// <summary>
	/// キャラクターの武器の強化値.
	/// </summary>
	[SerializeField]
	private Text					m_txtWeaponStrengthening	= null;
	/// <summary>
	/// キャラクターの盾名称.
	/// </summary>
	[SerializeField]
	private Text					m_txtGuard					= null;
	/// <summary>
	/// 盾の強化値のルートオブジェクト.
	/// </summary>
	[SerializeField]
	private GameObject				m_goGuardStrengthening		= null;
	/// <summary>
	/// キャラクターの盾の強化値.
	/// </summary>
	[SerializeField]
	private Text					m_txtGuardStrengthening		= null;

	/// <summary>
	/// マシーンのステータスルートオブジェクト.
	/// </summary>
	[SerializeField]
	private GameObject		m_goMachineryRoot				= null;
	/// <summary>
	/// マシーン顔画像.
	/// </summary>
	[SerializeField]
	private Image			m_imgFaceMachinery			= null;
	/// <summary>
	/// マシーン名テキスト.
	/// </summary>
	[SerializeField]
	private Text			m_txtNameMachinery			= null;
	/// <summary>
	/// マシーンステータス(攻撃力、防御力等全部).
	/// </summary>
	[SerializeField]
	private StatusObjects[]	m_machineryStatusObjects	= null;

	/// <summary>
	/// 現在選択しているキャラクターの位置.
	/// </summary>
	[SerializeField]
	private RectTransform			m_transSelectingCharacter	= null;
	/// <summary>
	/// 左側移動ボタン.
	/// </summary>
	[SerializeField]
	private UiSelectableController	m_btnChangeCharacterLeft	= null;
	/// <summary>
	/// 右側移動ボタン.
	/// </summary>
	[SerializeField]
	private UiSelectableController	m_btnChangeCharacterRight	= null;
	/// <summary>
	/// パーティキャラクターボタン.
	/// </summary>
	[SerializeField]
	private UiSelectableController[]	m_btnCharacters		= null;
	/// <summary>
	/// パーティキャラクター顔.
	/// </summary>
	[SerializeField]
	private Image[]						m_imgCharacters		= null;

	/// <summary>
	/// Choice window that InputText opens when the character has a machinery. While it is showing,
	/// Update only switches the button help to the name input type.
	/// </summary>
	[SerializeField]
	private UiChangeNameSelectWindow	m_uiChangeNameSelectWindow	= null;

	/// <summary>
	/// Parent camp menu window. It supplies the party and sub character lists, its child animation
	/// flag pauses Update, and its top window is reopened on Close.
	/// </summary>
	[SerializeField]
	private UiCampMenuWindow			m_uiCampMenuWindow = null;

	/// <summary>
	/// プレイ中のプレイヤーパラメータ.
	/// </summary>
	private PlayerParameter			m_playerParameter			= null;

	/// <summary>
	/// 選択中のキャラクター.
	/// </summary>
	private int						m_characterIndex			= 0;

	/// <summary>
	/// 表示しているキャラのパラメータ.
	/// </summary>
	private List<PlayerParameter>	m_playerParameters			= new List<PlayerParameter>();

	/// <summary>
	/// 入力中のフラグ.
	/// </summary>
	private bool					m_isInputText				= false;

	/// <summary>
	/// 開いてるフラグ.
	/// </summary>
	public override bool showing {
		// Follows activeSelf alone, so it stays true while the close animation plays and turns
		// false only once OnFinishOrCancelClose deactivates the object.
		get { return gameObject.activeSelf; }
	}

	/// <summary>
	/// アニメーションを再生しているかどうか.
	/// </summary>
	public bool playingAnimation {
		get { return animCtrl.playing == true; }
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Awake() {
		base.Awake();

		m_btnBack.DisableSelect();
		m_btnChangeName.DisableSelect();
		m_btnChangeCharacterLeft.DisableSelect();
		m_btnChangeCharacterRight.DisableSelect();
		for ( int i = 0; i < m_btnCharacters.Length; i++ ) {
			m_btnCharacters[ i ].DisableSelect();
		}

		// Cross goes back, Square renames, and L1 and R1 cycle through characters. The face
		// buttons get no key and are reached by clicking.
		AddInputToClickUi( KeyConfig.Cross, m_btnBack );
		AddInputToClickUi( KeyConfig.Square, m_btnChangeName );
		AddInputToClickUi( KeyConfig.L1, m_btnChangeCharacterLeft );
		AddInputToClickUi( KeyConfig.R1, m_btnChangeCharacterRight );

		AddClickUiAction( m_btnBack,				OnBtnBackClicked );
		AddClickUiAction( m_btnChangeName,			OnBtnChangeNameClicked );
		AddClickUiAction( m_btnChangeCharacterLeft,	OnBtnChangeCharacterLeftClicked );
		AddClickUiAction( m_btnChangeCharacterRight,OnBtnChangeCharacterRightClicked );
		for ( int i = 0; i < m_btnCharacters.Length; i++ ) {
			AddClickUiAction( m_btnCharacters[ i ],	OnBtnCharacterClicked );
		}
		// The window starts hidden and stays so until Open activates it.
		SetActive( false );
		m_btnBack.seIdClicked					= se_sys.DECIDE;
		m_btnChangeCharacterLeft.seIdClicked	= se_sys.FEED_PAGE;
		m_btnChangeCharacterRight.seIdClicked	= se_sys.FEED_PAGE;
	}

	/// <summary>
	/// 有効になった時.
	/// </summary>
	protected override void OnEnable() {
		base.OnEnable();
	}

	/// <summary>
	/// 更新.
	/// </summary>
	protected override void Update() {
		// While the parent menu plays a child animation, this frame does nothing here: no help
		// update and no base update.
		if ( m_uiCampMenuWindow.isPlayingChildAnimation ) {
			return;
		}

		// While the name choice window is open, only the help type changes and base.Update is
		// skipped for this window.
		if ( m_uiChangeNameSelectWindow.showing ) {
			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open( UiButtonHelpWindow.Type.CampStatusNameInput );
			return;
		}

		// While a name is being typed, the button help is hidden and base.Update is skipped until
		// InputTextCoroutine clears the flag.
		if ( m_isInputText ) {
			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
			return;
		}
		SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open( UiButtonHelpWindow.Type.CampStatusTop );

		base.Update();
	}

	#region Button Event

	/// <summary>
	/// 戻るボタンが押された時の処理.
	/// </summary>
	/// <param name="clickedUi">Clicked user interface.</param>
	private void OnBtnBackClicked( UiSelectableController clickedUi ) {
		Close();
	}

	/// <summary>
	/// 名前の変更ボタンが押された時の処理.
	/// </summary>
	/// <param name="clickedUi">Clicked user interface.</param>
	private void OnBtnChangeNameClicked( UiSelectableController clickedUi ) {
		InputText();
	}

	/// <summary>
	/// キャラ変更ボタン (左) が押された時の処理.
	/// </summary>
	/// <param name="clickedUi">Clicked user interface.</param>
	private void OnBtnChangeCharacterLeftClicked( UiSelectableController clickedUi ) {
		// Wraps around to the last entry. For example, with 5 characters, index 0 becomes -1 and
		// then 4.
		m_characterIndex -= 1;
		if ( m_characterIndex < 0 ) {
			m_characterIndex = m_playerParameters.Count - 1;
		}
		SetCharacter();
	}

	/// <summary>
	/// キャラ変更ボタン (右) が押された時の処理.
	/// </summary>
	/// <param name="clickedUi">Clicked user interface.</param>
	private void OnBtnChangeCharacterRightClicked( UiSelectableController clickedUi ) {
		// Wraps around to the first entry. For example, with 5 characters, index 4 becomes 5 and
		// then 0.
		m_characterIndex += 1;
		if ( m_characterIndex >= m_playerParameters.Count ) {
			m_characterIndex = 0;
		}
		SetCharacter();
	}

	/// <summary>
	/// キャラボタンが押された時の処理.
	/// </summary>
	/// <param name="clickedUi">Clicked user interface.</param>
	private void OnBtnCharacterClicked( UiSelectableController clickedUi ) {
		// Button i maps to m_playerParameters[i] because Open fills the buttons in list order. If
		// no button matches, the index is unchanged and the current character is simply redrawn.
		for ( int i = 0; i < m_btnCharacters.Length; i++ ) {
			if ( clickedUi == m_btnCharacters[ i ] ) {
				m_characterIndex	= i;
				break;
			}
		}
		SetCharacter();
	}

	#endregion

	/// <summary>
	/// アクティブを設定.
	/// </summary>
	/// <param name="active">Active.</param>
	public override void SetActive( bool active ) {
		base.SetActive( active );
	}

	/// <summary>
	/// 開く.
	/// </summary>
	public void Open( bool resetSelectUi = true ) {
		// A repeat Open while shown, or during any animation, is ignored. The animCtrl test relies
		// on Unity's object-to-bool check.
		if ( showing || animCtrl && animCtrl.playing ) {
			return;
		}

		m_isInputText = false;

		// The list is rebuilt on every Open, with party members first and then sub characters. For
		// example, 3 party and 2 sub characters give indices 0–2 for the party and 3–4 for the
		// subs.
		m_playerParameters.Clear();
		m_playerParameters.AddRange( m_uiCampMenuWindow.partyCharacterList );
		m_playerParameters.AddRange( m_uiCampMenuWindow.subCharacterList );
		for ( int i = 0; i < m_btnCharacters.Length; i++ ) {
			// Buttons past the number of characters are hidden. Shown buttons get the face icon of
			// the character at the same index.
			if ( i >= m_playerParameters.Count ) {
				m_btnCharacters[ i ].gameObject.SetActive(false);
				continue;
			}
			m_btnCharacters[ i ].gameObject.SetActive( true );
			m_imgCharacters[ i ].sprite	= UiCommon.GetFaceIconSprite( m_playerParameters[ i ].characterId );
		}
		// Each Open starts on the first party character, whichever character was viewed before.
		m_characterIndex	= 0;
		SetCharacter();

		SetActive( true );

		// Clears the current UI selection, so no button is highlighted after opening.
		SetSelectUi( null, false );

		// The parent shows the Status menu name and hides its character and other info panels. The
		// energy window opens, and the help closes until the next Update reopens it.
		m_uiCampMenuWindow.OpenMenuName( UiCampMenuWindow.Menu.Status );
		m_uiCampMenuWindow.CloseCharacterInformation();
		SingletonMonoBehaviour<UiManager>.instance.uiEnergyWindow.Open();
		SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
		m_uiCampMenuWindow.CloseOtherInformation();
		PlayAnimationOpen();
	}

	/// <summary>
	/// 終了.
	/// </summary>
	public void Close( bool isOpenTop = true ) {
		// Close is ignored when the window is already hidden or an animation is playing, so a
		// second Close during the close animation does nothing.
		if ( !showing || animCtrl && animCtrl.playing ) {
			return;
		}

		// Passing false closes this window without bringing back the top menu. Otherwise the top
		// menu opens with Status as the chosen button before the close animation starts.
		if ( isOpenTop ) {
			m_uiCampMenuWindow.uiCampMenuWindowTop.Open( UiCampMenuWindowTop.MenuButton.Status );
		}
		PlayAnimationClose();
	}

	/// <summary>
	/// アニメーション再生開始.
	/// </summary>
	private void PlayAnimationOpen() {
		// The same callback handles both finish and cancel. For the open animation it does
		// nothing.
		animCtrl.Play( "MenuStatus@open", false, 0.0f, 1.0f, 0.0f, null, OnFinishOrCancelOpen, OnFinishOrCancelOpen);
	}

	/// <summary>
	/// アニメーション再生終了または、キャンセル通知.
	/// </summary>
	private void OnFinishOrCancelOpen() {
	}

	/// <summary>
	/// アニメーション再生開始.
	/// </summary>
	private void PlayAnimationClose() {
		animCtrl.Play( "MenuStatus@close", false, 0.0f, 1.0f, 0.0f, null, OnFinishOrCancelClose, OnFinishOrCancelClose);
	}

	/// <summary>
	/// アニメーション再生終了または、キャンセル通知.
	/// </summary>
	private void OnFinishOrCancelClose() {
		// The only step here that hides the window after Open. It runs whether the close animation
		// finished or was cancelled.
		SetActive( false );
	}

	/// <summary>
	/// キャラクターを設定.
	/// </summary>
	private void SetCharacter() {
		// Reads m_characterIndex directly, so every caller must keep it within m_playerParameters.
		PlayerParameter param	= m_playerParameters[ m_characterIndex ];
		SetCharacter( param );
	}
	/// <summary>
	/// キャラクターを設定.
	/// </summary>
	/// <param name="param">Parameter.</param>
	private void SetCharacter( PlayerParameter param ) {
		m_playerParameter	= param;

		// Moves the selection marker under the chosen face button without keeping its world
		// position. It then becomes the first sibling, so it is drawn behind that button's other
		// children.
		m_transSelectingCharacter.SetParent( m_btnCharacters[ m_characterIndex ].rectTransform, false );
		m_transSelectingCharacter.SetAsFirstSibling();

		SetCharacterStatusText();
	}

	/// <summary>
	/// キャラ変更ボタンの選択可能設定.
	/// </summary>
	/// <param name="isEnable">If set to <c>true</c> is enable.</param>
	private void SetChangeCharacterButtonSelectable( bool isEnable ) {
		// Turns clicking on or off together for the left, right and every face button.
		if ( isEnable ) {
			m_btnChangeCharacterLeft.EnableClick();
			m_btnChangeCharacterRight.EnableClick();
			for ( int i = 0; i < m_btnCharacters.Length; i++ ) {
				m_btnCharacters[ i ].EnableClick();
			}
		} else {
			m_btnChangeCharacterLeft.DisableClick();
			m_btnChangeCharacterRight.DisableClick();
			for ( int i = 0; i < m_btnCharacters.Length; i++ ) {
				m_btnCharacters[ i ].DisableClick();
			}
		}
	}

	/// <summary>
	/// キャラクターステータステキストを設定.
	/// </summary>
	private void SetCharacterStatusText() {
		// Requires m_playerParameter to be set first. SetCharacter and InputTextCoroutine both
		// call this after it is set.
		m_imgFace.sprite				= UiCommon.GetFaceImageSprite( m_playerParameter.characterId );
		m_txtName.text					= m_playerParameter.name;
		m_txtLevel.text					= m_playerParameter.level.ToString();
		m_txtExp.text					= m_playerParameter.experiencePoint.ToString();
		m_txtExpNext.text				= m_playerParameter.experiencePointNext.ToString();
		m_txtHpNow.text					= m_playerParameter.nowHitPoint.ToString();
		m_txtHpMax.text					= m_playerParameter.maxHitPoint.ToString();
		m_txtMpNow.text					= m_playerParameter.nowMagicPoint.ToString();
		m_txtMpMax.text					= m_playerParameter.maxMagicPoint.ToString();
		// Fixed slot order: 0 physical attack, 1 magical attack, 2 physical defence, 3 magical
		// defence, 4 recovery. The array needs at least five entries, and the "Direct" values are
		// shown.
		m_characterStatusObjects[ 0 ].SetValue( m_playerParameter.physicalAttackDirect );
		m_characterStatusObjects[ 1 ].SetValue( m_playerParameter.magicalAttackDirect );
		m_characterStatusObjects[ 2 ].SetValue( m_playerParameter.physicalDefenceDirect );
		m_characterStatusObjects[ 3 ].SetValue( m_playerParameter.magicalDefenceDirect );
		m_characterStatusObjects[ 4 ].SetValue( m_playerParameter.recoveryDirect );
		// The weapon icon is chosen by character id, not by the equipped item, so it is set even
		// when no weapon is equipped.
		m_imgWeaponIcon.sprite			= UiCommon.GetWeaponItemIconSprite( m_playerParameter.characterId );
		Item weaponItem					= m_playerParameter.GetEquipmentItem( EquipmentIndex.Weapon );
		// With no weapon, the name is empty. The text rect is then resized to its preferred width
		// so it fits the shown name.
		m_txtWeapon.text				= weaponItem != null ? SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName( weaponItem.itemId ) : string.Empty;
		m_txtWeapon.rectTransform.SetSizeDeltaX( m_txtWeapon.preferredWidth );
		// The strengthening label is shown only for a count above zero. The count is requested
		// even when weaponItem is null.
		int	weaponStrengtheningCount	= ItemCommon.GetStrengtheningCount( weaponItem );
		m_goWeaponStrengthening.SetActive( weaponStrengtheningCount > 0 );
		m_txtWeaponStrengthening.text	= weaponStrengtheningCount.ToString();
		// The guard shown is the item in the EquipmentIndex.GuardMin slot.
		Item guardItem					= m_playerParameter.GetEquipmentItem( EquipmentIndex.GuardMin );
		m_txtGuard.text					= guardItem != null ? SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName( guardItem.itemId ) : string.Empty;
		m_txtGuard.rectTransform.SetSizeDeltaX( m_txtGuard.preferredWidth );
		int	guardStrengtheningCount		= ItemCommon.GetStrengtheningCount( guardItem );
		m_goGuardStrengthening.SetActive( guardStrengtheningCount > 0 );
		m_txtGuardStrengthening.text	= guardStrengtheningCount.ToString();

		// Without a machinery, the whole machinery block is hidden and the method returns, leaving
		// earlier machinery values in the hidden texts.
		if ( !m_playerParameter.isHaveMachinery ) {
			m_goMachineryRoot.SetActive( false );
			return;
		}

		m_goMachineryRoot.SetActive( true );
		m_imgFaceMachinery.sprite		= UiCommon.GetMachineryFaceImageSprite( m_playerParameter.characterId );
		MachineryParameter	mp			= m_playerParameter.machineryParameter;
		m_txtNameMachinery.text			= mp.name;
		// Machinery stats use the same slot order as the character's, but show the "Base" values.
		m_machineryStatusObjects[ 0 ].SetValue( mp.physicalAttackBase );
		m_machineryStatusObjects[ 1 ].SetValue( mp.magicalAttackBase );
		m_machineryStatusObjects[ 2 ].SetValue( mp.physicalDefenceBase );
		m_machineryStatusObjects[ 3 ].SetValue( mp.magicalDefenceBase );
		m_machineryStatusObjects[ 4 ].SetValue( mp.recoveryBase );
	}


	/// <summary>
	/// ステータスオブジェクト.
	/// </summary>
	[System.Serializable]
	private class StatusObjects {
		/// <summary>
		/// Holds one text per stat. SetValue writes the integer as plain decimal text.
		/// </summary>
		[SerializeField]
		public Text		m_txtValue		= null;

		/// <summary>
		/// 値を設定.
		/// </summary>
		/// <param name="value">Value.</param>
		public void SetValue( int value ) {
			m_txtValue.text = value.ToString();
		}
	}



	/// <summary>
	/// 入力ウィンドウを開く.
	/// </summary>
	private void InputText() {
		// Without a machinery there is nothing to choose, so character name input (index 0) starts
		// at once and the choice window is skipped.
		if ( !m_playerParameter.isHaveMachinery ) {
			m_isInputText = true;
			StartCoroutine( InputTextCoroutine( 0 ) );
			return;
		}

		// The list order must match the cases in InputTextCoroutine: 0 is the character name, 1
		// the machinery name, 2 the airship name.
		List<string> inputStringList = new List<string>();
		inputStringList.Add( m_playerParameter.name );
		inputStringList.Add( m_playerParameter.machineryParameter.name );

		// 飛行船のフラグがONの時のみ、表示
		if ( SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue( 2003 ) > 0 ||
			 SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue( 2002 ) > 0) {
			string airshipName;
			airshipName = SingletonMonoBehaviour<SaveDataManager>.instance.airshipName;
			// An empty saved airship name is replaced by a default text read from master data, so
			// the choice entry is never blank.
			if(airshipName.IsNullOrEmpty())
			{
				airshipName = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName("CP_0101");
			}
			inputStringList.Add(airshipName);
		}

		m_uiChangeNameSelectWindow.Open( inputStringList, (int selectedIndex) => {
			// A negative index means the choice was dismissed. No input starts and m_isInputText
			// stays false.
			if ( selectedIndex < 0 ) {
				return;
			}
			m_isInputText = true;
			StartCoroutine( InputTextCoroutine( selectedIndex ) );
		} );
	}

	/// <summary>
	/// 入力コルーチン.
	/// </summary>
	/// <returns>The text coroutine.</returns>
	/// <param name="selectedIndex">Selected index.</param>
	private IEnumerator InputTextCoroutine( int selectedIndex ) {
		// The index picks which name input UiManager opens. Any other value opens none, but the
		// wait and refresh below still run.
		switch ( selectedIndex ) {
		case  0:
			SingletonMonoBehaviour<UiManager>.instance.InputCharacterName( m_playerParameter.characterId );
			break;
		case  1:
			SingletonMonoBehaviour<UiManager>.instance.InputMachineryName( m_playerParameter.characterId );
			break;
		case  2:
			SingletonMonoBehaviour<UiManager>.instance.InputAirShipName( );
			break;
		}
		// Waits until UiManager reports input has ended, then redraws the texts so a new name
		// appears. The flag is cleared last, so Update resumes normal handling only after the
		// refresh.
		yield return new WaitWhile( () => SingletonMonoBehaviour<UiManager>.instance.isInputText == true );
		SetCharacterStatusText();
		m_isInputText = false;
	}
}
}
