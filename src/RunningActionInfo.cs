/*
 * Static shared state for the action in progress: its user, targets, target square, hit and
 * critical flags, and damage types. Reset clears this state at the start of each action choice.
 * Action steps then add and read targets, and can work through several targets one at a time using
 * the loop list.
 */
using System.Collections.Generic;
using UnityEngine;

public static class RunningActionInfo
{
    public static Character mUser { get; private set; }
    public static List<Character> mTargetCharactersLoop { get; private set; }
    public static List<Character> mTargetCharacters { get; private set; }
    public static Vector2Int mTargetPosSquare { get; private set; }
    public static bool mIsHit { get; private set; }
    public static bool mIsCritical { get; private set; }
    public static Common.DamageType mDamageType { get; private set; }
    public static Common.DamageTypeUI mDamageTypeUI { get; private set; }

    static RunningActionInfo()
    {
        mTargetCharactersLoop = new List<Character>();
        mTargetCharacters = new List<Character>();
    }

    public static void Reset(Character character)
    {
        mUser = character;
        mIsHit = false;
        mIsCritical = false;
        mDamageType = Common.DamageType.None;
        mDamageTypeUI = Common.DamageTypeUI.None;
        ResetTarget();
        mTargetCharactersLoop.Clear();
    }

    public static void ResetTarget()
    {
        mTargetCharacters.Clear();
        // (-1, -1) marks that there is no target square, and GetTargetPos checks for it.
        mTargetPosSquare = new Vector2Int(-1, -1);
    }

    public static void AddTargetCharacter(Character character)
    {
        mTargetCharacters.Add(character);
    }

    public static void SetTargetSquarePos(Vector2Int squarePos)
    {
        mTargetPosSquare = squarePos;
    }

    public static void SetDamageType(Common.DamageType damageType)
    {
        mDamageType = damageType;
    }

    public static void SetDamageTypeUI(Common.DamageTypeUI damageTypeUI)
    {
        mDamageTypeUI = damageTypeUI;
    }

    /// <summary>
    /// True when no target is still acting. An empty target list counts as finished.
    /// </summary>
    public static bool IsFinishedTargetsAction()
    {
        foreach (Character character in mTargetCharacters)
        {
            if (character.mIsAction) return false;
        }
        return true;
    }

    public static void AttackHit()
    {
        mIsHit = true;
    }

    public static void AttackCritical()
    {
        mIsCritical = true;
    }

    /// <summary>
    /// An explicit target square is used first. Otherwise a sole target's square is used. With no
    /// targets or several targets it returns (-1, -1).
    /// </summary>
    public static Vector2Int GetTargetPos()
    {
        if ((mTargetPosSquare.x >= 0) && (mTargetPosSquare.y >= 0))
        {
            return mTargetPosSquare;
        }
        else if (mTargetCharacters.Count == 1)
        {
            return mTargetCharacters[0].GetPosSquare();
        }
        return new Vector2Int(-1, -1);
    }

    //---------------------------
    //ループ方式
    //--------------------------
    public static void InitLoop()
    {
        // Moves the current targets into a new loop list and empties the working list, which
        // SetTargetLast then fills.
        mTargetCharactersLoop = new List<Character>(mTargetCharacters);
        mTargetCharacters.Clear();
    }

    /// <summary>
    /// Takes targets from the end, so with loop targets A, B and C, C is added first. It appends
    /// without clearing, so earlier targets stay until ResetTarget is called. The target square
    /// follows the newest target.
    /// </summary>
    public static void SetTargetLast()
    {
        if (mTargetCharactersLoop.Count > 0)
        {
            int lastIndex = mTargetCharactersLoop.Count - 1;
            mTargetCharacters.Add(mTargetCharactersLoop[lastIndex]);
            SetTargetSquarePos(mTargetCharactersLoop[lastIndex].GetPosSquare());
            mTargetCharactersLoop.RemoveAt(lastIndex);
        }
    }
}
