/*
 * A component that attaches a Party to a game object; TurnManager reads it from the active player
 * to hand out XP.
 */
using UnityEngine;

public class PartyComponent : MonoBehaviour
{
    public Party Party;
}
