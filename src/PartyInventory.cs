/*
 * Keeps an item list that is saved as one XML string per item. Serialize writes each item through
 * a shared serializer built for Item, and Deserialize parses such strings back and replaces the
 * whole list.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

public class PartyInventory : IEnumerable<Item>
{
    /// <summary>
    /// Built for Item, which through its XmlInclude attributes also covers UsableItem and
    /// EquippableItem.
    /// </summary>
    private static readonly XmlSerializer s_serializer = new XmlSerializer(typeof(Item));
    private List<Item> m_items = new List<Item>();

    public void Add(Item item)
    {
        m_items.Add(item);
    }

    public List<string> Serialize()
    {
        return m_items.ConvertAll(item =>
        {
            StringWriter writer = new StringWriter();
            s_serializer.Serialize(writer, item);
            return writer.ToString();
        });
    }

    public void Deserialize(List<string> items)
    {
        // This replaces the list rather than appending to it, so items added before loading are
        // dropped; each string must hold an Item root for the cast to succeed.
        m_items = items.ConvertAll(text => (Item)s_serializer.Deserialize(new StringReader(text)));
    }

    public IEnumerator<Item> GetEnumerator()
    {
        return m_items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
