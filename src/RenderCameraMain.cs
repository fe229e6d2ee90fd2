/*
 * Main perspective camera that renders into the main buffer's color and depth. In Awake, in every
 * LateUpdate and on each active scene change, it chooses how to clear. It does not clear when the
 * scene config has a distant view, which leaves the buffer's contents intact. It clears to a solid
 * color when RenderCameraConfig is absent or asks for a background clear. Otherwise it clears to
 * the fog color when the fog is opaque and the top edge of the view points level or upward. In
 * every other case it clears depth only. Each path records the result in m_cameraClearFlags.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Garveto
{
	/// <summary>
	/// メインレンダリングカメラ
	/// </summary>
	public class RenderCameraMain : RenderCameraBase
	{

		/// <summary>
		/// 前回フレームの視野角。更新を逃さないようにするため、初期値はあり得ない値に設定する
		/// </summary>
		[NonSerialized]
		float m_prevFov = -1;

		/// <summary>
		/// 視野角の上端方向ベクトル
		/// </summary>
		[NonSerialized]
		Vector3 m_fovUpVector = Vector3.forward;

		/// <summary>
		/// 背景色
		/// </summary>
		[NonSerialized]
		Color m_backgroundColor = Color.black;

		/// <summary>
		/// 背景色のセット
		/// </summary>
		public Color backgroundColor
		{
			set
			{
				m_backgroundColor = value;
			}
		}

		/// <summary>
		/// クリアポリシー更新
		/// </summary>
		void UpdateClearPolicy( )
		{
			// 視野角のアップベクトルを更新する
			if (m_prevFov != m_camera.fieldOfView)
			{
				// 視野角はラジアンで渡す必要あり
				const float Deg2Rad = Mathf.Deg2Rad;
				// Example: a 20° field of view gives a 10° half-angle and an up vector of (0,
				// 0.174, 0.985), the top edge of the view in camera space.
				float halfFovRad = (m_camera.fieldOfView * 0.5f) * Deg2Rad;
				m_fovUpVector = new Vector3( 0.0f, Mathf.Sin( halfFovRad ), Mathf.Cos( halfFovRad ) );
				m_prevFov = m_camera.fieldOfView;
			}

			// 遠景がある場合
			bool isDistantView = false;
			RenderSceneConfig config = RenderManager.sceneConfig;
			if (config != null && config.m_distanceView)
			{
				isDistantView = true;
			}

			// 遠景がある場合
			if (isDistantView)
			{
				// クリアしない
				m_camera.clearFlags = CameraClearFlags.Nothing;

				m_cameraClearFlags = m_camera.clearFlags;
				return;
			}

			// 背景クリアを行いたい場合
			if (SingletonMonoBehaviour<RenderCameraConfig>.instance == null
				|| SingletonMonoBehaviour<RenderCameraConfig>.instance.isBackGroundClear)
			{
				// 背景色クリア
				m_camera.clearFlags = CameraClearFlags.SolidColor;
				// 設定が無い場合は保持している背景色を使う
				if (SingletonMonoBehaviour<RenderCameraConfig>.instance == null)
				{
					// With no config object, the color set through backgroundColor is used.
					m_camera.backgroundColor = m_backgroundColor;
				}
				else
				{
					m_camera.backgroundColor = SingletonMonoBehaviour<RenderCameraConfig>.instance.backGroundColor;
				}

				// クリッププレーンリセット
				SingletonMonoBehaviour<MainCameraManager>.instance.ResetClipPlane();

				m_cameraClearFlags = m_camera.clearFlags;
				return;
			}

			// 霧状態を取得する
			RenderFogManager isFogManager = RenderManager.Fog;
			bool isFogEnable = false;
			Color isFogColor = Color.clear;
			float isFogEnd = 0.0f;
			if (isFogManager != null)
			{
				// Fog counts as enabled when m_flag is above 0; without a fog manager, fog is off
				// and the depth-only branch runs.
				isFogEnable = isFogManager.currentParameter.m_flag > 0.0f;
				isFogColor = isFogManager.currentParameter.m_color;
				isFogEnd = isFogManager.currentParameter.m_end;
			}

			// 霧のカラーαが1.0で視野角のアップベクトルが上向きである
			if (isFogEnable && isFogColor.a >= 1.0f && transform.TransformVector(m_fovUpVector).y >= 0.0f)
			{
				// 背景色クリア
				m_camera.clearFlags = CameraClearFlags.SolidColor;
				// 霧の色
				m_camera.backgroundColor = isFogColor;

				// クリッププレーン強制変更
				RenderCameraUtility.mainCamera.farClipPlane = isFogEnd + 1.0f;
			}
			else
			{
				// 深度のみクリア
				m_camera.clearFlags = CameraClearFlags.Depth;
				// Only depth is cleared, so the color already in the buffer remains.
				m_camera.backgroundColor = m_backgroundColor;

				// クリッププレーンリセット
				SingletonMonoBehaviour<MainCameraManager>.instance.ResetClipPlane();
			}

			m_cameraClearFlags = m_camera.clearFlags;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		protected void Awake()
		{
			// Removed again in OnDestroy; the handler recomputes the clear policy for the new
			// scene.
			SceneManager.activeSceneChanged += ActiveSceneChanged;

			SetupCameraPerspective(
				-1,                          // 優先順位
				CameraClearFlags.SolidColor,	// クリアフラグ
				Color.clear,                // 背景色
				-1,                         // 描画対象のレイヤーマスク
				-1.0f,                      // 視野角（無効）
				-1.0f,                      // カメラに近いクリップ平面までの距離
				-1.0f,                      // カメラに遠いクリップ平面までの距離
				16f / 9f                    // 表示するウィンドウの幅と高さの比率
			);

			if (m_camera == null)
			{
				Destroy(this);
				return;
			}

			// Binds the main buffer immediately, so the first frame renders there before Update
			// runs.
			m_camera.SetTargetBuffers(RenderManager.MainBuffer.colorBuffer, RenderManager.MainBuffer.depthBuffer);
			m_disableMode = DisableMode.AllCulling;
		
			UpdateClearPolicy();
		}
		protected void Update()
		{
			// アスペクト比の更新
			m_camera.aspect = (float)RenderManager.MainBufferWidth / (float)RenderManager.MainBufferHeight;

			SetTargetBuffers(RenderManager.MainBuffer);
		}

		/// <summary>
		/// ポストエフェクト後に呼びたい処理
		/// </summary>
		protected override void LateUpdate()
		{
			UpdateClearPolicy();

			base.LateUpdate();
		}

		/// <summary>
		/// 破棄された時に呼ばれる
		/// </summary>
		void OnDestroy()
		{
			SceneManager.activeSceneChanged -= ActiveSceneChanged;

			if (m_camera != null)
			{
				m_camera.targetTexture = null;
			}
		}

		/// <summary>
		/// ドロー前に実行される
		/// </summary>
		void OnPreRender()
		{
		}

		/// <summary>
		/// シーン変更イベント
		/// </summary>
		/// <param name="oldScene">シーン古いほう</param>
		/// <param name="newScene">シーンあたらしいほう</param>
		void ActiveSceneChanged( Scene oldScene, Scene newScene )
		{
			UpdateClearPolicy();
		}


	}
}
