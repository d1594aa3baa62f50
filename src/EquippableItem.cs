/*
 * An item that carries stat changes and a list of modifier names.
 */
using System.Collections.Generic;

public class EquippableItem : Item
{
    public CreatureState State = new CreatureState();
    public List<string> Modifiers = new List<string>();
}
