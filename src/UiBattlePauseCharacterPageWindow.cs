/*
 * Shows one battle character's details on the pause screen: face, name, level, HP for players, and
 * a scrollable list of the character's buffs and debuffs. Open builds the list of selectable
 * characters from the battle manager and picks a starting one. Update moves the cursor with
 * directional input and scrolls the effect list with the right stick or arrow keys.
 * OnCharacterSelected fills three parallel lists of names, time texts and descriptions. Scroll
 * items read those lists by one shared index through the GetBuffDebuff methods, so each effect
 * must add exactly one entry to each list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// バトルキャラ情報ページウインドウ.
	/// </summary>
	public class UiBattlePauseCharacterPageWindow : UiBaseWindow
	{
		[SerializeField]
		[Header("UiBattlePauseCharacterPageWindow")]
		private UiBattlePauseCursorController m_corsorCtrl;
		[SerializeField]
		private Image m_imgFaceIcon;
		[SerializeField]
		private Text m_txtCharaName;
		[SerializeField]
		private Text m_txtCharaLv;
		[SerializeField]
		private Text m_txtCharaHp;
		[SerializeField]
		private GameObject m_goHpTitle;

		/// <summary>
		/// Entry i of the name, time and description lists describes the same effect; every add
		/// path below appends to all three.
		/// </summary>
		private List<string> m_buffDebuffNameList = new List<string>(32);
		private List<string> m_buffDebuffTimeList = new List<string>(32);
		private List<string> m_buffDebuffDescriptionList = new List<string>(32);
		/// <summary>
		/// Open fills this with characters that are non-null, active and flagged neither
		/// isBreakaway nor isSelfBreakaway. Close sets it back to null, which makes Update return
		/// early.
		/// </summary>
		private List<BattleCharacter> m_battleCharaList; // ポーズ画面キャラを順序バトル順と同じにする
		/// <summary>
		/// Row the effect list is scrolled to; it is reset to 0 when the list is rebuilt and kept
		/// within 0..Count-1.
		/// </summary>
		private int m_scrollIndex;

		/// <summary>
		/// 表示切替.
		/// </summary>
		public override bool showing
		{
			get { return gameObject.activeSelf; }
		}

		protected override void Awake()
		{
			base.Awake();
			// Turns on left-stick, right-stick and d-pad selection input in the base window, which
			// Update reads through the input properties.
			m_enableSelectLeftStick = true;
			m_enableSelectRightStick = true;
			m_enableSelectDpad = true;
		}

		protected override void Update()
		{
			base.Update();
			// There is nothing to navigate before Open, after Close, or when no character passed
			// the filter.
			if (m_battleCharaList.IsNullOrEmpty()) { return; }

			BattleCharacter next = null;
			// Only the first matching direction counts in a frame; L1 and R1 act as left and
			// right.
			if (inputUpLstick || inputUpDpad) { // 上フリック or 上
				next = BattleCommon.GetNextDirectionTargetChara(m_battleCharaList, m_corsorCtrl.targetBattleChara, Direction2d.Up);
			} else if (inputDownLstick || inputDownDpad) { // 下フリック or 下
				next = BattleCommon.GetNextDirectionTargetChara(m_battleCharaList, m_corsorCtrl.targetBattleChara, Direction2d.Down);
			} else if (inputLeftLstick || inputLeftDpad || inputLeftL1) { // 左フリック or 左 or L
				next = BattleCommon.GetNextDirectionTargetChara(m_battleCharaList, m_corsorCtrl.targetBattleChara, Direction2d.Left);
			} else if (inputRightLstick || inputRightDpad || inputRightR1) { // 右フリック or 右 or R
				next = BattleCommon.GetNextDirectionTargetChara(m_battleCharaList, m_corsorCtrl.targetBattleChara, Direction2d.Right);
			}

			// The lists are refilled first, then the scroll view is re-initialized with the new
			// count; in the other order the view would be sized for the previous character.
			if (next != null) {
				OnCharacterSelected(next);
				SetSelectCharaBuffDebuffList();
			}

			// バフデバフリストのスクロール処理
			m_scrollRect.vertical = m_scrollRect.verticalScrollbar.gameObject.activeSelf;
			// Example with 5 rows: pressing up at index 0 stays at 0, and pressing down at index 4
			// stays at 4.
			if (m_scrollRect.vertical) { // 垂直方向にスクロールが出来る場合のみ
				if (inputUpRstick || repeatUpRstick || InputDeviceManager.instance.IsDownKeyCode(KeyCode.UpArrow)) {
					--m_scrollIndex;
					if (m_scrollIndex < 0) { m_scrollIndex = 0; }
					m_infiniteScrollView.Scroll(m_scrollIndex, true);
				} else if (inputDownRstick || repeatDownRstick || InputDeviceManager.instance.IsDownKeyCode(KeyCode.DownArrow)) {
					++m_scrollIndex;
					// An empty list pins the index to 0 so the scroll target never goes past the
					// last row.
					if (m_buffDebuffNameList.IsNullOrEmpty()) { m_scrollIndex = 0; }
					else if (m_scrollIndex >= m_buffDebuffNameList.Count) { m_scrollIndex = m_buffDebuffNameList.Count - 1; }
					m_infiniteScrollView.Scroll(m_scrollIndex, true);
				}
			}
		}

		public void Open()
		{
			// FindAll returns a new list, so later changes to the battle manager's list do not
			// change this selection order.
			m_battleCharaList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindAll(x => x != null && x.gameObject.activeSelf && !x.isBreakaway && !x.isSelfBreakaway);
			if (!m_battleCharaList.IsNullOrEmpty()) {
				int selectBattleCharaIdx = -1;
				// Starting character: the first target while the battle window is in target
				// selection, else its selected character, else the first in the list. IndexOf
				// gives -1 when that character was filtered out, which also falls back to 0.
				if (SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.nowUiState == UiBattleWindow.BattleUiState.SelectTarget && !SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.targetBattleCharaList.IsNullOrEmpty()) {
					selectBattleCharaIdx = m_battleCharaList.IndexOf(SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.targetBattleCharaList[0]);
				} else if (SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.selectBattleChara != null) {
					selectBattleCharaIdx = m_battleCharaList.IndexOf(SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.selectBattleChara);
				}
				if (selectBattleCharaIdx < 0) { selectBattleCharaIdx = 0; }
				OnCharacterSelected(m_battleCharaList[selectBattleCharaIdx]);
			}

			// Sizes the scroll view from the lists that OnCharacterSelected has just filled.
			SetSelectCharaBuffDebuffList();
			SetActive(true);
		}

		public void Close()
		{
			// With the lists empty, the getters return null until the next Open.
			m_buffDebuffNameList.Clear();
			m_buffDebuffTimeList.Clear();
			m_buffDebuffDescriptionList.Clear();
			m_battleCharaList = null;
			SetActive(false);
		}

		private void OnCharacterSelected(BattleCharacter selectedChara)
		{
			// Enemies show no HP value, and their HP title is hidden.
			m_corsorCtrl.SetTarget(selectedChara);
			m_txtCharaName.text = selectedChara.charaStatus.name;
			m_txtCharaLv.text = selectedChara.charaStatus.GetUpAndDownLv().ToString();
			SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.SetFaceSprite(m_imgFaceIcon, selectedChara.charaStatus.characterId, false);
			if (selectedChara.isPlayer) {
				m_goHpTitle.SetActive(true);
				m_txtCharaHp.text = selectedChara.charaStatus.nowHitPoint.ToString();
			} else {
				m_goHpTitle.SetActive(false);
				m_txtCharaHp.text = null;
			}

			// バフデバフ情報を格納
			m_buffDebuffNameList.Clear();
			m_buffDebuffTimeList.Clear();
			m_buffDebuffDescriptionList.Clear();
			List<BuffDebuffParameter> buffDebuffList = null;
			// buffDebuffList starts as null, and each SafeAddRange result is assigned back to it.
			buffDebuffList = buffDebuffList.SafeAddRange(selectedChara.charaStatus.buffDebuffParamList, 64);
			// プレイヤーとアーティファクトのバフデバフ分を含める
			if (selectedChara.isPlayer) {
				// Player characters also list the battle manager's food buffs.
				buffDebuffList = buffDebuffList.SafeAddRange(SingletonMonoBehaviour<BattleManager>.instance.foodBuffParamListMaxHpMpUp, 64); // 食事効果
			}
			if (!buffDebuffList.IsNullOrEmpty()) {
				for (int i = 0; i < buffDebuffList.Count; ++i) {
					var param = buffDebuffList[i];
					string name = param.showName;
					// Skips entries that are passive without m_disillusion, and any entry whose
					// showName is empty.
					if (param.isPassive && !param.m_disillusion || name.IsNullOrEmpty()) { // パッシブ系かディスィリュージョン覚醒武具で名前がないもの以外
						continue;
					}

					m_buffDebuffNameList.Add(name);
					m_buffDebuffDescriptionList.Add(param.description);
					string timeTypeKey = null;
					// Picks the time text by how the effect is removed: turn-based types share one
					// key, seconds use another, and Count and Damage share the remaining-count
					// key.
					switch (param.m_removeTimeType) {
						case ExcelDefine.BuffDebuffTime.TurnStart:
						case ExcelDefine.BuffDebuffTime.TurnEnd:
							timeTypeKey = "BTL0506"; // {0}ターンこうかが続く
							break;
						case ExcelDefine.BuffDebuffTime.Sec:
							timeTypeKey = "BTL0508"; // {0}秒後に効果が消える
							break;
						case ExcelDefine.BuffDebuffTime.Count:
						case ExcelDefine.BuffDebuffTime.Damage:
							timeTypeKey = "BTL0507"; // 残り{0}回
							break;
					}
					// Any other removal type, or a negative remove value, gets the generic lasting
					// text instead of a number.
					if (timeTypeKey.IsNullOrEmpty() || param.m_removeTimeValue < 0) { // 特定の時間タイプ以外
						m_buffDebuffTimeList.Add(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("BTL0509", false)); // 特定の時間がない時は「効果が続く」
					} else {
						string valueText = null;
						// With m_hideRemoveTime set, the value is replaced by a static "unknown"
						// text.
						if (param.m_hideRemoveTime) { 
							valueText = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("BTL0511", false); // 不明
						} else {
							// Example: a remove value of 3 with a count of 1.4 leaves 1.6, which
							// is floored to 1.
							valueText = Mathf.FloorToInt(param.m_removeTimeValue - param.removeTimeCount).ToString(); // 有効数字計算はしないためそのまま切り捨て
						}
						string timeText = string.Format(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(timeTypeKey, false), valueText);
						m_buffDebuffTimeList.Add(timeText);
					}
				}
			}
			// Each debuff-immunity entry becomes its own row: the debuff's name plus a suffix
			// text, a turn-count text, and an empty description, which keeps the three lists
			// aligned.
			if (!selectedChara.battlePoint.debuffInvalidTurnList.IsNullOrEmpty()) { // デバフ無効付与情報
				for (int i = 0; i < selectedChara.battlePoint.debuffInvalidTurnList.Count; ++i) {
					m_buffDebuffNameList.Add(SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(selectedChara.battlePoint.debuffInvalidTurnList[i].m_debuffId, Language.Invalid, 0, true) + SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("BTL0025", false));
					string timeText = string.Format(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("BTL0506", false), selectedChara.battlePoint.debuffInvalidTurnList[i].m_turn);
					m_buffDebuffTimeList.Add(timeText);
					m_buffDebuffDescriptionList.Add(string.Empty); // 説明は空
				}
			}
		}

		/// <summary>
		/// 選択中のキャラのバフデバフリストをセット.
		/// </summary>
		private void SetSelectCharaBuffDebuffList()
		{
			// When there is no cursor target or no rows, the scroll view is initialized with zero
			// items.
			if (m_corsorCtrl.targetBattleChara == null || m_buffDebuffNameList.IsNullOrEmpty()) {
				m_infiniteScrollView.Initialize(0);
				return;
			}

			// スクロール初期化
			m_infiniteScrollView.Initialize(m_buffDebuffNameList.Count);
			m_scrollIndex = 0;
		}

		public string GetBuffDebuffName(int index)
		{
			// Scroll items call this. An index outside the rows, or no cursor target, returns
			// null, which the item shows as a blank row.
			if (m_corsorCtrl.targetBattleChara == null || m_buffDebuffNameList.IsNullOrEmpty() || index < 0 || index >= m_buffDebuffNameList.Count) {
				return null;
			}
			return m_buffDebuffNameList[index];
		}

		public string GetBuffDebuffTime(int index)
		{
			if (m_corsorCtrl.targetBattleChara == null || m_buffDebuffTimeList.IsNullOrEmpty() || index < 0 || index >= m_buffDebuffTimeList.Count) {
				return null;
			}
			return m_buffDebuffTimeList[index];
		}

		public string GetBuffDebuffDescription(int index)
		{
			if (m_corsorCtrl.targetBattleChara == null || m_buffDebuffDescriptionList.IsNullOrEmpty() || index < 0 || index >= m_buffDebuffDescriptionList.Count) {
				return null;
			}
			return m_buffDebuffDescriptionList[index];
		}
	}
}
