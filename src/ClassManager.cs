/*
 * Holds every class and skill, and makes itself the shared Instance in Awake. Skills are looked up
 * by name and level together, and the first match is returned, or null.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClassManager : MonoBehaviour
{
    public static ClassManager Instance;

    public List<CharacterClass> Classes = new List<CharacterClass>();
    public CharacterClass BlankClass;
    public List<Skill> Skills = new List<Skill>();

    void Awake()
    {
        Instance = this;
    }

    public Skill FindSkill(string name, int level)
    {
        return Skills.Find(s => s.Name == name && s.Level == level);
    }

    // A skill saved as "Name#Level".
    public Skill FindSavedSkill(string saved)
    {
        // LastIndexOf lets a name contain '#'; "Fireball#1" becomes FindSkill("Fireball", 1). Text
        // with no '#' throws in Substring, and a level that is not a number throws in int.Parse.
        int i = saved.LastIndexOf('#');
        return FindSkill(saved.Substring(0, i), int.Parse(saved.Substring(i + 1)));
    }
}
