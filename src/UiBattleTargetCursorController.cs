/*
 * Drives a target cursor that follows a battle target's bottom transform on screen. For enemy
 * targets it also shows the target's name, HP and ATB gauges, weak or resist arrows for the skill
 * currently selected, and an eat-star rating while the Original06 command is chosen. Both
 * SetTarget overloads store either a character with its bottom transform or a bare transform, then
 * share SetTargetCore. SetTargetCore shows or hides the cursor, rebuilds the labels only when the
 * target changes or the name is hidden, and ends by calling UpdatePositionAndStatus.
 * UpdatePositionAndStatus can be called repeatedly: it re-projects only when the transform has
 * moved, and resets a gauge only when its value differs. ClearTarget drops all target state and
 * hides the cursor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    public class UiBattleTargetCursorController : UiBaseMonoBehaviour
    {
        [SerializeField] private RectTransform m_rectTransformBottom = null;
        [SerializeField] private Image m_imgCursor = null;
        [SerializeField] private UiGaugeController m_gaugeHp = null;
        [SerializeField] private GameObject m_goTxtHp = null;
        [SerializeField] private UiGaugeController m_gaugeAtbp = null;
        [SerializeField] private GameObject m_goTxtAtbp = null;
        [SerializeField] private Text m_txtTargetName = null;
        [SerializeField] private Image m_imgTargetNameBg = null;
        [SerializeField] private GameObject m_goArrowWeak = null;
        [SerializeField] private GameObject m_goArrowResist = null;
        [SerializeField] private GameObject m_goEatStarRoot = null;
        [SerializeField] private GameObject[] m_goEatStars = null;
        [SerializeField] private GameObject m_goEatUnknown = null;

        /// <summary>
        /// Null when the target was set through the Transform overload, which makes every
        /// enemy-only display branch skip that target.
        /// </summary>
        private BattleCharacter m_targetBattleChara = null;
        private Transform m_targetTransformBottom = null;
        private RectTransform m_rectTransParent = null; // 親の RectTransform

        /// <summary>
        /// Last projected world position; UpdatePositionAndStatus compares against it to avoid
        /// re-projecting a target that has not moved.
        /// </summary>
        Vector3 m_lastTargetPosition = Common.VECTOR3_ZERO;

        /// <summary>
        /// Bounds for clamping the cursor's anchored position, keeping it within these extents on
        /// screen.
        /// </summary>
        private static readonly Vector2 CURSOR_POS_MIN = new Vector2( -900f, -370f);
        private static readonly Vector2 CURSOR_POS_MAX = new Vector2( 900f, 550f);
        private bool m_selectAsSub;

        // 表示中かどうか
        public bool showing
        {
            get {
                return this.gameObject.activeSelf;
            }
        }

        //=================================================================
        // プロパティ
        //=================================================================
        //! 副キャラクタの選択かどうか
        public bool selectAsSub
        {
            get {
                return m_selectAsSub;
            }
        }

        public BattleCharacter targetBattleChara
        {
			get {
				return m_targetBattleChara;
			}
		}

        //=================================================================
        // メソッド(Private)
        //=================================================================
        private void Awake()
        {
            // Starts with every enemy detail hidden, so nothing shows until SetTargetCore decides
            // for a target.
            m_gaugeHp.gameObject.SetActive(false);
            m_gaugeAtbp.gameObject.SetActive(false);
            m_txtTargetName.gameObject.SetActive(false);
            m_imgTargetNameBg.gameObject.SetActive(false);
            m_goArrowWeak.SetActive(false);
            m_goArrowResist.SetActive(false);
            m_goEatStarRoot.SetActive(false);

        }

        //! ターゲットを解除
        public void ClearTarget()
        {
            m_targetBattleChara = null;
            m_targetTransformBottom = null;
            m_lastTargetPosition = Common.VECTOR3_ZERO;
            this.gameObject.SetActive( false);
        }

        //! ターゲットを設定
        public void SetTarget( BattleCharacter targetBattleChara, bool selectAsSub = false)
        {
            // Setting the same character again leaves charaChanged false, so the labels are not
            // rebuilt unless the name is hidden. A null character gives a null transform, which
            // hides the cursor.
            bool charaChanged = (m_targetBattleChara != targetBattleChara);
            m_targetBattleChara = targetBattleChara;
            m_targetTransformBottom = (m_targetBattleChara == null) ? null : m_targetBattleChara.transformStatusBottom;
            SetTargetCore( selectAsSub, charaChanged);
        }

        //! ターゲットを設定 : (BattleCharacter版があるが別画面の Transform を扱えるTransform 版も必要になったので用意)
        public void SetTarget( Transform targetTransformBottom, bool selectAsSub = false)
        {
            // The character is cleared, so SetTargetCore takes the non-enemy branch and hides
            // every detail for a bare transform.
            bool charaChanged = (m_targetTransformBottom != targetTransformBottom);
            m_targetBattleChara = null;
            m_targetTransformBottom = targetTransformBottom;
            SetTargetCore( selectAsSub, charaChanged);
        }

        private void SetTargetCore( bool selectAsSub, bool charaChanged)
        {
            // オブジェクトの表示を切り替え
            this.gameObject.SetActive( (m_targetTransformBottom != null));

            m_selectAsSub = selectAsSub;

            if( (m_targetBattleChara != null) && m_targetBattleChara.isEnemy)
            {
                // HPゲージとATBゲージの値を設定
                m_gaugeHp.SetValue( m_targetBattleChara.charaStatus.nowHitPoint, m_targetBattleChara.charaStatus.maxHitPoint, 0f);
                // ATB is floored and shown out of 100; for example, 57.8 becomes 57.
                m_gaugeAtbp.SetValue( Mathf.FloorToInt( m_targetBattleChara.battlePoint.atbPoint), 100, 0f);

                // ターゲットが切り替わった瞬間、表示はここで行う
                if(charaChanged || (m_txtTargetName.gameObject.activeSelf == false))
                {
                    // アーティファクトフラグに合わせてゲージを表示する
                    bool isEnable = SingletonMonoBehaviour<BattleManager>.instance.IsEnableArtifactFlag( EventValue.BATTLE_STATUS_VISUALIZATION_ENABLE, false);
                    // The gauge values are set above on every call, but their visibility is
                    // decided only here, when the target changes, and follows the artifact flag.
                    m_gaugeHp.gameObject.SetActive( isEnable);
                    m_gaugeAtbp.gameObject.SetActive( isEnable);

                    // ゲージ下のテキストは消す
                    m_goTxtAtbp.SetActive(false);
                    m_goTxtHp.SetActive( false);

                    // キャラ名を設定
                    m_txtTargetName.text = m_targetBattleChara.charaStatus.name;

                    // 表示
                    m_txtTargetName.gameObject.SetActive(true);
                    m_imgTargetNameBg.gameObject.SetActive(true);

                    // 被ダメージスキル使用時、対応した弱点表示
                    UiBattleWindow uiBattleWindow = SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow;
                    // Arrows appear only when a damage skill is selected; otherwise both are
                    // hidden.
                    if( uiBattleWindow.selectedSkillData != null && BattleCommon.IsDamageSkill(uiBattleWindow.selectedSkillData))
                    {
                        // この属性の組み合わせでスキルの属性を成立させている
                        ExcelDefine.Element e1 = BattleCommon.GetDamageSkillElement(uiBattleWindow.selectedSkillData);
                        ExcelDefine.Element e2 = uiBattleWindow.selectBattleChara.charaStatus.weaponElement;
                        ExcelDefine.Element e3 = uiBattleWindow.selectBattleChara.charaStatus.buffEnchantElement;
                        // The skill element, the selecting character's weapon element and its buff
                        // enchant element are OR-combined into one value. That combined value is
                        // tested against the target.
                        ExcelDefine.Element skillElement = e1 | e2 | e3;

                        // Weakness is tested first, so a target that matches both weak and resist
                        // shows only the weak arrow.
                        if( m_targetBattleChara.charaStatus.IsElementWeak( skillElement))
                        {
                            m_goArrowWeak.SetActive(true);
                            m_goArrowResist.SetActive(false);

                        }
                        else if (m_targetBattleChara.charaStatus.IsElementResist( skillElement))
                        {
                            m_goArrowWeak.SetActive(false);
                            m_goArrowResist.SetActive(true);
                        }
                        else
                        {
                            m_goArrowWeak.SetActive(false);
                            m_goArrowResist.SetActive(false);
                        }
                    }
                    else
                    {
                        m_goArrowWeak.SetActive(false);
                        m_goArrowResist.SetActive(false);
                    }

                    // オリジナルコマンド06選択時の処理
                    if( uiBattleWindow.selectedActionType == BattleActionType.Original
                    && uiBattleWindow.selectedOriginalCommand == OriginalCommand.Original06)
                    {
                        var originalCommand06 = SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.originalCommandWindow.originalCommandActionParam as OriginalCommand06ActionParam;
                        // The as-cast yields null when the action param is not an Original06
                        // param; in that case the star display is left as it was.
                        if( originalCommand06 != null)
                        {
                            // 対象モンスターの「こちらが食べたい：★」の情報を表示
                            int al = BattleCommon.GetEatStarNum( m_targetBattleChara, originalCommand06.m_eatType);
                            for( int i = 0; i < m_goEatStars.Length; ++i)
                            {
                                // Shows the first al star objects. For example, al = 2 lights
                                // stars 0 and 1; al = 0 lights none and shows the unknown marker
                                // instead.
                                m_goEatStars[ i].SetActive( al > i);
                            }
                            m_goEatUnknown.SetActive( al == 0);
                            m_goEatStarRoot.SetActive( true);
                        }
                    }
                    else
                    {
                        // 一応消しておく
                        m_goEatStarRoot.SetActive( false);
                    }
                }
            }
            else
            {
                // 敵以外の場合は全て非表示
                m_gaugeHp.gameObject.SetActive(false);
                m_gaugeAtbp.gameObject.SetActive(false);
                m_txtTargetName.gameObject.SetActive(false);
                m_imgTargetNameBg.gameObject.SetActive(false);
                m_goArrowWeak.SetActive(false);
                m_goArrowResist.SetActive(false);
                m_goEatStarRoot.SetActive(false);
            }

            // The cursor was activated above whenever a transform exists, so the visibility check
            // inside passes and the first position is set right away.
            UpdatePositionAndStatus();
        }

        public void UpdatePositionAndStatus()
        {
            // A hidden cursor neither moves nor refreshes its gauges.
            if( this.showing == false)
            {
                return;
            }

            //! ターゲットが存在しない場合は非表示にする
            if( m_targetTransformBottom == null)
            {
                this.gameObject.SetActive(false);
                return;
            }

            //! 位置更新（座標が変わっていない場合はスキップ）
            Vector3 targetPosition = m_targetTransformBottom.position;
            if( m_lastTargetPosition != targetPosition)
            {
                // The 0f offset places the cursor exactly at the projected bottom point, unlike
                // the status icon, which uses its own offset.
                m_rectTransformBottom.anchoredPosition = UiCommon.GetUiPosFromWorldPos( targetPosition, rectTransform, uiRootCtrl.uiRootType, 0f);

                // カーソルを画面内に収める
                m_rectTransformBottom.ClampAnchoredPosition( CURSOR_POS_MIN, CURSOR_POS_MAX);

                m_lastTargetPosition = targetPosition;
            }

            //! 敵の場合、リアルタイムでステータスを更新
            if( (m_targetBattleChara != null) && m_targetBattleChara.isEnemy)
            {
                var status = m_targetBattleChara.charaStatus;
                int nowHp = status.nowHitPoint;
                int maxHp = status.maxHitPoint;
                // The gauge's stored values are cast to int before comparing, so SetValue runs
                // only when the HP or max HP has actually changed.
                if( ( int) m_gaugeHp.nowValue != nowHp
                ||  ( int) m_gaugeHp.maxValue != maxHp)
                {
                    m_gaugeHp.SetValue( nowHp, maxHp, 0f);
                }

                int atbp = Mathf.FloorToInt( m_targetBattleChara.battlePoint.atbPoint);
                if( ( int) m_gaugeAtbp.nowValue != atbp)
                {
                    m_gaugeAtbp.SetValue( atbp, 100f, 0f);
                }

            }
        }

    }
}
