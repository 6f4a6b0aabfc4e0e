/*
 * Holds a condition type and its remaining turns. UpdateTurnCount counts a positive count down to
 * 0, and leaves zero or negative counts, such as -1, unchanged.
 */
using UnityEngine;

[System.Serializable]
public class Condition // 特殊状態（ターン経過系）
{
	public Common.ConditionType mConditionType { get; private set; }
	public int mTurnCount { get; private set; }

	public Condition(Condition condition)
	{
		mConditionType = condition.mConditionType;

		mTurnCount = condition.mTurnCount;
	}

	public Condition(Common.ConditionType conditionType, int turnCount)
    {
		mConditionType = conditionType;

		mTurnCount = turnCount;
	}

    public void UpdateTurnCount()
	{
		if (0 < mTurnCount)
		{
			mTurnCount--;

			if (mTurnCount <= 0)
			{
				mTurnCount = 0;
			}
		}
	}

	public void SetTurnCount(int turnCount)
	{
		mTurnCount = turnCount;
	}
}
