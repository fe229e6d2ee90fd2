/*
 * Defines the data objects a battle passes around. They cover a chosen setsuna with its optional
 * sub and sublimation data, a stocked sublimation, the state of a costume change, and one action
 * parameter class for each original command, built on an abstract base that tags which command it
 * is. Most constructors only store their arguments, and each Clear resets fields to null, zero or
 * None. The 02 constructor, the turn-taking 03 constructor and the 04 constructor also do a
 * lookup. Each finds a skill in master data and scans its collision value params, and where an
 * AddBuff entry's buff list holds a buff of one particular type, it writes a remove-turn value
 * (and, for 02 and 04, the master row) onto that value param.
 */
namespace Garveto {
	/// <summary>
	/// Only the user, spritnite and main setsuna data come from the constructor; the sub and
	/// sublimation fields start null and the count at 0, so every is* property below reads false
	/// until a caller assigns them.
	/// </summary>
	public class BattleAvailableSetsuna {
		public BattleCharacter m_userChara;
		public BattleSpritniteParameter m_spritnite;
		public MstSetsunaSystemData.Param m_mainSetsunaData;
		public MstSetsunaSystemData.Param m_subSetsunaData;
		public MstSetsunaSystemData.Param m_sublimationSetsunaData;
		public MstSublimationData.Param m_sublimationData;
		public int m_sublimationNum;

		public BattleAvailableSetsuna(BattleCharacter user, BattleSpritniteParameter spritnite, MstSetsunaSystemData.Param mainSetsunaData) {
			m_userChara = user;
			m_spritnite = spritnite;
			m_mainSetsunaData = mainSetsunaData;
			m_subSetsunaData = null;
			m_sublimationSetsunaData = null;
			m_sublimationData = null;
			m_sublimationNum = 0;
		}

		public bool isSubSetsuna {
			get { return (m_subSetsunaData != null); }
		}

		public bool isSublimation {
			get { return (m_sublimationData != null); }
		}

		// 自分のターンの昇華.
		public bool isSublimationPlayerTurn {
			// Both turn checks need m_sublimationData; they differ only in whether
			// m_sublimationSetsunaData is set, so when isSublimation is true exactly one of the
			// two is true, and both are false otherwise.
			get { return (m_sublimationData != null && m_sublimationSetsunaData == null); }
		}

		// 敵のターンの昇華.
		public bool isSublimationEnemyTurn {
			get { return (m_sublimationData != null && m_sublimationSetsunaData != null); }
		}

		// セツナ交代昇華による合算効果倍率.
		public float sublimationSetsunaApplyParamSumRate {
			get {
				// Only a sublimation of the SetsunaApply type scales the rate; with no sublimation
				// or any other type the result is 1.0, a neutral multiplier. Example: m_param 50
				// and m_sublimationNum 3 give 50 * 3 / 100 = 1.5. With m_sublimationNum 0 the
				// result is 0, not 1.
				if(isSublimation && BattleCommon.IsSublimationType(m_sublimationData, ExcelDefine.Sublimation.SetsunaApply)) {
					return m_sublimationData.m_param * m_sublimationNum / 100.0f;
				}

				return 1.0f;
			}
		}


		/// <summary>
		/// クリア.
		/// </summary>
		public void Clear() {
			// Nulling m_sublimationData and m_subSetsunaData here makes isSubSetsuna,
			// isSublimation and both turn checks return false afterwards.
			m_userChara						= null;
			m_spritnite						= null;
			m_mainSetsunaData				= null;
			m_subSetsunaData				= null;
			m_sublimationSetsunaData		= null;
			m_sublimationData				= null;
			m_sublimationNum				= 0;
		}
	}


	/// <summary>
	/// Pairs an element with a power amount to add; the values are stored as given, with no range
	/// check.
	/// </summary>
	public class SetsunaAddElementParam {
		public ExcelDefine.Element m_element;
		public int m_addPower;

		public SetsunaAddElementParam(ExcelDefine.Element element, int addPower) {
			m_element = element;
			m_addPower = addPower;
		}
	}

