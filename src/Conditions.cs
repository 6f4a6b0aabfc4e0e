/*
 * Keeps the conditions on one character and the sprite that shows them. Types below 100 are
 * treated as bad and types from 100 to 199 as good. Adding either kind inserts an effect process
 * into CharacterManager's running action, so an action must be set at that time. Adding a type
 * whose power or defense opposite is active only removes that opposite, and adding a type already
 * present only overwrites its turn count. Turn updates count entries down and remove those
 * reaching zero, logging texts from Common's tables, and the icon cycles when two or more entries
 * exist.
 */
using System.Collections.Generic;
using UnityEngine;

public class Conditions // 状態異常の管理
{
	public List<Condition> mConditions { get; private set; }

	private SpriteRenderer mConditionIcon;

	/// <summary>
	/// Index of the condition whose icon is shown while cycling; UpdateConditionIcon advances it.
	/// </summary>
	private int mIconIndex;

	public Conditions(SpriteRenderer icon)
	{
		mConditionIcon = icon;

		mIconIndex = 0;

		mConditions = new List<Condition>();
	}

	/// <summary>
	/// Appends copies of the saved entries to whatever is already in the list.
	/// </summary>
	public void InitSave(List<Condition> conditions)
	{
		for (int i = 0; i < conditions.Count; i++)
		{
			mConditions.Add(new Condition(conditions[i]));
		}
	}

	public void ClearCondition()
	{
		mConditions.Clear();

		UpdateConditionIcon();
	}

	/// <summary>
	/// EnemySleep is stored with -1 turns. UpdateTurnCount never counts that down or removes it, so
	/// it stays until RemoveSpCondition.
	/// </summary>
	public void AddSpCondition(Character character, Common.ConditionType conditionType)
	{
		// 敵睡眠状態初回だけ特別に処理する
		if (conditionType == Common.ConditionType.EnemySleep)
		{
			mConditions.Add(new Condition(conditionType, -1));

			UpdateConditionIcon();

			character.ChangeAnimation(Common.AnimationType.Sleep, true);
		}
	}

	/// <summary>
	/// Sets the Wait animation even when no EnemySleep entry was found.
	/// </summary>
	public void RemoveSpCondition(Character character, Common.ConditionType conditionType)
	{
		if (conditionType == Common.ConditionType.EnemySleep)
		{
			for (int i = 0; i < mConditions.Count; i++)
			{
				if (conditionType == mConditions[i].mConditionType)
				{
					// Removes every matching entry, stepping the index back after each one.
					mConditions.RemoveAt(i);
					i--;

					UpdateConditionIcon();
				}
			}

			character.ChangeAnimation(Common.AnimationType.Wait, false);
		}
	}

