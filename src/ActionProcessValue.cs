/*
 * Changes a numeric stat (HP, stamina or level) on every target held in RunningActionInfo, using a
 * recover, add or decrease mode, and finishes in a single Run call. The amount is a base value
 * plus a random offset or, when a ratio is set, a percentage of the relevant maximum. A decrease
 * also queues a follow-up action from the action database right behind the running step, chosen by
 * the amount or by the stat affected.
 */
using UnityEngine;

public class ActionProcessValue : ActionProcess
{
    private Common.TargetValue mTargetValue;
    private Common.WhatToDoValue mWhatToDoValue;
    private int mAddValue;
    private int mAddRange;
    private int mRatio;
    private bool mIsCritical;

    public ActionProcessValue(Common.TargetValue targetValue, Common.WhatToDoValue whatToDoValue, int addValue, int addRange, int ratio, bool critical)
    {
        mTargetValue = targetValue;
        mWhatToDoValue = whatToDoValue;
        mAddValue = addValue;
        mAddRange = addRange;
        mRatio = ratio;
        mIsCritical = critical;
    }

    /// <summary>
    /// Returns the maximum that a ratio is taken from. For HP this is the character's own HP
    /// maximum. For stamina it is the player's stamina maximum, whatever the character. A null
    /// character or any other stat gives 0.
    /// </summary>
    private int GetRatioDenominator(Character character)
    {
        if (character != null)
        {
            if (mTargetValue == Common.TargetValue.Hp)
            {
                return character.GetHpMax();
            }
            else if (mTargetValue == Common.TargetValue.Stamina)
            {
                return CharacterManager.mPlayer.mStaminaMax;
            }
        }
        return 0;
    }

    private void RecoverProcess()
    {
        if (mTargetValue == Common.TargetValue.Hp)
        {
            if (RunningActionInfo.mTargetCharacters.Count > 0)
            {
                foreach (Character character in RunningActionInfo.mTargetCharacters)
                {
                    // A positive ratio replaces the flat amount. Example: ratio 25 on an HP
                    // maximum of 90 gives 22.5, which rounds up to 23.
                    int add = mAddValue + Common.GetRandomInt(0, mAddRange);
                    if (mRatio > 0)
                    {
                        add = Mathf.CeilToInt(GetRatioDenominator(character) * ((float)mRatio / 100.0f));
                    }
                    // The floating text shows the value that RecoverHp returns, not add itself.
                    int value = character.RecoverHp(add, true);
                    UIManager.CreateRecoverText(character.GetOriginalPos(), value);
                }
            }
        }
        else if (mTargetValue == Common.TargetValue.Stamina)
        {
            if (RunningActionInfo.mTargetCharacters.Count > 0)
            {
                foreach (Character character in RunningActionInfo.mTargetCharacters)
                {
                    // Uses the same amount rule as HP, but the ratio is always taken from the
                    // player's stamina maximum.
                    int add = mAddValue + Common.GetRandomInt(0, mAddRange);
                    if (mRatio > 0)
                    {
                        add = Mathf.CeilToInt(GetRatioDenominator(character) * ((float)mRatio / 100.0f));
                    }
                    int value = character.RecoverStamina(add, true);
                    UIManager.CreateRecoverText(character.GetOriginalPos(), value);
                }
            }
        }
    }

    private void AddProcess()
    {
        if (mTargetValue == Common.TargetValue.Hp)
        {
            if (RunningActionInfo.mTargetCharacters.Count > 0)
            {
                foreach (Character character in RunningActionInfo.mTargetCharacters)
                {
                    // Add uses the same flat-or-ratio amount through AddHp and shows no floating
                    // text.
                    int add = mAddValue + Common.GetRandomInt(0, mAddRange);
                    if (mRatio > 0)
                    {
                        add = Mathf.CeilToInt(GetRatioDenominator(character) * ((float)mRatio / 100.0f));
                    }
                    character.AddHp(add);
                }
            }
        }
        else if (mTargetValue == Common.TargetValue.Lv)
        {
            if (RunningActionInfo.mTargetCharacters.Count > 0)
            {
                foreach (Character character in RunningActionInfo.mTargetCharacters)
                {
                    // Each target tagged as the player levels the player up once. Targets that are
                    // not the player are ignored.
                    if (character.tag == "PlayerTag")
                    {
                        CharacterManager.mPlayer.LevelUp();
                    }
                }
            }
        }
        else Debug.LogError("未実装");
    }

    private void DecreaseProcess()
    {
        if (mTargetValue == Common.TargetValue.Hp)
        {
            if (RunningActionInfo.mTargetCharacters.Count > 0)
            {
                foreach (Character character in RunningActionInfo.mTargetCharacters)
                {
                    int add = mAddValue + Common.GetRandomInt(0, mAddRange);
                    // For HP, a decrease lowers the maximum, not the current value.
                    character.DecreaseHpMax(add);

                    // The follow-up depends on the amount: 3 and 4 each have their own action, and
                    // any other amount falls back to the _2 action. One follow-up is inserted
                    // behind the running step for each target.
                    Common.ActionId actionId = Common.ActionId.E_DecreaseHp_2;
                    if (add == 3) actionId = Common.ActionId.E_DecreaseHp_3;
                    else if (add == 4) actionId = Common.ActionId.E_DecreaseHp_4;
                    CharacterManager.InsertActionProcess(DataBaseManager.mActionDatabase.GetActionProcess(actionId));
                }
            }
        }
        else if (mTargetValue == Common.TargetValue.Stamina)
        {
            if (RunningActionInfo.mTargetCharacters.Count > 0)
            {
                foreach (Character character in RunningActionInfo.mTargetCharacters)
                {
                    // Stamina loss and its bad-status follow-up apply only to targets tagged as
                    // the player.
                    if (character.tag == "PlayerTag")
                    {
                        int add = mAddValue + Common.GetRandomInt(0, mAddRange);
                        CharacterManager.mPlayer.ConsumeStamina(add);
                        CharacterManager.InsertActionProcess(DataBaseManager.mActionDatabase.GetActionProcess(Common.ActionId.E_BadStatus));
                    }
                }
            }
        }
        else Debug.LogError("未実装");
    }

    /// <summary>
    /// The damage modes only log an error. Every mode, handled or not, reports finished on this
    /// first call.
    /// </summary>
    override public void Run(ref bool finished)
    {
        if ((mWhatToDoValue == Common.WhatToDoValue.Damage) || (mWhatToDoValue == Common.WhatToDoValue.FixedDamage))
        {
            Debug.LogError("旧式のダメージ処理が実行された");
        }
        else if (mWhatToDoValue == Common.WhatToDoValue.Recover)
        {
            RecoverProcess();
        }
        else if (mWhatToDoValue == Common.WhatToDoValue.Add)
        {
            AddProcess();
        }
        else if (mWhatToDoValue == Common.WhatToDoValue.Decrease)
        {
            DecreaseProcess();
        }
        finished = true;
    }
}
