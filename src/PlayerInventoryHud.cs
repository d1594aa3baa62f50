/*
 * Static helpers for stat displays: fixed tooltip text for each stat, and a GUI color that shows
 * whether a value went up or down.
 */
using UnityEngine;

public static class PlayerInventoryHud
{
    public static void SetStatColor(int oldValue, int newValue)
    {
        // Green for a rise, red for a fall, white when unchanged. This sets GUI.color, so the
        // controls drawn after it keep that color until something resets it.
        GUI.color = newValue > oldValue ? Color.green : (newValue < oldValue ? Color.red : Color.white);
    }

    public static string GetHpToolTip()
    {
        return "Hit points: the damage a hero can take before falling.";
    }

    public static string GetMpToolTip()
    {
        return "Magic points: spent to use skills.";
    }

    public static string GetAttackToolTip()
    {
        return "Attack: raises the damage of attacks.";
    }

    public static string GetDefenseToolTip()
    {
        return "Defense: lowers the damage taken from attacks.";
    }

    public static string GetDodgeToolTip()
    {
        return "Evasion: the chance to avoid an attack.";
    }

    public static string GetAttributeToolTip(Attribute attribute)
    {
        // Puts the attribute's enum name in front of one shared sentence.
        return attribute + ": each point raises the stats that depend on it.";
    }
}
