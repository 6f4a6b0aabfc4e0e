/*
 * Asset whose loop limit, end condition, count of actions to repeat and check-before flag are
 * passed to a new ActionProcessLoop.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "ActionLoop")]
public class ActionLoop : Action
{
	[Header("ループ条件")]
	[SerializeField] int mLoopMax;
	[SerializeField] Common.ConditionLoopEnd mConditionLoopEnd;

	[Header("ループ処理する行動の数")]
	[SerializeField] int mLoopActionCount;
	
	[Header("処理前にループ判定を行うか？")]
	[SerializeField] bool mIsLoopCheckBefore;
	
	public override ActionProcess GetActionProcess()
	{
		return new ActionProcessLoop(mLoopMax, mConditionLoopEnd, mLoopActionCount, mIsLoopCheckBefore);
	}
}
