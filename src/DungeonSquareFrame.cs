using UnityEngine;

/// <summary>
/// ダンジョンフロアの矩形フレームクラス
/// </summary>
public class DungeonSquareFrame : ObjectBase
{
    /// <summary>
    /// 表示有無
    /// </summary>
    public bool mIsDisplay { get; private set; }

    /// <summary>
    /// 表示
    /// </summary>
    public void Display()
    {
        // Shown squares are light grey; the character and player colours below change the color
        // only and leave mIsDisplay as it is.
        mIsDisplay = true;
        // スプライトレンダラの色を変更
        GetComponent<SpriteRenderer>().color = new Color(0.8f, 0.8f, 0.8f, 1f);
    }

    /// <summary>
    /// キャラクターの現在地を表示
    /// </summary>
    public void ColorChangeCharacter()
    {
        // スプライトレンダラの色を変更
        GetComponent<SpriteRenderer>().color = new Color(1f, 0.7f, 0f, 1f);
    }

    /// <summary>
    /// プレイヤーの現在地を表示
    /// </summary>
    public void ColorChangePlayerDir()
    {
        // スプライトレンダラの色を変更
        GetComponent<SpriteRenderer>().color = new Color(0.9f, 0f, 0f, 1f);
    }
    

    /// <summary>
    /// 非表示
    /// </summary>
    public void HideFrame()
    {
        // Hiding uses alpha 0 instead of disabling the renderer, so the object stays active.
        mIsDisplay = false;
        // スプライトレンダラの色を変更
        GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
    }
}
