using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 床に落ちているアイテムの管理。1マスに置けるアイテムは1つまで。
/// </summary>
public static class ItemObjectManager
{
    // 床落ちアイテム
    static List<ItemObject> mItemObjects = new List<ItemObject>();

    // フロア生成時のアイテム数（最小、最大+1）
    const int ItemCountMin = 8;
    const int ItemCountMax = 12;

    /// <summary>
    /// Pooled item objects and their map icons are deactivated, not destroyed.
    /// </summary>
    static void ClearItem()
    {
        CommonManager.mObjectManager.SetAllItemActiveFalse();
        CommonManager.mObjectManager.SetAllMapIconItemFalse();
        mItemObjects.Clear();
    }

    /// <summary>
    /// An item may lie only on a room floor or corridor square that has no item yet.
    /// </summary>
    static bool IsCanPutItem(Vector2Int pos)
    {
        Common.Terrain terrain = DungeonSquareManager.GetTerrain(pos);
        return (terrain == Common.Terrain.Floor || terrain == Common.Terrain.Way) && GetItemObject(pos) == null;
    }

    /// <summary>
    /// Puts the item on pos, or else on a random free square next to it. False when none of them
    /// is free; the item is then lost.
    /// </summary>
    static bool LandItem(Vector2Int pos, Item item)
    {
        if (!IsCanPutItem(pos))
        {
            List<Vector2Int> freePosList = new List<Vector2Int>();
            foreach (Vector2Int dir in Common.GetAllDirection())
            {
                if (IsCanPutItem(pos + dir))
                {
                    freePosList.Add(pos + dir);
                }
            }
            if (freePosList.Count == 0)
            {
                return false;
            }
            pos = freePosList[Common.GetRandomInt(0, freePosList.Count)];
        }
        DeployItem(pos, item);
        return true;
    }

    // 出現したアイテムを作る（ダンジョンで未識別の種類は未識別）
    static Item CreateItem(Common.ItemId itemId)
    {
        return new Item(itemId, false, GameData.mDungeonData.IsItemTypeProved(Item.ConvertItemType(itemId)));
    }

    /// <summary>
    /// A new floor gets 8 to 11 items from the dungeon's item-appearance pool, each on its own
    /// random floor square, never under the player.
    /// </summary>
    public static void ResetItem()
    {
        ClearItem();
        List<Vector2Int> floorPosList = DungeonSquareManager.GetFloorPosList();
        floorPosList.Remove(CharacterManager.mPlayer.GetPosSquare());
        int itemCount = Common.GetRandomInt(ItemCountMin, ItemCountMax);
        for (int i = 0; i < itemCount && floorPosList.Count > 0; i++)
        {
            int index = Common.GetRandomInt(0, floorPosList.Count);
            DeployItem(floorPosList[index], CreateItem(GameData.mItemApperData.GetRandomDeployItemId()));
            floorPosList.RemoveAt(index);
        }
    }

    /// <summary>
    /// Only tutorial floor 2, the one that shows the item tutorial text, has items: two from the
    /// tutorial dungeon's pool, in the player's row on the squares where floor 3 has its traps.
    /// </summary>
    public static void ResetItemTutorial()
    {
        ClearItem();
        if (GameData.mFloor == 2)
        {
            DeployItem(new Vector2Int(10, 19), CreateItem(GameData.mItemApperData.GetRandomDeployItemId()));
            DeployItem(new Vector2Int(11, 19), CreateItem(GameData.mItemApperData.GetRandomDeployItemId()));
        }
    }

    // アイテムを配置する
    public static void DeployItem(Vector2Int pos, Item item)
    {
        ItemObject itemObject = CommonManager.mObjectManager.GetItemObject().GetComponent<ItemObject>();
        itemObject.Init(item, pos, CommonManager.mObjectManager.GetMapIconItem().GetComponent<MapIcon>());
        mItemObjects.Add(itemObject);
    }

    // アイテムIDからアイテムを作って配置する（置けなければ隣のマス）
    public static void DeployItem(Vector2Int pos, Common.ItemId itemId)
    {
        LandItem(pos, CreateItem(itemId));
    }

    /// <summary>
    /// 敵のドロップアイテムを落とす
    /// </summary>
    public static void ItemDrop(Vector2Int pos, Item item, string ownerNameColorCode)
    {
        if (LandItem(pos, item))
        {
            LogManager.AddNewText(ownerNameColorCode + "は" + DataBaseManager.mItemDatabase.GetItemData(item.mItemType, item.mItemId).GetItemNameColorCode(item.mProving) + "を落とした。");
        }
    }

    /// <summary>
    /// 投げたアイテムを落とす。落ちる場所が無ければfalse
    /// </summary>
    public static bool ItemDropThrow(Vector2Int pos, Item item)
    {
        return LandItem(pos, item);
    }

    /// <summary>
    /// Returns null when no item lies on the square.
    /// </summary>
    public static ItemObject GetItemObject(Vector2Int pos)
    {
        foreach (ItemObject itemObject in mItemObjects)
        {
            if (itemObject.mPosSquare == pos)
            {
                return itemObject;
            }
        }
        return null;
    }

    public static List<Vector2Int> GetItemPosList()
    {
        List<Vector2Int> posList = new List<Vector2Int>();
        foreach (ItemObject itemObject in mItemObjects)
        {
            posList.Add(itemObject.mPosSquare);
        }
        return posList;
    }

    // 拾ったアイテムを床から消す
    public static void DeleteItem(Vector2Int pos)
    {
        ItemObject itemObject = GetItemObject(pos);
        if (itemObject != null)
        {
            itemObject.Delete();
            mItemObjects.Remove(itemObject);
        }
    }

    // マップのアイテムアイコン表示を更新する
    public static void UpdateMapIconDisplay()
    {
        foreach (ItemObject itemObject in mItemObjects)
        {
            itemObject.UpdateMapIcon();
        }
    }
}
