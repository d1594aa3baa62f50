/*
 * Thin XML helpers: one writes an object to a stream using its runtime type, the other reads an
 * object of type T back from a string.
 */
using System.IO;
using System.Xml.Serialization;

public static class XMLSerializer
{
    public static void SerializeObject(Stream stream, object value)
    {
        // Uses the runtime type, so a subclass is written as itself; a null value throws here.
        new XmlSerializer(value.GetType()).Serialize(stream, value);
    }

    public static T DeserializeObject<T>(string text)
    {
        using (var reader = new StringReader(text))
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }
}
