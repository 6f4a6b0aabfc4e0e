/*
 * Serializable pair of a condition type and its icon sprite, set in the inspector and searched by
 * IconDatabase.GetConditionIcon.
 */
using UnityEngine;
using static Common;

[System.Serializable]
public class ConditionIconData
{
    [SerializeField] private ConditionType mConditionType;
    [SerializeField] private Sprite mImgIcon;

    public ConditionType GetConditionType() { return mConditionType; }
    public Sprite GetIcon() { return mImgIcon; }
}
