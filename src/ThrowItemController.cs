/*
 * Moves a thrown-item sprite in steps of 14 units until the accumulated distance reaches the limit
 * given to SetInfo, then hides it. Showing and hiding work through sprite alpha.
 */
using UnityEngine;

public class ThrowItemController : ObjectBase
{
    float mMoveDistanceMax;
    float mMoveDistance;

    //表示中かどうか
    public bool mIsRunning { get; private set; }

    //投げるものが変わったから設定を変更する
    public void SetInfo(Vector3 pos, Sprite sprite, float distMax)
    {
        SetPosition(pos);
        GetComponent<SpriteRenderer>().sprite = sprite;
        mMoveDistanceMax = distMax;
        mMoveDistance = 0;
    }

    public void Display()
    {
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        mIsRunning = true;
    }

    public void Hide()
    {
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        mIsRunning = false;
    }

    /// <summary>
    /// With a direction of length 1 and a limit of 64, the sprite moves at totals of 14, 28, 42 and
    /// 56. It hides when the fifth step would reach 70, without moving there.
    /// </summary>
    public void UpdatePos(Vector3 direction)
    {
        Vector3 newPos = GetOriginalPos() + direction * 14;
        mMoveDistance += Common.GetDistatnce(GetOriginalPos(), newPos);
        if (mMoveDistance >= mMoveDistanceMax)
        {
            Hide();
            return;
        }
        SetPosition(newPos);        //14ずつ移動する動作
    }
}
