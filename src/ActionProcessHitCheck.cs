/*
 * Rolls whether the running action hits and, on a hit, whether it is critical, then shows a
 * critical effect on each target. CheckHit must run before CheckCritical, because the critical
 * roll only happens once mIsHit has been set.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionProcessHitCheck : ActionProcess
{
    private int mHitProbability;
    private bool mIsCritical;

    /// <summary>
    /// hitProbability is a hit percentage from 0 to 100.
    /// </summary>
    public ActionProcessHitCheck(int hitProbability, bool isCritical)
    {
        mHitProbability = hitProbability;
        mIsCritical = isCritical;
    }

    private void CheckHit()
    {
        // A single player target gets its hit chance lowered by 6 when PlayerEquipInfo.mIsAvoid is
        // set. E.g. 90 becomes 84, so only rolls 0 to 83 hit.
        if (RunningActionInfo.mTargetCharacters.Count == 1
            && RunningActionInfo.mTargetCharacters[0].tag == "PlayerTag")
        {
            int hitRatePercent = mHitProbability;
            hitRatePercent -= PlayerEquipInfo.mIsAvoid ? 6 : 0;
            if (Common.GetRandomInt(0, 100) < hitRatePercent)
            {
                RunningActionInfo.AttackHit();
            }
        }
        else
        {
            if (Common.GetRandomInt(0, 100) < mHitProbability)
            {
                RunningActionInfo.AttackHit();
            }
        }
    }

    private void CheckCritical()
    {
        // A player user rolls against the player's mCritical. Any other user always lands a
        // critical once the action has hit and criticals are enabled.
        if (mIsCritical && RunningActionInfo.mIsHit)
        {
            if (RunningActionInfo.mUser.tag == "PlayerTag")
            {
                if (Common.GetRandomInt(0, 100) < CharacterManager.mPlayer.mCritical)
                {
                    RunningActionInfo.AttackCritical();
                }
            }
            else
            {
                RunningActionInfo.AttackCritical();
            }
        }
    }

    private void CreateCriticalEffect()
    {
        if (RunningActionInfo.mTargetCharacters.Count > 0)
        {
            // One effect is requested per target, and effects[i] is placed on target i.
            List<EffectController> effects
                = DataBaseManager.mEffectDataBase.GetEffectList(Common.EffectId.Critical, RunningActionInfo.mTargetCharacters.Count);
            for (int i = 0; i < effects.Count; i++)
            {
                effects[i].Init(RunningActionInfo.mTargetCharacters[i].GetOriginalPos(),
                    Common.EffectExitConditions.PlaybackEnd, Vector3.zero);
            }

            SoundManager.PlaySE(Common.SE_Id.Critical);
        }
        else
        {
            Debug.LogError("急所エフェクト生成：対象者なし");
        }
    }

    public override void Run(ref bool finished)
    {
        CheckHit();
        CheckCritical();
        if (RunningActionInfo.mIsCritical)
        {
            CreateCriticalEffect();
        }

        finished = true;
    }
}
