/*
 * Plays one timed motion step of an action. It can start an animation, move the user or each
 * target a short way toward or away from the facing square, play a sound at a set moment, and run
 * optional setup and cleanup effects. The first Run sets everything up and computes per-frame
 * movement vectors. Each Run then moves the characters, advances the timer and plays the sound
 * once. The step finishes only when the minimum time has passed and both the animation (if waited
 * on) and the movement are done, after which the end effect runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionProcessMotion : ActionProcess
{
    private bool mIsTargetPlayer;
    private Common.AnimationType mAnimationType;
    private bool mIsWaitAnimationFinished;
    private bool mIsKeepAnimation;
    private Common.ActionMoveType mUserActionMoveType;
    private Common.ActionMoveType mTargetActionMoveType;
    private Common.SE_Id mSE;
    private float mTimePlaySE;
    private float mTime;
    private Common.ActionProc mInitProc;
    private Common.ActionProc mEndProc;

    /// <summary>
    /// Per-frame movement for the user, set in FirstProcess.
    /// </summary>
    private Vector3 mUserOneFrameMove;
    /// <summary>
    /// One entry per target, in the same order as mTargetCharacters, because Run indexes it by
    /// target position.
    /// </summary>
    private List<Vector3> mTargetOneFrameMoves = new List<Vector3>();
    /// <summary>
    /// Seconds since the step started. It is compared against mTimePlaySE and mTime.
    /// </summary>
    private float mRunTime;
    /// <summary>
    /// True only during the first Run, so the animator's time is not read on the frame the
    /// animation was just started.
    /// </summary>
    private bool mFirstTime;

    public ActionProcessMotion(
        Common.AnimationType animationType, // アニメーション無し：None
        bool isWaitAnimationFinished, // アニメーションが終わるまで待つか
        bool keepAnimation, // アニメーション開始時に前のアニメーションを継続するか
        Common.ActionMoveType userMoveType, // 行動者の移動
        Common.ActionMoveType targetMoveType, // 対象の移動
        Common.SE_Id id, // SEが無い場合はNone
        float timeSE, // SEを流す時間(行動開始時間の秒数)
        float time, // 行動時間(行動開始時間の秒数)
        Common.ActionProc initProc = Common.ActionProc.None, // 初期化
        Common.ActionProc endProc = Common.ActionProc.None, // 終了時
        bool isTargetPlayer = false // 行動中にターゲット対象がプレイヤーかどうか：特殊な対応用
        )
    {
        mIsTargetPlayer = isTargetPlayer;
        mAnimationType = animationType;
        mIsWaitAnimationFinished = isWaitAnimationFinished;
        mIsKeepAnimation = keepAnimation;
        mUserActionMoveType = userMoveType;
        mTargetActionMoveType = targetMoveType;
        mSE = id;
        mTimePlaySE = timeSE;
        mTime = time;
        mInitProc = initProc;
        mEndProc = endProc;
        mFirstTime = true;
    }

    private void FirstProcess()
    {
        mIsInit = true;
        mTargetOneFrameMoves.Clear();
        mRunTime = 0.0f;

        // アニメーション開始
        if (mAnimationType != Common.AnimationType.None)
        {
            if (mIsTargetPlayer)
            {
                CharacterManager.mPlayer.ChangeAnimation(mAnimationType, mIsKeepAnimation);
            }
            else
            {
                RunningActionInfo.mUser.ChangeAnimation(mAnimationType, mIsKeepAnimation);
            }
        }

        // 行動者の移動
        if (mUserActionMoveType > Common.ActionMoveType.Stay)
        {
            RunningActionInfo.mUser.SetActionMove(mUserActionMoveType);
            mUserOneFrameMove = GetOneFrameMove(RunningActionInfo.mUser, mUserActionMoveType);
        }

        // 対象の移動
        else if (mTargetActionMoveType > Common.ActionMoveType.Stay)
        {
            if (RunningActionInfo.mTargetCharacters.Count > 0)
            {
                for (int i = 0; i < RunningActionInfo.mTargetCharacters.Count; i++)
                {
                    RunningActionInfo.mTargetCharacters[i].SetActionMove(mTargetActionMoveType);
                    mTargetOneFrameMoves.Add(GetOneFrameMove(RunningActionInfo.mTargetCharacters[i], mTargetActionMoveType));
                }
            }
        }

        RunActionProc(mInitProc);
    }

    private Vector3 GetOneFrameMove(Character character, Common.ActionMoveType actionMoveType)
    {
        // DirLittle covers half the distance to the facing square over GetCharacterMoveTime
        // frames, and DirLittleR is the same motion reversed. E.g. squares 1.0 apart with a move
        // time of 8 give 0.0625 per frame.
        Vector3 targetOriginalPos = DungeonSquareManager.GetSquareOriginalPos(character.GetPosSquare() + character.GetDirection());
        Vector3 userOriginalPos = DungeonSquareManager.GetSquareOriginalPos(character.GetPosSquare());

        if (actionMoveType == Common.ActionMoveType.DirLittle)
        {
            return new Vector3(
                (targetOriginalPos.x - userOriginalPos.x) / 2.0f / OptionData.GetCharacterMoveTime(),
                (targetOriginalPos.y - userOriginalPos.y) / 2.0f / OptionData.GetCharacterMoveTime(),
                0.0f
            );
        }
        if (actionMoveType == Common.ActionMoveType.DirLittleR)
        {
            return new Vector3(
                -((targetOriginalPos.x - userOriginalPos.x) / 2.0f) / OptionData.GetCharacterMoveTime(),
                -((targetOriginalPos.y - userOriginalPos.y) / 2.0f) / OptionData.GetCharacterMoveTime(),
                0.0f
            );
        }
        else
        {
            Debug.LogError("フレームベクトルエラー");
        }

        // Any other move type produces no motion.
        return new Vector3(0, 0);
    }

    private bool IsFinishAction()
    {
        bool isFinishAnimation = false;
        // If the step does not wait, or has no animation, the animation counts as done at once.
        if (mIsWaitAnimationFinished && mAnimationType != Common.AnimationType.None)
        {
            if (mFirstTime == false)
            {
                // Reads layer 0 only. normalizedTime reaches 1.0 when the current state has played
                // through once.
                if (RunningActionInfo.mUser.mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
                {
                    isFinishAnimation = true;
                }
            }
        }
        else
        {
            isFinishAnimation = true;
        }

        bool isFinishActionMove = false;
        if (mUserActionMoveType > Common.ActionMoveType.Stay
            || mTargetActionMoveType > Common.ActionMoveType.Stay)
        {
            if (mUserActionMoveType > Common.ActionMoveType.Stay)
            {
                if (RunningActionInfo.mUser.mIsAction == false)
                {
                    isFinishActionMove = true;
                }
            }
            else
            {
                if (RunningActionInfo.IsFinishedTargetsAction())
                {
                    isFinishActionMove = true;
                }
            }
        }
        else
        {
            isFinishActionMove = true;
        }

        // mTime works as a minimum: even completed motion waits until mRunTime reaches it.
        if (mRunTime < mTime)
        {
            return false;
        }

        if (isFinishAnimation && isFinishActionMove)
        {
            return true;
        }

        return false;
    }

    private void RunActionProc(Common.ActionProc actionProc)
    {
        if (actionProc == Common.ActionProc.None)
        {
            return;
        }

        if (actionProc == Common.ActionProc.CharacterHide
            || actionProc == Common.ActionProc.CharacterDisplay)
        {
            // CharacterHide and CharacterDisplay share one loop and differ only in this flag.
            bool isDisplay = actionProc == Common.ActionProc.CharacterDisplay;
            for (int i = 0; i < RunningActionInfo.mTargetCharacters.Count; i++)
            {
                RunningActionInfo.mTargetCharacters[i].UpdateDisplay(isDisplay);
            }
        }
        else if (actionProc == Common.ActionProc.FaceReset)
        {
            // The face changes apply only when the user is the player.
            if (RunningActionInfo.mUser.tag == "PlayerTag")
            {
                PlayerEquipmentObjectManager.PlayerFaceReset();
                PlayerEquipmentObjectManager.UpdateOrderInLayer(CharacterManager.mPlayer.GetDirection(),
                    CharacterManager.mPlayer.GetComponent<SpriteRenderer>().sortingOrder);
            }
        }
        else if (actionProc == Common.ActionProc.FaceRight)
        {
            if (RunningActionInfo.mUser.tag == "PlayerTag")
            {
                PlayerEquipmentObjectManager.PlayerFaceFront();
                PlayerEquipmentObjectManager.SetOrder(CharacterManager.mPlayer.GetComponent<SpriteRenderer>().sortingOrder, 1);
            }
        }
        else if (actionProc == Common.ActionProc.PlayerEquipHide)
        {
            if (RunningActionInfo.mUser.tag == "PlayerTag" || mIsTargetPlayer)
            {
                PlayerEquipmentObjectManager.UpdateDisplay(false);
            }
        }
    }

    public override void Run(ref bool finished)
    {
        if (mIsInit == false)
        {
            FirstProcess();
        }

        if (mUserActionMoveType > Common.ActionMoveType.Stay)
        {
            RunningActionInfo.mUser.UpdateActionMove(mUserOneFrameMove);
        }
        else if (mTargetActionMoveType > Common.ActionMoveType.Stay)
        {
            for (int i = 0; i < RunningActionInfo.mTargetCharacters.Count; i++)
            {
                RunningActionInfo.mTargetCharacters[i].UpdateActionMove(mTargetOneFrameMoves[i]);
            }
        }

        mRunTime += Time.deltaTime;
        if (mSE != Common.SE_Id.None
            && mRunTime >= mTimePlaySE)
        {
            SoundManager.PlaySE(mSE);
            // Cleared so the sound plays only once.
            mSE = Common.SE_Id.None;
        }

        finished = IsFinishAction();
        if (finished)
        {
            RunActionProc(mEndProc);
        }

        mFirstTime = false;
    }
}
