// Stand-in for the EvraVik access control server (it commands door controllers and can't be had
// here): the HR API and the management API on two ports of one host, over HttpListener, with the
// project's own model classes as the wire types, the message hub of MessageHub.cs, and /standin/
// routes through which a user acts as the doors, readers and EvraVik operators. Its state comes
// from evravik-seed.json beside this assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Siemens.EvraVik.API.Model.Identity;
using Siemens.EvraVik.API.Model.Monitoring;
using AccessPoint = Siemens.EvraVik.API.Model.Monitoring.AccessPoint;
using InputPoint = Siemens.EvraVik.API.Model.Monitoring.InputPoint;
using OutputPoint = Siemens.EvraVik.API.Model.Monitoring.OutputPoint;

namespace EvraVik.StandIn
{
    public class EvraVikServer : IDisposable
    {
        private class Seed
        {
            public List<UserCredential> Operators = new List<UserCredential>();
            public List<Interface> Interfaces = new List<Interface>();
            public Dictionary<string, List<DoorSet>> DoorSets = new Dictionary<string, List<DoorSet>>();
            public List<AccessPoint> AccessPoints = new List<AccessPoint>();
            public List<InputPoint> InputPoints = new List<InputPoint>();
            public List<OutputPoint> OutputPoints = new List<OutputPoint>();
            public Dictionary<string, ObjectState> States = new Dictionary<string, ObjectState>();
            public List<AlarmClassification> AlarmClasses = new List<AlarmClassification>();
            public List<Cardholder> Cardholders = new List<Cardholder>();
        }

        private const string Management = "api/management/v1/";
        private static readonly string[] Collections = { "accesspoints", "alarms", "inputpoints", "outputpoints", "alarmclasses", "interfaces" };

        private readonly HttpListener _listener = new HttpListener();
        private readonly MessageHub _hub = new MessageHub();
        private readonly Seed _state;
        private readonly HashSet<string> _sessions = new HashSet<string>();
        private readonly List<AlarmMessage> _alarms = new List<AlarmMessage>();
        private readonly Dictionary<string, byte[]> _portraits = new Dictionary<string, byte[]>();
        private readonly string _hubAddress;
        private int _lastId = 100;

