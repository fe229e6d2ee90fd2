/*
 * Attaches a model GameObject under this object, shows or hides it by switching its renderers, and
 * drives its animation through an AnimationController. SetModel parents the model, drops the
 * cached controller, reapplies the stored visibility and then runs the OnSetModel hook. Every
 * animation wrapper goes through the lazy animCtrl getter. When no controller can be resolved, the
 * wrappers do nothing or return a fixed default, and play requests invoke onCancel instead. A
 * coroutine also ramps the _Albedo2ndRate shader parameter across a set of renderers.
 */
using UnityEngine;

namespace Garveto
{
	public class BaseObject : VisualizationObject
	{
		/// <summary>
		/// Model placed by SetModel; null until then, so visibility and animation calls have
		/// nothing to act on.
		/// </summary>
		protected GameObject m_prefabModel;
		protected AnimationController m_animCtrl;
		protected bool m_isVisible = true;
		protected RaycastHit[] m_hitResults = new RaycastHit[32];
		protected Collider[] m_overlapResults = new Collider[32];

		//============================================================================
		// モデル表示非表示
		//============================================================================
		public bool isVisible
		{
			set
			{
				// The value is stored even when no model is set yet, so SetModel can apply it to
				// the model that arrives later.
				SetVisible(m_prefabModel, value);
				m_isVisible = value;
			}

			get { return m_isVisible; }
		}

		protected static void SetVisible(GameObject model, bool visible)
		{
			if (model == null) return;

			// Inactive children are included, so their renderers also get the new state. Only
			// Renderer.enabled changes; the GameObjects keep their active state.
			Renderer[] renderers = model.GetComponentsInChildren<Renderer>(true);
			if (renderers == null) return;
			for (int i = 0; i < renderers.Length; i++) renderers[i].enabled = visible;
		}

		//============================================================================
		// モデルプレハブ
		//============================================================================
		public GameObject prefabModel { get { return m_prefabModel; } }

		//============================================================================
		// RayCastの結果
		//============================================================================
		public RaycastHit[] hitResults { get { return m_hitResults; } private set { m_hitResults = value; } }
		public Collider[] overlapResults { get { return m_overlapResults; } private set { m_overlapResults = value; } }

		//============================================================================
		// アニメーションコントローラ
		//============================================================================
		public AnimationController animCtrl
		{
			get
			{
				// Resolved lazily and cached. The cache is cleared when SetModel swaps the
				// model, so the current model's controller is used.
				if (m_animCtrl == null) m_animCtrl = GetAnimationController(m_prefabModel);
				return m_animCtrl;
			}
		}

		protected static AnimationController GetAnimationController(GameObject model)
		{
			if (model == null) return null;

			AnimationController animCtrl = null;
			// An existing AnimationController anywhere under the model is preferred. Otherwise one
			// is added onto the GameObject of the first Animator found, and null is returned if
			// there is neither.
			animCtrl = model.GetComponentInChildren<AnimationController>();
			if (animCtrl == null)
			{
				Animator anim = model.GetComponentInChildren<Animator>();
				if (anim != null) animCtrl = anim.gameObject.AddComponent<AnimationController>();
			}

			return animCtrl;
		}

		public virtual void SetModel(GameObject model)
		{
			if (model == null) return;

			// worldPositionStays is false, so the model keeps its local position, rotation and
			// scale, now measured from this object.
			model.transform.SetParent(transform, false);
			m_prefabModel = model;
			m_animCtrl = null;

			// Reapplies the stored flag so a model swapped in while hidden starts hidden too.
			isVisible = m_isVisible;

			// Runs last, so an override sees the model already parented, visible as stored and
			// with the cache cleared.
			OnSetModel(model);
		}

		protected virtual void OnSetModel(GameObject model) { }

		//============================================================================
		public void SetAnimationSpeed(float animSpeed)
		{
			if (animCtrl == null) return;

			animCtrl.SetSpeed(animSpeed);
		}

		public void PlayAnimation(string stateName, 
			bool crossFade = true, float crossFadeDuration = 0.1f, float animSpeed = 1f, float normalizedTime = 0f,
			System.Action onStart = null, System.Action onFinish = null, System.Action onCancel = null)
		{
			if (animCtrl == null)
			{
				// With no controller the play request is reported as cancelled, so callers waiting
				// on a callback are not left hanging.
				onCancel.Call();
				return;
			}

			animCtrl.Play(stateName, crossFade, crossFadeDuration, animSpeed, normalizedTime, onStart, onFinish, onCancel);
		}

