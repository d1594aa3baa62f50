using System.Xml.Serialization;

public class UsableItem : Item
{
    [XmlIgnore] public Skill Skill;

    // The skill is saved as "Name#Level" and found again through the ClassManager.
    public string SkillName
    {
        get { return Skill == null ? null : Skill.Name + "#" + Skill.Level; }
        set { Skill = ClassManager.Instance.FindSavedSkill(value); }
    }
}
