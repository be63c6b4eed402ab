using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using CPPCli;
using Dranetia.EvraVik.Common.Utilities;
using Dranetia.EvraVik.Server.DriverService;
using EvraVik.StandIn;

namespace Dranetia.EvraVik.Tests
{
    /// <summary>
    /// A driver started as Program starts it, from a ServerConfig.xml written to a temporary
    /// Constants.DataFolder, against its own EvraVik stand-in and VX server on free loopback ports,
    /// with a second VX connection as the VX operator and an HTTP client for the IPC routes.
    /// </summary>
    public sealed class Driver : IDisposable
    {
        public const string VxPassword = "VxAdmin#1";

        /// <summary>
        /// ExecuteAssembly runs this once, so that the test exe is the entry assembly, beside
        /// which ACSServer finds its Resources folder.
        /// </summary>
        public static void Main()
        {
        }

        static Driver()
        {
            if (Assembly.GetEntryAssembly() == null)
            {
                AppDomain.CurrentDomain.ExecuteAssembly(typeof(Driver).Assembly.Location);
            }
        }

        public readonly int HrPort = FreePort(), MgPort = FreePort(), VxPort = FreePort(), IpcPort = FreePort();
        public readonly EvraVikServer EvraVik;
        public readonly IxriVoServiceHelper Helper;
        public readonly VXSystem Operator;
        public readonly HttpClient Ipc;
        public readonly StringBuilder EvraVikLog = new StringBuilder();
        public readonly bool Started;

        public Driver(string vxPassword = VxPassword, bool evraVik = true, bool start = true)
        {
            WriteConfig(vxPassword);
            if (evraVik)
            {
                EvraVik = new EvraVikServer("127.0.0.1", HrPort, MgPort) { Log = line => { lock (EvraVikLog) { EvraVikLog.AppendLine(line); } } };
            }
            Ipc = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + IpcPort + "/") };
            Operator = new VXSystem("127.0.0.1", VxPort, false, "");
            Operator.Login("operator", "VxOperator#1");
            if (start)
            {
                Helper = new IxriVoServiceHelper(log4net.LogManager.GetLogger(typeof(Driver)), false);
                Started = Helper.Start();
                // Start does not wait for the message hub (what is pushed before it connects is
                // lost) nor for the situations, which the alarm classes register asynchronously.
                Eventually(() => EvraVik == null || !Started || (EvraVik.HubConnections > 0 && Operator.GetSituations().Count == 3));
            }
        }

        public string Connection => "http://127.0.0.1:" + HrPort;

        public void WriteConfig(string vxPassword)
        {
            ServerSettings settings = ServerSettings.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServerConfig.xml"), new LogHelper());
            settings.EvraVikSystems[0].HRPort = HrPort.ToString();
            settings.EvraVikSystems[0].MGPort = MgPort.ToString();
            settings.DranetiaPort = VxPort;
            settings.DranetiaPass = AESEncryption.EncryptToBase64(vxPassword);
            settings.ACS_IPC_Port = IpcPort;
            Constants.DataFolder = Path.Combine(Path.GetTempPath(), "driver-" + IpcPort) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(Constants.DataFolder);
            settings.Save(Constants.DataFolder + "ServerConfig.xml");
        }

        /// <summary>
        /// Calls a /standin/ route of the EvraVik stand-in and returns its answer.
        /// </summary>
        public string StandIn(string route, HttpMethod method = null)
        {
            using (var client = new HttpClient())
            {
                var answer = client.SendAsync(new HttpRequestMessage(method ?? HttpMethod.Post, "http://127.0.0.1:" + MgPort + "/standin/" + route) { Content = new StringContent("") }).Result;
                return answer.Content.ReadAsStringAsync().Result.Trim('"');
            }
        }

        /// <summary>
        /// Raises an EvraVik alarm and returns the VX event it becomes.
        /// </summary>
        public Event RaiseAlarm(string location, string alarmClass = "1", string situation = "Door Forced")
        {
            string id = StandIn("alarm?class=" + alarmClass + "&location=" + Uri.EscapeDataString(location));
            return Eventually(() => VxEvents("external/Siemens/" + situation).FirstOrDefault(x => x.GeneratorDeviceId == Connection + "#" + id));
        }

        /// <summary>
        /// A DranetiaAPIFacade of its own, logged in to this VX server.
        /// </summary>
        public Dranetia.EvraVik.Server.IxriVo.DranetiaAPIFacade ConnectFacade()
        {
            var facade = new Dranetia.EvraVik.Server.IxriVo.DranetiaAPIFacade(new LogHelper(), x => { }, Path.GetTempPath());
            facade.InitConnection("127.0.0.1", VxPort, "admin", VxPassword, false, "");
            return facade;
        }

        public System.Collections.Generic.List<Event> VxEvents(string type) => Operator.SearchEvents(type, DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1));

        public static string Query(string id) => Uri.EscapeDataString(id);

        public bool IpcListening()
        {
            try
            {
                using (new TcpClient("127.0.0.1", IpcPort))
                {
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>
        /// Polls until the value is there (not null, or true), for up to the given seconds.
        /// </summary>
        public static T Eventually<T>(Func<T> get, int seconds = 10)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (true)
            {
                T value = get();
                if ((value != null && !(value is bool)) || (value is bool b && b) || DateTime.Now > end)
                {
                    return value;
                }
                Thread.Sleep(100);
            }
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            Helper?.Stop();
            EvraVik?.Dispose();
            Operator.Dispose();
            Ipc.Dispose();
        }
    }
}
