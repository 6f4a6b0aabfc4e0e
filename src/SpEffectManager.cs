/*
 * Drives the throw-item effect through one ThrowItemController found by the scene object name
 * ThrowItem. That object must exist when the class is first used, because the static constructor
 * looks it up and hides it. Callers set up a throw with SetThrowItemInfo and start it with
 * DisplayThrowItemEffect. They then call UpdateThrowItem each step until mIsRunning turns false.
 */
using UnityEngine;

public static class SpEffectManager
{
    static ThrowItemController mThrowItem;
    static public bool mIsRunning { get; private set; }

    static SpEffectManager()
    {
        mThrowItem = GameObject.Find("ThrowItem").GetComponent<ThrowItemController>();
        mThrowItem.Hide();
        mIsRunning = false;
    }
    #region ThrowItem
    static Vector3 mNormalizeThrowVector;
    public static void SetThrowItemInfo(Sprite sprite)
    {
        Vector3 pos = RunningActionInfo.mUser.GetOriginalPos();
        Vector2 dir = Common.NormalizeVector2Int(RunningActionInfo.mUser.GetDirection());
        mNormalizeThrowVector = new Vector3(dir.x, dir.y, 0);
        // The sprite starts 32 units ahead of the user along its facing direction.
        pos = pos + mNormalizeThrowVector * 32;
        mThrowItem.SetInfo(pos, sprite, Common.GetDistatnce(DungeonSquareManager.GetSquareOriginalPos(RunningActionInfo.mUser.GetPosSquare()),
            DungeonSquareManager.GetSquareOriginalPos(RunningActionInfo.mTargetPosSquare)));
    }

    public static void DisplayThrowItemEffect()
    {
        mThrowItem.Display();
        mIsRunning = true;
    }

    public static void UpdateThrowItem()
    {
        mThrowItem.UpdatePos(mNormalizeThrowVector);
        if (!mThrowItem.mIsRunning)
        {
            mIsRunning = false;
        }
    }
    #endregion
}
