/*
 * Lands the thrown item on the target square and logs whether it fell to the ground or vanished.
 * When there were targets and the square is not the player's, the message instead says the item
 * missed, and the avoid sound plays. The thrown-item info is cleared afterwards.
 */
using UnityEngine;

public class ActionProcessGenerateItem : ActionProcess
{
    private string mItemName;

    public ActionProcessGenerateItem(string itemName)
    {
        mItemName = itemName;
    }

    public override void Run(ref bool finifed)
    {
        // The drop result decides which message is shown: landed on the ground, or vanished.
        bool isSuccessItemThrow = ItemObjectManager.ItemDropThrow(RunningActionInfo.mTargetPosSquare, DirectionManager.mItem);
        if (RunningActionInfo.mTargetCharacters.Count > 0
            && RunningActionInfo.mTargetPosSquare != CharacterManager.mPlayer.GetPosSquare())
        {
            SoundManager.PlaySE(Common.SE_Id.Avoid);
            if (isSuccessItemThrow)
            {
                LogManager.AddNewText(mItemName + "は外れて地面に落ちた。");
            }
            else
            {
                LogManager.AddNewText(mItemName + "は外れて消えてしまった。");
            }
        }
        else
        {
            if (isSuccessItemThrow)
            {
                LogManager.AddNewText(mItemName + "は地面に落ちた。");
            }
            else
            {
                LogManager.AddNewText(mItemName + "は消えてしまった。");
            }
        }


        DirectionManager.ClearThrowItemInfo();

        finifed = true;
    }
}
