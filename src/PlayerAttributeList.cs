/*
 * An editable attribute table for a character. The constructor makes one row per Attribute value,
 * seeded from the character's base attributes, and Show draws the rows through GameUIEx.DrawList,
 * filling each cell with Format. A click on a row finds the header column under the mouse; for a
 * column named "+" or "-", it hands that row's ModifiedAttribute to the increment or decrement
 * callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ModifiedAttribute
{
    public Attribute Attribute;
    public int Value;
    /// <summary>
    /// Format adds this to Value for display; the constructor leaves it at zero.
    /// </summary>
    public int Mod;
}

public class PlayerAttributeList
{
    public List<ModifiedAttribute> Attributes = new List<ModifiedAttribute>();
    public Action<ModifiedAttribute> OnIncrementAttribute;
    public Action<ModifiedAttribute> OnDecrementAttribute;
    /// <summary>
    /// An optional icon source, passed straight through to DrawList.
    /// </summary>
    public Func<HeaderColumn, ModifiedAttribute, TextureAtlasEntry> IconFormatter;

    private HeaderColumn[] m_columns;
    private int m_firstItem;

    public PlayerAttributeList(Character character, HeaderColumn[] columns)
    {
        m_columns = columns;
        // Enum order sets row order, one row per member of Attribute.
        foreach (Attribute attribute in Enum.GetValues(typeof(Attribute)))
        {
            Attributes.Add(new ModifiedAttribute { Attribute = attribute, Value = character.BaseAttributes.GetAttribute(attribute) });
        }
    }

    public void Show(Rect rect)
    {
        // m_firstItem goes by ref, so DrawList can change it and the new value carries over to the
        // next call. The click lambda maps a row index back to its ModifiedAttribute.
        GameUIEx.DrawList(GameUIEx.ListOptions.Default, rect, m_columns, Format, IconFormatter, Attributes, ref m_firstItem, -1,
            null, i => RowClicked(rect, Attributes[i]), attribute => true, null);
    }

    private string Format(HeaderColumn column, ModifiedAttribute attribute)
    {
        switch (column.Name)
        {
            case "Attribute":
                return attribute.Attribute.ToString();
            case "Value":
                // Shows the effective value: Value 5 with Mod 2 displays 7.
                return (attribute.Value + attribute.Mod).ToString();
        }
        // Any other column, such as "+" or "-", gets empty text.
        return string.Empty;
    }

    private void RowClicked(Rect rect, ModifiedAttribute attribute)
    {
        int index = GameUIEx.GetHeaderIndex(rect, m_columns, GameUI.MousePosition);
        // -1 means the mouse is over no header column, so the click is ignored.
        if (index == -1)
        {
            return;
        }
        // If the matching callback is null, the click does nothing.
        if (m_columns[index].Name == "+" && OnIncrementAttribute != null)
        {
            OnIncrementAttribute(attribute);
        }
        else if (m_columns[index].Name == "-" && OnDecrementAttribute != null)
        {
            OnDecrementAttribute(attribute);
        }
    }
}
