/*
 * Places a hidden lost device in the field. Initialize copies a lost-object placement record,
 * picks the loop SE type, registers event collider IDs with FieldGimmickManager, enables the gene
 * shader and hides the surrounding area through SetBackgroundActive(false). SetOn undoes this: it
 * passes the same IDs to RemoveDisableMapJumpId, shows the area again and stops the lost SE.
 * SetBackgroundActive toggles one area of the first static object group together with linked
 * save-point and shining-point gimmicks. The gene shader coroutine also attaches a particle
 * prefab, named after this object, while the base animation runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// FieldGimmickクラス（失われしオブジェクト）.
    /// </summary>
    public class FieldGimmickLostObject : FieldGimmick
    {
#region 定数
        /// <summary>アクセスする角度.</summary>
        private const float ACCESS_ANGLE = 360.0f;
        /// <summary>装置のあるエリア.</summary>
        private const string LOST_OBJECT_NAME_AREA = "area";
        /// <summary>パーティクルの置いてあるエリア.</summary>
        private const string PARTICLE_OBJECT_NAME_ARAZ = "araz";
        /// <summary>装置のあるエリア.</summary>
        private const string LOST_OBJECT_NAME_ATMW = "atmw";
        /// <summary>パーティクルの置いてあるエリア.</summary>
        private const string PARTICLE_OBJECT_NAME_ATMZ = "atmz";
        /// <summary>装置のあるエリア.</summary>
        private const string LOST_OBJECT_NAME_ATOM = "atom";
        /// <summary>パーティクルの置いてあるエリア.</summary>
        private const string PARTICLE_OBJECT_NAME_ATOZ = "atoz";
#endregion

        /// <summary>
        /// 鍵プレゼントID.
        /// </summary>
        [SerializeField]
        protected string m_keyPresentId;
        /// <summary>
        /// 相殺マップジャンプ配置ID.
        /// </summary>
        protected string m_disableMapJumpId;
        /// <summary>
        /// フォーカス無効フラグ.
        /// </summary>
        protected bool m_isDisableFocus;
        /// <summary>
        /// 装置を配置しているエリア.
        /// </summary>
        protected ExcelDefine.LostObjectArea m_lostObjectArea;
        /// <summary>
        /// セーブポイント.
        /// </summary>
        protected string m_savePointPlacementId;
        /// <summary>
        /// シャイニングポイント.
        /// </summary>
        protected string m_shiningPointPlacementId;

        /// <summary>
        /// 鍵プレゼントID.
        /// </summary>
        public string keyPresentId
        {
            get
            {
                return m_keyPresentId;
            }
        }

        /// <summary>
        /// フォーカス無効フラグ.
        /// </summary>
        public bool isDisableFocus
        {
            get
            {
                return m_isDisableFocus;
            }
        }

        /// <summary>
        /// 鍵プレゼントリスト.
        /// </summary>
        /// <returns></returns>
        public List<MstPresentData.Param> GetKeyPresentList()
        {
            // 鍵未設定.
            if (m_keyPresentId.IsNullOrEmpty() == true)
            {
                // This is the same lock rule as the other keyed gimmicks, checked against the
                // lost-object release flag: null means either no key is configured or the key is
                // already released.
                return null;
            }
            // 鍵解除済み.
            if (SingletonMonoBehaviour<SaveDataManager>.instance.IsLostObjectReleaseKey(m_placementId) == true)
            {
                return null;
            }
            return SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(m_keyPresentId);
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        public void Initialize(MstLostObjectPlacementData.Param placementData, bool isPlaySe)
        {
            // A null record leaves the gimmick uninitialized. The base Initialize(gimmickId) runs
            // before any placement field is assigned. Unlike the item box, this method always sets
            // the access angle to 360 degrees and always enables the gene shader at 1.0.
            if (placementData == null)
            {
                return;
            }

            // ギミック情報取得.
            Initialize(placementData.m_gimmickId);

            // 配置ID.
            m_placementId = placementData.m_id;
            // 鍵プレゼントID.
            m_keyPresentId = placementData.m_keyPresentId;
            // 取得済み時の文章.
            m_lostTextId = placementData.m_lostTextId;
            // 取得済みフラグ.
            m_lostFlag = Common.DelimiterToArray(placementData.m_lostFlag);
            // フォーカス無効フラグ.
            m_isDisableFocus = placementData.m_disableFocus;
            // 装置を配置しているエリア.
            m_lostObjectArea = (ExcelDefine.LostObjectArea)placementData.m_lostObjectArea;
            // セーブポイント.
            m_savePointPlacementId = placementData.m_savePointPlacementId;
            // シャイニングポイント.
            m_shiningPointPlacementId = placementData.m_shiningPointPlacementId;
            // loop生成SEです.
            if (isPlaySe == true)
            {
                // When SE playback is requested, m_playSe2d picks the 2D long loop variant;
                // otherwise the positional long loop is used.
                if (placementData.m_playSe2d == true)
                {
                    m_lostSeType = SceneObject.LostSeType.Long_2d;
                }
                else
                {
                    m_lostSeType = SceneObject.LostSeType.Long;
                }
            }
            else
            {
                // A caller that passes isPlaySe false gets LostSeType.None, whatever the record's
                // SE settings are.
                m_lostSeType = SceneObject.LostSeType.None;
            }
            // 相殺配置ID（マップジャンプ）.
            if (placementData.m_disableEventColliderId.IsNullOrEmpty() == false)
            {
                // The collider ID field may hold several delimited placement IDs, and each one is
                // passed to AddDisableEventColliderId. The raw string is kept in
                // m_disableMapJumpId so that SetOn can split it again later.
                string[] gimmickPlacementIds = Common.DelimiterToArray(placementData.m_disableEventColliderId);
                // マップジャンプ相殺IDに設定.
                if (gimmickPlacementIds.IsNullOrEmpty<string>() == false)
                {
                    for (int i = 0; i < gimmickPlacementIds.Length; ++i)
                    {
                        SingletonMonoBehaviour<FieldGimmickManager>.instance.AddDisableEventColliderId(gimmickPlacementIds[i]);
                    }
                }

                // 相殺マップジャンプ配置ID.
                m_disableMapJumpId = placementData.m_disableEventColliderId;
            }

            // 装置アクセス角度.
            m_accessAngle = ACCESS_ANGLE;

            // ジーンシェーダー.
            EnableGeneShader(1.0f);

            // 背景非表示.
            SetBackgroundActive(false);
        }

        /// <summary>
        /// 見つかっているギミックを元に戻す.
        /// </summary>
        public override void SetLostRelease()
        {
            // The base release runs first, and then the whole GameObject is deactivated, so a
            // released lost object disappears from the field.
            base.SetLostRelease();
            this.gameObject.SetActive(false);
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
            // 無効化.
            isInvalid = true;

            // 相殺配置ID（マップジャンプ）.
            if (m_disableMapJumpId.IsNullOrEmpty() == false)
            {
                // The string stored during Initialize is split again here, and each ID is passed
                // to RemoveDisableMapJumpId. An empty split result simply means the loop runs zero
                // times.
                string[] gimmickPlacementIds = Common.DelimiterToArray(m_disableMapJumpId);
                for (int i = 0; i < gimmickPlacementIds.Length; ++i)
                {
                    SingletonMonoBehaviour<FieldGimmickManager>.instance.RemoveDisableMapJumpId(gimmickPlacementIds[i]);
                }
            }

            // 背景表示.
            SetBackgroundActive(true);

            // SetOn marks the gimmick invalid, restores the area and its linked points, then stops
            // the lost SE. This class does not override SetOff.
            StopLostSe();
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
        /// ボタンヘルプのアクションテキストを取得.
        /// </summary>
        /// <returns>登録テキストがない場合はnullを返します</returns>
        public override string GetActionButtonTextId()
        {
            return "MNU0050";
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
        /// ジーンシェーダーを開始する.
        /// </summary>
        public override IEnumerator StartGeneShaderAnimationCoroutine(System.Action pingPongCallback = null, RenderUtility.DissolveFadeType fadeType = RenderUtility.DissolveFadeType.FadeOut, float waitStartTime = 0.5f, float waitEndTime = 0.5f, System.Action delayCallback = null, float delayTime = -1.0f)
        {
            // The particle prefab name comes from this object's name. The first device token that
            // matches, checked in the order area, atmw, atom, is replaced by its particle
            // counterpart at every occurrence. For example, "atmw_03(Clone)" becomes
            // "atmz_03(Clone)" and then "atmz_03". If no token matches, fileName stays empty.
            string fileName = string.Empty;

            if(this.gameObject.name.Contains(LOST_OBJECT_NAME_AREA))
            {
                fileName = this.gameObject.name.Replace(LOST_OBJECT_NAME_AREA, PARTICLE_OBJECT_NAME_ARAZ);
            }
            else if(this.gameObject.name.Contains(LOST_OBJECT_NAME_ATMW))
            {
                fileName = this.gameObject.name.Replace(LOST_OBJECT_NAME_ATMW, PARTICLE_OBJECT_NAME_ATMZ);
            }
            else if(this.gameObject.name.Contains(LOST_OBJECT_NAME_ATOM))
            {
                fileName = this.gameObject.name.Replace(LOST_OBJECT_NAME_ATOM, PARTICLE_OBJECT_NAME_ATOZ);
            }

            fileName = fileName.Replace("(Clone)", string.Empty);
            // The prefab is loaded in the Dynamic category and, if loading returned a prefab,
            // instantiated as a child of this transform before the base gene shader animation
            // starts.
            yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadGimmick(fileName, (string filePath, GameObject prefab) =>
            {
                if(prefab != null)
                {
                    Common.CreateGameObject(prefab, transform);
                }
                return;
            }, ResourcesLoadCategory.Dynamic));
            // All caller arguments are passed through unchanged, and this coroutine waits until
            // the base animation has fully finished.
            yield return StartCoroutine(base.StartGeneShaderAnimationCoroutine(pingPongCallback,fadeType,waitStartTime,waitEndTime,delayCallback,delayTime));

            // The prefab is unloaded using the same derived name and category that were used to
            // load it, and only after the base animation ends.
            SingletonMonoBehaviour<ResourcesManager>.instance.UnloadGimmick(fileName, ResourcesLoadCategory.Dynamic);
        }

        /// <summary>
        /// 背景の表示切替.
        /// </summary>
        /// <param name="isActive"></param>
        private void SetBackgroundActive(bool isActive)
        {
            // LostObjectArea.None skips the area toggle entirely, but the save-point and
            // shining-point toggles below still run.
            if(m_lostObjectArea != ExcelDefine.LostObjectArea.None)
            {
                // フィールド取得.
                RenderStaticObjectGroup[] groups = RenderManager.staticObjectGroups;
                // Only the first static object group is searched. The area is found by fixed
                // hierarchy paths under its MapEffects and Assets separator objects.
                if(groups.IsNullOrEmpty<RenderStaticObjectGroup>() == false)
                {
                    Transform fxTransform = null;
                    Transform assetsTransform = null;

                    // 表示切替するオブジェクトを取得.
                    switch(m_lostObjectArea)
                    {
                        // Each known area maps to an Area_ child in both trees. Any other enum
                        // value leaves both transforms null, so nothing in the group is toggled.
                        case ExcelDefine.LostObjectArea.West:
                            fxTransform = groups[0].transform.Find("--------------MapEffects------------/Area_West");
                            assetsTransform = groups[0].transform.Find("--------------Assets-----------------/Area_West");
                            break;
                        case ExcelDefine.LostObjectArea.East:
                            fxTransform = groups[0].transform.Find("--------------MapEffects------------/Area_East");
                            assetsTransform = groups[0].transform.Find("--------------Assets-----------------/Area_East");
                            break;
                        case ExcelDefine.LostObjectArea.Atoms:
                            fxTransform = groups[0].transform.Find("--------------MapEffects------------/Area_Atoms");
                            assetsTransform = groups[0].transform.Find("--------------Assets-----------------/Area_Atoms");
                            break;
                    }

                    // FX.
                    if(fxTransform != null)
                    {
                        // The effects subtree is simply activated or deactivated as a whole.
                        fxTransform.gameObject.SetActive(isActive);
                    }

                    // アセット.
                    if(assetsTransform != null)
                    {
                        // 頂点演出無効化.
                        FieldInteractionMapVertex[] interactionVertexs = assetsTransform.GetComponentsInChildren<FieldInteractionMapVertex>();
                        // The assets stay active. Instead, their vertex interaction animation rate
                        // is set to 1 when the area is shown and 0 when it is hidden.
                        if (interactionVertexs.IsNullOrEmpty<FieldInteractionMapVertex>() == false)
                        {
                            for (int i = 0; i < interactionVertexs.Length; ++i)
                            {
                                interactionVertexs[i].animationRate = isActive ?
                                    1.0f :
                                    0.0f;
                            }
                        }

                        // サイン回転揺れ無効化.
                        RenderMapVertexAnimatorCluster[] animatorClusters = assetsTransform.GetComponentsInChildren<RenderMapVertexAnimatorCluster>();
                        if (animatorClusters.IsNullOrEmpty<RenderMapVertexAnimatorCluster>() == false)
                        {
                            for (int i = 0; i < animatorClusters.Length; ++i)
                            {
                                // Map vertex animator clusters follow the same rule: rate 1 when
                                // shown, 0 when hidden.
                                animatorClusters[i].animationRate = isActive ?
                                    1.0f :
                                    0.0f;
                            }
                        }

                        // 風車回転.
                        RenderTransformRotateAnimation[] rotateAnimations = assetsTransform.GetComponentsInChildren<RenderTransformRotateAnimation>();
                        if (rotateAnimations.IsNullOrEmpty<RenderTransformRotateAnimation>() == false)
                        {
                            for (int i = 0; i < rotateAnimations.Length; ++i)
                            {
                                // Each rotating part is first snapped back to its default local
                                // rotation and then enabled or disabled. A hidden area therefore
                                // freezes at the default pose, and showing it restarts rotation
                                // from that pose.
                                rotateAnimations[i].transform.localRotation = rotateAnimations[i].m_defaultRotation;
                                rotateAnimations[i].enabled = isActive;
                            }
                        }
                    }
                }
            }

            // セーブポイント.
            if (m_savePointPlacementId.IsNullOrEmpty() == false)
            {
                // The save-point field may list several delimited placement IDs. Every gimmick
                // found for each ID gets SetOn and is activated or deactivated; IDs with no
                // gimmicks are skipped.
                string[] placementIds = Common.DelimiterToArray(m_savePointPlacementId);
                for(int i = 0; i < placementIds.Length; ++i)
                {
                    List<FieldGimmick> gimmicks = SingletonMonoBehaviour<FieldGimmickManager>.instance.GetGimmickList(placementIds[i]);
                    if(gimmicks.IsNullOrEmpty<FieldGimmick>() == true)
                    {
                        continue;
                    }

                    for(int j = 0; j < gimmicks.Count; ++j)
                    {
                        // Both hiding and showing call SetOn here; isActive is passed as the
                        // animation argument, so it only decides whether the change animates.
                        gimmicks[j].SetOn(isActive);
                        gimmicks[j].gameObject.SetActive(isActive);
                    }
                }
            }

            // シャイニングポイント.
            if (m_shiningPointPlacementId.IsNullOrEmpty() == false)
            {
                // Shining points are only activated or deactivated; their gimmick state is not
                // changed.
                string[] placementIds = Common.DelimiterToArray(m_shiningPointPlacementId);
                for(int i = 0; i < placementIds.Length; ++i)
                {
                    List<FieldGimmick> gimmicks = SingletonMonoBehaviour<FieldGimmickManager>.instance.GetGimmickList(placementIds[i]);
                    if(gimmicks.IsNullOrEmpty<FieldGimmick>() == true)
                    {
                        continue;
                    }

                    for(int j = 0; j < gimmicks.Count; ++j)
                    {
                        gimmicks[j].gameObject.SetActive(isActive);
                    }
                }
            }
        }
    }
}
