/*
 * The world-mode screen: it draws the settings button and shows plain messages. It starts a
 * dungeon by building it, giving the adventure's MissionManager that dungeon's mission, and then
 * switching to Adventure mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldUI : MonoBehaviour
{
    public WorldParty SelectedParty;

    void OnGUI()
    {
        GameUI.Setup();
        UIManager.SettingsButton(this);
    }

    public void ShowDialog(string title, string text)
    {
        UIManager.ShowMessage(title, text, null);
    }

    public void LoadDungeon(List<WorldParty> parties, int activeParty, DungeonWorldObject dungeonObject)
    {
        Dungeon.Instance.Build(parties, activeParty, dungeonObject);
        // Needs a scene object named AdventureManager that has a MissionManager; the mission is
        // set before the mode changes.
        GameObject.Find("AdventureManager").GetComponent<MissionManager>().CurrentMission = dungeonObject.Mission;
        Game.SetMode(GameMode.Adventure);
    }
}
