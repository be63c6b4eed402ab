/*
 * Turns an access control server, reached through APIWrapper, into one event stream plus query and
 * command methods. Connect stores the connection details and subscribes to the wrapper's
 * callbacks. It then loads name tables for outputs, inputs and readers, collects door sets, builds
 * the access point to latch mapping and door state cache, preloads cardholders, and starts a
 * thread that reloads cardholders about every five minutes. Access messages, alarms and output
 * state changes become EvraVikAccessAlarm records and pass through
 * _commsChannel_DataEventNotifier, which adds names, a UTC time and the source before raising
 * EventNotifier. Alarm classes live in AlarmClasses and are announced through SituationNotifier
 * and DeleteSituationNotifier. Lock, unlock, acknowledge and lookup calls use the wrapper created
 * by Connect.
 */
using Dranetia.EvraVik.Common.Utilities;
using Dranetia.EvraVik.Wrapper;
using Siemens.EvraVik.API.Model.Identity;
using Siemens.EvraVik.API.Model.Monitoring;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AccessPoint = Siemens.EvraVik.API.Model.Monitoring.AccessPoint;
using InputPoint = Siemens.EvraVik.API.Model.Monitoring.InputPoint;
using OutputPoint = Siemens.EvraVik.API.Model.Monitoring.OutputPoint;
using static Dranetia.EvraVik.Server.SDKDriver.APIFacade.APIEvent;

namespace Dranetia.EvraVik.Server.SDKDriver
{
    /// <summary>
    /// Holds one wrapper at a time in _server. The dictionaries below are caches filled by Connect,
    /// the wrapper callbacks and the lookup methods. Name tables and door data are overwritten by
    /// token on a reconnect, not cleared; only the refresh thread clears the user caches.
    /// </summary>
    public class APIFacade
    {
        private readonly LogHelper _logger;
        /// <summary>
        /// Takes the wrapper's login result in Connect and is reset by Disconnect. Most query
        /// methods return empty or null while it is false, and the refresh thread runs only while
        /// it is true.
        /// </summary>
        private bool _connected;
        private bool _connectingInProgress;
        /// <summary>
        /// The time zone id the server's local timestamps are in. ToUTC looks it up with
        /// FindSystemTimeZoneById, and a null id leaves times unconverted.
        /// </summary>
        private readonly string _timeZoneID;
        /// <summary>
        /// Replaced on every Connect. The refresh thread compares its captured wrapper with this
        /// field to know when to stop.
        /// </summary>
        private APIWrapper _server;

        /// <summary>
        /// Raised synchronously on the thread of whichever wrapper callback or caller produced the
        /// event, so a slow handler holds up that callback.
        /// </summary>
        public event EventHandler<APIEvent> EventNotifier;

        /// <summary>
        /// Carries either the single changed classification or the live AlarmClasses dictionary
        /// itself, as chosen in SetAlarmClassifications.
        /// </summary>
        public event EventHandler<Dictionary<string, string>> SituationNotifier;

        /// <summary>
        /// Receives the key and last known name of an alarm class the server removed.
        /// </summary>
        public event EventHandler<AlarmClass> DeleteSituationNotifier;

        /// <summary>
        /// Maps alarm classification token to name. Filled by SetAlarmClassifications and read to
        /// name alarms in AddedOrUpdatedAlarm and GetAlarmList.
        /// </summary>
        public readonly Dictionary<string, string> AlarmClasses = new Dictionary<string, string>();
        /// <summary>
        /// Connection details are kept so that the parameterless Connect can log in again with the
        /// last values given.
        /// </summary>
        private string _host = "";
        private string _hrPort = "";
        private string _mgPort = "";
        private string _username = "";
        private string _password = "";

        /// <summary>
        /// Last known latch state for each access point token. Compared against new states to
        /// decide whether a change event fires, and read by GetACPState.
        /// </summary>
        private readonly Dictionary<string, ObjectState> DoorStateCache = new Dictionary<string, ObjectState>();
        /// <summary>
        /// Access point objects by token, used to name events. Filled by GetAccessControlPoints and
        /// by GetAccessControlPointName.
        /// </summary>
        private readonly Dictionary<string, AccessPoint> AccessPointCache = new Dictionary<string, AccessPoint>();


        /// <summary>
        /// Each timestamp covers its whole cache. MinValue makes the first age test exceed 30
        /// minutes, so the first lookup always fetches.
        /// </summary>
        private DateTime _acpCacheUpdateTime = DateTime.MinValue;
        private DateTime _acUserCacheUpdateTime = DateTime.MinValue;
        
        /// <summary>
        /// Token to name tables for outputs, inputs and readers. AddedOrUpdatedAlarm uses them to
        /// match an alarm's Location text back to a reader token.
        /// </summary>
        private Dictionary<string, string> OutputNames = new Dictionary<string, string>();
        private Dictionary<string, string> InputtNames = new Dictionary<string, string>();
        private Dictionary<string, string> ReaderNames = new Dictionary<string, string>();
        /// <summary>
        /// Door sets keyed by door number. When the same number occurs on two interfaces, only the
        /// last one loaded is kept.
        /// </summary>
        private Dictionary<int, DoorSet> DoorSets = new Dictionary<int, DoorSet>();
        /// <summary>
        /// Maps "FacilityCode:CardNumber", for example "12:3456", to the cardholder token so that
        /// access messages can name the user. The refresh thread clears and refills it while
        /// callbacks read it.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> _credentialpersonIDMapping = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// Cardholders by token. The refresh thread clears and reloads it, and
        /// GetAccessControlUserImage stores portraits in its entries as base64.
        /// </summary>
        private readonly ConcurrentDictionary<string, Cardholder> _acUserCache = new ConcurrentDictionary<string, Cardholder>();

