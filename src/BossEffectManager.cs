/*
 * Plays the boss-introduction banner as a small state machine that advances one step on each
 * UpdateProcess call. It widens a text background until it fills this object's width, then shows
 * the boss name and icon. The icon fades in while it shrinks from double size to normal. It then
 * waits for a centre-button input, hides itself and hands control back to the game's Input process
 * with the boss BGM. Hide resets the state to Init, so the next UpdateProcess restarts the whole
 * sequence.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossEffectManager : MonoBehaviour
{
    //BG
    [Header("テキスト情報")]
    [SerializeField]
    private GameObject mObjTextBG = null;
    [SerializeField]
    private Text mTextTargetInfo = null;

    //アイコン
    [Header("アイコン")]
    [SerializeField]
    private GameObject mObjBossIconBG = null;
    [SerializeField]
    private Image mImgBoosIcon = null;

    /// <summary>
    /// Steps run in declaration order; each one sets the next only when its own animation is done,
    /// and End is left only through Hide.
    /// </summary>
    enum Process
    {
        Init,
        TextBG,
        TargetIcon,
        End,
    }
    private Process mProcess = Process.Init;

    //画像オブジェクト
    private Image mImgTextBG = null;
    /// <summary>
    /// mAddWidth grows by 1 per call, so the width speeds up: 60, 61, 63, 66, 70, giving 60 +
    /// n(n+1)/2 after n calls.
    /// </summary>
    private int mWidthImgTextBG;
    private int mAddWidth;

    private Image mImgBossIconBG = null;
    /// <summary>
    /// The icon scale starts at 2.0 and drops by 0.04 per call, about 25 calls, while alpha rises
    /// by 0.06 per call from 0.
    /// </summary>
    private float mScaleIconBG;
    private float mAlphaIcon;

    //ボスアイコン アルファ値設定
    private void SetAlphaBossIcon(float alpha)
    {
        // A white tint with the given alpha goes to both the icon and its background, so they fade
        // together.
        mAlphaIcon = alpha;
        Color color = new Color(1.0f, 1.0f, 1.0f, mAlphaIcon);
        mImgBoosIcon.color = color;
        mImgBossIconBG.color = color;
    }

    //非表示
    public void Hide()
    {
        // Clearing the cached Image references makes the next Init fetch them again with
        // GetComponent.
        mImgTextBG = null;
        mImgBossIconBG = null;
        mObjBossIconBG.SetActive(false);
        mObjTextBG.SetActive(false);

        mProcess = Process.Init;
    }
    //更新
    public void UpdateProcess()
    {
        //初期化        
        if (mProcess == Process.Init)
        {
            // The Image components are fetched only when the cache is empty, that is on first use
            // or after Hide.
            if(mImgTextBG == null)
            {
                mImgTextBG = mObjTextBG.GetComponent<Image>();
                mImgBossIconBG = mObjBossIconBG.GetComponent<Image>();
            }

            //TextBGを表示
            mWidthImgTextBG = 60;
            mAddWidth = 0;
            mImgTextBG.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, mWidthImgTextBG);
            mObjTextBG.SetActive(true);
            mTextTargetInfo.text = "";

            mProcess = Process.TextBG;
        }
        //TextBG作成
        else if(mProcess == Process.TextBG)
        {
            // Grows the width by an increasing step each call; the comparison below uses the
            // rect's actual width against this object's width.
            mAddWidth += 1;
            mWidthImgTextBG += mAddWidth;
            mImgTextBG.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, mWidthImgTextBG);
            if (mImgTextBG.rectTransform.rect.width >= GetComponent<RectTransform>().rect.width)
            {
                // Snaps the background to exactly this object's width, because the stepped growth
                // can overshoot it.
                mImgTextBG.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, GetComponent<RectTransform>().rect.width);

                //アイコン表示準備
                mScaleIconBG = 2.0f;
                // The icon starts at double size and fully transparent, so it can shrink into
                // place while it fades in.
                mImgBossIconBG.rectTransform.localScale = new Vector3(mScaleIconBG, mScaleIconBG, 1.0f);
                SetAlphaBossIcon(0.0f);

                //テキスト表示
                string bossName = DataBaseManager.mEnemyDataBase.GetEnemyData(GameData.mBossId).GetEnemyName();
                // The name and icon both come from GameData.mBossId, so it must name a valid boss
                // before the banner reaches this step.
                mTextTargetInfo.text = bossName + "を倒せ!!";
                mImgBoosIcon.sprite = DataBaseManager.mIconDatabase.GetBossIcon(GameData.mBossId);
                mObjBossIconBG.SetActive(true);

                mProcess = Process.TargetIcon;
            }
        }
        //アイコン表示
        else if(mProcess == Process.TargetIcon)
        {
            // After 17 calls alpha passes 1.0 (17 × 0.06 = 1.02); it keeps growing until the scale
            // check below ends the step.
            SetAlphaBossIcon(mAlphaIcon + 0.06f);

            mScaleIconBG -= 0.04f;
            mImgBossIconBG.rectTransform.localScale = new Vector3(mScaleIconBG, mScaleIconBG, 1.0f);
            if (mScaleIconBG <= 1.0f)
            {
                // Snaps to exactly 1.0, because repeated float subtraction of 0.04 does not land
                // exactly on 1.0.
                mImgBossIconBG.rectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                mProcess = Process.End;
            }
        }
        //終了
        else if(mProcess == Process.End)
        {
            // Any non-null centre-button info counts as a touch; until then this step keeps
            // waiting.
            if (InputManager.GetInputCenterButtonInfo() != null)
            {
                //タッチしたら終了
                Hide();
                // Hide runs first so the banner state is back at Init before control returns to
                // the Input process.
                GameProcess.SetProcess(GameProcess.Process.Input);
                SoundManager.PlaySE(Common.SE_Id.WindowOpen);
                SoundManager.PlayBGM(Common.BGM_Id.Boss);
            }
        }
    }
}
