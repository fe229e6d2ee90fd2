/*
 * Map-transition collider that stops the player first. Entering registers it as
 * EventManager.contactCollider and pushes a MainSceneStateEvent instead of changing the scene. The
 * scene change happens only when Run is called. IsInvalid is not overridden, so nothing happens
 * before FadeIn or EventEnd clears the flag.
 */
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// マップ遷移号かの処理用のEventColliderの停止.
	/// </summary>
	public class EventColliderMapJumpStop : EventCollider
	{
		/// シーン名.
		[SerializeField]
		protected string m_sceneName;

		/// 遷移先ID.
		[SerializeField]
		protected string m_destinationId;

		protected ExcelDefine.MapJumpExitType m_mapJumpExitType;

		public string sceneName
		{
			get
			{
				return m_sceneName;
			}
		}

		//--------------------------------------------------------------------------------
		// メンバ
		//--------------------------------------------------------------------------------

		/// 初期化.
		public void Initialize(string placementId, string sceneName, string destinationId, ExcelDefine.MapJumpExitType mapJumpExitType)
		{
			m_placementId = placementId;
			m_sceneName = sceneName;
			m_destinationId = destinationId;
			m_mapJumpExitType = mapJumpExitType;
		}

		protected override void OnEnter()
		{
			if (m_sceneName.IsNullOrEmpty())
			{
				return;
			}

			SingletonMonoBehaviour<EventManager>.instance.contactCollider = this;
			// An empty scene name returns above, so no event state is pushed for it.
			SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateEvent(true));
		}

		public override void Run()
		{
			// Uses the values given to Initialize or set in the inspector.
			SingletonMonoBehaviour<GameManager>.instance.ChangeScene(m_sceneName, m_destinationId, m_mapJumpExitType);
		}
	}
}
