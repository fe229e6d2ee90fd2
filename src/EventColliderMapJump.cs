/*
 * Walk-in map transition: entering the collider changes the scene at once, with no button press.
 * Before changing the scene it registers itself as EventManager.contactCollider. enterDistance is
 * only stored and exposed here.
 */
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// マップ遷移号かの処理用のEventCollider.
    /// </summary>
    public class EventColliderMapJump : EventCollider
    {
        /// デフォルトの入口距離.(CSV未設定時に使用)
        private const float ENTER_DISTANCE_DEFAULT = 3.0f;

        /// シーン名.
        [SerializeField]
        protected string m_sceneName;

        /// 遷移先ID.
        [SerializeField]
        protected string m_destinationId;

        /// 入り口距離.
        [SerializeField]
        protected float m_enterDistance;

        protected ExcelDefine.MapJumpExitType m_mapJumpExitType;

		public string sceneName
		{
			get
			{
				return m_sceneName;
			}
		}

		public float enterDistance
		{
			get
			{
				return m_enterDistance;
			}
		}


		//--------------------------------------------------------------------------------
		// メンバ
		//--------------------------------------------------------------------------------

		/// 初期化.
		public void Initialize(string placementId, string sceneName, string destinationId, float enterDistance, ExcelDefine.MapJumpExitType mapjumpExitType)
		{
			m_placementId = placementId;
			m_sceneName = sceneName;
			m_destinationId = destinationId;
			// Non-positive values fall back to the default. For example, 0 or -1 becomes 3.0,
			// while 2.5 stays 2.5.
			m_enterDistance = enterDistance <= 0.0f ? ENTER_DISTANCE_DEFAULT : enterDistance;
            m_mapJumpExitType = mapjumpExitType;
        }

		/// <summary>
		/// IsInvalid is not overridden here, so until FadeIn or EventEnd clears m_isInvalid, entering this
		/// collider does nothing.
		/// </summary>
		protected override void OnEnter()
        {
            // With no scene name, nothing happens and contactCollider is left unchanged.
            if (m_sceneName.IsNullOrEmpty())
            {
                return;
            }

            // It is set before ChangeScene so that EventManager can see which collider started the
            // transition.
            SingletonMonoBehaviour<EventManager>.instance.contactCollider = this;
            SingletonMonoBehaviour<GameManager>.instance.ChangeScene(m_sceneName, m_destinationId, m_mapJumpExitType);
        }
    }
}
