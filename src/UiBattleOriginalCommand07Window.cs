/*
 * Runs a two-stage battle command. First the player picks an entry from a scrolling list of 0701
 * master entries whose source skill the selected character owns. Then three slot reels are spun,
 * with symbols taken from 0702 data and timing from 0703 data. The chosen entry is kept in
 * m_selectMst0701Data from the click until the spin ends, and the En cost builds up in
 * m_totalCostEn. If the chosen entry's spritnite targets items, control passes to the item command
 * instead, and a later Open goes straight to the slot. When the reels stop, the stopped symbols
 * and skill ids go to m_originalCommandWindow and the UI switches to target selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	//探索コマンドウィンドウ
	public class UiBattleOriginalCommand07Window : UiBattleBaseWindow
	{
		/// <summary>
		/// Receives the OriginalCommand07ActionParam built in OnSlotSpinFinished.
		/// </summary>
		[SerializeField, Header("UiBattleOriginalCommand07Window")] UiBattleOriginalCommandWindow	m_originalCommandWindow	= null;	//コマンド管理
		[SerializeField] UiSelectableController					m_btnCancel				= null;
		[SerializeField] UiInfiniteScrollItemBase				m_scrollItemBase		= null;
		[SerializeField] Text									m_scrollItemCaptionMp	= null;
		[SerializeField] Text									m_scrollItemCaptionEn	= null;
		[SerializeField] Text									m_scrollItemCaptionCt	= null;
		[SerializeField] Text									m_scrollItemCaptionItemNum	= null;
		[SerializeField] GameObject								m_goScrollWindowRoot	= null;
		[SerializeField] UiBattleSlotController					m_slotCtrl				= null;
		[SerializeField] UiSelectableController					m_btnSlotStop			= null;

		//PrivateMember
		MstOriginalCommand0701Data.Param	m_selectMst0701Data		= null;
		/// <summary>
		/// A value of -1 means no saved scroll position, and OpenSkillList then scrolls by row
		/// instead.
		/// </summary>
		float								m_lastNormalizedPosition;
		/// <summary>
		/// UpdateBattleLoop updates this whenever the highlighted item changes, and OpenSkillList
		/// uses it to find the row to reopen at.
		/// </summary>
		string								m_lastSelectOriginalCommandSkillId;
		/// <summary>
		/// Starts at the character's originalCommandCostEnergy on a fresh Open and gains each
		/// accepted pick's cost; OnSlotSpinFinished may overwrite it.
		/// </summary>
		int									m_totalCostEn;

		//PublicMember
		public override bool showing { get { return gameObject.activeSelf; } }
		//リスト選択中のオリジナルコマンドスキルID
		public string selectingOriginalCommandSkillId
		{
			// While the slot is visible this returns the id already confirmed by a click, not
			// whatever list cell happens to be highlighted.
			get
			{
				if(slotShowing)	return selectSlotSkillId;
				//リスト選択中
				if(selectingUi != null)
				{
					UiBattleScrollSelectItem item = selectingUi.m_parentScrollItem as UiBattleScrollSelectItem;
					if(item != null)	return item.GetSelectedOriginalCommandSkillId(selectingUi);
				}
				return null;
			}
		}
		//リスト選択中のオリジナルコマンド（素体）スキルID
		public string selectingSourceSkillId
		{
			get
			{
				// Maps the highlighted or confirmed id to its 0701 entry's m_sourceSkillId, and
				// returns null when there is no id or no matching entry.
				string selectingOrgSkillId	= selectingOriginalCommandSkillId;
				if(!selectingOrgSkillId.IsNullOrEmpty())
				{
					int mst0701DataIndex = mstOrgCommand0701DataList.FindIndex(x => x.m_id == selectingOrgSkillId);
					if(mst0701DataIndex >= 0)
					{
						MstOriginalCommand0701Data.Param mst0701Data = mstOrgCommand0701DataList[mst0701DataIndex];
						return mst0701Data.m_sourceSkillId;
					}
				}
				return null;
			}
		}
		//現時点でのEn消費量合計
		public int totalCostEn { get { return m_totalCostEn; } }
		public bool slotShowing { get { return m_slotCtrl.showing; } }
		///探索中関連
		List<MstOriginalCommand0701Data.Param> mstOrgCommand0701DataList
		{
			get { return SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0701DataList(); }
		}
		//探索UI上で使用可能なオリジナルコマンド07リスト
		public List<MstOriginalCommand0701Data.Param> unlocked07SkillList
		{
			get
			{
				// Returns null, not an empty list, when there is no master data or no selected
				// character; callers test with IsNullOrEmpty.
				if(mstOrgCommand0701DataList.IsNullOrEmpty() || m_battleWindow.selectBattleChara == null)	return null;
				//全アンロック済みの探索スプリトニータ抽出
				List<MstOriginalCommand0701Data.Param> unlockedSkillList = mstOrgCommand0701DataList.FindAll(x => m_battleWindow.selectBattleChara.charaStatus.HaveSkillSpritnite(x.m_sourceSkillId));
				//ソート
				unlockedSkillList.Sort(CompareUnlockedSkill);
				return unlockedSkillList;
			}
		}
		//オリジナルコマンド07スプリトニータのソート
		int CompareUnlockedSkill(MstOriginalCommand0701Data.Param a, MstOriginalCommand0701Data.Param b)
		{
			// Orders entries by where their source skill sits in the character's
			// commandSpritniteList. For example, index 2 against index 0 gives 2.CompareTo(0) = 1,
			// so b comes first. A source skill not found there gets -1 and sorts ahead of every
			// found one.
			int aIndex = m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.FindIndex(x => x.baseSkillId == a.m_sourceSkillId);
			int bIndex = m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.FindIndex(x => x.baseSkillId == b.m_sourceSkillId);
			return aIndex.CompareTo(bIndex);
		}
		//スロット出目対応表
		MstOriginalCommand0703Data.Param mstOrgCommand0703Data
		{
			get
			{
				return SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0703Data();
			}
		}
		//選択済みのスロット
		public string	selectSlotSkillId	{ get; private set; }
		public float	lastNormalizedPosition	{ get { return m_lastNormalizedPosition; }		set { m_lastNormalizedPosition = value; } }
		public string	lastSelectOriginalCommandSkillId	{ get { return m_lastSelectOriginalCommandSkillId; }		set { m_lastSelectOriginalCommandSkillId = value; } }


		//====================================================
		//処理
		//====================================================
		//初期化
		public override void PreInitialize()
		{
			//UI登録
			SetScrollItemClickUiAction(OnBtnScrollItemClicked);
			AddInputToClickUi(KeyConfig.Cross, m_btnCancel);
			AddClickUiAction(m_btnCancel, OnBtnCancelClicked);
			AddClickUiAction(m_btnSlotStop, OnBtnSlotStopClicked);

			//子ウィンドウ初期化
			m_slotCtrl.Initialize();
		}

		public override void Initialize()
		{
			//オブジェクト検索
			Awake();

			//非表示
			Close();
		}

		public override void Uninitialize()
		{
			Close();
		}

		///ウィンドウ操作
		//選択中スキルをクリア
		public void ClearLastSelect()
		{
			// -1 matches the "no saved position" check in OpenSkillList.
			m_lastNormalizedPosition = -1.0f;
			m_lastSelectOriginalCommandSkillId = null;
		}

		public override void Open()
		{
			if(showing)	return;

			//表示
			SetActive(true);

			// In this branch m_selectMst0701Data and selectSlotSkillId still hold the values from
			// the click that led to the item hand-off, so OpenSlot can spin without a new list
			// pick.
			if(m_battleWindow.isOriginalCommandItemUseSkill)
			{
				//すでにアイテム使用でOrgCmd07形式のスキル選択が済んでいる場合
				//スロットの結果だけを引き継ぐ
				OpenSlot();
			}
			else
			{
				//リスト選択からスタート
				//スロット結果は持たない
				selectSlotSkillId	= null;
				m_selectMst0701Data	= null;
				// The En total restarts from the character's base original-command cost, so picks
				// from an earlier opening are not counted again.
				m_totalCostEn	= m_battleWindow.selectBattleChara.charaStatus.originalCommandCostEnergy;
				
				//スキル選択開始
				//オープン可能なスキルリストが存在しない場合は自動的に閉じる
				if(!OpenSkillList()) { OnBtnCancelClicked(null); return; }
			}
		}

		public override void Close()
		{
			if(!showing)	return;
			
			// The slot is closed before the window is hidden, so a reopened window does not find
			// the slot still showing.
			m_slotCtrl.Close();

			//非表示
			SetActive(false);
		}


		//探索ウィンドウ処理
		public override void UpdateBattleLoop()
		{
			if(!showing)	return;

			//リストスクロール中の可変UI更新
			if(m_goScrollWindowRoot.activeSelf)
			{
				// Each frame the visible cells re-evaluate whether they are usable, since En and
				// other state can change while the list is open.
				for(int i = 0; i < m_infiniteScrollView.m_scrollItemList.Count; i++)
				{
					UiBattleScrollSelectItem item = m_infiniteScrollView.m_scrollItemList[i] as UiBattleScrollSelectItem;
					if(item != null)	item.UpdateUsableState();
				}
				
				//現在アイテムの保存と、最後の位置を保存
				if(m_lastSelectOriginalCommandSkillId != selectingOriginalCommandSkillId)
				{
					// The scroll position is captured only when the highlight moves to a different
					// id, which pairs the saved position with that id.
					m_lastSelectOriginalCommandSkillId = selectingOriginalCommandSkillId;
					m_lastNormalizedPosition = m_scrollRect != null ? m_scrollRect.verticalNormalizedPosition : -1.0f;
				}
			}
			if(m_slotCtrl.showing)
			{
				// Focus is forced back onto the stop button every frame while the slot is up, so
				// input cannot move to other controls.
				SetSelectUi(m_btnSlotStop);
			}
		}

		//スキル選択開始
		bool OpenSkillList()
		{
			//オープン可能なスキルリストが無ければ何もしない
			List<MstOriginalCommand0701Data.Param>	unlockedSkillList	= unlocked07SkillList;
			// Returning false makes Open cancel straight back to the previous UI state.
			if(m_battleWindow.selectBattleChara == null || unlockedSkillList.IsNullOrEmpty())	return false;

			//スロット非表示
			m_slotCtrl.Close();
			m_btnCancel.gameObject.SetActive(true);

			//リスト表示
			m_goScrollWindowRoot.SetActive(true);

			//ページ数計算
			int page = Mathf.CeilToInt((float)unlockedSkillList.Count / (float)m_scrollItemBase.selectUiNum);

			//初期化
			m_infiniteScrollView.Initialize(page);

			//リスト表示初期化：起動中のスプリトニータを表示開始位置にする
			int nextTargetSpritnite = 0;
			float nextNormarizedPosition = -1.0f;
			if(!m_lastSelectOriginalCommandSkillId.IsNullOrEmpty())
			{
				// If the remembered id is still in the list, its saved scroll position is reused.
				// If it is missing, the index is -1, the position stays -1, and it is reset to 0
				// below.
				nextTargetSpritnite = unlockedSkillList.FindIndex(x => x.m_id == m_lastSelectOriginalCommandSkillId);
				if(nextTargetSpritnite >= 0)
				{
					nextNormarizedPosition = m_lastNormalizedPosition;
				}
			}
			// When the battle cursor setting remembers actions, the BattleManager's stored id for
			// this character overrides the local memory for the selected cell, but not for the
			// scroll position.
			if(SingletonMonoBehaviour<BattleManager>.instance.saveBattleCursor == ExcelDefine.BattleCursor.Action
			|| SingletonMonoBehaviour<BattleManager>.instance.saveBattleCursor == ExcelDefine.BattleCursor.All)
			{
				string	skillId	= SingletonMonoBehaviour<BattleManager>.instance.GetPlayerLastSelectOriginalCommandSkillId(m_battleWindow.selectBattleChara.charaStatus.characterId);
				if(!skillId.IsNullOrEmpty())
				{
					nextTargetSpritnite = unlockedSkillList.FindIndex(x => x.m_id == skillId);
				}
			}
			// Falls back to the first cell when the stored id is not in the list.
			if(nextTargetSpritnite < 0)	nextTargetSpritnite = 0;
			// The index is split into a row (page) and a column within the row. For example, 7
			// entries with 3 per row give Mathf.CeilToInt(7/3f) = 3 pages, and index 5 lands on
			// row 1, column 2.
			int nextTargetRow		= nextTargetSpritnite / m_scrollItemBase.selectUiNum;
			int nextTargetColumn	= nextTargetSpritnite % m_scrollItemBase.selectUiNum;
			//表示位置移動
			if(nextNormarizedPosition >= 0.0f)
			{
				// Restores the exact earlier scroll position. The selected cell is still chosen by
				// row and column below.
				m_infiniteScrollView.Scroll(nextNormarizedPosition);
			}
			else
			{
				m_infiniteScrollView.Scroll(nextTargetRow);
			}

			//表示開始位置の項目を選択
			SetSelectUi(m_infiniteScrollView.GetScrollItem(nextTargetRow).m_selectUis[nextTargetColumn]);

			//表示フォーマット：En表示
			m_scrollItemCaptionMp.gameObject.SetActive(false);
			m_scrollItemCaptionEn.gameObject.SetActive(true);
			m_scrollItemCaptionCt.gameObject.SetActive(false);
			m_scrollItemCaptionItemNum.gameObject.SetActive(false);
			return true;
		}

		//スロット演出の開始
		void OpenSlot()
		{
			// Needs a 0701 entry that passed the click checks; without one nothing is shown.
			if(m_selectMst0701Data == null)	return;

			m_goScrollWindowRoot.SetActive(false);
			m_battleWindow.CloseListInfoWindow();
			// The cancel button is hidden while the slot runs, and OnBtnCancelClicked also ignores
			// input while the slot is showing.
			m_btnCancel.gameObject.SetActive(false);

			//スロットを出す
			List<MstOriginalCommand0702Data.Param> slotLeftParamList	= SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0702Data(m_selectMst0701Data.m_lotTypeIdLeft);
			List<MstOriginalCommand0702Data.Param> slotCenterParamList	= SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0702Data(m_selectMst0701Data.m_lotTypeIdCenter);
			List<MstOriginalCommand0702Data.Param> slotRightParamList	= SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0702Data(m_selectMst0701Data.m_lotTypeIdRight);
			m_slotCtrl.Open(slotLeftParamList, slotCenterParamList, slotRightParamList);
			SetSelectUi(m_btnSlotStop);

			//出目に加えるランダムの値
			float slideVal = 0;
			// A random offset is drawn only when 0 <= min <= max in the 0703 data; otherwise the
			// spin starts with an offset of 0.
			if(0.0f <= mstOrgCommand0703Data.m_slideValueMin && mstOrgCommand0703Data.m_slideValueMin <= mstOrgCommand0703Data.m_slideValueMax)
			{
				slideVal = Common.RandomRange(mstOrgCommand0703Data.m_slideValueMin, mstOrgCommand0703Data.m_slideValueMax);
			}

			//スロットの開始
			m_slotCtrl.StartSlotSpin(mstOrgCommand0703Data.m_lotSpeedSec, slideVal, OnSlotSpinFinished);
		}


		//イベント
		//戻る
		void OnBtnCancelClicked(UiSelectableController clickedUi)
		{
			// Once a spin has started it cannot be backed out of.
			if(m_slotCtrl.showing)	return;

			//最後に選択したものをクリア
			ClearLastSelect();

			m_battleWindow.ReturnBattleUiState();
		}

		//選択しているスキルを開始
		void OnBtnScrollItemClicked(UiSelectableController clickedUi)
		{
			UiBattleScrollSelectItem scrollItem = clickedUi.m_parentScrollItem as UiBattleScrollSelectItem;
			if(scrollItem == null)
			{
				return;
			}

			// This id is stored before validation, so it stays set even when the checks below
			// reject the click.
			selectSlotSkillId = scrollItem.GetSelectedOriginalCommandSkillId(clickedUi);

			int mst0701DataIndex = mstOrgCommand0701DataList.FindIndex(x => x.m_id == selectSlotSkillId);
			if(mst0701DataIndex < 0)
			{
				return;
			}
			m_selectMst0701Data = mstOrgCommand0701DataList[mst0701DataIndex];

			//当該リスト内のmpのみで判定（充填は加算無し）
			MstSkillData.Param slotMstSkillData		= BattleCommon.GetSlotSkillData(m_selectMst0701Data);
			// The fill argument is 0 here, so the cost is checked without any slot bonus. The
			// check uses this cost plus the running total, for example 10 + 15 = 25.
			int addCostEn	= m_battleWindow.selectBattleChara != null ? BattleCommon.GetSkillCostMp(selectSlotSkillId, m_battleWindow.selectBattleChara.charaStatus, 0) : 0;

			// Any failed check leaves m_selectMst0701Data null, which turns the click into a no-op
			// apart from the stored selectSlotSkillId.
			if(m_battleWindow.selectBattleChara == null)
			{
				m_selectMst0701Data = null;
			}
			else if(slotMstSkillData == null)
			{
				m_selectMst0701Data = null;
			}
			else if(!BattleCommon.CheckSkillUsable(m_battleWindow.selectBattleChara, selectSlotSkillId, addCostEn + m_totalCostEn, false, true))
			{
				m_selectMst0701Data = null;
			}

			if(m_selectMst0701Data != null)
			{
				//En消費量を加算
				m_totalCostEn += addCostEn;

				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(0);

				//アイテム用スプリトニータが指定されていたら、アイテム効能で演出する
				BattleSpritniteParameter itemSpriteParam	= m_battleWindow.selectBattleChara.charaStatus.GetSpritniteFromSkillId(m_selectMst0701Data.m_sourceSkillId);
				// An ItemToAll spritnite makes the pick go through the item command. The total En
				// cost has already been increased for this pick.
				if(itemSpriteParam != null && BattleCommon.IsTargetSkill(itemSpriteParam.baseMstSkillData, ExcelDefine.SkillSelectTarget.ItemToAll))
				{
					//選択位置を退避しておく
					float lastNormalizedPosition	= m_lastNormalizedPosition;
					// Saved before ReturnBattleUiState and written back after it, so the list
					// memory after the hand-off matches what it was before, whatever that call
					// changes.
					string lastSelectOriginalCommandSkillId	= m_lastSelectOriginalCommandSkillId;

					//アイテムウィンドウ操作へ移行
					m_battleWindow.ReturnBattleUiState();
					m_battleWindow.useItemSpritnite = itemSpriteParam;
					// This flag makes the next Open skip the list and go directly to OpenSlot.
					m_battleWindow.isOriginalCommandItemUseSkill	= true;

					m_lastNormalizedPosition = lastNormalizedPosition;
					m_lastSelectOriginalCommandSkillId = lastSelectOriginalCommandSkillId;
					
					//アイテムコマンドへ
					m_battleWindow.OnBtnCommandClicked(BattleActionType.Item);
				}
				else
				{
					//スロット演出を開始
					OpenSlot();
				}
			}
		}

		//スロットを止める
		void OnBtnSlotStopClicked(UiSelectableController clickedUi)
		{
			// Stop presses are ignored unless the reels are both spinning and have actually
			// started.
			if(!m_slotCtrl.spinning || !m_slotCtrl.spinStarted)	return;
			m_slotCtrl.StopSlotSpin();
		}

		//スロットの回転終了
		void OnSlotSpinFinished()
		{
			if(m_selectMst0701Data == null)	return;

			// Stopped symbols are gathered in left, center, right order; any reel without a
			// stopped symbol is left out.
			List<MstOriginalCommand0702Data.Param>	paramList	= new List<MstOriginalCommand0702Data.Param>();
			if(m_slotCtrl.stoppedSymbolParamLeft != null)		paramList.Add(m_slotCtrl.stoppedSymbolParamLeft);
			if(m_slotCtrl.stoppedSymbolParamCenter != null)	paramList.Add(m_slotCtrl.stoppedSymbolParamCenter);
			if(m_slotCtrl.stoppedSymbolParamRight != null)		paramList.Add(m_slotCtrl.stoppedSymbolParamRight);
			
			//充填の出目からEn消費量を再計算
			int findFillIndex	= paramList.IsNullOrEmpty() ? -1 : paramList.FindIndex(x => x.m_lotType == (int)ExcelDefine.LotType.CostEnergyDown);
			if(findFillIndex >= 0)
			{
				// The first CostEnergyDown symbol's value becomes the fill argument. The total is
				// then recalculated from the base cost plus the filled skill cost, which replaces
				// the sum made at click time rather than subtracting from it.
				int fillVal	= paramList[findFillIndex].m_lotValue.ToInt();
				m_totalCostEn = BattleCommon.GetSkillCostMp(selectSlotSkillId, m_battleWindow.selectBattleChara.charaStatus, fillVal) + m_battleWindow.selectBattleChara.charaStatus.originalCommandCostEnergy;
			}

			//情報を渡して親を対象選択状態に変更
			m_originalCommandWindow.originalCommandActionParam = new OriginalCommand07ActionParam(selectSlotSkillId, m_selectMst0701Data.m_sourceSkillId, paramList);
			// m_selectMst0701Data is cleared afterwards, so any further finish callback returns
			// early at its first check.
			m_battleWindow.ChangeBattleUiState(UiBattleWindow.BattleUiState.SelectTarget);

			//結果のクリア
			m_selectMst0701Data	= null;
		}

	}
}
