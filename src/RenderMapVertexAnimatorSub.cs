/*
 * Writes a per-vertex value into the fourth UV channel of child meshes and pushes the animator's
 * vector and texture into their materials, as a one-shot step. Start collects child renderers
 * whose shared materials expose one of the map vertex animation shader properties, then their
 * instance materials. It calls UpdateMaterial before UpdateMesh and then destroys itself on every
 * path. Setup is skipped when the animator has a cut-scene texture scene. The static helpers take
 * the animator, renderers and materials as arguments, so other code can call them without this
 * component.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// マップ用頂点出力シーン
	/// 基本的には１つのマップオブジェクト、単一シェーダを対象に使用する
	/// </summary>
	public class RenderMapVertexAnimatorSub : BaseMonoBehaviour
	{
		/// <summary>
		/// Start reads m_animationTextureScene from this without a null check, so it must be
		/// assigned before Start runs.
		/// </summary>
		[SerializeField]
		private RenderMapVertexAnimator	m_animator = null;　// アニメーター
		/// <summary>
		/// Becomes the x component of every UV4 value written by UpdateMesh; y holds the curve
		/// rate.
		/// </summary>
		[SerializeField]
		private float					m_textureU = 0.0f;	// テクスチャの横軸

		/// <summary>
		/// Filled by Start from GetMaterials and GetMeshRenderers and cleared to null by
		/// DeleteRenderer.
		/// </summary>
		List<Material>		m_materials = null;
		List<MeshRenderer>	m_renderers = null;

		public RenderMapVertexAnimator animator	{ get { return this.m_animator; }	set { this.m_animator = value; } }
		public float textureU { get { return this.m_textureU; } set { this.m_textureU = value; } }

		/// <summary>
		/// 動作メッシュ出力更新
		/// </summary>
		public static bool UpdateMesh( RenderMapVertexAnimator animator, List<MeshRenderer> renderers, float textureU )
		{
			// Returns false only for a null argument; meshes that are unreadable or have no
			// vertices are skipped and still count as success.
			if ( animator == null) { return false; }
			if ( renderers == null ) { return false; }

			// The first pass unions the bounds of all meshes, so the curve parameter is normalised
			// across the whole group rather than per mesh.
			Bounds bounds = new Bounds(Vector3.zero,Vector3.zero);
			List<Mesh> meshList = new List<Mesh>();
			int count = 0;
			for (int j = 0; j < renderers.Count; j++ )
			{
				MeshFilter meshFilter = renderers[j].GetComponent<MeshFilter>();
				Mesh mesh = null;
				mesh = meshFilter.mesh;
				if ( mesh != null )
				{
					// The first mesh seeds the box so the zero-size box at the origin is never
					// encapsulated; merging it would stretch the box to include the origin.
					if ( count <= 0 )
					{
						// バウンディングボックス取得
						bounds = new Bounds(mesh.bounds.center, mesh.bounds.size);
					}
					else
					{
						// 複数メッシュの場合
						bounds.Encapsulate(mesh.bounds);
					}
					count++;
					meshList.Add(mesh);				
				}			
			}

			for (int j = 0; j < meshList.Count; j++)
			{
				Mesh mesh = meshList[j];
				// 出力型がreadOnlyならこの先処理しない
				if (mesh.isReadable == false)
				{
					continue;
				}

				int size = mesh.vertices.Length;

				if (size > 0)
				{
					Vector2[] vectors = new Vector2[size];

					for (int i = 0; i < vectors.Length; i++)
					{
						// Stays 1 when there is no curve or m_alphaWrite is neither axis, leaving
						// only the random rate.
						float curveRate = 1.0f;

						if (animator.m_alphaCurve != null)
						{
							switch (animator.m_alphaWrite)
							{
								// AxisYに極性を求める
								case RenderMapVertexAnimator.AlphaWrite.AxisY:
									// Maps the vertex height to 0..1 inside the union box: with
									// min.y 0 and size.y 4, a vertex at y 1 evaluates the curve at
									// 0.25.
									curveRate = animator.m_alphaCurve.Evaluate((mesh.vertices[i].y - bounds.min.y) / bounds.size.y);
									break;								
								// AxisXに極性を求める
								case RenderMapVertexAnimator.AlphaWrite.AxisX:
									curveRate = animator.m_alphaCurve.Evaluate((mesh.vertices[i].x - bounds.min.x) / bounds.size.x);
									break;
								default:
									break;
							}
							
						}

						// エフェクト再生ごとで乱数にて揺らぎをかける
						curveRate = curveRate * animator.GetCurveRandomRate();

						// GetCurveRandomRate is called once per vertex, and its result scales the
						// curve value.
						vectors[i] = new Vector2(textureU, curveRate);
					}
					// Assigning uv4 replaces the whole channel with one entry per vertex.
					mesh.uv4 = vectors;
				}
			}
			return true;
		}

		/// <summary>
		/// 動作マテリアル更新
		/// </summary>
		public static bool UpdateMaterial( RenderMapVertexAnimator animator, Texture2D tex, List<Material> materials )
		{
			// The same vector and texture go to every material in the list.
			if ( animator == null ) { return false; }
			if ( materials == null ) { return false; }

			Vector4 vec = animator.m_animationVector;

			for( int i = 0; i < materials.Count; ++i )
			{
				Material material = materials[i];

				int propertyIdVector = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._MapVextexAnimationVector);
				material.SetVector( propertyIdVector, vec );
				int propertyIdTex = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._MapVextexAnimationTex);
				material.SetTexture( propertyIdTex, tex );
			}
			return true;
		}

		/// <summary>
		/// メッシュレンダラーの取得
		/// </summary>
		public static List<MeshRenderer> GetMeshRenderers(GameObject gameObject)
		{
			// Returns null rather than an empty list when nothing qualifies; Start treats null as
			// nothing to animate.
			if (gameObject == null) { return null; }

			List<MeshRenderer> renderers = new List<MeshRenderer>();
			// 子オブジェクトを対象とする
			MeshRenderer[] instances = gameObject.GetComponentsInChildren<MeshRenderer>();

			if ( instances != null && instances.Length > 0 )
			{
				for ( int i = 0; i < instances.Length; ++i )
				{
					MeshRenderer renderer = instances[i];

					// 利用するシェーダーではない場合は除外する
					if ( !IsEnableAnimation( renderer ) )
					{
						continue;
					}

					// Keeps a renderer from being added twice.
					if ( !renderers.Contains( renderer ) )
					{
						renderers.Add( renderer );
					}
				}
				if ( renderers.Count <= 0 )
				{
					return null;
				}
				return renderers;
			}

			return null;
		}

		/// <summary>
		/// マテリアルの取得
		/// </summary>
		public static List<Material> GetMaterials(List<MeshRenderer> renderers)
		{
			// Filters on the instance materials from renderer.materials, whereas IsEnableAnimation
			// checks sharedMaterials.
			if ( renderers == null ) { return null; }

			List<Material> materials = new List<Material>();

			if ( materials != null )
			{
				for ( int i = 0; i < renderers.Count; ++i )
				{
					MeshRenderer renderer = renderers[i];

					for ( int j = 0; j < renderer.materials.Length; ++j )
					{
						Material material = renderer.materials[j];

						// 利用するシェーダーではない場合は除外する
						for ( int k = 0; k < RenderShaderPropertyID.GetMapVertexAnimationShaderPropertyIDNum(); ++k )
						{
							int propertyId = RenderShaderPropertyID.GetMapVertexAnimationShaderPropertyID(k);

							// Once a material is added, break leaves the property loop, so each
							// material is tested until its first matching property.
							if ( !materials.Contains( material ) && material.HasProperty(propertyId) )
							{
								materials.Add( material );
								break;
							}
						}
					}
				}
				if ( materials.Count <= 0 )
				{
					return null;
				}
				return materials;
			}

			return null;
		}

		/// <summary>
		/// Every path ends in Destroy(this), so the UV4 data and material values outlive the
		/// component.
		/// </summary>
		void Start()
		{
			// カットシーン再生時は除外
			if( this.m_animator.m_animationTextureScene != null)
			{
				// 親を削除
				Destroy(this);
				return;
			}

			this.m_renderers = RenderMapVertexAnimatorSub.GetMeshRenderers(this.gameObject);
			if ( this.m_renderers == null ) 
			{
				// 親を削除
				Destroy(this);
				return;
			}
			this.m_materials = RenderMapVertexAnimatorSub.GetMaterials(this.m_renderers);
			if ( this.m_materials == null )
			{
				// 親を削除
				Destroy(this);
				return;
			}

			RenderMapVertexAnimatorSub.UpdateMaterial(this.m_animator,this.m_animator.animationTexture,this.m_materials);

			if ( !RenderMapVertexAnimatorSub.UpdateMesh( this.m_animator, this.m_renderers, this.m_textureU ) )
			{
				Destroy(this);
				return;
			}
			// 親を削除
			Destroy(this);
		}
	
		/// <summary>
		/// Runs after each Destroy(this) in Start and DeleteRenderer.
		/// </summary>
		protected void OnDestroy()
		{
			RenderUtility.RemoveEmptyGameObject(gameObject);
		}

		/// <summary>
		/// 利用可能かどうか
		/// </summary>
		public static bool IsEnableAnimation(GameObject gameobject)
		{
			// True when at least one child renderer passes the single-renderer check.
			MeshRenderer[] renderers = gameobject.GetComponentsInChildren<MeshRenderer>();
			if (renderers == null || renderers.Length <= 0)
			{
				return false;
			}
			for (int i = 0; i < renderers.Length; ++i )
			{
				MeshRenderer renderer = renderers[i];

				if (RenderMapVertexAnimatorSub.IsEnableAnimation( renderer))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 利用可能かどうか
		/// </summary>
		static private bool IsEnableAnimation(MeshRenderer renderer)
		{

			// Renderers set to ShadowsOnly are rejected before any material is checked.
			if (renderer == null || renderer.shadowCastingMode == UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly)
			{
				return false;
			}
			for (int j = 0; j < renderer.sharedMaterials.Length; ++j)
			{
				Material material = renderer.sharedMaterials[j];

				// 利用するシェーダーではない場合は除外する
				for (int k = 0; k < RenderShaderPropertyID.GetMapVertexAnimationShaderPropertyIDNum(); ++k)
				{
					int propertyId = RenderShaderPropertyID.GetMapVertexAnimationShaderPropertyID(k);

					if (material.HasProperty(propertyId))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// レンダラーの削除
		/// </summary>
		public void DeleteRenderer()
		{
			// Destroys each collected renderer along with its MeshFilter, then this component.
			for (int i = 0; i < this.m_renderers.Count; i++)
			{
				//マップアニメーション対象のみ削除
				if( this.m_renderers[i].GetComponent<MeshFilter>() != null)
				{
					Destroy(this.m_renderers[i].GetComponent<MeshFilter>());

				}				
				Destroy(this.m_renderers[i]);
			}
			this.m_materials = null;
			this.m_renderers = null;

			Destroy(this);
		}
	}
}
