/*
 * Shows the post-battle result. Rewards reported through OnAddItemSuccess and OnAddItemFailed are
 * merged into per-item lists before Open. Open then shows money, experience, the party status
 * panels and a scrolling list of gained items. A coroutine drains the planned experience into
 * every status panel over time while a looping sound plays. The close button first skips that
 * count-up, then either shows slot-up messages or closes. Close stops the loop sound and clears
 * the collected rewards, so the next battle's rewards must be added after it. Level-up voices
 * requested meanwhile are played one at a time from Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// バトル成果ウィンドウ
	/// </summary>
	public class UiBattleResultWindow : UiBaseWindow
	{
		//----- params -----
		private const float GET_EXP_SEC = 5f;
		/// <summary>
		/// Together with GET_EXP_SEC this sets the count-up rate: at least this many points per
		/// second, so small gains finish sooner than the GET_EXP_SEC span.
		/// </summary>
		private const int GET_EXP_MIN = 100;

		/// <summary>
		/// Mutable, so a repeated reward id is added to its existing row in place.
		/// </summary>
		private class GetItem
		{
			public string m_itemId;
			public int m_num;

			public GetItem(string itemId, int num)
			{
				m_itemId = itemId;
				m_num = num;
			}
		}

		//----- field -----

		[Header("UiBattleResultWindow")]
		[SerializeField]
		private UiSelectableController m_btnClose = null;
		[SerializeField]
		private Text m_txtGetMoney = null;
		[SerializeField]
		private Text m_txtGetExp = null;
		[SerializeField]
		private GameObject m_goItemNothing = null;
		[SerializeField]
		private UiBattleResultCharaStatus[] m_charaStatuss = null;

		/// <summary>
		/// Kept sorted by item id. Its count sizes the scroll view and the nothing indicator, and
		/// the GetSuccessItem accessors index into it.
		/// </summary>
		private List<GetItem>	m_addSuccessItemList	= new List<GetItem>(64);
		private List<GetItem>	m_addFailedItemList		= new List<GetItem>(64);

		private int			m_addSuccessMoney		= 0;
		private int			m_addFailedMoney		= 0;
		/// <summary>
		/// Main-member experience still to count up; GetExpCoroutine lowers it to zero.
		/// </summary>
		private int			m_planGetExp			= 0;
		private int			m_planGetSubExp			= 0;

		/// <summary>
		/// Stays true through the half-second pause after a skip as well, so the close button skips
		/// instead of closing.
		/// </summary>
		private bool		m_isGetExp			= false;
		private bool		m_skipGetExp		= false;
		private int			m_scrollIndex		= 0;
		/// <summary>
		/// Members whose level-up voice is waiting to play; Update consumes this from the front.
		/// </summary>
		private List<PlayerParameter>	m_lvUpVoiceRequestList	= new List<PlayerParameter>(8);
		/// <summary>
		/// Handle of the count-up loop sound, or -1 when none is playing.
		/// </summary>
		private int			m_getExpSeLoopIndex	= -1;

		/// <summary>
		/// Blocks the close button while slot-up messages are being shown.
		/// </summary>
		private bool		m_isShowingSpritniteSlotUpMessage = false;

		public override bool showing { get { return this.gameObject.activeSelf; } }

		//----- method -----

		protected override void Awake()
		{
			base.Awake();
			// The Circle key acts as a click on the close button.
			this.AddInputToClickUi(KeyConfig.Circle, m_btnClose);
			this.AddClickUiAction(m_btnClose, OnBtnCloseClicked);
			SetActive(false);
		}

		protected override void Update()
		{
			base.Update();

			// Scroll input is only handled while the vertical scrollbar is visible.
			m_scrollRect.vertical = m_scrollRect.verticalScrollbar.gameObject.activeSelf;
			if (m_scrollRect.vertical)
			{
				if (inputUp || repeatUp)
				{
					m_scrollIndex--;
					if (m_scrollIndex < 0)
					{
						m_scrollIndex = 0;
					}
					m_infiniteScrollView.Scroll(m_scrollIndex);
				}
				else if (inputDown || repeatDown)
				{
					m_scrollIndex++;
					// The index is clamped to the last row, and with no rows it stays 0. For
					// example, with 3 items, pressing down at index 2 leaves it at 2.
					if (m_addSuccessItemList.IsNullOrEmpty())
					{
						m_scrollIndex = 0;
					}
					else if (m_scrollIndex >= m_addSuccessItemList.Count)
					{
						m_scrollIndex = m_addSuccessItemList.Count - 1;
					}
					m_infiniteScrollView.Scroll(m_scrollIndex);
				}
			}

			// 一括レベルアップの音声
			if (!m_lvUpVoiceRequestList.IsNullOrEmpty() &&
				!SingletonMonoBehaviour<BattleManager>.instance.IsPlayingSituationVoice(ExcelDefine.BattleVoiceSituation.ReceiveDead) &&		// 被ダメージ音声
				!SingletonMonoBehaviour<BattleManager>.instance.IsPlayingSituationVoice(ExcelDefine.BattleVoiceSituation.ResultCommon) &&		// 通常戦闘：リザルト音声
				!SingletonMonoBehaviour<BattleManager>.instance.IsPlayingSituationVoice(ExcelDefine.BattleVoiceSituation.ResultBoss) &&		// ボス戦：リザルト音声
				!SingletonMonoBehaviour<BattleManager>.instance.IsPlayingSituationVoice(ExcelDefine.BattleVoiceSituation.ResultLast01) &&		// ラスト戦：リザルト音声(1)
				!SingletonMonoBehaviour<BattleManager>.instance.IsPlayingSituationVoice(ExcelDefine.BattleVoiceSituation.ResultLast02) &&		// ラスト戦：リザルト音声(2)
				!SingletonMonoBehaviour<BattleManager>.instance.IsPlayingSituationVoice(ExcelDefine.BattleVoiceSituation.LvUp))				// 戦闘中：レベルアップ音声
			{
				// Only the head of the queue is handled each frame, and only when none of the
				// listed situation voices is playing, so level-up voices wait for those lines.
				BattleCharacterVoiceParameter voiceParam = SingletonMonoBehaviour<BattleManager>.instance.GetBattleCharaVoice(m_lvUpVoiceRequestList[0]);
				if (voiceParam != null)
				{
					voiceParam.PlaySituationVoice(
						ExcelDefine.BattleVoiceSituation.LvUp,
						onceOnTurn: true,
						overrideOtherVoice: true,
						waitSituation: ExcelDefine.BattleVoiceSituation.None);
				}
				// The request is dropped even when the member has no voice data, so the queue
				// cannot stall.
				m_lvUpVoiceRequestList.RemoveAt(0);
			}
		}

		public void Open()
		{
			if (showing)
			{
				return;
			}

			SingletonMonoBehaviour<SoundManager>.instance.PlayBgm("BGM_049");

			SetActive(true);
			// SetBattleReport must run first because SetCharaStatus passes the m_planGetExp it
			// loads.
			SetBattleReport();
			SetCharaStatus();

			// The reward list must be complete here; rewards added after Open do not change the
			// row count.
			m_infiniteScrollView.Initialize(m_addSuccessItemList.Count);
			m_scrollIndex = 0;
			m_goItemNothing.SetActive(m_addSuccessItemList.Count <= 0);

			m_isGetExp = true;
			m_skipGetExp = false;

			// Expが上がっていく
			StartCoroutine(GetExpCoroutine());
		}

		public void Close()
		{
			if (!showing)
			{
				return;
			}

			// 自身を閉じる
			SetActive(false);

			// Stops the count-up loop sound if Close arrives before the coroutine has stopped it.
			if (m_getExpSeLoopIndex >= 0)
			{
				SingletonMonoBehaviour<SoundManager>.instance.StopSeLoop(m_getExpSeLoopIndex);
				m_getExpSeLoopIndex = -1;
			}

			// The next Open reloads both experience values from BattleManager, so only the rewards
			// need to start empty.
			ClearGetInfo();
			m_isShowingSpritniteSlotUpMessage = false;
		}

		public void ClearGetInfo()
		{
			m_addSuccessItemList.Clear();
			m_addFailedItemList.Clear();
			m_addSuccessMoney = 0;
			m_addFailedMoney = 0;
			m_planGetExp = 0;
		}

		public Sprite GetSuccessItemIcon(int itemIndex)
		{
			// An out-of-range index returns null here; the name accessor returns null and the
			// count accessor returns 0 in the same case.
			if (itemIndex < 0 || itemIndex >= m_addSuccessItemList.Count)
			{
				return null;
			}

			return UiCommon.GetItemIconSprite(m_addSuccessItemList[itemIndex].m_itemId);
		}

		public string GetSuccessItemName(int itemIndex)
		{
			if (itemIndex < 0 || itemIndex >= m_addSuccessItemList.Count)
			{
				return null;
			}

			return SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(m_addSuccessItemList[itemIndex].m_itemId, Language.Invalid);
		}

		public int GetSuccessItemNum(int itemIndex)
		{
			if (itemIndex < 0 || itemIndex >= m_addSuccessItemList.Count)
			{
				return 0;
			}

			return m_addSuccessItemList[itemIndex].m_num;
		}

		private void SetBattleReport()
		{
			// Shows the reward money gathered by OnAddItemSuccess plus the battle's own money.
			m_txtGetMoney.text = ((m_addSuccessMoney + SingletonMonoBehaviour<BattleManager>.instance.getMoney).ToString());
			m_planGetExp = SingletonMonoBehaviour<BattleManager>.instance.getExp;
			m_planGetSubExp = SingletonMonoBehaviour<BattleManager>.instance.getExpSubMember;
			m_txtGetExp.text = m_planGetExp.ToString();
		}

		private void SetCharaStatus()
		{
			// All panels are hidden first. Main members fill the first slots with main experience,
			// then sub members follow with sub experience, so the array needs at least as many
			// panels as both groups together.
			for (int i = 0; i < m_charaStatuss.Length; i++)
			{
				m_charaStatuss[i].gameObject.SetActive(false);
			}

			List<BattleCharacter> battleCharaList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaListPlayer;
			for (int i = 0; i < battleCharaList.Count; i++)
			{
				m_charaStatuss[i].SetCharacter(battleCharaList[i].charaStatus.playerParam, m_planGetExp, false);
			}

			List<PlayerParameter> subPlayerParamList = SingletonMonoBehaviour<BattleManager>.instance.subPlayerParamList;
			if (!subPlayerParamList.IsNullOrEmpty())
			{
				for (int i = 0; i < subPlayerParamList.Count; i++)
				{
					m_charaStatuss[i + battleCharaList.Count].SetCharacter(subPlayerParamList[i], m_planGetSubExp, true);
				}
			}
		}

		private IEnumerator GetExpCoroutine()
		{
			yield return new WaitForSeconds(0.5f);

			// The rate is in points per second. Below GET_EXP_MIN * GET_EXP_SEC = 500 it is a flat
			// 100; otherwise it is the total divided by 5, so the count-up takes at most about 5
			// seconds. For example, 300 exp runs at 100/s for about 3 s, and 2000 exp runs at
			// 400/s for about 5 s.
			float getAtSec = (m_planGetExp < GET_EXP_MIN * GET_EXP_SEC) ? GET_EXP_MIN : m_planGetExp / GET_EXP_SEC;

			m_getExpSeLoopIndex = SingletonMonoBehaviour<SoundManager>.instance.PlaySeLoop(662);

			while (true)
			{
				yield return null;

				// ポーズが終わるまで待つ
				while (SingletonMonoBehaviour<PauseManager>.instance.isAnyPause)
				{
					yield return null;
				}

				// A skip uses 1e9 so the remainder is taken in one frame.
				float getValue = (m_skipGetExp) ? 1e9f : getAtSec * SingletonMonoBehaviour<GameManager>.instance.deltaTime;

				// Rounded up, so any positive frame time gives at least 1 point. For example,
				// 400/s with a 0.016 s frame gives 6.4, which becomes 7.
				int realGetValue = Mathf.CeilToInt(getValue);

				if (m_planGetExp > 0)
				{
					m_planGetExp -= realGetValue;
					if (m_planGetExp < 0)
					{
						m_planGetExp = 0;
					}
				}

				for (int i = 0; i < m_charaStatuss.Length; i++)
				{
					// Every panel receives the same per-frame amount, including in the frame that
					// clamps m_planGetExp to zero.
					m_charaStatuss[i].UpdateGetExp(realGetValue);
				}

				// The loop ends on main experience only; if 0 was planned, it ends after the first
				// frame.
				if (m_planGetExp > 0)
				{
					continue;
				}

				if (m_skipGetExp)
				{
					// Keeps m_isGetExp true for half a second after a skip, so a repeated press
					// counts as another skip rather than a close.
					yield return new WaitForSeconds(0.5f);
				}
				break;
			}

			m_isGetExp = false;

			if (m_getExpSeLoopIndex >= 0)
			{
				SingletonMonoBehaviour<SoundManager>.instance.StopSeLoop(m_getExpSeLoopIndex);
				m_getExpSeLoopIndex = -1;
			}
		}

		/// <summary>
		/// Appends to the tail of the queue Update plays from. A close-button press after the
		/// count-up clears the queue.
		/// </summary>
		public void AddLvUpVoiceRequest(PlayerParameter playerParam)
		{
			m_lvUpVoiceRequestList = m_lvUpVoiceRequestList.SafeAdd(playerParam);
		}

		private IEnumerator SpritniteSlotUpMessageCoroutine()
		{
			while(!SingletonMonoBehaviour<BattleManager>.instance.spritniteSlotUpCharaNameList.IsNullOrEmpty())
			{
				// Each pass shows the first pending name in the BTL1109 text and removes it. It
				// then waits until the tutorial controller no longer reports isTutorial before
				// showing the next one.
				string msg = string.Format(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("BTL1109", false), SingletonMonoBehaviour<BattleManager>.instance.spritniteSlotUpCharaNameList[0]);
				SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessage(msg, -1);

				SingletonMonoBehaviour<BattleManager>.instance.spritniteSlotUpCharaNameList.RemoveAt(0);
				yield return new WaitWhile(() => SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.isTutorial);
			}

			// The window closes only after every pending name has been consumed.
			m_isShowingSpritniteSlotUpMessage = false;
			Close();
		}

		private void OnBtnCloseClicked(UiSelectableController clickedUi)
		{
			if (!showing || m_isShowingSpritniteSlotUpMessage)
			{
				return;
			}

			// スキップ入力
			if (m_isGetExp)
			{
				// A press during the count-up only jumps it to the end.
				m_skipGetExp = true;
			}
			else
			{
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(0);
				// Pending level-up voices are dropped when leaving the result.
				m_lvUpVoiceRequestList.Clear();

				if(!SingletonMonoBehaviour<BattleManager>.instance.spritniteSlotUpCharaNameList.IsNullOrEmpty())
				{
					m_isShowingSpritniteSlotUpMessage = true;
					StartCoroutine(SpritniteSlotUpMessageCoroutine());
				}
				else
				{
					Close();
				}
			}
		}

		public void OnAddItemSuccess(MstPresentData.Param present, Item item)
		{
			// ゲームコインの場合は所持金に加算
			if (present.m_itemId == "MONEY")
			{
				// Money bypasses the item list and is added after the battle's money bonus is
				// applied.
				m_addSuccessMoney += SingletonMonoBehaviour<BattleManager>.instance.GetBonusApplyGetMoney(present.m_itemNum);
			}
			else
			{
				// 報酬数を集計
				bool isUnique = ItemCommon.IsUnique(ItemCommon.GetCategory(present.m_itemId));
				int param = 0;
				// Non-unique items get one extra piece when the ARTIFACT_BATTLE_MIN flag is set,
				// so a reward of 2 is counted as 3.
				if (!isUnique && SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(EventValue.ARTIFACT_BATTLE_MIN))
				{
					param = 1;
				}

				// A repeated id is merged into its existing row, and the list is then re-sorted by
				// id so row order does not depend on arrival order.
				int index = m_addSuccessItemList.FindIndex(x => x.m_itemId == present.m_itemId);
				if (index >= 0)
				{
					m_addSuccessItemList[index].m_num += present.m_itemNum + param;
				}
				else
				{
					m_addSuccessItemList.Add(new GetItem(present.m_itemId, present.m_itemNum + param));
				}
				m_addSuccessItemList.Sort((GetItem a, GetItem b) => a.m_itemId.CompareTo(b.m_itemId));
			}

			// This also runs for money rewards, passing the item along with the current ex-dungeon
			// id and floor.
			if (ExDungeonDataManager.IsExDungeon())
			{
				int exId = ExDungeonDataManager.GetId();
				int exFloor = ExDungeonDataManager.GetFloor();
				ExDungeonDataManager.AddSpecialEffect(item, exId, exFloor,
						SingletonMonoBehaviour<GameManager>.instance.weaponSpecialEffectEnable,
						SingletonMonoBehaviour<GameManager>.instance.guardSpecialEffectEnable);
			}
		}

		public void OnAddItemFailed(MstPresentData.Param present)
		{
			// ゲームコインの場合は所持金に加算
			if (present.m_itemId == "MONEY")
			{
				// Failed rewards are summed the same way, but without the money bonus or the extra
				// piece.
				m_addFailedMoney += present.m_itemNum;
			}
			else
			{
				int index = m_addFailedItemList.FindIndex(x => x.m_itemId == present.m_itemId);
				if (index >= 0)
				{
					m_addFailedItemList[index].m_num += present.m_itemNum;
				}
				else
				{
					m_addFailedItemList.Add(new GetItem(present.m_itemId, present.m_itemNum));
				}
				m_addFailedItemList.Sort((GetItem a, GetItem b) => a.m_itemId.CompareTo(b.m_itemId));
			}
		}
	}
}
