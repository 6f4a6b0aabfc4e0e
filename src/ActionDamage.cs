/*
 * Deals computed damage to every target when the hit flag is set; otherwise it logs a miss and
 * plays the avoid sound. CalculateDamage works in stages: physical base with defence reduction and
 * condition modifiers, then flat, percent-of-max-HP and level bonuses, a percentage multiplier and
 * finally resistance, clamping between stages.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "ActionDamage")]
public class ActionDamage : Action
{
	[SerializeField] Common.DamageType mDamageType;

	[Header("加算ダメージ")]
	[SerializeField] int mAddDamage;
	
	[Header("割合ダメージ")]
	[SerializeField] int mRatio;
	
	[Header("倍率 (％)")]
	[SerializeField] int mMultiplierDamage;
	[SerializeField] int mMultiplierLv;
	
	public override ActionProcess GetActionProcess()
	{
		return new ActionProcessDamage(mDamageType, mAddDamage, mRatio, mMultiplierDamage, mMultiplierLv);
	}
}

public class ActionProcessDamage : ActionProcess
{
	Common.DamageType mDamageType;
	
	int mAddDamage;

	int mRatio;

	int mMultiplierDamage;
	int mMultiplierLv;

	public ActionProcessDamage(Common.DamageType damageType, int addDamage, int ratio, int multiDamage, int multiLv)
	{
		mDamageType = damageType;
		mAddDamage = addDamage;
		mRatio = ratio;
		mMultiplierDamage = multiDamage;
		mMultiplierLv = multiLv;
	}

	int CalculateDamage(Character target)
	{
		int damage = 0;

		RunningActionInfo.SetDamageTypeUI(Common.DamageTypeUI.None);

		if(mDamageType == Common.DamageType.PhysicalAttack)
		{
			// Example: attack 20 gives 14; defence 10 gives a rate of 30/110, about 0.27, so
			// ceil(3.8) = 4 is removed, leaving 10.
			damage = Mathf.CeilToInt(RunningActionInfo.mUser.mAttack * 0.7f);

			damage = damage - Mathf.CeilToInt(damage * GetReductionRate(target));
				
			damage = Common.IntRange(damage, 1, 999);

			if(RunningActionInfo.mUser.tag == "PlayerTag")
			{
				damage = Mathf.CeilToInt(damage * PlayerEquipInfo.GetDamageMultiplier(target.mRace));
			}

			damage = DiameterDamage(damage, target);

			// Doubling comes before the flat, ratio and level bonuses, so those are not doubled.
			if(RunningActionInfo.mIsCritical)
			{
				damage *= 2;
			}
		}

		damage += mAddDamage;
				
		damage += Mathf.CeilToInt(target.GetHpMax() * (mRatio / 100.0f));
		
		if(mMultiplierLv > 0 && RunningActionInfo.mUser.tag == "PlayerTag")
		{
			damage += Mathf.CeilToInt(CharacterManager.mPlayer.mLv * (mMultiplierLv / 100.0f));
		}

		if(mMultiplierDamage > 0)
		{
			// The multiplier scales everything summed so far; for example, 10 with
			// mMultiplierDamage 50 becomes 15.
			damage += Mathf.CeilToInt(damage * (mMultiplierDamage / 100.0f));
		}

		damage = Common.IntRange(damage, 1, 999);

		int defenseResistrance = target.mResistance.GetResistanceValue(mDamageType);

		damage = damage - Mathf.CeilToInt(damage * (defenseResistrance / 100.0f));

		damage = Common.IntRange(damage, 0, 999);

		// Hp1 ignores everything above and leaves the target at exactly 1 HP, but a negative
		// target defence then forces the result to 1.
		if(mDamageType == Common.DamageType.Hp1)
		{
			damage = target.GetHp() - 1;
		}

		if(target.mDefense < 0)
		{
			damage = 1;
		}
		
		return damage;
	}

	int DiameterDamage(int damage, Character target)
	{
		int value = 0;

		float rate = 0;

		if(RunningActionInfo.mUser.mConditions.IsActive(Common.ConditionType.PowerUp))
		{
			rate += 0.3f;

			value = 2;
		}
		else if(RunningActionInfo.mUser.mConditions.IsActive(Common.ConditionType.PowerDown))
		{
			rate -= 0.2f;
		}

		if(target.mConditions.IsActive(Common.ConditionType.DefenseUp))
		{
			rate -= 0.3f;
			value -= 2;
		}
		else if(target.mConditions.IsActive(Common.ConditionType.DefenseDown))
		{
			rate += 0.2f;
		}

		// Example: PowerUp on the user and DefenseUp on the target cancel both the rate (0.3 -
		// 0.3) and the flat value (2 - 2), so the damage is unchanged.
		return Common.IntRange(Mathf.CeilToInt(damage * (1 + rate)) + value, 1, 999);
	}

	float GetReductionRate(Character target)
	{
		float rate = 0;

		if(target.mDefense > 0)
		{
			rate = 10 * target.mDefense * 0.3f / (100 + target.mDefense);

			if(rate > 0.5f)
			{
				rate = 0.5f;
			}
		}

		return rate;
	}

	public override void Run(ref bool finifed)
	{
		RunningActionInfo.SetDamageType(mDamageType);

		if(RunningActionInfo.mTargetCharacters.Count > 0)
		{
			foreach(Character target in RunningActionInfo.mTargetCharacters)
			{
				if(RunningActionInfo.mIsHit)
				{
					int damage = target.Damage(CalculateDamage(target));
					
					UIManager.CreateDamageText(target.GetOriginalPos(), damage);
				}
				else
				{
					LogManager.AddNewText(target.GetNameColorCode() + "には当たらなかった。");
					
					SoundManager.PlaySE(Common.SE_Id.Avoid);
				}
			}
		}

		finifed = true;
	}
}
