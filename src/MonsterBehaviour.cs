/*
 * Describes one weighted option in a monster's battle behavior: a skill, or the creature's attack
 * skill when none is set, usable only when all its conditions hold. ConditionsSatisfied checks the
 * conditions and, for a buff skill, calls SelectTarget to confirm at least one target is left.
 * SelectTarget turns the skill's targeting mode into a concrete list of living creatures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class MonsterBehaviour : ScriptableObject
{
    public float Weight = 1;
    public List<BehaviourCondition> Conditions;
    public Skill Skill;

    public bool ConditionsSatisfied(Creature self, List<Creature> allies, List<Creature> enemies)
    {
        // Conditions take creature lists, so the acting creature is wrapped in a one-element list.
        var selfList = new List<Creature>();
        selfList.Add(self);
        var result = true;
        foreach (var c in Conditions)
        {
            // Every condition is evaluated and logged even after one fails, since the result is
            // combined afterward rather than stopping early.
            var satisfied = c.Satisfied(selfList, allies, enemies);
            Debug.Log("Condition " + c.ToString() + " " + (satisfied ? "Satisfied" : "Not Satisfied"));
            result = result && satisfied;
        }
        if (this.Skill != null && this.Skill is BuffSkill)
        {
            var target = SelectTarget(self, allies, enemies);
            // An empty target list means every candidate is dead or already has this buff, so the
            // behavior is rejected.
            if (target.Count == 0)
            {
                Debug.Log("Condition Invalid : Double Buff");
                result = false;
            }
        }
        return result;
    }
    public List<Creature> SelectTarget(Creature self, List<Creature> allies, List<Creature> enemies)
    {
        SkillTargetingMode mode;
        if (Skill != null)
        {
            mode = Skill.GetTargeting(self);
        }
        else
        {
            mode = self.AttackSkill.GetTargeting(self);
        }

        var targets = new List<Creature>();
        // Self, All and Enemy are compared as exact values before the Friend flag is tested, so a
        // Friend mode that also carries the All bit reaches the Friend branch and targets every
        // ally.
        if (mode == SkillTargetingMode.Self)
        {
            targets.Add(self);
        }
        else if (mode == SkillTargetingMode.All)
        {
            targets.AddRange(allies);
            targets.AddRange(enemies);
        }
        else if (mode == SkillTargetingMode.Enemy)
        {
            var target = BattleManager.SelectDefaultTarget(self, enemies);
            targets.Add(target);
        }
        else if ((mode & SkillTargetingMode.Friend) == SkillTargetingMode.Friend)
        {
            if ((mode & SkillTargetingMode.All) == SkillTargetingMode.All)
            {
                targets.AddRange(allies);
            }
            else
            {
                targets.Add(RandomEx.FromArray(allies));
            }
        }
        else
        {
            if ((mode & SkillTargetingMode.All) == SkillTargetingMode.All)
            {
                targets.AddRange(enemies);
            }
            else
            {
                targets.Add(RandomEx.FromArray(enemies));
            }
        }

        // Filtering happens after selection, so a randomly picked dead creature leaves the list
        // empty rather than being replaced.
        targets.RemoveAll(t => t.Status != CreatureStatus.Alive);
        if (Skill is BuffSkill)
            targets.RemoveAll(t => t.HasBuff(Skill));

        return targets;
    }
}
