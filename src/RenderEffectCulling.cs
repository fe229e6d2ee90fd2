/*
 * Hides child particle systems that fall outside the camera view. Awake records the Renderer of
 * every ParticleSystem below this object, inactive ones included, builds a cube bounds at each
 * system's position and can build a shared parent bounds around them. Update tests the parent
 * bounds against the camera and an optional maximum distance and switches all recorded renderers
 * together, then can test each system's own bounds.
 */
using System;
using UnityEngine;

namespace Garveto
{
	public class RenderEffectCulling : BaseMonoBehaviour
	{
		private void Awake()
		{
			ParticleSystem[] componentsInChildren = base.GetComponentsInChildren<ParticleSystem>(true);
			if (!componentsInChildren.IsNullOrEmpty<ParticleSystem>())
			{
				this.m_renderers = new Renderer[componentsInChildren.Length];
				// Each per-system bounds is a cube of size m_parentBoundsAutoCalcSize around the
				// system's position.
				this.m_bounds = new Bounds[componentsInChildren.Length];
				if (!this.m_renderers.IsNullOrEmpty<Renderer>() && !this.m_bounds.IsNullOrEmpty<Bounds>())
				{
					Vector3 zero = Vector3.zero;
					for (int i = 0; i < componentsInChildren.Length; i++)
					{
						// A system without a Renderer leaves a null slot, which Update skips.
						Renderer component = componentsInChildren[i].gameObject.GetComponent<Renderer>();
						this.m_renderers[i] = component;
						zero += componentsInChildren[i].gameObject.transform.position;
					}
					// The centre is the average of the positions, and each cube is then
					// encapsulated: systems at x = 0 and x = 4 with size 0.5 give a parent box
					// from -0.25 to 4.25 on x.
					if (this.m_parentBoundsAutoCalc)
					{
						zero /= (float)componentsInChildren.Length;
						this.m_parentBounds = new Bounds(zero, new Vector3(this.m_parentBoundsAutoCalcSize, this.m_parentBoundsAutoCalcSize, this.m_parentBoundsAutoCalcSize));
					}
					for (int j = 0; j < componentsInChildren.Length; j++)
					{
						// Bounds are fixed at Awake positions and are not rebuilt when systems
						// move.
						Bounds bounds = new Bounds(componentsInChildren[j].gameObject.transform.position, new Vector3(this.m_parentBoundsAutoCalcSize, this.m_parentBoundsAutoCalcSize, this.m_parentBoundsAutoCalcSize));
						this.m_bounds[j] = bounds;
						if (this.m_parentBoundsAutoCalc)
						{
							this.m_parentBounds.Encapsulate(bounds);
						}
					}
				}
			}
		}

		private void Update()
		{
			Vector3 size = this.m_parentBounds.size;
			// A zero-size parent bounds, neither auto-calculated nor set in the Inspector, skips
			// parent culling and leaves renderers as they are.
			if (size.x > 0f || size.y > 0f || size.z > 0f)
			{
				this.m_isEnableParent = RenderCameraUtility.TestPlanesAABB(this.m_parentBounds);
				// Distance is measured from the bounds centre to the camera position; 0 turns the
				// distance test off.
				if (this.m_parentBoundsDistance > 0f && this.m_isEnableParent)
				{
					Camera mainCamera = RenderCameraUtility.mainCamera;
					float num = this.m_parentBounds.center.Distance(mainCamera.transform.position);
					if (num > this.m_parentBoundsDistance)
					{
						this.m_isEnableParent = false;
					}
				}
				for (int i = 0; i < this.m_renderers.Length; i++)
				{
					if (!(this.m_renderers[i] == null))
					{
						// Deactivating a child's whole GameObject also stops the particle
						// simulation, not just its drawing. On this component's own GameObject
						// only the Renderer is switched, so Update keeps running.
						if (this.m_renderers[i].gameObject == base.gameObject)
						{
							this.m_renderers[i].enabled = this.m_isEnableParent;
						}
						else
						{
							this.m_renderers[i].gameObject.SetActive(this.m_isEnableParent);
						}
					}
				}
			}
			// Runs after the parent pass and overwrites enabled, so a renderer on this object
			// turned off above can be turned on again here when its own bounds are visible.
			// Children whose GameObject was deactivated stay inactive.
			if (this.m_individualCulling && !this.m_bounds.IsNullOrEmpty<Bounds>())
			{
				for (int j = 0; j < this.m_renderers.Length; j++)
				{
					if (!(this.m_renderers[j] == null))
					{
						bool enabled = RenderCameraUtility.TestPlanesAABB(this.m_bounds[j]);
						this.m_renderers[j].enabled = enabled;
					}
				}
			}
		}

		[SerializeField]
		private Bounds m_parentBounds;

		[SerializeField]
		private bool m_parentBoundsAutoCalc;

		/// <summary>
		/// Side length of each per-system cube, also used for the auto parent bounds.
		/// </summary>
		[SerializeField]
		private float m_parentBoundsAutoCalcSize = 0.5f;

		[SerializeField]
		private float m_parentBoundsDistance;

		[SerializeField]
		private bool m_individualCulling;

		[NonSerialized]
		private Renderer[] m_renderers;

		[NonSerialized]
		private Bounds[] m_bounds;

		[NonSerialized]
		private bool m_isEnableParent = true;
	}
}
