/*
 * Draws one row of the item list: an "E" for an equipped item, the colour-coded name, the type
 * icon and a sealed marker, or a blank row when given null. GetTranformY exposes the name text's
 * world Y so the list's select bar can line up with the row.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ItemWindowLine
{
    [SerializeField]
    Text                mTextEquipped;

    [SerializeField]
    Text                mTextItemName;

    [SerializeField]
    Image               mIconItem;

    // 封印アイコン
    [SerializeField]
    Image               mIconSealed;

    public void         UpdateDisoplay(Item item)
    {
        // Cleared first so that a row which previously showed an equipped item loses its "E" on
        // both the null and the non-null path.
        mTextEquipped.text  = "";

        if (item == null)
        {
            mTextItemName.text = "";

            mIconItem.enabled = false;
            mIconSealed.enabled = false;
            return;
        }

        // 装備中ならEを表示させる
        if (item.IsEquiped())
        {
            mTextEquipped.text = "E";
        }

        // アイテム名：ここで武器装備品の解明度に応じてアイテム名に＠をつける
        mTextItemName.text = DataBaseManager.mItemDatabase.GetItemData(item.mItemType, item.mItemId).GetItemNameColorCode(item.mProving, item.mUseTime);

            // アイテムアイコンを貼り付ける
        mIconItem.sprite   = DataBaseManager.mIconDatabase.GetItemIcon(item.mItemType);

        // Re-enabled here because an earlier null item disables the icon.
        mIconItem.enabled = true;

        // 誰かが封印しているならアイコンを付与する
        mIconSealed.enabled = item.mIsSealed;
    }

    public float        GetTranformY()
    {
        return mTextItemName.transform.position.y;
    }
}
