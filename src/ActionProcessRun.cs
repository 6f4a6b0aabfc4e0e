/*
 * Makes the user dash toward the player when the player is on the same row, column or diagonal.
 * The user moves a few squares in a straight line over several frames, then snaps to the final
 * square. FirstProcess picks the direction and number of squares and computes the per-frame offset
 * and the end square. Each Run moves one frame; the last call restores the Wait animation, sets
 * the square and updates enemy targets. When the two are not aligned, nothing moves and the
 * process finishes on its first call.
 */
using UnityEngine;

public class ActionProcessRun : ActionProcess
{
    Common.AnimationType mRunningAnimation;
    private int mMoveTime;
    private int mMoveTimeMax;
    private Vector3 mMoveDistOneFrame;
    private Vector2Int mAfterPosSquare;

    public ActionProcessRun(Common.AnimationType runningAnimation)
    {
        mRunningAnimation = runningAnimation;
    }

    private void FirstProcess()
    {
        mIsInit = true;

        mMoveTime = 0;
        mMoveTimeMax = 0;
        mMoveDistOneFrame = new Vector3(0, 0, 0);
        mAfterPosSquare = RunningActionInfo.mUser.mAfterPosSquare;

        Vector2Int characterPosDifference = (CharacterManager.mPlayer.mAfterPosSquare - RunningActionInfo.mUser.mAfterPosSquare);
        int x = Common.AbsInt(characterPosDifference.x);
        int y = Common.AbsInt(characterPosDifference.y);
        // E.g. a difference of (3,-3) is diagonal and (0,5) is straight, while (2,3) is not
        // aligned.
        bool isApproach = x == y || characterPosDifference.x == 0 || characterPosDifference.y == 0;
        if (isApproach)
        {
            Vector2Int direction = new Vector2Int(
                Common.ConvertPlusMinusZero(characterPosDifference.x),
                Common.ConvertPlusMinusZero(characterPosDifference.y)
            );
            RunningActionInfo.mUser.SetDirection(direction);

            int distance = Common.GetMaxInt(x, y);
            // Distance capped at 4; e.g. distance 6 gives GetRandomInt(2,4), which excludes 4, and a
            // distance under 2 gives a reversed range.
            int runTime = Common.GetRandomInt(2, Common.GetMinInt(distance, 4));
            int moveTime = OptionData.GetCharacterMoveTime();

            Vector3 pos1 = DungeonSquareManager.GetSquareOriginalPos(RunningActionInfo.mUser.mAfterPosSquare);
            Vector3 pos2 = DungeonSquareManager.GetSquareOriginalPos(RunningActionInfo.mUser.mAfterPosSquare + direction);
            mMoveDistOneFrame = new Vector3(
                (pos2.x - pos1.x) / moveTime,
                (pos2.y - pos1.y) / moveTime,
                0.0f
            );

            // Total frames for the dash; e.g. a move time of 8 and 3 squares gives 24 frames.
            mMoveTimeMax = moveTime * runTime;

            // The square the user ends on, runTime steps along the direction. It is applied only
            // once the frames run out.
            mAfterPosSquare = RunningActionInfo.mUser.GetPosSquare() + direction * runTime;
            RunningActionInfo.mUser.ChangeAnimation(mRunningAnimation, true);
        }
    }

    public override void Run(ref bool finifed)
    {
        if (mIsInit == false)
        {
            FirstProcess();
        }

        // Each call moves one frame's worth. SetAndUpdatePos then places the user exactly on the
        // end square.
        if (mMoveTime < mMoveTimeMax)
        {
            RunningActionInfo.mUser.SetPosition(RunningActionInfo.mUser.GetOriginalPos() + mMoveDistOneFrame);
            mMoveTime++;
        }
        else
        {
            RunningActionInfo.mUser.ChangeAnimation(Common.AnimationType.Wait, false);
            RunningActionInfo.mUser.SetAndUpdatePos(mAfterPosSquare);
            EnemyManager.UpdateTarget();
            finifed = true;
        }
    }
}
