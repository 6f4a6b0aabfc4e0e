/*
 * Shows one entry of a serialized string list in a Text and steps through it by relative moves,
 * clamping at both ends instead of wrapping. InitDisplay and UpdateSelectInfo both clamp the
 * index, write the text and then toggle the left and right arrow images, so an arrow is hidden
 * when no further step exists in that direction. HideSideIcon hides both arrows without changing
 * the selection.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class HorizontalSelect : MonoBehaviour
{
    [SerializeField]
    Text            mText;

    [SerializeField]
    Image           mIconLeft;

    [SerializeField]
    Image           mIconRight;

    [SerializeField]
    List<string>    mStrings = new List<string>();

    public int      mSelect     { get; private set; }

    // 選択内容を更新する
    void UpdateSelect(int selectNo)
    {
        // The lower bound is checked before the upper one; with three strings, selectNo 5 becomes
        // 2 and -1 becomes 0.
        mSelect = selectNo;

        // 最小値より下なら最小値にする
        if (mSelect < 0)
        {
            mSelect = 0;
        }

        // 最大値より上なら最大値にする
        if (mSelect > (mStrings.Count - 1))
        {
            mSelect = mStrings.Count - 1;
        }

        UpdateText();
    }

    // アイコンの表示を更新する
    void UpdateIcon()
    {

        // 左向き矢印の表示
        if (mSelect == 0)
        {
            mIconLeft.enabled = false;
        }
        else
        {
            mIconLeft.enabled = true;
        }

        // 右向き矢印の表示
        if (mSelect == (mStrings.Count - 1))
        {
            // With a single string, mSelect is both 0 and Count - 1, so both arrows end up hidden.
            mIconRight.enabled = false;
        }
        else
        {
            mIconRight.enabled = true;
        }
    }

    // 選択内容を更新する
    void            UpdateText()
    {
        mText.text = mStrings[mSelect];
    }

    // 最初の内容を表示する
    public void     InitDisplay(int selectNo)
    {
        UpdateSelect(selectNo);
        UpdateIcon();
    }

    // 左右のアイコンを非表示にする
    public void     HideSideIcon()
    {
        mIconLeft.enabled   = false;
        mIconRight.enabled  = false;
    }

    public void     UpdateSelectInfo(int input)
    {
        // The input is a relative step taken from an arrow direction; at index 0 an input of -1
        // clamps back to 0 and the left arrow stays hidden.
        UpdateSelect(mSelect + input);
        UpdateIcon();
    }
}
