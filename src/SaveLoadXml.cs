/*
 * Snapshots the running game into public fields, writes them as a one-line version and timestamp
 * header followed by XML, and reads such a file back to rebuild the game. On save, GetGameState
 * copies references from Game, the world and QuestManager into SaveData, which is serialized to
 * memory before anything is written to disk. On load, the header is parsed into the static
 * CurrentLoadingVersion before the XML is deserialized, so SetGameState can branch on the file's
 * version. SetGameState replaces the world, inventory and quest manager, then reopens a dungeon if
 * one was active. Exceptions on both paths are logged and not rethrown.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using UnityEngine;


public class SaveData
{
    /// <summary>
    /// Written into every save header; loading copies the header's number into
    /// SaveLoadXml.CurrentLoadingVersion.
    /// </summary>
    public static int Version = 16;

    // Game State
    public int Fame;
    public int FameLv;
    public int Karma;
    public GameStats GameStats;
    public GameMode CurrentGameMode;
    public Point CurrentDungeonPosition;
    public List<int> ActiveParties;
    public int ActiveParty;
    public List<string> Inventory;

    public GameWorldSettings WorldSettings;
    public int WorldTurn;
    public int WorldNextEvent;
    public TownResources WorldResources;
    public TileMap WorldTerrain;
    public byte[] WorldTileState;

    public class WorldObjectList
    {
        /// <summary>
        /// Each attribute pairs an element name with a concrete WorldObject subclass, so
        /// XmlSerializer can write and recreate the right subclass for each list entry; a subclass
        /// missing from this list cannot be serialized.
        /// </summary>
        [XmlElement("InteractiveWorldObject", typeof(InteractiveWorldObject))]
        [XmlElement("ForgeWorldObject", typeof(ForgeWorldObject))]
        [XmlElement("QuestWorldObject", typeof(QuestWorldObject))]
        [XmlElement("TrainerWorldObject", typeof(TrainerWorldObject))]
        [XmlElement("Town", typeof(Town))]
        [XmlElement("VoidWorldObject", typeof(VoidWorldObject))]
        [XmlElement("CrystalTowerWorldObject", typeof(CrystalTowerWorldObject))]
        [XmlElement("CapturableTown", typeof(CapturableTown))]
        [XmlElement("TownProxy", typeof(TownProxy))]
        [XmlElement("MonsterWorldObject", typeof(MonsterWorldObject))]
        [XmlElement("TreasureWorldObject", typeof(TreasureWorldObject))]
        [XmlElement("DungeonWorldObject", typeof(DungeonWorldObject))]
        [XmlElement("MineWorldObject", typeof(MineWorldObject))]
        [XmlElement("ThievesGuildWorldObject", typeof(ThievesGuildWorldObject))]
        public List<WorldObject> WorldObjects;
    }
    public WorldObjectList WorldObjects;

    public List<WorldNotification> WorldEvents;
    public List<WorldParty> WorldParties;


    public class QuestList
    {
        /// <summary>
        /// Same scheme as WorldObjectList, so each quest subclass keeps its own type across a save
        /// and load.
        /// </summary>
        [XmlElement("Quest", typeof(Quest))]
        [XmlElement("WorldQuest", typeof(WorldQuest))]
        [XmlElement("TimedWorldQuest", typeof(TimedWorldQuest))]
        [XmlElement("MultiStageQuest", typeof(MultiStageQuest))]
        [XmlElement("MultiPhaseQuest", typeof(MultiPhaseQuest))]
        public List<Quest> Quests;
    }
    public QuestList Quests;


    public CustomSaveData CustomSaveData;


    // Serialization
    public void GetGameState()
    {
        Fame = Game.Fame;
        FameLv = Game.FameLv;
        Karma = Game.Karma;
        Inventory = Game.Inventory.Serialize();

        GameStats = Game.Stats;

        WorldSettings = Game.World.GenerationSettings;
        WorldTurn = Game.World.Turn;
        WorldNextEvent = Game.World.NextEvent;
        WorldResources = Game.World.Resources;
        WorldTerrain = Game.World.Terrain;
        WorldTileState = Game.World.TileState;
        // Wraps the live list rather than a copy, so serialization reads the world's current
        // objects.
        WorldObjects = new WorldObjectList { WorldObjects = Game.World.Objects };
        WorldEvents = Game.World.Events;
        WorldParties = Game.World.Parties;

        Quests = new QuestList { Quests = QuestManager.Instance.Quests };

        CurrentGameMode = Game.CurrentMode;
        if (CurrentGameMode == GameMode.Adventure)
        {
            // list of parties
            ActiveParties = new List<int>();
            // Stays -1 if no player's PlayerHud is enabled.
            ActiveParty = -1;
            foreach (Transform pcTransform in Dungeon.Instance.Players)
            {
                var party = pcTransform.GetComponent<PartyComponent>().Party;
                // Stores the party's position in WorldParties rather than the party itself, so
                // SetGameState can map back to the same deserialized WorldParty objects; FindIndex
                // gives -1 when no entry matches.
                var index = WorldParties.FindIndex(wp => wp.Party == party);
                ActiveParties.Add(index);

                // If several HUDs are enabled, the last one in Players wins.
                if (pcTransform.GetComponent<PlayerHud>().enabled)
                    ActiveParty = index;
            }

            CurrentDungeonPosition = Dungeon.Instance.WorldPosition;
        }

        CustomSaveData = new CustomSaveData();
    }


    public void SetGameState()
    {
        Game.World = new World();
        if (CustomSaveData != null) CustomSaveData.Restore();
        Game.LoadGame(this);

        Game.World.GenerationSettings = WorldSettings;
        Game.World.Turn = WorldTurn;
        Game.World.NextEvent = WorldNextEvent;
        Game.World.Resources = WorldResources;
        Game.World.TileState = WorldTileState;
        Game.World.Terrain = WorldTerrain;
        TextureAtlas tileSet = FlowController.Instance.WorldTextures;
        // Tiles are not saved; they are rebuilt from the saved terrain using the current world
        // texture atlas.
        Game.World.Tiles = TileMap.RemapTiles(WorldTerrain, Game.World.GetTileBinding(tileSet));
        Game.World.Parties = WorldParties;
        Game.World.Objects = WorldObjects.WorldObjects;
        Game.World.Events = WorldEvents;

        Game.Inventory = new PartyInventory();
        Game.Inventory.Deserialize(Inventory);

        QuestManager.Instance = new QuestManager();
        QuestManager.Instance.Quests = Quests.Quests;

        // Runs only after world fields, inventory and quests are all assigned.
        Game.World.PostLoadSetup();

        // Saves older than version 15 always reopen on the world map, and their dungeon fields are
        // ignored.
        if (SaveLoadXml.CurrentLoadingVersion < 15)
            CurrentGameMode = GameMode.World;

        // load dungeon if there was one
        if (CurrentGameMode == GameMode.Adventure)
        {
            // Matched by position; the 'as' cast yields null when no dungeon object sits there.
            var dungeonWO = Game.World.Objects.Find(wo => wo is DungeonWorldObject && wo.Position == CurrentDungeonPosition) as DungeonWorldObject;

            var parties = new List<WorldParty>();
            // Turns the saved indices back into WorldParty references, e.g. ActiveParties [2, 0]
            // yields WorldParties[2] then WorldParties[0].
            foreach (var index in ActiveParties)
            {
                var wp = WorldParties[index];
                parties.Add(wp);
            }

            var worldUI = GameObject.Find("WorldUI").GetComponent<WorldUI>();
            worldUI.LoadDungeon(parties, ActiveParty, dungeonWO);
        }

        // Broadcast only after world, inventory, quests and any dungeon are restored, then the
        // saved mode is applied.
        Game.BroadcastMessage("GameLoaded");
        Game.SetMode(CurrentGameMode);
    }
}

public class SaveLoadXml
{
    /// <summary>
    /// Keeps the last loaded file's version; until a load happens it equals SaveData.Version.
    /// </summary>
    public static int CurrentLoadingVersion = SaveData.Version;

    public static void SaveGame(int slot)
    {
        // Remembers the slot so a later session can find the most recent save.
        PlayerPrefs.SetInt("LastSaveSlot", slot);
        SaveGameFile(GetSaveGameFile(slot));
    }

    public static void SaveGameFile(string filePath)
    {
        try
        {
            // Serializing into memory first means a serializer exception is thrown before the file
            // is opened, leaving any existing save untouched.
            using (MemoryStream memStream = new MemoryStream())
            {
                var saveData = new SaveData();
                saveData.GetGameState();

                XMLSerializer.SerializeObject(memStream, saveData);

                // The header is "V:" plus the version, a comma, then the local time in yyyy-MM-dd
                // HH:mm:ss form.
                string info = "V:" + SaveData.Version + "," + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                using (StreamWriter writer = new StreamWriter(filePath))
                {
                    writer.WriteLine(info);

                    byte[] buf = memStream.ToArray();
                    string str = Encoding.UTF8.GetString(buf);
                    writer.Write(str);

                    writer.Flush();
                    writer.Close();
                }
            }
        }
        catch (System.Exception e)
        {
            // Failures are only logged, so callers cannot tell whether the save succeeded.
            Debug.LogException(e);
        }
    }

    public static void LoadGame(int slot)
    {
        PlayerPrefs.SetInt("LastSaveSlot", slot);
        FlowController.Instance.SaveSlot = slot;
        LoadGameFile(GetSaveGameFile(slot));
    }

    public static void LoadGameFile(string filePath)
    {
        try
        {
            // A missing file returns silently and leaves the game state unchanged.
            if (!File.Exists(filePath))
                return;

            using (StreamReader reader = new StreamReader(filePath))
            {
                string info = reader.ReadLine();
                // Example: "V:16,<timestamp>" splits on ',' to "V:16", then on ':' to "16", giving
                // 16; the colons inside the timestamp are never split because only the first comma
                // segment is used.
                if (info.StartsWith("V:"))
                {
                    string infoBit = info.Split(',')[0];
                    string vBit = infoBit.Split(':')[1];
                    int loadVersion = int.Parse(vBit);
                    Debug.Log("Save Game Version " + loadVersion);
                    CurrentLoadingVersion = loadVersion;
                }
                else
                {
                    // Files without a header are treated as version 9.
                    const int UNKNOWN_VERSION = 9;
                    CurrentLoadingVersion = UNKNOWN_VERSION;
                    Debug.Log("Save Game Version Unknown, Assume " + CurrentLoadingVersion);
                }

                // Everything after the header line is the XML body.
                string str = reader.ReadToEnd();

                var saveData = XMLSerializer.DeserializeObject<SaveData>(str);
                saveData.SetGameState();
            }
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }

    public static string GetSaveGameFile(int slot)
    {
        // Relative path: slot 3 gives "game_3.game", resolved against the process's working
        // directory.
        return "game_" + slot + ".game";
    }

    /// <summary>
    /// Returns only the header line, for showing slot details without deserializing; an empty
    /// string means the file does not exist.
    /// </summary>
    public static string GetSaveGameInfo(int slot)
    {
        var path = GetSaveGameFile(slot);
        if (File.Exists(path))
        {
            using (StreamReader reader = new StreamReader(path))
            {
                return reader.ReadLine();
            }
        }
        else
        {
            return string.Empty;
        }
    }
}
