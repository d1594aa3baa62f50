using System.Collections.Generic;
using UnityEngine;

public class WorldUI : MonoBehaviour
{
    public WorldParty SelectedParty;

    private ButtonInfo m_settingsButton;

    void Start()
    {
        m_settingsButton = GameUI.CreateButtonInfo("Game Settings", IconTypes.Settings);
    }

    void OnGUI()
    {
        GameUI.Setup();
        if (GameUI.Button(320 - GameUI.ButtonWidth - GameUI.ButtonSpacing, 240 - GameUI.ButtonHeight - GameUI.ButtonSpacing, m_settingsButton))
        {
            enabled = false;
            UIManager.ShowDialog(UIManager.Instance.GameMenu).OnDone = () => enabled = true;
        }
    }

    public void ShowDialog(string title, string text)
    {
        var dialog = UIManager.ShowDialog(UIManager.Instance.DialogPrefab) as AdventureDialogUI;
        dialog.Title = title;
        dialog.Text = text;
        dialog.Buttons = new[] { GameUI.OkButton };
    }

    public void LoadDungeon(List<WorldParty> parties, int activeParty, DungeonWorldObject dungeonObject)
    {
        Dungeon.Instance.Build(parties, activeParty, dungeonObject);
        GameObject.Find("AdventureManager").GetComponent<MissionManager>().CurrentMission = dungeonObject.Mission;
        Game.SetMode(GameMode.Adventure);
    }
}
