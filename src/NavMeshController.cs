/*
 * Wraps a NavMeshAgent and a NavMeshObstacle on the same GameObject and switches between them, so
 * that enabling one turns the other off. The private getters create each component on first use,
 * while most public properties read the fields directly and fall back to defaults until then, so
 * InitializeAgent or InitializeObstacle should run first. When the obstacle is carving, enabling
 * the agent is deferred through a reserve flag that Update completes over later frames. The
 * movement helpers only act while the agent is enabled and its object is active in the hierarchy.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Garveto
{
    /// <summary>
    /// NavMeshController.
    /// </summary>
    public class NavMeshController : BaseMonoBehaviour
    {
        /// <summary>
        /// ナビメッシュ
        /// </summary>
        private NavMeshAgent m_navMeshAgent = null;

        /// <summary>
        /// ナビメッシュ障害物
        /// </summary>
        private NavMeshObstacle m_navMeshObstacle = null;

        /// <summary>
        /// 有効化予約
        /// </summary>
        private bool m_enableAgentReserve = false;

        /// <summary>
        /// オリジナルのナビメッシュ障害物『刻み彫り』
        /// </summary>
        private bool m_originalCarving = false;

        /// <summary>
        /// 強制的に有効化フラグ.
        /// </summary>
        private bool m_enableAgentForce = true;

        /// <summary>
        /// ナビメッシュ
        /// </summary>
        private NavMeshAgent navMeshAgent
        {
            get
            {
                if (m_navMeshAgent == null)
                {
                    // An agent already on the object is reused; one is added only if none exists.
                    m_navMeshAgent = GetComponent<NavMeshAgent>();
                    if (m_navMeshAgent == null)
                    {
                        m_navMeshAgent = gameObject.AddComponent<NavMeshAgent>();
                    }
                }
                return m_navMeshAgent;
            }
        }

        /// <summary>
        /// ナビメッシュ障害物
        /// </summary>
        private NavMeshObstacle navMeshObstacle
        {
            get
            {
                if (m_navMeshObstacle == null)
                {
                    m_navMeshObstacle = GetComponent<NavMeshObstacle>();
                    if (m_navMeshObstacle == null)
                    {
                        m_navMeshObstacle = gameObject.AddComponent<NavMeshObstacle>();
                    }
                    // The carving value found on first access is remembered so that
                    // SetObstacleEnable can restore it after Update has switched carving off.
                    m_originalCarving = m_navMeshObstacle.carving;
                }
                return m_navMeshObstacle;
            }
        }

        /// <summary>
        /// 移動しているかどうかを取得する
        /// </summary>
        public bool moving
        {
            get
            {
                // A disabled agent never counts as moving.
                if (navMeshAgent.enabled == false)
                {
                    return false;
                }

                // Near the end of a resolved path, the agent counts as moving only while it still
                // has a path and a non-zero velocity. Example: remainingDistance 0 with
                // stoppingDistance 0, hasPath true and zero velocity returns false, while the same
                // position with the path still pending returns true.
                if (navMeshAgent.pathPending == false && navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance)
                {
                    if (navMeshAgent.hasPath == false || navMeshAgent.velocity.sqrMagnitude.SafeEquals(0f))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// AgentのbaseOffset.
        /// </summary>
        /// <value>The base offset.</value>
        public float baseOffset
        {
            get
            {
                // Like the other field-based properties, this never creates the agent; before
                // InitializeAgent it reads 0 and writes are ignored.
                if (m_navMeshAgent == null)
                {
                    return 0f;
                }
                return m_navMeshAgent.baseOffset;
            }
            set
            {
                if (m_navMeshAgent == null)
                {
                    return;
                }
                m_navMeshAgent.baseOffset = value;
            }
        }

        /// <summary>
        /// trueにすると障害物はAgentに衝突判定あるように地面を掘ったように見えます
        /// </summary>
        /// <value><c>true</c> if carving; otherwise, <c>false</c>.</value>
        public bool carving
        {
            get
            {
                if (m_navMeshObstacle == null)
                {
                    return false;
                }
                return m_navMeshObstacle.carving;
            }
            set
            {
                if (m_navMeshObstacle == null)
                {
                    return;
                }
                // Storing the value in m_originalCarving as well makes it the value
                // SetObstacleEnable restores; the setter does nothing until the obstacle has been
                // created.
                m_originalCarving = value;
                m_navMeshObstacle.carving = value;
            }
        }

        /// <summary>
        /// trueにすると、障害物が移動してからでないと障害物の挙動が適用されません
        /// </summary>
        /// <value><c>true</c> if carve only stationary; otherwise, <c>false</c>.</value>
        public bool carveOnlyStationary
        {
            get
            {
                if (m_navMeshObstacle == null)
                {
                    return false;
                }
                return m_navMeshObstacle.carveOnlyStationary;
            }
            set
            {
                if (m_navMeshObstacle == null)
                {
                    return;
                }
                m_navMeshObstacle.carveOnlyStationary = value;
            }
        }

        /// <summary>
        /// AgentのmaxSpeed.
        /// </summary>
        public float maxSpeed
        {
            get
            {
                if (m_navMeshAgent == null)
                {
                    return 0f;
                }
                // Reflects the last speed set, including a speed applied by StartAutoMove.
                return m_navMeshAgent.speed;
            }
        }

        /// <summary>
        /// Agentのavoidancepriority.
        /// </summary>
        /// <value>The priority.</value>
        public int priority
        {
            get
            {
                if (m_navMeshAgent == null)
                {
                    return 0;
                }
                return m_navMeshAgent.avoidancePriority;
            }
            set
            {
                if (m_navMeshAgent == null)
                {
                    return;
                }
                m_navMeshAgent.avoidancePriority = value;
            }
        }

        /// <summary>
        /// Agentのエリアマスク.
        /// </summary>
        /// <value>The mask.</value>
        public int areaMask
        {
            get
            {
                if (m_navMeshAgent == null)
                {
                    return 0;
                }
                return m_navMeshAgent.areaMask;
            }
            set
            {
                if (m_navMeshAgent == null)
                {
                    return;
                }
                m_navMeshAgent.areaMask = value;
            }
        }

        /// <summary>
        /// Agentの障害物回避品質.
        /// </summary>
        /// <value>The type of the quality.</value>
        public ObstacleAvoidanceType obstacleAvoidanceType
        {
            get
            {
                if (m_navMeshAgent == null)
                {
                    return ObstacleAvoidanceType.MedQualityObstacleAvoidance;
                }
                return m_navMeshAgent.obstacleAvoidanceType;
            }
            set
            {
                if (m_navMeshAgent == null)
                {
                    return;
                }
                m_navMeshAgent.obstacleAvoidanceType = value;
            }
        }

        /// <summary>
        /// Agentのvelocity.
        /// </summary>
        /// <value>The velocity.</value>
        public Vector3 velocity
        {
            get
            {
                if (m_navMeshAgent == null)
                {
                    return Common.VECTOR3_ZERO;
                }
                return m_navMeshAgent.velocity;
            }

            set
            {
                if (m_navMeshAgent == null)
                {
                    return;
                }
                m_navMeshAgent.velocity = value;
            }
        }

        /// <summary>
        /// オフメッシュ状況リンクに貼り付いているならtrue.
        /// </summary>
        public bool isOffMeshLink
        {
            get
            {
                if (m_navMeshAgent == null)
                {
                    return false;
                }
                return m_navMeshAgent.isOnOffMeshLink;
            }
        }

        /// <summary>
        /// オフメッシュ状況リンク情報
        /// </summary>
        public OffMeshLinkData currentOffmeshLinkData
        {
            get
            {
                if (m_navMeshAgent == null)
                {
                    return default(OffMeshLinkData);
                }
                return m_navMeshAgent.currentOffMeshLinkData;
            }
        }

        /// <summary>
        /// スクリプト制御するか.
        /// 常にtrueである必要がある.
        /// </summary>
        public bool autoTraverseOffMeshLink
        {
            get
            {
                if (m_navMeshAgent == null)
                {
                    return false;
                }
                return m_navMeshAgent.autoTraverseOffMeshLink;
            }

            set
            {
                if (m_navMeshAgent == null)
                {
                    return;
                }
                m_navMeshAgent.autoTraverseOffMeshLink = value;
            }
        }

        /// <summary>
        /// ナビメッシュの高さ.
        /// </summary>
        public float navMeshAgentHeight
        {
            get
            {
                if (m_navMeshAgent == null)
                {
                    return 0f;
                }
                return m_navMeshAgent.height;
            }
        }

        /// <summary>
        /// 更新.
        /// </summary>
        private void Update()
        {
            if (m_enableAgentReserve == true)
            {
                // A reserved enable first switches carving off directly on the component, leaving
                // m_originalCarving untouched, and only enables the agent on a later frame, so the
                // agent is never enabled in the same frame as the carving change.
                if (m_navMeshObstacle.carving == true)
                {
                    m_navMeshObstacle.carving = false;
                }
                else
                {
                    // Carving is off by now, so SetAgentEnable turns the obstacle off and enables
                    // the agent instead of reserving again.
                    SetAgentEnable(true);
                    m_enableAgentReserve = false;
                }
            }
        }

        /// <summary>
        /// エージェントの初期化を行う
        /// </summary>
        /// <param name="radius">半径</param>
        /// <param name="height">高さ</param>
        /// <param name="areaMask">通行エリア</param>
        /// <param name="priority">優先度</param>
        /// <param name="quarity">回避アルゴリズム</param>
        public void InitializeAgent(float radius, float height, int areaMask, int priority = 50, ObstacleAvoidanceType quarity = ObstacleAvoidanceType.MedQualityObstacleAvoidance)
        {
            // Going through navMeshAgent creates the agent if it is missing, which is what makes
            // the field-based properties take effect.
            SetAgentSize(radius, height);
            navMeshAgent.baseOffset = 0;
            navMeshAgent.speed = 6f;
            navMeshAgent.angularSpeed = 540f;
            // Very high acceleration with autoBraking makes the agent reach its speed almost at
            // once and slow on arrival; a stopping distance of 0 sends it all the way to the
            // destination.
            navMeshAgent.acceleration = 1000f;
            navMeshAgent.stoppingDistance = 0f;
            navMeshAgent.autoBraking = true;
            navMeshAgent.obstacleAvoidanceType = quarity;
            navMeshAgent.avoidancePriority = priority;
            // Off-mesh links are not crossed automatically; isOffMeshLink and
            // currentOffmeshLinkData expose the link the agent is on.
            navMeshAgent.autoTraverseOffMeshLink = false;
            navMeshAgent.autoRepath = true;
            navMeshAgent.areaMask = areaMask;
        }

        /// <summary>
        /// エージェントのサイズを設定する.
        /// </summary>
        /// <param name="radius">半径</param>
        /// <param name="height">高さ</param>
        public void SetAgentSize(float radius, float height)
        {
            // Creates the agent if it is missing, so this works even before InitializeAgent.
            navMeshAgent.radius = radius;
            navMeshAgent.height = height;
        }

        /// <summary>
        /// 位置を加算する(直感的な移動、自動移動もこれ使います)
        /// </summary>
        public void AddPosition(ref Vector3 moveOffset)
        {
            if (IsAgentEnable() == false)
            {
                return;
            }
            // Move shifts the agent by the offset while keeping it on the NavMesh, without any
            // path finding.
            navMeshAgent.Move(moveOffset);
        }

        /// <summary>
        /// 自動移動を開始する
        /// </summary>
        /// <param name="targetPosition">移動先の座標</param>
        /// <param name="maxSpeed">移動スピード</param>
        /// <param name="updateRotation">進行方向を向くか</param>
        public void StartAutoMove(ref Vector3 targetPosition, float maxSpeed = -1f, bool updateRotation = true)
        {
            if (IsAgentEnable() == false)
            {
                return;
            }
            // The default of -1, or any value of 0 or less, keeps the current speed; a positive
            // value replaces it for later moves as well.
            if (0f < maxSpeed)
            {
                navMeshAgent.speed = maxSpeed;
            }
            navMeshAgent.updateRotation = updateRotation;
            navMeshAgent.SetDestination(targetPosition);
        }

        /// <summary>
        /// 停止する
        /// </summary>
        public void StopAutoMove()
        {
            if (IsAgentEnable() == false)
            {
                return;
            }
            // Resetting the path and zeroing the velocity makes the agent halt at once rather than
            // slide to a stop.
            navMeshAgent.Stop();
            navMeshAgent.ResetPath();
            navMeshAgent.velocity = Common.VECTOR3_ZERO;
        }

        /// <summary>
        /// 停止する事になる終点との距離を設定する
        /// 0だと相手に完全に重なるまで移動する
        /// </summary>
        /// <param name="distance">距離</param>
        public void SetStoppingDistance(float distance)
        {
            // Unlike the movement calls, this creates the agent if needed and also works while it
            // is disabled.
            navMeshAgent.stoppingDistance = distance;
        }

        /// <summary>
        /// 座標を設定(スクリプトから座標を合わせるとか)
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        public void SetPosition(float x, float y, float z)
        {
            if (IsAgentEnable() == false)
            {
                return;
            }
            // Warp places the agent directly at the point and moves the transform with it, instead
            // of walking there.
            navMeshAgent.Warp(new Vector3(x, y, z));
        }

        /// <summary>
        /// レイキャスト
        /// </summary>
        public bool RayCast(Vector3 targetPosition, out NavMeshHit hit)
        {
            if (IsAgentEnable() == true)
            {
                // With the agent enabled, the ray starts at the agent's position and uses its area
                // mask; otherwise it starts at the transform and tests all areas.
                return navMeshAgent.Raycast(targetPosition, out hit);
            }
            else
            {
                return NavMesh.Raycast(transform.position, targetPosition, out hit, NavMesh.AllAreas);
            }
        }

        /// <summary>
        /// マルチスレッド非同期処理にも対応しているらしいスケジューリング機能、今回は同期でしかつかわない
        /// </summary>
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            if (IsAgentEnable() == false)
            {
                return false;
            }
            // Returns false and leaves path untouched when the agent is disabled or inactive.
            return navMeshAgent.CalculatePath(targetPosition, path);
        }

        /// <summary>
        /// NavMeshAgentのenableを制御する, 障害物を有効化する場合はSetObstacleEnableと合わせて使用すること
        /// </summary>
        /// <param name="enable">If set to <c>true</c> enable.</param>
        public void SetAgentEnable(bool enable)
        {
            // 強制的に有効化せて無い場合は無効にする.
            if (m_enableAgentForce == false)
            {
                // While forcing is off, every request is turned into a disable.
                enable = false;
            }

            // 中身が無ければ無視する
            if (m_navMeshAgent == null)
            {
                // The agent is never created here, so before InitializeAgent this call does
                // nothing.
                return;
            }

            // 障害物が有効ならAgentを有効化することは出来ない
            if (enable && IsObstacleEnable() == true)
            {
                if (carving == true)
                {
                    // A carving obstacle is left enabled and the request is parked for Update,
                    // which turns carving off first and then calls back here.
                    m_enableAgentReserve = true;
                    return;
                }
                // エージェントを有効化するので障害物を無効化する
                SetObstacleEnable(false);
            }

            // Agent有効化
            m_navMeshAgent.enabled = enable;
            // Any direct call settles the request, so a pending reserve is cancelled even when
            // this call disables the agent.
            m_enableAgentReserve = false;
        }

        /// <summary>
        /// エージェントの強制有効化
        /// </summary>
        /// <param name="enable">If set to <c>true</c> enable.</param>
        public void SetAgentEnableForce(bool enable)
        {
            m_enableAgentForce = enable;
            // Reapplies the current state under the new rule. Example: with the agent enabled,
            // passing false disables it; passing true afterwards does not turn it back on, because
            // the agent now reads as disabled.
            SetAgentEnable(IsAgentEnable());
        }

        /// <summary>
        /// NavMeshAgentの有効状態を返す
        /// </summary>
        /// <returns><c>true</c>, if agent enabled was ised, <c>false</c> otherwise.</returns>
        public bool IsAgentEnable()
        {
            // An enabled agent on an inactive GameObject counts as disabled, which also blocks the
            // movement helpers.
            if (m_navMeshAgent == null || m_navMeshAgent.gameObject.activeInHierarchy == false)
            {
                return false;
            }
            return m_navMeshAgent.enabled;
        }

        /// <summary>
        /// 経過距離を返す
        /// </summary>
        public float GetPassDistance()
        {
            // Returns the agent's remainingDistance, the distance still left along its current
            // path.
            return navMeshAgent.remainingDistance;
        }

        /// <summary>
        /// パスの状態を返す
        /// </summary>
        public NavMeshPathStatus GetPathStatus()
        {
            return navMeshAgent.pathStatus;
        }

        /// <summary>
        /// Pathを返す
        /// </summary>
        public NavMeshPath GetPath()
        {
            return navMeshAgent.path;
        }

        /// <summary>
        /// Pathを上書き. MeshのCalculatePathで計算したPathをAgentに適用するのに使う
        /// </summary>
        /// <param name="path">Path.</param>
        public void SetPath(NavMeshPath path)
        {
            // Assigning a path computed with CalculatePath lets a route be checked before the
            // agent follows it.
            navMeshAgent.path = path;
        }

        /// <summary>
        /// エージェントの半径を取る
        /// </summary>
        /// <returns>The navmesh agent radius.</returns>
        public float GetAgentRadius()
        {
            return navMeshAgent.radius;
        }

        /// <summary>
        /// Offmeshのデータを取得する
        /// </summary>
        /// <returns>The off mesh link data.</returns>
        public OffMeshLinkData GetOffMeshLinkData()
        {
            // nextOffMeshLinkData describes the link ahead on the path, whereas
            // currentOffmeshLinkData describes the link being crossed.
            return navMeshAgent.nextOffMeshLinkData;
        }

        /// <summary>
        /// 障害物の初期化を行う
        /// </summary>
        public void InitializeObstacle()
        {
            // Assigning the getter's result creates the obstacle if it is missing and records its
            // carving as the value to restore.
            m_navMeshObstacle = navMeshObstacle;
        }

        /// <summary>
        /// ボックス障害物を登録する.
        /// </summary>
        /// <param name="center">Center.</param>
        /// <param name="size">Size.</param>
        /// <param name="carving">If set to <c>true</c> carving.</param>
        public void InitializeObstacle(Vector3 center, Vector3 size, bool carving = true)
        {
            navMeshObstacle.shape = NavMeshObstacleShape.Box;
            navMeshObstacle.center = center;
            navMeshObstacle.size = size;
            // The property setter applies carving and also stores it as the value
            // SetObstacleEnable restores; the getter calls above have already created the
            // obstacle, so the setter is not skipped.
            this.carving = carving;
        }

        /// <summary>
        /// Sets up a capsule-shaped obstacle with the given centre, radius and height; carving is
        /// applied and stored the same way as for the box shape.
        /// </summary>
        public void InitializeObstacle(Vector3 center, float radius, float height, bool carving = true)
        {
            navMeshObstacle.shape = NavMeshObstacleShape.Capsule;
            navMeshObstacle.center = center;
            navMeshObstacle.radius = radius;
            navMeshObstacle.height = height;
            this.carving = carving;
        }

        /// <summary>
        /// 障害物のサイズを設定
        /// </summary>
        /// <param name="size">Size.</param>
        public void SetObstacleSize(Vector3 size)
        {
            // Creates the obstacle if it is missing, so this also works before InitializeObstacle.
            navMeshObstacle.size = size;
        }

        /// <summary>
        /// 障害物のサイズを設定
        /// </summary>
        /// <param name="radius">半径</param>
        /// <param name="height">高さ</param>
        public void SetObstacleSize(float radius, float height)
        {
            navMeshObstacle.radius = radius;
            navMeshObstacle.height = height;
        }

        /// <summary>
        /// 障害物の有効化, 重複制御防止のためにナビメッシュエージェントが有効なら強制的に無効にする
        /// NavMeshAgentと合わせて使う場合はSetAgentEnableと合わせて使用すること
        /// </summary>
        /// <param name="enable">If set to <c>true</c> enable.</param>
        public void SetObstacleEnable(bool enable)
        {
            if (m_navMeshObstacle == null)
            {
                return;
            }

            if (enable == true)
            {
                // The agent is turned off first so the two never run together, and carving is
                // restored from m_originalCarving because Update may have switched it off on the
                // component.
                SetAgentEnable(false);
                // 時間を掛けて端から戻ってくる処理をするためにcarvingを制御
                carving = m_originalCarving;
            }
            m_navMeshObstacle.enabled = enable;
            // Enabling or disabling the obstacle cancels any agent enable still waiting in Update.
            m_enableAgentReserve = false;
        }

        /// <summary>
        /// 障害物の有効状態を返す.
        /// </summary>
        /// <returns><c>true</c>, if obstacle enable was ised, <c>false</c> otherwise.</returns>
        public bool IsObstacleEnable()
        {
            if (m_navMeshObstacle == null)
            {
                return false;
            }
            // Before an obstacle exists this reads false.
            return m_navMeshObstacle.enabled;
        }

        /// <summary>
        /// Sets the disable.
        /// </summary>
        public void SetDisable()
        {
            // Turns both off, agent first; neither call creates a missing component.
            SetAgentEnable(false);
            SetObstacleEnable(false);
        }
    }
}
