/*
 * Item data for XML. XmlInclude lets a serializer built for Item also read and write UsableItem
 * and EquippableItem.
 */
using System.Xml.Serialization;

[XmlInclude(typeof(UsableItem)), XmlInclude(typeof(EquippableItem))]
public class Item
{
    public string Name;
    public string BaseName;
    public int Price;
    public bool Stackable;
}
