/*
 * A creature with a class and experience points. The class is saved by its name, a level-up adds
 * the class bonus and recomputes stats from attributes, and teaching keeps one skill per name.
 */
using System.Xml.Serialization;
using UnityEngine;

public class Character : Creature
{
    [XmlIgnore] public CharacterClass Class;
    public int XP;

    // The class is saved by name and found again through the ClassManager.
    public string ClassName
    {
        get { return Class == null ? null : Class.Name; }
        // A name that matches no class leaves Class null. ClassManager.Instance must exist before
        // saved data is read.
        set { Class = ClassManager.Instance.Classes.Find(c => c.Name == value); }
    }

    // Total XP needed to reach the next level.
    public int NextLevelXP { get { return 100 * Level * Level; } }

    public void LevelUp(CreatureAttributes mods)
    {
        Level++;
        // Class must be set at this point. Example: a Fighter with MaxHP 20 gets 28 in BaseStats.
        BaseStats = ClampStats(BaseStats + Class.LevelUpBonus);
        if (mods != null)
        {
            BaseAttributes = BaseAttributes + mods;
        }
        BaseAttributes = ClampAttributes(BaseAttributes);
        // Attributes is rebuilt from BaseAttributes, so any change made only to Attributes is
        // lost.
        Attributes = ClampAttributes(BaseAttributes);

        // Current HP and MP are kept, within the new maxima.
        CreatureState stats = ClampStats(ApplyAttributesToStats(BaseStats, BaseAttributes));
        // Example: Constitution 5 raises the derived MaxHP from 28 to 38, and an HP of 15 stays
        // 15.
        stats.HP = Mathf.Min(Stats.HP, stats.MaxHP);
        stats.MP = Mathf.Min(Stats.MP, stats.MaxMP);
        Stats = stats;
    }

    public bool CanTeachSkill(Skill skill)
    {
        // False for null, or when a skill of that name is already known at the same or a higher
        // level.
        return skill != null && !Skills.Exists(s => s.Name == skill.Name && s.Level >= skill.Level);
    }

    public Skill GetTaughtSkill(Skill skill)
    {
        Skill known = Skills.Find(s => s.Name == skill.Name);
        // An unknown skill is taught as given. A known one becomes the next level from
        // ClassManager, or null when no such level is listed.
        return known == null ? skill : ClassManager.Instance.FindSkill(skill.Name, known.Level + 1);
    }

    public void TeachSkill(Skill skill, bool announce)
    {
        // Replacing by name keeps at most one skill of each name in the list.
        int index = Skills.FindIndex(s => s.Name == skill.Name);
        if (index < 0)
        {
            Skills.Add(skill);
        }
        else
        {
            Skills[index] = skill;
        }
        if (announce)
        {
            MessageLog.AddMessage(Name + " learns " + skill.Name);
        }
    }
}
