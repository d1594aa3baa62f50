/*
 * A base skill asset for combat and world use. It checks whether a creature may use the skill and
 * whom it may target, reports its MP cost and description, and on Execute deducts the cost from
 * the user. Subclasses override these virtual methods. SpawnAction queues an action effect as a
 * battle event, or instantiates it directly when no manager is given. A null executor stands for
 * an item's use and pays no MP.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flags, so Combat | World = 3 marks a skill usable in both.
/// </summary>
[System.Flags]
public enum SkillType
{
    None = 0,
    Combat = 1,
    World = 2,
}

public enum SkillResponse
{
    None,
    Jump,
    Flash,
}

/// <summary>
/// Powers of two, so modes combine: Self | Friend = 5.
/// </summary>
[System.Flags]
public enum SkillTargetingMode
{
    Self = 1,
    Enemy = 2,
    Friend = 4,
    All = 8,
}

public class Skill : ScriptableObject
{
    public string Name;
    public string Description;
    public int Level;
    public SkillType Type;
    public SkillResponse Response;
    public bool IsStatus;
    public bool Silent;
    public int MpCost;
    public SkillTargetingMode Targeting = SkillTargetingMode.Enemy;

    // A null executor is the use of an item.
    public virtual bool CanExecute(Creature executor)
    {
        // A living executor needs MP at least equal to the cost: 3 MP passes a cost of 3 and fails
        // a cost of 4.
        return executor == null || (executor.Status == CreatureStatus.Alive && executor.Stats.MP >= GetMpCost(executor));
    }

    public virtual bool CanTarget(Creature target)
    {
        return target.Status == CreatureStatus.Alive;
    }

    public virtual int GetMpCost(Creature executor)
    {
        return MpCost;
    }

    public virtual SkillTargetingMode GetTargeting(Creature executor)
    {
        return Targeting;
    }

    public virtual string GetFullDescription(Creature executor)
    {
        // Without an executor, this shows the MpCost field rather than calling an override of
        // GetMpCost with null.
        int cost = executor == null ? MpCost : GetMpCost(executor);
        // A cost of zero or less leaves the description without a cost line.
        return cost > 0 ? Description + "\nMP cost: " + cost : Description;
    }

    public virtual void Execute(BattleManager manager, int skillLevel, Creature executor, List<Creature> targets)
    {
        if (executor != null)
        {
            executor.Stats.MP -= GetMpCost(executor);
        }
    }

    public void SpawnAction(BattleManager manager, Creature executor, Transform action, Creature target)
    {
        // Without a manager, the action is instantiated at once instead of being queued as a
        // battle event.
        if (manager != null)
        {
            manager.AddEvent(new BattleEventAction(executor, action));
        }
        else
        {
            Instantiate(action);
        }
    }
}
