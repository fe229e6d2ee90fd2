using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// @brief
    /// スペキュラー光パラメータ設定
    /// </summary>
    [System.Serializable]
    public struct RenderSpecularLightParam
    {
        /// <summary> スペキュラー光源方向 </summary>
        [SerializeField]
        public Vector3 m_direction;
        /// <summary> スペキュラー光源色。アルファ値で強さを調整します。 </summary>
        [SerializeField]
        public Color m_color;

        /// <summary>
        /// @brief 初期化。
        /// </summary>
        public void Initialize()
        {
            // A fully transparent black colour means the light contributes nothing until the asset
            // sets its own values.
            m_direction = Vector3.down;
            m_color = new Color(0, 0, 0, 0);
        }
    }

    /// <summary>
    /// @brief
    /// スペキュラー光管理クラス
    /// </summary>
    public class RenderSpecularLight : BaseMonoBehaviour
    {
        [SerializeField]
        private RenderSpecularLightParam    m_parameter = new RenderSpecularLightParam();

        /// <summary>
        /// @brief スペキュラーライトのパラメータ取得と設定を行います。
        /// </summary>
        public RenderSpecularLightParam     parameter
        {
            get { return m_parameter; }
            set { m_parameter = value; }
        }

        /// <summary>
        /// @brief 生成時処理。
        /// </summary>
        private void Awake() 
        {
            // Direction and colour set in the inspector are kept; only unset values get the
            // defaults.
            if (m_parameter.Equals(default(RenderSpecularLightParam)))
            {
                m_parameter.Initialize();
            }
        }
        
        /// <summary>
        /// @brief 破棄時処理。
        /// </summary>
        private void OnDestroy() 
        {
            // The parameter is global, so it is cleared here; otherwise the last colour would stay
            // applied after this object is gone.
            RenderParameterManager parameterManager = RenderManager.ParameterManager;
            if(parameterManager != null)
            {
                // 念のため光を消しておく
                parameterManager.SetParameterColor(
                                    RenderParameterManager.ID._gSpecularLightColor,     // ProxyID / ParameterID
                                    Color.clear                                         // Color / Black with Alpha zero
                                    );
            }
        }
        
        /// <summary>
        /// @brief 毎フレーム毎に呼ばれる処理。
        /// </summary>
        private void Update()
        {
            RenderParameterManager parameterManager = RenderManager.ParameterManager;
            if(parameterManager != null)
            {
                // スペキュラー光を対応させる。アセット側で制御できるように。
                Vector3 direction = m_parameter.m_direction;
                // Normalized every frame, so any length works. A zero vector normalizes to zero.
                parameterManager.SetParameterVector3(
                                    RenderParameterManager.ID._gSpecularLightVector,    // ProxyID / ParameterID
                                    direction.normalized                                // Vector3
                                    );
                // Alpha acts as intensity: for example, colour (1, 0.5, 0, 0.5) is sent as (0.5,
                // 0.25, 0, 0.25).
                parameterManager.SetParameterColor(
                                    RenderParameterManager.ID._gSpecularLightColor,     // ProxyID / ParameterID
                                    m_parameter.m_color * m_parameter.m_color.a         // Color
                                    );
            }
        }
    }
}
