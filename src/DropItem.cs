/*
 * Serializable drop entry of an item id and its weight, which EnemyData.GetDropItemId adds up in
 * list order.
 */
using UnityEngine;
using static Common;

[System.Serializable]
public class DropItem
{
    [SerializeField] private int mProbability;
    [SerializeField] private ItemId mItemId;

    public int GetProbability() { return mProbability; }
    public ItemId GetItemId() { return mItemId; }
}
