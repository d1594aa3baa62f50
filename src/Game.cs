/*
 * Holds the state of one play session in static members: the world, the party inventory, fame,
 * fame level and karma kept in WorldDB, and two stat sets, one for the current game and one kept
 * across all games. Event methods such as HeroKilled update both stat sets together. SetMode
 * switches scenes without loading. It swaps the main camera, enables or disables the scripts on
 * root objects tagged World, Adventure or Town, and then broadcasts GameModeChanged. NewGame or
 * LoadGame is expected before play, because they set up the world, the inventory and the stats.
 */
using UnityEngine;
using System;

/// <summary>
/// Each scene in the game has a seperate game mode
///        +-->  Town
/// Start--+
///        +-->  World-->Adventure
/// </summary>
public enum GameMode {
   Start,
   MainMenu,
   Intro,
   Extro,
   Credits,
   Town,
   World,
   Adventure
}

public class Game 
{
   public const int MaxQualityLevel = 4;

   public static World World;
   public static PartyInventory Inventory;

   /// <summary>
   /// Stats for the current game only. NewGame replaces them, LoadGame takes them from the save,
   /// and Stats creates them lazily if neither has run.
   /// </summary>
   private static GameStats s_stats;
   /// <summary>
   /// Stats shared by every game. They are created and read on first access through UniverseStats.
   /// </summary>
   private static GameStats s_universalStats;

   private Game() {
   }

   /// <summary>
   /// The fame needed to reach the next level grows with the square of the level. At level 0 it is
   /// 1000, at level 1 it is 4000 and at level 2 it is 9000.
   /// </summary>
   public static int FameNextLv {
      get { return (1+FameLv)*(1+FameLv)*1000; }
   }

   /// <summary>
   /// Fame lives in WorldDB rather than in a field, so it is kept with the world's data. Outside
   /// this class it can only change through AddFame.
   /// </summary>
   public static int Fame {
      get { return WorldDB.GetValue("Fame"); }
      private set { WorldDB.SetValue("Fame", value); }
   }

   public static int FameLv {
      get { return WorldDB.GetValue("FameLv"); }
      private set { WorldDB.SetValue("FameLv", value); }
   }

   public static int Karma {
      get { return WorldDB.GetValue("Karma"); }
      set { WorldDB.SetValue("Karma", value); }
   }

   /// <summary>
   /// Called when initialing a game
   /// </summary>
   /// <param name="saveGame"></param>
   public static void LoadGame(SaveData saveGame) {
      if (Dungeon.Instance != null) {
         Dungeon.Instance.DestroyDungeon();
      }

      // Only saves with a loading version below 13 copy fame, level and karma from SaveData into
      // WorldDB. Newer saves skip this step.
      if (SaveLoadXml.CurrentLoadingVersion < 13) {
         Fame = saveGame.Fame;
         FameLv = saveGame.FameLv;
         Karma = saveGame.Karma;
      }
      s_stats = saveGame.GameStats;

   }

   /// <summary>
   /// Gets the game's stats
   /// </summary>
   public static GameStats Stats {
      get {
         if (s_stats == null) {
            s_stats = new GameStats();
         }
         return s_stats;
      }
   }

   /// <summary>
   /// Gets the game's stats
   /// </summary>
   public static GameStats UniverseStats {
      // The first access creates the stats and calls Read once. Every later access returns the
      // same object.
      get {
         if (s_universalStats == null) {
            s_universalStats = new GameStats();
            s_universalStats.Read();

         }
         return s_universalStats;
      }
   }

   // ELAPSE GAME TIME BY GIVEN NUMBER OF SECONDS
   public static void TimeElapsed (float seconds) {
      // Each event method adds to both the per-game and the universal stats, so the two stay in
      // step.
      Stats.TimePlayed += seconds;
      UniverseStats.TimePlayed += seconds;
   }

   public static void HeroRecruited() {
      Stats.HeroesRecruited++;
      UniverseStats.HeroesRecruited++;
   }

   public static void HeroKilled() {
      Stats.HeroesKilled++;
      UniverseStats.HeroesKilled++;
   }

   public static void QuestComplete() {
      Stats.QuestsCompleted++;
      UniverseStats.QuestsCompleted++;
   }

   public static void TreasureFound() {
      Stats.TreasureFound++;
      UniverseStats.TreasureFound++;
   }
   
   public static void MonsterKilled() {
      Stats.MonstersKilled++;
      UniverseStats.MonstersKilled++;
   }

