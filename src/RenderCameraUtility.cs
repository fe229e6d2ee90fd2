/*
 * Holds the main camera and four of its frustum planes in static state, and offers visibility
 * tests against them. InitializeCamera must run first: it stores the camera, adds a
 * RenderCameraMain to it and allocates the plane array, and until then the tests return false.
 * UpdateCamera records the cut number and shake flag and refills the planes, keeping only those
 * not parallel to the view direction. The tests therefore check the sides of the view but not near
 * or far distance. E_CAMERA_DEPTH gives the depth values other cameras use, which Unity renders in
 * ascending order.
 */
using UnityEngine;

namespace Garveto
{
    //------------------------------------------
    // カメラユーティリティ.
    //------------------------------------------
    public class RenderCameraUtility
    {   
        /// <summary>
        /// Lower values render first, for example RIPPLE (-50) before SHADOW (-30) and MAIN (-1),
        /// with UI cameras from 49 upward after the 3D ones; UI_ROOT_BACK shares the value 50 with
        /// UI_ROOT.
        /// </summary>
        public enum E_CAMERA_DEPTH
        {
            RIPPLE                  = -50,// リップル.
            SHADOW                  = -30,// Shadow用Depthを描画する仮想カメラ.
            SHADOW_DEPTH            = -29,// ボケを加えた最終的なDepth.
            MAP_TEXTURE             = -26,// マップテクスチャ.
            MAP_TEXTURE_SUB         = -25,// ライトマップ用.
            Z_PREPASS               = -24,// Z-Prepass.
            DISTORTION3D            = -22,// ディストーション3D.
            DISTORTION2D            = -21,// ディストーション2D.
            REFLECTION              = -20,// リフレクション.
            GENE_GROUND             = -8, // ジェネ.
            GENE_PREPASS            = -7, // ジェネ.
            CHARACTER_TRANSPARENT   = -4, // キャラクターアルファマスク.
            DISTANT_VIEW            = -3, // 遠景.
            MAIN                    = -1, // メインカメラ.
            SUB                     = 1,  // サブカメラ.
            BLOOM                   = 5,  // ブルーム.
            GENE_BLOOM              = 6,  // ジェネブルーム.
            CUBEMAP                 = 15, // キューブマップ.
            BLEND_BUFFER_MERGE      = 20, // ブレンドバッファ合成.
            UI_BLUR                 = 49, // UIブラー計算.
            UI_ROOT                 = 50, // UIルート.
            UI_ROOT_BACK            = UI_ROOT,
            UI_ROOT_FRONT           = 52, // ブレンドの後ろにあるUI.
            UI_ROOT_DEBUG           = 53, // デバッグUI.
            LETTER_BOX              = 90, // レターボックス.
            FINAL                   = 100,// UIの最終プリペアー.
        }

        private static RenderCameraMain        s_renderCameraMain;  // メインカメラのコンポーネント.
        private static Camera                  s_mainCamera;        // 描画に使用するメインカメラ.
        /// <summary>
        /// Side planes of the main camera's frustum with near and far removed; four entries once
        /// InitializeCamera has run.
        /// </summary>
        private static Plane[]                 s_mainCameraPlanes;

        private static int                s_cutNumberMainCamera;// カットナンバー.
        private static bool               s_isShakeMainCamera; // 揺れフラグ.
        
        public static RenderCameraMain renderCameraMain
        {
            get
            {
                return s_renderCameraMain;
            }
        }

        public static Camera mainCamera
        {
            get
            {
                return s_mainCamera;
            }
        }

        /// <summary>
        /// Returns the array itself, so callers see each refill and any write to it changes what
        /// the tests use.
        /// </summary>
        public static Plane[] mainCameraPlanes
        {
            get
            {
                return s_mainCameraPlanes;
            }
        }
        
        public static int cutNumberMainCamera
        {
            get
            {
                return s_cutNumberMainCamera;
            }
        }
        
        public static bool isShakeMainCamera
        {
            get
            {
                return s_isShakeMainCamera;
            }
        }
        
        //-------------------------------
        // カメラを初期化する.
        //-------------------------------
        public static bool InitializeCamera(Camera camera)
        {
            // A null argument keeps whatever camera was stored before, and the call still succeeds
            // if one exists.
            if (camera != null)
            {
                s_mainCamera = camera;
            }

            if (s_mainCamera != null)
            {
                GameObject mainObject = s_mainCamera.gameObject;
                if (mainObject != null)
                {
                    // AddComponent adds a new RenderCameraMain on each successful call, whether or
                    // not one is already there.
                    s_renderCameraMain = mainObject.AddComponent<RenderCameraMain>();
                }
                // Fresh array of four; entries hold default planes until the first UpdateCamera.
                s_mainCameraPlanes = new Plane[4];
                return true;
            }
            return false;
        }

