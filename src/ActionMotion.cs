/*
 * Asset that passes its animation, movement, sound timing and before/after procedure settings to a
 * new ActionProcessMotion.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "ActionMotion")]
public class ActionMotion : Action
{
	[Header("アニメーション対象者 true : プレイヤー  /  false : 使用者")]
	[SerializeField] bool mIsTargetPlayer;

	[Header("アニメーション")]
	[SerializeField] Common.AnimationType mAnimationType;
	[SerializeField] bool mIsWaitAnimationFinish;
	[SerializeField] bool mKeepAnimation;
	[SerializeField] float mTime;

	[Header("キャラクター移動(どちらか片方)")]
	[SerializeField] Common.ActionMoveType mUserActionMoveType;
	[SerializeField] Common.ActionMoveType mTargetActionMoveType;

	[Header("再生するSE")]
	[SerializeField] Common.SE_Id mSE;
	[SerializeField] float mTimePlaySE;

	[Header("前後の処理")]
	[SerializeField] Common.ActionProc mInitProc;
	[SerializeField] Common.ActionProc mEndProc;

	public override ActionProcess GetActionProcess()
	{
		// The argument order differs from the field order (mTime after mTimePlaySE,
		// mIsTargetPlayer last), so the two must be kept in step with the constructor.
		return new ActionProcessMotion(mAnimationType, mIsWaitAnimationFinish, mKeepAnimation, mUserActionMoveType, mTargetActionMoveType, mSE, mTimePlaySE, mTime, mInitProc, mEndProc, mIsTargetPlayer);
	}
}
