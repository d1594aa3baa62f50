/*
 * The static entry point for dialogs. The scene's component registers itself as Instance in Awake,
 * and ShowDialog clones a dialog prefab. ShowMessage fills an adventure dialog with a title, text
 * and a single OK button, so Instance and its prefabs must be set before any dialog is shown.
 */
using System;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    public GameMenuUI GameMenu;
    public AdventureDialogUI DialogPrefab;

    private void Awake()
    {
        Instance = this;
    }

    public static UIDialog ShowDialog(UIDialog prefab)
    {
        return Instantiate(prefab) as UIDialog;
    }

    public static void ShowMessage(string title, string text, Action onDone)
    {
        var dialog = ShowDialog(Instance.DialogPrefab) as AdventureDialogUI;
        dialog.Title = title;
        dialog.Text = text;
        dialog.Buttons = new[] { GameUI.OkButton };
        // This runs when the OK button finishes the dialog; null means nothing follows.
        dialog.OnDone = onDone;
    }

    // The settings button of a mode's screen: the screen answers again once the menu closes.
    public static void SettingsButton(MonoBehaviour screen)
    {
        // Places the button at the bottom right of a 320x240 screen, one spacing in from each
        // edge.
        if (GameUI.Button(320 - GameUI.ButtonWidth - GameUI.ButtonSpacing, 240 - GameUI.ButtonHeight - GameUI.ButtonSpacing, GameUI.CreateButtonInfo("Game Settings", IconTypes.Settings)))
        {
            // Disabling the screen stops its OnGUI, and with it this button, so a second menu
            // can't be opened while one is up.
            screen.enabled = false;
            ShowDialog(Instance.GameMenu).OnDone = () => screen.enabled = true;
        }
    }
}
