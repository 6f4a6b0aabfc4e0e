/*
 * Asset that creates a steal process with a preferred item id and a preferred item type. Each
 * GetActionProcess call builds a new process.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "SpActionRob")]
[System.Serializable]
public class ActionRob : Action
{
    [SerializeField, Header("最優先で盗むアイテム")]
    private Common.ItemId mItemId;
    [SerializeField, Header("優先的に盗むアイテムの種類")]
    private Common.ItemType mItemType;

    override public ActionProcess GetActionProcess()
    {
        return new ActionProcessRob(mItemId, mItemType);
    }
}
