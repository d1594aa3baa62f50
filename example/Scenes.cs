/*
 * Builds the game's scenes in code. Start registers Build as the host's scene builder and asks for
 * MainMenu, and Build then picks a builder by level name. The first MainMenu build also creates
 * the FlowController object, which holds the cameras, UI components and class data and survives
 * later loads. It then fills ClassManager with skills and classes. BuildMainMenu lays out the menu
 * in the 320 by 240 units that GameUI scales to, BuildGame creates the tagged roots for the Game
 * level, and FrontSprites reads the built menu back as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The host's scenes and assets in their plainest form: what Unity keeps as scene and asset data.
public static class Scenes
{
    public const string Version = "1.0";

    /// <summary>
    /// Names come in pairs, a plain sprite and its _selected sprite. BuildMainMenu gives each pair
    /// the same row, so this order must match its ys array.
    /// </summary>
    private static readonly string[] s_menuSprites =
    {
        "mainmenu_new", "mainmenu_new_selected", "continue", "continue_selected",
        "loadgame", "loadgame_selected", "credits", "credits_selected",
    };

    public static void Start()
    {
        Host.BuildScene = Build;
        Application.LoadLevel("MainMenu");
        Host.Frame();
        Host.Frame();
    }

    public static void Build(string level)
    {
        switch (level)
        {
            case "MainMenu":
                // FlowController's Awake calls DontDestroyOnLoad, so its object survives loads. On
                // a return to MainMenu the object is found, and the kept objects are not built a
                // second time.
                if (GameObject.Find("FlowController") == null)
                {
                    BuildKeptObjects();
                }
                BuildMainMenu();
                break;
            case "Game":
                BuildGame();
                break;
            default:
                Debug.Log("Scene " + level + " is outside this project");
                break;
        }
    }

    /// <summary>
    /// Yields one text line per child of the MainMenu object whose local z is not negative, and
    /// nothing when there is no MainMenu object. Example: the first sprite BuildMainMenu makes
    /// gives Sprite "mainmenu_new" (110,100,100,16).
    /// </summary>
    public static IEnumerable<string> FrontSprites()
    {
        GameObject menu = GameObject.Find("MainMenu");
        if (menu == null)
        {
            yield break;
        }
        foreach (Transform sprite in menu.transform)
        {
            Vector3 p = sprite.localPosition;
            if (p.z >= 0)
            {
                yield return string.Format("Sprite \"{0}\" ({1},{2},{3},{4})", sprite.name, p.x, p.y, sprite.localScale.x, sprite.localScale.y);
            }
        }
    }

    private static void BuildKeptObjects()
    {
        var go = new GameObject("FlowController");
        var flow = go.AddComponent<FlowController>();
        go.AddComponent<GoogleAnalytics>().AppVersion = Version;
        go.AddComponent<GameUIEx>();
        go.AddComponent<TutorialManager>();
        go.AddComponent<ToolTipUI>();
        go.AddComponent<MessageLog>();
        // Unity runs ClassManager's Awake as the component is added, which sets
        // ClassManager.Instance, and BuildClasses then fills it. Both must happen before the
        // portrait atlas at the end of this method reads Instance.Classes.
        BuildClasses(go.AddComponent<ClassManager>());

        var ui = go.AddComponent<UIManager>();
        ui.DialogPrefab = Host.Prefab("Dialog").AddComponent<AdventureDialogUI>();
        // A second dialog object with fixed keyboard help. It is built only here and is held by
        // the game menu as KeyboardConfig.
        var keyboard = Host.Prefab("Keyboard").AddComponent<AdventureDialogUI>();
        keyboard.Title = "Keyboard";
        keyboard.Text = "Ok: Return\nCancel: Escape\nDebug: F12";
        keyboard.Buttons = new[] { GameUI.OkButton };
        ui.GameMenu = Host.Prefab("GameMenu").AddComponent<GameMenuUI>();
        ui.GameMenu.MenuRect = new Rect(40, 30, 240, 180);
        ui.GameMenu.KeyboardConfig = keyboard;

        flow.MainMenuCamera = ModeCamera("MainMenuCamera");
        flow.WorldCamera = ModeCamera("WorldCamera");
        flow.TownCamera = ModeCamera("TownCamera");
        flow.AdventureCamera = ModeCamera("AdventureCamera");
        // Atlas entries are named straight from the enum names, so GameUI.FindIcon, which looks an
        // icon up by its enum name, finds an entry for every icon. The portrait atlas has one
        // entry per class name, None included.
        flow.WorldTextures = Atlas(Enum.GetNames(typeof(TerrainType)));
        GameUI.Icons = Atlas(Enum.GetNames(typeof(IconTypes)));
        PortraitGenerator.PortraitAtlas = Atlas(ClassManager.Instance.Classes.Select(c => c.Name));
    }

    /// <summary>
    /// All four mode cameras carry the MainCamera tag and a CameraShake component, each on its own
    /// object.
    /// </summary>
    private static Camera ModeCamera(string name)
    {
        GameObject go = Host.Prefab(name);
        go.tag = "MainCamera";
        go.AddComponent<CameraShake>();
        return go.AddComponent<Camera>();
    }

    /// <summary>
    /// Every entry is a 16 by 16 rectangle whose UV covers the whole texture. GameUI.Button centres
    /// such an icon in its 24 by 24 button at offset (4,4).
    /// </summary>
    private static TextureAtlas Atlas(IEnumerable<string> names)
    {
        var atlas = new TextureAtlas { Texture = new Texture(), Entries = new List<TextureAtlasEntry>() };
        foreach (string name in names)
        {
            atlas.Entries.Add(new TextureAtlasEntry { Name = name, Rect = new Rect(0, 0, 16, 16), UvRect = new Rect(0, 0, 1, 1) });
        }
        return atlas;
    }

    /// <summary>
    /// The skill objects are shared: the same attack, fireball and heal instances sit in
    /// manager.Skills and in several classes, so a change to one shows everywhere it is used.
    /// </summary>
    private static void BuildClasses(ClassManager manager)
    {
        var attack = new Skill { Name = "Attack", Description = "A plain blow.", Type = SkillType.Combat, Targeting = SkillTargetingMode.Enemy };
        var fireball = new DirectDamageSkill { Name = "Fireball", Description = "Burns one enemy.", Type = SkillType.Combat, Targeting = SkillTargetingMode.Enemy, MpCost = 4, BaseDamage = 10, DamagePerLevel = 2, DamageVariance = 0.2f, DamageType = DamageTypes.Fire };
        // This second Fireball has Level 1. ClassManager.FindSkill matches on name and level
        // together, so FindSkill("Fireball", 1) returns this instance, not the first.
        var fireball2 = new DirectDamageSkill { Name = "Fireball", Level = 1, Description = "Burns one enemy.", Type = SkillType.Combat, Targeting = SkillTargetingMode.Enemy, MpCost = 6, BaseDamage = 16, DamagePerLevel = 3, DamageVariance = 0.2f, DamageType = DamageTypes.Fire };
        // Heal is a DirectDamageSkill whose damage values are negative. Creature.Damage, given a
        // negative amount, raises HP but never above MaxHP.
        var heal = new DirectDamageSkill { Name = "Heal", Description = "Heals one friend.", Type = SkillType.Combat | SkillType.World, Targeting = SkillTargetingMode.Friend, MpCost = 3, BaseDamage = -10, DamagePerLevel = -2, DamageVariance = 0.2f, DamageType = DamageTypes.Light };
        var raise = new RaiseDeadSkill { Name = "Raise Dead", Description = "Brings a fallen friend back.", Type = SkillType.Combat | SkillType.World, Targeting = SkillTargetingMode.Friend, MpCost = 10, PercentHealed = 25 };
        manager.Skills = new List<Skill> { attack, fireball, fireball2, heal, raise };

        manager.BlankClass = new CharacterClass { Name = "None", Description = string.Empty, LevelUpBonus = new CreatureState(), ClassSkills = new List<ClassSkill>(), ClassSkillSet = new List<ClassSkillSet>() };
        // BlankClass is also the first entry, so a saved ClassName of "None" finds it again.
        manager.Classes = new List<CharacterClass>
        {
            manager.BlankClass,
            new CharacterClass
            {
                Name = "Fighter", Description = "Strong and tough.", StatPoints = 3,
                LevelUpBonus = new CreatureState { MaxHP = 8, MaxMP = 1, Attack = 2, Defense = 2, Dodge = 1 },
                ClassSkills = new List<ClassSkill> { new ClassSkill { Level = 1, Skill = attack } },
                ClassSkillSet = new List<ClassSkillSet>(),
            },
            new CharacterClass
            {
                Name = "Mage", Description = "Wields fire.", StatPoints = 3,
                LevelUpBonus = new CreatureState { MaxHP = 4, MaxMP = 5, Attack = 1, Defense = 1, Dodge = 1 },
                ClassSkills = new List<ClassSkill> { new ClassSkill { Level = 1, Skill = attack }, new ClassSkill { Level = 1, Skill = fireball } },
                ClassSkillSet = new List<ClassSkillSet> { new ClassSkillSet { Level = 2, Skills = new List<Skill> { fireball, heal } } },
            },
            new CharacterClass
            {
                Name = "Cleric", Description = "Heals and raises the fallen.", StatPoints = 3,
                LevelUpBonus = new CreatureState { MaxHP = 6, MaxMP = 4, Attack = 1, Defense = 2, Dodge = 1 },
                ClassSkills = new List<ClassSkill> { new ClassSkill { Level = 1, Skill = attack }, new ClassSkill { Level = 1, Skill = heal } },
                ClassSkillSet = new List<ClassSkillSet> { new ClassSkillSet { Level = 2, Skills = new List<Skill> { raise, heal } } },
            },
        };
    }

    private static void BuildMainMenu()
    {
        var go = new GameObject("MainMenu");
        // One y per sprite, with each pair sharing a row. The rows 100, 120, 140 and 160 match the
        // four button rectangles below, whose x, width and height equal the sprite position and
        // scale.
        float[] ys = { 100, 100, 120, 120, 140, 140, 160, 160 };
        for (int i = 0; i < s_menuSprites.Length; i++)
        {
            var sprite = new GameObject(s_menuSprites[i]);
            sprite.transform.parent = go.transform;
            // Every sprite gets z 100, so FrontSprites lists all eight.
            sprite.transform.localPosition = new Vector3(110, ys[i], 100);
            sprite.transform.localScale = new Vector3(100, 16, 1);
        }

        var menu = go.AddComponent<MainMenu>();
        menu.NewGameRect = new Rect(110, 100, 100, 16);
        menu.ContinueGameRect = new Rect(110, 120, 100, 16);
        menu.LoadGameRect = new Rect(110, 140, 100, 16);
        menu.CreditsRect = new Rect(110, 160, 100, 16);
        menu.WorldSettingsBGRect = new Rect(40, 60, 240, 120);
        menu.WorldSettingsTextX = 50;
        menu.WorldSizeSliderRect = new Rect(50, 90, 220, 12);
        menu.SaveSlotLeftX = 40;
        menu.SaveSlotRightX = 165;
        menu.SaveSlotY = 40;
        menu.SaveSlotWidth = 115;
        menu.SaveSlotHeight = 36;
        menu.SaveSlotSpacing = 8;

        // The update check runs only where a setting gives the address of the version file.
        string updateUrl = Environment.GetEnvironmentVariable("UPDATE_URL");
        if (!string.IsNullOrEmpty(updateUrl))
        {
            var updater = new GameObject("GameUpdater").AddComponent<GameUpdater>();
            updater.VersionURL = updateUrl;
            updater.VersionUpdateDialog = UIManager.Instance.DialogPrefab;
        }
    }

    private static void BuildGame()
    {
        // Each root is tagged with the mode it belongs to. The dungeon's Style is a bare
        // ScriptableObject that has only the name Crypt.
        Root("Dungeon", "Adventure").AddComponent<Dungeon>().Style = new ScriptableObject { name = "Crypt" };
        GameObject adventure = Root("AdventureManager", "Adventure");
        adventure.AddComponent<TurnManager>();
        adventure.AddComponent<BattleManager>();
        adventure.AddComponent<MissionManager>();
        Root("WorldUI", "World").AddComponent<WorldUI>();
        Root("TownUI", "Town").AddComponent<TownUI>();
        new GameObject("World Renderer").AddComponent<HexTileRenderer>();
        new GameObject("DebugUI").AddComponent<DebugUI>();
    }

    private static GameObject Root(string name, string tag)
    {
        var go = new GameObject(name);
        go.tag = tag;
        return go;
    }
}
