/*
 * Data for one character class: its stat points, a stat bonus per level, single skills tied to a
 * level and skill sets tied to a level.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ClassSkill
{
    public int Level;
    public Skill Skill;
}

[Serializable]
public class ClassSkillSet
{
    public int Level;
    public List<Skill> Skills = new List<Skill>();
}

[Serializable]
public class CharacterClass
{
    public string Name;
    public string Description;
    public int StatPoints;
    public CreatureState LevelUpBonus = new CreatureState();
    public List<ClassSkill> ClassSkills = new List<ClassSkill>();
    public List<ClassSkillSet> ClassSkillSet = new List<ClassSkillSet>();
}
