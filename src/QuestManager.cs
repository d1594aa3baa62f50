/*
 * A global quest list reached through the static Instance, which CreateQuestManager must set
 * before MissionComplete is called.
 */
using System.Collections.Generic;
using System.Linq;

public class QuestManager
{
    public static QuestManager Instance;

    public List<Quest> Quests = new List<Quest>();

    public static void CreateQuestManager()
    {
        Instance = new QuestManager();
    }

    public static void MissionComplete(Point position)
    {
        // Marks every open quest at that position complete; ToList gathers the matches before any
        // of them is changed.
        foreach (var quest in Instance.Quests.Where(q => !q.Completed && q.Position == position).ToList())
        {
            quest.Complete();
        }
    }
}
