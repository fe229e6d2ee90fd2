/*
 * Builds a battle status window that fills its status panels with the player characters from the
 * battle manager's character list. It keeps each panel's select and click state in step with
 * whether its character is active, and places a marker icon above the selected character.
 * Initialize assigns players to panels in list order and clears the selection. It then raises a
 * flag so that its own immediate UpdateBattleLoop passes initialize: true to every panel. Each
 * UpdateBattleLoop first corrects selectability and the selection, then refreshes the panels, then
 * moves the icon, so the icon always reads a selection that has already been corrected.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Garveto
{
    public class UiBattleStatusWindow : UiBattleBaseWindow
    {
        // プレイヤアイコン　Y座標オフセット
        private const float ICON_POS_OFFSET_Y = 60f;

        [Header("UiBattleStatusWindow")]
        [SerializeField] private RectTransform m_rectTransSelectPlayerIcon = null;

        [SerializeField] private List<UiBattleStatusController> m_statusCtrlList = null;

        /// <summary>
        /// Bounds for the icon's anchored position after projection; for example, a projected x of
        /// 1000 is pulled back to 910.
        /// </summary>
        private static readonly Vector2 ICON_POS_MIN = new Vector2(-910f, -490f);
        private static readonly Vector2 ICON_POS_MAX = new Vector2(910f, 490f);

        /// <summary>
        /// Set only by Initialize and cleared at the end of UpdateBattleLoop, so only the loop run
        /// from Initialize asks the panels for an initializing update.
        /// </summary>
        bool m_initializeUpdate = false;

        //=================================================================
        // プロパティ
        //=================================================================
        public override bool showing
        {
            get {
                return gameObject.activeSelf;
            }
        }

        //! 選択されているキャラクターを取得
        public BattleCharacter selectBattleChara {
            // Linear search for the panel equal to selectingUi. It returns null when nothing is
            // selected or when the selected UI is not one of these panels.
            get {
                for( int i = 0; i < m_statusCtrlList.Count; ++i) 
                {
                    if( m_statusCtrlList[ i] == selectingUi)
                    {
                        return m_statusCtrlList[ i].monitorBattleChara;
                    }
                }
                return null;
            }
        }

        //=================================================================
        // メソッド(Public)
        //=================================================================
        public override void PreInitialize()
        {
            // The icon stays hidden until UpdateSelectPlayerIcon finds a selected character to
            // show it over.
            m_rectTransSelectPlayerIcon.gameObject.SetActive(false);
        }

        public override void Initialize()
        {
            Awake();

            //! ステータスを初期化（プレイヤだけ表示する）
            {
                // playerIndex resumes the scan after the last player assigned, so each panel gets
                // the next player. For the list [player, enemy, player] and three panels, panel 0
                // gets index 0, panel 1 skips the enemy and gets index 2, and panel 2 finds
                // nothing and stays hidden. SetBattleCharacter receives the index into
                // battleCharaList, not a player count.
                int playerIndex = 0;
                var battleCharaList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList;
                for( int i = 0; i < m_statusCtrlList.Count; ++i)
                {
                    m_statusCtrlList[ i].gameObject.SetActive(false);
                    for( int j = playerIndex; j < battleCharaList.Count; ++j)
                    {
                        if(!battleCharaList[ j].isPlayer)
                        {
                            continue;
                        }

                        m_statusCtrlList[ i].gameObject.SetActive(true);
                        m_statusCtrlList[ i].SetBattleCharacter( j);
                        playerIndex = j + 1;
                        break;
                    }
                }
            }

            SetActive( true);

            // Clearing the selection here lets UpdateStatusSelectable pick the first active panel
            // during the update below.
            SetSelectUi( null, false);

            //! 初期化更新フラグを立てる
            m_initializeUpdate = true;

            UpdateBattleLoop();
        }

        public override void Uninitialize()
        {
            for(int i = 0; i < m_statusCtrlList.Count; ++i)
            {
                // Passes -1 in place of a character list index to every panel, whether or not
                // Initialize showed it.
                m_statusCtrlList[ i].SetBattleCharacter( -1);
            }
        }

        public override void Open()
        {
            if( this.showing == true)
            {
                return;
            }

            SetActive( true);
        }

        public override void Close()
        {
            if( this.showing == false)
            {
                return;
            }
        }

        public override void UpdateBattleLoop()
        {
            UpdateStatusSelectable();
    
            for(int i = 0; i < m_statusCtrlList.Count; ++i)
            {
                m_statusCtrlList[ i].UpdateStatus( initialize: m_initializeUpdate);
            }
            m_initializeUpdate = false;

            UpdateSelectPlayerIcon();
        }

        //=================================================================
        // メソッド(Private)
        //=================================================================
        private void UpdateStatusSelectable()
        {
            //! 非アクティブなキャラを選択、クリック不可にする
            for(int i = 0; i < m_statusCtrlList.Count; ++i)
            {
                if( m_statusCtrlList[ i].isBattleCharaActive == true)
                {
                    continue;
                }

                // Disabling runs in its own loop before enabling, so a selection dropped here can
                // be handed to the first active panel in the second loop.
                m_statusCtrlList[ i].DisableSelect();
                m_statusCtrlList[ i].DisableClick();

                //! 選択中のキャラが非アクティブになった場合は選択を解除
                if( this.selectingUi == m_statusCtrlList[ i])
                {
                    SetSelectUi( null, false);
                    m_battleWindow.ResetBattleUiState();
                }
            }

            //! アクティブなキャラを選択、クリック可能にする
            for(int i = 0; i < m_statusCtrlList.Count; ++i)
            {
                if( m_statusCtrlList[ i].isBattleCharaActive == false)
                {
                    continue;
                }

                m_statusCtrlList[ i].EnableSelect();
                m_statusCtrlList[ i].EnableClick();

                //! 選択中のキャラがいない場合は最初のアクティブキャラを選択する
                if( this.selectingUi == null)
                {
                    // Once this sets selectingUi, the check fails for later panels, so only the
                    // first active panel in list order is chosen. The loop that follows then links
                    // each panel to its previous and next active neighbours, wrapping at the ends.
                    SetSelectUi( m_statusCtrlList[ i], false);
                }
            }

            //! 隣接のアクティブキャラを紐づける
            for(int i = 0; i < m_statusCtrlList.Count; ++i)
            {
                // 左のコントローラを設定
                m_statusCtrlList[ i].m_leftUi = OtherExtension.GetPrevActiveComponent( 
                    m_statusCtrlList
                    , i
                    , true
                    , (x) => x.isBattleCharaActive
                );
                // 右のコントローラを設定
                m_statusCtrlList[ i].m_rightUi = OtherExtension.GetNextActiveComponent( 
                    m_statusCtrlList
                    , i
                    , true
                    , (x) => x.isBattleCharaActive
                );
            }
        }

        /// <summary>
        /// The icon is hidden when there is no selected character, or while the battle window is
        /// choosing a target or in escape mode. Otherwise it is projected from the character's
        /// status-top transform into this window's rect, clamped, and shown.
        /// </summary>
        private void UpdateSelectPlayerIcon()
        {
            //! 選択キャラが存在しない場合はアイコンを非表示にして終了
            if( selectBattleChara == null)
            {
                m_rectTransSelectPlayerIcon.gameObject.SetActive(false);
                return;
            }

            //! ターゲット選択中／逃走モードの場合はアイコンを非表示にして終了
            if(m_battleWindow.nowUiState == UiBattleWindow.BattleUiState.SelectTarget
            || m_battleWindow.nowUiState == UiBattleWindow.BattleUiState.EscapeMode)
            {
                m_rectTransSelectPlayerIcon.gameObject.SetActive(false);
                return;
            }

            //! アイコンを選択キャラのステータス上部の位置に合わせる
            Vector3 worldPos = selectBattleChara.transformStatusTop.position;
            m_rectTransSelectPlayerIcon.anchoredPosition = UiCommon.GetUiPosFromWorldPos( worldPos, base.rectTransform, base.uiRootCtrl.uiRootType, ICON_POS_OFFSET_Y);

            //! アイコンを画面内に収める
            m_rectTransSelectPlayerIcon.ClampAnchoredPosition( ICON_POS_MIN, ICON_POS_MAX);

            // The icon is activated only after its position is set, so it never appears at a stale
            // spot.
            m_rectTransSelectPlayerIcon.gameObject.SetActive(true);
        }

    }
}
