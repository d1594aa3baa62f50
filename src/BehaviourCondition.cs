using System;
using System.Collections.Generic;

public enum ConditionGroup
{
    Self,
    Allies,
    Enemies,
}

[Serializable]
public class BehaviourCondition
{
    public ConditionGroup Group;
    public float HpShare = 1;

    // Satisfied when a living creature of the group is at or under HpShare of its MaxHP.
    public bool Satisfied(List<Creature> self, List<Creature> allies, List<Creature> enemies)
    {
        List<Creature> group = Group == ConditionGroup.Self ? self : Group == ConditionGroup.Allies ? allies : enemies;
        return group.Exists(c => c.Status == CreatureStatus.Alive && c.Stats.HP <= HpShare * c.Stats.MaxHP);
    }
}
