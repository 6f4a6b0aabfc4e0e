/*
 * Holds inspector-set trap records, each with an id, an action type, a name, a break flag and a
 * sprite, and finds them by TrapId.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrapSpriteDatabase : MonoBehaviour
{
    [SerializeField]
    private List<TrapData> mTrapDatas = new List<TrapData>();

    /// <summary>
    /// Scans in order and returns the first match. A missing id logs an error and returns null, so
    /// callers must check for null.
    /// </summary>
    public TrapData GetTrapData(Common.TrapId trapId)
    {
        for (int i = 0; i < mTrapDatas.Count; i++)
        {
            if (trapId == mTrapDatas[i].GetTrapId())
            {
                return mTrapDatas[i];
            }
        }
        Debug.LogError("罠データなし");
        return null;
    }
}

[System.Serializable]
public class TrapData
{
    [SerializeField]
    private Common.TrapId mTrapId;
    [SerializeField]
    private Common.CharacterActionType mTrapAction;
    [SerializeField]
    private string mName;
    [SerializeField]
    private bool mIsBreak;

    [SerializeField]
    private Sprite mSprite;

    public Common.TrapId GetTrapId()
    {
        return mTrapId;
    }
    public Common.CharacterActionType GetTrapAction()
    {
        return mTrapAction;
    }
    public string GetName()
    {
        return mName;
    }
    public bool IsBreak()
    {
        return mIsBreak;
    }
    public Sprite GetSprite()
    {
        return mSprite;
    }
}
