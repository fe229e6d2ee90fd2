/*
 * Makes sure a RenderEffectUnit exists on the same GameObject during Awake, adding one if it is
 * missing. It then copies every field of the inspector-editable parameter set onto that unit and
 * initializes it. Start and Update do nothing.
 */
using System;
using UnityEngine;
using Garveto;
using Object = UnityEngine.Object;



public class NcEffectMain : BaseMonoBehaviour
{
	/// <summary>
	/// Serializable settings shown in the inspector; each field matches a same-named field on
	/// RenderEffectUnit.
	/// </summary>
	[Serializable]
	public class NcRenderEffectParameter
	{
		[SerializeField] public RenderEffectUnit.Tag						m_effectTag;
		[SerializeField] public RenderQuality.QualityKind					m_quality;

		[SerializeField] public RenderEffectUnit.LightProbesUpdate			m_useLightProbes;
		[Range(0.0f, 1.0f)] public float									m_lightProbesRate = 1.0f;
		[SerializeField] public Transform									m_anchorLightProbes = null;
		
		[SerializeField] public bool										m_traceMainCameraPosition		= false;
		[SerializeField] public bool										m_traceMainCameraRotation		= false;
		[SerializeField] public RenderEffectUnit.DrawLayer					m_drawLayer;
		[SerializeField] public RenderEffectUnit.BillboardMode				m_billboardMode;
		[EnumFlags] public PauseFlag										m_pauseIgnoreFlag;
	}


    // 描画サブセットに必要なパラメータ.
    public NcRenderEffectParameter m_effectUnitParameter = new NcRenderEffectParameter();


	/// <summary>
	/// The fields are copied before Initialize is called, so Initialize works from the configured
	/// values rather than the unit's defaults.
	/// </summary>
	private void Awake()
	{
		RenderEffectUnit effectUnit = gameObject.GetComponent<RenderEffectUnit>();
		if (effectUnit == null)
		{
			effectUnit = gameObject.AddComponent<RenderEffectUnit>();
		}

		// This check also covers a null result from AddComponent, in which case no settings are
		// applied.
		if (effectUnit != null)
		{
			effectUnit.m_effectTag					= m_effectUnitParameter.m_effectTag;
			effectUnit.m_quality					= m_effectUnitParameter.m_quality;
			effectUnit.m_useLightProbes				= m_effectUnitParameter.m_useLightProbes;
			effectUnit.m_lightProbesRate			= m_effectUnitParameter.m_lightProbesRate;
			effectUnit.m_anchorLightProbes			= m_effectUnitParameter.m_anchorLightProbes;
			effectUnit.m_traceMainCameraPosition	= m_effectUnitParameter.m_traceMainCameraPosition;
			effectUnit.m_traceMainCameraRotation	= m_effectUnitParameter.m_traceMainCameraRotation;
			effectUnit.m_drawLayer					= m_effectUnitParameter.m_drawLayer;
			effectUnit.m_billboardMode				= m_effectUnitParameter.m_billboardMode;
			effectUnit.m_pauseIgnoreFlag			= m_effectUnitParameter.m_pauseIgnoreFlag;
			effectUnit.Initialize();
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
