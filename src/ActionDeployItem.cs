/*
 * Places an item on the action's target square in a single Run call, picking a random deployable
 * item when the configured id is None.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "SpActionDeployItem")]
public class ActionDeployItem : Action
{	
	[Header("配置アイテム　(None：出現アイテムからランダム)")]
	[SerializeField] Common.ItemId mItemId;

    public override ActionProcess GetActionProcess()
    {
		return new ActionProcessDeployItem(mItemId);
    }
}

public class ActionProcessDeployItem : ActionProcess
{
	Common.ItemId mItemId;

	public ActionProcessDeployItem(Common.ItemId itemId)
	{
		mItemId = itemId;
	}
	
	public override void Run(ref bool finifed)
	{
		if(mItemId == Common.ItemId.None)
		{
			// The random pick overwrites mItemId, so a rerun of this process reuses that item.
			mItemId = GameData.mItemApperData.GetRandomDeployItemId();
		}
		
		Common.Terrain terrain = DungeonSquareManager.GetTerrain(RunningActionInfo.mTargetPosSquare);
		
		// Only Floor and Way accept an item; other terrain logs the square and the terrain and
		// places nothing.
		if(terrain == Common.Terrain.Floor || terrain == Common.Terrain.Way)
		{
			ItemObjectManager.DeployItem(RunningActionInfo.mTargetPosSquare, mItemId);
		}
		else
		{
			Debug.LogError("TerrainError：" + RunningActionInfo.mTargetPosSquare.ToString() + ", " + terrain.ToString());
		}
		
		finifed = true;
	}
}
