/*
 * Builds a rain mesh once in Start: for each of pointNum points, three vertices share one random
 * position inside a cube of ±range. The vertices differ in color alpha, uv1, random velocity
 * offsets in uv2 and a 0..99 index in uv3, and the mesh is drawn with the system rain shader
 * material. Each frame Update sends the shader the range, an accumulated fall offset and speed, a
 * point ahead of the camera, a previous/current camera matrix, and the color, random and density
 * values. The fall offset wraps between 0 and 2×range with random jitter, and isEnd is true only
 * on the frame it wraps; RenderMapRain uses that to swap objects. Settings must be set before
 * Start, because pointNum, range and speed are read there.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	//============================================================
	//! 雨

	public class RenderMapRainObject : BaseMonoBehaviour
	{
		private Vector3[]								m_vertices;
		private int[]									m_indices;
		private Color[]									m_colors;
		private Vector2[]								m_uv1s;
		private Vector2[]								m_uv2s;
		private List<Vector2>							m_uv3s = new List<Vector2>();

		private float									m_range = 24.0f;
		private float									m_rangeReciprocal;

		private Vector3									m_move = new Vector3( 0, 0, 0 );
		/// <summary>
		/// A negative default speed makes the offset fall, using the move &lt; 0 branch in Update.
		/// </summary>
		private float									m_rainDropSpeed = - 1.0f;
		private float									m_rainDropSpeedRandom;

		private RenderResourceMaterial					m_material;
		private Color									m_color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		private int										m_pointNum = 2048;
		private Matrix4x4								m_prevViewMatrix;
		private float									m_random;
		private float									m_density = 100;
		private float									m_rainDropSpeedRate = 1.0f;
		private bool									m_isEnd;
		private Vector3									m_euler = Vector3.zero;
		private bool									m_isDisp = true;


		public Color		color
		{
			get{ return m_color; }
			set { m_color = value; }
		}
		
		public int		pointNum
		{
			get{ return m_pointNum; }
			set { m_pointNum = value; }
		}
		
		public float		range
		{
			get{ return m_range;  }
			set { m_range = value; }
		}
		
		public float		rainDropSpeed
		{
			get{ return m_rainDropSpeed;  }
			set { m_rainDropSpeed = value; }
		}
		
		public float		density
		{
			get{ return m_density; }
			set{ m_density = value; }
		}
		
		public float		rainDropSpeedRate
		{
			get{ return m_rainDropSpeedRate; }
			set{ m_rainDropSpeedRate = value; }
		}
		
		public Vector3		euler
		{
			get{ return m_euler; }
			set{ m_euler = value; }
		}
		
		public bool		isEnd
		{
			get { return m_isEnd; }
		}

		public bool		isDisp
		{
			set {
					m_isDisp = value;
					Renderer	renderer = this.gameObject.GetComponent<Renderer>();
					if( renderer == null ){ return; }
					
					renderer.enabled = value;
				}
		}

		private void	Start()
		{
			// Range must be non-zero: 24 gives a reciprocal of about 0.0417.
			m_rangeReciprocal = 1.0f / m_range;

			// With pointNum of 0 or less no mesh or renderer is added, and Update only advances
			// the offset.
			if( m_pointNum > 0 )
			{
				// Three vertices per point: the default 2048 points give 6144 vertices and
				// indices.
				m_vertices = new Vector3[ m_pointNum * 3];
				m_indices = new int[ m_pointNum * 3 ];
				m_colors = new Color[ m_pointNum * 3];
				m_uv1s = new Vector2[ m_pointNum * 3];
				m_uv2s = new Vector2[ m_pointNum * 3];
				
				for( int i = 0; i < m_pointNum; i++)
				{
					float	x = Common.RandomRange(-m_range, m_range );
					float	y = Common.RandomRange(-m_range, m_range );
					float	z = Common.RandomRange(-m_range, m_range );
					
					Vector3 center = new Vector3(x, y, z);
					
					// All three vertices of a triangle share one position, so in the mesh it has
					// no area; only the per-vertex color, uv1 and uv2 values tell them apart.
					m_vertices[ i*3 ] = center;
					m_vertices[ i*3+1 ] = center;
					m_vertices[ i*3+2 ] = center;
					
					m_indices[ i*3 ] = i*3;
					m_indices[ i*3+1 ] = i*3+1;
					m_indices[ i*3+2 ] = i*3+2;
					
					m_colors[ i*3 ] =  new Color(1.0f, 1.0f, 1.0f, 0 );
					m_colors[ i*3+1 ] =  new Color(1.0f, 1.0f, 1.0f, 1 );
					m_colors[ i*3+2 ] =  new Color(1.0f, 1.0f, 1.0f, 0 );

					m_uv1s[ i*3 ] = new Vector2( 1, 0);
					m_uv1s[ i*3+1 ] = new Vector2( 1, 0);
					m_uv1s[ i*3+2 ] = new Vector2( 0, 1 );
					
					float	vel_x0 = 0;
					float	vel_y0 = 0;
					
					// The first vertex has zero velocity, the second a random offset within ±10%
					// (x) and ±5% (y) of the speed, and the third within ±7.5% and ±2.5%.
					float	vel_x = Common.RandomRange(-m_rainDropSpeed*0.1f, m_rainDropSpeed*0.1f );
					float	vel_y = Common.RandomRange(-m_rainDropSpeed*0.05f, m_rainDropSpeed*0.05f );
					
					float	vel_x2 = Common.RandomRange(-m_rainDropSpeed*0.075f, m_rainDropSpeed*0.075f );
					float	vel_y2 = Common.RandomRange(-m_rainDropSpeed*0.025f, m_rainDropSpeed*0.025f );
					
					m_uv2s[ i*3 ] = new Vector2( vel_x0, vel_y0 );
					m_uv2s[ i*3+1 ] = new Vector2( vel_x, vel_y );
					m_uv2s[ i*3+2 ] = new Vector2( vel_x2, vel_y2 );

					// Points cycle through indices 0..99, so point 205 gets 5.
					float	sample_text = i %100;
					m_uv3s.Add( new Vector2(sample_text, 0 ) );
					m_uv3s.Add( new Vector2(sample_text, 0 ) );
					m_uv3s.Add( new Vector2(sample_text, 0 ) );
				}

				Mesh	mesh = new Mesh();
				if(  mesh != null )
				{
					mesh.name = "rain";
					mesh.vertices = m_vertices;
					mesh.colors = m_colors;
					mesh.uv = m_uv1s;
					mesh.uv2 = m_uv2s;
					mesh.SetUVs(2, m_uv3s);
					// The very large bounds keep Unity from frustum-culling the mesh when the
					// camera turns away from the object's origin.
					mesh.bounds = new Bounds(Vector3.zero, Vector3.one * 99999.9f);
					
					MeshFilter	meshFilter = this.gameObject.AddComponent<MeshFilter>();
					if( meshFilter != null )
					{
						meshFilter.sharedMesh = mesh;
						// Reading meshFilter.mesh gives this filter its own mesh instance, and the
						// triangle indices are set on that instance.
						meshFilter.mesh.SetIndices(m_indices, MeshTopology.Triangles, 0);
					}
					
					MeshRenderer	meshRenderer = this.gameObject.AddComponent<MeshRenderer>();
					if( meshRenderer != null )
					{
						m_material = new RenderResourceMaterial(RenderResourceShaderCache.E_SHADER_TYPE.SYSTEM_RAIN );
						if( m_material != null )
						{
							meshRenderer.sharedMaterial = m_material.material;
						}
					}
				}
			}
			
			// Identity is kept when no camera manager exists yet, and it is replaced at the end of
			// the first Update.
			m_prevViewMatrix = Matrix4x4.identity;
			MainCameraManager	cameraManager = SingletonMonoBehaviour<MainCameraManager>.instance;
			if( cameraManager != null )
			{
				m_prevViewMatrix = cameraManager.camera.worldToCameraMatrix;
			}
		}

		private void	Update()
		{
			MainCameraManager	cameraManager = SingletonMonoBehaviour<MainCameraManager>.instance;
			if( cameraManager == null ){ return; }
			
			Camera	camera = cameraManager.camera;
			if( camera == null ){ return; }

			// rotation
			this.transform.rotation = Quaternion.Euler(m_euler);
			
			// 移動量
			float	move = m_rainDropSpeed*m_rainDropSpeedRate + m_rainDropSpeedRandom*m_rainDropSpeedRate;
			
			// 描画
			Renderer	renderer = this.gameObject.GetComponent<Renderer>();
			if( renderer != null )
			{
				Vector3	targetPosition = camera.transform.TransformPoint(Vector3.forward*m_range);
				
				Matrix4x4	nowMat = camera.cameraToWorldMatrix;
				// Previous world-to-camera times current camera-to-world maps points from this
				// frame's camera space into last frame's camera space.
				Matrix4x4	prevMat = m_prevViewMatrix * nowMat;
				
				renderer.material.SetFloat("_Range", m_range );
				renderer.material.SetFloat("_RangeReciprocal", m_rangeReciprocal );

				renderer.material.SetVector("_MoveTotal", m_move);
				renderer.material.SetFloat("_Move", move );
				
				renderer.material.SetVector( "_TargetPosition", targetPosition );
				renderer.material.SetMatrix("_PrevInvMatrix", prevMat );
				renderer.material.SetColor("_Color", m_color );
				renderer.material.SetFloat("_Rand", m_random );
				renderer.material.SetFloat("_Density", m_density );
				// Applied every frame, so the renderer stays hidden while isDisp is false or
				// density is 0, whatever the isDisp setter last did.
				renderer.enabled = ( m_isDisp && m_density > 0 );
			}
			
			// Cleared each frame, so isEnd is true only on the frame the offset wraps.
			m_isEnd = false;
			
			m_move.y += move;
			if( move < 0 )
			{
				// When falling drops the offset below 0, it restarts near the top: with range 24,
				// y becomes 48 ± 4.8, and x and z become ±4.8.
				if( m_move.y < 0 )
				{
					float	x = Common.RandomRange(-m_range*0.2f, m_range*0.2f );
					float	y = Common.RandomRange(-m_range*0.2f, m_range*0.2f );
					float	z = Common.RandomRange(-m_range*0.2f, m_range*0.2f );
					
					m_move.x = x;
					m_move.y = m_range*2 + y;
					m_move.z = z;
					
					// The random value is scaled by the speed rate only in the falling branch.
					m_random = Common.RandomRange(0, 1 )*m_rainDropSpeedRate;
					
					// The new speed offset is within ±10% of speed × rate; -1 at rate 1 gives
					// -0.1..0.1.
					m_rainDropSpeedRandom = Common.RandomRange( m_rainDropSpeed*m_rainDropSpeedRate*0.1f, -m_rainDropSpeed*m_rainDropSpeedRate*0.1f );

					m_isEnd = true;
				}
			}
			else if( move > 0 )
			{
				// Rising speed wraps the other way: past 2×range (48 for range 24), the offset
				// restarts near 0.
				if( m_move.y > m_range*2 )
				{
					float	x = Common.RandomRange(-m_range*0.2f, m_range*0.2f );
					float	y = Common.RandomRange(-m_range*0.2f, m_range*0.2f );
					float	z = Common.RandomRange(-m_range*0.2f, m_range*0.2f );
					
					m_move.x = x;
					m_move.y = y;
					m_move.z = z;
					
					m_random = Common.RandomRange(0, 1 );

					m_rainDropSpeedRandom = Common.RandomRange(-m_rainDropSpeed*m_rainDropSpeedRate*0.1f, m_rainDropSpeed*m_rainDropSpeedRate*0.1f );

					m_isEnd = true;
				}
			}
			
			Matrix4x4	viewMatrix = camera.worldToCameraMatrix;
			// Stored so the next frame can build _PrevInvMatrix from this frame's view.
			m_prevViewMatrix = viewMatrix;
		}
	}
}
