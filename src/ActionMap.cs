/*
 * Asset that wraps one map-action setting in a new ActionProcessMap.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "SpActionBlowOff")]
public class ActionMap : Action
{
	[SerializeField] Common.MapAction mMapAction;

    public override ActionProcess GetActionProcess()
    {
		return new ActionProcessMap(mMapAction);
    }
}
