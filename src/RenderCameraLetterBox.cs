/*
 * Draws letterbox quads over the parts of the screen that the main buffer does not cover. Awake
 * destroys the whole GameObject when RenderManager reports that no letterbox is needed. Otherwise
 * it sets up an orthographic camera with an empty culling mask and builds the material. UpdateMesh
 * runs in Awake, Start and every Update, but it rebuilds the mesh only when the screen or main
 * buffer size has changed. OnPostRender then draws the mesh with pass 0 while m_drawFlag is set.
 */
using UnityEngine;


namespace Garveto
{
	/// <summary>
	/// レターボックス用のレンダリングカメラ
	/// </summary>
	public class RenderCameraLetterBox : RenderCameraBase
	{
		Material m_letterBoxMaterial = null;                // マスクの描画に使用するマテリアル
		Shader m_letterBoxShader = null;                    // マスクの描画に使用するシェーダー
		Mesh m_letterBoxMesh = null;                        // マスクのメッシュ

		float m_cameraFar = 0.0f;                           // カメラが描画する奥行きの値
		float m_cameraSize = 0.0f;                          // カメラのサイズ
		bool m_drawFlag = false;                            // マスクの表示フラグ
		/// <summary>
		/// The -1 starting values cannot match a real size, so the first valid UpdateMesh call
		/// always builds the mesh.
		/// </summary>
		int m_screenWidth = -1;                             // 前回フレームのスクリーン幅
		int m_screenHeight = -1;                            // 前回フレームのスクリーン高さ
		int m_mainBufferWidth = -1;                         // 前回フレームのメインバッファの幅
		int m_mainBufferHeight = -1;                        // 前回フレームのメインバッファの高さ

		
		/// <summary>
		/// メッシュを更新する
		/// </summary>
		void UpdateMesh()
		{
			if( m_letterBoxMesh == null )
			{
				m_letterBoxMesh = new Mesh();
				if( m_letterBoxMesh == null )
				{
					return;
				}
			}

			int kCurrentMainBufferWidth = RenderManager.MainBufferWidth;
			int kCurrentMainBufferHeight = RenderManager.MainBufferHeight;
			// Negative sizes return before the sizes are cached, so a later call tries again.
			if( kCurrentMainBufferWidth < 0 || kCurrentMainBufferHeight < 0 )
			{
				return;
			}

			// 前回フレームと同じ状態なら更新処理は行わない
			if( m_screenWidth == RenderManager.screenWidth
				&& m_screenHeight == RenderManager.screenHeight
				&& m_mainBufferWidth == kCurrentMainBufferWidth 
				&& m_mainBufferHeight == kCurrentMainBufferHeight )
			{
				return;
			}
			
			// 横幅が異なる場合は左右にレターボックスを表示する
			if( RenderManager.screenWidth != kCurrentMainBufferWidth )
			{
				m_drawFlag = true;
				// スクリーンの横幅に対するメインバッファ幅の割合を求める
				float kPowerW = (float)kCurrentMainBufferWidth / (float)RenderManager.screenWidth;

				m_letterBoxMesh.Clear();
				// Two quads of four vertices each; because Awake sets aspect 1, ±m_cameraSize
				// reaches the view edges on both axes.
				m_letterBoxMesh.vertices = new Vector3[]
				{
					new Vector3( -m_cameraSize, -m_cameraSize, -m_cameraFar ),
					new Vector3( -m_cameraSize * kPowerW, -m_cameraSize, -m_cameraFar ),
					new Vector3( -m_cameraSize, m_cameraSize, -m_cameraFar ),
					new Vector3( -m_cameraSize * kPowerW, m_cameraSize, -m_cameraFar ),
					new Vector3( m_cameraSize, -m_cameraSize, -m_cameraFar ),
					new Vector3( m_cameraSize * kPowerW, -m_cameraSize, -m_cameraFar ),
					new Vector3( m_cameraSize, m_cameraSize, -m_cameraFar ),
					new Vector3( m_cameraSize * kPowerW, m_cameraSize, -m_cameraFar ),
				};
				m_letterBoxMesh.triangles = new int[]
				{
					0, 1, 2, 1, 2, 3,
					4, 5, 6, 5, 6, 7,
				};
			}
			// 縦幅が異なる場合は上下にレターボックスを表示する
			else if( RenderManager.screenHeight != kCurrentMainBufferHeight )
			{
				m_drawFlag = true;
				// Example: a 1080-high screen with an 810-high buffer gives kPowerH 0.75, so the
				// bars cover |y| from 0.75 to 1.
				float kPowerH = (float)kCurrentMainBufferHeight / (float)RenderManager.screenHeight;

				m_letterBoxMesh.Clear();
				m_letterBoxMesh.vertices = new Vector3[]
				{
					new Vector3( -m_cameraSize, -m_cameraSize, -m_cameraFar ),
					new Vector3( m_cameraSize, -m_cameraSize, -m_cameraFar ),
					new Vector3( -m_cameraSize, -m_cameraSize * kPowerH, -m_cameraFar ),
					new Vector3( m_cameraSize, -m_cameraSize * kPowerH, -m_cameraFar ),
					new Vector3( -m_cameraSize, m_cameraSize * kPowerH, -m_cameraFar ),
					new Vector3( m_cameraSize, m_cameraSize * kPowerH, -m_cameraFar ),
					new Vector3( -m_cameraSize, m_cameraSize, -m_cameraFar ),
					new Vector3( m_cameraSize, m_cameraSize, -m_cameraFar ),
				};
				m_letterBoxMesh.triangles = new int[]
				{
					0, 1, 2, 1, 2, 3,
					4, 5, 6, 5, 6, 7,
				};
			}
			else
			{
				// Sizes match, so the mesh is left as it is and OnPostRender does not draw it.
				m_drawFlag = false;
			}

			// 計算済みの状態を保存する
			m_screenWidth = RenderManager.screenWidth;
			m_screenHeight = RenderManager.screenHeight;
			m_mainBufferWidth = kCurrentMainBufferWidth;
			m_mainBufferHeight = kCurrentMainBufferHeight;
		}