        //mapping global sdk database for the accesspoints
        private readonly Dictionary<string, string> _accessPointOutputIDMapping = new Dictionary<string, string>();

        /// <summary>
        /// Only stores settings. Nothing contacts the server until Connect.
        /// </summary>
        public APIFacade(LogHelper logger, string TimeZoneID)
        {
            _logger = logger;
            _timeZoneID = TimeZoneID;
            _connected = false;
        }

        /// <summary>
        /// Used as EventSourceName and in log lines. The management port is not part of it, and
        /// before the first Connect the result is just ":".
        /// </summary>
        public string getConnectionString()
        {
            return $"{_host}:{_hrPort}";
        }

        #region Event_Handling
        /// <summary>
        /// The common exit for every event. It copies the alarm into an APIEvent, fills the access
        /// point and user names through the 30 minute caches, converts the server's local time to
        /// UTC and raises EventNotifier. With no subscriber nothing is done, not even the name
        /// lookups.
        /// </summary>
        private void _commsChannel_DataEventNotifier(object sender, EvraVikAccessAlarm e)
        {
            // Copied to a local so that the null check and the call see the same delegate, even if
            // a handler is removed in between.
            var onEventNotifier = EventNotifier;
            if (onEventNotifier != null)
            {
                APIEvent AEEvent = new APIEvent(e);

                if (!string.IsNullOrEmpty(e.AccessControlPointId))
                {
                    // When the point is not cached, this asks the server, so raising an event can
                    // wait on a network round trip.
                    AEEvent.AccessControlPointName = GetAccessControlPointName(e.AccessControlPointId);
                }

                if (!string.IsNullOrEmpty(e.AccessUserId))
                {
                    AEEvent.AccessUser = GetAccessControlUserName(e.AccessUserId);
                }

                // The APIEvent constructor does not copy Location or Priority, so they are set
                // here.
                AEEvent.Location = e.Location;
                AEEvent.Priority = e.Priority;

                // For example, 12:00 server time in a zone at UTC+1 with no daylight saving
                // becomes 11:00 UTC.
                AEEvent.TimeUTC = ToUTC(e.TimestampACSLocal, _timeZoneID);
                AEEvent.EventSourceName = getConnectionString();

                onEventNotifier(this, AEEvent);
            }
        }

        /// <summary>
        /// A MinValue time is taken as missing and replaced by DateTime.Now without conversion.
        /// Otherwise the time is read as wall clock time in the given zone and converted. With a
        /// null id, an unknown id, or a time that does not exist in that zone, the input comes back
        /// unchanged after the error is logged.
        /// </summary>
        private DateTime ToUTC(DateTime time, string TimeZoneID)
        {
            if (time == DateTime.MinValue)
            {
                return DateTime.Now;
            }

            try
            {
                // ConvertTimeToUtc throws when a time of kind Local is paired with a zone other
                // than the local one, so the kind is cleared first.
                DateTime time1 = DateTime.SpecifyKind(time, DateTimeKind.Unspecified);
                if (TimeZoneID != null)
                {
                    // FindSystemTimeZoneById throws for an unknown id, and ConvertTimeToUtc throws
                    // for a time skipped by a daylight saving change. Both land in the catch
                    // below.
                    return TimeZoneInfo.ConvertTimeToUtc(time1, TimeZoneInfo.FindSystemTimeZoneById(TimeZoneID));
                }
            }
            catch (Exception exc)
            {
                _logger.LogError("Failed to convert time to UTC. Exception: {0}", exc.Message);
            }

            return time;
        }

        /// <summary>
        /// Returns "First Last" for a cached cardholder, or the id itself when none is found. It
        /// refetches when the id is missing or the shared timestamp is over 30 minutes old. Because
        /// the timestamp is shared, any fetch resets the age for every cached user.
        /// </summary>
        private string GetAccessControlUserName(string userId)
        {
            if (!_acUserCache.ContainsKey(userId) || (DateTime.Now - _acUserCacheUpdateTime).TotalMinutes > 30)
            {
                Cardholder acUser = GetAccessControlUser(userId);
                // The entry is stored under the returned Token. The lookup below is by userId, so
                // it only hits when the two are equal. No user (not connected, or the call failed)
                // leaves the id as the name.
                if (acUser?.Token != null)
                {
                    _acUserCache[acUser.Token] = acUser;
                }
                // Updated even when no user came back, so the age test is reset by failed lookups
                // too.
                _acUserCacheUpdateTime = DateTime.Now;
            }

            if (_acUserCache.ContainsKey(userId))
            {
                // A null part joins as an empty string, so a holder with only a FirstName of "Ann"
                // yields "Ann ".
                return _acUserCache[userId].FirstName + " " + _acUserCache[userId].LastName;
            }

            return userId;
        }

        /// <summary>
        /// Uses the same 30 minute scheme as the user name lookup. The fetched point is stored
        /// under its own Token, so the cached name is found only when that Token equals
        /// deviceAddress; otherwise the address itself is returned.
        /// </summary>
        private string GetAccessControlPointName(string deviceAddress)
        {
            if (!AccessPointCache.ContainsKey(deviceAddress) || (DateTime.Now - _acpCacheUpdateTime).TotalMinutes > 30)
            {
                AccessPoint device = GetAccessControlPoint(deviceAddress);
                if(device != null)
                {
                    AccessPointCache[device.Token] = device;
                }
                _acpCacheUpdateTime = DateTime.Now;
            }

            if (AccessPointCache.ContainsKey(deviceAddress))
            {
                return AccessPointCache[deviceAddress].Name;
            }

            return deviceAddress;
        }
        #endregion 

