/*
 * Holds both sides of a battle and runs queued battle events one at a time. Each event is held
 * back while action objects from earlier events still exist.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleManager : MonoBehaviour
{
    public List<Creature> Players = new List<Creature>();
    public List<Creature> Monsters = new List<Creature>();

    private Queue<BattleEvent> m_events = new Queue<BattleEvent>();
    private List<GameObject> m_actions = new List<GameObject>();

    public void AddEvent(BattleEvent battleEvent)
    {
        m_events.Enqueue(battleEvent);
    }

    public void AddAction(GameObject action)
    {
        m_actions.Add(action);
    }

    public void AddCreatureToBattle(Creature creature, bool isPlayer, int position = 0)
    {
        List<Creature> side = isPlayer ? Players : Monsters;
        // A creature already on that side is not added a second time.
        if (!side.Contains(creature))
        {
            side.Add(creature);
        }
    }

    public static Creature SelectDefaultTarget(Creature self, List<Creature> enemies)
    {
        // Returns the first living enemy in list order, or null when every enemy is dead.
        return enemies.Find(c => c.Status == CreatureStatus.Alive);
    }

    // Events run in order; each waits until the running actions are destroyed.
    void Update()
    {
        while (m_events.Count > 0)
        {
            // Destroyed Unity objects compare equal to null, so this drops finished actions. Any
            // action still alive stops the loop until a later frame, so an event whose Execute
            // adds actions holds back the next event.
            m_actions.RemoveAll(a => a == null);
            if (m_actions.Count > 0)
            {
                return;
            }
            m_events.Dequeue().Execute(this);
        }
    }
}
