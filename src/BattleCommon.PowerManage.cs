/*
 * Turns a power-manage parameter row, a string array whose fields from index 1 on are parsed per
 * kind, into an additive float for a battle calculation. Each GetPowerManageAddValue* method reads
 * battle state through the BattleManager singleton (battleCharaList, globalPoint,
 * subPlayerParamList) and the character passed in, then scales, caps or averages it. The public
 * counting helpers at the end sum a per-character figure for the User or PartyAll target and are
 * reused by the value methods. Most methods only read state, but the funnel method can raise
 * funnelClearNumAtTurnEnd and Count1 can reserve a count reset, so calling those has effects
 * beyond the return value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using static Garveto.ExcelDefine;

namespace Garveto
{
	public static partial class BattleCommon
	{
		/// <summary>
		/// Returns the current-to-max ratio scaled by rate: Positive uses the fraction remaining,
		/// Negative the fraction missing. Example: now 30, max 120, rate 0.4 gives 0.1 for Positive
		/// and 0.3 for Negative. HP and MP use turn-start values, and SP uses SETSUNA_MAX_POINT as
		/// its max, with turn-end SP when isCounter is set.
		/// </summary>
		private static float GetPowerManageAddValueRemainStatus( PowerManageType powManageType, string[] param, BattleCharacter userChara, bool isCounter )
		{
			PowerManageWay	way			= param[1].ToEnum<PowerManageWay>();
			float			rate		= param[2].ToFloat();
			PowerManageTarget	target		= param[3].ToEnum<PowerManageTarget>();

			// Both stay 0 for a target or type not handled below, so the max guard later returns 0
			// rather than dividing by zero.
			float max = 0;
			float now = 0;
			// 対象取得.
			if ( target == PowerManageTarget.User ){
				if ( powManageType == PowerManageType.RemainHp ){
					max = userChara.battlePoint.turnStartMaxHp;
					now = userChara.battlePoint.turnStartNowHp;
				}
				else if ( powManageType == PowerManageType.RemainMp ){
					max = userChara.battlePoint.turnStartMaxMp;
					now = userChara.battlePoint.turnStartNowMp;
				}
				else if ( powManageType == PowerManageType.RemainSp ){
					max = SETSUNA_MAX_POINT;
					now = ( !isCounter ? userChara.battlePoint.turnStartNowSp : userChara.battlePoint.turnEndNowSp );
				}
			}
			else if ( target == PowerManageTarget.PartyAll ){
				// PartyAll adds up now and max over the party before dividing, so the ratio is
				// pooled and a member with a large max weighs more than one with a small max.
				for ( int i=0; i<SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count; i++ ){
					BattleCharacter chara = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[i];
					if ( chara.IsParty( userChara ) ){
						if ( powManageType == PowerManageType.RemainHp ){
							max += chara.battlePoint.turnStartMaxHp;
							now += chara.battlePoint.turnStartNowHp;
						}
						else if ( powManageType == PowerManageType.RemainMp ){
							max += chara.battlePoint.turnStartMaxMp;
							now += chara.battlePoint.turnStartNowMp;
						}
						else if ( powManageType == PowerManageType.RemainSp ){
							max += SETSUNA_MAX_POINT;
							now += ( !isCounter ? chara.battlePoint.turnStartNowSp : chara.battlePoint.turnEndNowSp );
						}
					}
				}
			}

			if ( max <= 0 ){
				return 0f;
			}
			float value = 0f;
			// A way other than Positive or Negative leaves value at 0.
			if ( way == PowerManageWay.Positive ){
				value = ( now / max ) * rate;
			}
			else if ( way == PowerManageWay.Negative ){
				value = ( ( max - now ) / max ) * rate;
			}
			return value;
		}


		/// <summary>
		/// Linear falloff between the center and maxHitDistance. Example: centerValue 20,
		/// maxHitDistance 4, hitDistance 1 gives addRate 0.75 and 15 for Positive, or addRate 0.25
		/// and 5 for Negative.
		/// </summary>
		private static float GetPowerManageAddValueNearCenter( string[] param, float hitDistance )
		{
			float	centerValue		= param[1].ToFloat();
			float	maxHitDistance	= param[2].ToFloat();
			PowerManageWay	way		= param[3].ToEnum<PowerManageWay>();

			if ( maxHitDistance <= 0 ){
				return 0f;
			}

			// Clamping keeps addRate within 0 to 1, so hits beyond maxHitDistance give 0 for
			// Positive and the full centerValue for Negative.
			hitDistance = Mathf.Clamp( hitDistance, 0f, maxHitDistance );

			float addRate = 0;
			if ( way == PowerManageWay.Positive ){
				addRate = ( maxHitDistance - hitDistance ) / maxHitDistance;
			}
			else if ( way == PowerManageWay.Negative ){
				addRate = ( hitDistance / maxHitDistance );
			}

			float value =  centerValue * addRate;
			return value;
		}

		/// <summary>
		/// Gives more the closer the nearest other party member stands on the XZ plane. Example:
		/// addValue 10, maxDistance 5, nearest member at 2 gives 10 * 3 / 5 = 6.
		/// </summary>
		private static float GetPowerManageAddValuePartyDistance( string[] param, BattleCharacter userChara )
		{
			float	addValue		= param[1].ToFloat();
			float	maxDistance		= param[2].ToFloat();

			if ( maxDistance <= 0 ){
				return 0f;
			}

			// -1 marks that no member has been measured yet, since real distances are never
			// negative.
			float distance = -1;
			for ( int i=0; i<SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count; i++ ){
				BattleCharacter chara = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[i];
				// The user is skipped so it can't count as its own nearest member.
				if ( chara != userChara && chara.IsParty( userChara ) ){
					float tmpDistance = chara.transformTarget.DistanceXZ( userChara.transformTarget );
					if ( distance < 0 || tmpDistance < distance ){
						distance = tmpDistance;
					}
				}
			}

			// With no other party member on the field the bonus is 0.
			if ( distance < 0 ){
				return 0f;
			}

			distance = Mathf.Clamp( distance, 0f, maxDistance );

			return addValue * ( ( maxDistance - distance ) / maxDistance );
		}

		/// <summary>
		/// The reverse of the party-distance rule: a farther hit character gives more, reaching the
		/// full addValue at or beyond maxDistance. Example: addValue 10, maxDistance 5, distance 2
		/// gives 4.
		/// </summary>
		private static float GetPowerManageAddValueTargetDistance( string[] param, BattleCharacter userChara, BattleCharacter hitChara )
		{
			float	addValue		= param[1].ToFloat();
			float	maxDistance		= param[2].ToFloat();

			if ( maxDistance <= 0 ){
				return 0f;
			}

			float distance = hitChara.transformTarget.DistanceXZ( userChara.transformTarget );
			distance = Mathf.Clamp( distance, 0f, maxDistance );

			return addValue * ( distance / maxDistance );
		}

		private static float GetPowerManageAddValueSameSkillCount( string[] param, BattleCharacter userChara, string useSkillId )
		{
			// A null or empty skill id returns 0 before any parameter is parsed.
			if ( useSkillId.IsNullOrEmpty() ){
				return 0f;
			}

			float					rate		= param[1].ToFloat();
			PowerManageTarget		target		= param[2].ToEnum<PowerManageTarget>();
			// The NONE sentinel is compared after lowercasing, so any letter case disables the cap
			// by setting maxValue to 0, and the cap check below runs only when maxValue is above
			// 0.
			float					maxValue	= ( param[3].ToLower() == BATTLE_COLLISION_MANAGE_PARAM_NONE ? 0 : param[3].ToFloat() );

			// When the skill id matches an m_id in this master list, the first match's
			// m_sourceSkillId is counted instead, so uses are tallied under the source skill.
			List<MstOriginalCommand0701Data.Param> originalCommand0701DataList = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0701DataList();
			if ( !originalCommand0701DataList.IsNullOrEmpty() ){
				int originalIndex = originalCommand0701DataList.FindIndex( x => x.m_id == useSkillId );
				if ( originalIndex >= 0 ){
					useSkillId = originalCommand0701DataList[originalIndex].m_sourceSkillId;
				}
			}
			int count = BattleCommon.GetSameSkillCount( userChara, target, useSkillId );
			// Example: three uses, rate 0.5, cap 1 gives 1.5, which the cap lowers to 1.
			float value = ( count * rate );
			if ( maxValue > 0 && value > maxValue ){
				value = maxValue;
			}
			return value;
		}

		/// <summary>
		/// Remaining cool turns for the user or party, multiplied by rate and capped like the other
		/// count kinds.
		/// </summary>
		private static float GetPowerManageAddValueCtCount( string[] param, BattleCharacter userChara )
		{
			float					rate		= param[1].ToFloat();
			PowerManageTarget		target		= param[2].ToEnum<PowerManageTarget>();
			float					maxValue	= ( param[3].ToLower() == BATTLE_COLLISION_MANAGE_PARAM_NONE ? 0 : param[3].ToFloat() );

			int count = BattleCommon.GetCoolTurnCount( userChara, target );
			float value = ( count * rate );
			if ( maxValue > 0 && value > maxValue ){
				value = maxValue;
			}
			return value;
		}

		/// <summary>
		/// Scales the HP damage recorded in globalPoint for this turn, for the user alone or summed
		/// over the party.
		/// </summary>
		private static float GetPowerManageAddValueSacrificeHp( string[] param, BattleCharacter userChara )
		{
			float					rate		= param[1].ToFloat();
			PowerManageTarget		target		= param[2].ToEnum<PowerManageTarget>();
			float					maxValue	= ( param[3].ToLower() == BATTLE_COLLISION_MANAGE_PARAM_NONE ? 0 : param[3].ToFloat() );

			int count = 0;
			// 対象取得.
			if ( target == PowerManageTarget.User ){
				count = SingletonMonoBehaviour<BattleManager>.instance.globalPoint.GetTurnCharacterHpDamage( userChara );
			}
			else if ( target == PowerManageTarget.PartyAll ){
				for ( int i=0; i<SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count; i++ ){
					BattleCharacter chara = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[i];
					if ( chara.IsParty( userChara ) ){
						count += SingletonMonoBehaviour<BattleManager>.instance.globalPoint.GetTurnCharacterHpDamage( chara );
					}
				}
			}

			// The damage count is an int, so rate carries any fraction; a cap of 0 leaves the
			// product uncapped.
			float value = ( count * rate );
			if ( maxValue > 0 && value > maxValue ){
				value = maxValue;
			}
			return value;
		}

		/// <summary>
		/// Returns rate only when the user's isMachinery equals the flag in param[1], and 0
		/// otherwise.
		/// </summary>
		private static float GetPowerManageAddValueMachineryOnOff( string[] param, BattleCharacter userChara )
		{
			bool	checkIsMachinery		= param[1].ToBool();
			float	rate		= param[2].ToFloat();

			if ( userChara.isMachinery != checkIsMachinery ){
				return 0;
			}
			return rate;
		}

		/// <summary>
		/// HasFlag on a zero value is always true, so a zero useElement is rejected first to keep
		/// it from matching every row.
		/// </summary>
		private static float GetPowerManageAddValueElementPower( string[] param, ExcelDefine.Element useElement )
		{
			if ( useElement == 0 ){
				return 0;
			}

			// The element mask is in param[2] while the value is in param[1]. HasFlag below needs
			// every bit of useElement set in this mask, so a multi-element useElement matches only
			// if all its elements are listed.
			ExcelDefine.Element		element		= param[2].ToEnum<Element>();
			if ( element == 0 ){
				return 0;
			}

			if ( element.HasFlag( useElement ) ){
				return param[1].ToFloat();
			}

			return 0;
		}

		/// <summary>
		/// Returns param[1] as soon as one element of mixElement, ignoring 0 and Normal, was also
		/// in the last element used by the user's side. Player and enemy sides keep separate
		/// records, and a character that is neither gets 0.
		/// </summary>
		private static float GetPowerManageAddValueSameElement( string[] param, BattleCharacter userChara, ExcelDefine.Element mixElement )
		{
			if ( mixElement == 0 || mixElement == ExcelDefine.Element.Normal ){
				return 0;
			}

			// ExcelDefine.Elementの名前に変えがあっても動作するようGetValuesで全属性化.
			Array elementArray = System.Enum.GetValues( typeof( ExcelDefine.Element ) );
			for ( int i=0; i<elementArray.Length; i++ ){
				ExcelDefine.Element target = (ExcelDefine.Element)elementArray.GetValue(i);
				if ( target == 0 || target == Element.Normal ){
					continue;
				}

				if ( mixElement.HasFlag( target ) ){
					if ( userChara.isPlayer ){
						// Only the user's own side's record is checked, so the other side's last
						// element never matches here.
						if ( SingletonMonoBehaviour<BattleManager>.instance.globalPoint.lastUsedElementPlayer.HasFlag( target ) ){
							return param[1].ToFloat();
						}
					}
					else if ( userChara.isEnemy ){
						if ( SingletonMonoBehaviour<BattleManager>.instance.globalPoint.lastUsedElementEnemy.HasFlag( target ) ){
							return param[1].ToFloat();
						}
					}
				}
			}

			return 0;
		}

		/// <summary>
		/// The inverse of the same-element rule: returns 0 when the side's last element is none or
		/// Normal or shares any element with mixElement, and param[1] otherwise. Example: a
		/// two-element mix whose second element was last used gives 0. A character neither player
		/// nor enemy passes every check and gets param[1].
		/// </summary>
		private static float GetPowerManageAddValueOtherElement( string[] param, BattleCharacter userChara, ExcelDefine.Element mixElement )
		{
			if ( mixElement == 0 || mixElement == ExcelDefine.Element.Normal ){
				return 0;
			}

			// ExcelDefine.Elementの名前に変えがあっても動作するようGetValuesで全属性化.
			Array elementArray = System.Enum.GetValues( typeof( ExcelDefine.Element ) );
			for ( int i=0; i<elementArray.Length; i++ ){
				ExcelDefine.Element target = (ExcelDefine.Element)elementArray.GetValue(i);
				if ( target == 0 || target == Element.Normal ){
					continue;
				}

				if ( mixElement.HasFlag( target ) ){
					if ( userChara.isPlayer ){
						if ( SingletonMonoBehaviour<BattleManager>.instance.globalPoint.lastUsedElementPlayer == 0 ||
							 SingletonMonoBehaviour<BattleManager>.instance.globalPoint.lastUsedElementPlayer == ExcelDefine.Element.Normal ||
							 SingletonMonoBehaviour<BattleManager>.instance.globalPoint.lastUsedElementPlayer.HasFlag( target ) ){
							return 0;
						}
					}
					else if ( userChara.isEnemy ){
						if ( SingletonMonoBehaviour<BattleManager>.instance.globalPoint.lastUsedElementEnemy == 0 ||
							 SingletonMonoBehaviour<BattleManager>.instance.globalPoint.lastUsedElementEnemy == ExcelDefine.Element.Normal ||
							 SingletonMonoBehaviour<BattleManager>.instance.globalPoint.lastUsedElementEnemy.HasFlag( target ) ){
							return 0;
						}
					}
				}
			}

			// Reached only when no checked element of mixElement overlaps the side's last element.
			return param[1].ToFloat();
		}

		/// <summary>
		/// Counts the declared elements, other than 0 and Normal, present in mixElement and
		/// multiplies by rate. Example: a two-element mix with rate 0.2 gives 0.4.
		/// </summary>
		private static float GetPowerManageAddValueElementNum( string[] param, ExcelDefine.Element mixElement )
		{
			if ( mixElement == 0 || mixElement == ExcelDefine.Element.Normal ){
				return 0;
			}
			
			float	rate		= param[1].ToFloat();
			int		checkNum	= 0;

			// ExcelDefine.Elementの名前に変えがあっても動作するようGetValuesで全属性化.
			Array elementArray = System.Enum.GetValues( typeof( ExcelDefine.Element ) );
			for ( int i=0; i<elementArray.Length; i++ ){
				ExcelDefine.Element target = (ExcelDefine.Element)elementArray.GetValue(i);
				if ( target == 0 || target == Element.Normal ){
					continue;
				}

				if ( mixElement.HasFlag( target ) ){
					checkNum++;
				}
			}

			return ( checkNum * rate );
		}

		private static float GetPowerManageAddValueFunnelNum( string[] param, BattleCharacter userChara )
		{
			float	rate			= param[1].ToFloat();
			bool	isUpdate		= param[2].ToBool();

			int		checkNum		= 0;
			// The character whose id is CP_0002 counts its own usableFunnelNum, and any other
			// character asks BattleManager for the party total.
			if ( userChara.charaStatus.characterId == "CP_0002" ){
				checkNum = userChara.usableFunnelNum;
			}
			else {
				checkNum = SingletonMonoBehaviour<BattleManager>.instance.GetPartyFunnelNum( userChara );
			}
			if ( checkNum <= 0 ){
				return 0;
			}

			// When isUpdate is set, this raises that character's funnelClearNumAtTurnEnd to at
			// least the current count and never lowers it, so even a value query can change
			// turn-end state.
			if ( isUpdate && userChara.charaStatus.characterId == "CP_0002" && userChara.battlePoint.funnelClearNumAtTurnEnd < checkNum ){
				userChara.battlePoint.funnelClearNumAtTurnEnd = checkNum;
			}

			float addValue = checkNum * rate;
			return addValue;
		}

		private static float GetPowerManageAddValueBuffDebuffCount( string[] param, BattleCharacter userChara )
		{
			// This kind shifts the layout by one: buff/debuff flags at 1, rate at 2, target at 3
			// and cap at 4.
			PowerManageBuffDebuff	buffDebuff		= param[1].ToEnum<PowerManageBuffDebuff>();
			float					rate			= param[2].ToFloat();
			PowerManageTarget		target			= param[3].ToEnum<PowerManageTarget>();
			float					maxValue		= ( param[4].ToLower() == BATTLE_COLLISION_MANAGE_PARAM_NONE ? 0 : param[4].ToFloat() );

			int count = BattleCommon.GetBuffDebuffCount( userChara, target, buffDebuff );

			float value = count * rate;
			if ( maxValue > 0 && value > maxValue ){
				value = maxValue;
			}
			return value;
		}

		/// <summary>
		/// Scales an accumulated power-manage count and can reserve a reset of that count. Sub
		/// members are added only for PartyAll when includeSubMember is set.
		/// </summary>
		private static float GetPowerManageAddValueCount1( PowerManageType powManageType, string[] param, BattleCharacter userChara, bool includeSubMember )
		{
			float					rate		= param[1].ToFloat();
			PowerManageTarget		target		= param[2].ToEnum<PowerManageTarget>();
			float					maxValue	= ( param[3].ToLower() == BATTLE_COLLISION_MANAGE_PARAM_NONE ? 0 : param[3].ToFloat() );
			bool					isReset		= param[4].ToBool();

			// リセットスロットボーナスに差し替え.
			string strResetValue = "";
			// A CountReset slot bonus replaces the reset flag from param[4] with the bonus's own
			// string read as a bool, in either direction.
			if ( userChara.battlePoint.IsSlotBonus( ExcelDefine.LotType.CountReset, out strResetValue ) ){
				if( strResetValue.ToBool() ){
					isReset = true;
				}else{
					isReset = false;
				}
			}
			
			// The count is read before any reset is reserved, so this call still returns a value
			// based on the full count.
			int count = BattleCommon.GetPowerManageCount( userChara, target, powManageType, includeSubMember );

			// A reset is reserved only when something was counted, and only through
			// ReserveResetPowerManageCount, not by clearing the count here.
			if ( count > 0 ){
				if ( isReset ){
					// リセット.
					if ( target == PowerManageTarget.User ){
						userChara.battlePoint.ReserveResetPowerManageCount( powManageType );
					}
					else if ( target == PowerManageTarget.PartyAll ){
						for ( int i=0; i<SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count; i++ ){
							BattleCharacter chara = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[i];
							if ( chara.IsParty( userChara ) ){
								chara.battlePoint.ReserveResetPowerManageCount( powManageType );
							}
						}
						// Sub members are reserved for reset under the same condition that let
						// GetPowerManageCount include them, so counted and reset sets match.
						if ( includeSubMember ){
							List<PlayerParameter> subPlayerParam = SingletonMonoBehaviour<BattleManager>.instance.subPlayerParamList;
							if ( !subPlayerParam.IsNullOrEmpty() ){
								for ( int i=0; i<subPlayerParam.Count; i++ ){
									BattleCharacterPointParameter subChara = SingletonMonoBehaviour<BattleManager>.instance.GetBattlePoint( subPlayerParam[i] );
									if ( subChara != null ){
										subChara.ReserveResetPowerManageCount( powManageType );
									}
								}
							}
						}
					}
				}
			}

			float value = 0f;
			// GiveDamage and GiveHeal counts are divided by SETSUNA_STOCK_POINT in float before
			// rate is applied. Example: a count of twice SETSUNA_STOCK_POINT with rate 0.1 gives
			// 0.2. Other kinds use the raw count.
			if ( powManageType == PowerManageType.GiveDamage || powManageType == PowerManageType.GiveHeal ){
				value = ( ( float )count / SETSUNA_STOCK_POINT ) * rate;
			}
			else {
				value = count * rate;
			}
			if ( maxValue > 0 && value > maxValue ){
				value = maxValue;
			}
			return value;
		}

		/// <summary>
		/// The count comes from the caller rather than battle state; param[1] is the rate and
		/// param[2] the cap or NONE.
		/// </summary>
		private static float GetPowerManageAddValueCount2( string[] param, float nowCount )
		{
			float	rate	= param[1].ToFloat();
			float	maxValue = ( param[2].ToLower() == BATTLE_COLLISION_MANAGE_PARAM_NONE ? 0 : param[2].ToFloat() );

			float value = nowCount * rate;
			if ( maxValue > 0 && value > maxValue ){
				value = maxValue;
			}
			return value;
		}

		/// <summary>
		/// Sums param[1] of every WeekElement row, each passed through ApplyPowManageReinforcement,
		/// then averages over hits. Example: rows 0.2 and 0.1 with maxHitNum 3 give 0.3 / 3 = 0.1.
		/// </summary>
		private static float GetPowerManageAddValueWeakElement( BattleCharacter userChara, List<MstBattleCollisionData.ValueParam> powerManageParamList, int maxHitNum )
		{
			if ( powerManageParamList.IsNullOrEmpty() ){
				return 0f;
			}
			float value = 0f;
			for ( int i=0; i<powerManageParamList.Count; i++ ){
				MstBattleCollisionData.ValueParam vparam = powerManageParamList[i];

				// The first field of each row is the power-manage type stored as an int, so rows
				// of other types in the same list are skipped.
				PowerManageType powManageType = (PowerManageType)vparam.m_valueParam[0].ToInt();
				if ( powManageType == PowerManageType.WeekElement ){
					float addValue = vparam.m_valueParam[1].ToFloat();
					addValue = ApplyPowManageReinforcement( userChara, addValue, vparam );
					value += addValue;
				}
			}
			if ( maxHitNum >= 2 ){
				// 複数HITする場合は平均を取る.
				value /= maxHitNum;
			}
			return value;
		}

		/// <summary>
		/// A reflection adds param[1] and a counter adds param[2], each reinforced separately; when
		/// both flags are set a row contributes both. No hit averaging is applied.
		/// </summary>
		public static float GetPowerManageAddValueCounterPower( BattleCharacter userChara, List<MstBattleCollisionData.ValueParam> powerManageParamList, bool isReflection, bool isCounter )
		{
			if ( powerManageParamList.IsNullOrEmpty() ){
				return 0f;
			}
			float value = 0f;
			for ( int i=0; i<powerManageParamList.Count; i++ ){
				MstBattleCollisionData.ValueParam vparam = powerManageParamList[i];

				PowerManageType powManageType = (PowerManageType)vparam.m_valueParam[0].ToInt();
				if ( powManageType == PowerManageType.CounterPower ){
					if ( isReflection ){
						float addValue = vparam.m_valueParam[1].ToFloat();
						addValue = ApplyPowManageReinforcement( userChara, addValue, vparam );
						value += addValue;
					}
					if ( isCounter ){
						float addValue = vparam.m_valueParam[2].ToFloat();
						addValue = ApplyPowManageReinforcement( userChara, addValue, vparam );
						value += addValue;
					}
				}
			}
			return value;
		}

		/// <summary>
		/// Same shape as the weak-element sum: AfterElementDamage rows are reinforced, summed and
		/// divided by maxHitNum when it is 2 or more.
		/// </summary>
		private static float GetPowerManageAddValueAfterElementDamage( BattleCharacter userChara, List<MstBattleCollisionData.ValueParam> powerManageParamList, int maxHitNum )
		{
			if ( powerManageParamList.IsNullOrEmpty() ){
				return 0f;
			}
			float value = 0f;
			for ( int i=0; i<powerManageParamList.Count; i++ ){
				MstBattleCollisionData.ValueParam vparam = powerManageParamList[i];

				PowerManageType powManageType = (PowerManageType)vparam.m_valueParam[0].ToInt();
				if ( powManageType == PowerManageType.AfterElementDamage ){
					float addValue = vparam.m_valueParam[1].ToFloat();
					addValue = ApplyPowManageReinforcement( userChara, addValue, vparam );
					value += addValue;
				}
			}
			if ( maxHitNum >= 2 ){
				// 複数HITする場合は平均を取る.
				value /= maxHitNum;
			}
			return value;
		}

		/// <summary>
		/// Sums reinforced BuffDebuffDamage rows with no hit averaging and no cap.
		/// </summary>
		public static float GetPowerManageAddValueBuffDebuffDamage( BattleCharacter userChara, List<MstBattleCollisionData.ValueParam> powerManageParamList )
		{
			if ( powerManageParamList.IsNullOrEmpty() ){
				return 0f;
			}
			float value = 0f;
			for ( int i=0; i<powerManageParamList.Count; i++ ){
				MstBattleCollisionData.ValueParam vparam = powerManageParamList[i];

				PowerManageType powManageType = (PowerManageType)vparam.m_valueParam[0].ToInt();
				if ( powManageType == PowerManageType.BuffDebuffDamage ){
					float addValue = vparam.m_valueParam[1].ToFloat();
					addValue = ApplyPowManageReinforcement( userChara, addValue, vparam );
					value += addValue;
				}
			}
			return value;
		}

		/// <summary>
		/// User returns the user's own use count; PartyAll sums every IsParty character; any other
		/// target gives 0.
		/// </summary>
		public static int GetSameSkillCount( BattleCharacter userChara, PowerManageTarget targetType, string skillId )
		{
			int count = 0;
			// 対象取得.
			if ( targetType == PowerManageTarget.User ){
				count = userChara.battlePoint.GetSkillUseCount( skillId );
			}
			else if ( targetType == PowerManageTarget.PartyAll ){
				for ( int i=0; i<SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count; i++ ){
					BattleCharacter chara = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[i];
					if ( chara.IsParty( userChara ) ){
						count += chara.battlePoint.GetSkillUseCount( skillId );
					}
				}
			}
			return count;
		}

		/// <summary>
		/// Same User or PartyAll split as the skill count, summing GetAllRemainCoolTurn over the
		/// chosen characters.
		/// </summary>
		public static int GetCoolTurnCount( BattleCharacter userChara, PowerManageTarget targetType )
		{
			int count = 0;
			// 対象取得.
			if ( targetType == PowerManageTarget.User ){
				count = userChara.battlePoint.GetAllRemainCoolTurn( true );
			}
			else if ( targetType == PowerManageTarget.PartyAll ){
				for ( int i=0; i<SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count; i++ ){
					BattleCharacter chara = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[i];
					if ( chara.IsParty( userChara ) ){
						count += chara.battlePoint.GetAllRemainCoolTurn( true );
					}
				}
			}
			return count;
		}

		/// <summary>
		/// Counts active entries only, skipping passive and food ones. With both Buff and Debuff
		/// flags set, an entry marked as both is counted twice. Dead adds one per defeated member
		/// and is checked only under PartyAll.
		/// </summary>
		public static int GetBuffDebuffCount( BattleCharacter userChara, PowerManageTarget targetType, PowerManageBuffDebuff buffDebuffType )
		{
			int count = 0;
			// 対象取得.
			if ( targetType == PowerManageTarget.User ){
				if ( buffDebuffType.HasFlag( PowerManageBuffDebuff.Buff ) ){
					if ( !userChara.charaStatus.buffDebuffParamList.IsNullOrEmpty() ){
						count+=userChara.charaStatus.buffDebuffParamList.Count(x => x.isBuff && !x.isPassive && !x.m_isFood);
					}
				}
				if ( buffDebuffType.HasFlag( PowerManageBuffDebuff.Debuff ) ){
					if ( !userChara.charaStatus.buffDebuffParamList.IsNullOrEmpty() ){
						count+=userChara.charaStatus.buffDebuffParamList.Count(x => x.isDebuff && !x.isPassive && !x.m_isFood);
					}
				}
			}
			else if ( targetType == PowerManageTarget.PartyAll ){
				for ( int i=0; i<SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count; i++ ){
					BattleCharacter chara = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[i];
					if ( chara.IsParty( userChara ) ){
						if ( buffDebuffType.HasFlag( PowerManageBuffDebuff.Buff ) ){
							if ( !chara.charaStatus.buffDebuffParamList.IsNullOrEmpty() ){
								count+=chara.charaStatus.buffDebuffParamList.Count(x => x.isBuff && !x.isPassive && !x.m_isFood);
							}
						}
						if ( buffDebuffType.HasFlag( PowerManageBuffDebuff.Debuff ) ){
							if ( !chara.charaStatus.buffDebuffParamList.IsNullOrEmpty() ){
								count+=chara.charaStatus.buffDebuffParamList.Count(x => x.isDebuff && !x.isPassive && !x.m_isFood);
							}
						}
						if ( buffDebuffType.HasFlag( PowerManageBuffDebuff.Dead ) ){
							if ( !chara.isLive ){
								count++;
							}
						}
					}
				}
			}
			return count;
		}

		/// <summary>
		/// Sub members come from subPlayerParamList through GetBattlePoint; a null result is
		/// skipped, and they are counted only for PartyAll with includeSubMember set.
		/// </summary>
		public static int GetPowerManageCount( BattleCharacter userChara, PowerManageTarget targetType, PowerManageType powManageType, bool includeSubMember )
		{
			int count = 0;
			// 対象取得.
			if ( targetType == PowerManageTarget.User ){
				count = userChara.battlePoint.GetPowerManageCount( powManageType );
			}
			else if ( targetType == PowerManageTarget.PartyAll ){
				for ( int i=0; i<SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count; i++ ){
					BattleCharacter chara = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[i];
					if ( chara.IsParty( userChara ) ){
						count += chara.battlePoint.GetPowerManageCount( powManageType );
					}
				}
				if ( includeSubMember ){
					List<PlayerParameter> subPlayerParam = SingletonMonoBehaviour<BattleManager>.instance.subPlayerParamList;
					if ( !subPlayerParam.IsNullOrEmpty() ){
						for ( int i=0; i<subPlayerParam.Count; i++ ){
							BattleCharacterPointParameter chara = SingletonMonoBehaviour<BattleManager>.instance.GetBattlePoint( subPlayerParam[i] );
							if ( chara != null ){
								count += chara.GetPowerManageCount( powManageType );
							}
						}
					}
				}
			}
			return count;
		}
	}
}