        /// <summary>
        /// Raises a system event whose text reads, for host "acs1", "Access Control System [acs1]:
        /// Connected". TimeUTC takes DateTime.Now directly instead of going through ToUTC.
        /// </summary>
        private void SendConnectionEvent(bool connected)
        {
            var onEventNotifier = EventNotifier;
            if (onEventNotifier == null)
            {
                return;
            }
            APIEvent e = new APIEvent
            {
                DataType = DranetiaDataType.Event,
                Description = "Access Control System [" + _host + "]: " + (connected ? "Connected" : "Disconnected"),
                AlarmState = AlarmState.System,
                EventSourceName = getConnectionString(),
                TimeUTC = DateTime.Now
            };
            onEventNotifier(this, e);
        }

        /// <summary>
        /// Reconnects with the details from the last call. Before any call they are all empty
        /// strings.
        /// </summary>
        public bool Connect()
        {
            return Connect(_host, _hrPort, _mgPort, _username, _password);
        }

        /// <summary>
        /// Stores the details, replaces the wrapper, and after a successful login loads names, door
        /// sets, access points and cardholders, then starts the refresh thread. Returns the login
        /// result; a failure while loading devices is only logged, so it still returns true.
        /// </summary>
        public bool Connect(string host, string hrPort, string mgPort, string username, string password)
        {
            try
            {
                if (_connectingInProgress)
                {
                    LogVerbose("Connect {0}, Already in progress", getConnectionString());
                    return false;
                }
                // Stored before the attempt, so the parameterless Connect can retry with them even
                // after a failure.
                _host = host;
                _hrPort = hrPort;
                _mgPort = mgPort;
                _username = username;
                _password = password;

                LogVerbose("Start Connection to ACS: {0}", getConnectionString());


                // A reconnect logs the earlier wrapper out, so that it raises no more events.
                if (_server != null)
                {
                    Disconnect();
                }
                _server = new APIWrapper();


                // Each handler is a method of this class. The access, alarm and state handlers all
                // end in _commsChannel_DataEventNotifier.
                _server.SetAlarmClassifications += SetAlarmClassifications;
                _server.AddedOrUpdatedAlarm += AddedOrUpdatedAlarm;
                _server.AddedOrUpdatedAlarmClass += AddedOrUpdatedAlarmClass;
                _server.AddedOrUpdatedState += AddedOrUpdatedState;
                _server.AccessEvent += AccessEvent;
                _server.DeletedAlarmClass += DeletedAlarmClass;

                // If the wrapper throws instead, the catch calls Disconnect on the new wrapper,
                // which sets this back to false.
                _connected = _server.Connect(_host, _hrPort, _mgPort, _username, _password);
            }
            catch (Exception e)
            {
                LogError("Connect Exception: {0}", e.Message);
                Disconnect();
            }

            // The name tables are overwritten by token and never cleared, so entries from an
            // earlier connection remain.
            if (_connected)
            {
                try
                {
                    foreach (OutputPoint obj in _server.GetAllOutputPoints())
                    {
                        OutputNames[obj.Token] = obj.Name;
                    }

                    foreach (InputPoint obj in _server.GetAllInputPoints())
                    {
                        InputtNames[obj.Token] = obj.Name;
                    }

                    foreach (AccessPoint obj in _server.GetAllAccessPoints(0, int.MaxValue, int.MaxValue, ""))
                    {
                        ReaderNames[obj.Token] = obj.Name;
                    }

                    // Door sets from every interface end up in one table, which
                    // AddedOrUpdatedAlarm searches for readers on a latch or input.
                    foreach (Interface obj in _server.GetAllInterfaces())
                    {
                        foreach (DoorSet obj2 in _server.GetAllDoorSets(obj.Token))
                        {
                            DoorSets[obj2.DoorNumber] = obj2;
                        }
                    }

                    // Fills _accessPointOutputIDMapping, AccessPointCache and DoorStateCache. On
                    // the first connect the state cache is empty, so door states are only seeded
                    // and no change events fire.
                    GetAccessControlPoints(false);
                    //Get list of users - for mapping
                    var accessControlUsers = GetAccessControlUsers();
                    // GetAccessControlUsers already filled the card mapping from the list. Each
                    // user is then fetched on its own, which stores it in _acUserCache with its
                    // credentials.
                    foreach (Cardholder accessControlUser in accessControlUsers)
                    {
                        //This maps to the internal user database number
                        GetAccessControlUser(accessControlUser.Token);
                    }



                    //update the users, so it can catch personel that have user id for the hosted SDK. or personel that have changed
                    // The thread ends with its wrapper, so a reconnect does not add another.
                    APIWrapper server = _server;
                    // A new Thread is a foreground thread by default, so it keeps the process
                    // alive until its loop ends. It notices a replaced wrapper or a dropped flag
                    // within about 100 ms.
                    Thread personelupdater = new Thread(() =>
                    {
                        int iterator =0;
                        // 3000 passes of a 100 ms sleep make a refresh roughly every 300 seconds,
                        // plus the time each refresh takes. The first refresh comes only after a
                        // full wait, because users were just loaded.
                        const int _updatecycletime = 3000;
                        while (_connected && server == _server)
                        {

                            //Refresh the entire cache
                            if (iterator == _updatecycletime)
                            {
                                //update the users, due to a bug in the SDK framewotk the peresonel updates are not automaticly surfaced.
                                _acUserCache.Clear();
                                // Until the reload below finishes, access events find no card
                                // mapping and carry no user, and name lookups go back to the
                                // server.
                                _credentialpersonIDMapping.Clear();
                                //Get list of users - for mapping
                                var accessControlUsers2 = GetAccessControlUsers();
                                foreach (Cardholder accessControlUser in accessControlUsers2)
                                {
                                    //This maps to the internal user database number
                                    GetAccessControlUser(accessControlUser.Token);
                                }
                                iterator = 0;
                            }
                            iterator++;

                            Thread.Sleep(100);
                        }

                    });

                    if (personelupdater.ThreadState == ThreadState.Unstarted)
                    {
                        personelupdater.Start();
                    }
                }
                catch (Exception e)
                {
                    // Reached when any loading step throws. Later steps are skipped, leaving the
                    // tables partly filled while the connection stays up.
                    LogError("Failed to get devices. Exception: {0}", e.Message);
                }
            }
            return _connected;
        }

