/*
 * Plays a splash sequence that shows each image in m_image in turn while the window is active.
 * Open resets the sequence and activates the window, and from then on each Update advances a small
 * phase machine in LogoAnimation. For every image, that machine fades the shared back fade mask
 * in, waits, fades it out, and pauses before the next image. The index, phase and timer fields
 * carry the state between frames. isAnimation turns false after the last image, but the window
 * stays active until Close is called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
/// <summary>
/// ロゴ画面
/// </summary>
public class UiLogoWindow : UiBaseWindow
{
    private const float DISP_TIME    = 3.0f;  // ロゴ一枚表示時間
    private const float DISP_SKIP_TIME  = 1.0f;  // スキップ不可時間

    private const float FADE_TIME     = 0.5f; // フェード時間
    private const float FADEOUT_LAG_TIME  = 0.5f; // フェードするまでのラグ
    private const float FADEOUT_LAG_TIME_END  = 1.0f; // フェードするまでのラグ（最後）

    /// <summary>
    /// Colour of every fade except the first fade-in, which uses black.
    /// </summary>
    private readonly Color FADE_COLOR   = Color.white;

    [SerializeField] UnityEngine.UI.Image[] m_image;
    private UnityEngine.Color   m_imageColor;

    /// <summary>
    /// Reset at the start of the wait and lag phases, then advanced by the game's delta time.
    /// </summary>
    private float m_timeCounter;    // 時間カウンター
    /// <summary>
    /// Index into m_image of the logo being shown; after the last logo it equals m_image.Length.
    /// </summary>
    private int m_showIndex;        // ロゴ画像
    /// <summary>
    /// Phase of the state machine in LogoAnimation: 0 to 6.
    /// </summary>
    private int m_animationPhase;   // アニメーションフェーズ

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
        /// アニメーション中か
        /// </summary>
        public bool isAnimation
        {
            // Only true between Open and the end of phase 6; Update drives the sequence only while
            // it is set.
            get; private set;
        }

    //=================================================================
    // 関数
    //=================================================================
    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();

        // 初期設定
        isAnimation = false;

        // The logo window starts hidden, so Open's showing check passes the first time.
        SetActive( false );
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();

        if( isAnimation ){
            LogoAnimation();
        }
    }

    public override void SetActive( bool active )
    {
        base.SetActive( active );
    }

    // ロゴ開く
    public void Open()
    {
        // Opening again while already shown, or while the window animation plays, is ignored, so a
        // running sequence is never restarted.
        if( showing || ( animCtrl != null && animCtrl.playing ) ) {
            return;
        }

        isAnimation = true;

        // Starts at phase 0 with image 0, so the first pass fades the first logo in.
        m_showIndex = 0;
        m_animationPhase = 0;

        // 非表示
        for( int i=1; i < m_image.Length; ++i ){
            m_image[ i ].enabled = false;
        }

        SetActive( true );
    }


    // ロゴ閉じる
    public void Close()
    {
        if( !showing || ( animCtrl != null && animCtrl.playing ) ) {
            return;
        }

        // 非表示
        SetActive( false );
    }

    // ロゴアニメーション
    private void LogoAnimation()
    {
        // Phases run 0 fade-in, 1 wait for fade, 2 display, 3 fade-out, 4 wait for fade, then 5
        // lag back to 0 for the next logo or 6 final lag. With two images: logo 0 runs phases 0 to
        // 4, the index becomes 1, phase 5 returns to 0, logo 1 runs phases 0 to 4, the index
        // becomes 2, and phase 6 ends the sequence.
        switch( m_animationPhase ){
            // フェードIN
        case 0:
            // 一つ前のロゴを非表示にする
            if( m_showIndex - 1 >= 0 ){
                m_image[ m_showIndex - 1 ].enabled = false;
            }

            // ロゴの表示
            m_image[ m_showIndex ].enabled = true;

            // The very first fade uses black and every later one uses white, so the white fade-out
            // of one logo matches the fade-in of the next.
            if( m_showIndex != 0 ){
                // フェードを開始
                UiManager.instance.uiFadeMaskBack.StartFade( 1.0f, 0.0f, FADE_TIME, FADE_COLOR, FADE_COLOR );
            }else{
                // フェードを開始
                UiManager.instance.uiFadeMaskBack.StartFade( 1.0f, 0.0f, FADE_TIME, Color.black, Color.black );
            }

            m_timeCounter = 0.0f;
            ++m_animationPhase;
            break;

            // フェードIN待ち
        case 1:
            // 終了
            if( !UiManager.instance.uiFadeMaskBack.fading ){
                ++m_animationPhase;
            }
            break;

            // 待ち
        case 2:
            m_timeCounter += GameManager.instance.deltaTime;

            // A skip is accepted only after 1 second of display; without input, the logo advances
            // once the timer passes DISP_TIME (3 seconds).
            if( IsInputSkip() && 1.0f < m_timeCounter ){
                ++m_animationPhase;
            }else if( m_timeCounter > DISP_TIME ){
                ++m_animationPhase;
            }

            break;

            // フェードOUT
        case 3:
            // フェードを開始
            UiManager.instance.uiFadeMaskBack.StartFade( 0.0f, 1.0f, FADE_TIME, FADE_COLOR, FADE_COLOR );

            ++m_animationPhase;
            break;

            // フェードOUT待ち
        case 4:
            // 終了
            if( !UiManager.instance.uiFadeMaskBack.fading ){
                ++m_animationPhase;
                m_timeCounter = 0.0f;

                ++m_showIndex;
                // After the last logo, the index is pushed one more phase, to 6, instead of to the
                // lag that loops back to 0.
                if( m_showIndex >= m_image.Length ) {
                    ++m_animationPhase;
                    // 非表示にしておく
                    m_image[ m_showIndex - 1 ].enabled = false;
                }
            }
            break;

            // フェードするまでのラグ
        case 5:
            m_timeCounter += GameManager.instance.deltaTime;
            // 終了
            if( FADEOUT_LAG_TIME < m_timeCounter ){
                m_animationPhase = 0;
            }
            break;

            // フェードするまでのラグ（最後）
        case 6:
            m_timeCounter += GameManager.instance.deltaTime;
            // 終了
            if( FADEOUT_LAG_TIME_END < m_timeCounter ){
                // ロゴの非表示
                m_image[ m_showIndex - 1 ].enabled = false;

                isAnimation = false;
            }
            break;
        }
    }

    // スキップ入力確認
    private bool IsInputSkip()
    {
        bool bDecide = true;
        // A skip is either the circle input or a screen tap; the comparison with bDecide (true) is
        // the same as reading the tap flag.
        return  InputDeviceManager.instance.isInputCircle    ||
                UiManager.instance.uiScreenTap.isBtnScreenClicked== bDecide;
    }
}
}
