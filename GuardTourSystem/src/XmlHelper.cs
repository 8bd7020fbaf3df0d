using System.Xml;

namespace GuardTourSystem
{
    /// <summary>
    /// Reads and writes the program's settings file (Settings.xml in the current directory),
    /// one element per key under its section.
    /// </summary>
    public static class XmlHelper
    {
        private const string FileName = "Settings.xml";

        public static string Xml_read(string section, string key)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(FileName);
            return doc.DocumentElement.SelectSingleNode(section + "/" + key).InnerText;
        }

        public static void Xml_write(string section, string key, string value)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(FileName);
            doc.DocumentElement.SelectSingleNode(section + "/" + key).InnerText = value;
            doc.Save(FileName);
        }
    }
}
