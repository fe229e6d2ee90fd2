/*
 * Shows narration text in one of three modes set by m_type: page-by-page dialogue, an end-credits
 * style upward scroll, and a backlog view. Open and OpenScroll store the caller's line list and
 * set the background; Update then either waits for skip input or advances ScrollUpdate. Page mode
 * steps m_fullTextIndex through SkipMessage and SetText, chaining the named "fadeOutText" and
 * "fadeInText" animations, and calls Close after the last line. BacklogOpen swaps in a single
 * backlog line and remembers nothing new, while BacklogClose restores the page at m_fullTextIndex
 * with the background saved by Open. Update ignores input and scrolling while any window animation
 * plays.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Garveto
{
/// <summary>
/// 汎用台詞ウィンドウ
/// </summary>
public class UiNarrationWindow : UiBaseWindow
{
    /// <summary>
    /// 台詞ウィンドウタイプ
    /// </summary>
    public enum Type
    {
        /// <summary>
        /// Page mode: one line at a time, advanced by input.
        /// </summary>
        Normal,     // 通常
        /// <summary>
        /// Lines scroll upward by themselves, and the window closes after the last line has
        /// scrolled out.
        /// </summary>
        Scroll,     // スクロール
        /// <summary>
        /// Showing a backlog line; Update neither takes skip input nor scrolls in this mode.
        /// </summary>
        Backlog,    // バックログ
    }

    /// <summary>
    /// 台詞ウィンドウアンカー
    /// </summary>
    public enum Anchor
    {
        Left,   // 左下
        Center, // 中央下
    }

    /// <summary>
    /// 台詞ウィンドウ背景
    /// </summary>
    public enum Background
    {
        BlackTranslucent,   // 黒透過
        Black,              // 黒
        WhiteTranslucent,   // 白透過
        White,              // 白
        None,               // なし
    }

    /// <summary>
    /// スクロールテキスト
    /// </summary>
    private struct ScrollText
    {
        public UnityEngine.UI.Text                  m_txt;              // エフェクト対象テキスト
        public global::UiEffect.GradientAlpha       m_gradientAlpha;    // 適応するエフェクト

        public ScrollText( UnityEngine.UI.Text txt, global::UiEffect.GradientAlpha gradientAlpha )
        {
            m_txt               = txt;
            m_gradientAlpha     = gradientAlpha;
        }
    }

    /// <summary>
    /// スクロールの状態
    /// </summary>
    private enum ScrollState
    {
        /// <summary>
        /// Waiting SCROLL_START_WAIT_TIME before the scroll parent is shown.
        /// </summary>
        Start,
        /// <summary>
        /// Lines are moving; this ends when the last line is fully above the parent.
        /// </summary>
        Scroll,
        /// <summary>
        /// Waiting SCROLL_END_WAIT_TIME, then Close.
        /// </summary>
        End,
    }

    /// <summary>
    /// Time for a line to travel one full parent height: each frame adds parentHeight / 20 times
    /// delta time.
    /// </summary>
    private const float SCROLL_SECOND = 20.0f;  // スクロール速度(秒)
    private const float SCROLL_START_WAIT_TIME = 1.0f;  // テキストが動き始めるまでの待ち時間
    private const float SCROLL_END_WAIT_TIME = 2.0f;    // テキスト完全停止後閉じるまでの待ち時間
    /// <summary>
    /// Extra gap between consecutive scroll lines, on top of one text height.
    /// </summary>
    private const float SCROLL_LINE_SPACING = 32.0f;    // 行スペース

    [SerializeField] UiPauseController      m_pauseCtrl;            // 時停止コントローラー
    [SerializeField] UnityEngine.UI.Text    m_text;                 // 台詞
    [SerializeField] UnityEngine.UI.Shadow  m_shadowText;           // テキストの影
    [SerializeField] GameObject             m_goNextIcon;           // 次ページ遷移アイコン
    [SerializeField] UnityEngine.UI.Image   m_backgroundFade;       // フェードの背景
    [SerializeField] UnityEngine.UI.Image   m_backgroundImage;      // 背景イメージ（※背景色ではない）
    [SerializeField] Color                  m_colorBackLogText;     // バックログ時のテキストの色

    // スクロール用
    [SerializeField] RectTransform          m_transScrollParent;    // スクロール用親オブジェクト
    /// <summary>
    /// Template that is duplicated once per line; its rect height and Y scale give the line height
    /// used in both layout and fading.
    /// </summary>
    [SerializeField] UnityEngine.UI.Text    m_txtScrollTextBase;    // スクロールする際に複製するテキスト用ベース
    [SerializeField] UnityEngine.UI.Shadow  m_shadowScrollText;     // スクロールテキストの影

    /// <summary>
    /// Holds the caller's list by reference, so Close's Clear empties that same list.
    /// </summary>
    private List<string>        m_fullTextList;     // 台詞テキスト（※分割前）

    private int                 m_fullTextIndex;    // 台詞テキスト番号（同フレームでスキップ操作を受けるとCloseしながらOpenするアニメが発動するので使用）

    // backlog用
    private Type                m_type;             // バックログ以前のウィンドウ表示タイプ
    /// <summary>
    /// Saved only by Open, and used by BacklogClose to restore the page's background.
    /// </summary>
    private Background          m_backgroundLog;    // バックログ以前の背景設定
    private string              m_textureNameLog;   // バックログ以前の背景テクスチャ

    // スクロール用
    private List<ScrollText>    m_scrollTextList = new List<ScrollText>();  // スクロールする際に複製したテキスト群
    private ScrollState         m_scrollState;      // 現在のスクロール状態
    /// <summary>
    /// Counts down both the start wait and the end wait, depending on m_scrollState.
    /// </summary>
    private float               m_scrollWaitTime;   // テキストが完全停止してから閉じるまでの時間

    private UiHyphenationJpnText m_hyphenationText = null; //テキスト分割用
    //=================================================================
    // プロパティ
    //=================================================================
    /// <summary>
    /// 表示中か
    /// </summary>
    public override bool showing
    {
        get { return gameObject.activeSelf; }
    }

    /// <summary>
    /// Skip
    /// </summary>
    public bool skip{
        get{
            // When set, Update advances page mode every frame, exactly as if the circle input were
            // pressed; Close clears it.
            return m_skip;
        }
        set{
            m_skip = value;
        }
    }
    private bool m_skip = false;

        public bool scrollMode {
            get{
                return Type.Scroll == m_type;
            }
        }

        public int textIndex {
            get{
                return m_fullTextIndex;
            }
        }

        public int fullTextListCount {
            get{
                // Returns 0 before any Open has stored a list.
                return ( m_fullTextList == null )? 0 : m_fullTextList.Count;
            }
        }

        public bool playingWindowAnim {
            get{
                return animCtrl.playing;
            }
        }

    //=================================================================
    // 関数
    //=================================================================
    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();

        // Lets this window keep running through pauses of the Event kind.
        m_pauseCtrl.SetIgnorePauseFlag( PauseFlag.Event );

        // 最初は表示しない
        SetActive( false );

        skip = false;
    }

    // Update is called once per frame
    protected override void Update()
    {
        // While open, close or text fade animations play, no input is read and the scroll does not
        // move; this also keeps a skip from starting a second animation on the same frame.
        if( animCtrl.playing ){
            return;
        }

        base.Update();

        // 何かのボタン（◎、スクリーンタップ）が押されたら次のテキスト発行
        switch( m_type ){
        case Type.Normal:
            // Any one of the skip flag, the circle button or a screen tap turns the page.
            if ( skip || 
                GameManager.instance.IsInputButton( KeyConfig.Circle ) || 
                UiManager.instance.uiScreenTap.isBtnScreenClicked ) {
                SkipMessage();
            }
            break;

        // スクロール
        case Type.Scroll:
            ScrollUpdate();
            break;
        }
    }

    /// <summary>
    /// 表示
    /// </summary>
    public void Open( List<string> fullTextList, Anchor anchor, Background background = Background.BlackTranslucent, string textureName = null )
    {
        // 表示中ならやめる
        if( showing || animCtrl.playing ) {
            return;
        }

        switch( anchor ){
        case Anchor.Left:   m_text.alignment = TextAnchor.LowerLeft; break;
        case Anchor.Center: m_text.alignment = TextAnchor.LowerCenter; break;
        }

        m_type = Type.Normal;
        m_text.text = string.Empty;

        // backlog以前に表示していた情報
        m_backgroundLog = background;
        m_textureNameLog = textureName;

        SetBackGround( background, textureName );
        m_transScrollParent.gameObject.SetActive( false );

        m_fullTextList = fullTextList;
        m_fullTextIndex = 0;
        m_goNextIcon.SetActive( false );
        SetActive( true );

        // アニメーションに従う
        PlayAnimation( "open", delegate() {

            SetSelectUi( m_defaultSelectUi, false );

            // 台詞テキスト表示
            SetText();
        } );
    }

    /// <summary>
    /// 表示(スクロール)
    /// </summary>
    public void OpenScroll( List<string> fullTextList, Anchor anchor, Background background = Background.BlackTranslucent, string textureName = null )
    {
        // 表示中ならやめる
        if( showing || animCtrl.playing ) {
            return;
        }

        // Scroll mode leaves m_fullTextIndex and the backlog background fields unchanged.
        m_type = Type.Scroll;
        m_scrollState = ScrollState.Start;
        m_scrollWaitTime = SCROLL_START_WAIT_TIME;

        // The parent stays hidden through the start wait, and ScrollUpdate activates it when the
        // wait reaches zero.
        m_transScrollParent.gameObject.SetActive( false );

        m_text.text = string.Empty;

        SetBackGround( background, textureName );

        m_fullTextList = fullTextList;

        m_goNextIcon.SetActive( false );
        SetActive( true );

        // The lines are laid out below the visible area before the open animation starts, so they
        // are in place when the parent appears.
        SetScrollText();

        // アニメーションに従う
        PlayAnimation( "open", delegate() {
        } );
    }

    /// <summary>
    /// 終了
    /// </summary>
    public void Close()
    {
        // 表示中じゃなければやめる
        if( !showing || animCtrl.playing ) {
            return;
        }

        // Clearing before the close animation means fullTextListCount reads 0 at once, and
        // BacklogClose treats the window as never having had text.
        m_fullTextList.Clear();
        m_fullTextIndex = 0;
        m_text.text = string.Empty;
        skip = false;
        // アニメーションに従う
        PlayAnimation( "close", delegate() {
            SetActive( false );
            m_backgroundFade.sprite = null;

            SetSelectUi( m_defaultSelectUi, false );
        } ); 
    }

    /// <summary>
    /// テキストのスキップ
    /// </summary>
    private void SkipMessage()
    {
        if( animCtrl.playing ){
            return;
        }

        m_goNextIcon.SetActive( false );

        // アニメーションに従う
        PlayAnimation( "fadeOutText", delegate() {
            ++m_fullTextIndex;

            // 全文がまだあるなら次の行を表示
            if( m_fullTextIndex < m_fullTextList.Count ) {
                SetText();
            // 全文が尽きていたら終了
            } else {
                Close();
            }
        } );
    }

    /// <summary>
    /// テキストの設定
    /// </summary>
    private void SetText()
    {
        // Guard for an empty list or an index already past the end.
        if( m_fullTextIndex >= m_fullTextList.Count ){
            return;
        }

        m_text.text = m_fullTextList[ m_fullTextIndex ];
        m_goNextIcon.SetActive( false );

        // Shrinks or widens the text rect to the text's preferred width, keeping its height, and
        // puts it back at local Y 0, since earlier scrolling or backlog text may have moved or
        // resized it.
        m_text.rectTransform.sizeDelta = new Vector2( m_text.preferredWidth, m_text.rectTransform.sizeDelta.y );

        m_text.rectTransform.SetLocalPositionY(0.0f);

        PlayAnimation( "fadeInText", delegate() {
            if( m_fullTextIndex < m_fullTextList.Count - 1 ) {
                m_goNextIcon.SetActive( true );
            }
        } );
    }

    /// <summary>
    /// スクロールの更新
    /// </summary>
    private void ScrollUpdate()
    {
        switch( m_scrollState ){
        case ScrollState.Start:
            m_scrollWaitTime -= GameManager.instance.deltaTime;

            if( m_scrollWaitTime <= 0.0f ) {
                m_transScrollParent.gameObject.SetActive( true );
                m_scrollState = ScrollState.Scroll;
            }
            break;

        case ScrollState.Scroll:
            // Read each frame, so a resized parent changes both speed and fade band.
            float prentHeight = m_transScrollParent.rect.height;                                // 親オブジェクトの高さ
            float textHeight = m_txtScrollTextBase.rectTransform.rect.height * m_txtScrollTextBase.rectTransform.localScale.y;    // テキストの高さ

            for( int i = 0; i < m_scrollTextList.Count; ++i ){
                UnityEngine.UI.Text     txt = m_scrollTextList[ i ].m_txt;

                // ローカル位置を上げる
                RectTransform txtRectTransform = txt.rectTransform;

                // With a 400 high parent, a line rises 20 units per second and takes 20 seconds to
                // cross the parent.
                txtRectTransform.AddLocalPositionY( ( prentHeight / SCROLL_SECOND ) * GameManager.instance.deltaTime );

                // エフェクト
                float   alpha1 = 1.0f;
                float   alpha2 = 1.0f;

                float   posY = txtRectTransform.localPosition.y;    // Yポジション

                const float CHANGE_ALPHA_DISTANCE = 100.0f;         // α変化距離

                // Each line fades out over the top 100 units of the parent and fades in over the
                // bottom 100; alpha1 follows the line's top edge and alpha2 its bottom edge, and
                // negative Y mirrors the top formula. Example: parent 400, text 40, posY 150 gives
                // a top edge at 170, which is 70 past the band start at 100, so alpha1 is 0.3; the
                // bottom edge at 130 gives alpha2 0.7. At posY 0 both values are above 1 and are
                // clamped to 1.
                if( posY >= 0.0f ){
                    alpha1  -= ( posY + textHeight * 0.5f - ( prentHeight * 0.5f - CHANGE_ALPHA_DISTANCE ) ) / CHANGE_ALPHA_DISTANCE;
                    alpha2  -= ( posY - textHeight * 0.5f - ( prentHeight * 0.5f - CHANGE_ALPHA_DISTANCE ) ) / CHANGE_ALPHA_DISTANCE;
                }else{
                    alpha1  -= ( -posY - textHeight * 0.5f - ( prentHeight * 0.5f - CHANGE_ALPHA_DISTANCE ) ) / CHANGE_ALPHA_DISTANCE;
                    alpha2  -= ( -posY + textHeight * 0.5f - ( prentHeight * 0.5f - CHANGE_ALPHA_DISTANCE ) ) / CHANGE_ALPHA_DISTANCE;
                }

                m_scrollTextList[ i ].m_gradientAlpha.alphaTop     = Mathf.Clamp( alpha1, 0.0f, 1.0f );
                m_scrollTextList[ i ].m_gradientAlpha.alphaBottom  = Mathf.Clamp( alpha2, 0.0f, 1.0f );
            }

            // 一番下(テキスト)の位置が完全に停止したら抜ける
            int idx = m_fullTextList.Count - 1;
            if( idx >= 0 ){
                // The last line has left once its Y reaches half of parent plus text height,
                // meaning its bottom edge is at the parent's top edge.
                if( ( m_scrollTextList[ idx ].m_txt.rectTransform.localPosition.y ) >= ( prentHeight + textHeight ) * 0.5f ){
                    m_scrollWaitTime = SCROLL_END_WAIT_TIME;
                    m_scrollState = ScrollState.End;
                }
            }
            break;

        case ScrollState.End:
            m_scrollWaitTime -= GameManager.instance.deltaTime;

            if( m_scrollWaitTime <= 0.0f ){
                Close();
            }
            break;

        default:
            break;
        }
    }

    /// <summary>
    /// スクロールテキストの設定
    /// </summary>
    private void SetScrollText()
    {
        // 用意した行数 < 本文の行数なら足りない数だけ追加する
        for( int i = 0; i < m_fullTextList.Count; ++i ){
            // Existing copies are reused, and only indexes beyond the pool's size are
            // instantiated.
            if( i < m_scrollTextList.Count ){
                continue;
            }

            UnityEngine.UI.Text                 addTxt = UnityEngine.Object.Instantiate<UnityEngine.UI.Text>( m_txtScrollTextBase );

            // false keeps the template's local layout instead of preserving its world position
            // under the new parent.
            addTxt.rectTransform.SetParent( m_transScrollParent, false );

            addTxt.name = i.ToString();

            addTxt.gameObject.SetActive( true );

            m_scrollTextList.Add( new ScrollText( addTxt, addTxt.rectTransform.GetComponent<global::UiEffect.GradientAlpha>() ) );

        }

        // 配置を決める
        for( int i = 0; i < m_fullTextList.Count; ++i ) {
            ScrollText  scrollText = m_scrollTextList[ i ];

            scrollText.m_txt.text   = m_fullTextList[ i ];   // 本文

            float parentHeight = m_transScrollParent.rect.height;
            float textHeight = m_txtScrollTextBase.rectTransform.rect.height * m_txtScrollTextBase.rectTransform.localScale.y;

            m_scrollTextList[ i ].m_txt.rectTransform.SetLocalPosition( 0.0f, -( parentHeight + textHeight ) * 0.5f - ( textHeight + SCROLL_LINE_SPACING ) * i );

            // エフェクトアルファ
            m_scrollTextList[ i ].m_gradientAlpha.alphaTop    = 0.0f;
            m_scrollTextList[ i ].m_gradientAlpha.alphaBottom = 0.0f;
        }
    }

    /// <summary>
    /// バックログ表示
    /// </summary>
    public void BacklogOpen( string text, Anchor anchor, Background background = Background.BlackTranslucent, string textureName = null )
    {
        // バックログのものを設定する
        m_text.text = text;
        // Same width fitting and reset of Y as in SetText, because the backlog line replaces
        // whatever page text was shown.
        m_text.rectTransform.sizeDelta = new Vector2( m_text.preferredWidth, m_text.rectTransform.sizeDelta.y );
        m_text.rectTransform.SetLocalPositionY(0.0f);

        // The background is changed only when the window is opened from hidden; an already visible
        // window keeps its current background for the backlog.
        if( !showing ) {
            SetActive( true );

            // アニメーションに従う
            PlayAnimation( "open", delegate() {
                PlayAnimation( "fadeInText", null, 1.0f );
            }, 1.0f );

            // 背景設定
            SetBackGround( background, textureName );
        }

        // 台詞テキスト表示
        m_type = Type.Backlog;

        switch( anchor ){
        case Anchor.Left:   m_text.alignment = TextAnchor.LowerLeft; break;
        case Anchor.Center: m_text.alignment = TextAnchor.LowerCenter; break;
        }

        // The backlog text colour stays in place until SetBackGround runs again, which happens in
        // BacklogClose.
        m_text.color = m_colorBackLogText;

        m_goNextIcon.SetActive( false );

        // ボタンヘルプの更新
        UiManager.instance.uiButtonHelpWindow.Close();
        UiManager.instance.uiButtonHelpWindow.Open( UiButtonHelpWindow.Type.BackLog );
    }

    /// <summary>
    /// バックログ前の表示に戻す
    /// </summary>
    public void BacklogClose()
    {
        m_type = Type.Normal;
        // An empty or missing list means Close already ran or no page was ever opened, so there is
        // no page to go back to.
        if ( m_fullTextList!= null && m_fullTextList.Count > 0 ) {
            // 台詞ウィンドウが開いてなかったら開く
            if ( !showing ) {
                SetActive( true );

                // SetBackGround also resets the text colour for the background, which replaces
                // m_colorBackLogText.
                SetBackGround( m_backgroundLog, m_textureNameLog );
                    
                SetSelectUi( m_defaultSelectUi, false );
                // Shows the page at m_fullTextIndex, the line that was current when the backlog
                // opened.
                SetText();

                // アニメーションに従う
                PlayAnimation( "open", delegate() {
                    PlayAnimation( "fadeInText", null, 1.0f );
                }, 1.0f );
            // 台詞ウィンドウが開いていた時
            } else {
                SetText();

                // バックログ以前の設定に戻す（窓が開いた状態から開いた状態にすると、openの終了時の動作が実行されてバックログ以前に表示されていたものを設定できなかった。）
                SetBackGround( m_backgroundLog, m_textureNameLog );

                // アニメーションに従う
                PlayAnimation( "open", delegate() {
                    PlayAnimation( "fadeInText", null, 1.0f );
                }, 1.0f );
            }

            // ボタンヘルプの更新
            UiManager.instance.uiButtonHelpWindow.Close();
            UiManager.instance.uiButtonHelpWindow.Open( UiButtonHelpWindow.Type.Event );
        // 一度も表示させていないので非表示にしておく
        } else {
            // Hides the window even if it was opened only for the backlog.
            BacklogInvisible();
        }
    }

    /// <summary>
    /// バックログを表示しない
    /// </summary>
    public void BacklogInvisible()
    {
        SetActive( false );
    }

    /// <summary>
    /// 背景の設定
    /// </summary>
    /// <param name="background"></param>
    /// <param name="textureName"></param>
    private void SetBackGround( Background background = Background.BlackTranslucent, string textureName = null )
    {
        // Translucent backgrounds use alpha 0.7. White backgrounds switch the page text to black
        // and turn both shadows off, while black backgrounds and None keep white text with
        // shadows. None hides the fade image entirely.
        switch( background ){
        case Background.BlackTranslucent:
            m_backgroundFade.gameObject.SetActive( true );

            UiCommon.SetColor( m_backgroundFade, UiCommon.ColorType.Black, 0.7f );
            UiCommon.SetColor( m_text, UiCommon.ColorType.White );
            m_shadowText.enabled = true;
            m_shadowScrollText.enabled = true;
            break;

        case Background.Black:
            m_backgroundFade.gameObject.SetActive( true );

            UiCommon.SetColor( m_backgroundFade, UiCommon.ColorType.Black, 1.0f );
            UiCommon.SetColor( m_text, UiCommon.ColorType.White );
            m_shadowText.enabled = true;
            m_shadowScrollText.enabled = true;
            break;

        case Background.WhiteTranslucent:
            m_backgroundFade.gameObject.SetActive( true );

            UiCommon.SetColor( m_backgroundFade, UiCommon.ColorType.White, 0.7f );
            UiCommon.SetColor( m_text, UiCommon.ColorType.Black );
            m_shadowText.enabled = false;
            m_shadowScrollText.enabled = false;
            break;

        case Background.White:
            m_backgroundFade.gameObject.SetActive( true );

            UiCommon.SetColor( m_backgroundFade, UiCommon.ColorType.White, 1.0f );
            UiCommon.SetColor( m_text, UiCommon.ColorType.Black );
            m_shadowText.enabled = false;
            m_shadowScrollText.enabled = false;
            break;

        case Background.None:
            m_backgroundFade.gameObject.SetActive( false );

            UiCommon.SetColor( m_text, UiCommon.ColorType.White );
            m_shadowText.enabled = true;
            m_shadowScrollText.enabled = true;
            break;
        }

        // テクスチャを設定
        if( !OtherExtension.IsNullOrEmpty( textureName ) ){
            m_backgroundImage.sprite = UiManager.instance.GetSprite( textureName, ResourcesLoadCategory.Dynamic ); ;
            UiCommon.SetColor( m_backgroundImage, UiCommon.ColorType.White, 1.0f );
        }else{
            m_backgroundImage.sprite = null;
            UiCommon.SetColor( m_backgroundImage, UiCommon.ColorType.White, 0.0f );
        }
    }
}
}
