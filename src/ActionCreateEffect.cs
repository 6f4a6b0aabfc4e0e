/*
 * Creates one or more effects from the effect database at a position chosen by mEffectPos,
 * optionally plays a sound after a delay, and either finishes at once or waits until no effects
 * remain. FirstProcess runs on the first Run call only; later calls just advance the sound timer
 * and poll EffectInfo.mEffectCount.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[CreateAssetMenu(fileName = "ActionCreateEffect")]
public class ActionCreateEffect : Action
{
	[SerializeField] bool mIsWaitFinish;

	[Header("生成するオブジェクト")]
	[SerializeField] Common.EffectId mEffectId;

	[Header("生成位置")]
	[SerializeField] Common.EffectPos mEffectPos;

	[Header("生成位置(対象のマスの位置に加算)")]
	[SerializeField] Vector3 mAddPos;

	[Header("設定")]
	[SerializeField] Vector3 mEffectMove;
	[SerializeField] Common.EffectExitConditions mEffectExitConditions;

	[Header("再生するSE")]
	[SerializeField] Common.SE_Id mSE;
	[SerializeField] float mPlaySecond;

	public override ActionProcess GetActionProcess()
	{
		return new ActionProcessCreateEffect(mIsWaitFinish, mEffectId, mEffectPos, mAddPos, mEffectMove, mEffectExitConditions, mSE, mPlaySecond);
	}
}

public class ActionProcessCreateEffect : ActionProcess
{
	bool mIsWaitFinish;

	Common.EffectId mEffectId;
	Common.EffectPos mEffectPos;
	Vector3 mAddPos;

	Vector3 mEffectMove;
	Common.EffectExitConditions mEffectExitConditions;

	Common.SE_Id mSE;
	/// <summary>
	/// Seconds to wait after an effect is created before mSE plays; mRunTime accumulates toward it.
	/// </summary>
	float mTimePlaySE;
	
	float mRunTime;
	bool mIsPlaySE;

	bool mIsCreateEffect;
	
	public ActionProcessCreateEffect(bool isWait, Common.EffectId effectId, Common.EffectPos effectPos, Vector3 addPos, Vector3 effectMove, Common.EffectExitConditions effectExit, Common.SE_Id se, float timePlaySE)
	{
		mIsWaitFinish = isWait;
		mEffectId = effectId;
		mEffectPos = effectPos;
		mAddPos = addPos;
		mEffectMove = effectMove;
		mEffectExitConditions = effectExit;
		mSE = se;
		mTimePlaySE = timePlaySE;

		// WaterFall becomes WaterFall_2 on ShrubForest floors, judged from the floor info at
		// construction time.
		if(mEffectId == Common.EffectId.WaterFall && GameData.DungeonFloorInfo().GetFieldType() == Common.FieldType.ShrubForest)
		{
			mEffectId = Common.EffectId.WaterFall_2;
		}
	}
	
	void FirstProcess()
	{
		mRunTime = 0;
		mIsPlaySE = false; 
		mIsCreateEffect = false;

		if(mEffectPos == Common.EffectPos.Own)
		{
			EffectController effect = DataBaseManager.mEffectDataBase.GetEffectList(mEffectId, 1)[0];

			effect.Init(RunningActionInfo.mUser.GetOriginalPos() + mAddPos, mEffectExitConditions, mEffectMove);

			mIsCreateEffect = true;
		}
		else if(mEffectPos == Common.EffectPos.Target)
		{			
			// One effect per target is requested, and the loop indexes targets by the returned
			// list, so that list must not be longer than the target list.
			if(RunningActionInfo.mTargetCharacters.Count > 0)
			{
				List<EffectController> effects = DataBaseManager.mEffectDataBase.GetEffectList(mEffectId, RunningActionInfo.mTargetCharacters.Count);

				for(int i = 0; i < effects.Count; i++)
				{
					effects[i].Init(RunningActionInfo.mTargetCharacters[i].GetOriginalPos() + mAddPos, mEffectExitConditions, mEffectMove);
				}

				mIsCreateEffect = true;
			}
			else
			{
				// With no targets, a single effect is placed on the square returned by
				// RunningActionInfo.GetTargetPos instead.
				EffectController effect = DataBaseManager.mEffectDataBase.GetEffectList(mEffectId, 1)[0];

				effect.Init(DungeonSquareManager.GetSquareOriginalPos(RunningActionInfo.GetTargetPos()) + mAddPos, mEffectExitConditions, mEffectMove);

				mIsCreateEffect = true;
			}
		}
		else if(mEffectPos == Common.EffectPos.Window)
		{
			// Window has no handling: it logs an error and creates nothing, so no sound plays
			// either.
			Debug.LogError("処理無し");
		}
		else if(mEffectPos == Common.EffectPos.UserSquare)
		{
			EffectController effect = DataBaseManager.mEffectDataBase.GetEffectList(mEffectId, 1)[0];

			effect.Init(DungeonSquareManager.GetSquareOriginalPos(RunningActionInfo.mUser.GetPosSquare()) + mAddPos, mEffectExitConditions, mEffectMove);

			mIsCreateEffect = true;			
		}
		else if(mEffectPos == Common.EffectPos.TargetSquare)
		{
			Common.Terrain terrain = DungeonSquareManager.GetTerrain(RunningActionInfo.mTargetPosSquare);

			// Wall squares get no effect, and mIsCreateEffect stays false, which also blocks the
			// sound.
			if(terrain != Common.Terrain.Wall)
			{
				EffectController effect = DataBaseManager.mEffectDataBase.GetEffectList(mEffectId, 1)[0];

				effect.Init(DungeonSquareManager.GetSquareOriginalPos(RunningActionInfo.mTargetPosSquare) + mAddPos, mEffectExitConditions, mEffectMove);

				mIsCreateEffect = true;
			}			
		}
		else
		{
			Debug.LogError("処理無し");
		}
	}
	
	public override void Run(ref bool finifed)
	{
		if(!mIsInit)
		{
			FirstProcess();

			mIsInit = true;
		}
				
		// Example: with mTimePlaySE 0.5 the sound plays on the first call where accumulated
		// deltaTime reaches 0.5, and only once.
		if(mSE != Common.SE_Id.None && mIsCreateEffect && !mIsPlaySE)
		{
			mRunTime += Time.deltaTime;
			
			if(mRunTime >= mTimePlaySE)
			{
				SoundManager.PlaySE(mSE);
				mIsPlaySE= true;
			}
		}

		if(!mIsWaitFinish)
		{
			finifed = true;
		}
		else
		{
			// Waiting checks the shared EffectInfo.mEffectCount, not just the effects created
			// here.
			if(EffectInfo.mEffectCount == 0)
			{
				finifed = true;
			}
		}
	}

}
