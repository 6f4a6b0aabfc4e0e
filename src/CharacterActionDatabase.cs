/*
 * Resolves a character action type to its CharacterActionInfo with a linear search of an
 * inspector-filled list, returning the info from the first entry whose type matches. When there is
 * no match, an error is logged and null is returned.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キャラクターアクションのデータベース
/// </summary>
public class CharacterActionDatabase : MonoBehaviour
{
    [SerializeField]
    private List<CharacterActionData> mCharacterActions = null;             // 各種キャラクターアクションのリスト

    public CharacterActionInfo GetCharacterAction(Common.CharacterActionType actionType)
    {
        for(int i = 0; i< mCharacterActions.Count; ++i)
        {
            if(actionType == mCharacterActions[i].GetActionType())
            {
                return mCharacterActions[i].GetActionInfo();
            }
        }

        Debug.LogError("GetCharacterAction() データ不正");
        return null;
    }
}

/// <summary>
/// キャラクターアクションのデータ
/// </summary>
[System.Serializable]
public class CharacterActionData
{
    [SerializeField]
    private Common.CharacterActionType mActionType;
    [SerializeField]
    private CharacterAction mCharacterAction;

    public Common.CharacterActionType GetActionType()
    {
        return mActionType;
    }

    public CharacterActionInfo GetActionInfo()
    {
        // The entry stores no info itself; each call asks the component through SetActionInfo
        // again.
        return mCharacterAction.SetActionInfo();
    }
}
