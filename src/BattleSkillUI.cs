/*
 * Builds a battle menu listing the acting creature's skills of one skill-type mode, with a hotkey,
 * name and MP cost per row. Start fills the shared item list, GetKey derives each row's hotkey
 * from its position in that list, and OnGUI both runs a skill when its hotkey is typed and
 * previews the selected skill. The preview draws the executor's battle profile with MP lowered by
 * the skill's cost, then puts the real MP back, alongside the skill's full description.
 */
using System;
using System.Linq;
using UnityEngine;

public class BattleSkillUI : BattleMenuUI<Skill>
{
    /// <summary>
    /// Flag mask matched against each skill's Type; a skill is listed if it shares any bit with
    /// this mask.
    /// </summary>
    public SkillType SkillMode;
    public Rect SkillDescriptionRect;

    protected void Start()
    {
        base.Start();
        // Passive and status skills are left out, so only skills the player can actively choose
        // fill the list that keys and selection index into.
        m_items = (from skill in Executor.Skills where (skill.Type & SkillMode) != 0 && !(skill is PassiveSkill) && !skill.IsStatus select skill).ToList();
    }

    protected override bool CanSelect(Skill skill)
    {
        return skill.CanExecute(Executor);
    }

    protected override void OnColumnSelected(HeaderColumn column)
    {
    }

    /// <summary>
    /// Maps list position to a hotkey: indices 0–8 give '1'–'9', 9 gives '0', 10–35 give 'A'–'Z'
    /// (index 12 gives 'C'), and anything later gets '\0', meaning no key.
    /// </summary>
    private char GetKey(Skill skill)
    {
        int index = m_items.IndexOf(skill);
        if (index < 9)
            return (char)('1' + index);
        if (index == 9)
            return '0';
        if (index > 9 && index < 36)
        {
            return (char)('A' + (index - 10));
        }
        return '\0';
    }

    protected override string FormatColumn(HeaderColumn column, Skill skill)
    {
        switch (column.Name)
        {
            case "Index":
                return GetKey(skill) != '\0' ? GetKey(skill).ToString() : string.Empty;
            case "Skill":
                return skill.Name;
            case "Cost":
                return skill.GetMpCost(Executor).ToString();
        }
        return string.Empty;
    }

    protected override TextureAtlasEntry GetIcon(HeaderColumn column, Skill skill)
    {
        return null;
    }

    protected override void OnGUI()
    {
        GUI.depth = -5;
        base.OnGUI();
        if (Event.current.isKey && Event.current.type == EventType.KeyDown && Event.current.character != '\0')
        {
            Debug.Log(String.Format("Key: {0} {1}: {2}", Event.current.character, Event.current.keyCode, Event.current.ToString()));
            foreach (var skill in m_items)
            {
                var key = GetKey(skill);
                if (key != '\0' && Event.current.character == key)
                {
                    // The event is consumed and set to Ignore on any key match, so other GUI code
                    // never sees the key even when the skill cannot execute.
                    Event.current.Use();
                    Event.current.type = EventType.Ignore;
                    if (skill.CanExecute(Executor))
                    {
                        ItemUsed(skill);
                    }
                }
            }
        }
        if (SelectedItem != -1)
        {
            // Party members are laid out two per row, so index 3 gives row 1, column 1, and the X
            // offset flips sign between the left and right columns.
            var i = Executor.Party.Members.IndexOf(Executor);
            var row = i / 2;
            var column = i % 2;
            var x = column * (320f - GameUI.BattleProfileWidth) + GameUI.BattleProfileOffsetX * (1 - column * 2);
            var y = GameUI.BattleProfileHeight * row + GameUI.BattleProfileOffsetY;
            var mp = Executor.Stats.MP;
            // MP is lowered only while the profile is drawn and then restored, so the profile
            // shows MP after casting without spending it.
            Executor.Stats.MP -= m_items[SelectedItem].GetMpCost(Executor);
            GameUI.DrawBattleProfile(Executor, x, y, true, true);
            Executor.Stats.MP = mp;
        }
        GUI.TextArea(SkillDescriptionRect, SelectedItem == -1 ? string.Empty : m_items[SelectedItem].GetFullDescription(Executor));
    }
}
