/*
 * A skill that runs the base Execute and then adds to each target an effect naming this skill.
 * Creature.HasBuff finds such an effect by reference, and each further cast adds another effect.
 */
using System.Collections.Generic;

public class BuffSkill : Skill
{
    public override void Execute(BattleManager manager, int skillLevel, Creature executor, List<Creature> targets)
    {
        base.Execute(manager, skillLevel, executor, targets);
        foreach (Creature target in targets)
        {
            target.Effects.Add(new BattleEffect { Skill = this });
        }
    }
}
