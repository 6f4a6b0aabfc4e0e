/*
 * Holds the player's carried items and manages picking up, dropping, swapping, using, equipping,
 * identifying and sealing them. The list index is the box number that callers pass in. TakeOutItem
 * is the common way out of the box: it unequips an equipped item before removing it, and later
 * items shift down by one index. Equipping is per item type: types at or after Arrow in the enum
 * count as equipment, and only one item of a type stays equipped. Log text is built from the item
 * database, and the name shown depends on whether the item has been identified.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ItemBox
{
    /// <summary>
    /// Equipped items are flagged on each item; mEquippedCount is never changed here.
    /// </summary>
    static List<Item> mItems;            //アイテム
    public static int mEquippedCount { get; private set; }

    static ItemBox()
    {
        // The list must exist before Init runs, because Init clears it.
        mItems = new List<Item>();
        mEquippedCount = 0;
        Init();
    }
    
    /// <summary>
    /// 装備品を外す
    /// </summary>
    static void RemoveEquipment(Common.ItemType itemType)
    {
        // Types ordered before Arrow in the enum are never equipment, so this does nothing for
        // them.
        if(itemType >= Common.ItemType.Arrow) 
        {
            for(int i = 0; i < mItems.Count; i++)
            {
                if(mItems[i].mItemType == itemType)
                {
                    if (mItems[i].IsEquiped())
                    {
                        // Every equipped item of the given type is unequipped, not only the first
                        // one found.
                        mItems[i].RemoveEquipment();
                    }
                }
            }
        }
    }
    //-------------------void----------------------------------------------------------------
    //非公開メソッド


    //足元にアイテムを置く
    static void PutItem(int itemBoxNo, Vector2Int playerPos)
    {
        //取り出し
        Item item = TakeOutItem(itemBoxNo);
        //アイテム配置
        ItemObjectManager.DeployItem(playerPos, item);
        // The log is written after the item is taken out and placed on the floor.
        LogManager.AddNewText(DataBaseManager.mItemDatabase.GetItemData(item.mItemType, item.mItemId).GetItemNameColorCode(item.mProving) + "を置いた。");
    }

    //所持アイテムと足元のアイテムを交換する
    static void ChangeItem(int itemBoxNo, Vector2Int playerPos)
    {
        //所持アイテム取得
        Item item = GetItem(itemBoxNo);
        Item itemObject = ItemObjectManager.GetItemObject(playerPos).GetItem();
        //所持アイテムと置かれたアイテムを交換
        mItems[itemBoxNo] = itemObject;
        //置かれているものを削除
        ItemObjectManager.DeleteItem(playerPos);
        //所持していたアイテムを配置
        ItemObjectManager.DeployItem(playerPos, item);
        LogManager.AddNewText(DataBaseManager.mItemDatabase.GetItemData(item.mItemType, item.mItemId).GetItemNameColorCode(item.mProving) + "を置いて" + DataBaseManager.mItemDatabase.GetItemData(itemObject.mItemType, itemObject.mItemId).GetItemNameColorCode(itemObject.mProving) + "を拾った。");
        if(itemObject.mItemType == Common.ItemType.Weapon || itemObject.mItemType == Common.ItemType.Shield)
        {
            // As in AddItem, a weapon or shield that is picked up is reported to the equipment
            // info display.
            CommonManager.mEquipInfoManager.AddItemEquipment(itemObject);
        }
    }



    //-------------------------------------------------------------------------
    //公開メソッド
    //-------------------------------------------------------------------------

    /// <summary>
    /// スタート時の初期化
    /// </summary>
    public static void Init()
    {
        mItems.Clear();
        //ヘルプモードアイテム
        if (GameData.mHelpMode && GameData.mDungeonId != Common.DungeonId.Tutorial) //復活の草
        {
            mItems.Add(new Item(Common.ItemId.HerbRevival, false, true));
            mItems.Add(new Item(Common.ItemId.FoodBreadBig, false, true));
        }
    }

    /// <summary>
    /// アイテムを手に入れる
    /// </summary>
    public static bool AddItem(Item item, bool playSE)
    {
        // At most 30 items: with 29 items the item is added, with 30 it is refused and only a log
        // line is written.
        if (mItems.Count < 30)
        {
            mItems.Add(item);
            LogManager.AddNewText(DataBaseManager.mItemDatabase.GetItemData(item.mItemType, item.mItemId).GetItemNameColorCode(item.mProving) + "を拾った。");
            if (playSE)
            {
                SoundManager.PlaySE(Common.SE_Id.PickUp);
            }

            if (item.mItemType == Common.ItemType.Weapon || item.mItemType == Common.ItemType.Shield)
            {
                CommonManager.mEquipInfoManager.AddItemEquipment(item);
            }
            return true;
        }
        else
        {
            LogManager.AddNewText("アイテムが一杯だ。" + DataBaseManager.mItemDatabase.GetItemData(item.mItemType, item.mItemId).GetItemNameColorCode(item.mProving) + "を拾えない。");
            return false;
        }
    }

    /// <summary>
    /// アイテムリスト数を返す
    /// </summary>
    public static int GetItemListCount()
    {
        return mItems.Count;
    }

    /// <summary>
    /// 装備アイテム取得
    /// </summary>
    public static Item GetItem(int itemBoxNo)
    {
        // Returns null for an index at or past the end of the list.
        if (itemBoxNo < mItems.Count)
        {
            return mItems[itemBoxNo];
        }
        return null;
    }

    /// <summary>
    /// アイテムを取り出す
    /// </summary>
    public static Item TakeOutItem(int itemBoxNo)
    {
        Item item = GetItem(itemBoxNo);
        // An equipped item goes through UpdateEquip, which unequips it and logs that; only then is
        // it removed.
        if (mItems[itemBoxNo].IsEquiped())
        {
            UpdateEquip(itemBoxNo);
        }
        mItems.RemoveAt(itemBoxNo);
        return item;
    }

    /// <summary>
    /// アイテム交換
    /// </summary>
    public static void PutOrExchangeItem(int itemBoxNo)
    {
        //足元アイテム取得
        Vector2Int playerPos = CharacterManager.mPlayer.GetPosSquare();
        // Unequips the item before either branch, so an item placed on the floor or swapped away
        // is never still marked as equipped.
        if (mItems[itemBoxNo].IsEquiped())
        {
            UpdateEquip(itemBoxNo);
        }

        //足元にアイテムがあるかチェック
        if (ItemObjectManager.GetItemObject(playerPos) == null)
        {
            PutItem(itemBoxNo, playerPos);
        }
        else
        {
            ChangeItem(itemBoxNo, playerPos);
        }
    }

    /// <summary>
    /// ItemIdの番号を返す
    /// </summary>
    public static int GetItemNo(Common.ItemId itemId)
    {
        // Returns the first unequipped item with this id, or -1 if there is none.
        for(int i = 0; i < mItems.Count; i++)
        {
            if(mItems[i].mItemId == itemId)
            {
                if (!mItems[i].IsEquiped())
                {
                    return i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// 消費道具の番号を返す
    /// </summary>
    public static int GetItemNo(Common.ItemType itemType)
    {
        // Collects the indexes of all unequipped items of the type and returns one of them chosen
        // with Common.GetRandomInt, or -1 if none qualify.
        List<int> itemBoxNo = new List<int>();
        for(int i = 0; i < mItems.Count; i++)
        {
            if(mItems[i].mItemType == itemType)
            {
                if (!mItems[i].IsEquiped())
                {
                    itemBoxNo.Add(i);
                }
            }
        }

        if(itemBoxNo.Count  > 0)
        {
            return itemBoxNo[Common.GetRandomInt(0, itemBoxNo.Count)];
        }
        return -1;
    }

    /// <summary>
    /// ランダムで持ち物の数を返す
    /// </summary>
    public static int GetRandomItemNo()
    {
        // Works like the type search, but over every unequipped item.
        List<int> itemBoxNo = new List<int>();
        for (int i = 0; i < mItems.Count; i++)
        {
            if (!mItems[i].IsEquiped())
            {
                itemBoxNo.Add(i);
            }
        }

        if (itemBoxNo.Count > 0)
        {
            return itemBoxNo[Common.GetRandomInt(0, itemBoxNo.Count)];
        }
        return -1;
    }


    /// <summary>
    /// アイテム使用
    /// </summary>
    public static void UseItem(int itemBoxNo, bool takeOut = true)
    {
        Item item;

        // With takeOut false, the item stays in the box and only its effect and logs run.
        if (takeOut)
        {
            //取り出し
            item = TakeOutItem(itemBoxNo);
        }
        else
        {
            item = GetItem(itemBoxNo);
        }
        ItemData data = DataBaseManager.mItemDatabase.GetItemData(item.mItemType, item.mItemId);
        string itemName = data.GetItemNameColorCode(item.mProving);
        LogManager.AddNewText(CharacterManager.mPlayer.GetNameColorCode() + "は" + itemName + StringConverter.GetAddLogUseItem(item.mItemType));

        // Using an unidentified item shows its real name through a stacked log line.
        if (!item.mProving)
        {
            LogManager.AddStackText(itemName + "は" + data.GetItemNameColorCode(true) + "だった！");
        }

        //アイテムを使うアニメーション
        ItemAnimationManager.SetUseItemSprite(item.mItemType);

        //アイテム使用
        CharacterManager.SetActionCharacter(CharacterManager.mPlayer, DataBaseManager.mItemDatabase.GetItemData(item.mItemType, item.mItemId).GetCharacterActionType(), CharacterManager.mPlayer.GetDirection());
    }

    public static void UpdateEquip(int itemBoxNo)
    {
        Item item = GetItem(itemBoxNo);
        // Works as a toggle: an equipped item is unequipped; otherwise any other equipped item of
        // the same type is unequipped first, and then this one is equipped.
        if (item != null && item.mItemType >= Common.ItemType.Arrow)
        {
            if (item.IsEquiped())
            {
                RemoveEquipment(item.mItemType);
                LogManager.AddNewText(DataBaseManager.mItemDatabase.GetItemData(item.mItemType, item.mItemId).GetItemNameColorCode(item.mProving) + "を外した");
            }
            else
            {
                RemoveEquipment(item.mItemType);
                item.Equip();
                LogManager.AddNewText(DataBaseManager.mItemDatabase.GetItemData(item.mItemType, item.mItemId).GetItemNameColorCode(item.mProving) + "を装備した");
            }
        }
    }

    public static bool IsEquipItem(int itemBoxNo)
    {
        // Unlike GetItem, this indexes the list directly with no range check.
        return mItems[itemBoxNo].IsEquiped();
    }

    /// <summary>
    /// 死に戻りアイテムを使用して持ち物に無かったら何もしない
    /// </summary>
    public static bool UseDeathItem()
    {
        // Only the first revival herb found is used, and the method returns at once.
        for (int i = 0; i < mItems.Count; i++)
        {
            if (mItems[i].mItemId == Common.ItemId.HerbRevival)
            {
                //取り出し
                Item item = TakeOutItem(i);
                ItemData data = DataBaseManager.mItemDatabase.GetItemData(item.mItemType, item.mItemId);
                string itemName = data.GetItemNameColorCode(item.mProving);
                if (!item.mProving)
                {
                    LogManager.AddStackText(itemName + "は" + data.GetItemNameColorCode(true) + "だった！");
                }

                LogManager.AddStackText("持っていた" + data.GetItemNameColorCode(true) + "が輝きだした！");
                // Revival is queued as a stock action on the player, in the player's current
                // facing; true tells the caller that a herb was used.
                CharacterManager.AddStockAction(CharacterManager.mPlayer, Common.CharacterActionType.Rivival, CharacterManager.mPlayer.GetDirection());
                //死に戻り復活
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// アイテムソートのコマンドが入った
    /// </summary>
    public static void Sort()
    {
        // The sorted list replaces the stored one, so earlier box numbers may now point to other
        // items.
        mItems = ItemSortManager.SortItemList(mItems);
        SoundManager.PlaySE(Common.SE_Id.Sort);
        // The window is redrawn only when it is open, so the new order shows at once.
        if(WindowManager.mWindowProcess == Common.WindowProcess.UpdateItemWindow)
        {
            WindowManager.ReDrawItemWindow();
        }
    }

    /// <summary>
    /// 選択したアイテムを識別する
    /// </summary>
    public static void ProvedSelectItem()
    {
        // The target comes from ItemSelectTargetManager; an index at or past the end does nothing.
        Item item = GetItem(ItemSelectTargetManager.mTargetItemBoxNo);
        if(item != null)
        {
            ItemData data = DataBaseManager.mItemDatabase.GetItemData(item.mItemType, item.mItemId);
            // The name is taken before identifying, so the log shows the old name next to the real
            // one.
            string itemName = data.GetItemNameColorCode(item.mProving, item.mUseTime);
            if (!item.mProving)
            {
                mItems[ItemSelectTargetManager.mTargetItemBoxNo].Proved();
                LogManager.AddNewText(itemName + "は" + data.GetItemNameColorCode(true) + "だった！");
            }
            else
            {
                LogManager.AddNewText(itemName + "は既に識別されている。");
            }
        }
    }

    /// <summary>
    /// 選択したアイテムをすべて識別する
    /// </summary>
    public static void ProvedSelectItems()
    {
        // Identifies every item whose select flag is set; the flags themselves are left as they
        // are.
        for(int i = 0; i < mItems.Count; i++)
        {
            if (mItems[i].mIsSelect)
            {
                mItems[i].Proved();
            }
        }
    }

    /// <summary>
    /// アイテムを選択状態に設定
    /// </summary>
    public static void SelectItem(int boxNo, bool select)
    {
        // Indexes outside 0 to Count-1 are ignored.
        if (boxNo >= 0 && boxNo < mItems.Count)
        {
            mItems[boxNo].UpdateSelect(select);
        }
    }

    /// <summary>
    /// 消費アイテムランダム燃え尽き
    /// </summary>
    public static void RandomItemBurn()
    {
        if(mItems.Count > 0)
        {
            // One random slot is picked; if that item is equipment, nothing burns on this call.
            int no = Common.GetRandomInt(0, mItems.Count);
            ItemData data = DataBaseManager.mItemDatabase.GetItemData(mItems[no].mItemType, mItems[no].mItemId);
            if(data.GetItemType() < Common.ItemType.Arrow)
            {
                Item item = TakeOutItem(no);
                LogManager.AddNewText(data.GetItemNameColorCode(item.mProving) + "が燃え尽きてしまった。");
            }
        }
    }

    /// <summary>
    /// ランダムでアイテムが封印される
    /// </summary>
    public static void RandomSealed()
    {
        if(mItems.Count > 0)
        {
            int no = Common.GetRandomInt(0, mItems.Count);
            ItemData data = DataBaseManager.mItemDatabase.GetItemData(mItems[no].mItemType, mItems[no].mItemId);
            if (mItems[no].mIsSealed)
            {
                LogManager.AddNewText(data.GetItemNameColorCode(mItems[no].mProving) + "は既に封印されている。");
            }
            else
            {
                LogManager.AddNewText(data.GetItemNameColorCode(mItems[no].mProving) + "が封印された。");
            }
            // Set on both paths, so an item that is already sealed just stays sealed.
            mItems[no].SetSealedFlg(true);
        }
        else
        {
            LogManager.AddNewText("アイテムを持っていないので効果が無かった。");
        }
    }

    /// <summary>
    /// 選択したアイテムを封印解除
    /// </summary>
    public static void ReleaseSealedSelectItem()
    {
        Item item = GetItem(ItemSelectTargetManager.mTargetItemBoxNo);
        if (item != null)
        {
            ItemData data = DataBaseManager.mItemDatabase.GetItemData(item.mItemType, item.mItemId);
            string itemName = data.GetItemNameColorCode(item.mProving, item.mUseTime);
            // Only a sealed item is changed; an unsealed one just gets a log line.
            if (item.mIsSealed)
            {
                mItems[ItemSelectTargetManager.mTargetItemBoxNo].SetSealedFlg(false);
                LogManager.AddNewText(itemName + "の封印を解いた。");
            }
            else
            {
                LogManager.AddNewText(itemName + "は封印されていなかった。");
            }
        }
    }
}
