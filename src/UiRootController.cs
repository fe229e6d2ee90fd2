/*
 * Runs one UI root made of its own camera, a layer, and a PanelScreen container holding registered
 * child UIs. Initialize must come before AddChildUi, because it sets the layer name that the
 * children and the camera's culling mask use. Each Update enables the camera only while at least
 * one registered child is active, and drops destroyed children from the list. RemoveChildUi
 * destroys a child only if it was registered here.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
    // UIのルートで各UI群を統括する
    public class UiRootController : UiBaseMonoBehaviour
    {
        private const string UI_ROOT_NAME_BACK = "UiRootBack";
        private const string UI_ROOT_NAME_FRONT = "UiRootFront";
        private const string UI_ROOT_NAME_DEBUG = "UiRootDebug";

        private const string GO_NAME_PANEL_SCREEN = "PanelScreen";

        Camera m_uiCamera;                  // UIカメラ
        RectTransform m_rectTransPanelScreen;
        RectTransform m_rectTransRootCanvas;
        string m_layerName;
        List<RectTransform> m_childUiList = new List<RectTransform>(64);

        public UiRootType uiRootType { get; private set; }
        public Camera uiCamera
        {
            get
            {
                if (m_uiCamera == null)
                {
                    m_uiCamera = GetComponent<Camera>();
                }
                return m_uiCamera;
            }
        }
        public RectTransform rectTransRootCanvas
        {
            get
            {
                if (m_rectTransRootCanvas == null)
                {
                    // rootCanvas comes from the base class; its transform is cached as a
                    // RectTransform.
                    m_rectTransRootCanvas = rootCanvas.transform as RectTransform;
                }
                return m_rectTransRootCanvas;
            }
        }
        public RectTransform rectTransPanelScreen
        {
            get
            {
                // The PanelScreen child is looked up by name on first use and then cached.
                if (m_rectTransPanelScreen == null)
                {
                    var go = gameObject.FindInChildren(GO_NAME_PANEL_SCREEN);
                    m_rectTransPanelScreen = go.transform as RectTransform;
                }
                return m_rectTransPanelScreen;
            }
        }

        void Update()
        {
            CheckActiveUi();
        }

        // 表示物がないなら切る
        void CheckActiveUi()
        {
            int ret = 0;
            // Runs backward so that removing an entry does not skip the next one; entries that
            // compare equal to null, as destroyed Unity objects do, are removed.
            for (int i = m_childUiList.Count - 1; i >= 0; i--)
            {
                RectTransform rectTrans = m_childUiList[i];
                if (rectTrans == null)
                {
                    m_childUiList.Remove(rectTrans);
                }
                else
                {
                    // Counts activeSelf, so a child that is active itself but sits under an
                    // inactive parent still keeps the camera on.
                    if (rectTrans.gameObject.activeSelf)
                    {
                        ret++;
                    }
                }
            }
            uiCamera.enabled = (ret > 0);
        }

        public void Initialize(UiRootType uiRootType)
        {
            this.uiRootType = uiRootType;
            // Back gets depth 50 and Front gets 52, so the Front camera renders after the Back
            // one; any other type keeps depth -1 and leaves the name and layer name unset.
            int depth = -1;
            switch(uiRootType)
            {
            case UiRootType.Back:
                gameObject.name = UI_ROOT_NAME_BACK;
                m_layerName = "UI_Back";
                depth = 50;
                break;
            case UiRootType.Front:
                gameObject.name = UI_ROOT_NAME_FRONT;
                m_layerName = "UI_Front";
                depth = 52;
                break;
            }
            // レイヤー変更
            gameObject.ChangeLayerIncludeChildren(m_layerName);

            // The camera draws only its own layer, so each root renders only the UI placed on that
            // layer.
            uiCamera.cullingMask = LayerMask.GetMask(new string[] { m_layerName });
            uiCamera.depth = depth;
        }

        // 子ウィンドウ追加
        public void AddChildUi(GameObject goUi)
        {
            // Reparenting with worldPositionStays false keeps the child's local layout under
            // PanelScreen.
            goUi.transform.SetParent(this.rectTransPanelScreen, false);

            // レイヤー変更
            goUi.ChangeLayerIncludeChildren(m_layerName);

            // 表示してる　カメラを表示させる
            RectTransform rectTransUi = goUi.GetComponent<RectTransform>();
            // Only children with a RectTransform are tracked and count toward keeping the camera
            // on.
            if (rectTransUi != null)
            {
                m_childUiList.Add(rectTransUi);
            }
        }

        // 子ウィンドウ削除
        public bool RemoveChildUi(RectTransform rectTransUi)
        {
            if (m_childUiList.IsNullOrEmpty())
            {
                return false;
            }

            // Unregistered or already removed children return false and are not destroyed.
            if (m_childUiList.Remove(rectTransUi))
            {
                Destroy(rectTransUi.gameObject);
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
