/// <summary>
/// Steals one item from the ItemBox for the acting user. It tries the configured item id first,
/// then the item type, then any random item, and stops at the first that finds something; a None id
/// or type skips that step. A negative item number from ItemBox means nothing matched, so the next
/// way is tried. A stolen item is handed to the user through SetDropItem and logged. On success the
/// user's AI switches to Escape and a sound plays; otherwise a nothing-stolen message is logged.
/// The whole process finishes in one call.
/// </summary>
public class ActionProcessRob : ActionProcess
{
    private Common.ItemId mItemId;
    private Common.ItemType mItemType;

    private bool mIsRob;

    public ActionProcessRob(Common.ItemId itemId, Common.ItemType itemType)
    {
        mItemId = itemId;
        mItemType = itemType;

        mIsRob = false;
    }

    private void RobItemForId()
    {
        int itemNo = ItemBox.GetItemNo(mItemId);
        if (itemNo >= 0)
        {
            Item item = ItemBox.TakeOutItem(itemNo);
            RunningActionInfo.mUser.SetDropItem(item);
            LogManager.AddNewText(RunningActionInfo.mUser.mName + "に"
                + DataBaseManager.mItemDatabase.GetItemData(item.mItemType, item.mItemId).GetItemNameColorCode(item.mProving)
                + "を盗まれた！");
            mIsRob = true;
        }
    }

    private void RobItemForType()
    {
        int itemNo = ItemBox.GetItemNo(mItemType);
        if (itemNo >= 0)
        {
            Item item = ItemBox.TakeOutItem(itemNo);
            RunningActionInfo.mUser.SetDropItem(item);
            LogManager.AddNewText(RunningActionInfo.mUser.GetNameColorCode() + "に"
                + DataBaseManager.mItemDatabase.GetItemData(item.mItemType, item.mItemId).GetItemNameColorCode(item.mProving)
                + "を盗まれた！");
            mIsRob = true;
        }
    }

    private void RobItemRandom()
    {
        int itemNo = ItemBox.GetRandomItemNo();
        if (itemNo >= 0)
        {
            Item item = ItemBox.TakeOutItem(itemNo);
            RunningActionInfo.mUser.SetDropItem(item);
            LogManager.AddNewText(RunningActionInfo.mUser.GetNameColorCode() + "に"
                + DataBaseManager.mItemDatabase.GetItemData(item.mItemType, item.mItemId).GetItemNameColorCode(item.mProving)
                + "を盗まれた！");
            mIsRob = true;
        }
    }

    public override void Run(ref bool finished)
    {
        if (mItemId != Common.ItemId.None)
        {
            RobItemForId();
        }

        if (mIsRob == false && mItemType != Common.ItemType.None)
        {
            RobItemForType();
        }

        if (mIsRob == false)
        {
            RobItemRandom();
        }

        if (mIsRob)
        {
            RunningActionInfo.mUser.SetAIType(Common.EnemyAI.Escape);
            SoundManager.PlaySE(Common.SE_Id.Rob);
        }
        else
        {
            LogManager.AddNewText(RunningActionInfo.mUser.GetNameColorCode() + "には何も盗まれなかった。");
        }

        finished = true;
    }
}
