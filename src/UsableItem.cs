using System.Xml.Serialization;

public class UsableItem : Item
{
    [XmlIgnore] public Skill Skill;

    // The skill is saved by name and found again through the ClassManager.
    public string SkillName
    {
        get { return Skill == null ? null : Skill.Name; }
        set { Skill = ClassManager.Instance.FindSkill(value, 0); }
    }
}
