/*
 * Resolves an action ID to an ActionProcess by searching one of two inspector-filled lists of
 * ActionData, chosen by whether the ID's integer value is below 100. Each entry pairs an ID with
 * an Action component and asks that component for the process on every lookup. When no entry in
 * the chosen list matches, an error is logged and null is returned.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キャラクターアクションのデータベース
/// </summary>
public class ActionDatabase : MonoBehaviour
{
    [SerializeField]
    private List<ActionData> mActionCreateEffect = null; // エフェクトの生成

    [SerializeField]
    private List<ActionData> mActionOther = null;   // エフェクト以外の処理

    public ActionProcess GetActionProcess(Common.ActionId actionId)
    {
        // グループ:エフェクトの生成
        if ((int)actionId < 100)
        {
            // An ID below 100 is searched only in this list, so placing it in mActionOther makes
            // it unreachable; IDs of 100 or more are likewise searched only in mActionOther.
            for (int i = 0; i < mActionCreateEffect.Count; i++)
            {
                // The first entry with a matching ID wins, so later duplicates are ignored.
                if (actionId == mActionCreateEffect[i].GetActionId())
                {
                    return mActionCreateEffect[i].GetActionProcess();
                }
            }
        }
        // グループ:その他
        else
        {
            for(int i = 0; i < mActionOther.Count; i++)
            {
                if(actionId == mActionOther[i].GetActionId())
                {
                    return mActionOther[i].GetActionProcess();
                }
            }
        }
        Debug.LogError("該当なし");
        return null;
    }
}

/// <summary>
/// キャラクターアクションのデータ
/// </summary>
[System.Serializable]
class ActionData
{
    [SerializeField]
    private Common.ActionId mActionId;          // アクションのID
    [SerializeField]
    private Action mAction;                     // Actionスクリプト

    public Common.ActionId GetActionId()
    {
        return mActionId;
    }

    public ActionProcess GetActionProcess()
    {
        return mAction.GetActionProcess();
    }
}
