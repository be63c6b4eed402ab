// Stand-in for the VX server (a host program that isn't rebuilt here): the in-memory state that
// every VXSystem made for one address and port shares, with accounts and cameras read from
// vx-seed.json beside this assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;

namespace CPPCli
{
    internal class VxServer
    {
        private static readonly Dictionary<string, VxServer> Servers = new Dictionary<string, VxServer>();

        private readonly List<User> _users = new List<User>();
        private readonly Dictionary<string, string> _passwords = new Dictionary<string, string>();
        private readonly List<Device> _devices = new List<Device>();
        private readonly List<DataSource> _dataSources = new List<DataSource>();
        private readonly List<Situation> _situations = new List<Situation>();
        private readonly List<Event> _events = new List<Event>();
        private readonly List<VXSystem> _sessions = new List<VXSystem>();
        private int _lastId;

        private class Seed
        {
            public List<NewUser> Users = new List<NewUser>();
            public List<SeedCamera> Cameras = new List<SeedCamera>();
        }

        private class SeedCamera
        {
            public string Id, Name, Ip;
            public List<string> Presets;
        }

        private VxServer()
        {
            string file = Path.Combine(Path.GetDirectoryName(typeof(VxServer).Assembly.Location), "vx-seed.json");
            Seed seed = JsonConvert.DeserializeObject<Seed>(File.ReadAllText(file));
            foreach (NewUser user in seed.Users)
            {
                AddUser(user);
            }
            foreach (SeedCamera camera in seed.Cameras)
            {
                _devices.Add(new Device { Id = camera.Id, Name = camera.Name, Ip = camera.Ip, Type = Device.Types.Camera });
                _dataSources.Add(new DataSource
                {
                    Id = camera.Id,
                    PTZController = camera.Presets == null || camera.Presets.Count == 0 ? null : new PtzController { Presets = camera.Presets.Select(x => new Preset { Name = x }).ToList() }
                });
            }
        }

        /// <summary>
        /// One server for each address and port, made on first use.
        /// </summary>
        internal static VxServer For(string address, int port)
        {
            lock (Servers)
            {
                string key = address + ":" + port;
                if (!Servers.TryGetValue(key, out VxServer server))
                {
                    server = new VxServer();
                    Servers[key] = server;
                }
                return server;
            }
        }

        private string NewId() => Interlocked.Increment(ref _lastId).ToString();

        internal string Authenticate(string name, string password)
        {
            lock (this)
            {
                User user = _users.FirstOrDefault(x => x.Name == name);
                return user != null && _passwords[user.Id] == password ? user.Id : null;
            }
        }

        internal void Connect(VXSystem session)
        {
            lock (this)
            {
                _sessions.Add(session);
            }
        }

        internal void Disconnect(VXSystem session)
        {
            lock (this)
            {
                _sessions.Remove(session);
            }
        }

        internal List<User> GetUsers()
        {
            lock (this)
            {
                return _users.ToList();
            }
        }

        internal Results.Value AddUser(NewUser user)
        {
            lock (this)
            {
                if (_users.Any(x => x.Name == user.Name))
                {
                    return Results.Value.ALREADY_EXISTS;
                }
                string id = NewId();
                _users.Add(new User { Id = id, Name = user.Name, EmployeeId = user.EmployeeId });
                _passwords[id] = user.Password;
                return Results.Value.OK;
            }
        }

        /// <summary>
        /// Deleting an account ends its sessions: they hear of no more events.
        /// </summary>
        internal Results.Value DeleteUser(string id)
        {
            lock (this)
            {
                _sessions.RemoveAll(x => x.UserId == id);
                return _users.RemoveAll(x => x.Id == id) > 0 ? Results.Value.OK : Results.Value.FAIL;
            }
        }

        internal List<DataSource> GetDataSources()
        {
            lock (this)
            {
                return _dataSources.ToList();
            }
        }

