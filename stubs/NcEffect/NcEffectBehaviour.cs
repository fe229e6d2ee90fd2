// Stand-in for the FX effect framework's base classes (NcEffectBehaviour, NcEffectAniBehaviour,
// NcTransformTool, NcUvAnimation), written from the game's effect scripts that derive from them.
using System.Collections.Generic;
using UnityEngine;

public class NcEffectBehaviour : MonoBehaviour
{
	protected bool m_bReplayState;

	private readonly List<Material> m_runtimeMaterials = new List<Material>();

	public static float GetEngineTime()
	{
		return Time.time;
	}

	public static bool IsActive(GameObject target)
	{
		return target != null && target.activeInHierarchy;
	}

	public static void SetActiveRecursively(GameObject target, bool active)
	{
		foreach (Transform child in target.GetComponentsInChildren<Transform>(true))
		{
			child.gameObject.SetActive(active);
		}
	}

	protected virtual void Awake()
	{
	}

	protected virtual void OnDestroy()
	{
		foreach (Material material in m_runtimeMaterials)
		{
			Object.Destroy(material);
		}
	}

	// Materials the effect made at run time are destroyed with it.
	protected void AddRuntimeMaterial(Material material)
	{
		if (!m_runtimeMaterials.Contains(material))
		{
			m_runtimeMaterials.Add(material);
		}
	}

	public virtual void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime)
	{
	}

	public virtual void OnSetReplayState()
	{
		m_bReplayState = true;
	}

	public virtual void OnResetReplayStage(bool bClearOldParticle)
	{
	}
}

public class NcEffectAniBehaviour : NcEffectBehaviour
{
	// Effect units wait for the end of the animations that have this set before they stop.
	public bool bCheckAnimationEnd = true;

	protected NcTimerTool m_Timer;

	private bool m_bEndAnimation;

	public virtual int GetAnimationState()
	{
		return -1;
	}

	public virtual void OnReset()
	{
	}

	public virtual void ResetAnimation()
	{
		m_bEndAnimation = false;
		InitAnimationTimer();
	}

	public bool IsStartAnimation()
	{
		return m_Timer != null;
	}

	public bool IsEndAnimation()
	{
		return m_bEndAnimation;
	}

	protected void InitAnimationTimer()
	{
		m_Timer = new NcTimerTool();
	}

	protected void OnEndAnimation()
	{
		m_bEndAnimation = true;
	}
}

// Seconds since the animation timer started.
public class NcTimerTool
{
	private readonly float m_startTime = NcEffectBehaviour.GetEngineTime();

	public float GetTime()
	{
		return NcEffectBehaviour.GetEngineTime() - m_startTime;
	}
}

public class NcUvAnimation : NcEffectAniBehaviour
{
}

// The local position, rotation and scale of a transform, kept to be put back.
public class NcTransformTool
{
	private readonly Vector3 m_localPosition;
	private readonly Quaternion m_localRotation;
	private readonly Vector3 m_localScale;

	public NcTransformTool(Transform transform)
	{
		m_localPosition = transform.localPosition;
		m_localRotation = transform.localRotation;
		m_localScale = transform.localScale;
	}

	public void CopyToLocalTransform(Transform transform)
	{
		transform.localPosition = m_localPosition;
		transform.localRotation = m_localRotation;
		transform.localScale = m_localScale;
	}
}
