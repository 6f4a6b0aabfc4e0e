/// <summary>
/// 文字列を変換
/// </summary>
public static class StringConverter
{
    /// <summary>
    /// Returns the label for an item detail menu entry from the item type, equipped state and
    /// operation.
    /// </summary>
    public static string GetOperationString(Common.ItemType itemType, bool equipedFlg, Common.ItemDetailOperationType operationType)
    {
        if (operationType == Common.ItemDetailOperationType.Use)
        {
            // Cane and Staff share the "use" label here, though GetAddLogUseItem gives them a
            // different verb.
            if (itemType == Common.ItemType.Herb || itemType == Common.ItemType.Cane || itemType == Common.ItemType.Staff || itemType == Common.ItemType.Medicine)
            {
                return "使う";
            }
            else if (itemType == Common.ItemType.Food || itemType == Common.ItemType.Mushroom)
            {
                return "食べる";
            }
            else if (itemType == Common.ItemType.Book)
            {
                return "読む";
            }
            else if (itemType == Common.ItemType.Weapon || itemType == Common.ItemType.Shield || itemType == Common.ItemType.Accessory)
            {
                // Only equipment types switch their label on equipedFlg; other types ignore it.
                if (equipedFlg) return "装備を外す";
                else return "装備する";
            }
            else if (itemType == Common.ItemType.Card)
            {
                // Cards get a placeholder label for the use operation.
                return "--";
            }
        }
        else if (operationType == Common.ItemDetailOperationType.Throw)
        {
            return "投げる";
        }
        else if(operationType == Common.ItemDetailOperationType.Put_Exchange)
        {
            // The label depends on live game state: "exchange" when an item object lies on the
            // player's square, otherwise "put".
            if (ItemObjectManager.GetItemObject(CharacterManager.mPlayer.GetPosSquare()) != null)
            {
                return "交換";
            }
            else
            {
                return "置く";
            }
        }
        else if (operationType == Common.ItemDetailOperationType.Return)
        {
            return "戻る";
        }

        // Reached by an unmatched operation, or by Use with a type outside every branch above.
        return "";
    }

    /// <summary>
    /// Returns the verb ending that follows an item name in the use log.
    /// </summary>
    public static string GetAddLogUseItem(Common.ItemType itemType)
    {
        if (itemType == Common.ItemType.Herb || itemType == Common.ItemType.Medicine)
        {
            return "を使った。";
        }
        else if (itemType == Common.ItemType.Mushroom || itemType == Common.ItemType.Food)
        {
            return "を食べた。";
        }
        else if (itemType == Common.ItemType.Book)
        {
            return "を読んだ。";
        }
        else if (itemType == Common.ItemType.Cane || itemType == Common.ItemType.Staff)
        {
            return "を振った。";
        }
        // Types without a verb here, such as weapons or cards, produce a placeholder string
        // instead of an empty one.
        return "未設定";
    }
}
