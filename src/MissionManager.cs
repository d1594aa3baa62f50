/*
 * Decides when the current mission is complete, pays its reward once, and ends the adventure
 * through the TurnManager. Awake caches the TurnManager and the object named "Dungeon", and the
 * turn and completion methods rely on both. EndTurn checks clear and boss missions against monster
 * counts, and FoundArtifact completes artifact and rescue missions. m_missionComplete keeps the
 * reward from paying twice, and setting CurrentMission resets it.
 */
using UnityEngine;


[RequireComponent(typeof(TurnManager))]
public class MissionManager : MonoBehaviour
{	
	public MissionType m_CurrentMission;
	public bool ExitOnCompletion;

	public bool m_missionComplete;
	TurnManager m_turnManager;
	Dungeon m_dungeon;

	public MissionType CurrentMission
	{
		get { return m_CurrentMission; }
		set 
		{
			m_CurrentMission = value;
			m_missionComplete = false;
		}
	}

	void Awake()
	{
		m_turnManager = GetComponent<TurnManager>();
		m_dungeon = GameObject.Find ("Dungeon").GetComponent<Dungeon> ();

	}

	void BeginTurn()
	{
		switch(CurrentMission)
		{
			case MissionType.KillCreature:
			break;
		}
	}

	void EndTurn()
	{
		switch(CurrentMission)
		{
			case MissionType.Clear:
			case MissionType.ClearMini:
			if(m_dungeon.GetMonsterCount()==0)
			{
				CompleteMission();
			}
			break;
			case MissionType.KillCreature:
			// The boss mission counts as done once the monster container on the last floor has no
			// children.
			if(m_dungeon.GetMonsters(m_dungeon.NumFloors - 1).GetChildCount()==0)
			{
				CompleteMission();
			}
			// A completed boss mission ends the adventure at once, whatever ExitOnCompletion is
			// set to.
			if(m_missionComplete)
			{
				m_turnManager.EndAdventure(AdventureResult.Completed);
				}
			break;
		}
	}

	void CompleteMission()
	{
		if(!m_missionComplete)
		{
			int rewardMult = 4;
			int baseRwd = 100;
			if(CurrentMission == MissionType.ClearMini)
			{
				rewardMult = 1;
				baseRwd = 25;
				// Lowers Idle by at most 10 and stops at zero: an Idle of 4 drops by 4 to 0, and
				// 25 drops by 10 to 15.
				WorldDB.AdjustValue("Idle", Mathf.Max(-10, -WorldDB.GetValue("Idle")));
			}
			else
				WorldDB.SetValue("Idle", 0);

			m_missionComplete = true;
			
			int lvl = Mathf.Max(1, m_dungeon.Level);
			// The reward grows with the square of the dungeon level, and levels below 1 count as
			// 1. At level 3 the base is 100*9=900 and the fame is 3600, while ClearMini gives 225
			// for both.
			int rwd = baseRwd*(lvl*lvl);

			//show a message
			m_turnManager.ShowReward("Mission Complete!", string.Empty,
			                          "Congratulations, word of your deeds will spread!" +
			                          "\n\nHead to the exit when ready.",
			                          null, null, rwd,
			                          ()=>{
				if(ExitOnCompletion)
				{
					m_turnManager.EndAdventure(AdventureResult.Completed);
				}
				
			});


			Game.AddFame(rwd*rewardMult);
			GoogleAnalytics.LogEvent("questComplete", m_CurrentMission.ToString() + "_" + rwd);
			QuestManager.MissionComplete(m_dungeon.WorldPosition);
			Game.QuestComplete();
		}
	}

	public void ExitDungeon()
	{
		// Leaving before the mission is complete is recorded as an escape.
		m_turnManager.EndAdventure(m_missionComplete?AdventureResult.Completed:AdventureResult.Escape);
	}

	public void FoundArtifact()
	{
		if(CurrentMission == MissionType.FindArtifact ||  CurrentMission == MissionType.Rescue)
		{
			CompleteMission();
		}
	}

	public string GetMissionText()
	{
		if(m_missionComplete)
		{
			return "Mission Completed";
		}
		if(CurrentMission == MissionType.FindArtifact)
		{
			return "Find the Artifact";
		}
		if(CurrentMission == MissionType.Clear || CurrentMission == MissionType.ClearMini)
		{
			return string.Format("{0} Monsters Left", Dungeon.Instance.GetMonsterCount());
		}
		if(CurrentMission == MissionType.KillCreature)
		{
			return "Find and Kill the Boss";
		}
		if(CurrentMission == MissionType.Rescue)
		{
			return "Find and Rescue the Target";
		}
		return string.Empty;
	}

	public static string GetMissionGoal(MissionType type)
	{
		// ClearMini has no case here, so it returns an empty string.
		switch(type)
		{
		case MissionType.Clear:
			return "Destroy all monsters within";
		case MissionType.KillCreature:
			return "Destroy the evil within";
		case MissionType.FindArtifact:
			return "Find the artifact";
		case MissionType.Rescue:
			return "Rescue operation";
		}
		return string.Empty;
	}
}
