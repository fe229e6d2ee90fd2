/*
 * Freezes a GameObject's hierarchy while PauseManager pauses it and restores it on resume. Each
 * instance registers with PauseManager in Awake and unregisters in OnDestroy. OnPause disables
 * qualifying child Behaviours, stops particle systems and puts moving Rigidbodies to sleep after
 * saving their velocities. OnResume restores all of these and drops the caches. Ignore settings
 * let an object sit out every pause or those matched by given PauseFlag values, and
 * m_pauseTimeScale tells subclasses whether they are frozen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;

namespace Garveto
{
	/// <summary>
	/// ポーズ対象となるゲーム中のオブジェクトのためのビヘイビア
	/// </summary>
	public abstract class PauseMonoBehaviour : BaseMonoBehaviour
	{
		/// <summary>
		/// プロパティ
		/// </summary>
		public PauseFlag ignorePauseFlag
		{
			get
			{
				return this.m_ignorePauseFlag;
			}
		}

		protected virtual void Awake()
		{
			SingletonMonoBehaviour<PauseManager>.instance.AddTarget(this);
		}

		protected virtual void OnDestroy()
		{
			// The cast to UnityEngine.Object uses Unity's equality, which also treats an already
			// destroyed manager as null.
			if ((UnityEngine.Object)SingletonMonoBehaviour<PauseManager>.instance == (UnityEngine.Object)null)
			{
				return;
			}
			SingletonMonoBehaviour<PauseManager>.instance.RemoveTarget(this);
		}

		/// <summary>
		/// ポーズ時に無視する
		/// </summary>
		public void SetIgnoreAllPauseFlag(bool flag)
		{
			this.m_ignoreAllPause = flag;
		}

		/// <summary>
		/// ポーズ時に指定フラグは無視する
		/// </summary>
		public void SetIgnorePauseFlag(PauseFlag flag)
		{
			this.m_ignorePauseFlag = flag;
		}

		/// <summary>
		/// ポーズ時に指定フラグの“以外”を無視する
		/// </summary>
		public void SetIgnorePauseFlagOtherThan(PauseFlag flag)
		{
			// Starts empty and adds each defined PauseFlag value not contained in flag, so every
			// pause kind except those given is ignored.
			this.m_ignorePauseFlag = 0;
			Array values = Enum.GetValues(typeof(PauseFlag));
			for (int i = 0; i < values.Length; i++)
			{
				PauseFlag pauseFlag = (PauseFlag)values.GetValue(i);
				if (!OtherExtension.HasFlag(flag, pauseFlag))
				{
					PauseFlag pauseFlag2 = this.m_ignorePauseFlag;
					this.m_ignorePauseFlag = (pauseFlag2 | pauseFlag);
				}
			}
		}

		/// <summary>
		/// ポーズ時コールバック
		/// </summary>
		public virtual void OnPause()
		{
			// Skips the pause entirely when all pauses are ignored, or when ignore flags are set
			// and IsOtherPause reports false for them.
			if (this.m_ignoreAllPause || (this.m_ignorePauseFlag != 0 && !SingletonMonoBehaviour<PauseManager>.instance.IsOtherPause(this.m_ignorePauseFlag)))
			{
				return;
			}
			// Collection only happens with no cache held, so a second OnPause before OnResume
			// disables or records nothing twice.
			if (this.m_pauseComponents == null)
			{
				// GetComponentsInChildren without includeInactive leaves out inactive objects. The
				// predicate also records particle systems as a side effect.
				this.m_pauseComponents = Array.FindAll<Component>(base.GetComponentsInChildren<Component>(), delegate(Component obj)
				{
					if (obj == null)
					{
						return false;
					}
					Behaviour behaviour = obj as Behaviour;
					// Behaviours already off are left out, so OnResume does not switch on anything
					// that was off before the pause.
					if (behaviour != null && !behaviour.enabled)
					{
						return false;
					}
					// UI, raycasting, camera and obstacle components keep running through the
					// pause.
					if (obj is UIBehaviour || obj is ICanvasRaycastFilter || obj is PhysicsRaycaster || obj is EventTrigger || obj is Camera || obj is MainCameraManager || obj is RenderCameraMain || obj is NavMeshObstacle)
					{
						return false;
					}
					PauseMonoBehaviour pauseMonoBehaviour = obj as PauseMonoBehaviour;
					// Nested PauseMonoBehaviours that sit out this pause are left running.
					if (pauseMonoBehaviour != null && (pauseMonoBehaviour.m_ignoreAllPause || (pauseMonoBehaviour.m_ignorePauseFlag != 0 && !SingletonMonoBehaviour<PauseManager>.instance.IsOtherPause(pauseMonoBehaviour.m_ignorePauseFlag))))
					{
						return false;
					}
					if (obj is ParticleSystem)
					{
						ParticleSystem particleSystem = obj as ParticleSystem;
						if (particleSystem != null)
						{
							ParticleSystem.MainModule main = particleSystem.main;
							// Only systems that are moving are recorded, so a system stopped
							// before the pause stays stopped on resume.
							if (main.simulationSpeed > 0f)
							{
								this.m_particlePauseList.Add(new PauseMonoBehaviour.ParticlePause
								{
									m_particleSystem = particleSystem,
									m_particleSimulationSpeed = main.simulationSpeed
								});
							}
						}
					}
					return true;
				});
				if (this.m_pauseComponents != null)
				{
					if (!OtherExtension.IsNullOrEmpty<PauseMonoBehaviour.ParticlePause>(this.m_particlePauseList))
					{
						for (int i = 0; i < this.m_particlePauseList.Count; i++)
						{
							ParticleSystem.MainModule main = this.m_particlePauseList[i].m_particleSystem.main;
							main.simulationSpeed = 0f;
						}
					}
					// Only Behaviour instances are switched off. Other components stay in the
					// array but are not toggled.
					for (int j = 0; j < this.m_pauseComponents.Length; j++)
					{
						Behaviour behaviour = this.m_pauseComponents[j] as Behaviour;
						if (!(behaviour == null))
						{
							behaviour.enabled = false;
						}
					}
				}
			}
			if (this.m_rgBodies == null)
			{
				// Only awake, non-kinematic bodies are held. Their velocities go into arrays
				// indexed like m_rgBodies before Sleep.
				this.m_rgBodies = Array.FindAll<Rigidbody>(base.GetComponentsInChildren<Rigidbody>(), (Rigidbody obj) => !obj.IsSleeping() && !obj.isKinematic);
				this.m_rgBodyVels = new Vector3[this.m_rgBodies.Length];
				this.m_rgBodyAVels = new Vector3[this.m_rgBodies.Length];
				for (int k = 0; k < this.m_rgBodies.Length; k++)
				{
					this.m_rgBodyVels[k] = this.m_rgBodies[k].velocity;
					this.m_rgBodyAVels[k] = this.m_rgBodies[k].angularVelocity;
					this.m_rgBodies[k].Sleep();
				}
			}
			// Subclasses can multiply elapsed time by this value, which is 0 while paused and 1
			// after OnResume.
			this.m_pauseTimeScale = 0f;
		}

		/// <summary>
		/// ポーズ解除時コールバック
		/// </summary>
		public virtual void OnResume()
		{
			// 他のポーズがかかっている場合はスルーする
			if (SingletonMonoBehaviour<PauseManager>.instance.isAnyPause && SingletonMonoBehaviour<PauseManager>.instance.IsOtherPause(this.m_ignorePauseFlag))
			{
				return;
			}
			if (this.m_pauseComponents != null)
			{
				// ポーズでとめたパーティクルの再開
				if (!OtherExtension.IsNullOrEmpty<PauseMonoBehaviour.ParticlePause>(this.m_particlePauseList))
				{
					for (int i = 0; i < this.m_particlePauseList.Count; i++)
					{
						// Systems destroyed during the pause are skipped. Clearing the list
						// afterwards lets the next pause record fresh speeds.
						if (this.m_particlePauseList[i].m_particleSystem == null)
						{
							continue;
						}
						ParticleSystem.MainModule main = this.m_particlePauseList[i].m_particleSystem.main;
						main.simulationSpeed = this.m_particlePauseList[i].m_particleSimulationSpeed;
					}
					this.m_particlePauseList.Clear();
				}
				for (int j = 0; j < this.m_pauseComponents.Length; j++)
				{
					if (!(this.m_pauseComponents[j] == null))
					{
						Behaviour behaviour = this.m_pauseComponents[j] as Behaviour;
						if (!(behaviour == null))
						{
							// An enabled NavMeshObstacle on the same object is turned off before
							// the agent comes back on.
							if (behaviour is NavMeshAgent)
							{
								NavMeshObstacle component = behaviour.gameObject.GetComponent<NavMeshObstacle>();
								if (component != null && component.enabled)
								{
									component.enabled = false;
								}
							}
							behaviour.enabled = true;
						}
					}
				}
			}
			// Dropping the caches makes the next OnPause collect components and bodies again.
			this.m_pauseComponents = null;
			if (this.m_rgBodies != null)
			{
				for (int k = 0; k < this.m_rgBodies.Length; k++)
				{
					// Bodies destroyed or made kinematic during the pause are skipped. The others
					// wake up and get back their saved velocities.
					if (!(this.m_rgBodies[k] == null) && !this.m_rgBodies[k].isKinematic)
					{
						this.m_rgBodies[k].WakeUp();
						this.m_rgBodies[k].velocity = this.m_rgBodyVels[k];
						this.m_rgBodies[k].angularVelocity = this.m_rgBodyAVels[k];
					}
				}
			}
			this.m_rgBodies = null;
			this.m_rgBodyVels = null;
			this.m_rgBodyAVels = null;
			this.m_pauseTimeScale = 1f;
		}

		private bool m_ignoreAllPause;

		/// <summary>
		/// ポーズ時に無視するフラグ
		/// </summary>
		private PauseFlag m_ignorePauseFlag;

		/// <summary>
		/// ポーズ時にOFFにするコンポーネントのキャッシュ
		/// </summary>
		private Component[] m_pauseComponents;

		/// <summary>
		/// パーティクルの元のシミュレート速度のキャッシュ
		/// </summary>
		private List<PauseMonoBehaviour.ParticlePause> m_particlePauseList = new List<PauseMonoBehaviour.ParticlePause>();

		/// <summary>
		/// Rigidbodyのキャッシュ
		/// </summary>
		private Rigidbody[] m_rgBodies;

		/// <summary>
		/// Rigidbodyのvelocityのキャッシュ
		/// </summary>
		private Vector3[] m_rgBodyVels;

		/// <summary>
		/// Rigidbodyのangularvelocityのキャッシュ
		/// </summary>
		private Vector3[] m_rgBodyAVels;

		/// <summary>
		/// ポーズ状態に応じた時間の倍率（ポーズ中は0）
		/// </summary>
		protected float m_pauseTimeScale = 1f;

		/// <summary>
		/// Pairs a paused particle system with the simulation speed it had before OnPause set it to
		/// 0.
		/// </summary>
		private struct ParticlePause
		{
			public ParticleSystem m_particleSystem;

			public float m_particleSimulationSpeed;
		}
	}
}
