/*
 * Asset and process that ask EnemyManager.ActionDeploy to place the configured enemy type in one
 * Run call, then finish.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "ActionDeployEnemy")]
public class ActionDeploy : Action
{
	[SerializeField] Common.EnemyId mEnemyId;

	public override ActionProcess GetActionProcess()
	{
		return new ActionProcessDeploy(mEnemyId);
	}
}

public class ActionProcessDeploy : ActionProcess
{
	Common.EnemyId mEnemyId;

	public ActionProcessDeploy(Common.EnemyId enemyId)
	{
		mEnemyId = enemyId;
	}

	public override void Run(ref bool finifed)
	{
		EnemyManager.ActionDeploy(mEnemyId);
		
		finifed = true;
	}
}
