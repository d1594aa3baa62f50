/*
 * The adventure-mode controller: it draws the settings button, shows message and reward dialogs,
 * grants rewards and ends the adventure. ShowReward builds the dialog text from its non-empty
 * parts, then adds the resources to the world, the items to the inventory, and the XP to every
 * Character in the active player's party. NextTurn sends EndTurn and then BeginTurn to the
 * components on this object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum AdventureResult
{
    Completed,
    Escape,
}

public class TurnManager : MonoBehaviour
{
    void OnGUI()
    {
        GameUI.Setup();
        UIManager.SettingsButton(this);
    }

    public void ShowDialog(string title, string text, Action onDone)
    {
        UIManager.ShowMessage(title, text, onDone);
    }

    public void ShowReward(string title, TownResources resources, List<Item> items, int xp)
    {
        // The short form: no subtitle, no body text and no done callback.
        ShowReward(title, null, null, resources, items, xp, null);
    }

    public void ShowReward(string title, string subtitle, string text, TownResources resources, List<Item> items, int xp, Action onDone)
    {
        var lines = new[] { subtitle, text, GameUIEx.GetTreasureDescription(resources, items, xp) };
        // Blank parts are dropped so no empty paragraphs appear; with a null subtitle and text,
        // only the treasure description remains.
        ShowDialog(title, string.Join("\n\n", lines.Where(line => !string.IsNullOrEmpty(line))), onDone);

        // Rewards are granted at once, not when the dialog is closed.
        if (resources != null)
        {
            Game.World.Resources.Gold += resources.Gold;
            Game.World.Resources.Crystal += resources.Crystal;
        }
        // A null item list counts as empty.
        foreach (var item in items ?? new List<Item>())
        {
            Game.Inventory.Add(item);
        }
        // All members receive XP, not just the four active ones, but only those that are
        // Character.
        foreach (var character in Dungeon.Instance.GetActivePlayer().GetComponent<PartyComponent>().Party.Members.OfType<Character>())
        {
            character.XP += xp;
        }
    }

    public void EndAdventure(AdventureResult result)
    {
        // The dungeon is destroyed before the game switches back to world mode.
        Dungeon.Instance.DestroyDungeon();
        Game.SetMode(GameMode.World);
    }

    // MissionManager and the other components of this object answer these messages.
    public void NextTurn()
    {
        // EndTurn goes out before BeginTurn, so receivers finish one turn before the next starts;
        // DontRequireReceiver avoids an error when no component answers.
        SendMessage("EndTurn", SendMessageOptions.DontRequireReceiver);
        SendMessage("BeginTurn", SendMessageOptions.DontRequireReceiver);
    }
}