	/// <summary>
	/// 昇華ストック.
	/// </summary>
	public class BattleSublimationStock {
		public PlayerParameter m_playerParam;
		public Item m_baseSpritnite;
		public string m_sublimationId;
		public bool m_isOn;

		public BattleSublimationStock(PlayerParameter playerParam, Item baseSpritnite, string sublimationId) {
			m_playerParam = playerParam;
			m_baseSpritnite = baseSpritnite;
			m_sublimationId = sublimationId;

			// 確率による昇華は、発動せず破棄された場合.
			// その時点では昇華が発動しなかったのに、 バフ/デバフ効果時間が残り続けてしまうのを防ぐため.
			m_isOn = true;
		}

		/// <summary>
		/// Reads the parameter from the item on every access rather than caching it, so
		/// m_baseSpritnite must be non-null when this is read.
		/// </summary>
		public ItemSpritniteParameter baseSpritniteParam {
			get { return m_baseSpritnite.GetParameter<ItemSpritniteParameter>(); }
		}
	}

	// コスチュームチェンジ時のパラメータ.
	public class CostumeParam {
		/// <summary>
		/// The character from before the change is kept so it can be referred to later; clear-turn
		/// and clear-damage-count are stored as given and counted nowhere in this class.
		/// </summary>
		public BattleCharacter m_originalCharacter;
		public int m_clearTurn;
		public int m_clearDamageCount;
		public bool m_isReturn;
		public string m_reflectCharaId;

		public CostumeParam(BattleCharacter originalCharacter, int clearTurn, int clearDamageCount, bool isReturn, string reflectCharaId) {
			m_originalCharacter = originalCharacter;
			m_clearTurn = clearTurn;
			m_clearDamageCount = clearDamageCount;
			m_isReturn = isReturn;
			m_reflectCharaId = reflectCharaId;
		}

		public void Clear() {
			m_originalCharacter = null;
			m_clearTurn = 0;
			m_clearDamageCount = 0;
			m_isReturn = false;
			m_reflectCharaId = null;
		}
	}


	/// <summary>
	/// 独自コマンドアクションパラメータ.
	/// </summary>
	public abstract class OriginalCommandActionParam {
		/// <summary>
		/// Each subclass constructor sets its own command value and each Clear sets None, so None
		/// marks a param that has been cleared.
		/// </summary>
		public OriginalCommand m_originalCommand;

		/// <summary>
		/// クリア.
		/// </summary>
		public abstract void Clear();
	}
	
	/// <summary>
	/// 独自コマンド01 アクションパラメータ.
	/// </summary>
	public class OriginalCommand01ActionParam : OriginalCommandActionParam {
		public string m_linkSkillId;
		public string m_sourceSkillId;
		public string[] m_overrideCollisionId;		// 01を含む、すべての攻撃スキルのコリジョンをオーバーライドする.
		public System.Collections.Generic.List<BattleCharacter> m_memberList;

		/// <summary>
		/// The member list is kept by reference, unlike commands 05 and 08, which copy theirs; any
		/// later change to the caller's list shows up here.
		/// </summary>
		public OriginalCommand01ActionParam(string linkSkillId, string sourceSkillId, string[] overrideCollisionId, System.Collections.Generic.List<BattleCharacter> memberList) {
			m_originalCommand = OriginalCommand.Original01;
			m_linkSkillId = linkSkillId;
			m_sourceSkillId = sourceSkillId;
			m_overrideCollisionId = overrideCollisionId;
			m_memberList = memberList;
		}

		public override void Clear() {
			m_originalCommand = OriginalCommand.None;
			m_linkSkillId = null;
			m_sourceSkillId = null;
			m_overrideCollisionId = null;
			// The list is emptied and dropped only when IsNullOrEmpty is false; because it is the
			// caller's own list, this Clear also empties that list for the caller.
			if(!m_memberList.IsNullOrEmpty()) {
				m_memberList.Clear();
				m_memberList = null;
			}
		}
	}

