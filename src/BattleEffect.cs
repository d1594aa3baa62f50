/// <summary>
/// Effect records naming their skill; the attacked kind adds the attacker and whether it hit.
/// </summary>
public class BattleEffect
{
    public Skill Skill;
}

public class BattleEffectAttacked : BattleEffect
{
    public Creature Attacker;
    public bool Hit;
}
