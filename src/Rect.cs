using UnityEngine;

/// <summary>
/// 部屋の矩形（マス座標、端のマスを含む）
/// y は上向きなので mTop が一番上の行、mBottom が一番下の行。出入口も部屋の端のマスなので矩形に含まれる。
/// </summary>
public class Rect
{
    public int mLeft { get; private set; }
    public int mTop { get; private set; }
    public int mRight { get; private set; }
    public int mBottom { get; private set; }

    public Rect(int left, int top, int right, int bottom)
    {
        mLeft = left;
        mTop = top;
        mRight = right;
        mBottom = bottom;
    }

    /// <summary>
    /// 矩形内のマスか
    /// </summary>
    public bool IsInRect(Vector2Int pos)
    {
        return mLeft <= pos.x && pos.x <= mRight && mBottom <= pos.y && pos.y <= mTop;
    }

    /// <summary>
    /// 横のマス数
    /// </summary>
    public int GetWidth()
    {
        return mRight - mLeft + 1;
    }

    /// <summary>
    /// 縦のマス数
    /// </summary>
    public int GetHeight()
    {
        return mTop - mBottom + 1;
    }
}
