/*
 * A settings menu dialog with sliders for master, music and effect volume and for movement speed,
 * a tutorial toggle, a row of action buttons and an OK button in the corner. Start builds the
 * buttons and decides whether save and load are allowed. OnGUI writes each slider's value back to
 * its setting and to PlayerPrefs on every GUI pass. ButtonInfo describes one button and resolves
 * its icon from its own atlas or from the shared icons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameMenuUI : UIDialog
{
    public UIDialog KeyboardConfig;
    public Rect MenuRect;
    public bool SaveLoadEnabled;
    public Action OnLoad;
    public Action OnSave;
    /// <summary>
    /// The last entry must be OK: the row loop draws every button but the last, and the last is
    /// drawn on its own in the corner.
    /// </summary>
    private ButtonInfo[] Buttons;
    
    void Start()
    {
        Buttons = new[]
        {
            GameUI.CreateButtonInfo("Keyboard", "Keyboard", IconTypes.Keyboard, KeyCommand.None),
            GameUI.CreateButtonInfo("Load",     "Load Game", IconTypes.Load, KeyCommand.None),
            GameUI.CreateButtonInfo("Save",     "Save Game", IconTypes.Save, KeyCommand.None),
            GameUI.CreateButtonInfo("Bug",      "Send Bug Report", IconTypes.Bug, KeyCommand.None),
            GameUI.CreateButtonInfo("Quit",     "Exit the Game", IconTypes.Quit, KeyCommand.None),
            GameUI.CreateButtonInfo("Ok",       string.Empty, IconTypes.Ok, KeyCommand.Ok),
        };

        // Make sure we don't allow a user to save during the mini clear mission
        var adventureManager = GameObject.Find("AdventureManager");
        // With no AdventureManager, save and load are off; otherwise they are off only during the
        // ClearMini mission. Either way, this overwrites any value set in the inspector.
        if (null != adventureManager)
        {
            var missionManager = adventureManager.GetComponent<MissionManager>();
            SaveLoadEnabled = missionManager.CurrentMission != MissionType.ClearMini;
        }
        else
        {
            SaveLoadEnabled = false;
        }
        
    }

    void OnGUI()
    {
        GameUI.Setup();

        GUI.Box(MenuRect, string.Empty);
        // Strips the box border so the content fits inside it; after BeginGroup, coordinates are
        // relative to this inner rect.
        var rect = GUI.skin.box.border.Remove(MenuRect);
        GameUI.BeginGroup(rect);

        GameUI.Label(rect.width * 0.5f, GameUI.ButtonSpacing, "Settings", TextAlignment.Center);
        float y = 22;
        float inc = 18;

        // Volume
        GameUI.Label(8, y, "Volume");
        // The value is written back and saved to PlayerPrefs on every pass, even when the slider
        // did not move.
        AudioListener.volume = GUI.HorizontalSlider(new Rect(64, y + 2, rect.width - 80, 16), AudioListener.volume, 0f, 1.0f);
        PlayerPrefs.SetFloat("Volume", AudioListener.volume);
        y += inc;

        // Music volume
        GameUI.Label(8, y, "Music");
        FlowController.MusicVolume = GUI.HorizontalSlider(new Rect(64, y + 2, rect.width - 80, 16), FlowController.MusicVolume, 0f, 1.0f);
        PlayerPrefs.SetFloat("MusicVolume", FlowController.MusicVolume);
        y += inc;
        
        // Effect volume
        GameUI.Label(8, y, "Effects");
        FlowController.SoundVolume = GUI.HorizontalSlider(new Rect(64, y + 2, rect.width - 80, 16), FlowController.SoundVolume, 0f, 1.0f);
        PlayerPrefs.SetFloat("SoundVolume", FlowController.SoundVolume);
        y += inc;

        // Movement speed
        GameUI.Label(8, y, "Speed");
        // Speed ranges from 0.5 to 4, unlike the 0 to 1 volume sliders.
        FlowController.MovementSpeed = GUI.HorizontalSlider(new Rect(64, y + 2, rect.width - 80, 16), FlowController.MovementSpeed, 0.5f, 4f);
        PlayerPrefs.SetFloat("MovementSpeed", FlowController.MovementSpeed);

        // Toggle tutorial
        bool disabled = TutorialManager.Instance.CheckState("TutorialDisabled");
        // Uses a fixed y of 110, below the slider rows at 22, 40, 58 and 76.
        disabled = GUI.Toggle(new Rect(8, 110, rect.width - 80, 16), disabled, "     Disable Tutorial");
        TutorialManager.SetState("TutorialDisabled", disabled);
        TutorialManager.Instance.enabled = !disabled;

        float btnY = rect.height - GameUI.ButtonSpacing - GameUI.ButtonHeight;
        // Centres the row of Buttons.Length - 1 buttons. With five buttons, a 400-wide rect, width
        // 64 and spacing 8, that is (400 - 360) / 2 = 20.
        float btnX = (rect.width - (GameUI.ButtonWidth + GameUI.ButtonSpacing) * (Buttons.Length - 1))/2f;
        

        for(int i = 0; i < Buttons.Length - 1; ++i)
        {
            var ops = GameUI.ButtonOptions.Normal;
            // Save and Load are drawn disabled while SaveLoadEnabled is false.
            if ("Save" == Buttons[i].Name || "Load" == Buttons[i].Name)
            {
                ops = SaveLoadEnabled ? ops : GameUI.ButtonOptions.Disabled;
            }
            if (GameUI.Button(btnX, btnY, Buttons[i], ops))
            {   
                switch(Buttons[i].Name)
                {
                case "Keyboard":
                    UIManager.ShowDialog(KeyboardConfig);
                    // Returns early so nothing more is drawn this pass after the keyboard dialog
                    // opens; the group is closed first.
                    GameUI.EndGroup();
                    return;

                case "Save":
                if (null != OnSave) OnSave();
                if (null != OnDone)
                {
                    OnDone();
                    Destroy(gameObject);
                }
                // The save runs after the OnSave and OnDone callbacks. Unity's Destroy is
                // deferred, so this code still runs on this pass.
                SaveLoadXml.SaveGame(FlowController.Instance.SaveSlot);
                break;
                
                case "Load":
                if (null != OnLoad) OnLoad();
                if (null != OnDone)
                {
                    OnDone();
                    Destroy(gameObject);
                }
                SaveLoadXml.LoadGame(FlowController.Instance.SaveSlot);
                break;

                case "Quit":
                Application.Quit();                
                Application.Quit();
                break;
                
                case "Bug":
                PrepareBugReport();
                break;
                }
            }
            btnX += GameUI.ButtonWidth + GameUI.ButtonSpacing;
        }

        // The OK button sits in the bottom-right corner of the group and only closes the menu when
        // OnDone is set.
        var button = Buttons[Buttons.Length - 1];
        if (GameUI.Button(rect.width - GameUI.ButtonWidth - GameUI.ButtonSpacing, rect.height - GameUI.ButtonHeight - GameUI.ButtonSpacing, button, GameUI.ButtonOptions.Normal))
        {
            if (OnDone != null)
            {
                OnDone();
                Destroy(gameObject);
            }
        }

        GameUI.EndGroup();
    }

    /// <summary>
    /// Builds a bug-report query from the app version and the world's generation id and size. In
    /// adventure mode it also adds the dungeon style name and seed, then opens the address in the
    /// browser.
    /// </summary>
    private void PrepareBugReport()
    {
       string url = "http://belberio.com/bugs.php?";

        url += "version=" + GoogleAnalytics.Instance.AppVersion;
        url += "&world=" + Game.World.GenerationSettings.Id;
        url += "&worldSize=" + Game.World.GenerationSettings.WorldSize;
        
        if (Game.CurrentMode == GameMode.Adventure)
        {
            var dungeonObj = GameObject.Find("Dungeon").GetComponent<Dungeon>();
            url += "&dungeonType=" + dungeonObj.Style.name;
            url += "&dungeonId=" + dungeonObj.Seed;
        }

        Application.OpenURL(url);
    }
}

[Serializable]
public class ButtonInfo
{
    public string Name;
    public string ToolInfo;
    public IconTypes IconType;
    public TextureAtlas Atlas;
    public int AtlasEntry;
    public KeyCommand Key;
    public GameUI.ButtonOptions Options;

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so this is true when an own atlas with an entry other than
    /// -1 is set, or when an icon type is set.
    /// </summary>
    public bool HasIcon { get { return null != Atlas && AtlasEntry != -1 || IconType != IconTypes.None; } }
    public TextureAtlas AtlasTexture { get { return null != Atlas ? Atlas : GameUI.Icons; } }
    /// <summary>
    /// With an own atlas, this indexes its Entries by AtlasEntry; otherwise it looks up the shared
    /// icon for IconType.
    /// </summary>
    public TextureAtlasEntry TextureEntry { get { return (null != Atlas) ? Atlas.Entries[AtlasEntry] : GameUI.FindIcon(IconType); } }
}