        /// <summary>
        /// Turns a card or door access message into an event. The user is found only through the
        /// "FacilityCode:CardNumber" mapping, so a card not among the loaded credentials gives an
        /// empty user id, and the name lookup is skipped.
        /// </summary>
        private void AccessEvent(AccessMessage message)
        {

            string accessUserId = "";
            string cardNumber = "";
            if (!string.IsNullOrEmpty(message.CardNumber))
            {
                cardNumber = message.CardNumber;
                if (_credentialpersonIDMapping.ContainsKey(message.FacilityCode + ":" + message.CardNumber))
                {
                    accessUserId = _credentialpersonIDMapping[message.FacilityCode + ":" + message.CardNumber];
                }
            }

            // AlarmTypeKey is the message's own token and AlarmTypeName its state text, not an
            // entry from AlarmClasses.
            _commsChannel_DataEventNotifier(null, new EvraVikAccessAlarm
            {
                AlarmId = "AccessEvent",
                AlarmState = AlarmState.Active, // Always set in New state
                TimestampACSLocal = message.OccurenceTime,
                Description = message.Description,
                AccessControlPointId = message.ObjectToken,
                DataType = DranetiaDataType.Status,
                AlarmClass = new AlarmClass
                {
                    AlarmTypeKey = message.Token,
                    AlarmTypeName = message.State.ToString()
                },
                AccessUserId = accessUserId,
                BadgeNumber = cardNumber

            });
        }

        /// <summary>
        /// Only output points that are the latch of a known access point (the mapping filled in
        /// GetAccessControlPoints) are handled, for every access point on that latch. The first
        /// state seen for a door only seeds DoorStateCache. An event fires only when a later state
        /// differs from the cached one.
        /// </summary>
        private void AddedOrUpdatedState(State obj)
        {
            if (obj.Type == ObjectType.OutputPoint)
            {
                //If it's mapped
                if (_accessPointOutputIDMapping.Any(x => x.Value == obj.ObjectToken))
                {
                    // Both readers of a door set share its latch, and each gets the new state.
                    foreach (KeyValuePair<string, string> _mapping in _accessPointOutputIDMapping.Where(x => x.Value == obj.ObjectToken).ToList())
                    {
                        if (DoorStateCache.ContainsKey(_mapping.Key) && DoorStateCache[_mapping.Key] != obj.ObjectState)
                        {
                            // The current local time is used and later passed through ToUTC with
                            // the server's zone. The description names the latch output token,
                            // while the access point token goes in AccessControlPointId.
                            _commsChannel_DataEventNotifier(null, new EvraVikAccessAlarm
                            {
                                AlarmId = "StateChange",
                                AlarmState = AlarmState.Active,
                                TimestampACSLocal = DateTime.Now,
                                Description = $"Access Point with id: {_mapping.Value} state changed to: {obj.ObjectState}",
                                AccessControlPointId = _mapping.Key,
                                DataType = DranetiaDataType.Status,
                                AlarmClass = new AlarmClass
                                {
                                    AlarmTypeKey = "SystemEvent",
                                    AlarmTypeName = obj.ObjectState.ToString()
                                }
                            });
                        }
                        DoorStateCache[_mapping.Key] = obj.ObjectState;
                    }
                }
            }
        }

        /// <summary>
        /// Adds or renames each classification; a token repeated in the list keeps its last name. A
        /// one-item list is then sent as just that entry, while an empty or longer list sends the
        /// whole table.
        /// </summary>
        private void SetAlarmClassifications(List<AlarmClassification> AlarmClassifications)
        {
            foreach (AlarmClassification item in AlarmClassifications)
            {
                if (!AlarmClasses.ContainsKey(item.Token))
                {
                    AlarmClasses.Add(item.Token, item.Name);
                }
                else
                {
                    AlarmClasses[item.Token] = item.Name;
                }
            }

            if (AlarmClassifications.Count == 1)
            {
                SituationNotifier?.Invoke(null, new Dictionary<string, string>
                {
                    {
                        AlarmClassifications.First().Token,
                        AlarmClassifications.First().Name
                    }
                });
            }
            else
            {
                SituationNotifier?.Invoke(null, AlarmClasses);
            }
        }

        /// <summary>
        /// A single class update is wrapped in a one-item list, so it takes the single-entry branch
        /// above.
        /// </summary>
        private void AddedOrUpdatedAlarmClass(AlarmClassification AlarmClass)
        {
            SetAlarmClassifications(new List<AlarmClassification>
            {
                AlarmClass
            });
        }

        /// <summary>
        /// Reads the name before removing the entry. An id missing from AlarmClasses makes the
        /// indexer throw KeyNotFoundException before any notification.
        /// </summary>
        private void DeletedAlarmClass(string AlarmClassId)
        {
            AlarmClass item = new AlarmClass
            {
                AlarmTypeKey = AlarmClassId,
                AlarmTypeName = AlarmClasses[AlarmClassId]
            };
            AlarmClasses.Remove(AlarmClassId);

            DeleteSituationNotifier?.Invoke(null, item);
        }

