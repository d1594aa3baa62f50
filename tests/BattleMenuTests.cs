/*
 * Tests the battle skill and item menus and the level-up dialog. Each test builds a prefab with
 * Host.Prefab, sets its rects and header columns, shows it through UIManager.ShowDialog and runs a
 * frame. It then reads Host.Drawn for rows and labels and acts through host clicks and key
 * presses. A chosen entry lands in m_used through OnUsed, so a null m_used means nothing has been
 * chosen yet.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleMenuTests : GameTest
{
    private object m_used;

    /// <summary>
    /// Width is in screen units; the icon flag is set only on the + and - columns of the attribute
    /// table.
    /// </summary>
    static HeaderColumn Column(string name, float width, bool icon = false) => new HeaderColumn { Name = name, Width = width, IsIconColumn = icon };

    /// <summary>
    /// Joins, in draw order, the text of every label whose top-left corner lies inside the area, so
    /// header names come before the row cells.
    /// </summary>
    static string Rows(Rect area) => string.Join(" ", Host.Drawn.Where(c => c.Kind == "Label" && area.Contains(c.Rect.position)).Select(c => c.Text));

    /// <summary>
    /// Executor and ListRect are set on the prefab before it is shown; OnUsed is set on the
    /// returned menu, since Instantiate's field copy skips delegate fields.
    /// </summary>
    T Show<T, TItem>(T prefab, Creature executor) where T : BattleMenuUI<TItem>
    {
        prefab.Executor = executor;
        prefab.ListRect = new Rect(100, 40, 140, 100);
        var menu = (T)UIManager.ShowDialog(prefab);
        menu.OnUsed = item => m_used = item;
        Host.Frame();
        return menu;
    }

    BattleSkillUI ShowSkills(Character mage)
    {
        var prefab = Host.Prefab("Skills").AddComponent<BattleSkillUI>();
        prefab.SkillMode = SkillType.Combat;
        prefab.Columns = new[] { Column("Index", 12), Column("Skill", 80), Column("Cost", 24) };
        prefab.SkillDescriptionRect = new Rect(100, 150, 140, 60);
        return Show<BattleSkillUI, Skill>(prefab, mage);
    }

    [Fact]
    public void SkillMenuListsUsableSkillsAndUsesThem()
    {
        StartGame();
        Character mage = BattleTests.Hero("Mage");
        Skill heal = BattleTests.Find("Heal");
        mage.Skills.AddRange(new[] { heal, new PassiveSkill { Name = "Stealth", Type = SkillType.Combat },
            new Skill { Name = "Stun", Type = SkillType.Combat, IsStatus = true }, new Skill { Name = "Map", Type = SkillType.World } });
        BattleSkillUI menu = ShowSkills(mage);
        // Stealth (passive), Stun (status) and Map (world skill) are left out; each row is hotkey,
        // name and MP cost.
        Assert.Equal("Index Skill Cost 1 Attack 0 2 Fireball 4 3 Heal 3", Rows(menu.ListRect));
        // One click only previews: the label shows 16/30 (20 MP minus Fireball's 4), while the
        // mage's MP stays 20.
        ClickOn("Label", "Fireball");
        Assert.NotNull(Control("Label", "MP 16/30"));
        Assert.Equal("Burns one enemy.\nMP cost: 4\n\n9 - 15 Damage", Host.Drawn.Find(c => c.Kind == "TextArea").Text);
        Assert.Equal(20, mage.Stats.MP);
        // With 3 MP, key 2 (Fireball, cost 4) is refused and key 3 (Heal, cost 3) is used.
        mage.Stats.MP = 3;
        Host.Key("2");
        Assert.Null(m_used);
        Host.Key("3");
        Assert.Same(heal, m_used);
    }

    [Theory]
    [InlineData("1", 0)]
    [InlineData("0", 9)]
    [InlineData("A", 10)]
    public void SkillMenuHotkeys(string key, int index)
    {
        StartGame();
        Character mage = BattleTests.Hero("Mage");
        // The 37 skills replace the mage's list; the rows show keys 1 to 9 for indexes 0 to 8, 0
        // for index 9, then letters from A at index 10.
        mage.Skills = Enumerable.Range(0, 37).Select(i => new Skill { Name = "S" + i, Type = SkillType.Combat }).ToList();
        ShowSkills(mage);
        Host.Key(key);
        Assert.Same(mage.Skills[index], m_used);
    }

    [Fact]
    public void ItemMenuListsUsableItemsOfTheFilterAndChoosesOne()
    {
        StartGame();
        var potion = new UsableItem { Name = "Potion", Skill = BattleTests.Find("Heal") };
        Game.Inventory.Add(new Item { Name = "Rock" });
        Game.Inventory.Add(new UsableItem { Name = "Map", Skill = new Skill { Type = SkillType.World } });
        Game.Inventory.Add(new UsableItem { Name = "Ankh", Skill = BattleTests.Find("Raise Dead") });
        Game.Inventory.Add(potion);
        var prefab = Host.Prefab("Items").AddComponent<BattleItemUI>();
        prefab.Columns = new[] { Column("Item", 80) };
        BattleItemUI menu = Show<BattleItemUI, Item>(prefab, null);
        // Rock is not usable and Map holds a world skill, so only Ankh and Potion are listed.
        Assert.Equal("Item Ankh Potion", Rows(menu.ListRect));
        // Two clicks on Ankh and one on Potion still leave m_used null; the single click only
        // marks Potion yellow, and the second click chooses it.
        ClickOn("Label", "Ankh");
        ClickOn("Label", "Ankh");
        ClickOn("Label", "Potion");
        Assert.Null(m_used);
        Assert.Equal(Color.yellow, Control("Label", "Potion").Color);
        ClickOn("Label", "Potion");
        Assert.Same(potion, m_used);
    }

    static void Spend(string attribute, string signs)
    {
        Rect row = Control("Label", attribute).Rect;
        foreach (char sign in signs)
        {
            // The columns are 60 + 24 wide before the 12-wide + and - columns, so x offsets 90 and
            // 102 hit the centres of the + and - cells.
            Host.Click(row.x + (sign == '+' ? 90 : 102), row.y + 4);
        }
    }

    [Fact]
    public void LevelUpSpendsPointsTeachesSkillAndChainsLevels()
    {
        StartGame();
        Character mage = BattleTests.Hero("Mage");
        mage.XP = 450;
        var skills = Host.Prefab("LevelUpSkills").AddComponent<LevelUpSkillUI>();
        skills.Columns = new[] { Column("Skill", 80) };
        skills.ListRect = new Rect(200, 40, 100, 60);
        var prefab = Host.Prefab("LevelUp").AddComponent<LevelUpDialogUI>();
        prefab.SkillSelectDialog = skills;
        prefab.OverviewArea = new Rect(10, 4, 180, 16);
        prefab.DialogArea = new Rect(10, 24, 120, 56);
        prefab.StatsArea = new Rect(10, 84, 120, 130);
        prefab.ButtonArea = new Rect(140, 84, 40, 40);
        prefab.AttributeColumns = new[] { Column("Attribute", 60), Column("Value", 24), Column("+", 12, true), Column("-", 12, true) };
        var dialog = (LevelUpDialogUI)UIManager.ShowDialog(prefab);
        dialog.Character = mage;
        int done = 0;
        dialog.OnDone = () => done++;
        Host.Frame();
        Assert.NotNull(Control("Label", "Mage is now a level 2 Mage"));
        Assert.NotNull(Control("Label", "+5"));
        // Ok stays disabled while points remain unspent.
        Assert.False(Control("Button", "Ok").Enabled);
        Spend("Intelligence", "-++-");
        Assert.NotNull(Control("Label", "Points: 2"));
        // Points stand at 2 here and reach 0 after three more +, so the extra + does not take
        // points below zero.
        Spend("Intelligence", "+++");
        Assert.NotNull(Control("Label", "Points: 0"));
        Assert.NotNull(Control("Label", "+11"));
        ClickOn("Button", "Ok");
        Host.Frame();
        Assert.Equal("Skill Heal", Rows(skills.ListRect));
        // As in the item menu, the first click selects Heal and the second teaches it.
        ClickOn("Label", "Heal");
        ClickOn("Label", "Heal");
        Assert.Equal(2, mage.Level);
        Assert.Equal(3, mage.BaseAttributes.GetAttribute(Attribute.Intelligence));
        Assert.Contains(BattleTests.Find("Heal"), mage.Skills);
        // XP 450 is enough for a further level, so the next frame shows the level-3 dialog without
        // reopening it.
        Host.Frame();
        Assert.NotNull(Control("Label", "Mage is now a level 3 Mage"));
        Spend("Strength", "+++");
        ClickOn("Button", "Ok");
        Host.Frame();
        Assert.Equal(3, mage.Level);
        // OnDone fires once, after the whole chain, and the dialog is gone.
        Assert.Equal(1, done);
        Assert.Null(Control("Button", "Ok"));
    }
}
