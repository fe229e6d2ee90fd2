/*
 * Part of the main event controller. It runs the artifact flow at lost points and monuments,
 * registers script-callable methods with an NLua interpreter, decides when a scripted wait is
 * over, and preloads animations and effects for event objects. Run(FieldArtifact) shows a
 * selection, monument or rename UI; when the player picks an artifact, the private Run overload
 * builds it, swaps it in during the generate animation, updates save data and shows a result
 * window. IsWait is the polling check: each WaitFlag bit turns on one group of tests, and the bits
 * are cleared only once nothing is pending. LoadResourceAnimation and the regeneration path share
 * m_loadingAssetCount, which is raised before loads start and lowered in each load callback.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Reflection;
using UnityEngine;
using NLua;


namespace Garveto
{
	/*
	 * イベント管理.
	 * 制御のメインコントローラー.
	 */
	public partial class EventController : PauseMonoBehaviour
	{
		// コルーチン処理実行用ファイル名.
		private const string COROUTINE_FILENAME		= "Coroutine";
		private Lua m_lua		= null;
		private const string COMMON_MODULE_FILENAME		= "CommonModule";

		// 通常の自転スピード.
		private const float SPIN_SPEED_NORMAL		= 270f;
		// 会話中のスピン。
		private const float NORMAL_CONVERSATION_SPIN_SPEED		= 720f; 
		// パーティチャットの検出半径
		private const float PARTY_CHAT_RADIUS		= 1.5f;

		// READY_FILTERに入った時のカメラターゲット。
		private Transform m_eventStartCameraTarget		= null;

		// 出現中のキャラクターのリスト。
		private List<FieldCharacter> m_characterList		= new List<FieldCharacter>();

		// 自転中のキャラクターのリスト.
		private Dictionary<FieldCharacter, IEnumerator> m_spinCharacterDic		= new Dictionary<FieldCharacter, IEnumerator>();

		// キャラクターが死んだかのフラグ(イベント中のもの).
		private bool m_enemyDeath		= false;

		// 出現中のキャラクターのリスト(ロンダ用).
		private List<FieldCharacter> m_appearanceCharacterList		= new List<FieldCharacter>();
		// 消えたオブジェクト.
		private List<SceneObject> m_LostObjectList		= new List<SceneObject>();

		// 再生中のエフェクトのリスト.
		private List<EventEffect> m_effectList		= new List<EventEffect>();

		// 読み込み中のassetの数.
		private int m_loadingAssetCount;

		/// <summary>
		/// Handles of running effect coroutines. For rain, fog, far clip, conversation and filter,
		/// IsWait treats a non-null handle as work still in progress, so whoever starts one must
		/// reset it to null when it finishes.
		/// </summary>
		private IEnumerator m_rainCoroutine;
		private IEnumerator m_filterCoroutine;
		private IEnumerator m_talkWindowTimeDeleteCoroutine;
		private IEnumerator m_cameraFarClipCoroutine;
		private IEnumerator m_setFogCoroutine;
		private IEnumerator m_albedoCoroutine;
		private IEnumerator m_conversationCoroutine;

		// 追加済みのS.E.Packのリスト.
		private Dictionary<string,bool> m_sePackDic		= new Dictionary<string, bool>();

		// EventCharacterMotionControllerのリスト
		private List<EventCharacterMotionController>	m_charaMotionCtrlList	= new List<EventCharacterMotionController>();

		//Nodeを操作しているコントローラーのリスト
		private List<EventNodeControl>	m_nodeControllerList	= new List<EventNodeControl>();

		//モーション終了を待つオブジェクトリスト.
		private List<EventObject> m_endAnimationObjectList	= new List<EventObject>();

		//アニメーション終了を待つオブジェクトのリスト.
		private Dictionary<EventObject, WaitAnimationInfo> m_waitAnimationEnd	= new Dictionary<EventObject, WaitAnimationInfo>();

		//イベント停止時でもアップデートするオブジェクトのリスト.
		private Dictionary<EventObject, PauseFlag> m_timeStopExceptObject	= new Dictionary<EventObject, PauseFlag>();

		private List<EventObject> m_filterMaskObjectList	= new List<EventObject>();

		//イベント終了まで待つフラグ.
		private WaitFlag m_waitFlag;

		//音声パックリスト.
		private List<string> m_voicePackList	= new List<string>();

		//キャラの強制位置リセット用チェック時間
		private const float CHECKTIME_CHARACTER_FORCE_RESET_POSITION	= 5.0f;

		public const string EFFECT_WARP_START_ID	= "eff_gm_001_00";
		public const string EFFECT_WARP_ID			= "eff_gm_002_00";
		public const string EFFECT_WARP_END_ID		= "eff_gm_003_00";

		private bool m_isColorRateFade;


		/// <summary>
		/// Each property tests one bit of m_waitFlag, so several waits can be active at once.
		/// IsWait sets the whole mask to 0 once every test passes, so bits set for one wait do not
		/// carry over to the next.
		/// </summary>
		public bool isSpinCharacter		{ get { return (m_waitFlag & WaitFlag.SPIN_CHARACTER		) != 0; } }
		public bool isMoveCharacter		{ get { return (m_waitFlag & WaitFlag.MOVE_CHARACTER		) != 0; } }
		public bool isFadeCharacter		{ get { return (m_waitFlag & WaitFlag.FADE_CHARACTER		) != 0; } }
		public bool isTalkWindow		{ get { return (m_waitFlag & WaitFlag.TALK_WINDOW			) != 0; } }
		public bool isFade				{ get { return (m_waitFlag & WaitFlag.FADE					) != 0; } }
		public bool isCameraShake		{ get { return (m_waitFlag & WaitFlag.CAMERA_SHAKE			) != 0; } }
		public bool isCameraMove		{ get { return (m_waitFlag & WaitFlag.CAMERA_MOVE			) != 0; } }
		public bool isCameraSpin		{ get { return (m_waitFlag & WaitFlag.CAMERA_SPIN			) != 0; } }
		public bool isShopWindow		{ get { return (m_waitFlag & WaitFlag.SHOP_WINDOW			) != 0; } }
		public bool isSelectWindow		{ get { return (m_waitFlag & WaitFlag.SELECT_WINDOW			) != 0; } }
		public bool isNeckLookAt		{ get { return (m_waitFlag & WaitFlag.NECK_LOOKAT			) != 0; } }
		public bool isResourceLoad		{ get { return (m_waitFlag & WaitFlag.RESOURCE_LOAD			) != 0; } }			//エフェクトロードの待機するかどうかのフラグ
		public bool isInputText			{ get { return (m_waitFlag & WaitFlag.TEXT_INPUT_WINDOW		) != 0; } }
		public bool isMoveEffect		{ get { return (m_waitFlag & WaitFlag.MOVE_EFFECT			) != 0; } }
		public bool isFadeEffect		{ get { return (m_waitFlag & WaitFlag.FADE_EFFECT			) != 0; } }
		public bool isMoveNode			{ get { return (m_waitFlag & WaitFlag.MOVE_NODE				) != 0; } }
		public bool isSpinNode			{ get { return (m_waitFlag & WaitFlag.SPIN_NODE				) != 0; } }
		public bool isAnimationEnd		{ get { return (m_waitFlag & WaitFlag.ANIMATION_END			) != 0; } }
		public bool isGenerateWindow	{ get { return (m_waitFlag & WaitFlag.GENERATE_WINDOW		) != 0; } }
		public bool isDeathEnemyAction	{ get { return (m_waitFlag & WaitFlag.DEATH_ACTION_ENEMY	) != 0; } }
		public bool isSaveWindow		{ get { return (m_waitFlag & WaitFlag.SAVE_WINDOW			) != 0; } }
		public bool isGenerateReverse	{ get { return (m_waitFlag & WaitFlag.GENERATE_REVERSE		) != 0; } }
		public bool isRain				{ get { return (m_waitFlag & WaitFlag.RAIN					) != 0; } }
		public bool isCampWindow		{ get { return (m_waitFlag & WaitFlag.CAMP_WINDOW			) != 0; } }
		public bool isEndMessage		{ get { return (m_waitFlag & WaitFlag.END_MESSAGE			) != 0; } }
		public bool isCameraFar			{ get { return (m_waitFlag & WaitFlag.CAMERA_FAR			) != 0; } }
		public bool isFog				{ get { return (m_waitFlag & WaitFlag.FOG					) != 0; } }
		public bool isConversation		{ get { return (m_waitFlag & WaitFlag.CONVERSATION			) != 0; } }
		public bool isCloseUi			{ get { return (m_waitFlag & WaitFlag.CLOSE_UI				) != 0; } }
		public bool isCloseStorePage	{ get { return (m_waitFlag & WaitFlag.CLOSE_STORE_PAGE		) != 0; } }
		public bool isDungeonSelectWindow	{ get { return (m_waitFlag & WaitFlag.DUNGEON_SELECT_WINDOW	) != 0; } }

		/// <summary>
		/// Coroutine entry for using a placed artifact. It sets isRunning and
		/// EventManager.isRunningGenerate for the whole flow and clears both on the early exit and
		/// at the end. A null artifact exits before either flag is touched.
		/// </summary>
		public IEnumerator Run( FieldArtifact artifact )
		{
			if( artifact == null )
				yield break;

			isRunning	= true;
			SingletonMonoBehaviour<EventManager>.instance.isRunningGenerate = true;

			// When lost release is not allowed, it shows the static text "FLD2011" in the system
			// window, waits until the player closes it, then clears the running flags and stops.
			// No selection UI is built in that case.
			if( SingletonMonoBehaviour<GameManager>.instance.IsEnableLostRelease() == false )
			{
				ShowSystemWindow( SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData( "FLD2011" ) );
				yield return new WaitWhile( () => { return SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing; } );

				isRunning	= false;
				SingletonMonoBehaviour<EventManager>.instance.isRunningGenerate = false;
				yield break;
			}

			var masterData	= artifact.GetParameter().masterData;

			var placementData	= artifact.placementData;

			// The candidate list comes from the placement's artifact type, while the switch below
			// branches on the type of the artifact currently standing there.
			var placementArtifactType	= (ExcelDefine.ArtifactType)placementData.m_artifactType;

			var placementArtifactList	= SingletonMonoBehaviour<MasterDataManager>.instance.GetArtifactDataList( placementArtifactType );
			// A non-empty tutorial id narrows the candidates to that one artifact. An empty id
			// leaves every candidate eligible.
			var tutorialArtifactId		= SingletonMonoBehaviour<GenerateSystemManager>.instance.GetTutorialArtifactId( placementData.m_id );

			// 配置に応じてアーティファクトのリストを作成.
			List<string>					artifactIdList		= new List<string>();
			List<List<MstPresentData.Param>> artifactPresentList	= new List<List<MstPresentData.Param>>();

			// This loop keeps artifactIdList and artifactPresentList index-aligned because both
			// Adds run together, and the window's selectIndex is later used to index
			// artifactIdList. A candidate is skipped if it has no artifact data, if it does not
			// match the tutorial id, or if any of its need flags has an event value of 0 or less.
			for( var i = 0; i < placementArtifactList.Count; ++i )
			{
				var unlockData	= SingletonMonoBehaviour<MasterDataManager>.instance.GetArtifactData( placementArtifactList[i].m_id );
				if( unlockData == null )
					continue;
				if( !tutorialArtifactId.IsNullOrEmpty() &&
					tutorialArtifactId != placementArtifactList[i].m_id )
					continue;
				
				var useFlag	= Common.DelimiterToArray( unlockData.m_needFlag );
				if( useFlag.IsNullOrEmpty() == false )
				{
					// FindIndex returns the first need flag that is not yet set. For example,
					// flags A=1 and B=0 give index 1, so the candidate is dropped; -1 means all
					// flags are set.
					var index	= Array.FindIndex( useFlag, ( flag ) =>
						{
							return SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue( flag ) <= 0;
						} );
					if( index >= 0 )
						continue;
				}

				artifactIdList.Add( placementArtifactList[i].m_id );
				artifactPresentList.Add( SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData( placementArtifactList[i].m_keyPresentId ) );
			}

			// Only the lost point path sets this, and only after a regeneration actually runs. The
			// monument paths never trigger the artifact event check.
			var isEventCheck	= false;
			switch( (ExcelDefine.ArtifactType)masterData.m_artifactType )
			{
			case ExcelDefine.ArtifactType.LostPoint:
				{
					// The access is recorded and the minimap refreshed before the window opens, so
					// the visit counts even if the player cancels.
					SingletonMonoBehaviour<SaveDataManager>.instance.SetLostPointAccess( placementData.m_id );
					// UI種別を更新.
					SingletonMonoBehaviour<UiManager>.instance.uiMinimapWindow.UpdateLostPointActive();
					
					yield return SingletonMonoBehaviour<UiManager>.instance.CreateGenerateSystemWindow( artifactIdList, artifactPresentList );

					yield return new WaitWhile( () => { return SingletonMonoBehaviour<UiManager>.instance.uiGenerateSystemWindow.showing; } );

					// A negative selectIndex means nothing was chosen, so no regeneration happens
					// and the flow goes straight to cleanup.
					if( SingletonMonoBehaviour<UiManager>.instance.uiGenerateSystemWindow.selectIndex >= 0 )
					{
						// 抽選しなおす.
						var newArtifactData	= SingletonMonoBehaviour<MasterDataManager>.instance.GetArtifactData( artifactIdList[SingletonMonoBehaviour<UiManager>.instance.uiGenerateSystemWindow.selectIndex] );
						// Starting the overload with StartCoroutine and yielding on it waits for
						// the whole regeneration, including the result window, before continuing.
						yield return StartCoroutine( Run( artifact, newArtifactData, placementData ) );

						isEventCheck	= true;
					}
				}
				break;

			case ExcelDefine.ArtifactType.Monument:
				{
					FieldArtifact.RunType runType	= artifact.runType;
					switch( runType )
					{
					case FieldArtifact.RunType.Default:
						{
							// Unlike the lost point call, this passes the current artifact's id to
							// the window as well.
							yield return SingletonMonoBehaviour<UiManager>.instance.CreateGenerateSystemWindow( artifactIdList, artifactPresentList, masterData.m_id );

							yield return new WaitWhile( () => { return SingletonMonoBehaviour<UiManager>.instance.uiGenerateSystemWindow.showing; } );

							// 抽選しなおす.
							if( SingletonMonoBehaviour<UiManager>.instance.uiGenerateSystemWindow.selectIndex >= 0 )
							{
								var newArtifactData	= SingletonMonoBehaviour<MasterDataManager>.instance.GetArtifactData( artifactIdList[SingletonMonoBehaviour<UiManager>.instance.uiGenerateSystemWindow.selectIndex] );
								yield return StartCoroutine( Run( artifact, newArtifactData, placementData ) );
							}
						}
						break;
					case FieldArtifact.RunType.Unique:
						{
							// After the monument window closes, the artifact enable state and the
							// weapon and guard correction values are recalculated, because the
							// player may have changed what is attached.
							yield return SingletonMonoBehaviour<UiManager>.instance.CreateMonumentWindow( artifact );

							yield return new WaitWhile( () => { return SingletonMonoBehaviour<UiManager>.instance.uiMonumentWindow.showing; } );

							SingletonMonoBehaviour<UiManager>.instance.DeleteMonumentWindow();
							// 付け替えたことによりアーティファクトのON/OFFが変わっているので再更新.
							SingletonMonoBehaviour<GameManager>.instance.UpdateArtifactEnable();

							// 付け替えたことにより補正値が変わるかもしれないので、更新.
							SingletonMonoBehaviour<FieldPartyManager>.instance.UpdateWeaponCalcCorrectParameter();
							SingletonMonoBehaviour<FieldPartyManager>.instance.UpdateGuardCalcCorrectParameter();
						}
						break;
					case FieldArtifact.RunType.Rename:
						{
							// Starts name entry for this artifact and waits until UiManager
							// reports that text input has ended.
							SingletonMonoBehaviour<UiManager>.instance.InputArtifactName( artifact );
							yield return new WaitWhile( () => { return SingletonMonoBehaviour<UiManager>.instance.isInputText; } );
						}
						break;
					}
				}
				break;
			}

			// Cleanup runs on every path, including artifact types the switch does not handle,
			// which just fall through to here.
			SingletonMonoBehaviour<UiManager>.instance.DeleteGenerateSystemWindow();
			SingletonMonoBehaviour<UiManager>.instance.DeleteGenerateSystemBackgroundWindow();
			
			// The placement id is the criteria for the event check, and the result of the check is
			// not used.
			if( isEventCheck )
				ArtifactEventCheck( placementData.m_id );

			isRunning	= false;
			SingletonMonoBehaviour<EventManager>.instance.isRunningGenerate	= false;
		}


		// 実行.
		private IEnumerator Run( FieldArtifact oldArtifact, MstArtifactData.Param newArtifactData, MstLostPointPlacementData.Param placementData )
		{
			if( oldArtifact == null || newArtifactData == null || placementData == null )
				yield break;

			// 転生エフェクトを読み込み.
			LoadResourceEffect( FieldArtifact.EFFECT_ID_LOST_RELEASE, 1 );
			// This waits on the shared counter, so it also waits for any other loads still
			// pending, not just this effect.
			yield return new WaitWhile( () => { return m_loadingAssetCount > 0; } );

			FieldArtifact	artifact	= null;
			// アーティファクト配置.
			yield return StartCoroutine( SingletonMonoBehaviour<GenerateSystemManager>.instance.Create( newArtifactData.m_id, placementData, result =>
			{
				if( result != null )
				{
					artifact	= result;

					artifact.EnableGeneShader();

					artifact.gameObject.SetActive( false );
				}
			} ) );

			// アーティファクトの生成回数を加算.
			SingletonMonoBehaviour<GameManager>.instance.AddArtifactCreateCount();

			var oldArtifactData = oldArtifact.GetParameter().masterData;

			// The old artifact's flags are cleared here, and the new artifact's flags are set only
			// after the animation.
			SingletonMonoBehaviour<GenerateSystemManager>.instance.ClearArtifactFlag( oldArtifactData );

			// This stays null when the placement has no lost flags, and GenerateAnimationCoroutine
			// then receives null.
			List<FieldGimmick>	lostObjectList	= null;

			if( placementData.m_lostFlag.IsNullOrEmpty() == false )
			{
				var lostFlags	= Common.DelimiterToArray( placementData.m_lostFlag );
				if( lostFlags.IsNullOrEmpty() == false )
				{
					// ロストアイテムのリストを取得.
					lostObjectList	= SingletonMonoBehaviour<FieldGimmickManager>.instance.GetGimmickList<FieldGimmickLostObject>();
					// Invalid lost objects are removed first, so they never take part in the
					// reverse animation.
					lostObjectList.RemoveAll( ( lostObject ) => { return lostObject.isInvalid == true; } );
					
					for( var i = 0; i < lostFlags.Length; ++i )
					{
						// The loop runs backwards so RemoveAt does not shift objects that have not
						// been checked yet.
						for( var j = lostObjectList.Count - 1; j >= 0; --j )
						{
							var lostObjectParameter	= SingletonMonoBehaviour<MasterDataManager>.instance.GetLostObjectPlacementDataFromId( lostObjectList[j].placementId );
							// Keeps only objects whose placement data has a disable flag equal to
							// one of the lost flags, so objects matching any flag remain.
							if( lostObjectParameter == null || Array.IndexOf( lostFlags, lostObjectParameter.m_disableFlag ) < 0 )
								lostObjectList.RemoveAt( j );
						}

						// Every lost flag of the placement is recorded in save data through
						// SetGenValue, whether or not any object matched it.
						SingletonMonoBehaviour<SaveDataManager>.instance.SetGenValue( lostFlags[i] );
					}
				}
			}

			// The callback deletes the old artifact, shows the new one and plays the release
			// effect at its position, so the visible swap happens during the animation rather than
			// before it.
			yield return StartCoroutine( GenerateAnimationCoroutine( artifact, lostObjectList, null, () =>
			{
				// 前アーティファクトの削除.
				if( oldArtifact != null )
					SingletonMonoBehaviour<GenerateSystemManager>.instance.Delete( oldArtifact );

				// ハイポリ表示とエフェクト表示.
				artifact.gameObject.SetActive(true);
				PlayEffect( FieldArtifact.EFFECT_ID_LOST_RELEASE, artifact.transform.position.x, artifact.transform.position.y, artifact.transform.position.z );
			}, 0.25f ) );

			// The running-generate flag is set again here; the calling Run clears it when the
			// whole flow ends.
			SingletonMonoBehaviour<EventManager>.instance.isRunningGenerate	= true;
			// アーティファクトの起動フラグをつける.
			SingletonMonoBehaviour<GenerateSystemManager>.instance.SetArtifactFlag( newArtifactData, placementData );
			// Save data maps the placement id to the new artifact id and to its name text, so the
			// placement can be restored later.
			SingletonMonoBehaviour<SaveDataManager>.instance.SetLostPointArtifactId( placementData.m_id, newArtifactData.m_id );
			SingletonMonoBehaviour<SaveDataManager>.instance.SetArtifactName( placementData.m_id, SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName( newArtifactData.m_id, Language.Invalid )	);

			SingletonMonoBehaviour<GenerateSystemManager>.instance.SubItem( newArtifactData );

			artifact.OnPlacement();

			// The "<ARTIFACT_NAME>" placeholder in the template is replaced with the new
			// artifact's name. For example, a template of "<ARTIFACT_NAME> appeared" becomes "X
			// appeared" for an artifact named X.
			var message	= SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData( "FLD2008" );
			message		= message.Replace( "<ARTIFACT_NAME>", SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName( newArtifactData.m_id, Language.Invalid ) );

			yield return SingletonMonoBehaviour<UiManager>.instance.CreateGenerateSystemResultWindow( message );

			yield return new WaitWhile( () => { return SingletonMonoBehaviour<UiManager>.instance.uiGenerateSystemResultWindow.showing; } );

			SingletonMonoBehaviour<UiManager>.instance.DeleteGenerateSystemResultWindow();
			SingletonMonoBehaviour<UiManager>.instance.DeleteGenerateSystemBackgroundWindow();
		}

		// イベント条件チェック.
		private bool ArtifactEventCheck( string criteria, Action eventEndCallback = null )
		{
			// Null or empty criteria return false without running the event lookup. Otherwise the
			// result of EventDataCheck with the Artifact trigger is returned.
			if( criteria.IsNullOrEmpty() )
				return false;

			return EventDataCheck( criteria, ExcelDefine.EventTrigger.Artifact, eventEndCallback );
		}

		// Luaに関数を登録.
		protected void RegisterFunctions( Lua lua )
		{
			// Binds each name in m_registerFunctions to the public method of the same name on this
			// instance, found through reflection on the runtime type. Type.GetMethod(string)
			// throws AmbiguousMatchException for an overloaded name and returns null for a missing
			// or non-public one, so each listed name must match exactly one public method.
			if( lua == null )
				return;

			for( var i = 0; i < m_registerFunctions.Length; ++i )
			{
				var functionName	= m_registerFunctions[i];
				lua.RegisterFunction( functionName, this, GetType().GetMethod( functionName ) );
			}

			// LoadCLRPackage is called after the functions are registered and makes NLua's CLR
			// import facility available to scripts.
			lua.LoadCLRPackage();
		}

		// 終了しているかどうか.
		private bool IsWait()
		{
			// エフェクトのロードが終わっていない場合は待機.
			if (isResourceLoad && m_loadingAssetCount > 0)
				return true;

			// アーティファクト配置中.
			if( SingletonMonoBehaviour<PlacementManager>.instance.creatingCount > 0 )
				return true;

			// パーティ配置中.
			if( SingletonMonoBehaviour<FieldPartyManager>.instance.creatingCount > 0 )
				return true;

			if( SingletonMonoBehaviour<UiManager>.instance.isCreatingUi )
				return true;

			if( isDeathEnemyAction && m_enemyDeath == true )
				return true;

			// Characters that are paused by the Event pause and do not ignore it are skipped, so a
			// frozen character cannot hold the wait open.
			for( var i = 0; i < m_characterList.Count; ++i )
			{
				var fieldCharacter	= m_characterList[i];
				if( fieldCharacter == null )
				{
					// A destroyed character is removed and the poll reports waiting. The next poll
					// scans the shortened list from the start.
					m_characterList.Remove( fieldCharacter );
					return true;
				}

				// ポーズの時はゲームとして処理されているキャラは実行しない.
				if( SingletonMonoBehaviour<PauseManager>.instance.IsPause( PauseFlag.Event ) == true && ( fieldCharacter.ignorePauseFlag & PauseFlag.Event ) == 0 )
					continue;

				if( isSpinCharacter ) 
				{
					// A character counts as spinning if either its move controller is spinning or
					// it is still registered in m_spinCharacterDic.
					if( fieldCharacter.transMoveCtrl.spinning == true || m_spinCharacterDic.ContainsKey( fieldCharacter ) )
						return true;
				}
				if( isMoveCharacter ) 
				{
					if( fieldCharacter.transMoveCtrl.moving == true )
						return true;
				}

				if( isFadeCharacter )
				{
					if( fieldCharacter.colorController.isAnimation == true )
						return true;
				}

				if( fieldCharacter.neckController != null )
				{
					if( isNeckLookAt )
					{
						if( fieldCharacter.neckController.spinning == true )
							return true;
					}
				}
			}

			// With ANIMATION_END set, the wait continues while any registered object's animation
			// has not ended. The keys are copied first, which keeps the loop valid if the
			// dictionary changes during the calls.
			var waitAnimationEndKeys	= new List<EventObject>( m_waitAnimationEnd.Keys );
			for( var i = 0; i < waitAnimationEndKeys.Count; ++i )
			{
				var waitObject		= waitAnimationEndKeys[i];
				if( isAnimationEnd && !IsAnimationEnd( waitObject ) )
					return true;
			}

			for( var i = 0; i < m_nodeControllerList.Count; ++i )
			{
				var nodeControl		= m_nodeControllerList[i];

				if( isMoveNode && nodeControl.m_nodeController.moving == true )
					return true;
				if( isSpinNode && nodeControl.m_nodeController.spinning == true )
					return true;
			}

			//エフェクト移動待機またはフェード待機状態であれば、エフェクト終了を待つ.
			for( var i = 0; i < m_effectList.Count; ++i )
			{
				// Effects that have stopped playing are ignored, so only running effects can block
				// the move or fade waits.
				var unit		= m_effectList[i].m_effectUnit;
				if( unit.isPlaying == false )
					continue;

				if( isMoveEffect && SingletonMonoBehaviour<EffectManager>.instance.IsMoving( unit ) )
					return true;

				if( isFadeEffect && SingletonMonoBehaviour<EffectManager>.instance.IsAlphaFading( unit ) )
					return true;
			}

			// FADE_EFFECT also waits on character motion controllers that are still running a fade
			// effect.
			for ( var i = 0; i < m_charaMotionCtrlList.Count; ++i )
			{
				var eventCharaMotCtrl = m_charaMotionCtrlList[i];

				if ( isFadeEffect && eventCharaMotCtrl.IsFadeEffect() )
					return true;
			}

			for( var i = 0; i < m_LostObjectList.Count; ++i )
			{
				var sceneObject		= m_LostObjectList[i];

				if( isGenerateReverse && sceneObject.isGeneShaderAnimation )
					return true;
			}

			// The talk wait covers the talk, system and narration windows. The tutorial window is
			// checked separately below under the same flag.
			if( isTalkWindow )
			{
				if( SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.showing ||
					SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing ||
					SingletonMonoBehaviour<UiManager>.instance.uiNarrationWindow.showing )
					return true;
			}

			if( isShopWindow )
			{
				if( SingletonMonoBehaviour<GameStateManager>.instance.GetActiveState() == MainSceneState.STATE_SHOP )	
					return true;
			}

			if( isGenerateWindow && SingletonMonoBehaviour<UiManager>.instance.uiGenerateSystemWindow != null && SingletonMonoBehaviour<UiManager>.instance.uiGenerateSystemWindow.showing )
				return true;

			if( isSaveWindow && SingletonMonoBehaviour<UiManager>.instance.uiSaveLoadWindow.showing )
				return true;

			//チュートリアルウインドウ
			if (isTalkWindow)
			{
				if (SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow != null && SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow.showing)
					return true;
			}

			// CLOSE_UI waits as long as the tutorial window object exists, whether or not it is
			// showing.
			if( isCloseUi )
			{
				//チュートリアルウインドウがない。	
				if (SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow != null)
					return true;
			}

			// The talk window blocks a select wait only if input is allowed to close it. The
			// system select and item select windows block whenever they are showing.
			if( isSelectWindow )
			{
				//選択肢コマンドまたは、アイテム選択ウインドウ
				if( ( SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.showing && (SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.isDisableCloseByInput == false) ) ||
					SingletonMonoBehaviour<UiManager>.instance.uiSystemSelectWindow.showing	|| SingletonMonoBehaviour<UiManager>.instance.uiItemSelectWindow.showing )
					return true;
			}

			// 会話終了待ちフラグがある場合処理終了待ち.
			if( isEndMessage )
			{
				// With END_MESSAGE set, the wait continues while the talk window is showing a
				// message that has not reached its end.
				if( SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.showing && ! SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.isEndMessage )
					return true;
			}

			if( isCampWindow )
			{
				if( SingletonMonoBehaviour<GameStateManager>.instance.GetActiveState() == MainSceneState.STATE_CAMP )
					return true;
			}

			if( isInputText )
			{
				if( SingletonMonoBehaviour<UiManager>.instance.isInputText )
					return true;
			}

			if( isFade )
			{
				// A fade is pending while either fade mask is fading or while the filter coroutine
				// handle is still set.
				if( SingletonMonoBehaviour<UiManager>.instance.uiFadeMaskBack.fading || SingletonMonoBehaviour<UiManager>.instance.uiFadeMaskFront.fading )
					return true;

				if( m_filterCoroutine != null )
					return true;
			}

			if( isCameraShake )
			{
				if( SingletonMonoBehaviour<MainCameraManager>.instance.isShake )
					return true;
			}

			if( isCameraMove )
			{
				if( SingletonMonoBehaviour<MainCameraManager>.instance.moving )
					return true;
			}

			if( isCameraSpin )
			{
				if( SingletonMonoBehaviour<MainCameraManager>.instance.spinning )
					return true;
			}

			if( isCameraFar )
			{
				if( m_cameraFarClipCoroutine != null )
					return true;
			}

			if( isRain )
			{
				if( m_rainCoroutine != null )
					return true;
			}

			if( isFog )
			{
				if( m_setFogCoroutine != null )
					return true;
			}

			if( isConversation )
			{
				if( m_conversationCoroutine != null )
					return true;
			}

			if( isCloseStorePage )
			{
				// StoreManager.isOpen is static, so the store page is checked without an instance.
				if( StoreManager.isOpen == true )
					return true;
			}

			if( isDungeonSelectWindow )
			{
				// Both the dungeon menu state and the colosseum menu state hold a dungeon-select
				// wait open.
				if (SingletonMonoBehaviour<GameStateManager>.instance.GetActiveState() == MainSceneState.STATE_DUNGEON_MENU ||
					SingletonMonoBehaviour<GameStateManager>.instance.GetActiveState() == MainSceneState.STATE_COLOSSEUM_MENU)
					return true;
			}

			// 待機フラグをリセット.
			m_waitFlag	= 0;

			// The mask has just been reset, so a later IsWait call with no new flags set is
			// blocked only by the checks that ignore the flags.
			return false;
		}

#region lua function
		public void Log( string message )
		{
		}

		public void LogWarning( string message )
		{
		}

		public void LogError( string message )
		{
		}
#endregion

#region api
		/*
		 * アニメーションをあらかじめロードする.
		 * Arguments : オブジェクトのID, インデックス, [アニメーションの名前]
		 * Return : EventObject
		 */
		public EventObject LoadResourceAnimation( string id, int index = 0, params string[] resourceName )
		{
			var eventObject	= FindObject( id, index );
			if( eventObject == null )
				return null;

			if( resourceName.IsNullOrEmpty() )
				return null;

			// The model name comes from the prefab name through ResourcesManager. If that yields
			// nothing, the name of the object's override animator controller is used instead.
			var modelName		= SingletonMonoBehaviour<ResourcesManager>.instance.GetCharacterName( eventObject.prefabModel.name );
			if( modelName.IsNullOrEmpty() )
				modelName	= eventObject.animCtrl.overrideCtrl.name;

			var	loadableClipList	= new List<string>();
			var	battleEffectList	= new Dictionary<string, int>();
			for( var i = 0; i < resourceName.Length; ++i )
			{
				if( resourceName[i].IsNullOrEmpty() )
					continue;
				
				//モーション&エフェクトパックを取得＆ロード登録
				var isMotionData	= GetMotionData( resourceName[i], eventObject.animCtrl, ref loadableClipList, ref battleEffectList );
				if( !isMotionData && !eventObject.animCtrl.IsStaticClip( resourceName[i] ) )
					loadableClipList.SafeAdd( resourceName[i], 64 );
			}

			// Empty names that may have entered the list are removed before counting, so the
			// counter matches the loads actually started.
			loadableClipList.RemoveAll( ( clip ) => { return clip.IsNullOrEmpty(); } );

			// The counter is raised by the full total before any load starts, so a callback that
			// fires early cannot push it below the value waits compare against. For example, 2
			// clips and 1 effect add 3, and three callbacks bring it back.
			m_loadingAssetCount	+= loadableClipList.Count + battleEffectList.Count;

			for( var i = 0; i < loadableClipList.Count; ++i )
			{
				StartCoroutine( SingletonMonoBehaviour<ResourcesManager>.instance.LoadAnimationClip( modelName, loadableClipList[i], ( fileName, clip ) =>
				{
					m_loadingAssetCount--;
				}, ResourcesLoadCategory.Field ) );
			}

			var battleEffectNames	= new List<string>( battleEffectList.Keys );
			for( var i = 0; i < battleEffectNames.Count; ++i )
			{
				// Each effect is loaded with the int recorded for it in battleEffectList, and its
				// callback lowers the counter whether or not the load succeeded.
				SingletonMonoBehaviour<EffectManager>.instance.LoadAndPooling( battleEffectNames[i], battleEffectList[battleEffectNames[i]], ( filePath, result ) =>
				{
					m_loadingAssetCount--;
				}, ResourcesLoadCategory.Event );
			}

			// se packの読み込み.
			var sePackIds	= new List<string>( m_sePackDic.Keys );
			// SE packs still marked false are added as cue sheets and flipped to true, so each
			// pack is added only once no matter how many times this runs.
			for( var i = 0; i < sePackIds.Count; ++i )
			{
				if( m_sePackDic[sePackIds[i]] == false )
				{
					SingletonMonoBehaviour<SoundManager>.instance.AddSeCueSheet( sePackIds[i] );

					m_sePackDic[sePackIds[i]]	= true;
				}
			}

			return eventObject;
		}
#endregion
	}
}
