/*
 * Finds an item asset in two steps: the first ItemDataList with a matching type, then the first
 * item in it with the given id. A miss at either step logs an error and returns null. Once a type
 * matches, later lists of the same type are not searched.
 */
using System.Collections.Generic;
using UnityEngine;
using static Common;

public class ItemDatabase : MonoBehaviour
{
    [SerializeField] private List<ItemDataList> mItemDatas = new List<ItemDataList>();

    // ItemTypeからアイテムの場所を見つける
    public ItemData GetItemData(ItemType itemType, ItemId itemId)
    {
        for (int i = 0; i < mItemDatas.Count; i++)
        {
            if (itemType == mItemDatas[i].GetItemType())
            {
                return mItemDatas[i].GetItem(itemId);
            }
        }
        Debug.LogError("ItemDatabase 不正");
        return null;
    }
}

[System.Serializable]
public class ItemDataList
{
    [SerializeField] private ItemType mItemType;
    [SerializeField] private List<ItemData> mItemDatas = new List<ItemData>();

    public ItemType GetItemType() { return mItemType; }
    public ItemData GetItem(ItemId itemId)
    {
        for (int i = 0; i < mItemDatas.Count; i++)
        {
            if (itemId == mItemDatas[i].GetItemId())
            {
                return mItemDatas[i];
            }
        }
        // Logs the type and id that failed to match before the error line.
        Debug.Log("ItemType : " + mItemType + "  |  itemId : " + itemId);
        Debug.LogError("アイテムDB不正");
        return null;
    }
}
