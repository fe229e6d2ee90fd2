/*
 * On Awake it merges the bounds of all child renderers into one box and stores the box's center in
 * local space. It also turns on bloom and a ground-mesh shader mode on every child material and
 * collects all child particle systems, inactive ones included. Each frame the box is moved back to
 * world space and tested against the camera planes. The particle objects are shown or hidden only
 * when that visibility result flips.
 */
using UnityEngine;

namespace Garveto
{
	//============================================================
	/** 高レートときに表示するギミック */

	public class RenderMapGeneGroundMeshShader : BaseMonoBehaviour
	{
		private Bounds				m_bounds;					//! AABB
		private Renderer[]			m_renderers;				//! 対象となるrenderer達
		private ParticleSystem[]	m_particles;				//! パーティクル
		private bool				m_isDisp = true;			//! 表示するか

		void	Awake()
		{
			Bounds	bounds = new Bounds();

			m_renderers = GetComponentsInChildren<Renderer>();
			if( m_renderers != null )
			{
				for( int i = 0; i < m_renderers.Length; i++ )
				{
					Renderer	renderer = m_renderers[i];

					// 必要なAABB
					Bounds tempBounds = renderer.bounds;
					// The first renderer seeds the box, so the default zero-size box at the origin
					// is not merged in.
					if( i == 0 ){ bounds = tempBounds; } else { bounds.Encapsulate( tempBounds ); }

					// マテリアル設定
					for( int j = 0; j < renderer.materials.Length; j++ )
					{
						Material	material = renderer.materials[j];
						RenderUtility.EnableBloom( material );
						RenderUtility.EnableFullGeneGroundMeshShader( material );
					}
				}
			}

			// Only the center is stored in local space; the extents stay in world size, so
			// CalcBounds follows the object's position but not its rotation or scale.
			bounds.center = transform.InverseTransformPoint( bounds.center );
			m_bounds = bounds;

			// パーティクル
			m_particles = GetComponentsInChildren<ParticleSystem>( true );
		}

		void	Update()
		{
			// With no particle systems there is nothing to toggle, so the culling test is skipped.
			if( m_particles.IsNullOrEmpty() ){ return; }
			
			bool isDisp = RenderCameraUtility.TestPlanesAABB(CalcBounds());

			// Activation changes only on a visibility edge, so objects are not toggled every
			// frame. Particles on this object itself are switched by their Renderer, so Update
			// keeps running.
			if( isDisp && !m_isDisp )
			{
				for( int i = 0; i < m_particles.Length; i++ )
				{
					if( m_particles[i].gameObject == gameObject ){ m_particles[i].GetComponent<Renderer>().enabled = true; continue; }
					m_particles[i].gameObject.SetActive(true);
				}
				m_isDisp = true;
			}
			else if( !isDisp && m_isDisp )
			{
				for( int i = 0; i < m_particles.Length; i++ )
				{
					if( m_particles[i].gameObject == gameObject ){ m_particles[i].GetComponent<Renderer>().enabled = false; continue; }
					m_particles[i].gameObject.SetActive(false);
				}
				m_isDisp = false;
			}
		}

		private Bounds		CalcBounds()
		{
			// Bounds is a struct, so the stored box is copied; only the copy's center is moved to
			// world space.
			Bounds	retBounds = m_bounds;

			// 中心加算
			Vector3	addCenter = retBounds.center;
			addCenter = transform.TransformPoint(addCenter);
			
			retBounds.center = addCenter;

			return retBounds;
		}
	}
}