	/// <summary>
	/// 独自コマンド02 アクションパラメータ.
	/// </summary>
	public class OriginalCommand02ActionParam : OriginalCommandActionParam {
		public string m_reactionSkillId;
		public string m_standbySkillId;

		/// <summary>
		/// m_reactionSkillId takes the 0201 row id, and the standby skill named in that row is the
		/// one scanned below for a Reaction buff.
		/// </summary>
		public OriginalCommand02ActionParam(MstOriginalCommand0201Data.Param mst0201Data) {
			m_originalCommand = OriginalCommand.Original02;
			m_reactionSkillId = mst0201Data.m_id;	// 0201の id.
			m_standbySkillId = mst0201Data.m_standbySkillId;

			MstSkillData.Param skill02Param = MasterDataManager.instance.GetSkillData(m_standbySkillId);
			// When the standby skill is not in master data, the constructor stops here: both ids
			// stay set but no remove turn is written.
			if(null == skill02Param) {
				return;
			}

			System.Collections.Generic.List<MstBattleCollisionData.ValueParam> collisionValueParamList = BattleCommon.GetSkillCollisionValueParamList(skill02Param);
			for(int i = 0; i < collisionValueParamList.Count; i++) {
				MstBattleCollisionData.ValueParam valueParam = collisionValueParamList[i];
				if(valueParam.m_valueType == (int)ExcelDefine.BattleCollisionValue.AddBuff) {
					// バフ付加なのでん.
					// バフデータを取得して、#04 のバフか確認する.
					string buffId = valueParam.m_valueParam[0];
					System.Collections.Generic.List<MstBuffData.Param> buffParamList = MasterDataManager.instance.GetBuffData(buffId);
					// Every Reaction buff found writes the same two values, so duplicate matches
					// just overwrite with identical data.
					for(int j = 0; j < buffParamList.Count; j++) {
						if(buffParamList[j].m_buffType == (int)ExcelDefine.Buff.Reaction) {
							// #04 のバフが見つかった.
							// バフ解除ターン数を、 0201 で書き換える.
							valueParam.m_originalCommandBuffRemoveTurn = mst0201Data.m_removeTurn;
							valueParam.m_mstOriginalCommand0201Data = mst0201Data;
						}
					}
				}
			}
		}

		public override void Clear() {
			m_originalCommand = OriginalCommand.None;
			m_reactionSkillId = null;
			m_standbySkillId = null;
		}
	}

	/// <summary>
	/// 独自コマンド03 アクションパラメータ.
	/// </summary>
	public class OriginalCommand03ActionParam : OriginalCommandActionParam {
		public string m_powUpSkillId;
		public string m_sourceSkillId;

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public OriginalCommand03ActionParam(string powUpSkillId, int removeTurn) {
			m_originalCommand = OriginalCommand.Original03;
			m_powUpSkillId = powUpSkillId;
			m_sourceSkillId = null;	// nullならメインスキルを出す.

			// バフの解除ターン数を決める、 03コールの RemoveTurn.
			MstSkillData.Param skill03Param = MasterDataManager.instance.GetSkillData(m_powUpSkillId);
			// An unknown power-up skill id returns early, leaving the params without a remove turn
			// but with the command and skill id set.
			if(null == skill03Param) {
				return;
			}

			System.Collections.Generic.List<MstBattleCollisionData.ValueParam> collisionValueParamList = BattleCommon.GetSkillCollisionValueParamList(skill03Param);
			for(int i = 0; i < collisionValueParamList.Count; i++) {
				MstBattleCollisionData.ValueParam valueParam = collisionValueParamList[i];
				if(valueParam.m_valueType == (int)ExcelDefine.BattleCollisionValue.AddBuff) {
					// バフ付加なのでん.
					// バフデータを取得して、#02 のバフか確認する.
					string buffId = valueParam.m_valueParam[0];
					System.Collections.Generic.List<MstBuffData.Param> buffParamList = MasterDataManager.instance.GetBuffData(buffId);
					for(int j = 0; j < buffParamList.Count; j++) {
						if(buffParamList[j].m_buffType == (int)ExcelDefine.Buff.PowerUp) {
							// #02 のバフが見つかった.
							// バフ解除ターン数を、しもべ召喚のターン数で書き換える.
							valueParam.m_originalCommandBuffRemoveTurn = removeTurn;
						}
					}
				}
			}
		}

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public OriginalCommand03ActionParam(string powUpSkillId, string sourceSkillId) {
			m_originalCommand = OriginalCommand.Original03;
			m_powUpSkillId = powUpSkillId;
			m_sourceSkillId = sourceSkillId;
		}

