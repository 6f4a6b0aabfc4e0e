/*
 * Asset that turns an effect range and a maximum range into a new ActionProcessDesideTarget.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "ActionDecideTarget")]
public class ActionDecideTarget : Action
{
	[Header("効果範囲")]
	[SerializeField] Common.EffectRange mEffectRange;	
	[SerializeField] int mMaxRange;

	public override ActionProcess GetActionProcess()
	{
		return new ActionProcessDesideTarget(mEffectRange, mMaxRange);
	}
}
