/*
 * Shows a menu of skills for one character to learn on level-up. The list comes from SetSkills,
 * and the description of the selected skill appears in a text area under the menu.
 */
using LibCore;
using System.Collections.Generic;
using UnityEngine;

public class LevelUpSkillUI : BattleMenuUI<Skill>
{
    public SkillType SkillMode;
    public Rect SkillDescriptionRect;

    public Character Character;

    protected void Start( )
    {
        base.Start();
    }

    public void SetSkills(List<Skill> skills)
    {
        // Copies the list, so later changes to the caller's list do not affect the menu.
        m_items = new List<Skill>(skills);
    }

    protected override bool CanSelect(Skill skill)
    {
        // Character must be set before the menu is drawn, since selection is gated on whether it
        // can be taught this skill.
        return Character.CanTeachSkill(skill);
    }

    protected override void OnColumnSelected(HeaderColumn column)
    {
    }

    protected override string FormatColumn(HeaderColumn column, Skill skill)
    {
        // Only the "Skill" column gets text; any other column is blank.
        switch (column.Name) {
            case "Skill":
                return skill.Name;
        }

        return string.Empty;
    }

    protected override TextureAtlasEntry GetIcon(HeaderColumn column, Skill skill)
    {
        return null;
    }

    protected override void OnGUI( )
    {
        // A lower GUI.depth draws this menu above GUI elements that have a higher depth.
        GUI.depth = -5;
        base.OnGUI();
        // Shows nothing while no item is selected (SelectedItem == -1). Otherwise it shows that
        // item's Description.
        GUI.TextArea(SkillDescriptionRect, SelectedItem == -1 ? string.Empty : m_items[SelectedItem].Description);
    }
}
