/*
 * Knocks each target away from the user across several Run calls, then snaps it to its final
 * square. FirstProcess plans every movable target once into BlowOffData, and Run advances each
 * plan per call until all are done. A target stopped early by a wall or another character takes 10
 * damage, as does any character found just beyond it.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[CreateAssetMenu(fileName = "SpActionBlowOff")]
public class ActionBlowOff : Action
{
	[Header("吹き飛ぶ最大マス数")]
	[SerializeField] int mMaxSquare;

    public override ActionProcess GetActionProcess()
    {
        return new ActionProcessBlowOff(mMaxSquare);
    }
}

public class ActionProcessBlowOff : ActionProcess
{
	int mMaxSquare;

	/// <summary>
	/// Entries are never removed, so completion is found by recounting finished entries on every
	/// call.
	/// </summary>
	List<BlowOffData> mBlowOffData = new List<BlowOffData>();

	public ActionProcessBlowOff(int maxSquare)
	{
		mMaxSquare = maxSquare;
	}
	
	void FirstProcess()
	{
		mIsInit = true;

		// Targets with MoveType NoMove get a log line and no entry, so they are never moved or
		// damaged.
		for(int i = 0; i < RunningActionInfo.mTargetCharacters.Count; i++)
		{
			if(RunningActionInfo.mTargetCharacters[i].mMoveType == Common.MoveType.NoMove)
			{
				LogManager.AddNewText(RunningActionInfo.mTargetCharacters[i].GetNameColorCode() + "には効果がなかった…。");
				continue;
			}

			BlowOffData data = new BlowOffData();

			data.mTargetNo = i;

			// The direction is derived per axis from the offset between the user and the target.
			data.mMoveDir = GetMoveDir(RunningActionInfo.mUser.mPosSquareDisplay, RunningActionInfo.mTargetCharacters[i].mPosSquareDisplay);

			data.mIsStrike = false;

			data.mMoveDist = 0;

			Vector2Int afterPos = RunningActionInfo.mTargetCharacters[i].mPosSquareDisplay;

			Vector2Int checkPos = afterPos + data.mMoveDir;

			int blowOffCount = 0;
			
			// Example with mMaxSquare 3: if the square two steps out is a wall, afterPos advances
			// one square, the loop stops with blowOffCount 1, and the check below marks a strike.
			while(DungeonSquareManager.GetTerrain(checkPos) != Common.Terrain.Wall && CharacterManager.GetCharacterUsingDisplayPos(checkPos) == null && blowOffCount < mMaxSquare)
			{
				afterPos = checkPos;

				blowOffCount++;

				checkPos += data.mMoveDir;				
			}

			if(blowOffCount < mMaxSquare)
			{
				data.mIsStrike = true;
			}
			
			data.mAfterPosSquare = afterPos;

			Vector3 targetPos = DungeonSquareManager.GetSquareOriginalPos(RunningActionInfo.mTargetCharacters[i].mPosSquareDisplay);
			Vector3 afterTargetPos = DungeonSquareManager.GetSquareOriginalPos(RunningActionInfo.mTargetCharacters[i].mPosSquareDisplay + data.mMoveDir);

			// Per-call displacement is one sixth of a single square step in world space, whatever
			// the total distance.
			data.mMoveDistOneFrame = new Vector3((afterTargetPos.x - targetPos.x) / 6, (afterTargetPos.y - targetPos.y) / 6, 0);

			float distMax = Common.GetDistatnce(targetPos, DungeonSquareManager.GetSquareOriginalPos(data.mAfterPosSquare));
			
			// On a strike the travel limit gains half a straight or diagonal square step, so the
			// target moves toward the obstacle before being snapped back to mAfterPosSquare.
			if(data.mIsStrike)
			{
				if(data.mMoveDir.x == 0 || data.mMoveDir.y == 0)
				{
					distMax += DungeonSquareManager.GetDistVerticalHorizontal() / 2;
				}
				else
				{
					distMax += DungeonSquareManager.GetDistDiagonal() / 2;
				}
			}

			data.mMoveDistMax = distMax;

			mBlowOffData.Add(data);
		}
	}

	Vector2Int GetMoveDir(Vector2Int userPos, Vector2Int targetPos)
	{
		Vector2Int dir = targetPos - userPos;

		dir.x = Common.ConvertPlusMinusZero(dir.x);
		dir.y = Common.ConvertPlusMinusZero(dir.y);

		return dir;
	}

	public override void Run(ref bool finifed)
	{
		int runCount = 0;

		if(!mIsInit)
		{
			FirstProcess();			
		}

		for(int i = 0; i < mBlowOffData.Count; i++)
		{
			// BlowOffData is a class, so updating data also updates the stored entry.
			BlowOffData data = mBlowOffData[i];

			// Dead targets and finished entries count as done; progress is measured by how far the
			// foot position actually moved.
			if(RunningActionInfo.mTargetCharacters[data.mTargetNo].mLifeFlg != Common.CharacterLifeFlg.Death && data.mMoveDist < data.mMoveDistMax)
			{
				Vector3 footPosBefore = RunningActionInfo.mTargetCharacters[data.mTargetNo].GetFootPos();

				RunningActionInfo.mTargetCharacters[data.mTargetNo].UpdateActionBlowOff(data.mMoveDistOneFrame);

				Vector3 footPosAfter = RunningActionInfo.mTargetCharacters[data.mTargetNo].GetFootPos();

				data.mMoveDist += Common.GetDistatnce(footPosBefore, footPosAfter);
				
				if(data.mMoveDist >= data.mMoveDistMax)
				{
					RunningActionInfo.mTargetCharacters[data.mTargetNo].SetAndUpdatePos(data.mAfterPosSquare);
					
					runCount++;

					if(data.mIsStrike)
					{
						int damage = RunningActionInfo.mTargetCharacters[data.mTargetNo].Damage(10);

						UIManager.CreateDamageText(RunningActionInfo.mTargetCharacters[data.mTargetNo].GetOriginalPos(), damage);

						// The blocker is looked up one square beyond the target's new square; a
						// wall there holds no character, so only the target is hurt.
						Character blocker = CharacterManager.GetCharacterUsingDisplayPos(RunningActionInfo.mTargetCharacters[data.mTargetNo].mPosSquareDisplay + data.mMoveDir);

						if(blocker != null)
						{
							int blockerDamage = blocker.Damage(10);

							UIManager.CreateDamageText(blocker.GetOriginalPos(), blockerDamage);
						}
					}
				}
			}
			else
			{
				runCount++;
			}
		}

		// If every target was NoMove, mBlowOffData is empty and the action ends on its first call.
		if(RunningActionInfo.mTargetCharacters.Count == 0 || runCount == mBlowOffData.Count)
		{
			EnemyManager.UpdateTarget();

			finifed = true;
		}
	}
}

class BlowOffData
{
	/// <summary>
	/// Index into RunningActionInfo.mTargetCharacters, so that list must keep its order for the
	/// whole action.
	/// </summary>
	public int mTargetNo;
	
	public Vector2Int mMoveDir;

	public Vector2Int mAfterPosSquare;

	public Vector3 mMoveDistOneFrame;

	public float mMoveDistMax;
	public float mMoveDist;

	public bool mIsStrike;
}
