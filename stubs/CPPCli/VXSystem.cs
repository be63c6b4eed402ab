// Stand-in for the VX SDK's VXSystem, VxGlobal and Results (CPPCli can't be had here): a
// connection to the in-memory VX server of VxServer.cs, with the members the driver calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CPPCli
{
    public static class Results
    {
        public enum Value
        {
            OK,
            FAIL,
            SYSTEM_ERROR,
            ALREADY_EXISTS,
            ALREADY_LOGGED_IN,
            VALUE_SUCCESS_VERSION_MISMATCH,
            VALUE_SUCCESS = OK
        }
    }

    public static class VxGlobal
    {
        /// <summary>
        /// Creates the folder the SDK would log to.
        /// </summary>
        public static Results.Value SetLogPath(string path)
        {
            try
            {
                Directory.CreateDirectory(path);
                return Results.Value.OK;
            }
            catch (Exception)
            {
                return Results.Value.FAIL;
            }
        }
    }

    public class VXSystem : IDisposable
    {
        public delegate void EventDelegate(Event vxEvent);

        public event EventDelegate SystemEvent;

        private readonly VxServer _server;
        private readonly List<KeyValuePair<EventDelegate, HashSet<string>>> _subscriptions = new List<KeyValuePair<EventDelegate, HashSet<string>>>();
        private string _userId;

        public VXSystem(string server, int port, bool useSSL, string licenseKey)
        {
            _server = VxServer.For(server, port);
            LicenseKey = licenseKey;
        }

        /// <summary>
        /// Kept as given; nothing here judges it.
        /// </summary>
        public string LicenseKey { get; }

        internal string UserId => _userId;

        public Results.Value Login(string user, string pass)
        {
            if (_userId != null)
            {
                return Results.Value.ALREADY_LOGGED_IN;
            }

            _userId = _server.Authenticate(user, pass);
            if (_userId == null)
            {
                return Results.Value.FAIL;
            }

            _server.Connect(this);
            return Results.Value.OK;
        }

        /// <summary>
        /// OK while this session is logged in and its account still exists.
        /// </summary>
        public Results.Value Refresh()
        {
            return _userId != null && _server.GetUsers().Any(x => x.Id == _userId) ? Results.Value.OK : Results.Value.FAIL;
        }

        public void Dispose()
        {
            _server.Disconnect(this);
            _userId = null;
        }

        public Results.Value SubscribeToEventsByType(EventDelegate eventDelegate, List<Situation> situations)
        {
            _ = Server;
            lock (_subscriptions)
            {
                _subscriptions.Add(new KeyValuePair<EventDelegate, HashSet<string>>(eventDelegate, new HashSet<string>(situations.Select(x => x.Type))));
            }
            return Results.Value.OK;
        }

        public List<Situation> GetSituations() => Server.GetSituations();

        public Situation GetSituationByType(string type) => Server.GetSituations().FirstOrDefault(x => x.Type == type);

        public Results.Value AddSituation(NewSituation situation) => Server.AddSituation(situation);

        public Results.Value DeleteSituation(Situation situation) => Server.DeleteSituation(situation.Type);

        public Results.Value InjectEvent(NewEvent newEvent) => Server.InjectEvent(newEvent);

        public List<Event> SearchEvents(string type, ValueType from, ValueType to) => Server.SearchEvents(type, (DateTime)from, (DateTime)to);

        public List<Device> GetDevices() => Server.GetDevices();

        public Results.Value AddDevice(NewDevice device) => Server.AddDevice(device);

        public Results.Value DeleteDevice(Device device) => Server.DeleteDevice(device.Id);

        public List<User> GetUsers() => Server.GetUsers();

        public Results.Value AddUser(NewUser user) => Server.AddUser(user);

        public Results.Value DeleteUser(User user) => Server.DeleteUser(user.Id);

        public List<DataSource> GetDataSources() => Server.GetDataSources();

        /// <summary>
        /// The server, for a session that has logged in; any other is refused.
        /// </summary>
        private VxServer Server
        {
            get
            {
                if (_userId == null)
                {
                    throw new InvalidOperationException("Not logged in to the VX server.");
                }
                return _server;
            }
        }

        /// <summary>
        /// Called by the server for each new or changed event.
        /// </summary>
        internal void Deliver(Event vxEvent)
        {
            SystemEvent?.Invoke(vxEvent);
            List<EventDelegate> byType;
            lock (_subscriptions)
            {
                byType = _subscriptions.Where(x => x.Value.Contains(vxEvent.SituationType)).Select(x => x.Key).ToList();
            }
            foreach (EventDelegate eventDelegate in byType)
            {
                eventDelegate(vxEvent);
            }
        }
    }
}
