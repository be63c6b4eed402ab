/*
 * Holds the client's connection settings and reads or writes them as XML with XmlSerializer,
 * falling back to built-in defaults when the file cannot be read.
 */
using System;
using System.Xml.Serialization;
using System.Text;
using System.IO;

namespace Dranetia.EvraVik.Common.Utilities
{
    public class ClientSettings
    {
        public string IxriVoHost { get; set; }
        public int IxriVoPort { get; set; }
        public CommsType CommunicationType { get; set; }


        /// <summary>
        /// Any failure, such as a missing file or malformed XML, is logged and answered with
        /// localhost:9001 over HttpBasic, so callers always get an object. logger must not be null
        /// on that path.
        /// </summary>
        public static ClientSettings Load(string path, LogHelper logger)
        {
            try
            {
                TextReader reader = new StringReader(File.ReadAllText(path));
                XmlSerializer serializer = new XmlSerializer(typeof(ClientSettings));
                return serializer.Deserialize(reader) as ClientSettings;
            }
            catch (Exception e)
            {
                logger.LogError("Unable to load {0}, Ex: {1}", path, e);
            }

            // Otherwise return default object...
            // Defaults
            return new ClientSettings
            {
                IxriVoHost = "localhost",
                IxriVoPort = 9001,
                CommunicationType = CommsType.HttpBasic,
            };
        }
        /// <summary>
        /// Returns false instead of throwing, and logger may be omitted here.
        /// </summary>
        public bool Save(string path, LogHelper logger = null)
        {
            try
            {
                // Workaround for no namespace...
                XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                // Mapping an empty prefix to an empty namespace keeps the serializer from adding
                // xsi and xsd declarations to the root element.
                namespaces.Add("", "");
                StringBuilder writer = new StringBuilder();
                XmlSerializer serializer = new XmlSerializer(typeof(ClientSettings));
                TextWriter textWriter = new StringWriter(writer);
                serializer.Serialize(textWriter, this, namespaces);
                File.WriteAllText(path, writer.ToString());
                return true;
            }
            catch (Exception e)
            {
                if (logger != null) logger.LogError("Unable to save {0}, Ex: {1}", path, e);
            }

            return false;
        }

        public enum CommsType
        {
            HttpBasic
        }
    }
}
