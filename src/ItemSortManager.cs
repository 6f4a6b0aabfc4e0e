/*
 * Sorts an item list by a configurable order of item types, then by ascending item id within each
 * type. SortItemList puts each item into the bucket of the shared static ItemSortInfo whose type
 * matches. GetSortItemList then joins the buckets in order and empties them, so the next sort
 * starts clean. An item whose type is not in the current order matches no bucket and is left out
 * of the result. Init restores the default order.
 */
using System.Collections.Generic;
using UnityEngine;
using static Common;

public static class ItemSortManager
{

    // ソート中かどうか
    public static bool mProcessing { get; private set; }

    public static void Init()
    {
        mProcessing = false;
        ResetOrder();
    }

    public static List<Item> SortItemList(List<Item> itemList)
    {
        // True only while items are being added to the buckets.
        mProcessing = true;
        for (int i = 0; i < itemList.Count; i++)
        {
            mItemSortInfo.AddItem(itemList[i]);
        }
        mProcessing = false;
        return mItemSortInfo.GetSortItemList();
    }

    // アイテム種別の表示順を取得する
    public static List<ItemType> GetSortOrderList()
    {
        return mItemSortInfo.GetItemSortOrder();
    }

    // アイテム種別の表示順をデフォルトに戻す
    public static void ResetOrder()
    {
        SetOrder(GetDefaultSortList());
    }

    // アイテム種別の表示順のデフォルトリストを取得する
    public static List<ItemType> GetDefaultSortList()
    {
        List<ItemType> defaultList = new List<ItemType>
        {
            ItemType.Weapon,
            ItemType.Shield,
            ItemType.Accessory,
            ItemType.Herb,
            ItemType.Medicine,
            ItemType.Mushroom,
            ItemType.Book,
            ItemType.Card,
            ItemType.Cane,
            ItemType.Staff,
            ItemType.Food,
        };
        return defaultList;
    }

    public static void SetOrder(List<ItemType> order)
    {
        mItemSortInfo.SetSortOrder(order);
    }

    private static ItemSortInfo mItemSortInfo = new ItemSortInfo();
}

class ItemSortInfo
{
    List<ItemSortList> mItemSortList = new List<ItemSortList>();

    // アイテム種別の表示順をセットする
    public void SetSortOrder(List<ItemType> itemTypes)
    {
        // Rebuilding the buckets drops any items they held; if a type appears twice, only its
        // first bucket receives items.
        mItemSortList.Clear();
        foreach (var type in itemTypes)
        {
            mItemSortList.Add(new ItemSortList(type));
        }
    }

    // アイテム種別の表示順を取得する
    public List<ItemType> GetItemSortOrder()
    {
        List<ItemType> res = new List<ItemType>();
        for (int i = 0; i < mItemSortList.Count; i++)
        {
            res.Add(mItemSortList[i].mItemType);
        }
        return res;
    }

    public void AddItem(Item item)
    {
        for (int i = 0; i < mItemSortList.Count; i++)
        {
            // 種類のリストに入れる
            if (item.mItemType == mItemSortList[i].mItemType)
            {
                mItemSortList[i].AddItem(item);
                return;
            }
        }
    }

    // ソートされたアイテムリストを返す
    public List<Item> GetSortItemList()
    {
        List<Item> res = new List<Item>();
        for (int i = 0; i < mItemSortList.Count; i++)
        {
            for (int j = 0; j < mItemSortList[i].mItemList.Count; j++)
            {
                res.Add(mItemSortList[i].mItemList[j]);
            }
            // Each bucket is emptied as it is read, so it is ready for the next sort.
            mItemSortList[i].ClearItemList();
        }
        return res;
    }
}

class ItemSortList
{
    // アイテムリスト
    public List<Item> mItemList { get; private set; }
    // アイテム種類
    public ItemType mItemType { get; private set; }

    public ItemSortList(ItemType itemType)
    {
        mItemList = new List<Item>();
        mItemType = itemType;
    }

    // アイテムをセットする
    public void AddItem(Item item)
    {
        // Insertion keeps the bucket ordered by id; ids 3 and 7 plus a new 5 give 3, 5, 7, and an
        // equal id goes after the existing one.
        for (int i = 0; i < mItemList.Count; i++)
        {
            // リストの中のアイテムと比較して、IDの小さい方を挿入する
            if ((int)mItemList[i].mItemId > (int)item.mItemId)
            {
                mItemList.Insert(i, item);
                return;
            }
        }

        // なければつける（既存のitemIdより大きい場合含む）
        mItemList.Add(item);
    }

    // リストをクリアする
    public void ClearItemList()
    {
        mItemList.Clear();
    }
}
