/*
 * Base for scene objects that manages bloom on their renderers, a gene shader with a timed
 * dissolve animation, and a lost sound effect tied to it. Setting a model caches its renderers,
 * including inactive ones, and enables bloom on every material. EnableGeneShader switches the
 * renderers to the gene shader and starts the lost sound. StartGeneShaderAnimationCoroutine then
 * runs a dissolve over m_geneDeltaTimeMax seconds, and DisableGeneShader or OnDelete stops the
 * sound. m_lostSeIndex holds the playing sound's handle.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// シーンに登場するオブジェクトの基底クラス
	/// </summary>
	public class SceneObject : BaseObject
	{
		public bool isGeneShaderAnimation { get; private set; }

		/// <summary>
		/// プロパティ
		/// </summary>
		public Renderer[] renderers
		{
			get
			{
				return this.m_renderers;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			this.m_renderCharacterBloom = new RenderCharacterBloom();
		}

		public virtual void OnDelete()
		{
			StopLostSe();
		}

		/// <summary>
		/// Empty so subclasses can override it and call the base without effect.
		/// </summary>
		protected virtual void Update()
		{
		}

		public virtual Vector3 GetCenterPosition()
		{
			return base.transform.position;
		}

		protected override void OnSetModel(GameObject model)
		{
			base.OnSetModel(model);
			this.OnUpdateRenderer(model);
		}

		protected void OnUpdateRenderer(GameObject model)
		{
			if (model != null)
			{
				// Passing true includes renderers on inactive children, so bloom is set on them as
				// well.
				this.m_renderers = model.GetComponentsInChildren<Renderer>(true);
				if (this.m_renderers != null)
				{
					for (int i = 0; i < this.m_renderers.Length; i++)
					{
						Material[] materials = this.m_renderers[i].materials;
						if (!OtherExtension.IsNullOrEmpty<Material>(materials))
						{
							for (int j = 0; j < this.m_renderers[i].materials.Length; j++)
							{
								RenderUtility.EnableBloom(this.m_renderers[i].materials[j]);
							}
						}
					}
				}
			}
		}

		public void EnableGeneShader(float geneColorRate = 1f)
		{
			RenderGeneColorObject renderGeneColorObject = null;
			RenderResourceCache resourceCache = RenderManager.ResourceCache;
			// Nothing is switched, and no sound plays, unless the resource cache and its base gene
			// color object both exist.
			if (resourceCache != null)
			{
				renderGeneColorObject = resourceCache.m_geneColorBase;
			}
			if (renderGeneColorObject != null)
			{
				Renderer[] renderers = base.GetComponentsInChildren<Renderer>();
				this.m_isEnableGeneGroundMeshShader = RenderUtility.IsGeneGroundMeshShader(renderers);
				bool isEnabled = RenderUtility.EnableGeneShader(renderers, renderGeneColorObject.m_color1st, renderGeneColorObject.m_color2nd, geneColorRate, base.gameObject);
				// For ground mesh shaders only m_isEnableGeneGroundMeshShader is set, which sends
				// the animation coroutine down its dissolve fade branch.
				if (!this.m_isEnableGeneGroundMeshShader)
				{
					this.m_isEnableGeneShader = isEnabled;
				}
				this.PlayLostSe();
			}
		}

		/// <summary>
		/// Ramps the gene color rate from near 0 to exactly 1 over deltaTimeMax seconds of game
		/// time. For example, with deltaTimeMax 2 and 0.5 s frames, the rates are 0.25, 0.5, 0.75,
		/// then 1. A zero or negative length does nothing. It shares m_geneDeltaTime with
		/// StartGeneShaderAnimationCoroutine.
		/// </summary>
		protected IEnumerator GeneColorRateUpdateCoroutine(float deltaTimeMax)
		{
			if (deltaTimeMax <= 0f)
			{
				yield break;
			}
			Renderer[] renderers = base.GetComponentsInChildren<Renderer>();
			if (renderers == null)
			{
				yield break;
			}
			this.m_geneDeltaTime = 0f;
			bool isEnd = false;
			while (true)
			{
				float deltaTime = SingletonMonoBehaviour<GameManager>.instance.deltaTime;
				this.m_geneDeltaTime += deltaTime;
				if (this.m_geneDeltaTime >= deltaTimeMax)
				{
					// Clamping the last step gives a final rate of exactly 1 before the loop ends.
					this.m_geneDeltaTime = deltaTimeMax;
					isEnd = true;
				}
				float geneColorRate = this.m_geneDeltaTime / deltaTimeMax;
				RenderUtility.UpdateGeneColorRate(renderers, geneColorRate);
				if (isEnd)
				{
					break;
				}
				yield return null;
			}
		}

		public virtual IEnumerator StartGeneShaderAnimationCoroutine(Action pingPongCallback = null, RenderUtility.DissolveFadeType fadeType = RenderUtility.DissolveFadeType.FadeOut, float waitStartTime = 0.5f, float waitEndTime = 0.5f, Action delayCallback = null, float delayTime = -1f)
		{
			// Runs only if EnableGeneShader switched something on. A plain gene shader takes the
			// dissolve blend branch, and a ground mesh shader alone takes the dissolve fade
			// branch.
			if (!this.m_isEnableGeneShader && !this.m_isEnableGeneGroundMeshShader)
			{
				yield break;
			}
			if (this.m_isEnableGeneShader)
			{
				this.m_geneDeltaTime = 0f;
				// isGeneShaderAnimation stays true from before waitStartTime until after
				// waitEndTime.
				this.isGeneShaderAnimation = true;
				yield return new WaitForSeconds(waitStartTime);
				Renderer[] renderers = base.GetComponentsInChildren<Renderer>();
				bool isEnd = false;
				while (true)
				{
					float oldTime = this.m_geneDeltaTime;
					this.m_geneDeltaTime += RenderUtility.GetDeltaTime();
					// delayCallback fires once, on the frame where elapsed time crosses delayTime.
					// For example, stepping from 2.98 to 3.01 with delayTime 3 fires it. The
					// default of -1 never fires, because elapsed time starts at 0.
					if (delayCallback != null && oldTime <= delayTime && delayTime < this.m_geneDeltaTime)
					{
						OtherExtension.Call(delayCallback);
						delayTime = -1f;
					}
					// The dissolve ends after m_geneDeltaTimeMax seconds, 7.5 by default, with the
					// final frame applied at exactly that value.
					if (this.m_geneDeltaTime >= this.m_geneDeltaTimeMax)
					{
						this.m_geneDeltaTime = this.m_geneDeltaTimeMax;
						isEnd = true;
					}
					RenderUtility.ApplyDissolveBlend(renderers, this.m_geneDeltaTime, this.m_geneDeltaTimeMax, fadeType, RenderUtility.DissolveFadeDirection.BottomToTop, Ease.InCubic, Ease.OutCubic);
					if (isEnd)
					{
						break;
					}
					yield return null;
				}
				OtherExtension.Call(pingPongCallback);
				yield return new WaitForSeconds(waitEndTime);
				this.isGeneShaderAnimation = false;
			}
			else
			{
				this.m_geneDeltaTime = 0f;
				this.isGeneShaderAnimation = true;
				yield return new WaitForSeconds(waitStartTime);
				Renderer[] renderers = base.GetComponentsInChildren<Renderer>();
				bool isEnd = false;
				while (true)
				{
					this.m_geneDeltaTime += RenderUtility.GetDeltaTime();
					if (this.m_geneDeltaTime >= this.m_geneDeltaTimeMax)
					{
						this.m_geneDeltaTime = this.m_geneDeltaTimeMax;
						isEnd = true;
					}
					RenderUtility.ApplyDissolveFade(renderers, this.m_geneDeltaTime, this.m_geneDeltaTimeMax, fadeType, RenderUtility.DissolveFadeDirection.BottomToTop, Ease.InCubic, Ease.OutCubic, Ease.OutCubic);
					if (isEnd)
					{
						break;
					}
					yield return null;
				}
				OtherExtension.Call(pingPongCallback);
				yield return new WaitForSeconds(waitEndTime);
				this.isGeneShaderAnimation = false;
			}
			yield break;
		}

		public void DisableGeneShader()
		{
			Renderer[] renderers = base.GetComponentsInChildren<Renderer>();
			// Stores the result RenderUtility.DisableGeneShader returns, so the next
			// StartGeneShaderAnimationCoroutine can see whether the gene shader is still on.
			this.m_isEnableGeneShader = RenderUtility.DisableGeneShader(renderers, base.gameObject);
			StopLostSe();
		}

		protected void PlayLostSe()
		{
			Vector3 position = base.transform.position;
			// 3D types play at the object's current position and 2D types as loops.
			// LostSeType.None plays nothing and leaves m_lostSeIndex as it was.
			switch (this.m_lostSeType)
			{
			case LostSeType.Normal:
				this.m_lostSeIndex = SingletonMonoBehaviour<SoundManager>.instance.PlaySe3D(se_sys.LOST_01, ref position);
				break;
			case LostSeType.Normal_2d:
				this.m_lostSeIndex = SingletonMonoBehaviour<SoundManager>.instance.PlaySeLoop(se_sys.LOST_01, null);
				break;
			case LostSeType.Long:
				this.m_lostSeIndex = SingletonMonoBehaviour<SoundManager>.instance.PlaySe3D(se_sys.LOST_02, ref position);
				break;
			case LostSeType.Long_2d:
				this.m_lostSeIndex = SingletonMonoBehaviour<SoundManager>.instance.PlaySeLoop(se_sys.LOST_02, null);
				break;
			}
		}

		protected void StopLostSe()
		{
			// A negative index means no lost sound is held, so repeated calls and calls before
			// PlayLostSe do nothing.
			if (this.m_lostSeIndex < 0)
			{
				return;
			}
			switch (this.m_lostSeType)
			{
			case LostSeType.Normal:
			case LostSeType.Long:
				SingletonMonoBehaviour<SoundManager>.instance.StopSe3D(this.m_lostSeIndex);
				break;
			case LostSeType.Normal_2d:
			case LostSeType.Long_2d:
				// A 2D loop stops through StopSeLoop, while a 3D sound stops through StopSe3D.
				SingletonMonoBehaviour<SoundManager>.instance.StopSeLoop(this.m_lostSeIndex, 1000);
				break;
			}
			// Resetting to -1 makes later StopLostSe calls no-ops until PlayLostSe runs again.
			this.m_lostSeIndex = -1;
		}

		/// <summary>
		/// Default length in seconds of the dissolve run by StartGeneShaderAnimationCoroutine.
		/// </summary>
		public static readonly float GENE_REVERSE_TIME_LENGTH = 7.5f;

		public RenderCharacterBloom m_renderCharacterBloom;

		private Renderer[] m_renderers;

		[NonSerialized]
		private bool m_isEnableGeneShader;

		[NonSerialized]
		private bool m_isEnableGeneGroundMeshShader;

		[NonSerialized]
		private float m_geneDeltaTime;

		[NonSerialized]
		private float m_geneDeltaTimeMax = SceneObject.GENE_REVERSE_TIME_LENGTH;

		protected SceneObject.LostSeType m_lostSeType = SceneObject.LostSeType.Normal;

		/// <summary>
		/// Handle returned by SoundManager for the lost sound, or -1 when none is held.
		/// </summary>
		protected int m_lostSeIndex = -1;

		protected enum LostSeType
		{
			None,
			Normal,
			Normal_2d,
			Long,
			Long_2d
		}
	}
}
