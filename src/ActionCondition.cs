/*
 * Adds or removes one condition type on every current target, but only while
 * RunningActionInfo.mIsHit is set, and completes in a single Run call.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "ActionCondition")]
public class ActionCondition : Action
{
	[Header("状態異常(ターン数 -1 で階層移動まで継続)")]
	[SerializeField] Common.ConditionType mConditionType;
	[SerializeField] int mTurn;

	[Header("true : 付与  /  false : 解除")]
	[SerializeField] bool mIsAdd;

	public override ActionProcess GetActionProcess()
	{
		return new ActionProcessCondition(mConditionType, mTurn, mIsAdd);
	}
}

public class ActionProcessCondition : ActionProcess
{
	Common.ConditionType mConditionType;
	int mTurn;
	bool mIsAdd;

	public ActionProcessCondition(Common.ConditionType conditionType, int turn, bool isAdd)
	{
		mConditionType = conditionType;
		mTurn = turn;
		mIsAdd = isAdd;
	}

	void AddCondition()
	{
		if(RunningActionInfo.mIsHit)
		{
			for(int i = 0; i < RunningActionInfo.mTargetCharacters.Count; i++)
			{
				string tag = RunningActionInfo.mTargetCharacters[i].tag;

				RunningActionInfo.mTargetCharacters[i].mConditions.AddCondition(RunningActionInfo.mTargetCharacters[i], mConditionType, tag, mTurn);
			}
		}
	}

	void RecoverCondition()
	{
		if(RunningActionInfo.mIsHit)
		{
			// AllBudStatus clears every bad condition through RecoverBadCondition instead of
			// removing one type; the name colour code is passed along with it.
			if(mConditionType == Common.ConditionType.AllBudStatus)
			{
				for(int i = 0; i < RunningActionInfo.mTargetCharacters.Count; i++)
				{
					RunningActionInfo.mTargetCharacters[i].mConditions.RecoverBadCondition(RunningActionInfo.mTargetCharacters[i].GetNameColorCode());
				}
			}
			else
			{
				for(int i = 0; i < RunningActionInfo.mTargetCharacters.Count; i++)
				{
					RunningActionInfo.mTargetCharacters[i].mConditions.RecoverCondition(RunningActionInfo.mTargetCharacters[i].GetNameColorCode(), mConditionType);
				}
			}		
		}
	}

	public override void Run(ref bool finifed)
	{
		if(mIsAdd)
		{
			AddCondition();
		}
		else
		{
			RecoverCondition();
		}
		
		// The action finishes on this first call whether or not anything was applied.
		finifed = true;
	}
}