        public EvraVikServer(string address, int hrPort, int mgPort)
        {
            _state = JsonConvert.DeserializeObject<Seed>(File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(EvraVikServer).Assembly.Location), "evravik-seed.json")));
            foreach (Cardholder cardholder in _state.Cardholders)
            {
                KeepPortrait(cardholder);
            }
            _hubAddress = string.Format("http://{0}:{1}/", address, mgPort);
            _listener.Prefixes.Add(string.Format("http://{0}:{1}/", address, hrPort));
            _listener.Prefixes.Add(_hubAddress);
            _listener.Start();
            new Thread(Listen) { IsBackground = true, Name = "EvraVik stand-in" }.Start();
        }

        /// <summary>
        /// Where each request is reported, when set.
        /// </summary>
        public Action<string> Log { get; set; }

        /// <summary>
        /// How many message hub clients are connected.
        /// </summary>
        public int HubConnections => _hub.ConnectionCount;

        public void Dispose()
        {
            _listener.Close();
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                new Thread(() => Serve(context)) { IsBackground = true }.Start();
            }
        }

        private void Serve(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string[] parts = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            string path = string.Join("/", parts).ToLowerInvariant();
            if (path.StartsWith("signalr/"))
            {
                try
                {
                    _hub.Handle(context, parts.Last().ToLowerInvariant());
                }
                catch (Exception)
                {
                    // The client went away.
                }
                return;
            }

            int status;
            object body;
            try
            {
                string id = null;
                if (path.StartsWith(Management))
                {
                    // The segment after a collection name is an id.
                    for (int i = 4; i < parts.Length; i++)
                    {
                        if (Collections.Contains(parts[i - 1].ToLowerInvariant()))
                        {
                            id = parts[i];
                            parts[i] = "{id}";
                        }
                    }
                    path = string.Join("/", parts).ToLowerInvariant().Substring(Management.Length);
                }
                else if (path.StartsWith("api/v1/hr/authentication/token="))
                {
                    path = "api/v1/hr/authentication/token";
                }

                string text = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                lock (_state)
                {
                    status = Route(request.HttpMethod + " " + path, id, request.QueryString, text, request.Headers["Authorization"], out body);
                }
            }
            catch (Exception e)
            {
                status = 500;
                body = e.Message;
            }

            Log?.Invoke(string.Format("{0} {1} -> {2}", request.HttpMethod, request.Url.PathAndQuery, status));
            byte[] bytes = body as byte[] ?? Encoding.UTF8.GetBytes(body == null ? "" : JsonConvert.SerializeObject(body));
            try
            {
                context.Response.StatusCode = status;
                context.Response.ContentType = body is byte[] ? "application/octet-stream" : "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // Already answered (a POST without a length is refused by the listener itself) or
                // the client went away.
            }
        }

        private int Route(string route, string id, System.Collections.Specialized.NameValueCollection query, string text, string authorization, out object body)
        {
            body = null;
            switch (route)
            {
                case "POST authentication/login":
                case "POST api/v1/hr/authentication":
                    return Login(JsonConvert.DeserializeObject<UserCredential>(text), out body);
            }

            if (!route.Contains(" standin/") && (authorization == null || !_sessions.Contains(authorization)))
            {
                return 401;
            }

            switch (route)
            {
                // Management API
                case "DELETE authentication/logout":
                case "DELETE api/v1/hr/authentication":
                    _sessions.Remove(authorization);
                    return 200;
                case "GET messages/subscribe":
                    body = _hubAddress;
                    return 200;
                case "GET authentication/renew":
                case "GET api/v1/hr/authentication/token":
                case "DELETE messages/unsubscribe":
                case "DELETE api/v1/hr/messagesubscription/4":
                    return 200;
                case "GET accesspoints/{id}":
                    return Found(_state.AccessPoints.FirstOrDefault(x => x.Token == id), out body);
                case "GET inputpoints":
                    body = new RepresentationBase<InputPoint>(null, _state.InputPoints.Count) { ResourceList = _state.InputPoints };
                    return 200;
                case "GET inputpoints/{id}":
                    return Found(_state.InputPoints.FirstOrDefault(x => x.Token == id), out body);
                case "GET outputpoints":
                    body = new RepresentationBase<OutputPoint>(null, _state.OutputPoints.Count) { ResourceList = _state.OutputPoints };
                    return 200;
                case "GET outputpoints/{id}":
                    return Found(_state.OutputPoints.FirstOrDefault(x => x.Token == id), out body);
                case "GET alarmclasses":
                    body = new RepresentationBase<AlarmClassification>(null, _state.AlarmClasses.Count) { ResourceList = _state.AlarmClasses };
                    return 200;
                case "GET alarmclasses/{id}":
                    return Found(_state.AlarmClasses.FirstOrDefault(x => x.Token == id), out body);
                case "GET interfaces":
                    body = new RepresentationBase<Interface>(null, _state.Interfaces.Count) { ResourceList = _state.Interfaces };
                    return 200;
                case "GET interfaces/{id}":
                    return Found(_state.Interfaces.FirstOrDefault(x => x.Token == id), out body);
                case "GET interfaces/{id}/doorsets":
                    return Found(_state.DoorSets.TryGetValue(id, out var doorSets) ? doorSets : null, out body);
                case "GET status":
                    return Found(GetState(query["token"]), out body);
                case "POST command":
                    return Command(JsonConvert.DeserializeObject<Command>(text));
                case "GET alarms":
                    body = _alarms;
                    return 200;
                case "GET alarms/{id}":
                    return Found(_alarms.FirstOrDefault(x => x.Token == id), out body);
                case "POST alarms":
                    return SetAlarmState(JsonConvert.DeserializeObject<AlarmAction>(text).AlarmId.ToString(), AlarmState.Actioned);

                // HR API
                case "GET api/v1/hr/accesspoints":
                    body = new RepresentationBase<AccessPoint>(Page(_state.AccessPoints, query), _state.AccessPoints.Count);
                    return 200;
                case "GET api/v1/hr/cardholders":
                    return Cardholder(query, out body);
                case "POST api/v1/hr/cardholders":
                    var added = JsonConvert.DeserializeObject<Cardholder>(text);
                    added.Token = NewId();
                    KeepPortrait(added);
                    _state.Cardholders.Add(added);
                    body = added.Token;
                    return 200;
                case "PUT api/v1/hr/cardholders":
                case "DELETE api/v1/hr/cardholders":
                    int index = _state.Cardholders.FindIndex(x => x.Token == query["id"]);
                    if (index < 0)
                    {
                        return UnknownCardholder(query["id"], out body);
                    }
                    _state.Cardholders.RemoveAt(index);
                    if (route.StartsWith("PUT"))
                    {
                        var updated = JsonConvert.DeserializeObject<Cardholder>(text);
                        updated.Token = query["id"];
                        KeepPortrait(updated);
                        _state.Cardholders.Insert(index, updated);
                    }
                    return 200;

                // What the doors, readers and EvraVik operators do
                case "POST standin/alarm":
                    return RaiseAlarm(query["class"], query["location"], query["description"], out body);
                case "POST standin/alarm/state":
                    return SetAlarmState(query["id"], (AlarmState)Enum.Parse(typeof(AlarmState), query["state"]));
                case "POST standin/card":
                    return PresentCard(query["reader"], query["facility"], query["card"]);
                case "POST standin/point":
                    return SetPointState(query["token"], (ObjectState)Enum.Parse(typeof(ObjectState), query["state"]));
                case "POST standin/alarmclass":
                case "DELETE standin/alarmclass":
                    return ChangeAlarmClass(route.StartsWith("DELETE"), query["token"], query["name"]);
                case "POST standin/logoff":
                    Push(new AccessMessage { Type = MessageType.Audit, Description = "Operator " + query["user"] + ": logoff HR Web Client" });
                    return 200;
            }
            return 404;
        }

        private int Login(UserCredential credential, out object body)
        {
            body = null;
            if (!_state.Operators.Any(x => x.UserName == credential.UserName && x.Password == credential.Password))
            {
                return 401;
            }
            string token = Guid.NewGuid().ToString("N");
            _sessions.Add(token);
            // HRAuthenticationResponse's fields: the HR API reads Token, the management API AuthenticationToken.
            body = new { Token = token + ":" + credential.UserName, AuthenticationToken = token + ":" + credential.UserName, SessionTimeout = 30 };
            return 200;
        }

        private static int Found(object value, out object body)
        {
            body = value;
            return value == null ? 404 : 200;
        }

        private string NewId() => Interlocked.Increment(ref _lastId).ToString();

        private void KeepPortrait(Cardholder cardholder)
        {
            if (!string.IsNullOrEmpty(cardholder.CardholderPortrait))
            {
                _portraits[cardholder.Token] = Convert.FromBase64String(cardholder.CardholderPortrait);
                cardholder.CardholderPortrait = null;
            }
        }

        /// <summary>
        /// The list, one cardholder by id, or a portrait by imgId.
        /// </summary>
        private int Cardholder(System.Collections.Specialized.NameValueCollection query, out object body)
        {
            if (query["imgId"] != null)
            {
                return Found(_portraits.TryGetValue(query["imgId"], out byte[] portrait) ? portrait : null, out body);
            }
            if (query["id"] != null)
            {
                Cardholder cardholder = _state.Cardholders.FirstOrDefault(x => x.Token == query["id"]);
                return cardholder == null ? UnknownCardholder(query["id"], out body) : Found(cardholder, out body);
            }
            body = new RepresentationBase<Cardholder>(Page(_state.Cardholders, query), _state.Cardholders.Count);
            return 200;
        }

        /// <summary>
        /// The HR API's lists are paged: the records from startIndex up to, not including, endIndex.
        /// </summary>
        private static List<T> Page<T>(List<T> records, System.Collections.Specialized.NameValueCollection query)
        {
            int start = int.Parse(query["startIndex"] ?? "0");
            return records.Skip(start).Take(int.Parse(query["endIndex"] ?? int.MaxValue.ToString()) - start).ToList();
        }

        private static int UnknownCardholder(string id, out object body)
        {
            body = new { ErrorCode = 453, Message = "Cardholder " + id + " not found." };
            return 400;
        }

        private State GetState(string token)
        {
            bool known = _state.AccessPoints.Any(x => x.Token == token) || _state.InputPoints.Any(x => x.Token == token) || _state.OutputPoints.Any(x => x.Token == token);
            if (!known)
            {
                return null;
            }
            _state.States.TryGetValue(token, out ObjectState objectState);
            return new State { ObjectToken = token, ObjectState = objectState, Type = ObjectType.Point, TimeStamp = DateTime.Now };
        }

        /// <summary>
        /// Locks or unlocks a latch output, or the latch of an access point's door.
        /// </summary>
        private int Command(Command command)
        {
            string latch = _state.OutputPoints.Any(x => x.Token == command.ObjectToken)
                ? command.ObjectToken
                : _state.DoorSets.Values.SelectMany(x => x).FirstOrDefault(x => x.AccessPoint_1 == command.ObjectToken || x.AccessPoint_2 == command.ObjectToken)?.Latch;
            if (latch == null)
            {
                return 404;
            }
            switch (command.CommandType)
            {
                case AccessCommand.OutputLock:
                case AccessCommand.AccessPointLock:
                    return SetPointState(latch, ObjectState.DoorLocked);
                case AccessCommand.OutputUnlock:
                case AccessCommand.AccessPointUnlock:
                    return SetPointState(latch, ObjectState.DoorUnlocked);
            }
            return 400;
        }

        /// <summary>
        /// Changes a point's state and pushes the status message of its kind.
        /// </summary>
        private int SetPointState(string token, ObjectState objectState)
        {
            MessageSubType subType;
            if (_state.OutputPoints.Any(x => x.Token == token))
            {
                subType = MessageSubType.OutputPointStatus;
            }
            else if (_state.InputPoints.Any(x => x.Token == token))
            {
                subType = MessageSubType.InputPointStatus;
            }
            else if (_state.AccessPoints.Any(x => x.Token == token))
            {
                subType = MessageSubType.AccessPointStatus;
            }
            else
            {
                return 404;
            }
            _state.States[token] = objectState;
            Push(new AccessMessage { Type = MessageType.Status, SubType = subType, ObjectToken = token, ObjectType = ObjectType.Point, State = objectState, Description = token + " changed to " + objectState });
            return 200;
        }

        private int RaiseAlarm(string classToken, string location, string description, out object body)
        {
            body = null;
            AlarmClassification alarmClass = _state.AlarmClasses.FirstOrDefault(x => x.Token == classToken);
            if (alarmClass == null)
            {
                return 404;
            }
            var alarm = new AlarmMessage
            {
                Token = NewId(),
                AlarmClassificationToken = classToken,
                Location = location,
                Description = description ?? alarmClass.Name,
                State = AlarmState.Active,
                Type = MessageType.Alarm,
                Count = 1,
                Priority = 1,
                LogTime = DateTime.Now,
                OccurenceTime = DateTime.Now
            };
            _alarms.Add(alarm);
            _hub.Push(JsonConvert.SerializeObject(new[] { alarm }));
            body = alarm.Token;
            return 200;
        }

        /// <summary>
        /// Acknowledging, restoring or normalising an alarm; a state it already has is no error and
        /// is not pushed again.
        /// </summary>
        private int SetAlarmState(string id, AlarmState state)
        {
            AlarmMessage alarm = _alarms.FirstOrDefault(x => x.Token == id);
            if (alarm == null)
            {
                return 404;
            }
            if (alarm.State != state)
            {
                alarm.State = state;
                _hub.Push(JsonConvert.SerializeObject(new[] { alarm }));
            }
            return 200;
        }

        /// <summary>
        /// A card at a reader: granted for a cardholder's credential, denied otherwise.
        /// </summary>
        private int PresentCard(string reader, string facility, string card)
        {
            if (!_state.AccessPoints.Any(x => x.Token == reader))
            {
                return 404;
            }
            long facilityCode = long.Parse(facility);
            Cardholder holder = _state.Cardholders.FirstOrDefault(x => x.Credentials != null && x.Credentials.Any(c => c.FacilityCode == facilityCode && c.CardNumber == card));
            Push(new AccessMessage
            {
                Type = MessageType.Access,
                SubType = MessageSubType.AccessPoint,
                ObjectToken = reader,
                ObjectType = ObjectType.Point,
                State = holder != null ? ObjectState.AccessGranted : ObjectState.AccessDenied,
                FacilityCode = facilityCode,
                CardNumber = card,
                FirstName = holder?.FirstName,
                LastName = holder?.LastName,
                Description = (holder != null ? "Access granted at " : "Access denied at ") + reader
            });
            return 200;
        }

        private int ChangeAlarmClass(bool delete, string token, string name)
        {
            AlarmClassification alarmClass = _state.AlarmClasses.FirstOrDefault(x => x.Token == token);
            MessageSubType subType;
            if (delete)
            {
                if (alarmClass == null)
                {
                    return 404;
                }
                _state.AlarmClasses.Remove(alarmClass);
                subType = MessageSubType.ObjectDeleted;
            }
            else if (alarmClass == null)
            {
                _state.AlarmClasses.Add(new AlarmClassification { Token = token, Name = name });
                subType = MessageSubType.ObjectAdded;
            }
            else
            {
                alarmClass.Name = name;
                subType = MessageSubType.ObjectModified;
            }
            Push(new AccessMessage { Type = MessageType.ConfigurationChange, SubType = subType, ObjectType = ObjectType.AlarmClass, ObjectToken = token, Description = "Alarm class " + token });
            return 200;
        }

        private void Push(AccessMessage message)
        {
            message.Token = NewId();
            message.LogTime = message.OccurenceTime = DateTime.Now;
            _hub.Push(JsonConvert.SerializeObject(new[] { message }));
        }
    }
}
