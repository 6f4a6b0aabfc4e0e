/*
 * Holds one integer gauge, clamped to 0..mValueMax, and shows it on a number label and two fill
 * images. UpdateBar adds a change to the current value, while SetBar assigns a value outright.
 * Both clamp through SetValue before drawing.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GaugeInfo
{
    [SerializeField]
    Text mTextValue;
    [SerializeField]
    Image mBar;
    [SerializeField]
    Image mBarFrame;    // 上に出る枠
    [SerializeField]
    int mValueMax;

    public int mValue { get; private set; }  // 状態の説明 = 色

    // 数値の変更
    void SetValue(int value)
    {
        mValue = value;

        // 値を制限する
        if (mValue > mValueMax)
        {
            mValue = mValueMax;
        }
        else if (mValue < 0)
        {
            mValue = 0;
        }
    }

    // ゲージの変更
    public void UpdateBar(int value)
    {
        // 値の初期化
        SetValue(mValue + value);

        // Example with mValueMax 255: mValue 250 plus 10 clamps to 255, giving a rate of 1.0 for
        // both images.
        float rate = (float)mValue / (float)mValueMax;

        // 画像の変更
        mTextValue.text = mValue.ToString();
        mBar.fillAmount = rate;
        mBarFrame.fillAmount = rate;
    }

    // ゲージの変更（0～255のステータス設定用）
    public void SetBar(int value)
    {
        // 値の初期化
        SetValue(value);

        float rate = (float)mValue / (float)mValueMax;

        // 画像の変更
        mTextValue.text = mValue.ToString();
        mBar.fillAmount = rate;
        mBarFrame.fillAmount = rate;
    }
}
