/*
 * Shows or hides an ore layer on the renderers under this object according to scenario progress.
 * Awake looks up the mesh-color placement record for m_placementId. If the record exists, Awake
 * collects all child renderers and sets _Albedo2ndRate to 1 once progress has reached the record's
 * threshold, or 0 before that. The gimmick is then marked invalid and registered as embedded,
 * whether or not a record was found.
 */
namespace Garveto
{
    /// <summary>
    /// フィールドギミック Meshカラー.
    /// </summary>
    public class FieldGimmickMeshColor : FieldGimmick
    {
        protected MstMeshColorPlacementData.Param m_placementData;
        private UnityEngine.Renderer[] m_meshColorRenderers;

        /// <summary>
        /// 初期化.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            m_placementData = SingletonMonoBehaviour<MasterDataManager>.instance.GetMeshColorPlacementData(m_placementId);
            // 初期は地面のみ表示
            float albedo2ndRate = 0;
            if(m_placementData != null)
            {
                int scenarioProgress = SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress;
                if(scenarioProgress < m_placementData.m_scenarioProgress)
                {
                    // 現在進行度が指定のシナリオ進行度を満たしていない場合は、鉱石を抜く.
                    albedo2ndRate = 0f;
                }
                else
                {
                    albedo2ndRate = 1f;
                }
                m_meshColorRenderers = gameObject.GetComponentsInChildren<UnityEngine.Renderer>();
                SetAlbedo2ndRate(albedo2ndRate);
            }
            
            isInvalid = true;
            SingletonMonoBehaviour<FieldGimmickManager>.instance.AddEmbed(this);
        }

        /// <summary>
        /// 鉱石の色のレート変更.
        /// </summary>
        public void SetAlbedo2ndRate(float rate)
        {
            // Without a placement record the renderer list is never collected, so calls are
            // ignored. Otherwise the rate is clamped to 0..1; for example, 1.5 becomes 1.
            if(m_meshColorRenderers == null)
            {
                return;
            }
            rate = UnityEngine.Mathf.Clamp01(rate);
            RenderUtility.ApplyShaderParameterTraverse(m_meshColorRenderers, RenderShaderPropertyID.ShaderPropertyID._Albedo2ndRate, rate);
        }
    }
}
