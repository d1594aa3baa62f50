/*
 * Browses character classes, leaving out the blank default class, and shows either the selected
 * class's description or a table of its skills by level. ClassChanged rebuilds the table rows
 * whenever the class index changes, merging ClassSkills and ClassSkillSet entries that share a
 * level into one text cell. OnGUI first handles the Prev and Next buttons, then the mode tabs,
 * then draws the view for the current mode, with the table drawn through GameUIEx.DrawList.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ClassHelpTab : HelpTab
{
    public Rect ClassArea;
    public Rect ModeTabsRect;
    public Rect SkillListRect;
    public Rect ClassInfoRect;

    public ButtonInfo PrevClassButton;
    public ButtonInfo NextClassButton;

    public AnimatedTextureAtlas PortraitAtlas;

    enum ClassHelpMode
    {
        Info,
        Skills,
        /// <summary>
        /// Count is not a mode; it is the number of modes and bounds the loop that draws the tab
        /// buttons.
        /// </summary>
        Count,
    }

    private ClassHelpMode m_mode = ClassHelpMode.Info;

    private List<CharacterClass> m_classes;
    private int m_currentClass;

    public HeaderColumn[] SkillColumns;
    /// <summary>
    /// Scroll position of the skill table. DrawList updates it by ref, and ClassChanged resets it
    /// to 0.
    /// </summary>
    private int m_firstSkill;
    private List<ClassSkillEntry> m_skills;

    /// <summary>
    /// One table row: a level and the newline-joined skill names for that level, possibly with
    /// colour markup.
    /// </summary>
    class ClassSkillEntry
    {
        public int Level;
        public string Skills;
    }
 
    private CharacterClass CurrentClass
    {
        get
        {
            return m_classes[m_currentClass];
        }
    }

    void Start()
    {
        m_classes = new List<CharacterClass>(ClassManager.Instance.Classes);
        // remove the default class
        m_classes.Remove(ClassManager.Instance.BlankClass);

        ClassChanged();
    }

    private void ClassChanged()
    {
        m_skills = new List<ClassSkillEntry>();

        foreach (var cs in CurrentClass.ClassSkills)
        {
            // Level 0 entries are skipped, so they never show in the table.
            if (cs.Level == 0)
                continue;

            var entry = m_skills.Find(cse => cse.Level == cs.Level);
            if (entry == null)
            {
                entry = new ClassSkillEntry() { Level = cs.Level, Skills = cs.Skill.Name };
                m_skills.Add(entry);
            }
            else
            {
                entry.Skills += "\n" + cs.Skill.Name;
            }
            
        }

        foreach (var cse in m_skills)
        {
            // Wraps the rows built so far from ClassSkills in grey rich text. This must run before
            // the ClassSkillSet loop so names added later stay uncoloured, and a row made only
            // from skill sets is never wrapped.
            cse.Skills = "<color=#afafafff>" + cse.Skills + "</color>";
        }

        foreach (var cs in CurrentClass.ClassSkillSet)
        {
            if (cs.Level == 0)
                continue;

            var entry = m_skills.Find(cse => cse.Level == cs.Level);
            if (entry == null)
            {
                entry = new ClassSkillEntry() { Level = cs.Level, Skills = cs.Skills[0].Name };
                m_skills.Add(entry);
            }
            else
            {
                // Every name of a skill set goes into the row for its level. For a level 5 set
                // with A and B added to the row "<grey>X</grey>", the result is
                // "<grey>X</grey>\nA\nB".
                entry.Skills += "\n" + cs.Skills[0].Name;
            }
            for (int i = 1; i < cs.Skills.Count; i++)
            {
                entry.Skills += "\n" + cs.Skills[i].Name;
            }
        }

        // Sorting comes after both passes because rows are created in the order the source lists
        // give them.
        m_skills = m_skills.OrderBy(x => x.Level).ToList();
        m_firstSkill = 0;
    }

    protected override void OnGUI()
    {
        base.OnGUI();

        GUI.DrawTextureWithTexCoords(ClassArea, PortraitAtlas.Texture, PortraitGenerator.GetBackground(CurrentClass).UvRect);
        GameUI.Label(ClassArea.x + ClassArea.width * 0.5f, ClassArea.yMax + 2, CurrentClass.Name, TextAlignment.Center);

        if (GameUI.Button(ClassArea.x - GameUI.ButtonWidth - GameUI.ButtonSpacing, ClassArea.y + ClassArea.height * 0.5f - GameUI.ButtonHeight * 0.5f, PrevClassButton))
        {
            m_currentClass = (m_currentClass - 1 + m_classes.Count) % m_classes.Count;
            ClassChanged();
            return;
        }
        else if (GameUI.Button(ClassArea.xMax + GameUI.ButtonSpacing, ClassArea.y + ClassArea.height * 0.5f - GameUI.ButtonHeight * 0.5f, NextClassButton))
        {
            m_currentClass = (m_currentClass + 1) % m_classes.Count;
            ClassChanged();
            return;
        }

        float tabX = ModeTabsRect.x;
        // Tabs are 48 by 16 and run left to right from the ModeTabsRect corner with ButtonSpacing
        // gaps; the tab for the current mode gets false as its last argument.
        float tabWidth = 48;
        for (int i = 0; i < (int)ClassHelpMode.Count; i++)
        {
            ClassHelpMode mode = (ClassHelpMode)i;
            if (GameUI.TextButton(new Rect(tabX, ModeTabsRect.y, tabWidth, 16), mode.ToString(), mode != m_mode))
            {
                m_mode = mode;
                return;
            }

            tabX += GameUI.ButtonSpacing + tabWidth;
        }

        if (m_mode == ClassHelpMode.Skills)
        {
            // No icon callback, selectedItem -1 and no handlers are passed. With a predicate that
            // accepts every row, rows are drawn as active and highlight on hover, but a click
            // selects nothing.
            GameUIEx.DrawList(GameUIEx.ListOptions.Default, SkillListRect, SkillColumns, (column, cse) =>
                {
                    // Cell text is chosen by column Name; any column not named "Level" or "Skills"
                    // stays blank.
                    if (column.Name == "Level")
                        return cse.Level.ToString();
                    if (column.Name == "Skills")
                        return cse.Skills;
                    return string.Empty;
                }, null, m_skills, ref m_firstSkill, -1, null, null, cse => true, null);
        }
        else if (m_mode == ClassHelpMode.Info)
        {
            GUI.TextArea(ClassInfoRect, CurrentClass.Description);
        }

    }
}
