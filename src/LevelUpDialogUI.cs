/*
 * Runs the level-up dialog, where the player spends the class's stat points on attribute modifiers
 * and sees a preview of how stats will change. Start wires a PlayerAttributeList to the increment,
 * decrement and icon callbacks, which move points between StatPoints and each attribute's Mod.
 * Every OnGUI pass draws the current base stats and recomputes the preview from those Mods. The OK
 * button applies the Mods through Character.LevelUp and may open a skill picker. DoneLevelUp then
 * fires OnDone, opens another level-up dialog if enough XP remains, and destroys this one.
 */
using LibCore;
using System.Collections.Generic;
using UnityEngine;

public class LevelUpDialogUI : UIDialog
{
    /// <summary>
    /// Dialog prefab that OnGUI shows for skill selection; OnGUI casts the result to
    /// LevelUpSkillUI.
    /// </summary>
    public UIDialog SkillSelectDialog;
    public Rect OverviewArea;
    public float StatsPadding = 4.0f;
    public Rect StatsArea;
    public float StatsRightColumn = 60.0f;
    public float StatsDiffOffset = 24.0f;
    public float StatsLineSize = 8.0f;
    public float StatsLineSpacing = 1.0f;
    public float StatsWidth = 120.0f;

    public Rect DialogArea;
    public Rect ButtonArea;

    public System.Func<Rect, bool> OnCustomOptions;
    public HeaderColumn[] AttributeColumns;

    /// <summary>
    /// Points not yet spent. IncrementAttribute and DecrementAttribute keep StatPoints plus the sum
    /// of all Mods equal to the class total set in Start.
    /// </summary>
    public int StatPoints;
    PlayerAttributeList m_attributes;

    public Character Character;

    public string[] Options { get; set; }
    public bool[] OptionsEnabled { get; set; }
    public IconTypes[] Icons { get; set; }
    private void Start( )
    {
        // Character must be assigned before Start runs, because the attribute list is built from
        // it and the point pool is read from its class.
        m_attributes = new PlayerAttributeList(Character, AttributeColumns) {
            OnDecrementAttribute = DecrementAttribute,
            OnIncrementAttribute = IncrementAttribute,
            IconFormatter = AttributeIcons
        };
        StatPoints = Character.Class.StatPoints;
    }