        internal List<Device> GetDevices()
        {
            lock (this)
            {
                // Copies, so a change a client makes to one stays on its side.
                return _devices.Select(x => new Device { Id = x.Id, Name = x.Name, Ip = x.Ip, Port = x.Port, Vendor = x.Vendor, Model = x.Model, Version = x.Version, Type = x.Type }).ToList();
            }
        }

        internal Results.Value AddDevice(NewDevice device)
        {
            lock (this)
            {
                _devices.Add(new Device { Id = NewId(), Name = device.Name, Ip = device.Ip, Port = device.Port, Vendor = device.Vendor, Model = device.Model, Version = device.Version, Type = device.Type });
                return Results.Value.OK;
            }
        }

        /// <summary>
        /// Removing a device raises "admin/device_removed" with its name and id as JSON strings.
        /// </summary>
        internal Results.Value DeleteDevice(string id)
        {
            Device device;
            lock (this)
            {
                device = _devices.FirstOrDefault(x => x.Id == id);
                if (device == null)
                {
                    return Results.Value.FAIL;
                }
                _devices.Remove(device);
            }
            return InjectEvent(new NewEvent
            {
                SituationType = "admin/device_removed",
                Time = DateTime.Now,
                Properties = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("device_name", JsonConvert.ToString(device.Name)),
                    new KeyValuePair<string, string>("device_id", JsonConvert.ToString(device.Id))
                }
            });
        }

        internal List<Situation> GetSituations()
        {
            lock (this)
            {
                return _situations.ToList();
            }
        }

        internal Results.Value AddSituation(NewSituation situation)
        {
            lock (this)
            {
                if (_situations.Any(x => x.Type == situation.Type))
                {
                    return Results.Value.ALREADY_EXISTS;
                }
                _situations.Add(new Situation { Name = situation.Name, Type = situation.Type, SourceDeviceId = situation.SourceDeviceId, IsAckNeeded = situation.IsAckNeeded });
                return Results.Value.OK;
            }
        }

        internal Results.Value DeleteSituation(string type)
        {
            lock (this)
            {
                return _situations.RemoveAll(x => x.Type == type) > 0 ? Results.Value.OK : Results.Value.FAIL;
            }
        }

        /// <summary>
        /// Stores the event; it waits for acknowledgement when its situation asks for one.
        /// </summary>
        internal Results.Value InjectEvent(NewEvent newEvent)
        {
            Event vxEvent;
            lock (this)
            {
                Situation situation = _situations.FirstOrDefault(x => x.Type == newEvent.SituationType);
                vxEvent = new Event
                {
                    Server = this,
                    Id = NewId(),
                    Time = newEvent.Time,
                    SituationType = newEvent.SituationType,
                    GeneratorDeviceId = newEvent.GeneratorDeviceId,
                    SourceDeviceId = newEvent.SourceDeviceId,
                    Properties = newEvent.Properties?.ToList() ?? new List<KeyValuePair<string, string>>(),
                    AckState = situation != null && situation.IsAckNeeded ? Event.AckStates.STATE_UNACK : Event.AckStates.STATE_NO_ACK_NEEDED
                };
                _events.Add(vxEvent);
            }
            Raise(vxEvent);
            return Results.Value.OK;
        }

        internal Results.Value Acknowledge(Event vxEvent)
        {
            lock (this)
            {
                vxEvent.AckState = Event.AckStates.STATE_ACK;
            }
            Raise(vxEvent);
            return Results.Value.OK;
        }

        internal List<Event> SearchEvents(string type, DateTime from, DateTime to)
        {
            lock (this)
            {
                return _events.Where(x => x.SituationType == type && x.Time >= from && x.Time <= to).ToList();
            }
        }

        /// <summary>
        /// Each connected session hears of a new or changed event on a pool thread, as from the
        /// server's own push.
        /// </summary>
        private void Raise(Event vxEvent)
        {
            lock (this)
            {
                foreach (VXSystem session in _sessions)
                {
                    ThreadPool.QueueUserWorkItem(_ => session.Deliver(vxEvent));
                }
            }
        }
    }
}
