/*
 * Asset that creates an ActionProcessSelectItem carrying the configured select-item effect, a new
 * process on each call.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "ActionSelectItem")]
[System.Serializable]
public class ActionSelectItem : Action
{
    [SerializeField]
    private Common.SelectItemEffect mSelectItemEffect;

    override public ActionProcess GetActionProcess()
    {
        return new ActionProcessSelectItem(mSelectItemEffect);
    }
}
