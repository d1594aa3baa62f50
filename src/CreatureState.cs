/// <summary>
/// A creature's seven integer stats. Clone gives an independent copy because every field is an int,
/// and addition sums every field, HP and MP included, into a new instance.
/// </summary>
public class CreatureState
{
    public int HP;
    public int MP;
    public int MaxHP;
    public int MaxMP;
    public int Attack;
    public int Defense;
    public int Dodge;

    public CreatureState Clone()
    {
        return (CreatureState)MemberwiseClone();
    }

    public static CreatureState operator +(CreatureState a, CreatureState b)
    {
        return new CreatureState
        {
            HP = a.HP + b.HP,
            MP = a.MP + b.MP,
            MaxHP = a.MaxHP + b.MaxHP,
            MaxMP = a.MaxMP + b.MaxMP,
            Attack = a.Attack + b.Attack,
            Defense = a.Defense + b.Defense,
            Dodge = a.Dodge + b.Dodge,
        };
    }
}
