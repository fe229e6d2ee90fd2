/*
 * Tracks the current EX dungeon run in save-data event values rather than static fields: the
 * selected id, the current floor, the per-dungeon clear flags and the dungeon drawn for the final
 * boss. Start stores an id, sets floor 1 and raises the entry and active flags; End zeroes them.
 * ChooseScene picks a floor scene. For floor 6 of dungeon 4 it also saves which of dungeons 1–3
 * was drawn, and GetEnemySetData, called through GetEnemyPlacementData, reads that saved id back.
 * ChooseScene must therefore run before that floor's placements are built. Drop and special-effect
 * rolls read per-floor delimited tables from the dungeon's master row. Ids are valid from 1 to 4
 * and floors from 1 to 6.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Garveto.ExcelDefine;

namespace Garveto
{
	// EXダンジョンで使うデータを管理する静的クラス
	public static class ExDungeonDataManager
	{
		// 「遺跡神殿」エリア移動ID
		public const string NEXT_MAPJUMP_DESTINATION_ID = "MJP_TO_100";
		// 「遺跡神殿」エリアID(脱出用)
		public const string LEAVE_FLOOR_ID = "ma_0403_01";
		// 「遺跡神殿」エリア移動ID(脱出用)
		public const string LEAVE_MAPJUMP_DESTINATION_ID = "MJP_TO_110";

		// EXダンジョンクリアイベント値
		static EventValue[] m_clearEventValue = new EventValue[]
		{
			EventValue.EX_DUNGEON_CLEAR_MIN,
			EventValue.EX_DUNGEON_CLEAR_2,
			EventValue.EX_DUNGEON_CLEAR_3,
			EventValue.EX_DUNGEON_CLEAR_4,
		};

		/// <summary>
		/// <para> 敵配置データクラス</para>
		/// <para> MstEnemyPlacementData.Param と MstEnemySetData.Param で構成される</para>
		/// </summary>
		public class EnemyPlacement
		{
			// 敵配置データ
			public MstEnemyPlacementData.Param m_enemyPlacementData;
			// 敵セットデータ
			public MstEnemySetData.Param m_enemySetData;
		}

		// EXダンジョン中かどうか
		public static bool IsExDungeon()
		{
			// End stores 0, so any positive saved value counts as an active dungeon.
			return ( GetId() > 0 );
		}

		// EXダンジョンID
		public static int GetId()
		{
			return SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue( (int)EventValue.EX_DUNGEON_SELECT );
		}
		/// <summary>
		/// Private, so the id changes only through Start and End.
		/// </summary>
		private static void SetId( int exDungeonId )
		{
			SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue( (int)EventValue.EX_DUNGEON_SELECT, exDungeonId );
		}

		// EXダンジョンのフロア
		public static int GetFloor()
		{
			return SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue( (int)EventValue.EX_DUNGEON_FLOOR );
		}
		public static void SetFloor( int floor )
		{
			// Values outside 1–6 are dropped without error, and the saved floor keeps its previous
			// value.
			if( floor < 1 || floor > 6 )
			{
				return;
			}
			SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue( (int)EventValue.EX_DUNGEON_FLOOR, floor );
		}

		// EXダンジョンのクリア状況
		public static bool IsClear( int exDungeonId )
		{
			if( exDungeonId < 1 || exDungeonId > 4 )
			{
				return false;
			}
			// Maps id 1–4 to index 0–3 of the clear event table, so id 2 reads EX_DUNGEON_CLEAR_2.
			// Out-of-range ids return false instead of indexing out of bounds.
			return ( SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue( (int)m_clearEventValue[exDungeonId-1] ) > 0 );
		}
		public static void SetClear( int exDungeonId )
		{
			if( exDungeonId < 1 || exDungeonId > 4 )
			{
				return;
			}
			// Stores 1; IsClear treats any positive value as cleared.
			SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue( (int)m_clearEventValue[exDungeonId-1], 1 );
		}

		// 最終EXダンジョンの解放状態
		public static bool IsLastDungeonRelease()
		{
			// No.1 ～ No.3 がクリア済みになっているか
			for( int i = 1; i <= 3; i++ )
			{
				// Dungeon 4 is released only when ids 1, 2 and 3 are all cleared; its own clear
				// state is not checked.
				if( !IsClear(i) )
				{
					return false;
				}
			}

			return true;
		}

		// 抽選で指定したフロアのシーン名を取得
		public static string ChooseScene( int exDungeonId, int floor )
		{
			// Invalid arguments return string.Empty, while missing master data or no candidates
			// return null, so callers should check for both.
			if( exDungeonId < 1 || exDungeonId > 4 )
			{
				return string.Empty;
			}
			if( floor < 1 || floor > 6 )
			{
				return string.Empty;
			}

			List<string> highList = new List<string>( 32 );

			// Floor 6 has a fixed boss scene. It is drawn from several only for dungeon 4.
			if( floor == 6 )		// ラスボスの場合は抽選しない
			{
				// 遺跡神殿の場合
				if( exDungeonId == 4 )
				{
					List<MstExDungeonData.Param> dungeonList = new List<MstExDungeonData.Param>( 3 );
					// Dungeon 4 borrows the last floor of one of dungeons 1–3. Ids with no master
					// row are skipped, so the draw covers only the dungeons that were found.
					for( int i = 1; i <= 3; i++ )
					{
						MstExDungeonData.Param dungeon = SingletonMonoBehaviour<MasterDataManager>.instance.GetExDungeonData( i );
						if( dungeon == null )
						{
							continue;
						}
						dungeonList.Add( dungeon );
					}

					if( dungeonList.IsNullOrEmpty() == true )
					{
						return null;
					}

					// 他ダンジョンから抽選
					float[] odds = new float[dungeonList.Count];
					for( int i = 0; i < odds.Length; i++ )
					{
						odds[i] = 1f;		// 抽選は均一
					}
					// Equal weights give each found dungeon the same chance: with three found,
					// each has 1/3.
					int targetIndex = Common.RandomChoose( odds );

					highList.Add( dungeonList[targetIndex].m_lastFloorId );
					// Saves the drawn dungeon's id so GetEnemySetData can use that dungeon's boss
					// enemy set for this floor.
					SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue( (int)EventValue.EX_DUNGEON_LAST_FLOOR_DUNGEON_ID, dungeonList[targetIndex].m_id );
				}
				else
				{
					MstExDungeonData.Param dungeon = SingletonMonoBehaviour<MasterDataManager>.instance.GetExDungeonData( exDungeonId );
					if( dungeon == null )
					{
						return null;
					}
					highList.Add( dungeon.m_lastFloorId );
				}
			}
			else							// 中間のフロアは抽選
			{
				// Floors 1–5 take as candidates every floor row whose lottery flag at index id-1
				// is true. The dictionary key is used as the scene name.
				Dictionary<string,MstExDungeonFloorData.Param> dictionary = SingletonMonoBehaviour<MasterDataManager>.instance.GetExDungeonFloorDataDic();
				foreach( KeyValuePair<string,MstExDungeonFloorData.Param> pair in dictionary )
				{
					MstExDungeonFloorData.Param floorData = pair.Value;
					if( floorData.m_lottery[exDungeonId-1] == false )
					{
						continue;
					}
					highList.Add( pair.Key );
				}				
			}

			// 抽選対象が無ければ null
			if( highList.IsNullOrEmpty() == true )
			{
				// No floor row is flagged for this dungeon, or the boss floor has no last floor
				// entry.
				return null;
			}

			// 抽選対象が１つならそのまま返す
			if( highList.Count == 1 )
			{
				// With one candidate no random draw is made.
				return highList[0];
			}

			string scene = string.Empty;			
			{
				// 抽選
				float[] odds = new float[highList.Count];
				for( int i = 0; i < odds.Length; i++ )
				{
					odds[i] = 1f;		// 抽選は均一
				}
				// Uniform draw: with four candidates, each has a 1/4 chance.
				int targetIndex = Common.RandomChoose( odds );
				scene = highList[targetIndex];
			}

			return scene;
		}

		// 指定したフロアの敵配置データを取得
		public static List<EnemyPlacement> GetEnemyPlacementData( List<MstEnemyPlacementData.Param> enemyPlacementDataList, int exDungeonId, int floor )
		{
			// Null for null or empty input. Otherwise a list is returned, which may be empty if
			// every row is filtered out.
			if( enemyPlacementDataList.IsNullOrEmpty() == true )
			{
				return null;
			}

			List<EnemyPlacement> enemyPlacementDataCreateList = new List<EnemyPlacement>( enemyPlacementDataList.Count );

			// 後で出力判定で使用するので作っておく
			Dictionary<string,bool> areaIdDictionary = new Dictionary<string,bool>( enemyPlacementDataList.Count );

			// 出力判定
			for( int i = 0; i < enemyPlacementDataList.Count; i++ )
			{
				// The condition check runs before the area check, so a row rejected by time zone,
				// progress or flags does not claim its area.
				MstEnemyPlacementData.Param enemyPlacementData = enemyPlacementDataList[i];

				// 配置条件で弾く
				if( SingletonMonoBehaviour<PlacementManager>.instance.IsEnable( (ExcelDefine.TimeZone)enemyPlacementData.m_timeZone,
				                                                                enemyPlacementData.m_minProgress,
				                                                                enemyPlacementData.m_maxProgress,
				                                                                enemyPlacementData.m_enableFlag,
				                                                                enemyPlacementData.m_disableFlag )
				    == false )
				{
					continue;
				}

				// 同一エリアで弾く
				if( areaIdDictionary.ContainsKey( enemyPlacementData.m_moveRangeFloorId ) == true )
				{
					// Only the first accepted row for each m_moveRangeFloorId is kept, so the
					// input order decides which row wins an area.
					continue;
				}

				EnemyPlacement enemyPlacement = new EnemyPlacement();
				enemyPlacement.m_enemyPlacementData = enemyPlacementDataList[i];
				// An enemy set is drawn separately for each kept row, so rows on the same floor
				// can get different sets and levels. The set may be null if the draw fails.
				enemyPlacement.m_enemySetData = GetEnemySetData( enemyPlacementDataList[i].m_id, exDungeonId, floor );
				enemyPlacementDataCreateList.Add( enemyPlacement );

				// 同一エリアIDを判定する辞書に入れておく
				areaIdDictionary.Add( enemyPlacementData.m_moveRangeFloorId, true );
			}

			return enemyPlacementDataCreateList;
		}

		// 敵配置データに対するフロア毎の敵セットデータを取得
		private static MstEnemySetData.Param GetEnemySetData( string enemyPlacementId, int exDungeonId, int floor )
		{
			// Returns null on an invalid id or floor, a missing dungeon row, or when no set is
			// found.
			if( exDungeonId < 1 || exDungeonId > 4 )
			{
				return null;
			}
			if( floor < 1 || floor > 6 )
			{
				return null;
			}

			MstExDungeonData.Param dungeon = SingletonMonoBehaviour<MasterDataManager>.instance.GetExDungeonData( exDungeonId );
			if( dungeon == null )
			{
				return null;
			}

			List<MstEnemySetData.Param> enemySetDataList = new List<MstEnemySetData.Param>( 32 );

			// The lottery stays on unless this is the boss floor and the placement is one of the
			// two boss placement ids of the relevant dungeon.
			bool lottery = true;
			// 敵配置データがラスボスに登場しているか
			if( floor == 6 )
			{
				// 「遺跡神殿」の場合は直前のデータを使う
				if( exDungeonId == 4 )
				{
					// Reads the id that ChooseScene saved. If no dungeon is found for it, or this
					// placement is not one of its boss placements, a normal lottery set is drawn
					// instead.
					int backupId = SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue( (int)EventValue.EX_DUNGEON_LAST_FLOOR_DUNGEON_ID );
					
					MstExDungeonData.Param immediatelyDungeon = SingletonMonoBehaviour<MasterDataManager>.instance.GetExDungeonData( backupId );
					if( immediatelyDungeon != null &&
					    ( immediatelyDungeon.m_enemyPlacementDataId1 == enemyPlacementId || immediatelyDungeon.m_enemyPlacementDataId2 == enemyPlacementId ) )
					{
						List<MstEnemySetData.Param> enemySetDataListFromDungeonId =
							SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemySetData( immediatelyDungeon.m_enemySetDataId );
						if( enemySetDataListFromDungeonId.IsNullOrEmpty() == true )
						{
							// An empty boss set list returns null here rather than falling back to
							// the lottery.
							return null;
						}
						// Only the first set listed under the boss set id is used.
						enemySetDataList.Add( enemySetDataListFromDungeonId[0] );
						lottery = false;
					}
				}
				// 上記以外は対象ダンジョンのデータを使う
				else
				{
					if( dungeon.m_enemyPlacementDataId1 == enemyPlacementId || dungeon.m_enemyPlacementDataId2 == enemyPlacementId )
					{
						List<MstEnemySetData.Param> enemySetDataListFromExId =
							SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemySetData( dungeon.m_enemySetDataId );
						if( enemySetDataListFromExId.IsNullOrEmpty() == true )
						{
							return null;
						}
						enemySetDataList.Add( enemySetDataListFromExId[0] );
						lottery = false;
					}
				}
			}

			// 抽選対象になっているか
			if( lottery == true )
			{
				// 敵セットリストから対象ＩＤのデータを集める
				Dictionary<string, List<MstEnemySetData.Param>> dictionary = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemySetDataDic();
				// Gathers, from every list in the dictionary, each set whose lottery flag for this
				// dungeon (index id-1) is true.
				foreach( KeyValuePair<string, List<MstEnemySetData.Param>> pair in dictionary )
				{
					List<MstEnemySetData.Param> enemySetDataListFromDic = pair.Value;
					for( int i = 0; i < enemySetDataListFromDic.Count; ++i )
					{
						// 対象ダンジョンＩＤの抽選に含まれているか
						if( enemySetDataListFromDic[i].m_exDungeonLottery[exDungeonId-1] == false )
						{
							continue;
						}

						enemySetDataList.Add( enemySetDataListFromDic[i] );
					}				
				}
			}

			// 取り扱うデータが返ってこなかったら異常
			if( enemySetDataList.IsNullOrEmpty() == true )
			{
				return null;
			}

			// 抽選
			float[] odds = new float[enemySetDataList.Count];
			for( int i = 0; i < odds.Length; i++ )
			{
				odds[i] = 1f;		// 抽選は均一
			}
			// Uniform draw over all gathered sets; with exactly one boss set, that set is always
			// chosen.
			int targetIndex = Common.RandomChoose( odds );

			// Clone したいが MstEnemySetData.Param の文字列配列を new で移し替えるのがめんどい
			// 普段参照しない部分は 0 や null 初期化とかでいいのでは…というジャンキーな処理
			MstEnemySetData.Param created = new MstEnemySetData.Param();
			MstEnemySetData.Param target = enemySetDataList[targetIndex];
			{
				// 後から変更するのでクローン
				created.m_id				= target.m_id;
				created.m_minProgress		= target.m_minProgress;
				created.m_maxProgress		= target.m_maxProgress;
				created.m_enableFlag		= target.m_enableFlag;
				created.m_appearRate		= target.m_appearRate;
				created.m_rareFlag			= target.m_rareFlag;
				created.m_noScanAnnihilate	= target.m_noScanAnnihilate;
				created.m_enemyId			= target.m_enemyId;
				created.m_enemyLevel		= (int[])target.m_enemyLevel.Clone();

				// 使っていない
				created.m_startupFlag		= string.Empty;
				created.m_param				= target.m_param;
				created.m_isMandatoryBattle	= false;
				created.m_isSkipResult		= false;
				created.m_exDungeonLottery	= target.m_exDungeonLottery;
			}

			// ダンジョン情報からレベル設定
			{
				// m_levelRange holds one entry per floor, and floors past the end reuse the last
				// entry. For example, with 4 entries, floor 6 reads entry 4 (index 3).
				string[] table = Common.DelimiterToArray( dungeon.m_levelRange );

				string record = ( table.Length < floor ) ? table[table.Length-1] : table[floor-1];

				// Each entry must be "min-max", for example "10-15" gives 10 and 15. Any other
				// shape leaves the levels copied from the master row.
				string[] enemyLevelTable = record.Split( new char[]{ '-' } );
				if( enemyLevelTable.Length == 2 )
				{
					int minLevel = enemyLevelTable[0].ToInt();
					int maxLevel = enemyLevelTable[1].ToInt();

					for( int i = 0; i < created.m_enemyId.Length; i++ )
					{
						// 敵がいなかったら抽選しない
						if( created.m_enemyId[i].IsNullOrEmpty() == true )
						{
							continue;
						}
						// Each filled enemy slot gets its own random level. Empty slots keep their
						// copied level.
						created.m_enemyLevel[i] = Common.RandomRange( minLevel, maxLevel );
					}
				}
			}

			return created;
		}

		// 撃破時のドロップ報酬を取得
		public static List<MstPresentData.Param> GetDropItemList( int exDungeonId, int floor )
		{
			// No master row for the id means no drop, shown by null.
			MstExDungeonData.Param dungeonData = SingletonMonoBehaviour<MasterDataManager>.instance.GetExDungeonData( exDungeonId );
			if( dungeonData == null )
			{
				return null;
			}

			// 指定フロアのドロップ報酬を抽選する
			string[] ratioTable = Common.DelimiterToArray( dungeonData.m_dropPresentRatio );

			// Per-floor percentage with the same last-entry fallback used for level ranges.
			string ratioList = ( ratioTable.Length < floor ) ? ratioTable[ratioTable.Length-1] : ratioTable[floor-1];

			// A two-outcome roll: index 0 weighs the percentage and index 1 the rest. For example,
			// "30" gives 30 against 70, so a 30% chance to continue; index 1 means no drop.
			float[] oddsList = new float[2];
			oddsList[0] = ratioList.ToFloat();				// 設定値[%]
			oddsList[1] = 100f - oddsList[0];
			int targetIndex = Common.RandomChoose( oddsList );
			if( targetIndex > 0 )
			{
				return null;
			}

			// 指定フロアのドロップ報酬リストから報酬選択をする
			string[] dropList = Common.DelimiterToArray( dungeonData.m_dropPresentId );

			// The drop table id is picked per floor in the same way, then resolved with only the
			// normal drop type.
			string dropId = ( dropList.Length < floor ) ? dropList[dropList.Length-1] : dropList[floor-1];

			// 通常ドロップ
			List<DropType> dropTypeList = new List<DropType>();
			dropTypeList.Add( DropType.None );

			return ItemCommon.GetDropItemList( dropId, dropTypeList );
		}

		// 杖と盾にエフェクトを追加
		public static void AddSpecialEffect( Item item, int exDungeonId, int floor, bool weaponSpecialEffectEnable, bool guardSpecialEffectEnable )
		{
			// Leaves the item untouched when it is null or has neither weapon nor guard
			// parameters.
			if( item == null )
			{
				return;
			}
			ItemWeaponParameter weaponParameter = item.GetParameter<ItemWeaponParameter>();
			ItemGuardParameter guardParameter = item.GetParameter<ItemGuardParameter>();
			if( weaponParameter == null && guardParameter == null )
			{
				return;
			}

			MstExDungeonData.Param dungeon = SingletonMonoBehaviour<MasterDataManager>.instance.GetExDungeonData( exDungeonId );
			if( dungeon == null )
			{
				return;
			}

			// 指定フロアの特殊効果付与を抽選する
			string[] ratioTable = Common.DelimiterToArray( dungeon.m_specialEffectRatio );

			// The chance to add an effect is a per-floor percentage rolled the same way as in
			// GetDropItemList.
			string ratio = ( ratioTable.Length < floor ) ? ratioTable[ratioTable.Length-1] : ratioTable[floor-1];

			float[] oddsList = new float[2];
			oddsList[0] = ratio.ToFloat();					// 設定値[%]
			oddsList[1] = 100f - oddsList[0];
			int targetIndex = Common.RandomChoose( oddsList );
			if( targetIndex > 0 )
			{
				return;
			}

			Dictionary<string,MstSpecialEffectData.Param> dictionary = SingletonMonoBehaviour<MasterDataManager>.instance.GetSpecialEffectDataDic();

			// 付与できる特殊効果の確率計算
			// ダンジョンではストーリー進行状況でエフェクト割り当てが違うので割り当てのあるテーブルを作る
			List<MstSpecialEffectData.Param> specialEffectList = new List<MstSpecialEffectData.Param>( 32 );
			// Builds the candidates. Weapon effects are kept only for weapon items and guard
			// effects only for guard items, and artifact-related ones also need the matching
			// GameManager flag. Effects of any other type are added unchanged.
			foreach( KeyValuePair<string,MstSpecialEffectData.Param> pair in dictionary )
			{
				switch( (SpecialEffectType)pair.Value.m_specialEffectType )
				{
					case SpecialEffectType.Weapon:
						// 杖じゃないなら除去
						if( weaponParameter == null )
						{
							// continue here skips to the next dictionary entry, so the effect is
							// never added.
							continue;
						}

						// 動くアーティファクトの場合はフラグで判定
						if( pair.Value.m_isArtifactRelation == true )
						{
							if( SingletonMonoBehaviour<GameManager>.instance.weaponSpecialEffectEnable == false )
							{
								continue;
							}
						}
						break;

					case SpecialEffectType.Guard:
						// 盾じゃないなら除去
						if( guardParameter == null )
						{
							continue;
						}

						// 動くアーティファクトの場合はフラグで判定
						if( pair.Value.m_isArtifactRelation == true )
						{
							if( SingletonMonoBehaviour<GameManager>.instance.guardSpecialEffectEnable == false )
							{
								continue;
							}
						}
						break;
				}

				// リストへ積み上げ
				specialEffectList.Add( pair.Value );
			}
			if( specialEffectList.IsNullOrEmpty() == true )
			{
				return;
			}

			// 確率配列構築
			float[] oddsTable = new float[specialEffectList.Count];
			for( int i = 0; i < specialEffectList.Count; i++ )
			{
				// Weight per effect comes from m_rate at index id-1, read per floor with the
				// last-entry fallback. Weights are relative: 2, 1 and 1 give 50%, 25% and 25%.
				string[] valueTable = Common.DelimiterToArray( specialEffectList[i].m_rate[exDungeonId-1] );

				string value = ( valueTable.Length < floor ) ? valueTable[valueTable.Length-1] : valueTable[floor-1];
				oddsTable[i] = value.ToFloat();
			}

			int index = Common.RandomChoose( oddsTable );

			// If an item has both parameter types, only the weapon side is set. The effect goes
			// into slot 0.
			if( weaponParameter != null )
			{
				weaponParameter.SetSpecialEffectId( 0, specialEffectList[index].m_id );
			}
			else if( guardParameter != null )
			{
				guardParameter.SetSpecialEffectId( 0, specialEffectList[index].m_id );
			}
		}

		// 始まり＆終わり
		public static void Start( int exDungeonId )
		{
			// SetFloor(1) passes the 1–6 range check, so each run starts on floor 1.
			SetId( exDungeonId );
			SetFloor( 1 );	// 開始時は１

			// EXダンジョン入場は無条件で解放
			SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue( (int)EventValue.EX_DUNGEON_ENTER, 1 );

			// EXダンジョンフラグ
			SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue( (int)EventValue.EX_DUNGEON_FLAG, 1 );
		}
		public static void End()
		{
			// Zeroes the id, the active flag and the saved boss dungeon id, so the next dungeon 4
			// run draws its boss afresh.
			SetId( 0 );		// ０はダンジョン無しＩＤ
			SetFloor( 0 );	// ０はダンジョン無しフロア

			SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue( (int)EventValue.EX_DUNGEON_FLAG, 0 );
			SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue( (int)EventValue.EX_DUNGEON_LAST_FLOOR_DUNGEON_ID, 0 );
		}
	}
}
