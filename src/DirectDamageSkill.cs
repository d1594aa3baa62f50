/*
 * Computes and applies a skill's direct damage or healing, where a negative BaseDamage means
 * healing. GetDamageRange builds a min–max range from base damage, skill level, the executor's
 * main attribute and an optional Spell Focus or Healing Prayer bonus. GetFullDescription shows
 * that range, and Execute rolls a value inside it for each living target. In battle, Execute
 * queues a damage event on the BattleManager; outside battle it applies the damage at once and
 * logs the result.
 */
using UnityEngine;
using System.Collections.Generic;

public class DirectDamageSkill : Skill
{
	public DamageTypes DamageType;
	public int BaseDamage;
	public float DamageVariance;
	public int DamagePerLevel;
	public Attribute MainAttribute = Attribute.Intelligence;
	public float MainAttributeMultiplier = 0.02f;

	public Transform Action;

	/// <summary>
	/// Adds the executor's "Magic Affinity" skill cost to the base cost, which can lower it. The
	/// result never drops below 1.
	/// </summary>
	public override int GetMpCost(Creature executor)
	{
		int realcost = base.GetMpCost(executor);
		var s = executor.Skills.Find(skill => skill.Name.Contains("Magic Affinity"));
		if (null != s)
		{
			realcost = Mathf.Max(1, realcost + s.GetMpCost(executor));
		}
		return realcost;
	}

	/// <summary>
	/// A negative BaseDamage uses Healing Prayer at 0.2 per (level + 1), so level 0 gives 1.2.
	/// Damage uses Spell Focus at 0.15 per (level + 1), so level 2 gives 1.45. With no executor or
	/// no matching skill, the multiplier is 1.
	/// </summary>
	float GetSkillMultiplier(Creature executor)
	{
		if (executor == null)
		{
			return 1f;
		}
		if (BaseDamage < 0) //healing
		{
			var prayer = executor.Skills.Find(s => s.Name.Contains("Healing Prayer"));
			if (null != prayer)
			{
				return 1f + (prayer.Level + 1) * 0.2f;
			}
		}
		else
		{
			var spellfocus = executor.Skills.Find(s => s.Name.Contains("Spell Focus"));
			if (null != spellfocus)
			{
				return 1f + (spellfocus.Level + 1) * 0.15f;
			}
		}
		return 1f;
	}

	/// <summary>
	/// Example: BaseDamage 10, DamagePerLevel 2 and level 3 give 16. An attribute of 50 at 0.02
	/// doubles that to 32. With variance 0.25 and no skill bonus, the range is floor(24) to
	/// ceil(40), so 24–40.
	/// </summary>
	Point GetDamageRange(Creature executor, int skillLevel)
	{
		float baseamt = BaseDamage + DamagePerLevel * skillLevel;
		if (executor != null)
		{
			var attrmultiplier = 1f + executor.Attributes.GetAttribute(MainAttribute) * MainAttributeMultiplier;
			baseamt = attrmultiplier * baseamt;
		}
		baseamt *= GetSkillMultiplier(executor);

		int lower = Mathf.FloorToInt(baseamt * (1f - DamageVariance));
		int upper = Mathf.CeilToInt(baseamt * (1f + DamageVariance));
		return new Point(lower, upper);
	}

	public override string GetFullDescription(Creature executor)
	{
		if (executor == null)
		{
			return base.GetFullDescription(executor);
		}

		// Uses the executor's total level rather than a skill level, so the shown range can differ
		// from what Execute rolls.
		var range = GetDamageRange(executor, executor.TotalLevel);

		int mindmg = range.X;
		int maxdmg = range.Y;

		var t = GetTargeting(executor);
		string tmode = string.Empty;
		if ((t & SkillTargetingMode.All) == SkillTargetingMode.All)
		{
			tmode = " to all";
		}

		string real = string.Empty;
		// A negative lower bound means healing, so the sign is flipped for display.
		if (mindmg < 0)
		{
			real = string.Format("Heals {0} - {1} HP", -mindmg, -maxdmg);
		}
		else
		{
			real = string.Format("{0} - {1} Damage", mindmg, maxdmg);
		}

		return base.GetFullDescription(executor) + "\n\n" + real + tmode;
	}


	public override void Execute(BattleManager manager, int skillLevel, Creature executor, List<Creature> targets)
	{
		base.Execute(manager, skillLevel, executor, targets);
		foreach (var target in targets)
		{
			if (target.Status != CreatureStatus.Alive)
			{
				continue;
			}
			// The range is recomputed for each target, and each target gets its own roll.
			var range = GetDamageRange(executor, skillLevel);
			int damage = MyRandom.Range(range.X, range.Y);

			Debug.Log(string.Format("{0} Dmg ({1}:{2}-{3})", Name, damage, range.X, range.Y));
			if (manager != null)
			{
				manager.AddEvent(new BattleEventDamage(executor, target, damage, DamageType));
			}
			else
			{
				var realdmg = target.Damage(damage, DamageType);
				if (!Silent)
				{
					// A negative applied amount is treated as healing.
					if (realdmg < 0)
					{
						if (target is Character)
						{
							TutorialManager.SetState("CharacterHealed", true);
						}
						if (executor == null || executor == target)
						{
							MessageLog.AddMessage(target.Name + " healed for " + (-realdmg) + " HP");
						}
						else
						{
							MessageLog.AddMessage(executor.Name + " heals " + target.Name + " for " + (-realdmg) + " HP");
						}
					}
					else if (damage > 0)
					{
						if (executor == null || executor == target)
						{
							MessageLog.AddMessage(target.Name + " takes " + realdmg + " damage");
						}
						else
						{
							MessageLog.AddMessage(executor.Name + " does " + realdmg + " damage to " + target.Name);
						}
						// Only damaging hits mark the target as attacked, and Hit records whether
						// any damage got through.
						target.Effects.Add(new BattleEffectAttacked { Attacker = executor, Hit = realdmg > 0 });
					}
				}
			}

			if (null != Action)
			{
				SpawnAction(manager, executor, Action, target);
			}
		}
	}
}