        //-------------------------------
        // カリング情報を更新する.
        //-------------------------------
        public static void UpdateCamera(ref RenderCameraUpdateInfo updateInfo)
        {
            // 揺れフラグとカットナンバーを取得.
            s_cutNumberMainCamera = updateInfo.m_cutNumber;
            s_isShakeMainCamera = updateInfo.m_isShake;

            if (s_mainCamera != null && s_mainCameraPlanes != null)
            {
                {
                    // 平面の6面を計算.
                    Plane[] planes = GeometryUtility.CalculateFrustumPlanes(mainCamera);

                    // CalculateFrustumPlanes returns six planes with inward normals; near and far
                    // have normals along the camera's forward axis, so their dot with forward is
                    // close to 1 or -1 and they are skipped, leaving left, right, bottom and top.
                    Vector3 vFarPlaneNormal = mainCamera.transform.forward;
                    int index = 0;
                    for (int i = 0; i < planes.Length; i++)
                    {
                        float flag = Vector3.Dot(vFarPlaneNormal, planes[i].normal);
                        // 0.999 is about 2.6 degrees from parallel; perspective side planes only
                        // come that close with a field of view near 175 degrees, and orthographic
                        // side planes are perpendicular to forward with a dot of 0.
                        if ((flag > 0.999f) || (flag < -0.999f))
                        {
                            continue;
                        }
                        s_mainCameraPlanes[index] = planes[i];
                        index++;
                    }
                }
            }
        }

        //---------------------------------------
        // カメラの描画パラメータをコピー.
        //---------------------------------------
        public static void CopyCameraRenderParameter(Camera src, Camera dst)
        {
            if (src != null && dst != null)
            {
                // Copies only placement and projection; dst keeps its own clear flags, culling
                // mask, depth and target. If either camera is null nothing happens.
                dst.transform.position = src.transform.position;
                dst.transform.rotation = src.transform.rotation;
                dst.transform.localScale = src.transform.localScale;
                dst.aspect = src.aspect;
                dst.farClipPlane = src.farClipPlane;
                dst.fieldOfView = src.fieldOfView;
                dst.nearClipPlane = src.nearClipPlane;
                dst.orthographic = src.orthographic;
                dst.orthographicSize = src.orthographicSize;
            }
        }

        //--------------------------------------------
        // メインカメラのスクリーン座標に変換.
        //--------------------------------------------
        public static Vector3 WorldToScreenPoint(Vector3 pos)
        {
            if (s_mainCamera == null)
            {
                // Returns zero when no main camera is set, which callers cannot tell apart from
                // the screen's lower-left corner with z 0.
                return Vector3.zero;
            }
            
            // Unity's conversion gives pixel x and y from the bottom-left, and z as the distance
            // in world units in front of the camera.
            Vector3 worldToViewportPoint = s_mainCamera.WorldToScreenPoint(pos);

            return worldToViewportPoint;
        }

        //--------------------------------------------
        // メインカメラから見えるか.
        //--------------------------------------------
        public static bool TestPlanesAABB(Bounds bounds)
        {
            if (s_mainCameraPlanes == null)
            {
                return false;
            }
            // Uses only the four stored side planes, so a box closer than the near plane or beyond
            // the far plane still counts as visible if it lies between the side planes.
            return GeometryUtility.TestPlanesAABB(s_mainCameraPlanes, bounds);
        }

        //--------------------------------------------
        // メインカメラから見えるか.
        //--------------------------------------------
        public static bool TestPlanesSphere(Vector3 center, float radius)
        {
            if (s_mainCameraPlanes == null)
            {
                return false;
            }
            for (int i = 0; i < s_mainCameraPlanes.Length; i++)
            {
                // The sphere is outside only when its centre is more than radius behind some
                // plane: with radius 1, distance -1.5 fails, while -0.5 passes because the sphere
                // straddles the plane.
                if (s_mainCameraPlanes[i].GetDistanceToPoint(center) < -radius)
                {
                    return false;
                }
            }

            return true;
        }

        //--------------------------------------------
        // メインカメラから見えるか.
        //--------------------------------------------
        public static bool TestPlanesPoint(Vector3 pos)
        {
            if (s_mainCameraPlanes == null)
            {
                return false;
            }
            for (int i = 0; i < s_mainCameraPlanes.Length; i++)
            {
                // GetSide is true only on the side the normal faces, which is inward here; a point
                // exactly on a plane counts as outside.
                if (s_mainCameraPlanes[i].GetSide(pos) == false)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
