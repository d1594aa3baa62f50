/*
 * Base data for every creature: current and base stats, attributes, skills and effects. Static
 * helpers derive stats from attributes and clamp them. The XML serializer writes only the plain
 * fields, and skills go through SavedSkills as text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

public enum CreatureStatus
{
    Alive,
    Dead,
}

public enum DamageTypes
{
    Neutral,
    Fire,
    Light,
}

/// <summary>
/// XmlInclude lets the serializer write and read a Character or Monster wherever a Creature is
/// declared.
/// </summary>
[XmlInclude(typeof(Character)), XmlInclude(typeof(Monster))]
public class Creature
{
    public string Name;
    public int Level = 1;
    public CreatureState Stats = new CreatureState();
    public CreatureState BaseStats = new CreatureState();
    public CreatureAttributes Attributes = new CreatureAttributes();
    public CreatureAttributes BaseAttributes = new CreatureAttributes();
    [XmlIgnore] public List<Skill> Skills = new List<Skill>();
    [XmlIgnore] public List<BattleEffect> Effects = new List<BattleEffect>();
    [XmlIgnore] public Party Party;
    [XmlIgnore] public GameObject Object;
    [XmlIgnore] public Skill AttackSkill;

    /// <summary>
    /// There is no separate status flag: a creature is dead exactly when its HP is 0 or less.
    /// </summary>
    public CreatureStatus Status { get { return Stats.HP > 0 ? CreatureStatus.Alive : CreatureStatus.Dead; } }

    public int TotalLevel { get { return Level; } }

    // Skills are saved as "Name#Level" and found again through the ClassManager.
    public string[] SavedSkills
    {
        get { return Skills.Select(s => s.Name + "#" + s.Level).ToArray(); }
        // The setter replaces the whole list, and an entry with no matching skill becomes a null
        // element.
        set { Skills = value.Select(ClassManager.Instance.FindSavedSkill).ToList(); }
    }

    public bool HasBuff(Skill skill)
    {
        return Effects.Exists(e => e.Skill == skill);
    }

    public int Damage(int amount, DamageTypes type)
    {
        int hp = Stats.HP;
        // Example: with HP 10 of 30, Damage(15) leaves HP 0 and returns 10, while Damage(-25)
        // leaves HP 30 and returns -20.
        Stats.HP = Mathf.Clamp(hp - amount, 0, Stats.MaxHP);
        return hp - Stats.HP;
    }

    public static CreatureState ApplyAttributesToStats(CreatureState state, CreatureAttributes attributes)
    {
        CreatureState result = state.Clone();
        // Constitution counts twice, once for MaxHP and once for Defense. With integer division,
        // Constitution 5 adds 10 MaxHP and 2 Defense.
        result.MaxHP += 2 * attributes.GetAttribute(Attribute.Constitution);
        result.MaxMP += 2 * attributes.GetAttribute(Attribute.Intelligence);
        result.Attack += attributes.GetAttribute(Attribute.Strength);
        result.Defense += attributes.GetAttribute(Attribute.Constitution) / 2;
        result.Dodge += attributes.GetAttribute(Attribute.Dexterity);
        return result;
    }

    public static CreatureState ClampStats(CreatureState state)
    {
        CreatureState result = state.Clone();
        result.MaxHP = Mathf.Max(0, result.MaxHP);
        result.MaxMP = Mathf.Max(0, result.MaxMP);
        // The maxima are clamped before HP and MP, so the current values are held within a maximum
        // that is not negative.
        result.HP = Mathf.Clamp(result.HP, 0, result.MaxHP);
        result.MP = Mathf.Clamp(result.MP, 0, result.MaxMP);
        result.Attack = Mathf.Max(0, result.Attack);
        result.Defense = Mathf.Max(0, result.Defense);
        result.Dodge = Mathf.Max(0, result.Dodge);
        return result;
    }

    public static CreatureAttributes ClampAttributes(CreatureAttributes attributes)
    {
        CreatureAttributes result = new CreatureAttributes();
        // The input must have at least as many values as there are Attribute names, and each value
        // is clamped to 0 to 99.
        for (int i = 0; i < result.Values.Length; i++)
        {
            result.Values[i] = Mathf.Clamp(attributes.Values[i], 0, 99);
        }
        return result;
    }
}
