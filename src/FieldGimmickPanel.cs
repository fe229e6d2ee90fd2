/*
 * Runs the panel puzzle gimmicks, whose behaviour depends on the record's panel type. Switch
 * panels toggle validity, Light panels toggle their GameObject and isLighting, and FloorStart and
 * FloorGoal panels start lit. Initialize must run first, because SetOn, SetOff and IsAutoStartup
 * read the stored placement data. IsAutoStartup checks the controlled character's position. A
 * Floor panel that is stepped on toggles itself and one entry of its group's m_lightList, taken
 * from FieldGimmickManager. A FloorStart panel moves the camera to the group target while the
 * character stays inside its collision area.
 */
using System.Linq;
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// FieldGimmickクラス（パネル）.
    /// </summary>
    public class FieldGimmickPanel : FieldGimmick
    {
#region 定数
        /// <summary>カメラの角度.</summary>
        private const float CAMERA_ANGLE = 65.0f;
        /// <summary>カメラの距離.</summary>
        private const float CAMERA_TRACE_DISTANCE = 38.0f;
        /// <summary>カメラの切り替え時間.</summary>
        private const float CAMERA_SWITCH_TIME = 0.75f;
        /// <summary>専用オブジェクトの管理失敗した時のモーション名.</summary>
        public const string MOTION_NAME_MACHINERY_FAIL = "f_fail";

#endregion
        #region メンバ変数

        /// <summary>
        /// 配置データ.
        /// </summary>
        private MstPanelPlacementData.Param m_placementData;

        /// <summary>床.</summary>
        private Floor m_floor;

        /// <summary>カメラターゲット.</summary>
        private GameObject m_cameraTarget;
        #endregion

        #region プロパティ

        /// <summary>
        /// 配置データ.
        /// </summary>
        public MstPanelPlacementData.Param placementData
        {
            get
            {
                return m_placementData;
            }
        }

        /// <summary>点灯中.</summary>
        public bool isLighting
        {
            // Set only by SetOn and SetOff. Floor panels count it across their group's m_lightList
            // to choose which entry to toggle.
            get;
            private set;
        }

        /// <summary>
        /// ヒットフラグ.
        /// </summary>
        private bool isHit
        {
            // The hit state lives in the Floor object, which only Floor and FloorStart panels
            // create. For other types, reads return false and writes are dropped.
            get
            {
                // 床パネルのみ対応.
                return (m_floor != null ? m_floor.m_isHit : false);
            }
            set
            {
                if (m_floor == null) { return; }

                // 床パネルのみ対応.
                m_floor.m_isHit = value;
            }
        }
        #endregion

        #region 床クラス定義

        /// <summary>
		/// 床クラス.
		/// </summary>
		class Floor
		{
            /// <summary>
			/// ヒットフラグ.
			/// </summary>
            public bool m_isHit = false;
        }
        #endregion

        /// <summary>
        /// 初期化.
        /// </summary>
        public void Initialize(MstPanelPlacementData.Param placementData)
        {
            // A null record initializes nothing. Otherwise, after the base Initialize(gimmickId),
            // the placement ID and record are stored before the type switch, because SetOn reads
            // placementData.
            if (placementData == null)
            {
                return;
            }

            // ギミック情報取得.
            Initialize(placementData.m_gimmickId);

            // 配置ID.
            m_placementId = placementData.m_id;

            // 配置データ.
            m_placementData = placementData;

            // パネルの種類.
            ExcelDefine.PanelType panelType = (ExcelDefine.PanelType)placementData.m_panelType;
            switch (panelType)
            {
                // Switch panels use range-based activation instead of the default contact type.
                case ExcelDefine.PanelType.Switch:
                    // 範囲によるアクティブ計算.
                    m_contactType = FieldGimmick.ContactType.Range;
                    break;
                // Light panels start invalid and change only through SetOn and SetOff.
                case ExcelDefine.PanelType.Light:
                    // 無効化.
                    isInvalid = true;
                    break;
                case ExcelDefine.PanelType.Floor:
                    // 床クラス生成.
                    m_floor = new Floor();
                    break;
                // FloorStart is turned on silently, which shows it and sets isLighting without
                // touching save data. isInvalid then becomes true exactly when save data already
                // records this panel as on.
                case ExcelDefine.PanelType.FloorStart:
                    // 床クラス生成.
                    m_floor = new Floor();
                    // オンにする.
                    this.SetOn(animation: false);
                    // 床がオン済みになっている場合は、有効にする
                    isInvalid = SingletonMonoBehaviour<SaveDataManager>.instance.IsPanelOn(placementData.m_id);
                    break;
                // FloorGoal is turned on silently, which also records it as on in save data, and
                // it is always invalid. It gets no Floor object, so isHit stays false for it.
                case ExcelDefine.PanelType.FloorGoal:
                    // オンにする.
                    this.SetOn(animation: false);
                    // 無効化.
                    isInvalid = true;
                    break;
            }
        }

        /// <summary>
        /// ギミックが自動的に実行される事があるかどうか.
        /// </summary>
        /// <returns></returns>
        public override bool IsAutoStartup()
        {
            // ギミックパラメータ取得済み.
            if (m_gimmmickParameter != null)
            {
                // キャラクター.
                FieldCharacter fieldCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
                // キャラクター取得済み.
                if(fieldCharacter == null)
                {
                    // This is reached only when gimmick parameters are loaded. Without a
                    // controlled character nothing is checked and the result is false.
                    return false;
                }

                // ギミック処理中フラグ.
                bool isPanelWrong = false;

                // パネルの種類.
                ExcelDefine.PanelType panelType = (ExcelDefine.PanelType)placementData.m_panelType;
                // The return value is isPanelWrong, which only the Floor case can set; FloorStart
                // and every other type return false here.
                switch (panelType)
                {
                    case ExcelDefine.PanelType.Floor:
                        {
                            // ギミックマスタデータ（オブジェクトのスケール確認用）.
                            MstGimmickData.Param gimmickData = m_gimmmickParameter.masterData;

                            // パネルの範囲.
                            Rect panelRect = new Rect(
                                    this.transform.position.x - gimmickData.m_collisionScaleX * 0.5f,
                                    this.transform.position.z - gimmickData.m_collisionScaleZ * 0.5f,
                                    gimmickData.m_collisionScaleX,
                                    gimmickData.m_collisionScaleZ);

                            // 範囲確認.
                            if (panelRect.Contains(new Vector2(fieldCharacter.transform.position.x, fieldCharacter.transform.position.z)) == false)
                            {
                                // The hit area is an XZ rectangle centred on the panel, sized by
                                // the master data collision scale. For example, a panel at x=10,
                                // z=4 with scale 2 by 6 spans x 9..11 and z 1..7. Leaving the area
                                // clears isHit so the next entry counts again.
                                isHit = false;
                                // 処理終了
                                break;
                            }

                            // 当たり判定済みか確認.
                            if (isHit == true)
                            {
                                // 処理終了
                                break;
                            }
                            // Already hit means the character is still standing on the panel, so
                            // the toggle fires once per entry. isHit is set before the group
                            // lookup, so a missing group still uses up the entry.
                            isHit = true;

                            // パズルグループ取得.
                            FieldGimmickManager.PanelGroup panelGroup = SingletonMonoBehaviour<FieldGimmickManager>.instance.GetPanelGroup(placementData.m_groupId);
                            // パズルグループ取得済み.
                            if (panelGroup == null)
                            {
                                // 処理終了
                                break;
                            }

                            // 点灯中のパネルの整理番号取得.
                            int lightCount = panelGroup.m_lightList.Where(element => element.isLighting == true).Count();
                            // lightCount is the number of entries in m_lightList with isLighting
                            // set. With N entries, a lit floor turns itself and entry N -
                            // lightCount off, and an unlit floor turns itself and entry N - 1 -
                            // lightCount on, both clamped to 0..N-1. For example, with N=5 and
                            // lightCount=2, a lit floor turns off entry 3 and an unlit one turns
                            // on entry 2.
                            if (isLighting)
                            {
                                // 後続パネルインデックス計算.
                                int panelIndex = Mathf.Clamp((panelGroup.m_lightList.Count - 1 - lightCount) + 1, 0, panelGroup.m_lightList.Count - 1);

                                // 後続パネル.
                                FieldGimmickPanel subsequentPanel = panelGroup.m_lightList[panelIndex];

                                // オフにする.
								this.SetOff(true);
								// Both are switched off with animation, so this Floor panel
								// deactivates itself, clears its save flag and plays the SE.
								subsequentPanel.SetOff(true);
                            }
                            else
                            {
                                // 先行パネルインデックス計算.
                                int panelIndex = Mathf.Clamp(panelGroup.m_lightList.Count - 1 - lightCount, 0, panelGroup.m_lightList.Count - 1);

                                // 先行パネル.
                                FieldGimmickPanel precedingPanel = panelGroup.m_lightList[panelIndex];

                                // オンにする.
								this.SetOn();
								// Default animation is used, so this Floor panel shows itself,
								// sets its save flag and plays the SE.
								precedingPanel.SetOn();
                            }

                            // パネルに触れた時の結果で分岐.
                            FieldGimmickManager.PanelResult panelResult = SingletonMonoBehaviour<FieldGimmickManager>.instance.GetPanelResult(placementData.m_groupId);
                            // The group result is read after toggling. Both Wrong and Correct make
                            // IsAutoStartup return true; any other result leaves it false.
                            switch (panelResult)
                            {
                                case FieldGimmickManager.PanelResult.Wrong:
                                    // ギミック処理中フラグ.
                                    isPanelWrong = true;
                                    break;
                                case FieldGimmickManager.PanelResult.Correct:
                                    // ギミック処理中フラグ.
                                    isPanelWrong = true;
                                    break;
                            }
                        }
                        break;
                    // FloorStart uses a separate collision record from master data, keyed by
                    // m_param. That record's own position and scale define the rectangle, not this
                    // transform.
                    case ExcelDefine.PanelType.FloorStart:
                        {
                            // 自動起動アイテムのコリジョン取得.
                            MstPlacementCollisionData.Param avoidCollisionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(placementData.m_param, true);
                            // 自動起動アイテムのコリジョン取得済み.
                            if (avoidCollisionData != null)
                            {
                                // パネルの範囲.
                                Rect panelRect = new Rect(
                                    avoidCollisionData.m_posX - avoidCollisionData.m_scaleX * 0.5f,
                                    avoidCollisionData.m_posZ - avoidCollisionData.m_scaleZ * 0.5f,
                                    avoidCollisionData.m_scaleX,
                                    avoidCollisionData.m_scaleZ);

                                // 範囲確認.
                                if (panelRect.Contains(new Vector2(fieldCharacter.transform.position.x, fieldCharacter.transform.position.z)) == false)
                                {
                                    // 当たり判定済みの場合はカメラリセット
                                    if(isHit == true)
                                    {
                                        // カメラを戻す.
                                        ResetCamera(fieldCharacter.transform);

                                        // Stepping out after a hit restores the default camera on
                                        // the character and clears both the manager's isPanelHit
                                        // and the local hit, so the reset happens only once.
                                        SingletonMonoBehaviour<FieldGimmickManager>.instance.isPanelHit = false;
                                        isHit = false;
                                    }
                                    // 処理終了.
                                    break;
                                }

                                // 当たり判定済みか確認.
                                if (isHit == true)
                                {
                                    // 処理終了.
                                    break;
                                }

                                // パズルグループ取得.
                                FieldGimmickManager.PanelGroup panelGroup = SingletonMonoBehaviour<FieldGimmickManager>.instance.GetPanelGroup(placementData.m_groupId);
                                // パズルグループ取得済み.
                                if (panelGroup == null)
                                {
                                    // 処理終了.
                                    break;
                                }

                                // カメラをギミック内に切り替える.
                                SwitchCamera(panelGroup.m_cameraTarget.transform);

                                // On entry the camera moves to the group's camera target and the
                                // manager is flagged. The hit flag stops this from repeating while
                                // the character stays inside.
                                SingletonMonoBehaviour<FieldGimmickManager>.instance.isPanelHit = true;
                                isHit = true;
                            }
                        }
                        break;
                }

                // ギミック処理中終了.
                return isPanelWrong;
            }
            return false;
        }

        /// <summary>
        /// ギミックの条件判定を行うピクルベント用.
        /// </summary>
        /// <returns></returns>
        public override bool IsAutoStartupOnly()
        {
            // Floor, FloorStart and FloorGoal panels report true; every other type, and a panel
            // without placement data, reports false.
            bool ret = false;
            if (m_placementData != null)
            {
                switch ((ExcelDefine.PanelType)this.placementData.m_panelType)
                {
                    case ExcelDefine.PanelType.Floor:
                    case ExcelDefine.PanelType.FloorStart:
                    case ExcelDefine.PanelType.FloorGoal:
                        {
                            ret = true;
                        }
                        break;
                    default:
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// 実行.
        /// </summary>
        public override void Run()
        {
            SingletonMonoBehaviour<EventManager>.instance.Run(this);
        }

        /// <summary>
        /// オンにする.
        /// </summary>
		/// <param name="animation">[オプション]アニメーションを再生する場合にtrueです.</param>
        public override void SetOn(bool animation = true)
        {
            // パネルの種類.
            ExcelDefine.PanelType panelType = (ExcelDefine.PanelType)placementData.m_panelType;
            // SetOn means something different for each type: a Switch becomes valid, a Light
            // deactivates its GameObject while isLighting becomes true, and a FloorStart is only
            // shown and lit.
            switch (panelType)
            {
                case ExcelDefine.PanelType.Switch:
                    // 有効化.
                    isInvalid = false;
                    break;
                case ExcelDefine.PanelType.Light:
                    // 点灯停止.
                    this.gameObject.SetActive(false);
                    // 点灯.
                    isLighting = true;
                    break;
                case ExcelDefine.PanelType.FloorStart:
                    // 点灯開始.
                    this.gameObject.SetActive(true);
                    // 点灯.
                    isLighting = true;
                    break;
                case ExcelDefine.PanelType.Floor:
                // Floor and FloorGoal also store the on flag under the placement ID, and they play
                // the SE only when animated.
                case ExcelDefine.PanelType.FloorGoal:
                    // 表示.
                    this.gameObject.SetActive(true);
                    // 点灯.
                    isLighting = true;
                    // オンフラグ.
                    SingletonMonoBehaviour<SaveDataManager>.instance.SetPanelOn(placementData.m_id, true);

                    if(animation == true)
                    {
                        // SE再生.
                        SingletonMonoBehaviour<SoundManager>.instance.PlaySe(527);
                    }
                    break;
            }
        }

        /// <summary>
        /// オフにする.
        /// </summary>
		/// <param name="animation">[オプション]アニメーションを再生する場合にtrueです.</param>
        public override void SetOff(bool animation = true)
        {
            // パネルの種類.
            ExcelDefine.PanelType panelType = (ExcelDefine.PanelType)placementData.m_panelType;
            // SetOff reverses SetOn for each type: a Switch becomes invalid, and a Light is
            // reactivated and unlit.
            switch (panelType)
            {
                case ExcelDefine.PanelType.Switch:
                    // 無効化.
                    isInvalid = true;
                    break;
                case ExcelDefine.PanelType.Light:
                    // 点灯.
                    this.gameObject.SetActive(true);
                    // 非点灯.
                    isLighting = false;
                    break;
                case ExcelDefine.PanelType.Floor:
                case ExcelDefine.PanelType.FloorStart:
                // All floor types are hidden, unlit and have their save flag cleared, FloorStart
                // included even though its SetOn never sets that flag.
                case ExcelDefine.PanelType.FloorGoal:
                    // 自動起動床パネルは消す
                    this.gameObject.SetActive(false);
                    // 非点灯.
                    isLighting = false;
                    // オン削除
                    SingletonMonoBehaviour<SaveDataManager>.instance.SetPanelOn(placementData.m_id, false);

                    if (animation == true)
                    {
                        // SE再生.
                        SingletonMonoBehaviour<SoundManager>.instance.PlaySe(527);
                    }
                    break;
            }
        }

        /// <summary>
        /// ボタンヘルプの種類を取得.
        /// </summary>
        /// <returns></returns>
        public override UiButtonHelpWindow.Type GetButtonHelpType()
        {
            return UiButtonHelpWindow.Type.Check;
        }

        /// <summary>
        /// アクセスアイコンの種類を取得.
        /// </summary>
        /// <returns></returns>
        public override UiAccessIconWindow.Type GetAccessIconType()
        {
            return UiAccessIconWindow.Type.Check;
        }

        /// <summary>
        /// カメラを切り替えます.
        /// </summary>
        public void SwitchCamera(Transform target, float time = CAMERA_SWITCH_TIME)
        {
            // A null target is ignored. Radius keeping is turned off, then distance, angle and
            // target all change over the same time. The angle's x becomes 65 while y and z keep
            // the current camera angle. A time of 0 or less resets the position instantly.
            if (target == null) { return; }

            SingletonMonoBehaviour<MainCameraManager>.instance.isKeepRadius = false;
            SingletonMonoBehaviour<MainCameraManager>.instance.SetTraceDistance(CAMERA_TRACE_DISTANCE, time);
            SingletonMonoBehaviour<MainCameraManager>.instance.SpinCameraAngleFromTime(CAMERA_ANGLE, SingletonMonoBehaviour<MainCameraManager>.instance.cameraAngle.y, SingletonMonoBehaviour<MainCameraManager>.instance.cameraAngle.z, time);
            SingletonMonoBehaviour<MainCameraManager>.instance.SetTarget(target, time, positionReset: time <= 0.0f);
        }

        /// <summary>
        /// カメラを元に戻します.
        /// </summary>
        public void ResetCamera(Transform target, float time = CAMERA_SWITCH_TIME)
        {
            // Moves the camera back using the manager's default angle and trace distance over the
            // given time, then sets cameraLock and turns radius keeping back on.
            if(target == null) { return; }

            // デフォルトのカメラアングル.
            Vector3 cameraAngle;
            SingletonMonoBehaviour<MainCameraManager>.instance.GetDefaultCameraAngle(out cameraAngle);

            // デフォルトのカメラ追従距離.
            float traceDistance;
            SingletonMonoBehaviour<MainCameraManager>.instance.GetDefaultTraceDistance(out traceDistance);

            SingletonMonoBehaviour<MainCameraManager>.instance.SetTraceDistance(traceDistance, time);
            SingletonMonoBehaviour<MainCameraManager>.instance.SpinCameraAngleFromTime(cameraAngle.x, cameraAngle.y, cameraAngle.z, time);
            SingletonMonoBehaviour<MainCameraManager>.instance.SetTarget(target, time, positionReset: time <= 0.0f);
            SingletonMonoBehaviour<MainCameraManager>.instance.cameraLock = true;
            SingletonMonoBehaviour<MainCameraManager>.instance.isKeepRadius = true;
        }
    }
}
