/*
 * Keeps a character's base stats and current HP and MP, with the current values clamped to their
 * maxima, plus the list of buff and debuff entries applied to it. AddBuffDebuff appends an entry.
 * When an entry with the same id already exists, it instead stacks onto it, rejects the new one,
 * or replaces it. Each appended entry is also indexed into a buff type set or a debuff type set,
 * and its status up or down types become records in a derived status list. The removal methods
 * filter the entry list, then clear and rebuild the status list and one or both type sets from the
 * entries that remain. Stat getters are virtual and here return the stored base values unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto {
	/// <summary>
	/// Stats come in three layers. The ...Direct getters read the field and cannot be overridden.
	/// The ...Base properties are virtual and settable. The plain getters are virtual and here
	/// equal the field; EnemyParameter overrides them to apply difficulty scaling. Setting
	/// maxHitPointBase or maxMagicPointBase reassigns the current value to itself so it is
	/// re-clamped under the new maximum.
	/// </summary>
	public class CharacterStatusParameter : CharacterParameter
	{
		//レベル：基礎
		protected int m_level;

		//HP最大：基礎
		protected int m_maxHitPointBase;
		//HP現在値
		protected int m_nowHitPoint;

		//MP最大：基礎
		protected int m_maxMagicPointBase;
		//MP現在値
		protected int m_nowMagicPoint;

		//物攻：基礎
		protected int m_physicalAttackBase;
		//物守：基礎
		protected int m_physicalDefenceBase;
		//魔攻：基礎
		protected int m_magicalAttackBase;
		//魔守：基礎
		protected int m_magicalDefenceBase;
		//回復：基礎
		protected int m_recoveryBase;

		//バフとデバフをまとめたリスト.
		private List<BuffDebuffParameter> m_buffDebuffParamList = new List<BuffDebuffParameter>( 32 );
		//自分に対してのステータスアップダウンの結果
		private List<StatusUpDownParameter> m_statusUpDownParamList = new List<StatusUpDownParameter>( 32 );

		//バフにのっているバフタイプたちのハッシュ
		private HashSet<int> m_buffTypeHash = new HashSet<int>();
		//デバフにのっているデバフタイプたちのハッシュ
		private HashSet<int> m_debuffTypeHash = new HashSet<int>();

		//レベル.
		public int level{get{return m_level;}}

		//HP最大.
		public int maxHitPointBase{get{return m_maxHitPointBase;} set{m_maxHitPointBase = value; nowHitPoint = nowHitPoint;}}
		//HP最大.
		public virtual int maxHitPoint{get{return maxHitPointBase;}}
		//HP現在値.
		public virtual int nowHitPoint{
			// Returns the raw field, which can exceed the maximum or be negative after
			// SetNowHitPointIgnoreMax.
			get{ 
				return m_nowHitPoint;
			}
			// Clamps into 0..maxHitPoint using the virtual maximum, so a subclass's maximum
			// applies. For example, with a max of 100, assigning 130 stores 100 and assigning -5
			// stores 0.
			set{ m_nowHitPoint = Mathf.Clamp( value , 0 , maxHitPoint ); }
		}

		//MP最大.
		public int maxMagicPointBase{get{return m_maxMagicPointBase;} set{m_maxMagicPointBase = value; nowMagicPoint = nowMagicPoint;}}
		//MP最大.
		public virtual int maxMagicPoint{get{return m_maxMagicPointBase;}}
		//MP現在値.
		public int nowMagicPoint{
			get{ 
				return m_nowMagicPoint;
			}
			// Same clamp as HP but against maxMagicPoint; unlike nowHitPoint this property is not
			// virtual.
			set{ m_nowMagicPoint = Mathf.Clamp( value , 0 , maxMagicPoint ); }
		}

		//物攻基礎.
		public int physicalAttackDirect{get{return m_physicalAttackBase;}}
		//物攻基礎.
		public virtual int physicalAttackBase{get{return m_physicalAttackBase;} set{m_physicalAttackBase = value;}}
		//物攻.
		public virtual int physicalAttack{get{return m_physicalAttackBase;}}
		//物守基礎.
		public int physicalDefenceDirect{get{return m_physicalDefenceBase;}}
		//物守基礎.
		public virtual int physicalDefenceBase{get{return m_physicalDefenceBase;} set{m_physicalDefenceBase = value;}}
		//物守.
		public virtual int physicalDefence{get{return m_physicalDefenceBase;}}
		//魔攻基礎.
		public int magicalAttackDirect{get{return m_magicalAttackBase;}}
		//魔攻基礎.
		public virtual int magicalAttackBase{get{return m_magicalAttackBase;} set{m_magicalAttackBase = value;}}
		//魔攻.
		public virtual int magicalAttack{get{return m_magicalAttackBase;}}
		//魔守基礎.
		public int magicalDefenceDirect{get{return m_magicalDefenceBase;}}
		//魔守基礎.
		public virtual int magicalDefenceBase{get{return m_magicalDefenceBase;} set{m_magicalDefenceBase = value;}}
		//魔守.
		public virtual int magicalDefence{get{return m_magicalDefenceBase;}}
		//回復基礎.
		public int recoveryDirect{get{return m_recoveryBase;}}
		//回復基礎.
		public virtual int recoveryBase{get{return m_recoveryBase;} set{m_recoveryBase = value;}}
		//回復.
		public virtual int recovery{get{return m_recoveryBase;}}
		//ATB速度基礎.
		public virtual float atbSpeedBase{get{return 0f;}}
		//ATB速度.
		public virtual float atbSpeed{get{return 0f;}}

		//バフとデバフをまとめたリスト.
		public List<BuffDebuffParameter> buffDebuffParamList{get{return m_buffDebuffParamList;}}
		//自分に対してのステータスアップダウンの結果
		public List<StatusUpDownParameter> statusUpDownParamList{get{return m_statusUpDownParamList;}}

		public CharacterStatusParameter() {
		}

		//現在のHP／MPが最大値を超えている可能性がある場合に使用.
		public void ResetNowHpAndMp()
		{
			// Self-assignment routes the stored value through the clamping setter; for example, HP
			// 150 with max 120 becomes 120, and -3 becomes 0.
			nowHitPoint = nowHitPoint;
			nowMagicPoint = nowMagicPoint;
		}

		//最大値を無視して強制的に現在HPを代入.
		public void SetNowHitPointIgnoreMax(int value)
		{
			// Skips the clamp entirely; the value stays out of range until ResetNowHpAndMp or a
			// normal setter assignment.
			m_nowHitPoint = value;
		}

		//最大値を無視して強制的に現在MPを代入.
		public void SetNowMagicPointIgnoreMax(int value)
		{
			m_nowMagicPoint = value;
		}

		/// <summary>
		/// バフが持っている種類のハッシュを作成するメソッド.
		/// </summary>
		private void SetBuffTypeHash()
		{
			// Clearing first means the set reflects only the current list, so types that belonged
			// only to removed entries disappear.
			m_buffTypeHash.Clear();
			// On an empty list the set is left empty.
			if( m_buffDebuffParamList.Count <= 0 ){return;}

			for( int i = 0 ; i < m_buffDebuffParamList.Count ; i++ )
			{
				BuffDebuffParameter tmpParam = m_buffDebuffParamList[i];
				// Only isBuff entries contribute. A type listed by several entries is stored once
				// because it is a set.
				if( tmpParam.isBuff == true )
				{
					for(int j = 0 ; j < tmpParam.m_buffTypeList.Count ; j++ )
					{
						m_buffTypeHash.Add( (int)tmpParam.m_buffTypeList[j] );
					}
				}
			}
		}

		/// <summary>
		/// デバフが持っている種類のハッシュを作成するメソッド.
		/// </summary>
		private void SetDebuffTypeHash()
		{
			// Mirror of SetBuffTypeHash for isDebuff entries and m_debuffTypeList.
			m_debuffTypeHash.Clear();
			if( m_buffDebuffParamList.Count <= 0 ){return;}

			for( int i = 0 ; i < m_buffDebuffParamList.Count ; i++ ){
				BuffDebuffParameter tmpParam = m_buffDebuffParamList[i];
				if( tmpParam.isDebuff == true )
				{
					for( int j = 0 ; j < tmpParam.m_debuffTypeList.Count ; j++ )
					{
						m_debuffTypeHash.Add( (int)tmpParam.m_debuffTypeList[j] );
					}
				}
			}
		}

		/// <summary>
		/// バフデバフを追加するメソッド.
		/// </summary>
		/// <returns><c>true</c>, if buff debuff was added, <c>false</c> otherwise.</returns>
		/// <param name="addParam">Add parameter.</param>
		public bool AddBuffDebuff( BuffDebuffParameter addParam )
		{
			// Conflict handling runs only when an existing entry has the same m_id. With an empty
			// list or no match, the new entry goes straight to the append step below.
			if( m_buffDebuffParamList.Count > 0 )
			{
				// Matching is by id alone, ignoring whether either entry is a buff or a debuff;
				// the first match in list order is used.
				int findIndex = m_buffDebuffParamList.FindIndex( (BuffDebuffParameter x) => {return x.m_id == addParam.m_id;} );
				if( findIndex >= 0 )
				{
					BuffDebuffParameter originParam = m_buffDebuffParamList[findIndex];

					// The index found in the new entry's type list is also used on the existing
					// entry's m_paramsList, so both entries are expected to list their types in
					// the same order.
					if( !addParam.m_buffTypeList.IsNullOrEmpty() )
					{
						//強制上書きしたい場合は値を適当にしておけばいい
						int limitIndex = addParam.m_buffTypeList.IndexOf( ExcelDefine.Buff.LvUp );
						if( limitIndex >= 0 )
						{
							// Column 1 of the LvUp row acts as a force flag. When it is true,
							// column 0 of the existing row grows by the new value, e.g. existing
							// "2" plus new "3" stores "5".
							bool isForce = addParam.m_paramsList[limitIndex][1].ToBool();
							if( isForce )
							{
								int originParamValue = originParam.m_paramsList[limitIndex][0].ToInt();
								int addParamValue = addParam.m_paramsList[limitIndex][0].ToInt();
								originParam.m_paramsList[limitIndex][0] = ( originParamValue + addParamValue ).ToString();
								// The existing entry stays in place, so the type sets and status
								// list are left untouched and the new entry is dropped.
								return true;
							}
						}
					}
					
					// ファンネルのリ=アクセラレート回数チェック
					if( !addParam.m_buffTypeList.IsNullOrEmpty() )
					{
						int buffFunnelIndex = addParam.m_buffTypeList.IndexOf( ExcelDefine.Buff.Funnel );
						if (buffFunnelIndex >= 0) {
							// A repeated Funnel entry increments the stored count in column 0
							// instead of replacing the entry. The non-forced LvUp case also falls
							// through to here.
							int currentAccelerationCount = originParam.m_paramsList[buffFunnelIndex][0].ToInt() + 1;
							// The cap is 8 while a FunnelLimitBreak buff type is present in the
							// set, otherwise 4. For example, a stored "3" becomes 4, reaches cap
							// 4, and returns false; a stored "2" becomes "3" and returns true.
							int maxAccelerationCount = IsBuffType(ExcelDefine.Buff.FunnelLimitBreak) ? 8 : 4;
							if (currentAccelerationCount >= maxAccelerationCount) {
								return false;
							}
							originParam.m_paramsList[buffFunnelIndex][0] = currentAccelerationCount.ToString();
							return true;
						}
					}


					// Past the special types, a same-id entry is replaced only if
					// m_overlapJudgeValue allows it; an empty value always rejects.
					if( addParam.m_overlapJudgeValue.IsNullOrEmpty() )
					{
						return false;
					}
					// "-1" compares lifetimes. The new entry wins when its m_removeTimeValue is at
					// least the existing one's, so equal values pass.
					if( addParam.m_overlapJudgeValue == "-1" )
					{
						if( addParam.m_removeTimeValue < originParam.m_removeTimeValue )
						{
							return false;
						}
					}
					else
					{
						// Any other value is two or three numbers split on '-' or ','. Each is
						// 1-based: the first picks the row of m_paramsList and the second the
						// value in that row.
						string[] array = addParam.m_overlapJudgeValue.Split( new char[]{ '-' , ',' } );
						if( array.IsNullOrEmpty() || array.Length < 2 )
						{
							return false;
						}
						// Converting to 0-based makes "0" yield -1, which the checks below treat
						// as a rejection.
						int buffCheckIndex = array[0].ToInt() - 1;
						int debuffCheckIndex = array[1].ToInt() - 1;
						// A missing third number becomes -1, which disables the player-only path.
						int playerOnlyCheckIndex = ( array.Length < 3 ? 0 : array[2].ToInt() ) - 1;
						// GetCategory is virtual and the base returns Invalid, so only a subclass
						// reporting Player takes this branch. There the third number replaces the
						// second as the column; for example, "2-1-3" compares row 1, column 2.
						if( playerOnlyCheckIndex >= 0 && GetCategory() == CharacterParameter.Category.Player )
						{//キャラがプレイヤーの場合のみデバフ引数のチェックを別のやつにする				
							//元々のパラメータより値が低ければ登録しない
							if( buffCheckIndex < 0 || addParam.m_paramsList[buffCheckIndex][playerOnlyCheckIndex].ToFloat() < originParam.m_paramsList[buffCheckIndex][playerOnlyCheckIndex].ToFloat() )
							{
								// Equal values pass; only a strictly lower new value, or a
								// negative row index, rejects.
								return false;
							}
						}
						else
						{
							//元々のパラメータより値が低ければ登録しない
							if( buffCheckIndex < 0 || debuffCheckIndex < 0 || addParam.m_paramsList[buffCheckIndex][debuffCheckIndex].ToFloat() < originParam.m_paramsList[buffCheckIndex][debuffCheckIndex].ToFloat() )
							{
								// For example, "2-1" compares row 1, column 0 as floats. Existing
								// 1.5 against new 1.2 rejects; new 1.5 or higher replaces.
								return false;
							}
						}
					}

					// The new entry inherits the elapsed count of the one it replaces, so
					// refreshing does not restart elapsed time.
					addParam.removeTimeCount += originParam.removeTimeCount;
					// A negative m_removeTimeValue skips the lifetime check. Otherwise, for
					// example, an inherited count of 3 against a limit of 3 refuses the add.
					if( addParam.m_removeTimeValue >= 0 )
					{
						if( addParam.removeTimeCount >= addParam.m_removeTimeValue )
						{
							return false;
						}
					}

					//同名のバフを削除して入れ替え.
					m_buffDebuffParamList.RemoveAt( findIndex );
					//バフデバフにの結果を持たせておくためのリストからも削除.
					m_statusUpDownParamList.RemoveAll( (StatusUpDownParameter x) => {return x.m_buffDebuffId == addParam.m_id;} );
				}
			}


			//バフリストに追加.
			m_buffDebuffParamList.Add( addParam );

			//バフ判定ならそのバフはどんな種類のバフか引っこ抜いてハッシュ作成.
			if( addParam.isBuff == true )
			{
				// The type sets are updated incrementally here rather than rebuilt. Because of the
				// else, an isBuff entry is never indexed into the debuff set.
				for( int i = 0 ; i < addParam.m_buffTypeList.Count ; i++ )
				{
					m_buffTypeHash.Add( (int)addParam.m_buffTypeList[i] );
				}
			}
			//デバフだったら同様にする.
			else if( addParam.isDebuff == true )
			{
				for( int i = 0 ; i < addParam.m_debuffTypeList.Count ; i++ )
				{
					m_debuffTypeHash.Add( (int)addParam.m_debuffTypeList[i] );
				}
			}

			//追加したバフデバフがステータスアップとダウンの場合にステータスアップダウンリストに追加してやる.
			CheckAddStatusUpDownParamList( addParam );

			// True means addParam is now in the list; a replacement moves the entry to the end of
			// the list.
			return true;
		}

		/// <summary>
		/// ステータスアップダウンリストにバフデバフが被っている場合に追加するメソッド.
		/// </summary>
		/// <param name="buffDebuffParam">Buff debuff parameter.</param>
		private void CheckAddStatusUpDownParamList( BuffDebuffParameter buffDebuffParam )
		{
			// The type test also counts any subclass of EnemyParameter; the flag is stored in each
			// status record created below.
			bool isEnemy = ( this is EnemyParameter );

			//バフ判定だったら.
			if( buffDebuffParam.isBuff == true )
			{
				//バフの数分ループ.
				for( int i = 0 ; i < buffDebuffParam.m_buffTypeList.Count ; i++ )
				{
					//ステータスアップだったらリストに追加.
					if( buffDebuffParam.m_buffTypeList[i] == ExcelDefine.Buff.UpStatus )
					{
						// Row i of m_paramsList pairs with type i, so one entry yields one status
						// record for each UpStatus type it lists.
						m_statusUpDownParamList.Add( new StatusUpDownParameter( buffDebuffParam.m_id , StatusUpDownParameter.StatusType.Up , buffDebuffParam.m_isFood , buffDebuffParam.m_isEquip , isEnemy , buffDebuffParam.m_paramsList[i] ) );
					}
				}
			}
			else
			{
				//デバフの数分ループ.
				for( int i = 0 ; i < buffDebuffParam.m_debuffTypeList.Count ; i++ )
				{
					//ステータスダウンだったらリストに追加.
					if( buffDebuffParam.m_debuffTypeList[i] == ExcelDefine.Debuff.DownStatus )
					{
						// Every entry not flagged isBuff comes here, but only DownStatus types in
						// m_debuffTypeList produce records.
						m_statusUpDownParamList.Add( new StatusUpDownParameter( buffDebuffParam.m_id , StatusUpDownParameter.StatusType.Down , buffDebuffParam.m_isFood , buffDebuffParam.m_isEquip , isEnemy , buffDebuffParam.m_paramsList[i] ) );
					}
				}
			}
		}

		/// <summary>
		/// 特定のバフをかかっているかどうか調べるメソッド.
		/// </summary>
		/// <returns><c>true</c>, if buff was ised, <c>false</c> otherwise.</returns>
		/// <param name="buffId">Buff identifier.</param>
		public bool IsBuff( string buffId )
		{
			if( m_buffDebuffParamList.Count <= 0 ) return false;

			// GetBuff matches only isBuff entries, so a debuff sharing the id returns false.
			return ( GetBuff( buffId ) != null );
		}

		/// <summary>
		/// 特定のデバフをかかっているかどうか調べるメソッド.
		/// </summary>
		/// <returns><c>true</c>, if debuff was ised, <c>false</c> otherwise.</returns>
		/// <param name="debuffId">Debuff identifier.</param>
		public bool IsDebuff( string debuffId )
		{
			if( m_buffDebuffParamList.Count <= 0 ) return false;

			// GetDebuff matches only isDebuff entries with the id.
			return ( GetDebuff( debuffId ) != null );
		}

		/// <summary>
		/// バフが特定タイプかどうか調べるメソッド.
		/// </summary>
		/// <returns><c>true</c>, if buff type was ised, <c>false</c> otherwise.</returns>
		/// <param name="buffType">Buff type.</param>
		public bool IsBuffType( ExcelDefine.Buff buffType )
		{
			// Constant-time set lookup. The answer depends on the set having been updated by the
			// last add or rebuild.
			return m_buffTypeHash.Contains( (int)buffType );
		}

		/// <summary>
		/// デバフが特定タイプかどうか調べるメソッド.
		/// </summary>
		/// <returns><c>true</c>, if debuff type was ised, <c>false</c> otherwise.</returns>
		/// <param name="debuffType">Debuff type.</param>
		public bool IsDebuffType( ExcelDefine.Debuff debuffType ) {
			return m_debuffTypeHash.Contains( (int)debuffType );
		}
		/// <summary>
		/// バフが存在しているかどうか調べるメソッド
		/// </summary>
		/// <returns><c>true</c>, if any buff was ised, <c>false</c> otherwise.</returns>
		public bool IsAnyBuff()
		{
			// Counts distinct buff types, so isBuff entries with empty type lists make this false.
			return ( m_buffTypeHash.Count > 0 );
		}

		/// <summary>
		/// デバフが存在しているかどうか調べるメソッド
		/// </summary>
		/// <returns><c>true</c>, if any debuff was ised, <c>false</c> otherwise.</returns>
		public bool IsAnyDebuff()
		{
			return ( m_debuffTypeHash.Count > 0 );
		}


		/// <summary>
		/// パッシブ由来のバフデバフが存在しているかどうか
		/// </summary>
		/// <returns><c>true</c>, if passive buff debuff was ised, <c>false</c> otherwise.</returns>
		/// <param name="passiveId">Passive identifier.</param>
		/// <param name="buffDebuffId">Buff debuff identifier.</param>
		public bool IsPassiveBuffDebuff( string passiveId , string buffDebuffId )
		{
			if( m_buffDebuffParamList.Count <= 0 ) return false;

			// Both the passive id and the entry id must match; the buff or debuff flag is not
			// checked.
			return ( m_buffDebuffParamList.FindIndex( (BuffDebuffParameter x) => {return ( x.m_passiveId == passiveId ) && ( x.m_id == buffDebuffId );} ) >= 0 );
		}


		/// <summary>
		/// 特定のバフのパラメータを取得するメソッド.
		/// </summary>
		/// <returns>The buff.</returns>
		/// <param name="buffId">Buff identifier.</param>
		public BuffDebuffParameter GetBuff( string buffId )
		{
			if( m_buffDebuffParamList.Count <= 0 ) return null;

			// Returns the first matching buff in list order.
			int findIndex = m_buffDebuffParamList.FindIndex( (BuffDebuffParameter x) => {return ( x.isBuff && ( x.m_id == buffId ) );} );
			return ( findIndex < 0 ? null : m_buffDebuffParamList[findIndex] );
		}
		/// <summary>
		/// 特定のデバフのパラメータを取得するメソッド.
		/// </summary>
		/// <returns>The debuff.</returns>
		/// <param name="debuffId">Debuff identifier.</param>
		public BuffDebuffParameter GetDebuff( string debuffId )
		{
			if( m_buffDebuffParamList.Count <= 0 ) return null;

			int findIndex = m_buffDebuffParamList.FindIndex( (BuffDebuffParameter x) => {return ( x.isDebuff && ( x.m_id == debuffId ) );} );
			return ( findIndex < 0 ? null : m_buffDebuffParamList[findIndex] );
		}

		/// <summary>
		/// 特定の種類のバフのパラメータを取得するメソッド.
		/// </summary>
		/// <returns>The buff list.</returns>
		/// <param name="buffType">Buff type.</param>
		public List<BuffDebuffParameter> GetBuffList( ExcelDefine.Buff buffType )
		{
			// Returns null when no entries exist at all, but an empty list when entries exist and
			// none match, so callers must handle both results.
			if( m_buffDebuffParamList.Count <= 0 ) return null;

			return m_buffDebuffParamList.FindAll( (BuffDebuffParameter x) => {return ( x.isBuff == true ) && !x.m_buffTypeList.IsNullOrEmpty() && ( x.m_buffTypeList.FindIndex(( ExcelDefine.Buff type ) => {return ( type == buffType );}) >= 0 );} );
		}
		/// <summary>
		/// 特定の種類のデバフのパラメータを取得するメソッド.
		/// </summary>
		/// <returns>The debuff list.</returns>
		/// <param name="debuffType">Debuff type.</param>
		public List<BuffDebuffParameter> GetDebuffList( ExcelDefine.Debuff debuffType )
		{
			if( m_buffDebuffParamList.Count <= 0 ) return null;

			// Same null-versus-empty behaviour as GetBuffList.
			return m_buffDebuffParamList.FindAll( (BuffDebuffParameter x) => {return ( x.isDebuff == true ) && !x.m_debuffTypeList.IsNullOrEmpty() && ( x.m_debuffTypeList.FindIndex(( ExcelDefine.Debuff type ) => {return ( type == debuffType );}) >= 0 );} );
		}

		/// <summary>
		/// 自分にかかっているバフを解除するメソッド.
		/// </summary>
		/// <param name="buffId">Buff identifier.</param>
		public void RemoveBuff( string buffId )
		{
			// Removes every entry with the id, buff or debuff, together with status records that
			// point to it.
			if( m_buffDebuffParamList.Count <= 0 ) return;

			//指定された名前のバフを削除.
			m_buffDebuffParamList.RemoveAll( (BuffDebuffParameter x) => {return ( x.m_id == buffId );} );
			//ステータスアップダウンでもそのバフを参照していたら削除してやる.
			m_statusUpDownParamList.RemoveAll( (StatusUpDownParameter x) => {return ( x.m_buffDebuffId == buffId );} );
			//バフにのっているバフのハッシュを作り直し.
			SetBuffTypeHash();
		}
		/// <summary>
		/// 自分にかかっているデバフを解除するメソッド.
		/// </summary>
		/// <param name="debuffId">Debuff identifier.</param>
		public void RemoveDebuff( string debuffId )
		{
			if( m_buffDebuffParamList.Count <= 0 ) return;
			
			//指定された名前のデバフを削除.
			m_buffDebuffParamList.RemoveAll( (BuffDebuffParameter x) => {return ( x.m_id == debuffId );} );
			//ステータスアップダウンでもそのバフを参照していたら削除してやる.
			m_statusUpDownParamList.RemoveAll( (StatusUpDownParameter x) => {return ( x.m_buffDebuffId == debuffId );} );
			//デバフにのっているデバフのハッシュを作り直し.
			SetDebuffTypeHash();
		}

		/// <summary>
		/// 自分にかかっているバフを全て解除するメソッド.
		/// </summary>
		public void RemoveAllBuff( bool removePassive , bool ignoreRemoveEnableFlag )
		{
			// With removePassive false, passive and food buffs survive. With
			// ignoreRemoveEnableFlag true, m_enableRemove is disregarded; otherwise only entries
			// that allow removal go.
			if( m_buffDebuffParamList.Count <= 0 ) return;

			//パッシブを削除するかどうかで処理を変える.
			if( removePassive )
			{
				if( ignoreRemoveEnableFlag )
				{
					m_buffDebuffParamList.RemoveAll( (BuffDebuffParameter x) => {return ( x.isBuff );} );
				}
				else
				{
					m_buffDebuffParamList.RemoveAll( (BuffDebuffParameter x) => {return ( x.isBuff ) && x.m_enableRemove;} );
				}
			}
			else
			{
				if( ignoreRemoveEnableFlag )
				{
					m_buffDebuffParamList.RemoveAll( (BuffDebuffParameter x) => {return ( x.isBuff ) && !x.isPassive && !x.m_isFood;} );
				}
				else
				{
					m_buffDebuffParamList.RemoveAll( (BuffDebuffParameter x) => {return ( x.isBuff ) && !x.isPassive && !x.m_isFood && x.m_enableRemove;} );
				}
			}

			//ステータスアップダウンリストを作り直すためにクリア.
			m_statusUpDownParamList.Clear();

			//バフが残っていたらそのバフを参照してステータスアップダウンリストを作り直し.
			if( m_buffDebuffParamList.Count > 0 )
			{
				// The status list is rebuilt from every surviving entry, debuffs included, rather
				// than filtered.
				for( int i = 0 ; i < m_buffDebuffParamList.Count ; i++ )
				{
					CheckAddStatusUpDownParamList( m_buffDebuffParamList[i] );
				}
			}

			//バフの種類のハッシュを作り直し.
			SetBuffTypeHash();
		}

		/// <summary>
		/// 自分にかかっているデバフを全て解除するメソッド.
		/// </summary>
		public void RemoveAllDebuff( bool removePassive , bool ignoreRemoveEnableFlag )
		{
			// Mirror of RemoveAllBuff for isDebuff entries; it rebuilds the status list from all
			// survivors and then the debuff set.
			if( m_buffDebuffParamList.Count <= 0 ) return;
			
			//パッシブを削除するかどうかで処理を変える.
			if( removePassive )
			{
				if( ignoreRemoveEnableFlag )
				{
					m_buffDebuffParamList.RemoveAll( (BuffDebuffParameter x) => {return ( x.isDebuff );} );
				}
				else
				{
					m_buffDebuffParamList.RemoveAll( (BuffDebuffParameter x) => {return ( x.isDebuff ) && x.m_enableRemove;} );
				}
			}
			else
			{
				if( ignoreRemoveEnableFlag )
				{
					m_buffDebuffParamList.RemoveAll( (BuffDebuffParameter x) => {return ( x.isDebuff ) && !x.isPassive && !x.m_isFood;} );
				}
				else
				{
					m_buffDebuffParamList.RemoveAll( (BuffDebuffParameter x) => {return ( x.isDebuff ) && !x.isPassive && !x.m_isFood && x.m_enableRemove;} );
				}
			}
			
			//ステータスアップダウンリストを作り直すためにクリア.
			m_statusUpDownParamList.Clear();

			//デバフが残っていたらそのデバフを参照してステータスアップダウンリストを作り直し.
			if( m_buffDebuffParamList.Count > 0 )
			{
				for( int i = 0 ; i < m_buffDebuffParamList.Count ; i++ )
				{
					CheckAddStatusUpDownParamList( m_buffDebuffParamList[i] );
				}
			}

			//デバフの種類のハッシュを作り直し.
			SetDebuffTypeHash();
		}

		/// <summary>
		/// パッシブが特定の属性で付与したバフデバフをリムーブするメソッド.
		/// </summary>
		/// <param name="passiveType">Passive type.</param>
		public void RemovePassiveBuffDebuff( PassiveType passiveType )
		{
			// Removes only passive entries whose m_passiveType matches, then rebuilds the status
			// list and both type sets.
			if( m_buffDebuffParamList.Count <= 0 ) return;
			
			//指定された名前のバフを削除.
			m_buffDebuffParamList.RemoveAll( (BuffDebuffParameter x) => {return x.isPassive && ( x.m_passiveType == passiveType );} );

			//ステータスアップダウンリストを作り直すためにクリア.
			m_statusUpDownParamList.Clear();

			//バフが残っていたらそのバフを参照してステータスアップダウンリストを作り直し.
			if( m_buffDebuffParamList.Count > 0 )
			{
				for( int i = 0 ; i < m_buffDebuffParamList.Count ; i++ )
				{
					CheckAddStatusUpDownParamList( m_buffDebuffParamList[i] );
				}
			}
			
			//バフにのっているバフのハッシュを作り直し.
			SetBuffTypeHash();

			//デバフにのっているデバフのハッシュを作り直し.
			SetDebuffTypeHash();
		}

		/// <summary>
		/// 戦闘が終わったら削除するようなのを削除するメソッド（フィールドに持ち帰るバフはそのままにしてやる)
		/// </summary>
		public void RemoveBattleBuffDebuff()
		{
			// Keeps only entries with m_fieldTakeover set. The status list and both sets are then
			// rebuilt from those entries.
			if( m_buffDebuffParamList.Count <= 0 ) return;
			
			// フィールドに持ち越すものは維持する.
			m_buffDebuffParamList.RemoveAll( (BuffDebuffParameter x) => {return !x.m_fieldTakeover;} );
			
			//ステータスアップダウンリストを作り直すためにクリア.
			m_statusUpDownParamList.Clear();

			//バフが残っていたらそのバフを参照してステータスアップダウンリストを作り直し.
			for( int i = 0 ; i < m_buffDebuffParamList.Count ; i++ )
			{
				// No Count guard is needed here; on an empty list the loop simply does nothing.
				CheckAddStatusUpDownParamList( m_buffDebuffParamList[i] );
			}
			
			//現在のHP／MPが最大値を超えている可能性があり
			//かつバフ・デバフの影響でステータスが変化してしまうのでここで不正な値を丸める
			ResetNowHpAndMp();
			
			//バフの種類のハッシュを作り直し.
			SetBuffTypeHash();

			//デバフにのっているデバフのハッシュを作り直し.
			SetDebuffTypeHash();
		}

		/// <summary>
		/// 全てのバフデバフを削除するメソッド.
		/// </summary>
		public void RemoveAllBuffDebuff()
		{
			// The early return on an empty list also skips the HP and MP re-clamp below.
			if( m_buffDebuffParamList.Count <= 0 ) return;
			
			//全て削除.
			m_buffDebuffParamList.Clear();
			
			//ステータスアップダウンリストを作り直すためにクリア.
			m_statusUpDownParamList.Clear();

			//現在のHP／MPが最大値を超えている可能性があり
			//かつバフ・デバフの影響でステータスが変化してしまうのでここで不正な値を丸める
			ResetNowHpAndMp();
			
			//バフにのっているバフのハッシュを作り直し.
			SetBuffTypeHash();
			
			//デバフにのっているデバフのハッシュを作り直し.
			SetDebuffTypeHash();
		}
	}
}
