/*
 * Drives the title screen as a small state machine over four modes. In Main mode, hovering over
 * fixed rects swaps child sprites between normal and selected versions. From there the player can
 * open settings, start a new game, continue, load a save, or open the credits. New game goes
 * through slot choice and world-size setup before loading the "Intro" level. Loading or continuing
 * stores the slot in FlowController and loads the "Game" level. Setting Mode changes which sprites
 * are visible and reloads the save-slot text.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenu : MonoBehaviour
{
    private enum UIMode
    {
        Main,
        NewGame,
        SetupGame,
        LoadGame,
    };

    /// <summary>
    /// ChooseSaveSlot arranges the slots two per row, so six slots fill three rows.
    /// </summary>
    private const int NumSaveGameSlots = 6;

    public AudioClip Music;

    // Main Menu Settings
    public Rect NewGameRect;
    public Rect LoadGameRect;
    public Rect ContinueGameRect;
    public Rect CreditsRect;

    // World Settings
    public Rect WorldSettingsBGRect;
    public float WorldSettingsTextX;
    public Rect WorldSizeSliderRect;

    public bool DebugHitBoxes;

    /// <summary>
    /// True only if PlayerPrefs has a last slot and that slot's save file exists. It controls
    /// whether Continue and Load are shown.
    /// </summary>
    bool HasPreviousGame = false;
    int LastSaveSlot;
    bool CorrectDataVersion = false;
    public bool DebugHideText;

    Transform m_newGameSelected;
    Transform m_loadGameSelected;
    Transform m_continueGameSelected;
    Transform m_creditsSelected;

    Transform m_newGame;
    Transform m_loadGame;
    Transform m_continueGame;
    Transform m_credits;

    List<string> m_saveGameInfo;
    UIMode m_mode;
    GameWorldSize m_gameWorldSize = GameWorldSize.Small;

    ButtonInfo m_settingsButton;
    ButtonInfo m_newWorldButton;

    public float SaveSlotLeftX;
    public float SaveSlotRightX;
    public float SaveSlotY;
    public float SaveSlotWidth;
    public float SaveSlotHeight;
    public float SaveSlotSpacing;

    /// <summary>
    /// Setting the mode has side effects. Main shows the unselected sprites, with Load and Continue
    /// only when a previous game exists. Every other mode reloads the slot info that ChooseSaveSlot
    /// needs and hides all menu sprites.
    /// </summary>
    UIMode Mode
    {
        get
        {
            return m_mode;
        }
        set
        {
            m_mode = value;

            switch (m_mode) {
                case UIMode.Main:
                    HideButton(m_newGameSelected);
                    HideButton(m_loadGameSelected);
                    HideButton(m_continueGameSelected);
                    HideButton(m_creditsSelected);
                    ShowButton(m_newGame);
                    ShowButton(m_credits);
                    if (HasPreviousGame) {
                        ShowButton(m_loadGame);
                        ShowButton(m_continueGame);
                    } else {
                        HideButton(m_loadGame);
                        HideButton(m_continueGame);
                    }
                    break;

                case UIMode.NewGame:
                case UIMode.SetupGame:
                case UIMode.LoadGame:
                default:
                    m_saveGameInfo = LoadSaveGameInfo();
                    HideButton(m_newGameSelected);
                    HideButton(m_loadGameSelected);
                    HideButton(m_continueGameSelected);
                    HideButton(m_newGame);
                    HideButton(m_continueGame);
                    HideButton(m_loadGame);
                    HideButton(m_credits);
                    HideButton(m_creditsSelected);
                    break;
            }
        }
    }
    void Start( )
    {
        // The sprite transforms must be found before Mode is assigned below, because the Mode
        // setter moves them.
        m_newGameSelected = transform.FindChild("mainmenu_new_selected");
        m_continueGameSelected = transform.FindChild("continue_selected");
        m_loadGameSelected = transform.FindChild("loadgame_selected");
        m_creditsSelected = transform.FindChild("credits_selected");

        m_newGame = transform.FindChild("mainmenu_new");
        m_continueGame = transform.FindChild("continue");
        m_loadGame = transform.FindChild("loadgame");
        m_credits = transform.FindChild("credits");

		m_settingsButton = GameUI.CreateButtonInfo("Game Settings", IconTypes.Settings);
		m_newWorldButton = GameUI.CreateButtonInfo("Create World", IconTypes.World);

        // CorrectDataVersion is set to true here, so the version checks below and in
        // LoadSaveGameInfo always read save data.
        CorrectDataVersion = true;

        LastSaveSlot = -1;
        HasPreviousGame = false;
        if (CorrectDataVersion && PlayerPrefs.HasKey("LastSaveSlot")) {
            LastSaveSlot = PlayerPrefs.GetInt("LastSaveSlot");
            HasPreviousGame = true;
            string saveFile = SaveLoadXml.GetSaveGameFile(LastSaveSlot);
            if (!System.IO.File.Exists(saveFile)) {
                HasPreviousGame = false;
            }
        }

        Game.SetMode(GameMode.MainMenu);

        Mode = UIMode.Main;
        FlowController.Instance.PlayMusic(Music);

        RenderSettings.fog = false;
        RenderSettings.ambientLight = Color.white;
    }

    /// <summary>
    /// Hides a sprite by pushing it to z = -5000 and shows it by moving it to z = 100. The x and y
    /// stay the same, so the layout is kept.
    /// </summary>
    private void HideButton(Transform t)
    {
        Vector3 p = t.localPosition;
        t.localPosition = new Vector3(p.x, p.y, -5000);
    }

    private void ShowButton(Transform t)
    {
        Vector3 p = t.localPosition;
        t.localPosition = new Vector3(p.x, p.y, 100);
    }

    private List<string> LoadSaveGameInfo( )
    {
        List<string> info = new List<string>();
        for (int i = 0; i < NumSaveGameSlots; i++) {
            if (CorrectDataVersion) {
                string savegame = SaveLoadXml.GetSaveGameInfo(i);
                info.Add(savegame);
            } else {
                info.Add(string.Empty);
            }
        }

        return info;
    }

    void OnGUI( )
    {
        GameUI.Setup();

        // Buttons are placed from the right and bottom edges of a 320 by 240 layout.
        switch (Mode) {
            case UIMode.Main:
                MainMenuGUI();

                if (!DebugHideText
                    && GameUI.Button(320 - GameUI.ButtonWidth - GameUI.ButtonSpacing, 240 - GameUI.ButtonHeight - GameUI.ButtonSpacing, m_settingsButton)) {
                    // Disables this component while the game menu is open, so the main menu stops
                    // drawing and taking input. Saving and loading are turned off in that menu,
                    // and its OnDone turns this component back on.
                    enabled = false;
                    GameMenuUI gameMenu = UIManager.ShowDialog(UIManager.Instance.GameMenu) as GameMenuUI;
                    gameMenu.SaveLoadEnabled = false;
                    gameMenu.OnDone = () => {
                        enabled = true;
                    };
                }
                break;

            case UIMode.NewGame:
                NewGameGUI();
                break;

            case UIMode.SetupGame:
                SetupGameGUI();
                break;

            case UIMode.LoadGame:
                LoadGameGUI();
                break;
        }

        if (!DebugHideText) {
            string sVersion = GoogleAnalytics.Instance.AppVersion;
            GameUI.Label(316, 0, sVersion, TextAlignment.Right);
            GameUI.Label(4, 228, "Copyright 2013 BelbeRio Inc.");
        }
    }

    /// <summary>
    /// Returns the index of the slot clicked this frame, or -1. Slot i goes in the left column when
    /// even and the right column when odd, in row i / 2. For example, slot 3 is at SaveSlotRightX,
    /// one row down at SaveSlotY + SaveSlotSpacing + SaveSlotHeight. Slots with an empty info
    /// string are labeled "Empty Slot". When enableEmptySlots is false, they are drawn as inert
    /// boxes.
    /// </summary>
    int ChooseSaveSlot(bool enableEmptySlots)
    {
        for (int i = 0; i < NumSaveGameSlots; i++) {
            float x = SaveSlotLeftX * (1 - i % 2) + SaveSlotRightX * (i % 2);
            float y = SaveSlotY + (SaveSlotSpacing + SaveSlotHeight) * (i / 2);

            string savegame = m_saveGameInfo[i];
            bool enabled = enableEmptySlots || (string.Empty != savegame);
            string text = savegame == string.Empty ? "Empty Slot" : "Game\n" + savegame;
            Rect r = new Rect(x, y, SaveSlotWidth, SaveSlotHeight);
            if (enabled) {
                // enabled
                if (GUI.Button(r, text)) {
                    return i;
                }
            } else {
                // disabled
                GUI.Box(r, string.Empty);
            }
        }

        return -1;
    }

    void NewGameGUI( )
    {
        int iSaveSlot = ChooseSaveSlot(true);

        if (iSaveSlot != -1) {
            // The chosen slot is kept for later, but nothing loads until a world is created in
            // SetupGame.
            FlowController.Instance.LoadGame = false;
            FlowController.Instance.SaveSlot = iSaveSlot;
            Mode = UIMode.SetupGame;
        }

        if (GameUI.Button(320 - GameUI.ButtonWidth - GameUI.ButtonSpacing, 240 - (GameUI.ButtonHeight + (GameUI.ButtonSpacing * 3)), GameUI.CancelButton)) {
            Mode = UIMode.Main;
        }
    }

    string GetWorldSizeDescription(GameWorldSize size)
    {
        switch (size) {
            case GameWorldSize.Tiny: return "Short and simple. A few hours to complete.";
            case GameWorldSize.Small: return "A decent size, lots to see.";
            // Any size not listed falls through to the Normal description.
            default:
            case GameWorldSize.Normal: return "Standard sized world.";
            case GameWorldSize.Large: return "Provide dozens of hours of exploration.";
            case GameWorldSize.Huge: return "Huge. You have been warned.";
            case GameWorldSize.Enormous: return "This world is kind of silly large.";
        }
    }

    void SetupGameGUI( )
    {
        GUI.Box(WorldSettingsBGRect, string.Empty);
        Rect border = GUI.skin.box.border.Remove(WorldSettingsBGRect);

        GameUI.Label((border.x + border.width * 0.5f), border.y + 4, "World Generation", TextAlignment.Center);

        GameWorldSize maxSize = GameWorldSize.Enormous;
        GameUI.Label(WorldSettingsTextX, WorldSizeSliderRect.y, "Size: " + m_gameWorldSize.ToString());
        // The scrollbar has a thumb size of 1 and a range of 0 to maxSize + 1, so its value runs
        // from 0 to the integer value of maxSize. The cast truncates the float, so 2.7 becomes 2,
        // which is then read as a GameWorldSize.
        m_gameWorldSize = (GameWorldSize)(int)GUI.HorizontalScrollbar(WorldSizeSliderRect, (int)m_gameWorldSize, 1.0f, 0, (int)maxSize + 1);
        GameUI.Label(WorldSettingsTextX, WorldSizeSliderRect.yMax, GetWorldSizeDescription(m_gameWorldSize));

        if (GameUI.Button(border.xMax - (GameUI.ButtonWidth + GameUI.ButtonSpacing), border.yMax - (GameUI.ButtonHeight + GameUI.ButtonSpacing), m_newWorldButton)) {
            // A new world gets a random Id and the chosen size. These are stored in FlowController
            // before the "Intro" level loads.
            FlowController.Instance.WorldSettings = new GameWorldSettings()
            {
                Id = MyRandom.Range(0, int.MaxValue),
                WorldSize = m_gameWorldSize
            };
            Application.LoadLevel("Intro");
        }

        if (GameUI.Button(border.xMax - (GameUI.ButtonWidth + GameUI.ButtonSpacing) * 2, border.yMax - (GameUI.ButtonHeight + GameUI.ButtonSpacing), GameUI.CancelButton)) {
            // Cancelling clears the slot picked in NewGame, so no stale slot is carried back to
            // the main menu.
            FlowController.Instance.LoadGame = false;
            FlowController.Instance.SaveSlot = -1;
            Mode = UIMode.Main;
        }

    }

    void LoadGameGUI( )
    {
        // Empty slots are disabled here, so only existing saves can be loaded.
        int iSaveSlot = ChooseSaveSlot(false);
        if (iSaveSlot != -1) {
            FlowController.Instance.LoadGame = true;
            FlowController.Instance.SaveSlot = iSaveSlot;
            Application.LoadLevel("Game");
        }

        if (GameUI.Button(320 - GameUI.ButtonWidth - GameUI.ButtonSpacing, 240 - (GameUI.ButtonHeight + (GameUI.ButtonSpacing * 3)), GameUI.CancelButton)) {
            Mode = UIMode.Main;
        }
    }

    void MainMenuGUI( )
    {
        // A click is handled on mouse-button release over the rect. The hovered item shows its
        // selected sprite, and the others show their normal ones.
        if (NewGameRect.Contains(GameUI.MousePosition)) {
            ShowButton(m_newGameSelected);
            HideButton(m_newGame);

            if (GameUI.GetMouseButtonUp(0)) {
                Mode = UIMode.NewGame;
                GameUI.Click();
            }
        } else {
            ShowButton(m_newGame);
            HideButton(m_newGameSelected);
        }

        // Continue and Load are drawn and clickable only when a previous game exists. Continue
        // reuses LastSaveSlot read from PlayerPrefs.
        if (HasPreviousGame) {
            if (ContinueGameRect.Contains(GameUI.MousePosition)) {
                ShowButton(m_continueGameSelected);
                HideButton(m_continueGame);

                if (GameUI.GetMouseButtonUp(0)) {
                    GameUI.Click();
                    FlowController.Instance.LoadGame = true;
                    FlowController.Instance.SaveSlot = LastSaveSlot;
                    Application.LoadLevel("Game");
                }
            } else {
                ShowButton(m_continueGame);
                HideButton(m_continueGameSelected);
            }

            if (LoadGameRect.Contains(GameUI.MousePosition)) {
                ShowButton(m_loadGameSelected);
                HideButton(m_loadGame);
                if (GameUI.GetMouseButtonUp(0)) {

                    GameUI.Click();
                    Mode = UIMode.LoadGame;
                }
            } else {
                ShowButton(m_loadGame);
                HideButton(m_loadGameSelected);
            }
        }

        if (CreditsRect.Contains(GameUI.MousePosition)) {
            ShowButton(m_creditsSelected);
            HideButton(m_credits);
            if (GameUI.GetMouseButtonUp(0)) {
                Application.LoadLevel("Credits");
            }
        } else {
            ShowButton(m_credits);
            HideButton(m_creditsSelected);
        }

        // Draws the click rects semi-transparent so their placement can be checked against the
        // sprites.
        if (DebugHitBoxes) {
            GUI.color = new Color(1, 1, 1, 0.25f);
            GUI.Box(NewGameRect, string.Empty);
            GUI.Box(LoadGameRect, string.Empty);
            GUI.Box(ContinueGameRect, string.Empty);
            GUI.Box(CreditsRect, string.Empty);
        }
    }
}