		/// <summary>
		/// 置き換えスキルが有効か.
		/// </summary>
		public bool isAvailableSkill {
			// Returns what OtherExtension.IsNullOrEmpty gives for m_sourceSkillId, so after the
			// turn-taking constructor (source null) it returns that call's result for null.
			get { return OtherExtension.IsNullOrEmpty(m_sourceSkillId); }
		}

		/// <summary>
		/// クリア.
		/// </summary>
		public override void Clear() {
			m_originalCommand = OriginalCommand.None;
			m_powUpSkillId = null;
			m_sourceSkillId = null;
		}
	}

	/// <summary>
	/// 独自コマンド04 アクションパラメータ.
	/// </summary>
	public class OriginalCommand04ActionParam : OriginalCommandActionParam {
		public string m_enchantSkillId;

		public OriginalCommand04ActionParam(MstOriginalCommand0401Data.Param mst0401Data) {
			m_originalCommand = OriginalCommand.Original04;
			// A null 0401 row gives a null enchant skill id and returns before any lookup, so no
			// remove turn is written.
			m_enchantSkillId = (mst0401Data == null ? null : mst0401Data.m_id);

			if(mst0401Data == null) {
				return;
			}

			// バフの解除ターン数を決める、 04コールの RemoveTurn.
			MstSkillData.Param skill04Param = MasterDataManager.instance.GetSkillData(m_enchantSkillId);
			if(null == skill04Param) {
				return;
			}

			System.Collections.Generic.List<MstBattleCollisionData.ValueParam> collisionValueParamList = BattleCommon.GetSkillCollisionValueParamList(skill04Param);
			for(int i = 0; i < collisionValueParamList.Count; i++) {
				MstBattleCollisionData.ValueParam valueParam = collisionValueParamList[i];
				if(valueParam.m_valueType == (int)ExcelDefine.BattleCollisionValue.AddBuff) {
					// バフ付加なのでん.
					// バフデータを取得して、#03 のバフか確認する.
					string buffId = valueParam.m_valueParam[0];
					System.Collections.Generic.List<MstBuffData.Param> buffParamList = MasterDataManager.instance.GetBuffData(buffId);
					for(int j = 0; j < buffParamList.Count; j++) {
						if(buffParamList[j].m_buffType == (int)ExcelDefine.Buff.EnchantAttack) {
							// #03 のバフが見つかった.
							// バフ解除ターン数を、 04 で書き換える.
							valueParam.m_originalCommandBuffRemoveTurn = mst0401Data.m_removeTurn;
							// The 0401 row is attached next to the remove turn, so the value param
							// carries its source data along with it.
							valueParam.m_mstOriginalCommand0401Data = mst0401Data;
						}
					}
				}
			}
		}

		public override void Clear() {
			m_originalCommand = OriginalCommand.None;
			m_enchantSkillId = null;
		}
	}

	/// <summary>
	/// 独自コマンド05 アクションパラメータ.
	/// </summary>
	public class OriginalCommand05ActionParam : OriginalCommandActionParam {
		public System.Collections.Generic.List<BattleSpritniteParameter> m_spritniteList;
		public string m_mixSkillId;

		public OriginalCommand05ActionParam(System.Collections.Generic.List<BattleSpritniteParameter> spritniteList, string mixSkillId) {
			m_originalCommand = OriginalCommand.Original05;
			// The incoming list is copied, so later changes by the caller do not reach this param;
			// a null list throws ArgumentNullException here.
			m_spritniteList = new System.Collections.Generic.List<BattleSpritniteParameter>(spritniteList);
			m_mixSkillId = mixSkillId;
		}

