/*
 * Read fills the counters from PlayerPrefs keys that begin with "Stats.", and a missing key reads
 * as 0.
 */
using UnityEngine;

public class GameStats
{
    public float TimePlayed;
    public int HeroesRecruited;
    public int HeroesKilled;
    public int QuestsCompleted;
    public int TreasureFound;
    public int MonstersKilled;

    public void Read()
    {
        TimePlayed = PlayerPrefs.GetFloat("Stats.TimePlayed");
        HeroesRecruited = PlayerPrefs.GetInt("Stats.HeroesRecruited");
        HeroesKilled = PlayerPrefs.GetInt("Stats.HeroesKilled");
        QuestsCompleted = PlayerPrefs.GetInt("Stats.QuestsCompleted");
        TreasureFound = PlayerPrefs.GetInt("Stats.TreasureFound");
        MonstersKilled = PlayerPrefs.GetInt("Stats.MonstersKilled");
    }
}
