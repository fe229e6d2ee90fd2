/*
 * Holds one UI GameObject assigned in the inspector and exposes it read-only through goUiObject.
 */
using UnityEngine;

namespace Garveto
{
    // UI演出を司るマネージャークラス
    public class UiSceneController : BaseMonoBehaviour
    {
        [SerializeField]
        private GameObject m_goUiObject;

        public GameObject goUiObject { get { return m_goUiObject; } }
    }
}