        /// <summary>
        /// Finds a reader for an alarm from its Location text, trying three matches in order. First
        /// an output whose name equals Location and is a door latch, then an input that is a door's
        /// Passback or DoorFrame, then a reader with that name. Each search keeps its last match,
        /// so with both readers of a door present, the one later in ReaderNames wins.
        /// </summary>
        private void AddedOrUpdatedAlarm(AlarmMessage Message)
        {
            string ReaderDeviceAddress = "";

            // A classification not yet received leaves the name null.
            AlarmClasses.TryGetValue(Message.AlarmClassificationToken, out string value);

            //When the event was triggered from a Lock, Lots of Locks through an AE under various readers
            foreach (KeyValuePair<string, string> OutputPoint in OutputNames)
            {
                if (OutputPoint.Value == Message.Location)
                {
                    foreach (KeyValuePair<int, DoorSet> DoorSet in DoorSets)
                    {
                        if (DoorSet.Value.Latch == OutputPoint.Key)
                        {
                            foreach (KeyValuePair<string, string> AccessPoint in ReaderNames)
                            {
                                if (AccessPoint.Key == DoorSet.Value.AccessPoint_1)
                                {
                                    ReaderDeviceAddress = AccessPoint.Key;
                                }
                                else if (AccessPoint.Key == DoorSet.Value.AccessPoint_2)
                                {
                                    ReaderDeviceAddress = AccessPoint.Key;
                                }
                            }
                        }
                    }
                }
            }

            // Tried only when no latch output matched the Location.
            if (ReaderDeviceAddress == "")
            {
                //When the event was triggered from an INPUT. Like a doorstrike button, from an AE on a door.

                foreach (KeyValuePair<string, string> OutputPoint in InputtNames)
                {
                    if (OutputPoint.Value == Message.Location)
                    {
                        foreach (KeyValuePair<int, DoorSet> DoorSet in DoorSets)
                        {
                            if (DoorSet.Value.Passback == OutputPoint.Key)
                            {
                                foreach (KeyValuePair<string, string> AccessPoint in ReaderNames)
                                {
                                    if (AccessPoint.Key == DoorSet.Value.AccessPoint_1)
                                    {
                                        ReaderDeviceAddress = AccessPoint.Key;
                                    }
                                    else if (AccessPoint.Key == DoorSet.Value.AccessPoint_2)
                                    {
                                        ReaderDeviceAddress = AccessPoint.Key;
                                    }
                                }
                                // A Passback match skips the DoorFrame test for the same door set.
                                continue;
                            }

                            if (DoorSet.Value.DoorFrame == OutputPoint.Key)
                            {
                                foreach (KeyValuePair<string, string> AccessPoint in ReaderNames)
                                {
                                    if (AccessPoint.Key == DoorSet.Value.AccessPoint_1)
                                    {
                                        ReaderDeviceAddress = AccessPoint.Key;
                                    }
                                    else if (AccessPoint.Key == DoorSet.Value.AccessPoint_2)
                                    {
                                        ReaderDeviceAddress = AccessPoint.Key;
                                    }
                                }
                            }

                        }
                    }
                }
            }

            // Used last. With several readers sharing the Location name, the last one enumerated
            // wins.
            if (ReaderDeviceAddress == "")
            {
                //When the event was triggered from a reader, Lots of readers through an AE on the readers.
                foreach (KeyValuePair<string, string> AccessPoint in ReaderNames)
                {
                    if (AccessPoint.Value == Message.Location)
                    {
                        ReaderDeviceAddress = AccessPoint.Key;
                    }
                }
            }

            // An empty ReaderDeviceAddress leaves the event without an access point, and its name
            // lookup is skipped.
            _commsChannel_DataEventNotifier(null, new EvraVikAccessAlarm
            {
                AlarmId = Message.Token,
                EventId = int.Parse(Message.AlarmClassificationToken),
                Location = Message.Location,
                Priority = Message.Priority,
                AlarmState = Message.State,
                Description = Message.Description,
                AlarmClass = new AlarmClass
                {
                    AlarmTypeName = value,
                    AlarmTypeKey = Message.AlarmClassificationToken
                },
                TimestampACSLocal = Message.OccurenceTime,
                DataType = DranetiaDataType.Alarm,
                AccessControlPointId = ReaderDeviceAddress
            });
        }

        /// <summary>
        /// Logs out the wrapper but keeps it and all caches. If the logout throws, _connected keeps
        /// its old value. With no wrapper yet, only the log line runs.
        /// </summary>
        public void Disconnect()
        {
            LogVerbose("Logging out from Server: {0}", getConnectionString());
            try
            {
                if (_server != null)
                {
                    _server.Disconnect();
                    _connected = false;
                }
            }
            catch (Exception e)
            {
                LogError("Logging out {0}: Disconnect Server Exception: {1}", getConnectionString(), e.ToString());
            }
        }

        /// <summary>
        /// The flag is tested first, so before any Connect, or after Disconnect, the wrapper is not
        /// asked.
        /// </summary>
        public bool IsConnected()
        {
            return _connected && _server.IsConnected();
        }

        /// <summary>
        /// Fetches all cardholders and records every credential as "FacilityCode:CardNumber" to the
        /// holder's token. When two holders share a card, the last one listed wins. Returns an
        /// empty list when not connected or when the fetch throws.
        /// </summary>
        public List<Cardholder> GetAccessControlUsers()
        {
            List<Cardholder> AccessControlUsers = new List<Cardholder>();
            try
            {
                if (!_connected)
                {
                    _logger.LogError("GetAccessControlUsers() Connection in progress");
                    return AccessControlUsers;
                }

                AccessControlUsers = _server.GetAllPersonnel(0, int.MaxValue, int.MaxValue);

                foreach (Cardholder item in AccessControlUsers)
                {
                    if (item.Credentials != null)
                    {
                        foreach (CardholderCredential credential in item.Credentials)
                        {
                            _credentialpersonIDMapping[credential.FacilityCode + ":" + credential.CardNumber] = item.Token;
                        }
                    }
                }

            }
            catch (Exception exc)
            {
                _logger.LogError("Failed to retrieve userlist: " + exc.Message);
            }
            return AccessControlUsers;
        }

