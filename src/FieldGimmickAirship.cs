/*
 * Airship gimmick ridden through the Ride button help. Initialize reuses the base setup, then
 * moves the object to the Player layer and adds a trigger sphere and a kinematic rigidbody, so it
 * reacts through colliders. Run hands control to a new airship scene state. The animation helpers
 * play the take-off, floating and landing states, GetHeightRate turns altitude into a 0 to 1
 * value, and IsEnableLanding probes the NavMesh at falling heights for a spot where the ship and
 * its shadow fit.
 */
using static Garveto.ExcelDefine;
using UnityEngine;
using UnityEngine.AI;

namespace Garveto
{
	/// <summary>
	/// 飛空挺ギミック.
	/// </summary>
	public class FieldGimmickAirship : FieldGimmick
	{
		/// <summary>
		/// Landing probes start at the MAX height and step down by 2 toward MIN.
		/// </summary>
		public static float LANDING_CHECK_Y_MAX = 6.0f;
		public static float LANDING_CHECK_Y_MIN = -1.0f;

		public bool isEnableHeightRate { get; set; }

		public bool movingToMoon { get; set; }

		public float groundHeight { get; set; }

		private Rigidbody m_rigidBody;
		public Rigidbody rigidBody
		{
			get
			{
				if (m_rigidBody == null)
				{
					// Uses an existing rigidbody when there is one and otherwise adds one; the
					// result is cached.
					if (rigidbody != null)
					{
						m_rigidBody = this.rigidbody;
					}
					else
					{
						m_rigidBody = this.gameObject.AddComponent<Rigidbody>();
					}
				}

				return m_rigidBody;
			}
		}

		//----------------------------------------------------------------------------
		/*!
		@brief　初期化
		@param　gimmickId
		*/
		public override void Initialize(string gimmickId)
		{
			base.Initialize(gimmickId);
			// Overrides the Gimmick layer that base.Initialize has just set.
			gameObject.layer = LayerMask.NameToLayer("Player");

			//コライダー作成＆設定
			var param = GetParameter();
			// The trigger sphere uses the same reaction range and Z offset that IsRange reads from
			// the master data.
			var collider = gameObject.AddComponent<SphereCollider>();
			collider.radius = param.masterData.m_reactionRange;
			collider.center = new Vector3(0, 0, param.masterData.m_reactionOffsetZ);
			collider.isTrigger = true;

			//リジッドボディ作成＆設定
			rigidBody.freezeRotation = false;
			// Kinematic with no gravity, so only code moves the body while it still takes part in
			// trigger contacts.
			rigidBody.isKinematic = true;                    //物理演算のON・OFF
			rigidBody.useGravity = false;               //重力ON・OFF
			contactType = FieldGimmick.ContactType.Collider;
		}

		//--------------------------------------------------
		/*!
		@brief　UPDATE処理
		*/
		public override void Run()
		{
			var gameSceneStateManager = GameStateManager.instance;
			// Each call adds a fresh airship scene state, created with false.
			gameSceneStateManager.Add(new MainSceneStateAirship(false));
		}
		//--------------------------------------------------
		/*!
		@brief　高度割合取得
		@brief　地上:0.0f
		@brief　月 :1.0f,　超えても　1.0f
		*/
		public float GetHeightRate()
		{
			var heightRate = 0.0f;
			if (isEnableHeightRate)
			{
				// Height above the ground is held at Epsilon or more, so the rate never drops
				// below zero. Example: ground 2 and Y 8 give 6 / (14 - 2) = 0.5, and Y 14 or
				// higher gives 1.0. With isEnableHeightRate off, the rate stays 0.
				float height = Mathf.Max(transform.position.y - groundHeight, Mathf.Epsilon);
				heightRate = Mathf.Clamp(height / (14.0f - groundHeight), 0.0f, 1.0f);
			}

			return heightRate;
		}
        //--------------------------------------------------
        /// <summary>
        /// イベント終了時.
        /// </summary>
        protected override void OnEventEnd()
        {
            // Rigidbodyの再度接触判定をしているので、念のため一度フラグを切っとく.
            SetColliderEnable(false);
            // Unlike the base hook, this one does not forward to the gimmick behaviour; it turns
            // back on the collider that the EventStart notification switched off.
            SetColliderEnable(true);
        }
        public override UiButtonHelpWindow.Type GetButtonHelpType()
		{
			return UiButtonHelpWindow.Type.Ride;
		}

		//--------------------------------------------------------------------------
		// パブリックメソッド
		//--------------------------------------------------------------------------
		/// <summary>
		/// アクションボタンテキストID取得.
		/// </summary>
		/// <returns>The action button text identifier.</returns>
		public override string GetActionButtonTextId()
		{
			return "MNU0053";
		}

		/// <summary>
		/// UIアイコン種類取得.
		/// </summary>
		/// <returns>The access icon type.</returns>
		public override UiAccessIconWindow.Type GetAccessIconType()
		{
			return UiAccessIconWindow.Type.Check;
		}

		/// <summary>
		/// アクセスの優先順位を取得する.
		/// </summary>
		/// <returns>The access priority.</returns>
		public override int GetAccessPriority()
		{
			// Replaces the default of 3 returned by the base class.
			return 2;
		}

		public void TakeOffAnimStart()
		{
			// Both known IDs play the same state, and any other ID plays nothing; the same holds
			// for the two methods below.
			if (m_gimmmickParameter.gimmickId == "ASP_0001")
			{
				this.PlayGimmickAnimation("f_floating", true);
			}
			else if (m_gimmmickParameter.gimmickId == "ASP_0002")
			{
				this.PlayGimmickAnimation("f_floating", true);
			}
		}

