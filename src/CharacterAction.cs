/*
 * Asset describing what a character does: a list of candidate action lists, plus whether the
 * action consumes cost, picks at random, and keeps the camera following. SetActionInfo turns it
 * into a new runtime CharacterActionInfo. It builds new action processes each time, so run state
 * is not shared between uses.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キャラクターのアクション
/// </summary>
[System.Serializable]
[CreateAssetMenuAttribute(fileName = "CharacterAction")]
public class CharacterAction : ScriptableObject
{
    [SerializeField, Header("能力リスト（条件が厳しいものを上にすること）")]
    public List<ActionList> mActionsList = new List<ActionList>();

    [SerializeField, Header("コストを消費するか")]
    public bool mIsConsumeCost;

    [SerializeField, Header("ランダム発動か")]
    public bool mIsRandom;

    [SerializeField, Header("カメラの追従")]
    public bool mIsTrackCamera;

    /// <summary>
    /// Appends to the existing list rather than replacing it. mIsTrackCamera is not copied.
    /// </summary>
    public void SetData(CharacterAction characterAction)
    {
        mIsConsumeCost = characterAction.mIsConsumeCost;
        mIsRandom = characterAction.mIsRandom;
        foreach (ActionList item in characterAction.mActionsList)
        {
            mActionsList.Add(new ActionList(item));
        }
    }

    public CharacterActionInfo SetActionInfo()
    {
        CharacterActionInfo characterActionInfo = new CharacterActionInfo();
        characterActionInfo.SetConsumeCost(mIsConsumeCost);
        characterActionInfo.SetCameraTrack(mIsTrackCamera);
        // Random mode builds one randomly picked list without a trigger, so it always passes the
        // condition check.
        if (mIsRandom)
        {
            int no = Common.GetRandomInt(0, mActionsList.Count);

            ActionInfo actionInfo = new ActionInfo();
            for (int j = 0; j < mActionsList[no].mActions.Count; j++)
            {
                actionInfo.AddAction(mActionsList[no].mActions[j].GetActionProcess());
            }
            characterActionInfo.AddActionInfo(actionInfo);
        }
        else
        {
            // Ordered mode keeps every list in order, and CharacterActionInfo later runs the first
            // one whose trigger holds.
            for (int i = 0; i < mActionsList.Count; i++)
            {
                ActionInfo actionInfo = new ActionInfo();
                for (int j = 0; j < mActionsList[i].mActions.Count; j++)
                {
                    actionInfo.AddAction(mActionsList[i].mActions[j].GetActionProcess());
                    // The trigger is set once per process with the same values, so each ActionInfo
                    // ends up with one trigger from its list. A list with no processes gets no
                    // trigger and always qualifies.
                    actionInfo.AddTrigger(new ActionTrigger(mActionsList[i].GetTriggerCondition(), mActionsList[i].GetTargetValue(), mActionsList[i].GetValueCondition(), mActionsList[i].GetValue(), mActionsList[i].GetValueIsPercent()));
                }
                characterActionInfo.AddActionInfo(actionInfo);
            }
        }

        return characterActionInfo;
    }
}