	/// <summary>
	/// AllBudStatus is rejected with an error, and a type matching the player's resist equipment is
	/// only logged. A bad type gets its effect inserted first; Sealed on the player then seals a
	/// random item and stores no entry. Sleep on an enemy also adds EnemySleep next to the Sleep
	/// entry added below.
	/// </summary>
	public void AddCondition(Character character, Common.ConditionType conditionType, string tag, int turnCount = -1)
	{
		string name = character.GetNameColorCode();

		if (conditionType == Common.ConditionType.AllBudStatus)
		{
			Debug.LogError("状態異常付与エラー : " + conditionType.ToString());

			return;
		}

		if (tag == "PlayerTag" && conditionType == PlayerEquipInfo.mResistCondition)
		{
			LogManager.AddNewText(name + "には効かなかった。");

			return;
		}

		// 悪い状態異常追加時の処理
		if ((int)conditionType < 100)
		{
			// アクション設定　エフェクトを含む行動するのでいい値を使うもの限定
			CharacterManager.InsertActionProcess(DataBaseManager.mActionDatabase.GetActionProcess(Common.ActionId.E_BadStatus));

			if (conditionType == Common.ConditionType.Sealed && tag == "PlayerTag")
			{
				ItemBox.RandomSealed();

				return;
			}

			switch (conditionType)
			{
				case Common.ConditionType.Sleep:

					if (tag == "PlayerTag")
					{
						CharacterManager.InsertActionProcess(DataBaseManager.mActionDatabase.GetActionProcess(Common.ActionId.M_Sleep));
					}
					else
					{
						AddSpCondition(character, Common.ConditionType.EnemySleep);
					}

					break;
			}
		}
		// 良い状態異常追加時の処理
		else if ((int)conditionType < 200)
		{
			CharacterManager.InsertActionProcess(DataBaseManager.mActionDatabase.GetActionProcess(Common.ActionId.E_GoodStatus));
		}

		// Example: with PowerUp active, adding PowerDown removes PowerUp and stores nothing.
		var conditionTypePair = IsActivePair(conditionType);

		// 既に正反対の状態異常で付与されている場合は、正反対の状態異常を回復させるだけでいい
		if (conditionTypePair < Common.ConditionType.ConditionTypeMax)
		{
			RecoverCondition(name, conditionTypePair);

			return;
		}

		// Log texts are looked up by type; an empty text means nothing is logged.
		string addConditionLog = Common.mAddConditionLog[conditionType];

		for (int i = 0; i < mConditions.Count; i++)
		{
			// すでに同じ状態異常が付与されていた場合はターン数を上書きして処理終了
			if (conditionType == mConditions[i].mConditionType)
			{
				// A repeated type keeps its single entry and takes the new count, which is -1 when
				// the caller gave none.
				mConditions[i].SetTurnCount(turnCount);

				if (0 < addConditionLog.Length)
				{
					LogManager.AddNewText(name + addConditionLog);
				}

				return;
			}
		}

		// 状態異常追加
		mConditions.Add(new Condition(conditionType, turnCount));

		UpdateConditionIcon();

		if (0 < addConditionLog.Length)
		{
			LogManager.AddNewText(name + addConditionLog);
		}
	}

	/// <summary>
	/// Removes only the first entry of the type, logging its recovery text if that text is not
	/// empty.
	/// </summary>
	public void RecoverCondition(string characterName, Common.ConditionType conditionType)
	{
		for (int i = 0; i < mConditions.Count; i++)
		{
			if (conditionType == mConditions[i].mConditionType)
			{
				string recoverConditionLog = Common.mRecoverConditionLog[conditionType];

				if (0 < recoverConditionLog.Length)
				{
					LogManager.AddNewText(characterName + recoverConditionLog);
				}

				mConditions.RemoveAt(i);

				UpdateConditionIcon();

				return;
			}
		}
	}

	// 悪い状態時の治療
	public void RecoverBadCondition(string characterName)
	{
		List<int> recoverIndexList = new List<int>();

		// Indexes are collected first and removed from the back, so removing one never shifts an
		// index still waiting. The message is logged even when nothing was removed.
		for (int i = 0; i < mConditions.Count; i++)
		{
			if ((int)mConditions[i].mConditionType < 100)
			{
				recoverIndexList.Add(i);
			}
		}

		if (recoverIndexList.Count > 0)
		{
			// 後ろから削除していく
			for (int i = recoverIndexList.Count - 1; i >= 0; i--)
			{
				mConditions.RemoveAt(recoverIndexList[i]);
			}
		}

		LogManager.AddNewText(characterName + "の悪い状態異常が治った。");
	}

	/// <summary>
	/// Counts every entry down, then removes those reaching 0. Example: Sleep at 1 becomes 0, its
	/// text is logged, the player's face returns to Wait if this is the player's list, and the
	/// entry is removed.
	/// </summary>
	public void UpdateTurnCount(string characterName)
	{
		for (int i = 0; i < mConditions.Count; i++)
		{
			mConditions[i].UpdateTurnCount();

			if (mConditions[i].mTurnCount == 0)
			{
				string recoverConditionLog = Common.mRecoverConditionLog[mConditions[i].mConditionType];

				if (0 < recoverConditionLog.Length)
				{
					LogManager.AddNewText(characterName + recoverConditionLog);
				}

				// 眠り状態が治った時は覚醒顔に変更する
				if (mConditions[i].mConditionType == Common.ConditionType.Sleep && this == CharacterManager.mPlayer.mConditions)
				{
					CharacterManager.mPlayer.ChangeAnimation(Common.AnimationType.Wait, false);
				}

				mConditions.RemoveAt(i);

				// 状態異常削除で繰上げしているため
				i--;
			}
		}

		UpdateConditionIcon();
	}

