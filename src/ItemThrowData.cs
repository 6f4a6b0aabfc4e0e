/*
 * Serializable throw action type; the parameterless constructor sets None, which
 * ItemData.GetThrowData hands back for sealed items.
 */
using static Common;
using UnityEngine;

[System.Serializable]
public class ItemThrowData
{

    [SerializeField] private ItemThrowActionType mThrowActionType;

    public ItemThrowData()
    {
        mThrowActionType = ItemThrowActionType.None;
    }

    public ItemThrowActionType GetThrowActionType()
    {
        return mThrowActionType;
    }
}