		public void PlayOverrideAnimation(string stateName,
			bool crossFade = true, float crossFadeDuration = 0.1f, float animSpeed = 1f, float normalizedTime = 0f,
			System.Action onStart = null, System.Action onFinish = null, System.Action onCancel = null)
		{
			if (animCtrl == null)
			{
				onCancel.Call();
				return;
			}

			AnimationClip clip = null;
			// The clip path comes from the override controller's name and the state name.
			string path = SingletonMonoBehaviour<ResourcesManager>.instance.GetAnimationClipPath(animCtrl.overrideCtrl.name, stateName);
			// The clip is taken from assets already held if possible. Otherwise it is loaded
			// synchronously in the Dynamic category, and if that also fails the request is
			// cancelled.
			if (SingletonMonoBehaviour<ResourcesManager>.instance.GetAsset<AnimationClip>(path, out clip))
				animCtrl.PlayOverride(stateName, clip, crossFade, crossFadeDuration, animSpeed, normalizedTime, onStart, onFinish, onCancel);
			else if (SingletonMonoBehaviour<ResourcesManager>.instance.LoadSync<AnimationClip>(path, out clip, ResourcesLoadCategory.Dynamic))
				animCtrl.PlayOverride(stateName, clip, crossFade, crossFadeDuration, animSpeed, normalizedTime, onStart, onFinish, onCancel);
			else
				onCancel.Call();
		}

		public bool IsPlayingAnimation(string stateName)
		{
			// Plain string equality against the state name the controller reports as playing.
			return animCtrl != null && animCtrl.GetPlayingAnimationStateName() == stateName;
		}

		public bool IsAnimationTransition()
		{
			if (animCtrl == null) return false;
			return animCtrl.isTransition;
		}

		public bool HasAnimationState(string stateName)
		{
			if (animCtrl == null) return false;
			return animCtrl.HasState(stateName);
		}

		public string GetPlayingAnimationClipName()
		{
			return animCtrl != null ? animCtrl.GetPlayingAnimationClipName() : string.Empty;
		}

		public void AnimationPause()
		{
			if (animCtrl == null) return;
			animCtrl.Pause();
		}

		public void AnimationResume()
		{
			if (animCtrl == null) return;
			animCtrl.Resume();
		}

		public void StopPlayingAnimation()
		{
			if (animCtrl == null) return;
			animCtrl.StopPlayingAnimation();
		}

		public AnimatorStateInfo GetAnimatorStateInfo()
		{
			if (animCtrl == null) return new AnimatorStateInfo();
			return animCtrl.stateInfo;
		}

		public AnimatorCullingMode GetAnimatorCullingMode()
		{
			if (animCtrl == null) return AnimatorCullingMode.AlwaysAnimate;
			return animCtrl.cullingMode;
		}

		public void SetAnimatorCullingMode(AnimatorCullingMode cullingMode)
		{
			if (animCtrl == null) return;
			animCtrl.cullingMode = cullingMode;
		}

		public System.Collections.IEnumerator SetAlbedo2ndRateCoroutine(Renderer[] renderers, float time, float fromRate, float toRate, System.Action finish = null)
		{
			if (renderers == null) yield break;
			// A zero duration applies the target rate at once and finishes in the same call.
			if (time.SafeEquals(0f))
			{
				RenderUtility.ApplyShaderParameterTraverse(renderers, RenderShaderPropertyID.ShaderPropertyID._Albedo2ndRate, toRate);
				finish.Call();
				yield break;
			}
			float timeCount = 0f;
			float rate = fromRate;
			// Rate change per second. For example, 0 to 1 over 0.5 s gives 2 per second, so five
			// frames of 0.1 s step 0.2, 0.4 … 1.0.
			float addRate = (toRate - fromRate) / time;

			RenderUtility.ApplyShaderParameterTraverse(renderers, RenderShaderPropertyID.ShaderPropertyID._Albedo2ndRate, rate);
			while (timeCount < time)
			{
				// Steps use GameManager's deltaTime, not Unity's Time class.
				float deltaTime = SingletonMonoBehaviour<GameManager>.instance.deltaTime;
				rate += addRate * deltaTime;
				RenderUtility.ApplyShaderParameterTraverse(renderers, RenderShaderPropertyID.ShaderPropertyID._Albedo2ndRate, rate);
				timeCount += deltaTime;
				yield return null;
			}

			// Writes the exact target after the loop, so any overshoot from the last frame's step
			// is removed. A negative time skips the loop and lands here in the same frame.
			RenderUtility.ApplyShaderParameterTraverse(renderers, RenderShaderPropertyID.ShaderPropertyID._Albedo2ndRate, toRate);
			finish.Call();
		}

		public void SetAlbedo2ndRate()
		{
			// Without includeInactive, only renderers on active objects are set to the full rate
			// of 1.
			Renderer[] arr = gameObject.GetComponentsInChildren<Renderer>();
			if (arr == null) return;
			RenderUtility.ApplyShaderParameterTraverse(arr, RenderShaderPropertyID.ShaderPropertyID._Albedo2ndRate, 1f);
		}
	}
}