	/// <summary>
	/// Example: Sleep with 8 turns and a cut of 5 leaves 3 turns. A cut of 9 meets or exceeds 8, so
	/// sleep is removed and the player is set to Wait.
	/// </summary>
	public void UpdateDamageTurnCount(string characterName)
	{
		if (mConditions.Count > 0)
		{
			for (int i = 0; i < mConditions.Count; i++)
			{
				if (mConditions[i].mConditionType == Common.ConditionType.Sleep)
				{
					// Damage reduces sleep by 3 to 10 turns (the upper bound is exclusive); a
					// cut at or above the remaining count wakes the player.
					var decTurn = Common.GetRandomInt(3, 11);

					if (decTurn >= mConditions[i].mTurnCount)
					{
						RecoverCondition(characterName, Common.ConditionType.Sleep);

						CharacterManager.mPlayer.ChangeAnimation(Common.AnimationType.Wait, false);
					}
					else
					{
						mConditions[i].SetTurnCount(mConditions[i].mTurnCount - decTurn);
					}
				}
			}
		}
	}

	public bool IsActive(Common.ConditionType conditionType)
	{
		for (int i = 0; i < mConditions.Count; i++)
		{
			if (conditionType == mConditions[i].mConditionType)
			{
				return true;
			}
		}

		return false;
	}

	// 状態異常正反対が存在もしているかを返す
	// 存在していなければCommon.ConditionType.ConditionTypeMaxを返す
	public Common.ConditionType IsActivePair(Common.ConditionType conditionType)
	{
		if (conditionType == Common.ConditionType.PowerDown)
		{
			if (IsActive(Common.ConditionType.PowerUp))
			{
				return Common.ConditionType.PowerUp;
			}
		}
		else if (conditionType == Common.ConditionType.PowerUp)
		{
			if (IsActive(Common.ConditionType.PowerDown))
			{
				return Common.ConditionType.PowerDown;
			}
		}
		else if (conditionType == Common.ConditionType.DefenseDown)
		{
			if (IsActive(Common.ConditionType.DefenseUp))
			{
				return Common.ConditionType.DefenseUp;
			}
		}
		else if (conditionType == Common.ConditionType.DefenseUp)
		{
			if (IsActive(Common.ConditionType.DefenseDown))
			{
				return Common.ConditionType.DefenseDown;
			}
		}

		return Common.ConditionType.ConditionTypeMax;
	}

	/// <summary>
	/// With two or more entries, the shown icon changes only when the ChangeConditionIcon timer
	/// event fires, and a null icon leaves the previous sprite. With one entry, its icon is set
	/// directly; with none, the sprite is cleared.
	/// </summary>
	public void UpdateConditionIcon()
	{
		if (mConditions.Count > 0) // 複数ある場合交互に表示する
		{
			if (mConditions.Count >= 2)
			{
				if (TimerEventData.GetEvent(Common.TimerEventId.ChangeConditionIcon))
				{
					// The next index is passed through Common.IntLoop with 0 and the entry count
					// as bounds.
					mIconIndex = Common.IntLoop(mIconIndex + 1, 0, mConditions.Count);

					var icon = DataBaseManager.mIconDatabase.GetConditionIcon(mConditions[mIconIndex].mConditionType);

					if (icon != null)
					{
						mConditionIcon.sprite = icon;
					}
				}
			}
			else// 1個しかない場合はそれを表示させる
			{
				mConditionIcon.sprite = DataBaseManager.mIconDatabase.GetConditionIcon(mConditions[0].mConditionType);
			}
		}
		else if (mConditionIcon.sprite != null)
		{
			mConditionIcon.sprite = null;
		}
	}

	// 方向転換によるアイコン表示
	public void UpdateConditionIconDir(float characterDirX)
	{
		Vector3 scale = mConditionIcon.transform.localScale;

		// Keeps the scale magnitude and takes the sign from Common.ConvertPlusMinusZero of the
		// direction's x, so the icon flips with the character.
		scale.x = Common.AbsFloat(scale.x) * Common.ConvertPlusMinusZero(characterDirX);

		mConditionIcon.transform.localScale = scale;
	}
}
