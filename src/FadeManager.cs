using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 画面のフェード
/// <para>A positive alpha speed fades from clear to covered, a negative one starts covered. The
/// screen stays covered for the given time, then clears.</para>
/// </summary>
public class FadeManager : MonoBehaviour
{
    public enum FadeProcess
    {
        Invalid,    // フェード無し
        Cover,      // 画面を覆っていく
        FadeIn,     // 画面を覆っている
        Clear,      // 画面が見えていく
    }

    [SerializeField]
    private Image mImgFadeAll = null;       // 画面全体のフェード
    [SerializeField]
    private Image mImgFadeGame = null;      // ゲーム画面のフェード
    [SerializeField]
    private Text mTextFloorName = null;     // 階層名

    public FadeProcess mFadeProcess { get; private set; }
    private Common.FadeId mFadeId;
    private Image mImgFade;                 // フェード中の画像
    private float mAlpha;
    private float mAlphaSpeed;              // 1フレームのアルファ変化量
    private float mTime;                    // 覆ったままの秒数
    private bool mIsSceneChange;            // シーン切り替え中はClearFadeまで覆ったまま

    private void Update()
    {
        if (mFadeProcess == FadeProcess.Cover)
        {
            SetAlpha(mAlpha + mAlphaSpeed);
            if (mAlpha >= 1.0f)
            {
                SetAlpha(1.0f);
                mFadeProcess = FadeProcess.FadeIn;
            }
        }
        else if (mFadeProcess == FadeProcess.FadeIn)
        {
            if (!mIsSceneChange)
            {
                mTime -= Time.deltaTime;
                if (mTime <= 0)
                {
                    mFadeProcess = FadeProcess.Clear;
                }
            }
        }
        else if (mFadeProcess == FadeProcess.Clear)
        {
            SetAlpha(mAlpha - mAlphaSpeed);
            if (mAlpha <= 0)
            {
                mImgFade.gameObject.SetActive(false);
                mFadeProcess = FadeProcess.Invalid;
            }
        }
    }

    /// <summary>
    /// 初期化 フェード画像を隠す
    /// </summary>
    public void InitFadeManager()
    {
        mImgFadeAll.gameObject.SetActive(false);
        mImgFadeGame.gameObject.SetActive(false);
        mImgFade = null;
        mIsSceneChange = false;
        mFadeProcess = FadeProcess.Invalid;
    }

    /// <summary>
    /// フェード開始
    /// </summary>
    /// <param name="fadeId">フェードする画像</param>
    /// <param name="time">覆ったままの秒数</param>
    /// <param name="alphaSpeed">1フレームのアルファ変化量 負なら覆った状態から</param>
    /// <param name="sceneChange">シーン切り替え ClearFadeまで覆ったまま</param>
    public void StartFade(Common.FadeId fadeId, float time, float alphaSpeed, bool sceneChange = false)
    {
        // A running fade of the other image is dropped.
        if (mImgFade != null)
        {
            mImgFade.gameObject.SetActive(false);
        }
        mFadeId = fadeId;
        mImgFade = fadeId == Common.FadeId.All ? mImgFadeAll : mImgFadeGame;
        mImgFade.gameObject.SetActive(true);
        mTime = time;
        mIsSceneChange = sceneChange;

        if (alphaSpeed < 0)
        {
            mAlphaSpeed = -alphaSpeed;
            SetAlpha(1.0f);
            mFadeProcess = FadeProcess.FadeIn;
        }
        else
        {
            mAlphaSpeed = alphaSpeed;
            SetAlpha(0);
            mFadeProcess = FadeProcess.Cover;
        }
    }

    /// <summary>
    /// シーン切り替えの終了 覆った時間が過ぎればフェードが明ける
    /// </summary>
    public void ClearFade()
    {
        mIsSceneChange = false;
    }

    /// <summary>
    /// 階層名の設定
    /// </summary>
    public void SetFadeText(string text)
    {
        mTextFloorName.text = text;
    }

    private void SetAlpha(float alpha)
    {
        mAlpha = alpha;
        Color color = mImgFade.color;
        mImgFade.color = new Color(color.r, color.g, color.b, alpha);
        // 階層名はゲーム画面のフェードと一緒に消える
        if (mFadeId == Common.FadeId.Game)
        {
            color = mTextFloorName.color;
            mTextFloorName.color = new Color(color.r, color.g, color.b, alpha);
        }
    }
}
