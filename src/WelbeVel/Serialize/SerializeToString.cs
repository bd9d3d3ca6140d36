using System;
using System.IO;
using System.Xml.Serialization;

namespace WelbeVel.Serialize
{
    /// <summary>
    /// XML text of a value, and back.
    /// </summary>
    public static class SerializeToString
    {
        public static string XmlSerializeToString<T>(T value)
        {
            StringWriter writer = new StringWriter();
            new XmlSerializer(typeof(T)).Serialize(writer, value);
            return writer.ToString();
        }

        /// <summary>
        /// An empty or unreadable text gives default(T).
        /// </summary>
        public static T XmlDeserializeFromString<T>(string text)
        {
            try
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(text));
            }
            catch (InvalidOperationException)
            {
                return default(T);
            }
        }
    }
}
