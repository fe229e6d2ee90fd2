/*
 * Shows a marker icon over a character or transform and repositions it every LateUpdate. Open
 * records the target and a Type. LateUpdate resolves the target's world position, converts it to a
 * UI position with a field or world-map offset, and clamps it to a fixed box. The window closes
 * itself when there is no control character, the control character is falling, or no target
 * transform remains. Close resets the Type to Invalid, which is what lets a later Open of the same
 * Type go through.
 */
using UnityEngine;
using UnityEngine.UI;
using Garveto;

namespace Garveto
{
    /// <summary>
    /// 4マーク用ウィンドウクラス
    /// </summary>
    public class UiAccessIconWindow : UiBaseWindow
    {

        public enum Type
        {
            Invalid,    // 無効値
            Check,      // チェック
        }

        [SerializeField, Header("UiAccessIconWindow")]
        private RectTransform m_rectTransCtrlAccessIcon = null; // 4マーク妥協点用RectTransform

        /// <summary>
        /// Set directly by the Transform overload of Open. When the FieldCharacter overload was
        /// used, it is recomputed every LateUpdate from m_targetCharacter.
        /// </summary>
        private Transform m_targetTransform = null;     // 指定するメッシュTransform
        private FieldCharacter m_targetCharacter = null;    // 指定するキャラクター
        private string m_nodeName = null;   // 指定ノード
        /// <summary>
        /// Starts as Invalid, the enum's default value, so the first Open with Check proceeds.
        /// </summary>
        private Type m_type;    // Type

        // アイコン移動範囲
        private static readonly Vector2 ICON_POS_MIN = new Vector2(-900f, -490f);
        /// <summary>
        /// The box is asymmetric in y: a converted y of 600 is clamped to 470, and one of -600 to
        /// -490.
        /// </summary>
        private static readonly Vector2 ICON_POS_MAX = new Vector2(900f, 470f);

        public override bool showing
        {
            get
            {
                return gameObject.activeSelf;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            SetActive(false);
        }

        protected override void LateUpdate()
        {
            base.LateUpdate();

            // While any pause is active the icon keeps the position from the last unpaused frame.
            if (SingletonMonoBehaviour<PauseManager>.instance.isAnyPause)
            {
                return;
            }

            // 表示用キャラクターが存在していなければ非表示に戻す
            var controlCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;

            if (controlCharacter == null || controlCharacter.isFalling)
            {
                Close();
                return;
            }

            if (m_targetCharacter != null)
            {
                Transform target = null;
                // An empty node name, or one GetNodeTransform cannot resolve, falls back to the
                // character's own transform.
                if (!m_nodeName.IsNullOrEmpty())
                {
                    target = m_targetCharacter.GetNodeTransform(m_nodeName);
                }
                else
                {
                    target = m_targetCharacter.transform;
                }

                if (target == null) { target = m_targetCharacter.transform; }
                m_targetTransform = target.transform;
            }

            // 表示用トランスフォームが存在していなければ非表示に戻す
            if (m_targetTransform == null)
            {
                Close();
                return;
            }

            // 座標を取得
            var worldPos = m_targetTransform.position;      // 4マークを表示するトランスフォームから座標を取得

            // 描画オフセットをタウン用/ワールド用で取得
            float offsetY = (!SceneChangeManager.isWorldMap) ?
                SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_fieldIconOffsetY :
                SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_worldIconOffsetY;

            // 変換したPosを4マークアイコンに適用する
            m_rectTransCtrlAccessIcon.anchoredPosition = UiCommon.GetUiPosFromWorldPos(
                worldPos,
                (RectTransform)rectTransform.parent,
                uiRootCtrl.uiRootType,
                offsetY);

            // 4マークアイコンの座標を調整する
            m_rectTransCtrlAccessIcon.ClampAnchoredPosition(ICON_POS_MIN, ICON_POS_MAX);
        }

        //--------------------
        // アクセスアイコン表示設定
        //--------------------
        public override void SetActive(bool active)
        {
            //--------------------
            // アクセスアイコンオブジェクトごと表示したい時はこちらを使用。
            // 本来はInspectorのSetActiveOnOff→enableフラグ切り替えを使用する。
            // したかったが、何をやっても認識してくれなかったのでこちらを使用する。
            //--------------------
            base.SetActive(active);
        }

        //--------------------
        // 表示用Transformを指定しての4マーク表示。
        // @param type          オープンタイプ(チェック、他etc…)
        // @param controlCharacter 表示用インスタンス。
        // @param nodeName      controlCharacter配下のMeshRendererを持つゲームオブジェクトの名称。
        // @note    nodeNameを指定しなかった場合、controlCharacterのtransformを使用する。
        //--------------------
        public void Open(Type type, FieldCharacter controlCharacter, string nodeName)
        {
            var accessIcon = m_rectTransCtrlAccessIcon.GetComponent<Image>();
            if (accessIcon == null) { return; }

            if (type == Type.Invalid) { return; }

            // Opening again with the type already shown does nothing, so retargeting needs a Close
            // first.
            if (m_type == type) { return; }

            SetActive(true);

            m_type = type;

            // 基本情報取得
            m_targetCharacter = controlCharacter;           // ターゲットキャラクター
            m_nodeName = nodeName;  // ノード名
        }

        public void Open(Type type, Transform controlCharacter, string nodeName)
        {
            var accessIcon = m_rectTransCtrlAccessIcon.GetComponent<Image>();
            if (accessIcon == null) { return; }

            if (type == Type.Invalid) { return; }

            if (m_type == type) { return; }

            SetActive(true);

            // 基本情報取得
            Transform node = null;

            if (controlCharacter != null)
            {
                if (!nodeName.IsNullOrEmpty())
                {
                    node = controlCharacter.FindInChildren(nodeName);
                }
                else
                {
                    node = controlCharacter;
                }
            }

            // When no child of that name is found, the given transform itself becomes the target.
            if (node == null) { node = controlCharacter; }
            
            // 表示された座標取得
            m_type = type;
            m_targetTransform = node.transform;
            // Clearing the character stops LateUpdate from overwriting m_targetTransform, so the
            // icon follows this fixed transform.
            m_targetCharacter = null;
        }

        //--------------------
        // 4マーク非表示。
        //--------------------
        public void Close()
        {
            if (!showing)
            {
                return;
            }

            // m_targetCharacter is left set here; only the Transform overload of Open clears it.
            m_type = Type.Invalid;

            m_targetTransform = null;

            SetActive(false);
        }
    }
}
