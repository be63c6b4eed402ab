/*
 * Holds the server-side integration settings and persists them as XML through XmlSerializer, which
 * picks up the public properties and fields, including the nested systems, camera links and
 * situations. Load returns a default object when the file is absent or unreadable, and Save writes
 * the current state back. GetCameraList builds a cache from the configured systems on its first
 * call and then resolves camera lists by host and ACP id. IsSituationEnabled answers per event
 * type from SituationsEnabled.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Xml.Serialization;
using System.Text;
using System.IO;
using System.Collections.Generic;

namespace Dranetia.EvraVik.Common.Utilities
{
    public class ServerSettings
    {
        public enum CommsType
        {
            HttpBasic
        }

        /// <summary>
        /// The values are explicit and not contiguous, so casting an int such as 2 yields a value
        /// that matches none of the named members.
        /// </summary>
        public enum AlarmSeverities
        {
            Critical    = 1,
            High        = 3,
            Medium      = 5,
            Low         = 7,
            Info        = 10
        }

        public class EvraVikSystemSettings
        {
            public string IPHost { get; set; }
            public string Username { get; set; }
            public string Password { get; set; }
            public string PasswordModeID { get; set; }
            public string TimeZoneID { get; set; }
            public string HRPort { get; set; }
            public string MGPort { get; set; }
            // Camera mappings
            public List<CameraLink> CameraLinks { get; set; }

            public override string ToString()
            {
                return string.Format("{0}:{1}", IPHost, HRPort);
            }

        }

        /// <summary>
        /// Public fields are serialized just like properties. Both lists start empty rather than
        /// null.
        /// </summary>
        public List<string> SystemEventTypes = new List<string>();
        public List<EvraVikSystemSettings> EvraVikSystems = new List<EvraVikSystemSettings>();

        /// <summary>
        /// XmlIgnore has no effect on a private field, since the serializer only handles public
        /// members anyway. The cache is built lazily on first use and never rebuilt, so edits to
        /// EvraVikSystems after that first call are not seen.
        /// </summary>
        [XmlIgnore]
        private Dictionary<string, List<DranetiaCamera>> _cameraDictionary;

        /// <summary>
        /// Cache keys have the form "IPHost:ACPId", and a later CameraLink with the same host and
        /// id replaces the earlier list. The returned list is the cached instance itself, so a
        /// caller's changes show up in later lookups. Null means no match.
        /// </summary>
        public List<DranetiaCamera> GetCameraList(string connectionString, string terminalID)
        {
            if (_cameraDictionary == null)
            {
                // Pre-load the dictionary
                Dictionary<string, List<DranetiaCamera>> cameraDictionary = new Dictionary<string, List<DranetiaCamera>>();
                foreach (EvraVikSystemSettings systemSetting in EvraVikSystems)
                {
                    if (systemSetting.CameraLinks != null)
                    {
                        foreach (CameraLink acpSettings in systemSetting.CameraLinks)
                        {
                            string key = string.Format("{0}:{1}", systemSetting.IPHost, acpSettings.ACPId);
                            cameraDictionary[key] = new List<DranetiaCamera>();
                            if (acpSettings.Cameras != null)
                            {
                                foreach (DranetiaCamera camSettings in acpSettings.Cameras)
                                {
                                    cameraDictionary[key].Add(camSettings);
                                }
                            }
                        }
                    }
                }
                _cameraDictionary = cameraDictionary;
            }

            string systemKey = string.Format("{0}:{1}", (connectionString.Split(':')[0] + ":" + connectionString.Split(':')[1]), terminalID);
            if (_cameraDictionary.ContainsKey(systemKey))
            {
                return _cameraDictionary[systemKey];
            }
            return null;
        }

        /// <summary>
        /// The parameterless constructor lets XmlSerializer create instances. Severity is a plain
        /// int, not an AlarmSeverities value, and SubSituations nests further entries of the same
        /// type.
        /// </summary>
        [Serializable]
        [XmlType(TypeName = "Situations")]
        public class Situations
        {
            public Situations()
            {

            }

            public Situations(string id, string name, string deviceName, string eventType ,int severity, bool isACKNeeded, bool isEnabled)
            {
                ID = id;
                Name = name;
                DeviceName = deviceName;
                EventType = eventType;
                Severity = severity;
                this.isACKNeeded = isACKNeeded;
                this.isEnabled = isEnabled;
            }
            
            public string ID { get; set; }
            public string Name { get; set; }
            // Dranetia ACP system identifier
            public string DeviceName { get; set; }
            public string EventType { get; set; }
            public int Severity { get; set; }
            public bool isACKNeeded { get; set; }
            public bool isEnabled { get; set; }
            public List<Situations> SubSituations { get; set; }
            public string SystemSituationOverride { get; set; }
        }

        /// <summary>
        /// Matches on EventType, not Name, using case-sensitive equality. The first match decides,
        /// and a missing, empty or unmatched list gives false.
        /// </summary>
        public bool IsSituationEnabled(string situationName)
        {
            if (SituationsEnabled == null || SituationsEnabled.Length == 0) return false;
            foreach (Situations sit in SituationsEnabled)
            {
                if (sit.EventType == situationName) return sit.isEnabled;
            }
            return false;
        }

        public class CameraLink
        {
            public string ACPId { get; set; }
            public string ACPName { get; set; }
            public List<DranetiaCamera> Cameras { get; set; }

            public CameraLink()
            {
                
            }

            /// <summary>
            /// Copies each camera into a new object, so edits to the copy leave the source
            /// untouched. A null Cameras list stays null.
            /// </summary>
            public CameraLink(CameraLink other)
            {
                ACPId = other.ACPId;
                ACPName = other.ACPName;
                if (other.Cameras != null)
                {
                    Cameras = new List<DranetiaCamera>();
                    foreach (DranetiaCamera camera in other.Cameras)
                    {
                        Cameras.Add(new DranetiaCamera()
                        {
                            CameraId = camera.CameraId,
                            CameraName = camera.CameraName,
                            PresetName = camera.PresetName
                        });
                    }
                }
            }

            public override string ToString()
            {
                // Falls back to "ACP " plus the id, for example "ACP 3", when no name is set.
                if (ACPName != null) return ACPName;
                return "ACP " + ACPId;
            }
        }
        public class DranetiaCamera
        {
            public string CameraName { get; set; }
            public string CameraId { get; set; }
            public string PresetName { get; set; }

            public override string ToString()
            {
                return CameraName;
            }
        }

        /// <summary>
        /// A missing file returns defaults without logging. Only a failed parse logs, so logger
        /// must be non-null whenever the file exists. The defaults set port 443 and IPC port 1100
        /// with SSL, plus an empty situations array; hosts, users and the system lists stay null or
        /// empty.
        /// </summary>
        public static ServerSettings Load(string path, LogHelper logger)
        {
            if (File.Exists(path))
            {
                try
                {
                    TextReader reader = new StringReader(File.ReadAllText(path));
                    XmlSerializer serializer = new XmlSerializer(typeof(ServerSettings));
                    return serializer.Deserialize(reader) as ServerSettings;
                }
                catch (Exception e)
                {
                    logger.LogError("Unable to load {0}, Ex: {1}", path, e);
                }
            }

            // Defaults
            return new ServerSettings
            {
                CommunicationType = CommsType.HttpBasic,
                DranetiaPort = 443,
                ACS_IPC_Port = 1100,
                ACS_IPC_UseSSL = true,
                SituationsEnabled = new List<Situations>().ToArray()
            };
        }

        /// <summary>
        /// Returns the first IPv4 address listed in the DNS entry for this host, or an empty string
        /// when none is listed. DNS errors propagate to the caller.
        /// </summary>
        private static string GetIP()
        {
            string localIP = string.Empty;
            foreach (IPAddress ip in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    localIP = ip.ToString();
                    break;
                }
            }

            return localIP;
        }

        /// <summary>
        /// Mirrors Load by writing the whole file as namespace-free XML. Errors give false and are
        /// logged only when a logger is passed.
        /// </summary>
        public bool Save(string path, LogHelper logger = null)
        {
            try
            {
                // Workaround for no namespace...
                XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                namespaces.Add("", "");
                StringBuilder writer = new StringBuilder();
                XmlSerializer serializer = new XmlSerializer(typeof(ServerSettings));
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

        // Dranetia ACP server details
        public CommsType CommunicationType { get; set; }
        public string DranetiaIP { get; set; }
        public int DranetiaPort { get; set; }
        public string DranetiaUser { get; set; }
        public string DranetiaPass { get; set; }
        public bool DranetiaUseSSL { get; set; }

        // EvraVik Integration
        public string ACS_IPC_IP { get; set; }
        public int ACS_IPC_Port { get; set; }
        public bool ACS_IPC_UseSSL { get; set; }

        /// <summary>
        /// This array field has no initializer, so it is null unless Load's defaults or the XML
        /// supply it. IsSituationEnabled treats null as all situations disabled.
        /// </summary>
        public Situations[] SituationsEnabled;
    }
}
