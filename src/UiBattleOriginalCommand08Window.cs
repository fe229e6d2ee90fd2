/*
 * Runs a timed battle command in which the player picks spritnites, one by one and in order, from
 * the selected character's commandSpritniteList. Each accepted pick adds its En cost, reduced
 * through costEnCutRatio, to m_totalCostEn and takes a share of the input time. UpdateBattleLoop
 * counts the time down and submits automatically when time runs out or no unpicked spritnite is
 * usable. Reaching the selection limit in the click handler also submits. Submitting with no picks
 * ends the turn as a Skip. Otherwise the pick order is matched against the 0801 recipes to choose
 * a combo bonus rate, and the result goes to m_originalCommandWindow before target selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	//推理コマンドウィンドウ
	public class UiBattleOriginalCommand08Window : UiBattleBaseWindow
	{
		[SerializeField, Header("UiBattleOriginalCommand08Window")] UiBattleOriginalCommandWindow	m_originalCommandWindow	= null;	//コマンド管理
		[SerializeField] UiSelectableController		m_btnSubmit				= null;
		[SerializeField] UiInfiniteScrollItemBase	m_scrollItemBase		= null;
		[SerializeField] Text						m_scrollItemCaptionMp	= null;
		[SerializeField] Text						m_scrollItemCaptionEn	= null;
		[SerializeField] Text						m_scrollItemCaptionCt	= null;
		[SerializeField] Text						m_scrollItemCaptionItemNum	= null;
		[SerializeField] Image						m_imgFace				= null;
		[SerializeField] UiGaugeController			m_gaugeTimeLimit		= null;

		//PrivateMember
		List<BattleSpritniteParameter>	m_selectedSpritniteList		= new List<BattleSpritniteParameter>();
		/// <summary>
		/// Goes down by frame time and by a penalty for each pick, and can go below zero before
		/// submission resets it to 0.
		/// </summary>
		float							m_inputRemainTimeCount;						//スプリトニータ選択用ゲージの残り時間カウント
		float							m_inputTimeLimit;							//スプリトニータ選択用ゲージ制限時間
		/// <summary>
		/// Starts at the character's originalCommandCostEnergy on Open and gains each accepted
		/// pick's cost.
		/// </summary>
		int								m_totalCostEn;		//En消費量合計

		//PublicMember
		public override bool showing	{ get { return gameObject.activeSelf; } }
		//リスト選択中のオリジナルコマンドスキルID
		public string		selectingOriginalCommandSkillId
		{
			get
			{
				if(selectingUi != null)
				{
					UiBattleScrollSelectItem item = selectingUi.m_parentScrollItem as UiBattleScrollSelectItem;
					if(item != null)	return item.GetSelectedOriginalCommandSkillId(selectingUi);
				}
				return null;
			}
		}
		//推理マスタ
		MstOriginalCommand0802Data.Param mstOrgCommand0802Data
		{
			get
			{
				return SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0802Data();
			}
		}
		//推理のレシピリスト
		List<MstOriginalCommand0801Data.Param> mstOrgCommand0801DataList
		{
			get
			{
				return SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0801DataList();
			}
		}
		//選択したスプリトニータ情報リスト
		public List<BattleSpritniteParameter>	selectedSpritniteList	{ get { return m_selectedSpritniteList; } }
		/// <summary>
		/// Includes the base original-command cost, so it is never below that value after Open.
		/// </summary>
		public int	totalCostEn { get { return m_totalCostEn; } }

		//en減少割り合い
		public int	costEnCutRatio	{ get { return mstOrgCommand0802Data.m_skillEnergyCutRatio; } }


		//====================================================
		//処理
		//====================================================
		//初期化
		public override void PreInitialize()
		{
			//UI登録
			SetScrollItemClickUiAction(OnBtnScrollItemClicked);
			AddClickUiAction(m_btnSubmit, OnBtnSubmitClicked);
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

		//ウィンドウ操作
		public override void Open()
		{
			if(showing)	return;

			// Picks from an earlier opening are discarded before the list is shown.
			m_selectedSpritniteList.Clear();
			m_totalCostEn	= m_battleWindow.selectBattleChara.charaStatus.originalCommandCostEnergy;

			//スキルリスト表示
			//オープン可能なスキルリストが存在しない場合は自動的に閉じる
			if(OpenSkillList() == true)
			{
				// The timer is set only when the list opened; on failure the window stays hidden
				// and the battle UI is reset.
				m_inputTimeLimit	= mstOrgCommand0802Data.m_commandInputSec;
				m_inputRemainTimeCount	= m_inputTimeLimit;
			}
			else
			{
				m_battleWindow.ResetBattleUiState();
				return;
			}

			//顔グラフィック
			m_battleWindow.SetFaceSprite(m_imgFace, m_battleWindow.selectBattleChara.charaStatus.characterId);

			//まだ選択中なので送信不可
			m_btnSubmit.DisableClick();
		}

		public override void Close()
		{
			if(!showing)	return;

			//非表示
			SetActive(false);
		}


		//推理ウィンドウ処理
		public override void UpdateBattleLoop()
		{
			// All the checks below run every frame while the window is visible, and the first one
			// that fires returns.
			if(!showing)	return;

			//en使い果たした場合はその場で終了
			if(m_battleWindow.selectBattleChara.charaStatus.nowEnergy < m_totalCostEn)
			{
				// If the character's current En falls below the running total, the command is
				// dropped without submitting.
				m_battleWindow.ResetBattleUiState();
				return;
			}

			//使用可能なスキルが一つでもあるかチェックして、無ければ自動終了
			bool	existSendable	= false;
			if(!m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.IsNullOrEmpty())
			{
				for(int spritniteIndex = 0; spritniteIndex < m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.Count; spritniteIndex++)
				{
					BattleSpritniteParameter	param	= m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList[spritniteIndex];
					if(param == null)				continue;

					//使用可能なら更新
					int addCostEn	= BattleCommon.GetSkillCostMp(param.baseSkillId, m_battleWindow.selectBattleChara.charaStatus, costEnCutRatio);
					// A spritnite already in the pick list does not count, so once every usable
					// one is picked the command submits itself.
					if(m_selectedSpritniteList.Contains(param) == false && BattleCommon.CheckSkillUsable(m_battleWindow.selectBattleChara, param.baseSkillId, addCostEn + m_totalCostEn))
					{
						existSendable	= true;
					}
				}
			}
			if(!existSendable)
			{
				// Submits with whatever has been picked, which is a Skip when nothing was picked.
				OnBtnSubmitClicked(m_btnSubmit);
				m_inputRemainTimeCount	= 0.0f;
				return;
			}

			//リストスクロール中の可変UI更新
			for(int i = 0; i < m_infiniteScrollView.m_scrollItemList.Count; i++)
			{
				UiBattleScrollSelectItem item = m_infiniteScrollView.m_scrollItemList[i] as UiBattleScrollSelectItem;
				if(item != null)	item.UpdateUsableState();
			}
			//入力猶予ゲージの更新
			m_inputRemainTimeCount	-= SingletonMonoBehaviour<GameManager>.instance.deltaTime;
			// The gauge shows the remaining time against the full limit.
			m_gaugeTimeLimit.SetValue(m_inputRemainTimeCount, m_inputTimeLimit);

			//送信
			if(m_inputRemainTimeCount <= 0.0f)
			{
				// The picks are submitted when the timer runs out, and the count is clamped to 0
				// afterwards.
				OnBtnSubmitClicked(m_btnSubmit);
				m_inputRemainTimeCount	= 0.0f;
			}
		}

		//所持スプリトニータをリストで開く
		bool OpenSkillList()
		{
			//スプリトニータがない場合はスキップ
			if(m_battleWindow.selectBattleChara == null || m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.IsNullOrEmpty())	return false;

			//表示
			SetActive(true);

			//リスト表示
			//ページ数計算
			int page = Mathf.CeilToInt((float)m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.Count / (float)m_scrollItemBase.selectUiNum);

			//初期化
			m_infiniteScrollView.Initialize(page);
			m_infiniteScrollView.Initialize(page);

			//リスト表示初期化：起動中のスプリトニータを表示開始位置にする
			int nextTargetSpritnite = 0;
			// There is no local memory of the cursor. The start cell comes only from the
			// BattleManager's stored id, and only under the Action or All cursor settings.
			if(SingletonMonoBehaviour<BattleManager>.instance.saveBattleCursor == ExcelDefine.BattleCursor.Action
			|| SingletonMonoBehaviour<BattleManager>.instance.saveBattleCursor == ExcelDefine.BattleCursor.All)
			{
				string	skillId	= SingletonMonoBehaviour<BattleManager>.instance.GetPlayerLastSelectOriginalCommandSkillId(m_battleWindow.selectBattleChara.charaStatus.characterId);
				if(!skillId.IsNullOrEmpty())
				{
					nextTargetSpritnite = m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.FindIndex(x => x.baseSkillId == skillId);
				}
			}
			// A stored id not found in the list gives -1, which falls back to the first cell.
			if(nextTargetSpritnite < 0)	nextTargetSpritnite = 0;
			// For example, with 4 cells per row, index 6 is row 1, column 2.
			int nextTargetRow		= nextTargetSpritnite / m_scrollItemBase.selectUiNum;
			int nextTargetColumn	= nextTargetSpritnite % m_scrollItemBase.selectUiNum;
			//表示位置移動
			m_infiniteScrollView.Scroll(nextTargetRow);


			//表示開始位置の項目を選択
			SetSelectUi(m_infiniteScrollView.GetScrollItem(nextTargetRow).m_selectUis[nextTargetColumn]);

			//表示フォーマット：En表示
			m_scrollItemCaptionMp.gameObject.SetActive(false);
			m_scrollItemCaptionEn.gameObject.SetActive(true);
			m_scrollItemCaptionCt.gameObject.SetActive(false);
			m_scrollItemCaptionItemNum.gameObject.SetActive(false);
			return true;
		}

		//選択したスプリトニータがオリジナルコマンド推理のレシピを達成しているかチェック
		string CheckFinishSkill()
		{
			// The result is null when there are no recipes or no picks.
			if(mstOrgCommand0801DataList.IsNullOrEmpty() || m_selectedSpritniteList.IsNullOrEmpty())	return null;

			//現時点でのスプリトニータidリスト作成
			var selectingSkillList	= m_selectedSpritniteList.Select(x => x.baseSkillId);
			// The ids are in pick order, so recipes match against the sequence the player built.
			if(selectingSkillList == null || selectingSkillList.Count() <= 0)	return null;


			//全てのオリジナルコマンド推理レシピと照らし合わせ
			//一致しているレシピのうち、最も後方で一致し、同位置なら最も長いものを返す
			int	delectingListIndex	= -1;	//一致した位置
			// A recipe whose ids are all empty is never matched.
			int	recipeKeyLength		= -1;	//一致したレシピの長さ
			string	lastFinishId	= null;	//一致したオリジナルコマンドのID
			for(int i = 0; i < mstOrgCommand0801DataList.Count; i++)
			{
				MstOriginalCommand0801Data.Param	param	= mstOrgCommand0801DataList[i];
				List<string>	recipeKeyList				= new List<string>();
				for(int j = 0; j < param.m_recipeSkillId.Length; j++)
				{
					//空の場合は登録しない
					if(!param.m_recipeSkillId[j].IsNullOrEmpty())
					{
						recipeKeyList.Add(param.m_recipeSkillId[j]);
					}
				}

				//最低でも1つは有効な値がないと照らし合わせない
				if(recipeKeyList.Count > 0)
				{
					//レシピidリストが選択しているリストに部分一致する
					int signIndex	= selectingSkillList.LastIndexOf(recipeKeyList);
					// A negative signIndex means LastIndexOf found no place for this recipe in the
					// picked ids.
					if(signIndex >= 0)
					{
						//より後方で一致、同位置なら長いレシピを優先
						if(delectingListIndex < signIndex || (delectingListIndex == signIndex && recipeKeyList.Count > recipeKeyLength))
						{
							// Later matches win, and at the same position the longer recipe wins.
							// For example, a match at 2 with length 1 beats one at 1 with length
							// 2, and a match at 2 with length 3 beats both. On a full tie the
							// earlier recipe keeps its place because the length test is strict.
							delectingListIndex	= signIndex;
							recipeKeyLength		= recipeKeyList.Count;
							lastFinishId		= param.m_id;
						}
					}
				}
			}


			// Any match sets the index to 0 or more, so this returns the winning recipe's id.
			if(delectingListIndex >= 0)
			{
				return lastFinishId;
			}
			return null;
		}

		//イベント
		//ターン終了（送信）
		void OnBtnSubmitClicked(UiSelectableController clickedUi)
		{
			//選択したスプリトニータをアクションへ登録
			//空だったらスキップで行動終了
			if(m_selectedSpritniteList.IsNullOrEmpty())
			{
				// With no picks the turn ends as a Skip, still recorded under the character's
				// original command and cool turn.
				m_battleWindow.selectBattleChara.FinishAction(BattleActionType.Skip, 0, 0, m_battleWindow.selectBattleChara.charaStatus.originalCommand.ToString(),
						 m_battleWindow.selectBattleChara.charaStatus.originalCommandCoolTurn, 0, isSendEnemyAi: true);

				m_battleWindow.ResetBattleUiState();
				return;
			}


			//レシピチェック
			string finishRecipeSkillId	= CheckFinishSkill();

			//レシピ達成有無でコンボボーナス率を決定
			float comboBonusRate	= !finishRecipeSkillId.IsNullOrEmpty() ? mstOrgCommand0802Data.m_comboBonusRateWithFinish : mstOrgCommand0802Data.m_comboBonusRateNoFinish;
			
			// The pick list itself is passed on, not a copy, along with the recipe id, which may
			// be null, the cut ratio and the chosen bonus rate.
			m_originalCommandWindow.originalCommandActionParam	= new OriginalCommand08ActionParam(m_selectedSpritniteList, finishRecipeSkillId, costEnCutRatio, comboBonusRate);
			m_battleWindow.ChangeBattleUiState(UiBattleWindow.BattleUiState.SelectTarget);
		}

		//スプリトニータ候補の選択
		void OnBtnScrollItemClicked(UiSelectableController	clickedUi)
		{
			// Clicks are ignored once the selection limit is reached.
			if(m_selectedSpritniteList.Count >= mstOrgCommand0802Data.m_skillSelectLimit)	return;

			UiBattleScrollSelectItem scrollItem = clickedUi.m_parentScrollItem as UiBattleScrollSelectItem;
			if(scrollItem != null)
			{
				BattleSpritniteParameter	param	= scrollItem.GetSelectedSpritnite(clickedUi);
				if(param != null)
				{
					//使用可能か判定
					int addCostEn	= m_battleWindow.selectBattleChara != null ? BattleCommon.GetSkillCostMp(param.baseSkillId, m_battleWindow.selectBattleChara.charaStatus, costEnCutRatio) : 0;
					// A missing character or a failed usability check, made against the running
					// total plus this pick, rejects the pick without changing anything.
					if(m_battleWindow.selectBattleChara == null)
					{
						param	= null;
					}
					else if(!BattleCommon.CheckSkillUsable(m_battleWindow.selectBattleChara, param.baseSkillId, addCostEn + m_totalCostEn, false, true))
					{
						param = null;
					}
					if(param != null)
					{
						//加算
						m_selectedSpritniteList.Add(param);
						// The clicked row is refreshed so it shows the new pick at once.
						scrollItem.UpdateItem(scrollItem.nowItemIndex);
						m_btnSubmit.EnableClick();
						// Each pick also takes time off, for example 20 percent of a 10 second
						// limit removes 2 seconds. Reaching the limit submits straight away;
						// otherwise a sound confirms the pick.
						m_totalCostEn += addCostEn;

						//入力制限ゲージ時間調整
						m_inputRemainTimeCount	-= m_inputTimeLimit * (mstOrgCommand0802Data.m_inputSecCutRatioAtSkillSelect / 100.0f);
						
						//選択上限回数に達したら確定
						if(m_selectedSpritniteList.Count >= mstOrgCommand0802Data.m_skillSelectLimit)	OnBtnSubmitClicked(m_btnSubmit);
						else	SingletonMonoBehaviour<SoundManager>.instance.PlaySe(0);
					}
				}
			}
		}
	}
}