        /// <summary>
        /// Returns the cached holder when there is one, and null when not connected. Otherwise it
        /// asks the server, caches the result under its Token and adds its credentials to the card
        /// mapping. On an exception it returns what AccessControlUser holds at that point, which is
        /// the empty Cardholder from the start if GetPersonnel itself failed.
        /// </summary>
        public Cardholder GetAccessControlUser(string id)
        {
            Cardholder AccessControlUser = new Cardholder();
            
            try
            {
                if(_acUserCache.ContainsKey(id))
                {
                    return _acUserCache[id];
                }

                if (!_connected)
                {
                    _logger.LogError("GetAccessControlUser() Connection in progress");
                    return null;
                }

                AccessControlUser = _server.GetPersonnel(id);

                // An existing entry under the same Token is kept, not replaced by the fresh copy.
                if (!_acUserCache.ContainsKey(AccessControlUser.Token))
                {
                    _acUserCache[AccessControlUser.Token] = AccessControlUser;
                }

                if (AccessControlUser.Credentials != null)
                {
                    foreach (CardholderCredential credential in AccessControlUser.Credentials)
                    {
                        _credentialpersonIDMapping[credential.FacilityCode + ":" + credential.CardNumber] = AccessControlUser.Token;
                    }
                }
            }
            catch (Exception exc)
            {
                _logger.LogError("Failed to retrieve userlist: " + exc.Message);
            }
            return AccessControlUser;
        }

        /// <summary>
        /// Reads only DoorStateCache, which GetAccessControlPoints, state callbacks and lock and
        /// unlock calls fill. It never queries the server.
        /// </summary>
        public ObjectState GetACPState(string acpId)
        {
            if (DoorStateCache.ContainsKey(acpId))
            {
                return DoorStateCache[acpId];
            }

            // default state for the door source is closed
            return ObjectState.Closed;
        }


        /// <summary>
        /// Only Acknowledged reaches the server, with a fixed comment. Every other state returns
        /// false without a call.
        /// </summary>
        public bool AlarmUpdate(string alarmId, AlarmState AlarmState)
        {
            _logger.LogDiagnostic($"AlarmUpdate({alarmId}, {AlarmState.ToString()})");
            try
            {
                if (AlarmState == AlarmState.Acknowledged)
                {
                    return _server.AcknowledgeAlarmMessage(alarmId, "Alarm actioned");
                }

            }
            catch (Exception exc)
            {
                _logger.LogError("Failed to update alarm state: " + exc.Message);
                return false;
            }

            return false;
        }

        /// <summary>
        /// Lists the server's alarms, named through AlarmClasses. Unlike live alarms, these carry
        /// no location, priority or access point. If a failure occurs partway through, the alarms
        /// already added are still returned.
        /// </summary>
        public List<EvraVikAccessAlarm> GetAlarmList()
        {
            List<EvraVikAccessAlarm> AccessEventList = new List<EvraVikAccessAlarm>();
            try
            {
                foreach (AlarmMessage alarm in _server.GetAllAlarmMessages())
                {
                    AlarmClasses.TryGetValue(alarm.AlarmClassificationToken, out string value);
                    AccessEventList.Add(new EvraVikAccessAlarm
                    {
                        AlarmId = alarm.Token,
                        TimestampACSLocal = alarm.OccurenceTime,
                        AlarmState = alarm.State,
                        Description = alarm.Description,
                        AlarmClass = new AlarmClass
                        {
                            AlarmTypeKey = alarm.AlarmClassificationToken,
                            AlarmTypeName = value
                        }
                    });
                }
            }
            catch (Exception exc)
            {
                _logger.LogError("Failed to retrieve alarms: " + exc.Message);
            }

            return AccessEventList;
        }

        /// <summary>
        /// Returns only the id, time and state. It returns null when the call throws, including
        /// when the server returns no alarm and the property read fails.
        /// </summary>
        public EvraVikAccessAlarm GetAlarmById(string alarmId)
        {
            try
            {
                AlarmMessage alarm = _server.GetAlarmMessage(alarmId);
                return new EvraVikAccessAlarm
                {
                    AlarmId = alarm.Token,
                    TimestampACSLocal = alarm.OccurenceTime,
                    AlarmState = alarm.State
                };
            }
            catch (Exception exc)
            {
                _logger.LogError("Failed to retrieve alarm: " + exc.Message);
            }

            return null;
        }
        /// <summary>
        /// Needs the wrapper created by Connect: there is no null check or catch here, unlike the
        /// other calls.
        /// </summary>
        public void TriggerSituationUpdate()
        {
            _server.TriggerSituationUpdate();
        }

        /// <summary>
        /// A point mapped to a latch is locked through that output, and the latch state is then
        /// read back into DoorStateCache. That lets GetACPState answer at once, and a later state
        /// callback with the same value fires no event. Unmapped points use the access point lock
        /// with no cache update. Any exception returns false.
        /// </summary>
        public bool AccessControlPointLock(string acpId)
        {
            try
            {
                if (_accessPointOutputIDMapping.ContainsKey(acpId))
                {
                    string outputToken = _accessPointOutputIDMapping[acpId];
                    if (!_server.OutputPointLock(outputToken))
                    {
                        return false;
                    }

                    State getOutputState = _server.GetOutputPointState(outputToken);

                    if (getOutputState != null)
                    {
                        DoorStateCache[acpId] = getOutputState.ObjectState;
                    }

                    return true;
                }

                if (!_server.AccessPointLock(acpId))
                {
                    return false;
                }
                return true;
            }
            catch (Exception exc)
            {
                _logger.LogError("Exception while locking acces point:" + exc.Message);
            }
            return false;
        }