    bool ShowStatDiff(int slot, float y, string name, int newValue, int oldValue)
    {
        Rect border = GUI.skin.box.border.Remove(StatsArea);

        int diff = newValue - oldValue;
        if (diff != 0) {
            float l = StatsPadding + (border.width / 2.0f * (slot % 2));
            float r = (l + border.width / 2.0f) - StatsPadding;

            GUI.color = Color.white;
            GameUI.Label(l, y, name);
            PlayerInventoryHud.SetStatColor(oldValue, newValue);
            GameUI.Label(r, y, diff.ToString("+#;-#;0,3"), TextAlignment.Right);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Refunds one point, but only while the attribute still has a spent modifier, so a Mod never
    /// goes below zero.
    /// </summary>
    void DecrementAttribute(ModifiedAttribute attr)
    {
        if (attr.Mod > 0) {
            attr.Mod--;
            ++StatPoints;
        }
    }

    /// <summary>
    /// Spends one point on the attribute only if any remain, so StatPoints never goes negative.
    /// </summary>
    void IncrementAttribute(ModifiedAttribute attr)
    {
        if (StatPoints > 0) {
            attr.Mod++;
            --StatPoints;
        }
    }

    /// <summary>
    /// Chooses the icon for the list's "+" and "-" columns so they look disabled when the click
    /// would do nothing. "+" is disabled once StatPoints reaches 0, and "-" is disabled when that
    /// attribute's Mod is 0. Any other column gets no icon.
    /// </summary>
    TextureAtlasEntry AttributeIcons(HeaderColumn column, ModifiedAttribute attr)
    {
        if (column.Name == "+") {
            if (StatPoints > 0) {
                return GameUI.FindIcon(IconTypes.Plus);
            } else {
                return GameUI.FindIcon(IconTypes.PlusDisabled);
            }
        } else if (column.Name == "-") {
            if (attr.Mod > 0) {
                return GameUI.FindIcon(IconTypes.Minus);
            } else {
                return GameUI.FindIcon(IconTypes.MinusDisabled);
            }
        }

        return null;
    }

    private void DrawStatsDiff(Character player, Rect statsRect)
    {
        // The left column shows the character's current base stats. The right column, drawn after
        // the two states are computed, shows only the stats whose value would change.
        GUI.Box(statsRect, string.Empty);

        GameUI.BeginGroup(GUI.skin.box.border.Remove(statsRect));
        float fLine = StatsPadding;
        float xTab = StatsRightColumn;
        float xDiffOffset = StatsDiffOffset;
        float fHeight = 24.0f;
        float fStat = StatsLineSize;
        float fLine_inc = StatsLineSpacing;
        float fStatY = StatsPadding;

        GUI.color = Color.white;
        Rect controlRect = GameUI.Label(fLine, fStatY, "HP   ");
        Rect valueRect = GameUI.Label(fLine + xDiffOffset, fStatY, string.Format("{0,3}", player.BaseStats.MaxHP));
        ToolTipUI.SetToolTip(controlRect.Union(valueRect), PlayerInventoryHud.GetHpToolTip());
        fStatY += fStat + fLine_inc;

        GUI.color = Color.white;
        controlRect = GameUI.Label(fLine, fStatY, "MP   ");
        valueRect = GameUI.Label(fLine + xDiffOffset, fStatY, string.Format("{0,3}", player.BaseStats.MaxMP));
        ToolTipUI.SetToolTip(controlRect.Union(valueRect), PlayerInventoryHud.GetMpToolTip());
        fStatY += fStat + fLine_inc;

        GUI.color = Color.white;
        controlRect = GameUI.Label(fLine, fStatY, "ATK  ");
        valueRect = GameUI.Label(fLine + xDiffOffset, fStatY, string.Format("{0,3}", player.BaseStats.Attack));
        ToolTipUI.SetToolTip(controlRect.Union(valueRect), PlayerInventoryHud.GetAttackToolTip());
        fStatY += fStat + fLine_inc;

        GUI.color = Color.white;
        controlRect = GameUI.Label(fLine, fStatY, "DEF  ");
        valueRect = GameUI.Label(fLine + xDiffOffset, fStatY, string.Format("{0,3}", player.BaseStats.Defense));
        ToolTipUI.SetToolTip(controlRect.Union(valueRect), PlayerInventoryHud.GetDefenseToolTip());
        fStatY += fStat + fLine_inc;

        GUI.color = Color.white;
        // The EVD row uses explicit rects sized StatsWidth by fHeight rather than the
        // position-only label overload used for the rows above.
        controlRect = GameUI.Label(new Rect(fLine, fStatY, StatsWidth, fHeight), "EVD  ");
        valueRect = GameUI.Label(new Rect(fLine + xDiffOffset, fStatY, StatsWidth, fHeight), string.Format("{0,3}", player.BaseStats.Dodge));
        ToolTipUI.SetToolTip(controlRect.Union(valueRect), PlayerInventoryHud.GetDodgeToolTip());
        fStatY += fStat + fLine_inc;

        // Gathers the pending Mods from the attribute list into one attribute set, the same way
        // OnGUI builds the set it passes to LevelUp.
        CreatureAttributes mods = new CreatureAttributes();
        foreach (var attr in m_attributes.Attributes) {
            mods.SetAttribute(attr.Attribute, attr.Mod);
        }

        // The old state is the base stats with the current attributes applied and then clamped, so
        // both sides of the comparison include attribute effects.
        CreatureState oldState = player.BaseStats.Clone();
        oldState = Creature.ApplyAttributesToStats(oldState, player.BaseAttributes);
        oldState = Creature.ClampStats(oldState);

        // The new state adds the class level-up bonus and clamps. It then applies the attributes
        // with the pending Mods added, and clamps again after that, so each stage stays in range.
        CreatureState newState = player.BaseStats + player.Class.LevelUpBonus;
        newState = Creature.ClampStats(newState);

        CreatureAttributes newAttributes = player.BaseAttributes + mods;
        newAttributes = Creature.ClampAttributes(newAttributes);

        newState = Creature.ApplyAttributesToStats(newState, newAttributes);
        newState = Creature.ClampStats(newState);

        // Resets the row position so each difference lines up with the stat row drawn above, at
        // column xTab.
        fStatY = StatsPadding;
        int statDiff;

        // Only nonzero changes are drawn, tinted by SetStatColor from the old and new values. For
        // example, MaxHP going from 50 to 58 shows "+8", and a drop of 2 shows "-2". Empty rows
        // still advance fStatY, so the rows stay aligned.
        statDiff = newState.MaxHP - oldState.MaxHP;
        if (statDiff != 0) {
            GUI.color = Color.white;
            PlayerInventoryHud.SetStatColor(oldState.MaxHP, newState.MaxHP);
            GameUI.Label(new Rect(xTab, fStatY, StatsWidth, fHeight), (newState.MaxHP - oldState.MaxHP).ToString("+#;-#;0,3"));
        }
        fStatY += fStat + fLine_inc;

        statDiff = newState.MaxMP - oldState.MaxMP;
        if (statDiff != 0) {
            GUI.color = Color.white;
            PlayerInventoryHud.SetStatColor(oldState.MaxMP, newState.MaxMP);
            GameUI.Label(new Rect(xTab, fStatY, StatsWidth, fHeight), (newState.MaxMP - oldState.MaxMP).ToString("+#;-#;0,3"));
        }
        fStatY += fStat + fLine_inc;

        statDiff = newState.Attack - oldState.Attack;
        if (statDiff != 0) {
            GUI.color = Color.white;
            PlayerInventoryHud.SetStatColor(oldState.Attack, newState.Attack);
            GameUI.Label(new Rect(xTab, fStatY, StatsWidth, fHeight), (newState.Attack - oldState.Attack).ToString("+#;-#;0,3"));
        }
        fStatY += fStat + fLine_inc;

        statDiff = newState.Defense - oldState.Defense;
        if (statDiff != 0) {
            GUI.color = Color.white;
            PlayerInventoryHud.SetStatColor(oldState.Defense, newState.Defense);
            GameUI.Label(new Rect(xTab, fStatY, StatsWidth, fHeight), (newState.Defense - oldState.Defense).ToString("+#;-#;0,3"));
        }
        fStatY += fStat + fLine_inc;

        statDiff = newState.Dodge - oldState.Dodge;
        if (statDiff != 0) {
            GUI.color = Color.white;
            PlayerInventoryHud.SetStatColor(oldState.Dodge, newState.Dodge);
            GameUI.Label(new Rect(xTab, fStatY, StatsWidth, fHeight), (newState.Dodge - oldState.Dodge).ToString("+#;-#;0,3"));
        }
        fStatY += fStat + fLine_inc;

        GUI.color = Color.white;
        GameUI.EndGroup();
    }

    void OnGUI( )
    {
        GameUI.Setup();

        // Overview Area
        GUI.Box(OverviewArea, string.Empty);
        Rect overviewBorder = GUI.skin.box.border.Remove(OverviewArea);
        // The displayed level is Level + 1 because LevelUp has not been applied yet while the
        // dialog is open.
        GameUI.Label(overviewBorder.x + GameUI.ButtonSpacing, overviewBorder.y + 2, Character.Name + " is now a level " + (Character.Level + 1) + " " + Character.ClassName);

        // Stats Area
        DrawStatsDiff(Character, DialogArea);

        // The tooltip hook is set only around m_attributes.Show and cleared straight after, so the
        // list's row index is read as an Attribute value only for this list.
        GameUIEx.DrawListToolTip = (int iAttr) => {
            Attribute eAttr = (Attribute)iAttr;
            return PlayerInventoryHud.GetAttributeToolTip(eAttr);
        };
        m_attributes.Show(StatsArea);
        GameUIEx.DrawListToolTip = null;

        float x = StatsArea.x + StatsArea.width * 0.5f;
        Rect attrArea = GUI.skin.box.border.Remove(StatsArea);
        GameUI.Label(x, attrArea.yMax - 18, "Points: " + StatPoints, TextAlignment.Center);

        // Button Area
        GUI.Box(ButtonArea, string.Empty);

        Rect buttonRect = GUI.skin.box.border.Remove(ButtonArea);
        // Centers the OK button inside the button box. The StatPoints == 0 argument ties the
        // button to whether every point has been spent.
        if (GameUI.Button(buttonRect.x + ((buttonRect.width - GameUI.ButtonWidth) * 0.5f),
                         buttonRect.y + ((buttonRect.height - GameUI.ButtonHeight) * 0.5f),
                         GameUI.OkButton, StatPoints == 0)) {
            CreatureAttributes mods = new CreatureAttributes();
            foreach (var attr in m_attributes.Attributes) {
                mods.SetAttribute(attr.Attribute, attr.Mod);
            }

            // After this call, Character.Level is the new level, and the skill-set lookup below
            // matches on it.
            Character.LevelUp(mods);

            bool didSkillSelect = false;
            ClassSkillSet skillSet = Character.Class.ClassSkillSet.Find(s => s.Level == Character.Level);
            if (skillSet != null) {
                // Did we reach a skill level?
                List<Skill> skills = new List<Skill>(skillSet.Skills);
                // Filters twice: first the skills the character can be taught, then again after
                // GetTaughtSkill converts each one, because the converted skill may itself fail
                // CanTeachSkill.
                skills.RemoveAll(skill => !Character.CanTeachSkill(skill));
                skills = skills.ConvertAll<Skill>(Character.GetTaughtSkill);
                skills.RemoveAll(skill => !Character.CanTeachSkill(skill));

                if (skills.Count > 0) {
                    didSkillSelect = true;
                    // Character is set on the picker before SetSkills, because the picker's
                    // CanSelect reads it. When a skill is chosen, it is taught, the picker is
                    // destroyed, and DoneLevelUp finishes the chain.
                    LevelUpSkillUI skillSelect = UIManager.ShowDialog(SkillSelectDialog) as LevelUpSkillUI;
                    skillSelect.Character = Character;
                    skillSelect.SetSkills(skills);
                    skillSelect.OnUsed += (Skill skill) => {
                        Character.TeachSkill(skill, false);
                        Destroy(skillSelect.gameObject);
                        DoneLevelUp();
                    };
                }
            }

            // If no skill level was reached, or no teachable skill was left, the dialog finishes
            // at once.
            if (!didSkillSelect) {
                DoneLevelUp();
            }
        }
    }

    /// <summary>
    /// OnDone fires before any follow-up dialog is created.
    /// </summary>
    void DoneLevelUp( )
    {
        if (OnDone != null) {
            OnDone();
        }

        // If the XP still meets the next threshold, another dialog is shown from this same object
        // and given the character, so several levels are handled one dialog at a time. Its Start
        // then reloads StatPoints from the class.
        if (Character.XP >= Character.NextLevelXP) {
            LevelUpDialogUI newLevelUp = UIManager.ShowDialog(this) as LevelUpDialogUI;
            newLevelUp.Character = Character;
        }
        Destroy(gameObject);
    }
}
