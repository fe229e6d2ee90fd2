/*
 * Acts as the root controller of the camp menu: it owns the sub-menu panels, the character and
 * food information windows, the background and the other-information panel, and routes open and
 * close requests to them. Open rebuilds the party and sub character lists from the field party and
 * save data, and snapshots each party member's weapon and each character's machinery flag. While
 * the menu is in use, those lists and snapshots are the shared state. ApplyPartyOrganization,
 * ApplyWeapon and ApplyMachinery compare them with the live field characters and push any
 * differences back. Close runs as a coroutine that waits for child animations before and after
 * closing everything, and only then deactivates the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Garveto
{
	/// <summary>
	/// Root camp-menu window; each sub-window reference below is wired in the inspector and used
	/// without null checks, so all must be assigned.
	/// </summary>
	public class UiCampMenuWindow : UiBaseWindow
	{
		/// <summary>
		/// Selects the sub-menu that Open shows first and the title text and icon that OpenMenuName
		/// picks.
		/// </summary>
		public enum Menu : int
		{
			Top        = 0,
			Status     = 1,
			Item       = 2,
			Skill      = 3,
			Equipment  = 4,
			Party      = 5,
			Memory     = 6,
			Config     = 7,
			Tips       = 8,
		}

		[SerializeField] private UiPauseController				m_pauseCtrl = null;
		[SerializeField] private GameObject						m_goCampMenuWindow = null;
		[SerializeField] private UiCampMenuWindowTop			m_uiCampMenuWindowTop = null;
		[SerializeField] private UiCampMenuWindowStatus			m_uiCampMenuWindowStatus = null;
		[SerializeField] private UiCampMenuWindowItem			m_uiCampMenuWindowItem = null;
		[SerializeField] private UiCampMenuWindowSkill			m_uiCampMenuWindowSkill = null;
		[SerializeField] private UiCampMenuWindowEquipment		m_uiCampMenuWindowEquipment = null;
		[SerializeField] private UiCampMenuWindowParty			m_uiCampMenuWindowParty = null;
		[SerializeField] private UiCampMenuWindowMemory			m_uiCampMenuWindowMemory = null;
		[SerializeField] private UiCampMenuWindowConfig			m_uiCampMenuWindowConfig = null;
		[SerializeField] private UiCampCharacterInformationWindow	m_uiCampCharacterInformationWindow = null;
		[SerializeField] private UiCampFoodInformationWindow	m_uiCampFoodInformationWindow = null;
		[SerializeField] private UiCampBackground				m_uiBackground = null;
		[SerializeField] private UiCampOtherInformation			m_uiOtherInformation = null;
		[SerializeField] private UiCampMenuWindowTips			m_uiCampMenuWindowTips = null;

		/// <summary>
		/// Visibility follows the GameObject's own active flag, so it turns true as soon as Open
		/// calls SetActive(true), before any child panel has finished animating.
		/// </summary>
		public override bool showing { get { return gameObject.activeSelf; } }

		public UiCampMenuWindowTop uiCampMenuWindowTop				{ get { return m_uiCampMenuWindowTop; } }
		public UiCampMenuWindowStatus uiCampMenuWindowStatus		{ get { return m_uiCampMenuWindowStatus; } }
		public UiCampMenuWindowItem uiCampMenuWindowItem			{ get { return m_uiCampMenuWindowItem; } }
		public UiCampMenuWindowSkill uiCampMenuWindowSkill			{ get { return m_uiCampMenuWindowSkill; } }
		public UiCampMenuWindowEquipment uiCampMenuWindowEquipment	{ get { return m_uiCampMenuWindowEquipment; } }
		public UiCampMenuWindowParty uiCampMenuWindowParty			{ get { return m_uiCampMenuWindowParty; } }
		public UiCampMenuWindowMemory uiCampMenuWindowMemory		{ get { return m_uiCampMenuWindowMemory; } }
		public UiCampMenuWindowConfig uiCampMenuWindowConfig		{ get { return m_uiCampMenuWindowConfig; } }
		public UiCampBackground uiCampBackground					{ get { return m_uiBackground; } }
		public UiCampOtherInformation uiCampOtherInformation		{ get { return m_uiOtherInformation; } }
		public UiCampFoodInformationWindow uiCampFoodInformationWindow	{ get { return m_uiCampFoodInformationWindow; } }
		public UiCampMenuWindowTips uiCampMenuWindowTips			{ get { return m_uiCampMenuWindowTips; } }

		/// <summary>
		/// True while any child panel is animating; CloseCoroutine polls this so it does not close
		/// or deactivate in the middle of an animation.
		/// </summary>
		public bool isPlayingChildAnimation
		{
			get
			{
				bool isPlaying = true;
				// Because == binds tighter than ||, the last operand reads as
				// (tips.playingAnimation == true); the whole expression is an OR across all
				// thirteen children.
				return m_uiCampMenuWindowTop.playingAnimation || m_uiCampMenuWindowStatus.playingAnimation ||
					   m_uiCampMenuWindowItem.playingAnimation || m_uiCampMenuWindowSkill.playingAnimation ||
					   m_uiCampMenuWindowEquipment.playingAnimation || m_uiCampMenuWindowParty.playingAnimation ||
					   m_uiCampMenuWindowMemory.playingAnimation || m_uiCampMenuWindowConfig.playingAnimation ||
					   m_uiCampCharacterInformationWindow.playingAnimation || m_uiBackground.playingAnimation ||
					   m_uiOtherInformation.playingAnimation || m_uiCampFoodInformationWindow.playingAnimation ||
					   m_uiCampMenuWindowTips.playingAnimation == isPlaying;
			}
		}

		/// <summary>休憩ボタン押下時に呼ばれたか</summary>
		public bool isBtnCloseCampClicked { get; set; }
		private bool	m_isCloseOnReturnTop = false;
		public bool	isCloseOnReturnTop		{ get { return m_isCloseOnReturnTop; } set { m_isCloseOnReturnTop = value; } }

		// 有効化フラグ
		bool[] m_isEnableMenus = new bool[10];
		/// <summary>
		/// Exposed as the array reference itself, so callers can change entries in place or swap in
		/// a whole new array.
		/// </summary>
		public bool[] isEnableMenus	{ get { return m_isEnableMenus; } set { m_isEnableMenus = value; } }

		/// <summary>
		/// Party members as PlayerParameter objects, rebuilt on every Open and sorted by
		/// characterIndex; sub-menus change this list, and ApplyPartyOrganization later compares it
		/// with the field party.
		/// </summary>
		private List<PlayerParameter>	m_partyCharacterList = new List<PlayerParameter>();
		public List<PlayerParameter> partyCharacterList	{ get { return m_partyCharacterList; } }

		/// <summary>
		/// Characters that are marked isPartyIn in save data but are not in the current field
		/// party, also sorted by characterIndex.
		/// </summary>
		private List<PlayerParameter>	m_subCharacterList = new List<PlayerParameter>();
		public List<PlayerParameter> subCharacterList	{ get { return m_subCharacterList; } }

		/// <summary>
		/// Starting category for the next Open(Menu.Equipment); it can only be set from outside and
		/// is put back to Weapon once used.
		/// </summary>
		private UiCampMenuWindowEquipment.Category	m_equipmentDefaultCategory = UiCampMenuWindowEquipment.Category.Weapon;
		public UiCampMenuWindowEquipment.Category equipmentDefaultCategory	{ set { m_equipmentDefaultCategory = value; } }

		/// <summary>
		/// Snapshot taken on Open of each party member's weapon, keyed by characterId; a value may
		/// be null when nothing was equipped.
		/// </summary>
		private Dictionary<string, Item>	m_dicWeapon = new Dictionary<string, Item>();
		/// <summary>
		/// Snapshot taken on Open of the isMachinery flag for every party and sub character, keyed
		/// by characterId.
		/// </summary>
		private Dictionary<string, bool>	m_dicMachinery = new Dictionary<string, bool>();
		public Dictionary<string, bool> dicMachinery { get { return m_dicMachinery; } }

		protected override void Awake()
		{
			// Runs before this window hides itself, so the base initialisation sees the object
			// still active.
			base.Awake();

			// ポーズ無効フラグセット
			m_pauseCtrl.SetIgnorePauseFlag(PauseFlag.Menu);
			// 非表示化
			SetActive(false);
		}

		public override void SetActive(bool active)
		{
			base.SetActive(active);
		}

		/// <summary>
		/// 開く
		/// </summary>
		/// <param name="menu">初期メニュー</param>
		public void Open(Menu menu = Menu.Top)
		{
			// Ignores the call while the window is already showing or its own animation is still
			// playing, so a repeated request neither rebuilds the lists nor reopens panels.
			if (showing || animCtrl.playing)
			{
				return;
			}

			// Must come first: the weapon and machinery snapshots below are built from the lists
			// this call fills.
			ResetCharacterList();
			ResetWeaponDictionary();
			ResetMachineryDictionary();
			SetActive(true);

			m_uiBackground.Open();
			m_uiOtherInformation.Open();

			// Every case except Top opens its sub-menu directly; Top opens the top menu with the
			// Status button as its initial button.
			switch (menu)
			{
				case Menu.Top:
					m_uiCampMenuWindowTop.Open(UiCampMenuWindowTop.MenuButton.Status);
					break;

				case Menu.Status:
					m_uiCampMenuWindowStatus.Open(true);
					break;

				case Menu.Item:
					m_uiCampMenuWindowItem.Open();
					break;

				case Menu.Skill:
					m_uiCampMenuWindowSkill.Open();
					break;

				case Menu.Equipment:
					// Uses any category set through equipmentDefaultCategory; for example, setting
					// Armor-like categories affects only this one Open, because the next line puts
					// it back to Weapon.
					m_uiCampMenuWindowEquipment.Open(m_equipmentDefaultCategory);
					// 一度Openしたらデフォルトの武器カテゴリに戻す
					m_equipmentDefaultCategory = UiCampMenuWindowEquipment.Category.Weapon;
					break;

				case Menu.Party:
					m_uiCampMenuWindowParty.Open();
					break;

				case Menu.Config:
					m_uiCampMenuWindowConfig.Open();
					break;

				case Menu.Tips:
					m_uiCampMenuWindowTips.Open();
					break;
			}
		}

		/// <summary>
		/// 閉じる
		/// </summary>
		public void Close()
		{
			// Ignores the call if the window is not showing or is still animating, so only one
			// close coroutine is normally in flight.
			if (!showing || animCtrl.playing)
			{
				return;
			}

			// Closing is done in a coroutine so it can wait for animations across several frames.
			StartCoroutine(CloseCoroutine());
		}

		/// <summary>
		/// 閉じるコルーチン
		/// </summary>
		private IEnumerator CloseCoroutine()
		{
			// Waits for the end of the frame, then until no child animation is playing, so panels
			// that are still opening are not cut off part way.
			yield return new WaitForEndOfFrame();
			yield return new WaitWhile(() => { bool isPlaying = true; return isPlayingChildAnimation == isPlaying; });

			// Sub-menus are closed with false as their argument, and the top menu is closed after
			// them.
			m_uiCampMenuWindowStatus.Close(false);
			m_uiCampMenuWindowItem.Close(false);
			m_uiCampMenuWindowSkill.Close(false);
			m_uiCampMenuWindowEquipment.Close(false);
			m_uiCampMenuWindowParty.Close(false);
			m_uiCampMenuWindowMemory.Close(false);
			m_uiCampMenuWindowConfig.Close(false);
			m_uiCampMenuWindowTips.Close(false);
			m_uiCampMenuWindowTop.Close();
			CloseCharacterInformation();
			CloseFoodInformation();

			// Removes the window record kept by UiManager after all child windows have been told
			// to close.
			SingletonMonoBehaviour<UiManager>.instance.DeleteRecordWindow();

			m_uiBackground.Close();
			m_uiOtherInformation.Close();

			// Waits again for the close animations just started; deactivating now would stop
			// coroutines on this object, this one included, and hide the panels mid-animation.
			yield return new WaitForEndOfFrame();
			yield return new WaitWhile(() => { bool isPlaying = true; return isPlayingChildAnimation == isPlaying; });

			// 非表示に戻す
			SetActive(false);
		}

		/// <summary>
		/// キャラクターリストリセット
		/// </summary>
		private void ResetCharacterList()
		{
			// Both lists are cleared first, so each Open starts from the live state and nothing
			// carries over from a previous session.
			m_partyCharacterList.Clear();
			m_subCharacterList.Clear();

			// まずは編成中の情報を入れる
			for (int i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterList.Count; ++i)
			{
				// Party members come from the field party manager's live characters, not from save
				// data.
				m_partyCharacterList.Add(SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i].GetParameter<PlayerParameter>());
			}
			
			// サブキャラクターを取り出す
			for (int i = 0; i < SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList.Count; ++i)
			{
				PlayerParameter param = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList[i];
				// Save-data characters not flagged isPartyIn are left out entirely, so they appear
				// in neither list.
				if (param.isPartyIn == false)
				{
					continue;
				}

				// サブキャラ判定
				if (SingletonMonoBehaviour<FieldPartyManager>.instance.characterList.FindIndex(a => a.GetParameter<PlayerParameter>().characterId == param.characterId) < 0)
				{
					m_subCharacterList.Add(param);
				}
			}
			
			// キャラクターインデックス順にソートしておく
			m_partyCharacterList.Sort((a, b) => a.characterIndex - b.characterIndex);
			m_subCharacterList.Sort((a, b) => a.characterIndex - b.characterIndex);
		}

		/// <summary>
		/// 編成済みパーティに更新適用
		/// </summary>
		public void ApplyPartyOrganization()
		{
			// 変更されていたら編成し直し
			if (isChangedPartyCharacter())
			{
				List<string> characterIdList = new List<string>();
				for (int i = 0; i < m_partyCharacterList.Count; ++i)
				{
					characterIdList.Add(m_partyCharacterList[i].characterId);
				}

				// Started on the CoroutineManager rather than on this window, so the organisation
				// keeps running even if this window is deactivated by Close.
				SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(SingletonMonoBehaviour<FieldPartyManager>.instance.Organization(characterIdList, true));
			}
		}

		/// <summary>
		/// 編成キャラに変更があるか判定
		/// </summary>
		private bool isChangedPartyCharacter()
		{
			// A different member count means the party changed, and this check also keeps the
			// indexed loop below within range of both lists.
			if (m_partyCharacterList.Count != SingletonMonoBehaviour<FieldPartyManager>.instance.characterList.Count)
			{
				return true;
			}

			// Compares position by position, so the same members in a different order also count
			// as a change; for example, [A,B] against [B,A] returns true at i = 0.
			for (int i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterList.Count; ++i)
			{
				if (m_partyCharacterList[i].characterId != SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i].GetParameter<PlayerParameter>().characterId)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// 武器情報を全キャラ分保持しておく
		/// </summary>
		private void ResetWeaponDictionary()
		{
			// Dictionary.Add throws if two party entries share a characterId, so this relies on
			// the party list holding each character only once.
			m_dicWeapon.Clear();
			for (int i = 0; i < m_partyCharacterList.Count; ++i)
			{
				m_dicWeapon.Add(m_partyCharacterList[i].characterId, m_partyCharacterList[i].GetEquipmentItem(EquipmentIndex.Weapon));
			}
		}

		/// <summary>
		/// 装備している武器を設定した状態にする
		/// </summary>
		public void ApplyWeapon()
		{
			// Walks the party list as it is now, so members added to it after Open have no
			// snapshot entry and are skipped by the next check.
			for (int i = 0; i < m_partyCharacterList.Count; ++i)
			{
				// リストにいるかチェック (編成中のキャラクターでない場合は武器情報が登録されていないため、スルーしておく)
				if (m_dicWeapon.ContainsKey(m_partyCharacterList[i].characterId) == false)
				{
					continue;
				}

				// 現在の編成キャラの武器を取る
				Item weapon = m_partyCharacterList[i].GetEquipmentItem(EquipmentIndex.Weapon);
				// A member who has no weapon now is skipped, so unequipping alone never triggers a
				// model update.
				if (weapon == null)
				{
					continue;
				}

				// 違っていたら
				if (m_dicWeapon[m_partyCharacterList[i].characterId] == null || m_dicWeapon[m_partyCharacterList[i].characterId].itemId != weapon.itemId)
				{
					// 全身モデルのオーバーライト武器置き換えを行う
					FieldCharacter fieldChar = SingletonMonoBehaviour<FieldPartyManager>.instance.FindFromCharacterId(m_partyCharacterList[i].characterId);
					// Characters not present on the field have no model to update.
					if (fieldChar == null)
					{
						continue;
					}

					// The weapon type passed on is the character master data's m_weaponType cast
					// to ExcelDefine.WeaponType; the model swap runs on the CoroutineManager.
					SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.SetWeaponModel(weapon, fieldChar, (ExcelDefine.WeaponType)(m_partyCharacterList[i].masterData.m_weaponType), ResourcesLoadCategory.Main));
				}
			}
		}

		/// <summary>
		/// マシナリー情報を全キャラ分保持しておく
		/// </summary>
		private void ResetMachineryDictionary()
		{
			m_dicMachinery.Clear();

			// パーティと非編成キャラの情報を保持しておく
			List<PlayerParameter> totalCharacterList = new List<PlayerParameter>();
			// Party members are added before sub characters; both lists must already be rebuilt
			// for this Open.
			totalCharacterList.AddRange(m_partyCharacterList);
			totalCharacterList.AddRange(m_subCharacterList);

			for (int i = 0; i < totalCharacterList.Count; ++i)
			{
				// Dictionary.Add throws on a repeated characterId; ResetCharacterList keeps party
				// members out of the sub list, so the two lists do not overlap.
				m_dicMachinery.Add(totalCharacterList[i].characterId, totalCharacterList[i].isMachinery);
			}
		}

		/// <summary>
		/// 現在のマシナリー情報を反映する
		/// </summary>
		public void ApplyMachinery()
		{
			// パーティキャラのみのマシナリー情報
			List<PlayerParameter> partyCharacterList = new List<PlayerParameter>();
			// Works on a copy of the list, so the loop's lambda reads a stable list even if the
			// menu list is replaced.
			partyCharacterList.AddRange(m_partyCharacterList);

			// 通常モデルの設定を変更
			for (int i = 0; i < partyCharacterList.Count; ++i)
			{
				// リストにいるかチェック (編成中のキャラクターでない場合はマシナリー情報が登録されていないため、スルーしておく)
				FieldCharacter findCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList.Find( a => a.GetParameter<PlayerParameter>().characterId == partyCharacterList[i].characterId );
				if (findCharacter == null)
				{
					continue;
				}

				// マシナリー情報が違ったらキャラへ反映
				if (findCharacter.isMachinery != m_dicMachinery[partyCharacterList[i].characterId])
				{
					// Toggles the parameter's flag first, then passes the negation of the new
					// value, which is the flag's value before the toggle, to SetMachinery.
					partyCharacterList[i].isMachinery = !partyCharacterList[i].isMachinery;
					findCharacter.SetMachinery(!partyCharacterList[i].isMachinery, true, true);
				}
			}
		}

		/// <summary>
		/// マシナリー情報更新の必要があるかチェック
		/// </summary>
		public bool IsUpdateMachinery()
		{
			// パーティと非編成キャラの情報を保持しておく
			List<PlayerParameter> totalCharacterList = new List<PlayerParameter>();
			totalCharacterList.AddRange(m_partyCharacterList);
			totalCharacterList.AddRange(m_subCharacterList);

			for (int i = 0; i < totalCharacterList.Count; ++i)
			{
				// リストにいるかチェック (編成中のキャラクターでない場合はスルーしておく)
				FieldCharacter findCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList.Find( a => a.GetParameter<PlayerParameter>().characterId == totalCharacterList[i].characterId );
				// Characters not on the field are skipped, so a sub character can trigger a true
				// result only if it is now among the field characters.
				if (findCharacter == null)
				{
					continue;
				}

				// マシナリー情報が違ったら更新が必要
				if (findCharacter.isMachinery != m_dicMachinery[totalCharacterList[i].characterId])
				{
					// Returns as soon as one field character's machinery state differs from the
					// snapshot taken on Open.
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// キャラクター情報ウィンドウが開いているか判定
		/// </summary>
		/// <returns>開いている場合は「true」</returns>
		public bool IsOpenCharacterInformation()
		{
			// The wrappers from here on forward straight to the character information window and
			// add no state of their own.
			return m_uiCampCharacterInformationWindow.showing;
		}

		/// <summary>
		/// キャラクター情報ウィンドウを開く
		/// </summary>
		/// <param name="allSelect">キャラクター"全員"を選択状態にするか</param>
		public void OpenCharacterInformation(bool allSelect = false)
		{
			m_uiCampCharacterInformationWindow.Open(allSelect);
		}

		/// <summary>
		/// キャラクター情報ウィンドウを閉じる
		/// </summary>
		public void CloseCharacterInformation()
		{
			m_uiCampCharacterInformationWindow.Close();
		}

		/// <summary>
		/// キャラクター情報ウィンドウのボタンを有効化する
		/// </summary>
		/// <param name="isEnable">ボタンを有効化するか</param>
		public void SetEnableCharacterInformationButton(bool isEnable)
		{
			m_uiCampCharacterInformationWindow.SetEnableButton(isEnable);
		}

		/// <summary>
		/// キャラクター情報ウィンドウのクリック時のアクションを設定する
		/// </summary>
		/// <param name="action">キャラクター情報クリック時に実行するアクション</param>
		public void SetCharacterInformationClickedAction(System.Action<UiSelectableController> action)
		{
			m_uiCampCharacterInformationWindow.SetClickAction(action);
		}

		/// <summary>
		/// キャラクター情報ウィンドウの全選択実行時のアクションを設定する
		/// </summary>
		/// <param name="action">キャラクター情報の全選択実行時に行うアクション</param>
		public void SetCharacterInformationAllSelectAction(System.Action<UiSelectableController> action)
		{
			m_uiCampCharacterInformationWindow.SetAllSelectAction(action);
		}

		/// <summary>
		/// キャラクター情報ウィンドウの表示を更新する
		/// </summary>
		public void UpdateCharacterInformation()
		{
			m_uiCampCharacterInformationWindow.UpdateInformation();
		}

		/// <summary>
		/// キャラクター情報ウィンドウのデバフ状態の表示だけ更新する
		/// </summary>
		public void UpdateDebuff()
		{
			m_uiCampCharacterInformationWindow.UpdateDebuff();
		}

		/// <summary>
		/// キャラクター情報ウィンドウに設定されているPlayerParameterを取得する
		/// </summary>
		/// <param name="button">取得したいPlayerParameterが設定されているボタン情報</param>
		/// <returns>要求したPlayerParameter</returns>
		public PlayerParameter GetPlayerParameter(UiSelectableController button)
		{
			return m_uiCampCharacterInformationWindow.GetPlayerParameter(button);
		}

		/// <summary>
		/// キャラクター情報ウィンドウを動かす
		/// </summary>
		/// <param name="effect">実行するアニメーション</param>
		/// <param name="param">キャラクター情報ウィンドウを動かすキャラクターのパラメータ</param>
		public void CharacterInformationPlayEffect(UiEffect effect, PlayerParameter param)
		{
			m_uiCampCharacterInformationWindow.PlayEffect(effect, param);
		}

		/// <summary>
		/// キャラクター情報ウィンドウを全て動かす
		/// </summary>
		/// <param name="effect">実行するアニメーション</param>
		public void CharacterInformationPlayEffectAll(UiEffect effect)
		{
			m_uiCampCharacterInformationWindow.PlayEffectAll(effect);
		}

		/// <summary>
		/// メニュー名を開く
		/// </summary>
		public void OpenMenuName(Menu menu)
		{
			// Menu.Top leaves menuButton as Invalid, so the title opens with that button value and
			// only the top menu text.
			string text = string.Empty;
			UiCampMenuWindowTop.MenuButton menuButton = UiCampMenuWindowTop.MenuButton.Invalid;
			switch (menu)
			{
				case Menu.Top:
					// Each case looks up its title through a static text key in the master data;
					// only the text and icon differ between menus.
					text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0003");
					break;

				case Menu.Status:
					text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0054");
					menuButton = UiCampMenuWindowTop.MenuButton.Status;
					break;

				case Menu.Item:
					text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0005");
					menuButton = UiCampMenuWindowTop.MenuButton.Item;
					break;

				case Menu.Skill:
					text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0189");
					menuButton = UiCampMenuWindowTop.MenuButton.Skill;
					break;

				case Menu.Equipment:
					text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0007");
					menuButton = UiCampMenuWindowTop.MenuButton.Equipment;
					break;
					
				case Menu.Party:
					text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0014");
					menuButton = UiCampMenuWindowTop.MenuButton.Party;
					break;

				case Menu.Memory:
					text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0075");
					menuButton = UiCampMenuWindowTop.MenuButton.Memory;
					break;

				case Menu.Config:
					text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0031");
					menuButton = UiCampMenuWindowTop.MenuButton.Config;
					break;

				case Menu.Tips:
					text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0235");
					menuButton = UiCampMenuWindowTop.MenuButton.Tips;
					break;
			}

			// Hands off to the string and button overload, which draws the shared title window.
			OpenMenuName(text, menuButton);
		}

		/// <summary>
		/// メニュー名を開く
		/// </summary>
		/// <param name="name">名称</param>
		/// <param name="menuButton">ボタン</param>
		public void OpenMenuName(string name, UiCampMenuWindowTop.MenuButton menuButton)
		{
			// The text and icon are set before Open so the title window shows the new values as
			// soon as it opens.
			SingletonMonoBehaviour<UiManager>.instance.uiMenuTitleWindow.SetText(name);
			SingletonMonoBehaviour<UiManager>.instance.uiMenuTitleWindow.SetIcon(menuButton);
			SingletonMonoBehaviour<UiManager>.instance.uiMenuTitleWindow.Open();
		}

		/// <summary>
		/// メニュー名を開く
		/// </summary>
		public void OpenMenuName(string name, Sprite sprite, UiCommon.ColorType color = UiCommon.ColorType.White)
		{
			// Same sequence as the button overload, except the icon is a sprite given by the
			// caller and tinted with color, which defaults to White.
			SingletonMonoBehaviour<UiManager>.instance.uiMenuTitleWindow.SetText(name);
			SingletonMonoBehaviour<UiManager>.instance.uiMenuTitleWindow.SetIcon(sprite, color);
			SingletonMonoBehaviour<UiManager>.instance.uiMenuTitleWindow.Open();
		}

		/// <summary>
		/// メニュー名を閉じる
		/// </summary>
		public void CloseMenuName()
		{
			SingletonMonoBehaviour<UiManager>.instance.uiMenuTitleWindow.Close();
		}

		/// <summary>
		/// その他情報を開く
		/// </summary>
		public void OpenOtherInformation()
		{
			// Reopens only the other-information panel, without going through Open's list and
			// snapshot rebuild.
			m_uiOtherInformation.Open();
		}

		/// <summary>
		/// その他情報を閉じる
		/// </summary>
		public void CloseOtherInformation()
		{
			m_uiOtherInformation.Close();
		}

		/// <summary>
		/// 食材情報ウィンドウが開いているか判定
		/// </summary>
		/// <returns>開いている場合は「true」</returns>
		public bool IsOpenFoodInformation()
		{
			return m_uiCampFoodInformationWindow.showing;
		}

		/// <summary>
		/// 食材情報ウィンドウを開く
		/// </summary>
		public void OpenFoodInformation()
		{
			m_uiCampFoodInformationWindow.Open();
		}

		/// <summary>
		/// 食材情報ウィンドウを閉じる
		/// </summary>
		/// <param name="isOnSwitchButton">スイッチボタンを押下したか</param>
		public void CloseFoodInformation(bool isOnSwitchButton = false)
		{
			// Close passes false by default; CloseCoroutine uses that default when it tears the
			// window down.
			m_uiCampFoodInformationWindow.Close(isOnSwitchButton);
		}

		/// <summary>
		/// メニュー非有効フラグを有効化
		/// </summary>
		public void SetMenuDisableFlag(MainSceneStateCamp.MenuDisableFlag flag)
		{
			// The disable flags are kept by the top menu, not here, and ClearMenuDisableFlag below
			// resets them there.
			m_uiCampMenuWindowTop.SetMenuDisableFlag(flag);
		}

		/// <summary>
		/// メニュー非有効フラグクリア
		/// </summary>
		public void ClearMenuDisableFlag()
		{
			m_uiCampMenuWindowTop.ClearMenuDisableFlag();
		}
	}
}