		public override void Clear() {
			m_originalCommand = OriginalCommand.None;
			// Clear drops only the copy made in the constructor, never the caller's list.
			if(!m_spritniteList.IsNullOrEmpty()) {
				m_spritniteList.Clear();
				m_spritniteList = null;
			}
			m_mixSkillId = null;
		}
	}

	/// <summary>
	/// 独自コマンド06 アクションパラメータ.
	/// </summary>
	public class OriginalCommand06ActionParam : OriginalCommandActionParam {
		public string m_eatSkillId;
		public string m_sourceSkillId;
		public ExcelDefine.EatType m_eatType;

		public OriginalCommand06ActionParam(string eatSkillId, string sourceSkillId, ExcelDefine.EatType eatType) {
			m_originalCommand = OriginalCommand.Original06;
			m_eatSkillId = eatSkillId;
			m_sourceSkillId = sourceSkillId;
			m_eatType = eatType;
		}

		public override void Clear() {
			m_originalCommand = OriginalCommand.None;
			m_eatSkillId = null;
			m_sourceSkillId = null;
			// None is the reset value for the eat type, matching m_originalCommand going to None.
			m_eatType = ExcelDefine.EatType.None;
		}
	}

	/// <summary>
	/// 独自コマンド07 アクションパラメータ.
	/// </summary>
	public class OriginalCommand07ActionParam : OriginalCommandActionParam {
		public string m_slotSkillId;
		public string m_sourceSkillId;
		public System.Collections.Generic.List<MstOriginalCommand0702Data.Param> m_bonusParamList;

		/// <summary>
		/// The parameter named eatSkillId is stored in m_slotSkillId; the bonus list is kept by
		/// reference, not copied.
		/// </summary>
		public OriginalCommand07ActionParam(string eatSkillId, string sourceSkillId, System.Collections.Generic.List<MstOriginalCommand0702Data.Param> bonusParamList) {
			m_originalCommand = OriginalCommand.Original07;
			m_slotSkillId = eatSkillId;
			m_sourceSkillId = sourceSkillId;
			m_bonusParamList = bonusParamList;
		}

		public override void Clear() {
			m_originalCommand = OriginalCommand.None;
			m_slotSkillId = null;
			m_sourceSkillId = null;
			// Empties the bonus list and then drops it; since it is the caller's list, the caller
			// sees it emptied too.
			m_bonusParamList.Clear();
			m_bonusParamList = null;
		}
	}

	/// <summary>
	/// 独自コマンド08 アクションパラメータ.
	/// </summary>
	public class OriginalCommand08ActionParam : OriginalCommandActionParam {
		public System.Collections.Generic.List<BattleSpritniteParameter> m_spritniteList;
		public string m_finishSkillId;
		/// <summary>
		/// The cost-cut ratio and combo bonus rate are stored as given, and Clear resets them to 0
		/// and 0.0.
		/// </summary>
		public int m_costCutRatio;
		public float m_comboBonusRate;

		public OriginalCommand08ActionParam(System.Collections.Generic.List<BattleSpritniteParameter> spritniteList, string finishSkillId, int costCutRatio, float comboBonusRate) {
			m_originalCommand = OriginalCommand.Original08;
			// As in 05, the spritnite list is copied, so Clear below empties only this param's own
			// copy.
			m_spritniteList = new System.Collections.Generic.List<BattleSpritniteParameter>(spritniteList);
			m_finishSkillId = finishSkillId;
			m_costCutRatio = costCutRatio;
			m_comboBonusRate = comboBonusRate;
		}

		public override void Clear() {
			m_originalCommand = OriginalCommand.None;
			if(!m_spritniteList.IsNullOrEmpty()) {
				m_spritniteList.Clear();
				m_spritniteList = null;
			}
			m_finishSkillId = null;
			m_costCutRatio = 0;
			m_comboBonusRate = 0.0f;
		}
	}

}
