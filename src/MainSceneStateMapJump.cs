/*
 * Walks the controlled character and the rest of the party onto the map-jump collider the player
 * touched. Initialize starts the automatic movement, and Run never reports completion itself.
 * Uninitialize clears the contact collider and turns off the party's nav mesh agents.
 */
namespace Garveto
{
	/// <summary>
	/// マップジャンプステート
	/// </summary>
	public class MainSceneStateMapJump : MainSceneState
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MainSceneStateMapJump()
		{

		}


		/// <summary>
		/// 初期化
		/// </summary>
		public override void Initialize()
		{
			// エレベータのコライダー取得
			EventColliderMapJump evCol = SingletonMonoBehaviour<EventManager>.instance.contactCollider as EventColliderMapJump;
			// Nothing moves when the touched collider is missing or is not an
			// EventColliderMapJump.
			if ( evCol == null )
			{
				return;
			}

			// エレベータ中央へ移動させる
			FieldCharacter chara = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
			UnityEngine.Vector3 pos = chara.transform.position;
			UnityEngine.Vector3 diff = ( evCol.transform.position - chara.transform.position );
			diff.Normalize();

			// The target is the current position, moved one capsule radius toward the collider and
			// then enterDistance along the collider's backward direction. For example, with radius
			// 0.5 and enterDistance 2, the point ends 0.5 toward the collider and 2 units along
			// its -forward.
			pos = pos + ( diff * chara.capsuleCollider.radius );
			pos = pos + ( ( -evCol.transform.forward ) * evCol.enterDistance );

			bool isRun = chara.IsPlayingAnimation( "f_runLoop" );
			float speed = 0.0f;
			if ( isRun == true )
			{
				speed = chara.runSpeed;
			}
			else
			{
				speed = chara.walkSpeed;
			}
			chara.navMeshCtrl.StartAutoMove( ref pos, speed, true );
			chara.PlayAnimation( ( ( isRun == false ) ? "f_walkLoop" : "f_runLoop" ), true, 0.1f, 1.0f, 0.0f );

			// パーティキャラクターをエレベータ中央へ移動させる
			System.Collections.Generic.List<FieldCharacter> charaList = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList;
			// Followers share the leader's target and copy whether the leader was running, but
			// each one moves at its own run or walk speed.
			for ( System.Int32 i = 0; i < charaList.Count; ++i )
			{
				FieldCharacter charaTemp = charaList[i];
				if ( charaTemp == chara )
				{
					continue;
				}

				speed = 0.0f;
				if ( isRun == true )
				{
					speed = charaTemp.runSpeed;
				}
				else
				{
					speed = charaTemp.walkSpeed;
				}
				charaTemp.navMeshCtrl.StartAutoMove( ref pos, speed, true );
				charaTemp.PlayAnimation( ( ( isRun == false ) ? "f_walkLoop" : "f_runLoop" ), true, 0.1f, 1.0f, 0.0f );
			}
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override bool Run()
		{
			return false;
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override BaseState Uninitialize()
		{
			SingletonMonoBehaviour<EventManager>.instance.contactCollider = null;
			SingletonMonoBehaviour<FieldPartyManager>.instance.SetNavMeshAgentEnable( false );

			return null;
		}

		/// <summary>
		/// ステート取得
		/// </summary>
		public override System.Int32 GetState()
		{
			return 6;
		}
	}
}