        /// <summary>
        /// Mirrors AccessControlPointLock, using the unlock calls of the wrapper.
        /// </summary>
        public bool AccessControlPointUnLock(string acpId)
        {
            try
            {
                if (_accessPointOutputIDMapping.ContainsKey(acpId))
                {
                    string outputToken = _accessPointOutputIDMapping[acpId];
                    if (!_server.OutputPointUnlock(outputToken))
                    {
                        return false;
                    }

                    State getOutputState = _server.GetOutputPointState(outputToken);

                    if (getOutputState != null)
                    {
                        DoorStateCache[acpId] = getOutputState.ObjectState;

                    }
                    return true;
                }

                if (!_server.AccessPointUnlock(acpId))
                {
                    return false;
                }

                return true;

            }
            catch (Exception exc)
            {
                _logger.LogError("Exception while unlocking access point:" + exc.Message);
            }

            return false;
        }

        /// <summary>
        /// Walks every door set of every interface. For each reader slot that is set, it fetches
        /// the access point, records the latch state, maps the reader to the door's Latch and
        /// caches the point. It returns empty when not connected, and calls Disconnect when the
        /// wrapper reports itself disconnected. An exception stops the walk and returns what was
        /// collected so far.
        /// </summary>
        public List<AccessPoint> GetAccessControlPoints(bool verbose)
        {
            List<AccessPoint> AccessControlPoints = new List<AccessPoint>();

            if (!_connected)
            {
                _logger.LogError("GetAccessControlPoints() Connection in progress");
                return AccessControlPoints;
            }

            try
            {
                if (_server == null)
                {
                    _logger.LogError("GetAccessControlPoints() Server Not connected");
                    Disconnect();
                    return AccessControlPoints;
                }

                if (!_server.IsConnected())
                {
                    _logger.LogError("GetAccessControlPoints() Server Not connected");
                    Disconnect();
                    return AccessControlPoints;
                }

                if (verbose)
                {
                    _logger.LogDiagnostic("Get list Doors: ");
                }
                foreach (Interface Interface in _server.GetAllInterfaces())
                {
                    List<DoorSet> DoorsList = _server.GetAllDoorSets(Interface.Token);
                    if (verbose)
                    {
                        _logger.LogDiagnostic("Got doors: {0}, Count: {1}", DoorsList != null ? "OK" : "Failed", DoorsList == null ? 0 : DoorsList.Count);
                    }

                    // A null door list is logged as "Failed" above but then throws here, which
                    // ends the walk through the outer catch.
                    foreach (DoorSet Door in DoorsList)
                    {
                        // A slot value of "0" is treated the same as an empty slot.
                        if (!string.IsNullOrEmpty(Door.AccessPoint_1) && Door.AccessPoint_1 != "0")
                        {
                            AccessPoint device = _server.GetAccessPoint(Door.AccessPoint_1);


                            try
                            {
                                // The state is read even when the access point fetch returned
                                // null; the mapping and cache entries below need a non-null
                                // device.
                                State objectState = _server.GetOutputPointState(Door.Latch);
                                if (objectState != null)
                                {
                                    // Only the first reader's slot raises a change event; the
                                    // second reader's state below is just overwritten.
                                    if (DoorStateCache.ContainsKey(Door.AccessPoint_1) && DoorStateCache[Door.AccessPoint_1] != objectState.ObjectState)
                                    {
                                        _commsChannel_DataEventNotifier(null, new EvraVikAccessAlarm
                                        {
                                            AlarmId = "StateChange",
                                            AlarmState = AlarmState.Active,
                                            TimestampACSLocal = DateTime.Now,
                                            Description = String.Format("{0} state changed to: {1}", device?.Name, objectState.ObjectState),
                                            AccessControlPointId = Door.AccessPoint_1,
                                            DataType = DranetiaDataType.Status,
                                            AlarmClass = new AlarmClass
                                            {
                                                AlarmTypeKey = "SystemEvent",
                                                AlarmTypeName = objectState.ObjectState.ToString()
                                            }
                                        });
                                    }
                                    DoorStateCache[Door.AccessPoint_1] = objectState.ObjectState;
                                }
                            }
                            catch (Exception exc)
                            {
                                _logger.LogError("Failed to get door's state with ID: [" + Door.Latch + "]. Exception: " + exc.Message);
                            }

                            // A reader whose lookup returned null gets no latch mapping, so its
                            // lock calls go the unmapped way and its latch callbacks are ignored.
                            if (device != null)
                            {
                                if (!_accessPointOutputIDMapping.ContainsKey(Door.AccessPoint_1))
                                {
                                    _accessPointOutputIDMapping.Add(Door.AccessPoint_1, Door.Latch);
                                }
                                else
                                {
                                    _accessPointOutputIDMapping[Door.AccessPoint_1] = Door.Latch;
                                }

                                if (!AccessPointCache.ContainsKey(Door.AccessPoint_1))
                                {
                                    AccessPointCache.Add(Door.AccessPoint_1, device);
                                }
                                else
                                {
                                    AccessPointCache[Door.AccessPoint_1] = device;
                                }
                                AccessControlPoints.Add(device);
                            }
                        }

                        // Same steps for the door's second reader, sharing the same Latch output
                        // as the first.
                        if (!string.IsNullOrEmpty(Door.AccessPoint_2) && Door.AccessPoint_2 != "0")
                        {
                            AccessPoint device = _server.GetAccessPoint(Door.AccessPoint_2);
                            try
                            {
                                State objectState = _server.GetOutputPointState(Door.Latch);
                                if (objectState != null)
                                {
                                    DoorStateCache[Door.AccessPoint_2] = objectState.ObjectState;
                                }
                            }
                            catch (Exception exc)
                            {
                                _logger.LogError("Failed to get door's state with ID: [" + Door.Latch + "]. Exception: " + exc.Message);
                            }

                            if (device != null)
                            {
                                if (!_accessPointOutputIDMapping.ContainsKey(Door.AccessPoint_2))
                                {
                                    _accessPointOutputIDMapping.Add(Door.AccessPoint_2, Door.Latch);
                                }
                                else
                                {
                                    _accessPointOutputIDMapping[Door.AccessPoint_2] = Door.Latch;
                                }
                                if (!AccessPointCache.ContainsKey(Door.AccessPoint_2))
                                {
                                    AccessPointCache.Add(Door.AccessPoint_2, device);
                                }
                                else
                                {
                                    AccessPointCache[Door.AccessPoint_2] = device;
                                }
                                AccessControlPoints.Add(device);
                            }
                        }

                    }
                }

            }
            catch (Exception exc)
            {
                _logger.LogError("Failed to retrieve access points: " + exc.Message);
            }

            return AccessControlPoints;
        }

