/*
 * Title-logo screen. On Start it writes the application version into its text. While shown, the
 * "tap to start" text pulses: each frame it steps the alpha by a constant and reverses direction
 * at 0 or 1. HideContents hides the logo, makes both texts transparent and stops the pulse.
 * DisplayContents makes them opaque and starts it again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// タイトルメニュー画面
/// </summary>
public class TitleMenuManager : MonoBehaviour
{
    /// <summary>タイトルロゴ</summary>
    [SerializeField] GameObject mTitleLogo;

    /// <summary>TAP TO STARTテキスト</summary>
    [SerializeField] Text mTextTapToStart;

    /// <summary>API Versionテキスト</summary>
    [SerializeField] Text mTextApiVersion;

    /// <summary>テキストアルファ値更更新フラグ</summary>
    private bool mIsUpdateAlpha;

    /// <summary>テキストアルファ値更新状況</summary>
    private int mAlphaUpdate = 1;

    /// <summary>
    /// テキスト初期化
    /// </summary>
    void Start()
    {
        // Application.version is the version string from the player settings.
        mTextApiVersion.text = "ver " + Application.version;
    }

    /// <summary>
    /// 毎フレームごとのテキスト表示更新
    /// </summary>
    void Update()
    {
        if (mIsUpdateAlpha)
        {
            // mAlphaUpdate is +1 or -1, so the alpha moves up or down by TEXT_ALPHA_CHANGE each
            // frame.
            float alpha = (mTextTapToStart.color.a + (Constant.TitleMenu.TEXT_ALPHA_CHANGE * mAlphaUpdate));
            // With a step of 0.02, an alpha of 0.99 becomes 1.01. That flips the direction, the
            // value is clamped to 1, and the next frame gives 0.98.
            if (alpha <= 0f || 1f <= alpha)
            {
                // 設定値外になったので補正
                mAlphaUpdate *= -1;
            }
            // Clamping keeps the stored alpha inside 0 to 1, even on the frame that overshoots.
            mTextTapToStart.color = new Color(1, 1, 1, Common.FloatRange(alpha, 0f, 1f));
        }
    }

    /// <summary>
    /// 表示隠す
    /// </summary>
    public void HideContents()
    {
        mTitleLogo.SetActive(false);
        // Turning the pulse off first stops Update from overwriting the zero alpha.
        mIsUpdateAlpha = false;
        Color color = new Color(1, 1, 1, 0f);
        mTextTapToStart.color = color;
        mTextApiVersion.color = color;
    }

    /// <summary>
    /// 表示する
    /// </summary>
    public void DisplayContents()
    {
        mTitleLogo.SetActive(true);
        // The pulse restarts from full opacity, in whatever direction mAlphaUpdate was last left.
        mIsUpdateAlpha = true;
        Color color = new Color(1, 1, 1, 1f);
        mTextTapToStart.color = color;
        mTextApiVersion.color = color;
    }
}
