/*
 * Asset that carries a hit percentage and a critical-check flag into a new ActionProcessHitCheck.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "ActionHitCheck")]
public class ActionHitCheck : Action
{
	[Header("命中率(%)")]
	[SerializeField] int mHitProbability;	
			
	[Header("急所判定の有無")]
	[SerializeField] bool mIsCritical;

	public override ActionProcess GetActionProcess()
	{
		return new ActionProcessHitCheck(mHitProbability, mIsCritical);
	}
}
