/*
 * Groups a static model. It pauses and resumes its own child particle systems with the render
 * manager's pause callback. At Start it builds a world bounding box from child renderers and sets
 * bloom and shader LOD on their materials. Each frame it shows or hides all direct children
 * depending on whether that box passes the camera frustum test. m_dispFlag is 1 when shown and 0
 * when hidden, and it starts at 1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// スタティックモデルグループ情報.
	/// </summary>
	public class RenderStaticObjectGroup : BaseMonoBehaviour
	{
		//モデルのパーティクルリスト
		private List<ParticleSystem> m_mapParticleList = new List<ParticleSystem>();
		//センター
		private Transform m_center;
		//バウンディング
		private Bounds m_bounds;
		//カリング
		public bool m_culling;
		//バウンディングによる表示非表示フラグ
		private int	m_dispFlag = 1;

		/// <summary>
		/// モデルのセンターの取得.
		/// </summary>
		public Transform center { get { return this.m_center; } }

		/// <summary>
		/// バウンディングボックスの取得と設定.
		/// </summary>
		public Bounds bounds
		{
			get { return this.m_bounds; }
			set { this.m_bounds = value; }
		}

		/// <summary>
		/// 子要素のレンダラー群.
		/// </summary>
		public Renderer[] childRenderers
		{
			get
			{
				if (this.gameObject == null)
				{
					return null;
				}
				return this.gameObject.GetComponentsInChildren<Renderer>();
			}
		}

		/// <summary>
		/// シーンセットアップ処理（コア）.
		/// </summary>
		public void InitializeSceneSetUpCore()
		{
			if (this.gameObject != null)
			{
				// パーティクルリスト作成
				ParticleSystem[] systems = this.gameObject.GetComponentsInChildren<ParticleSystem>();

				if (!OtherExtension.IsNullOrEmpty(systems))
				{
					for (int i = 0; i < systems.Length; i++)
					{
						// 親にエフェクトコンポーネントを持っているパーティクルは除外する
						RenderEffectUnit[] components = systems[i].gameObject.GetComponentsInParent<RenderEffectUnit>();

						// An empty result means neither the system's object nor any ancestor has a
						// RenderEffectUnit, so only map particles are collected.
						if (components != null && components.Length <= 0)
						{
							this.m_mapParticleList.Add( systems[i] );
						}

					}
				}


			}
		}

		/// <summary>
		/// シーン終了処理（コア）.
		/// </summary>
		public void TerminateSceneCore()
		{
			// Later pause events then find an empty list and touch nothing.
			this.m_mapParticleList.Clear();
		}

		/// <summary>
		/// 初期化処理.
		/// </summary>
		void Awake()
		{
			// Registered here and unregistered in OnDestroy, so the callback never outlives the
			// component.
			RenderManager.RegistPauseCallback(OnPause);
		}

		/// <summary>
		/// 終了処理.
		/// </summary>
		void OnDestroy()
		{
			RenderManager.UnRegistPauseCallback(OnPause);
		}

		/// <summary>
		/// ポーズ切り替え時.
		/// </summary>
		/// <param name="isPause"></param>
		void OnPause(bool isPause)
		{
			// 一時停止してパーティクルが残っているのも気持ち悪いので
			// パーティクルは再生を止めちゃう措置
			if (!OtherExtension.IsNullOrEmpty(this.m_mapParticleList))
			{
				// 再生中一時停止を適用
				for (int i = 0; i < m_mapParticleList.Count; i++)
				{
					// Systems destroyed after collection compare equal to null and are skipped.
					if (this.m_mapParticleList[i] == null)
					{
						continue;
					}

					if (isPause)
					{
						if (!this.m_mapParticleList[i].isPaused)
						{
							this.m_mapParticleList[i].Pause(true);
						}
					}
					else
					{
						if (this.m_mapParticleList[i].isPaused)
						{
							// Only systems that are paused are resumed, so systems that were
							// stopped stay stopped.
							this.m_mapParticleList[i].Play(true);
						}
					}
				}
			}
		}

		/// <summary>
		/// 開始処理.
		/// </summary>
		void Start()
		{
			// バウンディングボックスの更新
			Bounds boundsAll = new Bounds();
			bool hasBounds = false;

			Renderer[] renderers = this.childRenderers;
			if (renderers != null)
			{
				for (int i = 0; i < renderers.Length; i++)
				{
					Bounds boundsSingle = renderers[i].bounds;
					if (!hasBounds)
					{
						boundsAll = boundsSingle;
						hasBounds = true;
					}
					else
					{
						boundsAll.Encapsulate(boundsSingle);
					}

					for (int j = 0; j < renderers[i].materials.Length; j++)
					{
						Material material = renderers[i].materials[j];
						RenderUtility.EnableBloom(material);
						RenderUtility.SetShaderLOD(material);
					}
				}
			}

			// Grows any bounds already set on the property rather than replacing them; unset
			// bounds are replaced by the children's box, so the origin is not taken in.
			if (hasBounds)
			{
				// A default Bounds means none was set through the property, so the children's box
				// replaces it.
				if (this.m_bounds == new Bounds())
				{
					this.m_bounds = boundsAll;
				}
				else
				{
					this.m_bounds.Encapsulate(boundsAll);
				}
			}

		}

		/// <summary>
		/// 更新処理.
		/// </summary>
		void Update()
		{
			// バウンディングボックスとカメラの判定
			bool isInside = RenderCameraUtility.TestPlanesAABB(this.m_bounds);

			// The flag check limits SetActive calls to transitions; with the initial flag of 1,
			// the first frame acts only if the box is outside.
			if (isInside && this.m_dispFlag != 1)
			{
				// 表示
				for (int i = 0; i < this.transform.childCount; ++i)
				{
					// Only direct children are toggled; deeper objects follow through the
					// hierarchy.
					GameObject childObj = this.transform.GetChild(i).gameObject;
					childObj.SetActive(true);
				}
				this.m_dispFlag = 1;

			}
			else if (!isInside && this.m_dispFlag != 0)
			{
				// 消去
				for (int i = 0; i < this.transform.childCount; ++i)
				{
					GameObject childObj = this.transform.GetChild(i).gameObject;
					childObj.SetActive(false);
				}
				this.m_dispFlag = 0;
			}
		}

	}
}
