/*
 * Holds the runtime state of one buff or debuff applied in battle, built from the master rows that
 * share one ID. Each row contributes one effect type and its parameter array at the same index.
 * The first row supplies the shared settings such as removal time, effects and flash. The two
 * master constructors also stamp the current battle turn and reset the timing counters, which
 * battle logic then updates through the public properties. Display name and description are looked
 * up on demand, and Clone produces a separate copy.
 */
namespace Garveto
{
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	public class BuffDebuffParameter
	{
		public string m_id;
		/// <summary>
		/// The master constructors fill exactly one of the two type lists and leave the other null;
		/// isBuff and isDebuff check which one is non-empty.
		/// </summary>
		public List<ExcelDefine.Buff> m_buffTypeList;
		public List<ExcelDefine.Debuff> m_debuffTypeList;
		/// <summary>
		/// Holds one parameter array per effect, at the same index as that effect's entry in the
		/// type list.
		/// </summary>
		public List<string[]> m_paramsList;
		public List<string> m_collisionOverrideList;
		public string m_overlapJudgeValue;
		public ExcelDefine.BuffDebuffTime m_removeTimeType;
		public int m_removeTimeValue;
		public bool m_enableRemove;
		public bool m_fieldTakeover;
		public int m_effectPriority;
		public ExcelDefine.BuffDebuffTexture m_textureChange;
		public string m_playEffectId;
		public string m_stateEffectId;
		/// <summary>
		/// Null when the master has no flash color.
		/// </summary>
		public Color? m_flashColor;
		public float m_flashTime;
		public float m_charaAlpha;
		public bool m_stopMotion;
		public string m_addSeId;
		public bool m_hideRemoveTime;
		public string m_passiveId;

		/// <summary>
		/// Both master constructors set None, so only a later assignment makes isPassive true.
		/// </summary>
		public PassiveType m_passiveType;
		public bool m_isFood = false;
		public bool m_isEquip = false;

		public bool m_disillusion = false; // ディシルージョン(幻影状態)

		/// <summary>
		/// Leaves every field at its default for Clone to fill, so this path never reads the battle
		/// turn.
		/// </summary>
		public BuffDebuffParameter()
		{
		}

		/// <summary>
		/// バフの時の初期化処理
		/// </summary>
		public BuffDebuffParameter(List<MstBuffData.Param> buffData)
		{
			// マスタデータより
			m_id = buffData[0].m_id;
			// The list must hold at least one row, since row 0 supplies the ID and every shared
			// setting.
			m_buffTypeList = new List<ExcelDefine.Buff>(buffData.Count);
			m_paramsList = new List<string[]>(buffData.Count);
			for (int i = 0; i < buffData.Count; i++)
			{
				m_buffTypeList.Add((ExcelDefine.Buff)buffData[i].m_buffType);
				// Each parameter array is cloned, so later edits to this instance's parameters do
				// not reach the master row's array.
				m_paramsList.Add((string[])buffData[i].m_param.Clone());
			}
			m_debuffTypeList = null; // バフ確定
			m_collisionOverrideList = buffData[0].m_collisionOverride.ToList();
			m_overlapJudgeValue = buffData[0].m_overlapJudgeValue.Replace(" ", string.Empty);
			m_removeTimeType = (ExcelDefine.BuffDebuffTime)buffData[0].m_removeTimeType;
			m_removeTimeValue = buffData[0].m_removeTimeValue;
			m_enableRemove = buffData[0].m_enableRemoveFlag;
			m_fieldTakeover = false; // バフはフィールドを引き継がない
			m_effectPriority = buffData[0].m_effectPriority;
			m_textureChange = ExcelDefine.BuffDebuffTexture.None; // バフはテクスチャが切り替わらない
			m_playEffectId = buffData[0].m_playEffectId;
			m_stateEffectId = buffData[0].m_stateEffectId;

			// An empty color string leaves null, meaning no flash. Otherwise the string is
			// converted to a Color32 and widened to Color.
			m_flashColor = buffData[0].m_flashColor.IsNullOrEmpty() ? null : (Color?)buffData[0].m_flashColor.ToColor32(); // HtmlStringColor変換
			m_flashTime = buffData[0].m_flashTime;
			m_charaAlpha = buffData[0].m_charaAlpha;
			m_stopMotion = buffData[0].m_stopMotion;
			m_addSeId = buffData[0].m_addSeId;
			m_hideRemoveTime = buffData[0].m_hideRemoveTime;
			m_passiveId = null;
			m_passiveType = PassiveType.None;
			m_isFood = false;
			m_isEquip = false;
			m_disillusion = false;
			// ゲームロジック上の為に初期化
			addedTurn = SingletonMonoBehaviour<BattleManager>.instance.globalPoint.battleTurn;
			// Timers start at zero, and addedTurn takes the turn in which the buff is applied.
			removeTimeCount = 0f;
			appearTimeCountList = new float[buffData.Count];
			appearLastTurnList = new int[buffData.Count];
			for (int i = 0; i < appearLastTurnList.Length; i++)
			{
				// There is one last-turn slot per master row, and each starts at -1 rather than 0.
				appearLastTurnList[i] = -1;
			}
			isRemoveTimeUpAdded = false;
		}

		/// <summary>
		/// デバフの時の初期化処理
		/// </summary>
		public BuffDebuffParameter(List<MstDebuffData.Param> debuffData)
		{
			// マスタデータより
			m_id = debuffData[0].m_id;
			// Mirrors the buff constructor, except that field takeover and texture change come
			// from the debuff master instead of being fixed off.
			m_debuffTypeList = new List<ExcelDefine.Debuff>(debuffData.Count);
			m_paramsList = new List<string[]>(debuffData.Count);
			for (int i = 0; i < debuffData.Count; i++)
			{
				m_debuffTypeList.Add((ExcelDefine.Debuff)debuffData[i].m_debuffType);
				m_paramsList.Add((string[])debuffData[i].m_param.Clone());
			}
			m_buffTypeList = null; // デバフ確定
			m_collisionOverrideList = debuffData[0].m_collisionOverride.ToList();
			m_overlapJudgeValue = debuffData[0].m_overlapJudgeValue.Replace(" ", string.Empty);
			m_removeTimeType = (ExcelDefine.BuffDebuffTime)debuffData[0].m_removeTimeType;
			m_removeTimeValue = debuffData[0].m_removeTimeValue;
			m_enableRemove = debuffData[0].m_enableRemoveFlag;
			m_fieldTakeover = debuffData[0].m_fieldTakeover;
			m_effectPriority = debuffData[0].m_effectPriority;
			m_textureChange = (ExcelDefine.BuffDebuffTexture)debuffData[0].m_textureChange;
			m_playEffectId = debuffData[0].m_playEffectId;
			m_stateEffectId = debuffData[0].m_stateEffectId;

			m_flashColor = debuffData[0].m_flashColor.IsNullOrEmpty() ? null : (Color?)debuffData[0].m_flashColor.ToColor32(); // HtmlStringColor変換
			m_flashTime = debuffData[0].m_flashTime;
			m_charaAlpha = debuffData[0].m_charaAlpha;
			m_stopMotion = debuffData[0].m_stopMotion;
			m_addSeId = debuffData[0].m_addSeId;
			m_hideRemoveTime = debuffData[0].m_hideRemoveTime;
			m_passiveId = null;
			m_passiveType = PassiveType.None;
			m_isFood = false;
			m_isEquip = false;
			m_disillusion = false;
			// ゲームロジック上の為に初期化
			addedTurn = SingletonMonoBehaviour<BattleManager>.instance.globalPoint.battleTurn;
			removeTimeCount = 0f;
			appearTimeCountList = new float[debuffData.Count];
			appearLastTurnList = new int[debuffData.Count];
			// Every row's last appear turn gets the same -1 start as in the buff path.
			for (int i = 0; i < appearLastTurnList.Length; i++)
			{
				appearLastTurnList[i] = -1;
			}
			isRemoveTimeUpAdded = false;
		}

		/// <summary>
		/// 付与時ターン
		/// </summary>
		public float addedTurn { get; private set; }

		/// <summary>
		/// 解除時間カウント
		/// </summary>
		public float removeTimeCount { get; set; }

		/// <summary>
		/// 個別命令ごとの表示用時間カウント（誰が出したか分類するため）
		/// </summary>
		public float[] appearTimeCountList { get; set; }

		/// <summary>
		/// 個別命令ごとの表示用最終ターン数（誰が出したか分類するため）
		/// </summary>
		public int[] appearLastTurnList { get; set; }

		/// <summary>
		/// バフ
		/// </summary>
		public bool isBuff
		{
			get
			{
				return !m_buffTypeList.IsNullOrEmpty();
			}
		}

		/// <summary>
		/// デバフ
		/// </summary>
		public bool isDebuff
		{
			get
			{
				return !m_debuffTypeList.IsNullOrEmpty();
			}
		}

		/// <summary>
		/// パッシブ
		/// </summary>
		public bool isPassive
		{
			get
			{
				return m_passiveType != PassiveType.None;
			}
		}

		/// <summary>
		/// Starts false in both master constructors, and Clone copies it.
		/// </summary>
		public bool isRemoveTimeUpAdded { get; set; }

		/// <summary>
		/// 名前取得
		/// </summary>
		public string showName
		{
			get
			{
				// リアクション効果名取得
				string name = null;
				// A Reaction entry takes precedence: if one exists, EnchantAttack is not
				// consulted. Inside the loop a later match overwrites an earlier one, so the last
				// match wins; its params[0] holds the command skill ID.
				if (isBuff && m_buffTypeList.FindIndex(x => x == ExcelDefine.Buff.Reaction) >= 0)
				{
					for (int i = 0; i < m_buffTypeList.Count; i++)
					{
						if (m_buffTypeList[i] == ExcelDefine.Buff.Reaction)
						{
							string commandSkillId = m_paramsList[i][0];
							name = BattleCommon.GetOriginalCommandSkillName(commandSkillId);
						}
					}
				}
				else if (isBuff && m_buffTypeList.FindIndex(x => x == ExcelDefine.Buff.EnchantAttack) >= 0)
				{
					// バフ、enchant_attackは特別処理
					for (int i = 0; i < m_buffTypeList.Count; i++)
					{
						if (m_buffTypeList[i] == ExcelDefine.Buff.EnchantAttack)
						{
							string commandSkillId = m_paramsList[i][0];
							name = BattleCommon.GetOriginalCommandSkillName(commandSkillId);
						}
					}
				}

				// Falls back to the unique text name for m_id when no special entry produced a
				// name, including when the command lookup returned an empty string.
				if (name.IsNullOrEmpty())
				{
					name = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(m_id);
				}

				return name;
			}
		}

		/// <summary>
		/// 説明文取得
		/// </summary>
		public string description
		{
			get
			{
				// リアクション効果説明文取得
				string description = null;
				// Uses the same precedence as showName, but the text comes from the
				// buff-description key of the command master row. A missing row leaves description
				// null for the fallback.
				if (isBuff && m_buffTypeList.FindIndex(x => x == ExcelDefine.Buff.Reaction) >= 0)
				{
					for (int i = 0; i < m_buffTypeList.Count; i++)
					{
						if (m_buffTypeList[i] == ExcelDefine.Buff.Reaction)
						{
							string commandSkillId = m_paramsList[i][0];
							MstOriginalCommand0201Data.Param commandData = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0201Data(commandSkillId);
							if (commandData != null)
							{
								description = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(commandData.m_keyBuffDescription, false); // originalCommand0201（リアクションスキル）は「description_buff」を持つ
							}
						}
					}
				}
				else if (isBuff && m_buffTypeList.FindIndex(x => x == ExcelDefine.Buff.EnchantAttack) >= 0)
				{
					// バフ、enchant_attackは特別処理
					for (int i = 0; i < m_buffTypeList.Count; i++)
					{
						if (m_buffTypeList[i] == ExcelDefine.Buff.EnchantAttack)
						{
							string commandSkillId = m_paramsList[i][0];
							MstOriginalCommand0401Data.Param commandData = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0401Data(commandSkillId);
							if (commandData != null)
							{
								description = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(commandData.m_keyBuffDescription, false); // originalCommand0401（フィールド付与スキル）は「description_buff」を持つ
							}
						}
					}
				}

				// Falls back to the unique text description for m_id.
				if (description.IsNullOrEmpty())
				{
					description = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextDescription(m_id);
				}

				return description;
			}
		}

		/// <summary>
		/// ディープコピー用
		/// </summary>
		public BuffDebuffParameter Clone()
		{
			BuffDebuffParameter cloneParam = new BuffDebuffParameter();
			cloneParam.m_id = m_id;
			// Null type lists stay null, so isBuff and isDebuff give the same answers on the copy.
			cloneParam.m_buffTypeList = (m_buffTypeList == null) ? null : new List<ExcelDefine.Buff>(m_buffTypeList);
			cloneParam.m_debuffTypeList = (m_debuffTypeList == null) ? null : new List<ExcelDefine.Debuff>(m_debuffTypeList);
			cloneParam.m_paramsList = new List<string[]>(m_paramsList);
			cloneParam.m_collisionOverrideList = new List<string>(m_collisionOverrideList);
			cloneParam.m_overlapJudgeValue = m_overlapJudgeValue;
			cloneParam.m_removeTimeType = m_removeTimeType;
			cloneParam.m_removeTimeValue = m_removeTimeValue;
			cloneParam.m_enableRemove = m_enableRemove;
			cloneParam.m_fieldTakeover = m_fieldTakeover;
			cloneParam.m_effectPriority = m_effectPriority;
			cloneParam.m_textureChange = m_textureChange;
			cloneParam.m_playEffectId = m_playEffectId;
			cloneParam.m_stateEffectId = m_stateEffectId;
			cloneParam.m_flashColor = m_flashColor;
			cloneParam.m_flashTime = m_flashTime;
			cloneParam.m_charaAlpha = m_charaAlpha;
			cloneParam.m_stopMotion = m_stopMotion;
			cloneParam.m_addSeId = m_addSeId;
			cloneParam.m_hideRemoveTime = m_hideRemoveTime;
			cloneParam.m_passiveId = m_passiveId;
			cloneParam.m_passiveType = m_passiveType;
			cloneParam.m_isFood = m_isFood;
			cloneParam.m_isEquip = m_isEquip;
			cloneParam.m_disillusion = m_disillusion;
			// addedTurn is copied rather than re-read, so the copy keeps the original application
			// turn.
			cloneParam.addedTurn = addedTurn;
			cloneParam.removeTimeCount = removeTimeCount;
			// The timing arrays are copied element by element, so the copy's counters can change
			// without touching the source's.
			cloneParam.appearTimeCountList = new float[appearTimeCountList.Length];
			for (int i = 0; i < appearTimeCountList.Length; i++)
			{
				cloneParam.appearTimeCountList[i] = appearTimeCountList[i];
			}
			cloneParam.appearLastTurnList = new int[appearLastTurnList.Length];
			for (int i = 0; i < appearLastTurnList.Length; i++)
			{
				cloneParam.appearLastTurnList[i] = appearLastTurnList[i];
			}
			cloneParam.isRemoveTimeUpAdded = isRemoveTimeUpAdded;

			return cloneParam;
		}

		/// <summary>
		/// このり変数に入っている効果の中にある
		/// 指定[バフ]タイプがいるかどうか
		/// </summary>
		public bool IsBuffType(ExcelDefine.Buff buffType)
		{
			// Checks isBuff first, so a debuff's null buff list is never searched.
			if (!isBuff)
			{
				return false;
			}
			return m_buffTypeList.FindIndex(x => x == buffType) >= 0;
		}

		/// <summary>
		/// このり変数に入っている効果の中にある
		/// 指定[デバフ]タイプがいるかどうか
		/// </summary>
		public bool IsDebuffType(ExcelDefine.Debuff debuffType)
		{
			// The same guard, for a buff's null debuff list.
			if (!isDebuff)
			{
				return false;
			}
			return m_debuffTypeList.FindIndex(x => x == debuffType) >= 0;
		}
	}
}