		protected void Awake()
		{
			// レターボックスを表示する必要が無い場合は、レターボックス用のCameraを破棄する。
			if( !RenderManager.IsNeedLetterBox() )
			{
				// ゲームオブジェクトのデストロイ
				Destroy(gameObject);
				return;
			}


			SetupCameraOrthographic( 90.0f
				, CameraClearFlags.Nothing
				, Color.clear
				, 0 // 描画対象のレイヤーは無い
				, 1.0f
				, 0.3f
				, 1.0f
				, 1.0f
			);

			// The midpoint of the near and far clip distances, used negated as the z of every quad
			// vertex.
			m_cameraFar = ( m_camera.farClipPlane + m_camera.nearClipPlane ) * 0.5f;
			// The orthographic half-height, which is the outer extent of the quads.
			m_cameraSize = m_camera.orthographicSize;

			m_letterBoxShader = RenderResourceShaderCache.GetShader( RenderResourceShaderCache.E_SHADER_TYPE.POST_EFFECT_LETTER_BOX );

			m_letterBoxMaterial = new Material( m_letterBoxShader );

			UpdateMesh();
		}

		protected void Start()
		{
			UpdateMesh();
		}

		void OnDestroy()
		{
			if( m_camera != null )
			{
				m_camera.targetTexture = null;
			}
		}

		protected void Update()
		{
			UpdateMesh();
		}

		protected override void OnPostRender()
		{
			// 描画する必要が無ければ
			if( !m_drawFlag )
			{
				return;
			}

			if( m_letterBoxMaterial != null && m_letterBoxMaterial != null )
			{
				m_letterBoxMaterial.SetPass( 0 );
				// Drawn immediately after the camera renders, with pass 0 set just before and no
				// transform applied to the mesh.
				Graphics.DrawMeshNow( m_letterBoxMesh, Vector3.zero, Quaternion.identity );
			}
		}
	}
}
