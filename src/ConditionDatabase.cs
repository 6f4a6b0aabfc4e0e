/*
 * Looks up a condition type's display name and description text in a list of records set in the
 * inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConditionDatabase : MonoBehaviour
{
    [SerializeField]
    private List<ConditionData> mConditionDatas = new List<ConditionData>();

    public string GetConditionName(Common.ConditionType conditionType)
    {
        // This is a linear scan where the first record with a matching type wins, so any later
        // record with the same type is never read.
        for (int i = 0; i < mConditionDatas.Count; i++)
        {
            if (conditionType == mConditionDatas[i].GetConditionType())
            {
                return mConditionDatas[i].GetName();
            }
        }
        // An unlisted type yields an empty string rather than null, so the result can be
        // concatenated without a null check.
        return "";
    }
    public string GetConditionText(Common.ConditionType conditionType)
    {
        for (int i = 0; i < mConditionDatas.Count; i++)
        {
            if (conditionType == mConditionDatas[i].GetConditionType())
            {
                return mConditionDatas[i].GetText();
            }
        }
        return "";
    }
}

[System.Serializable]
class ConditionData
{
    [SerializeField]
    private string mName;
    [SerializeField]
    private Common.ConditionType mConditionType;

    [SerializeField, Multiline(4)]
    private string mText;

    public Common.ConditionType GetConditionType()
    {
        return mConditionType;
    }
    public string GetName()
    {
        return mName;
    }
    public string GetText()
    {
        return mText;
    }
}