		public void FloatLoopAnimStart()
		{
			if (m_gimmmickParameter.gimmickId == "ASP_0001")
			{
				this.PlayGimmickAnimation("f_floatLoop", true);
			}
			else if (m_gimmmickParameter.gimmickId == "ASP_0002")
			{
				this.PlayGimmickAnimation("f_floatLoop", true);
			}
		}

		public void LandingAnimStart()
		{
			if (m_gimmmickParameter.gimmickId == "ASP_0001")
			{
				this.PlayGimmickAnimation("f_landing", true);
			}
			else if (m_gimmmickParameter.gimmickId == "ASP_0002")
			{
				this.PlayGimmickAnimation("f_landing", true);
			}
		}

		/// <summary>
		/// Returns true once a height is found where the centre and four side points hit the
		/// Walkable NavMesh and four horizontal shadow rays hit nothing. On failure, the outputs
		/// keep the base X and Z, or whatever the last partly passing probe wrote.
		/// </summary>
		public bool IsEnableLanding(Vector3 basePosition, float radius, float shortRadius, Vector3 center,
					out Vector3 landingPosition, out Vector3 rightLandingPosition)
		{
			// Probing always starts from the fixed top height, whatever Y the caller passed.
			basePosition.y = LANDING_CHECK_Y_MAX;
			bool result = false;

			landingPosition = basePosition;
			rightLandingPosition = basePosition;

			//Yをずらしていってナビゲーションメッシュと着地点の衝突判定
			int num = (int)((LANDING_CHECK_Y_MAX - LANDING_CHECK_Y_MIN) / 2) + 1;
			// num = (int)((6 - -1) / 2) + 1 = (int)3.5 + 1 = 4, so the rays start at Y 6, 4, 2 and
			// 0, each reaching 2 units down.
			int moveableMask = Common.GetNavMeshAreaMask(new string[] { "Walkable" });

			NavMeshHit hit;
			for (int i = 0; i < num; i++, basePosition.y -= 2.0f)
			{
				var startA = basePosition;
				var endA = new Vector3(startA.x, startA.y - 2.0f, startA.z);

				// A probe counts only when the hit's area mask equals the Walkable mask exactly;
				// otherwise the loop moves on to the next height.
				NavMesh.Raycast(startA, endA, out hit, ~0);
				if (hit.mask != moveableMask)
					continue;
				// The landing height comes from the centre hit before the side checks run, so it
				// is written even when a later check rejects this height.
				landingPosition.y = hit.position.y;

				//中心座標から下４方向の座標取得しどれか１つがナビゲーションメッシュと重なってなかったらNG
				var lowerCenter = basePosition + Vector3.forward * radius;
				var lowerCenterEnd = new Vector3(lowerCenter.x, lowerCenter.y - 2.0f, lowerCenter.z);
				// The four side points lie radius away in the plus and minus forward and right
				// directions, and each must also land on the Walkable mask.
				NavMesh.Raycast(lowerCenter, lowerCenterEnd, out hit, ~0);
				if (hit.mask != moveableMask)
					continue;

				var lowerRight = basePosition - Vector3.forward * radius;
				var lowerRightEnd = new Vector3(lowerRight.x, lowerRight.y - 2.0f, lowerRight.z);
				NavMesh.Raycast(lowerRight, lowerRightEnd, out hit, ~0);
				if (hit.mask != moveableMask)
					continue;

				var lowerLeft = basePosition - Vector3.right * radius;
				var lowerLeftEnd = new Vector3(lowerLeft.x, lowerLeft.y - 2.0f, lowerLeft.z);
				NavMesh.Raycast(lowerLeft, lowerLeftEnd, out hit, ~0);
				if (hit.mask != moveableMask)
					continue;

				var lowerTop = basePosition + Vector3.right * radius;
				var lowerTopEnd = new Vector3(lowerTop.x, lowerTop.y - 2.0f, lowerTop.z);
				NavMesh.Raycast(lowerTop, lowerTopEnd, out hit, ~0);
				if (hit.mask != moveableMask)
					continue;

				// X and Z come from the last side hit, the point radius along +right.
				rightLandingPosition.x = hit.position.x;
				rightLandingPosition.z = hit.position.z;

				//ナビゲーションメッシュと影部分の衝突判定
				var shadowForward = basePosition + center;
				var shadowForwardEnd = new Vector3(shadowForward.x, shadowForward.y, shadowForward.z) + Vector3.forward * shortRadius;
				// Shadow rays run horizontally by shortRadius from basePosition + center;
				// NavMesh.Raycast returns true when a ray is blocked before its end, so any
				// blocked direction rejects this height.
				if (NavMesh.Raycast(shadowForward, shadowForwardEnd, out hit, ~0))
					continue;

				var shadowBack = basePosition + center;
				var shadowBackEnd = new Vector3(shadowBack.x, shadowBack.y, shadowBack.z) - Vector3.forward * shortRadius;
				if (NavMesh.Raycast(shadowBack, shadowBackEnd, out hit, ~0))
					continue;

				var shadowLeft = basePosition + center;
				var shadowLeftEnd = new Vector3(shadowLeft.x, shadowLeft.y, shadowLeft.z) - Vector3.right * shortRadius;
				if (NavMesh.Raycast(shadowLeft, shadowLeftEnd, out hit, ~0))
					continue;

				var shadowRight = basePosition + center;
				var shadowRightEnd = new Vector3(shadowRight.x, shadowRight.y, shadowRight.z) + Vector3.right * shortRadius;
				if (NavMesh.Raycast(shadowRight, shadowRightEnd, out hit, ~0))
					continue;

				result = true;
				break;
			}

			// The second output always takes the landing height, whether or not a spot was found.
			rightLandingPosition.y = landingPosition.y;
			return result;
		}
	}
}
