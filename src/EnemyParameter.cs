/*
 * Extends the stat holder for enemies with encounter settings, master-data lookups keyed by
 * characterId, difficulty-scaled battle stats, and level-based stats. Each battle stat getter
 * takes its base value and runs it through a GameManager difficulty method on every read, with
 * nothing cached. SetLevel fetches growth rows, finds the rows bracketing the requested level, and
 * blends HP, MP, attack and defence, recovery, experience and money linearly between them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class EnemyParameter : CharacterStatusParameter
	{
		/// <summary>
		/// 敵セットデータ
		/// </summary>
		public MstEnemySetData.Param enemySetData{get;set;}
		/// <summary>
		/// const.MARK_POINT_LENGTHの間隔ずれていたら無効
		/// </summary>
		public int enemySetDataIndex{get;set;}
		/// <summary>
		/// 敵データのenemyIndex参照
		/// </summary>
		public int enemyIndex{get;set;}
		/// <summary>
		/// 取得してくださいと言われているアイテムID
		/// </summary>
		public string keyPresentId{get;set;}
		/// <summary>
		/// このテキストじゃなかったらバトル開始しない
		/// </summary>
		public string lostTextId{get;set;}
		/// <summary>
		/// このフラグがなかったら以下略
		/// </summary>
		public string[] lostFlag{get;set;}
		/// <summary>
		/// グループ名
		/// </summary>
		public string groupName{get;set;}
		/// <summary>
		/// グループの理論上の中心
		/// </summary>
		public Vector3 groupPosition{get;set;}
		/// <summary>
		/// バトル遷移しないか
		/// </summary>
		public bool disableEncount
		{
			get
			{
				// While disableEncountTime is positive it overrides the stored flag; at zero or
				// below, the stored flag applies.
				if( disableEncountTime > 0f )
				{
					return true;
				}
				return m_disableEncount;
			}
			set
			{
				m_disableEncount = value;
			}
		}
		private		bool	m_disableEncount;
		/// <summary>
		/// 指定時間経過するまでバトル遷移しない
		/// </summary>
		public float disableEncountTime{get;set;}
		/// <summary>
		/// バトル中の逃げを不可能にするか
		/// </summary>
		public bool disableEscape{get;set;}
		/// <summary>
		/// バトル演出中のカメラフレーミングのバトル引きを不可能にするか
		/// </summary>
		public bool disableCameraMove{get;set;}
		/// <summary>
		/// バトル演出中の移動を不可能にするか
		/// </summary>
		public bool disableEncountMove{get;set;}
		/// <summary>
		/// レア敵か
		/// </summary>
		public bool rareFlag{get;set;}

		/// <summary>
		/// getExp and getMoney are written only by SetLevel.
		/// </summary>
		public int getExp{get;private set;}
		public int getMoney{get; private set;}

		public ExcelDefine.MachineryScanLevel machineryScanLevel{get;set;}
		public Common.RangeCollision battleRangeCollision{get;set;}
		
		public EnemyParameter() {}
		
		public MstEnemyData.Param masterBattleData
		{
			get
			{
				// A non-empty m_battleDataId redirects battle data to another enemy record;
				// otherwise the enemy's own record is used.
				if( !masterData.m_battleDataId.IsNullOrEmpty() )
				{
					return SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyData( masterData.m_battleDataId );
				}
				return masterData;
			}
		}
		public MstEnemyData.Param masterData{get{return SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyData( characterId );}}

		#region Battle
		
		//物攻
		public override int physicalAttack{get{
				int physicalAttack = physicalAttackBase;
				// Scales the overridable base; base setters and the Direct getters stay unscaled.
				physicalAttack = SingletonMonoBehaviour<GameManager>.instance.GetDifficultyEnemyStatus( physicalAttack );
				return physicalAttack;
			}}
		//物守
		public override int physicalDefence{get{
				int physicalDefence = physicalDefenceBase;
				physicalDefence = SingletonMonoBehaviour<GameManager>.instance.GetDifficultyEnemyStatus( physicalDefence );
				return physicalDefence;
			}}
		//魔攻
		public override int magicalAttack{get{
				int magicalAttack = magicalAttackBase;
				magicalAttack = SingletonMonoBehaviour<GameManager>.instance.GetDifficultyEnemyStatus( magicalAttack );
				return magicalAttack;
			}}
		//魔守
		public override int magicalDefence{get{
				int magicalDefence = magicalDefenceBase;
				magicalDefence = SingletonMonoBehaviour<GameManager>.instance.GetDifficultyEnemyStatus( magicalDefence );
				return magicalDefence;
			}}
		//ATB速度
		public override float atbSpeedBase{get{
				// Read from master battle data, not from a stored field.
				float atbSpeedBase = masterBattleData.m_atbSpeed;
				return atbSpeedBase;
			}}
		public override float atbSpeed{get{
				float atbSpeed = atbSpeedBase;
				atbSpeed = SingletonMonoBehaviour<GameManager>.instance.GetDifficultyEnemyAtbSpeed( atbSpeed );
				return atbSpeed;
			}}
		#endregion
		
		public List<MstPresentData.Param> GetKeyPresentList()
		{
			// Returns null when no key present id is set.
			if( keyPresentId.IsNullOrEmpty() ) return null;
			
			return SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData( keyPresentId );
		}

		public void SetLevel( int value , bool force = false )
		{
			// The growth table is not fetched when the level is unchanged, unless force is set.
			if( !force && level == value )	return;


			List<MstEnemyGrowthData.Param> paramList = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyGrowthData( characterId );
			SetLevel( paramList , value , force );

		}
		public void SetLevel( List<MstEnemyGrowthData.Param> paramList  , int value , bool force = false )
		{
			if( !force && level == value )	return;

			// At least two growth rows are required. Rows are expected in ascending m_level order,
			// because both scans stop at their first hit.
			if( paramList == null || paramList.Count <= 1 )	return;

			MstEnemyGrowthData.Param minParam = null;
			MstEnemyGrowthData.Param maxParam = null;
			// The backward scan finds the highest row at or below value; the forward scan below
			// finds the lowest row at or above it.
			for( int i = paramList.Count-1 ; i >= 0 ; i-- ){
				MstEnemyGrowthData.Param param = paramList[i];
				if( param.m_level <= value ){
					minParam = param;
					break;
				}

			}
			for( int i = 0 ; i < paramList.Count ; i++ ){
				MstEnemyGrowthData.Param param = paramList[i];
				if( param.m_level >= value ){
					maxParam = param;
					break;
				}
			}


			// A value outside the table's range changes nothing, not even level.
			if(minParam==null || maxParam==null)		return;

			float lerpValue = 0f;
			// When value equals a row's level, both scans return that row, and the 0 chosen here
			// picks its stats exactly.
			if( minParam.m_level == value )
			{
				lerpValue = 0f;
			}
			else if( maxParam.m_level == value )
			{
				lerpValue = 1f;
			}
			else
			{
				// For example, rows at levels 10 and 20 with value 14 give 1/10 × 4 = 0.4, so a
				// max HP of 100 to 200 yields 140.
				lerpValue = 1f / ( (float)maxParam.m_level - (float)minParam.m_level ) * ( value - minParam.m_level );
			}


			// The cast truncates toward zero. The maximum is set before the current value, so the
			// clamp uses the new maximum and HP ends full.
			maxHitPointBase = (int)Mathf.Lerp( minParam.m_maxHP , maxParam.m_maxHP , lerpValue );
			nowHitPoint = maxHitPoint;
			maxMagicPointBase = (int)Mathf.Lerp( minParam.m_maxMP , maxParam.m_maxMP , lerpValue );
			nowMagicPoint = maxMagicPoint;


			physicalAttackBase = (int)Mathf.Lerp( minParam.m_physicalAttack , maxParam.m_physicalAttack , lerpValue );
			physicalDefenceBase = (int)Mathf.Lerp( minParam.m_physicalDefence , maxParam.m_physicalDefence , lerpValue );
			magicalAttackBase = (int)Mathf.Lerp( minParam.m_magicalAttack , maxParam.m_magicalAttack , lerpValue );
			magicalDefenceBase = (int)Mathf.Lerp( minParam.m_magicalDefence , maxParam.m_magicalDefence , lerpValue );
			recoveryBase = (int)Mathf.Lerp( minParam.m_recovery , maxParam.m_recovery , lerpValue );

			getExp = (int)Mathf.Lerp( minParam.m_exp , maxParam.m_exp , lerpValue );
			getMoney = (int)Mathf.Lerp( minParam.m_money , maxParam.m_money , lerpValue );



			// Set last, so the early returns above leave the previous level in place.
			m_level = value;
		}

		public override CharacterParameter.Category GetCategory() {
			// Enemy, so AddBuffDebuff never takes its player-only comparison for this class.
			return CharacterParameter.Category.Enemy;
		}
	}
}