   public static void AddFame(int fame) {
      Fame += fame;
      // The loop allows several level-ups from one gain. From level 0 with 0 fame, adding 5000
      // gives 4000 fame at level 1, then 0 fame at level 2, and it stops because 9000 is needed
      // next.
      while (Fame >= FameNextLv) {
         Fame -= FameNextLv;
         FameLv++;
         var msg = "Word of your accomplishments has spread, attracting new heroes to your cause.\n\n" +
            "Your Fame is now level " + FameLv + "\n";
         // The announcement depends on the mode and finds its UI by object name. Modes other than
         // Adventure and World log an error and write to the message log instead.
         switch (CurrentMode) {
            case GameMode.Adventure:
               var adventureManager = GameObject.Find("AdventureManager").GetComponent<TurnManager>();
               adventureManager.ShowDialog("Fame!", msg, null);
               break;
            case GameMode.World:
               var worldUI = GameObject.Find("WorldUI").GetComponent<WorldUI>();
               worldUI.ShowDialog("Fame!", msg);
               break;
            default:
               Debug.LogError("Fame level changed in " + CurrentMode);
               MessageLog.AddMessage("This will attract better heroes.");
               MessageLog.AddMessage("Fame level is now " + FameLv);
               MessageLog.AddMessage("You have gained Fame!");
               break;
         }
      }
   }

   /// <summary>
   /// Only NewGame and SetMode change this.
   /// </summary>
   public static GameMode CurrentMode { get; private set; }

   public static void NewGame() {
      // Sets the mode directly instead of through SetMode, so no camera swap, component toggling
      // or broadcast happens here.
      CurrentMode = GameMode.Start;
      World = new World();
      Inventory = new PartyInventory();
      QuestManager.CreateQuestManager();

      s_stats = new GameStats();
   }



   private static void EnableDisableComponent( MonoBehaviour c, bool enableDisable ) {
      // BattleManager components are skipped, so a mode change never enables or disables them.
      if (c is BattleManager) return;
      c.enabled = enableDisable;
   }

   public static void SetMode( GameMode mode )
   {
      // Returns early for the current mode, so repeated calls don't destroy and recreate the
      // camera.
      if (CurrentMode == mode) return;
      if (mode == GameMode.Town) {
         TutorialManager.SetState("EnterTown", true);
      }

      MessageLog.ClearStatus();
      MessageLog.ClearMessages();

      var camera = GameObject.FindWithTag("MainCamera");
      if (camera != null) GameObject.Destroy(camera);

      CurrentMode = mode;  // Set AFTER camera is destoryed


      bool enableWorld = false;
      bool enableAdventrue = false;
      bool enableTown = false;

      // Start has no case below, so it gets the adventure camera with all three scene flags false.
      Camera modeCamera = FlowController.Instance.AdventureCamera;

      switch (mode) {
         case GameMode.MainMenu:
         case GameMode.Intro:
         case GameMode.Extro:
         case GameMode.Credits:
            modeCamera = FlowController.Instance.MainMenuCamera;
            break;
         case GameMode.Adventure:
            enableAdventrue = true;
            modeCamera = FlowController.Instance.AdventureCamera;
            break;
         case GameMode.World:
            enableWorld = true;
            modeCamera = FlowController.Instance.WorldCamera;
            break;
         case GameMode.Town:
            enableTown = true;
            modeCamera = FlowController.Instance.TownCamera;
            break;
      }
      GameObject.Instantiate(modeCamera);
      
      // Only root objects are checked, and only their own MonoBehaviours are toggled. Scripts on
      // child objects keep their state.
      var objects = GameObject.FindSceneObjectsOfType(typeof(GameObject));

      foreach (GameObject go in objects) {
         if (!go.transform.parent) {
            if (go.CompareTag("World")) {
               Array.ForEach(go.GetComponents<MonoBehaviour>(), c => EnableDisableComponent(c,enableWorld));
            } else if (go.CompareTag("Adventure")) {
               Array.ForEach(go.GetComponents<MonoBehaviour>(), c => EnableDisableComponent(c,enableAdventrue));
            } else if (go.CompareTag("Town")) {
               Array.ForEach(go.GetComponents<MonoBehaviour>(), c => EnableDisableComponent(c,enableTown));
            }
         }
      }

      // Sent after the new camera and components are in place, so receivers see the new
      // CurrentMode.
      BroadcastMessage("GameModeChanged");

   }

   public static void BroadcastMessage(string msg) {
      var objects = GameObject.FindSceneObjectsOfType(typeof(GameObject));

      foreach (GameObject go in objects) {
         if (!go.transform.parent) {
            // The message reaches every object under each root, and DontRequireReceiver means
            // objects without a handler are ignored.
            go.BroadcastMessage(msg, SendMessageOptions.DontRequireReceiver);
         }
      }
   }
}
