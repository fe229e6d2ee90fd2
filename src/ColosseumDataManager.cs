/*
 * Holds the active colosseum record in one static field that Start sets and End clears, and
 * colosseum mode means only that this field is non-null. While it is set, GetEnemyPlacementData
 * builds a list of at most one placement, copied from the master placement row the record points
 * to. The other two helpers keep no state: one decides which dropped items to ignore, the other
 * hides scene objects for one placement scene. Start must run before the placement lookup returns
 * anything but null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	// コロシアムで使うデータを管理する静的クラス
	public static class ColosseumDataManager
	{
		/// <summary>
		/// 敵配置データクラス
		/// </summary>
		public class EnemyPlacement
		{
			// 敵配置データ
			public MstEnemyPlacementData.Param m_enemyPlacementData;
		}

		// データ
		static MstColosseumData.Param m_colosseumData = null;

		// コロシアム中かどうか
		public static bool IsColosseum()
		{
			// True only between Start with a non-null record and End.
			return ( GetData() != null );
		}

		// コロシアムデータの取得
		public static MstColosseumData.Param GetData()
		{
			return m_colosseumData;
		}
		// 敵リストデータ取得
		public static List<EnemyPlacement> GetEnemyPlacementData()
		{
			if( m_colosseumData == null )
			{
				return null;
			}
			
			// Returns null when no colosseum is active, but an empty list when the master row is
			// missing, so callers can tell the two cases apart.
			List<EnemyPlacement> enemyPlacementData = new List<EnemyPlacement>( 1 );
			MstEnemyPlacementData.Param targetPlacementData =
				SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyPlacementDataFromId( m_colosseumData.m_enemyPlacementId );
			if( targetPlacementData != null )
			{
				// A new Param gets each listed field assigned, so assigning to fields of the
				// returned placement leaves the master row unchanged. Fields not listed keep
				// whatever a fresh Param starts with.
				MstEnemyPlacementData.Param placementData = new MstEnemyPlacementData.Param();
				{
					placementData.m_id = targetPlacementData.m_id;																// 敵配置ID
					placementData.m_floor = targetPlacementData.m_floor;														// フロア
					placementData.m_enemySetId = targetPlacementData.m_enemySetId;												// 敵セットID
					placementData.m_enemyPos = targetPlacementData.m_enemyPos;													// 開始位置
					placementData.m_moveRangeFloorId = targetPlacementData.m_moveRangeFloorId;									// エリア移動範囲ID（マップ内）
					placementData.m_moveRangeBattleId = targetPlacementData.m_moveRangeBattleId;								// エリア移動範囲ID（戦闘開始）
					placementData.m_placementMotion = targetPlacementData.m_placementMotion;									// 配置時モーション
					placementData.m_fixedPlacement = targetPlacementData.m_fixedPlacement;										// 固定配置
					placementData.m_wanderingParam = targetPlacementData.m_wanderingParam;										// うろうろパラメータ(フィールド上でうろうろするかどうかの判定に使用)
					placementData.m_bgmId = targetPlacementData.m_bgmId;														// BGMID
					placementData.m_disableEscape = targetPlacementData.m_disableEscape;										// 逃走不可設定
					placementData.m_disableCameraMove = targetPlacementData.m_disableCameraMove;								// カメラ移動を直線に
				}
				
				EnemyPlacement enemy = new EnemyPlacement();
				{
					enemy.m_enemyPlacementData = placementData;
				}
				enemyPlacementData.Add( enemy );
			}
			
			return enemyPlacementData;
		}

		// ドロップ無視かどうか
		public static bool IsIgnoreDropItem( string itemId )
		{
			ItemCategory category = ItemCommon.GetCategory( itemId );

			// Categories other than the two cases below fall through and keep false.
			bool ignore = false;
			switch( category )
			{
				// 思い出
				case ItemCategory.Memory:
					// Only this one memory item id is ignored; every other memory item still
					// drops.
					if( itemId == "ITM_MEM_0010" )
					{
						ignore = true;
					}
					break;
				// 消費アイテム
				case ItemCategory.Valuable:
					// Every item in this category is ignored, whatever its id.
					ignore = true;
					break;
			}
			return ignore;
		}

		// 背景の表示設定
		public static void SetBackgroundActive( string placementSceneName )
		{
			// Only this scene name has anything to hide. For any other name, and when no active
			// object named Gimmicks is found, nothing happens.
			if( placementSceneName == "ma_0411_04" )
			{
				GameObject gimmicks = GameObject.Find( "Gimmicks" );
				if( gimmicks != null )
				{
					// ギミックは非表示
					gimmicks.SetActive( false );
				}
			}
		}

		// 始まり＆終わり
		public static void Start( MstColosseumData.Param colosseumData )
		{
			// Stores the reference as given; passing null has the same effect as End.
			m_colosseumData = colosseumData;
		}
		public static void End()
		{
			m_colosseumData = null;
		}
	}
}