        /// <summary>
        /// Looks up a single point with the same connection checks. It returns null when not
        /// connected, when the wrapper reports disconnected (after calling Disconnect), when
        /// nothing is found, or on an exception.
        /// </summary>
        public AccessPoint GetAccessControlPoint(string id, bool verbose = false)
        {
            if (!_connected)
            {
                _logger.LogError("GetAccessControlPoint() Connection in progress");
                return null;
            }

            try
            {

                if (_server == null)
                {
                    _logger.LogError("GetAccessControlPoint() Server Not connected");
                    Disconnect();
                    return null;
                }

                if (!_server.IsConnected())
                {
                    _logger.LogError("GetAccessControlPoint() Server Not connected");
                    Disconnect();
                    return null;
                }

                if (verbose)
                {
                    _logger.LogDiagnostic("Get access point. Id: [{0}].", id);
                }

                AccessPoint AccessPoint = _server.GetAccessPoint(id);

                if (AccessPoint != null)
                {
                    return AccessPoint;
                }
            }
            catch (Exception exc)
            {
                _logger.LogError("Failed to retrieve access point: " + exc.Message);
            }

            return null;
        }

        /// <summary>
        /// Serves a cached portrait, which is stored base64 on the cardholder. Otherwise it
        /// refetches the holder, replacing any cached entry, stores the photo bytes as base64 and
        /// decodes them back. Returns null when not connected or on failure.
        /// </summary>
        public byte[] GetAccessControlUserImage(string acUserId)
        {
            if (_acUserCache.ContainsKey(acUserId) && !string.IsNullOrEmpty(_acUserCache[acUserId].CardholderPortrait))
            {
                return Convert.FromBase64String(_acUserCache[acUserId].CardholderPortrait);
            }

            if (!_connected)
            {
                _logger.LogError("GetAccessControlUserImage() Connection in progress");
                return null;
            }

            try
            {
                // Stored under the requested id, not the Token the server returned.
                _acUserCache[acUserId] = _server.GetPersonnel(acUserId);
                _acUserCache[acUserId].CardholderPortrait = Convert.ToBase64String(_server.GetPersonnelPhoto(acUserId));

                return Convert.FromBase64String(_acUserCache[acUserId].CardholderPortrait);
            }
            catch (Exception exc)
            {
                _logger.LogError("Failed to retrieve personnel photo. Exception: " + exc.Message);
            }

            return null;
        }

        /// <summary>
        /// Diagnostic level, used for connection progress lines.
        /// </summary>
        private void LogVerbose(string format, params object[] args)
        {
            _logger.LogDiagnostic(format, args);
        }

        /// <summary>
        /// Messages sent through this helper are written at warning level, while other paths call
        /// _logger.LogError directly.
        /// </summary>
        private void LogError(string format, params object[] args)
        {
            _logger.LogWarning(format, args);
        }



        /// <summary>
        /// The event handed to subscribers. It extends the alarm with a UTC time, the access point
        /// and user names, and the connection string of its source.
        /// </summary>
        public class APIEvent : EvraVikAccessAlarm
        {
            public DateTime TimeUTC;
            public string AccessControlPointName { get; set; }
            public string AccessUser { get; set; }
            public string EventSourceName = "";

            public APIEvent() { }
            /// <summary>
            /// Copies the base fields into a new AlarmClass and a new Parameters dictionary, so
            /// edits to the event do not reach the source alarm. A source with a null AlarmClass
            /// throws NullReferenceException here.
            /// </summary>
            public APIEvent(EvraVikAccessAlarm alarm)
            {
                AccessControlPointId = alarm.AccessControlPointId;
                AccessUserId = alarm.AccessUserId;
                AlarmId = alarm.AlarmId;
                EventId = alarm.EventId;
                AlarmState = alarm.AlarmState;
                AlarmClass = new AlarmClass
                {
                    AlarmTypeKey = alarm.AlarmClass.AlarmTypeKey,
                    AlarmTypeName = alarm.AlarmClass.AlarmTypeName
                };
                BadgeNumber = alarm.BadgeNumber;
                DataType = alarm.DataType;
                Description = alarm.Description;
                if (alarm.Parameters != null)
                {
                    Parameters = new Dictionary<string, string>();
                    foreach (var param in alarm.Parameters.Keys)
                    {
                        Parameters[param] = alarm.Parameters[param];
                    }
                }
                TimestampACSLocal = alarm.TimestampACSLocal;
            }

            /// <summary>
            /// TimeUTC uses the sortable "s" format, which has no zone suffix. Each parameter is
            /// then appended as ", key: value" in dictionary order.
            /// </summary>
            public override string ToString()
            {
                string message = string.Format("Description: {0}, AlarmType: {1}, TimeUTC: {2}, AlarmState: {3}",
                    Description, AlarmClass?.AlarmTypeName, TimeUTC.ToString("s"), AlarmState.ToString());
                if (Parameters != null)
                {
                    foreach (var param in Parameters.Keys)
                    {
                        message = message + string.Format(", {0}: {1}", param, Parameters[param]);
                    }
                }
                return message;
            }
        };
    }
}
