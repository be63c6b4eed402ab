/*
 * Wraps one VXSystem session for the server integration. InitConnection saves the credentials,
 * creates the session, sets the global log path and logs in. On the first success it starts a
 * background thread that refreshes the session every five seconds and rebuilds it through
 * Reconnect when a refresh fails or throws. Callers then use RegisterAccessControlDevice to set
 * the integration id, which situation registration and alarm injection stamp onto their data and
 * several lookups filter on. Device and user changes run under _vxSystemLock, while situation,
 * event and camera calls use the connection without it. Dispose stops the loop and ends the
 * session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CPPCli;
using Dranetia.EvraVik.Common.Utilities;
using System.Threading;
using System.Reflection;
using Newtonsoft.Json;

namespace Dranetia.EvraVik.Server.IxriVo
{
    /// <summary>
    /// Most public methods read the connection field directly and throw or return null when it is
    /// null. The caller must call InitConnection before using them.
    /// </summary>
    public class DranetiaAPIFacade : IDisposable
    {
        #region Local Variables

        /// <summary>
        /// Prefix segment for every situation type this class builds, as
        /// "external/&lt;Company&gt;/&lt;type&gt;". Because it is public and static, changing it
        /// changes which situations every instance finds and creates.
        /// </summary>
        public static string Company = "Siemens";

        private readonly LogHelper _logger;
        /// <summary>
        /// The constructor replaces this value with its logFolder argument. InitConnection passes
        /// it to VxGlobal.SetLogPath before each login.
        /// </summary>
        private readonly string LogPath = @"C:\";
        /// <summary>
        /// Set to true only after a successful login and cleared by Reconnect. A failed
        /// InitConnection does not set it back, so it can stay true if the first call succeeded.
        /// </summary>
        private bool _connectedOK = false;
        /// <summary>
        /// Loop condition and exception filter for KeepAlive. Only Dispose clears it.
        /// </summary>
        private bool StayConnected = true;
        /// <summary>
        /// Serializes the device and user methods against each other. The keep-alive thread and the
        /// situation and event methods do not take it.
        /// </summary>
        private readonly object _vxSystemLock = new object();
        /// <summary>
        /// Empty until RegisterAccessControlDevice finds or adds this integration's
        /// access-controller device. RegisterSituation refuses to run while it is empty.
        /// InjectAlarm stamps it as the source device, and SituationExists,
        /// IntegratedSituationExists and GetEvents compare against it.
        /// </summary>
        private string _integrationId = "";
        private VXSystem connection;
        /// <summary>
        /// Together with _hardwareModel, this marks devices as belonging to this integration.
        /// DeleteAllAccessControllers removes only matching devices, and
        /// RegisterAccessControlDevice replaces a device at the same IP whose vendor or model
        /// differs.
        /// </summary>
        private const string _hardwareVendor = "Siemens";
        private const string _hardwareModel = "EvraVik";
        /// <summary>
        /// Created in the constructor but started only by the first successful login in
        /// InitConnection, so it never runs if no login succeeds.
        /// </summary>
        private readonly Thread KeepAliveThread;
        /// <summary>
        /// _server through _licenseKey keep the last arguments given to InitConnection, so
        /// Reconnect can rebuild the session without the caller.
        /// </summary>
        private string _server;
        private int _port;
        private string _user;
        private string _pass;
        private bool _useSSL;
        private string _licenseKey;
        public bool ConnectedOK
        {
            get { return _connectedOK; }
            set { _connectedOK = value; }
        }

        /// <summary>
        /// Handler supplied to the constructor. InitEventListening both attaches it to SystemEvent
        /// and passes it to SubscribeToEventsByType.
        /// </summary>
        public VXSystem.EventDelegate SystemEvents { get; private set; }

        #endregion

        /// <summary>
        /// Does not connect. The expected order is InitConnection, then InitEventListening and
        /// RegisterAccessControlDevice, and finally Dispose.
        /// </summary>
        public DranetiaAPIFacade(LogHelper logger, VXSystem.EventDelegate eventDelegate, string logFolder)
        {
            _logger = logger;
            SystemEvents = eventDelegate;
            LogPath = logFolder;
            KeepAliveThread = new Thread(KeepAlive);
        }

        /// <summary>
        /// Runs on KeepAliveThread. Each pass sleeps five seconds and then checks the session, so
        /// the first check happens five seconds after the first login. If reconnecting keeps
        /// failing, the connection stays null and a new attempt follows every five seconds.
        /// </summary>
        public void KeepAlive()
        {
            while (StayConnected)
            {
                try
                {
                    Thread.Sleep(5000);
                    if( connection == null)
                    {
                        // The connection is null here only after an earlier Reconnect failed,
                        // because the thread starts only after a connection exists.
                        Reconnect();
                    }
                    else if(Results.Value.OK != connection.Refresh())
                    {
                       // Any Refresh result other than OK counts as a lost session.
                       Reconnect();
                    }
                }
                catch when (StayConnected)
                {
                    // After any exception the loop reconnects and goes on, so the thread keeps
                    // running until StayConnected is cleared; the abort from Dispose is not caught.
                    Reconnect();
                }
            }
        }
        private void Reconnect()
        {
            _logger.LogDiagnostic("DranetiaAPIFacade.Reconnect -> Restarting Connection.", null);
            // Clearing the connection first is required, because InitConnection does nothing when
            // a connection already exists. The old session is ended with it.
            connection?.Dispose();
            connection = null;
            ConnectedOK = false;
            // The result is discarded. On failure the connection stays null and the next loop pass
            // tries again with the same saved parameters.
            InitConnection(_server, _port, _user, _pass, _useSSL, _licenseKey);
            // The new session hears VX events as the first one did.
            if (connection != null)
            {
                InitEventListening();
            }
        }
        /// <summary>
        /// The parameters are saved before any other step, so even a failed call changes what
        /// Reconnect uses later. The steps are: create VXSystem, set the log path, then log in. A
        /// failure at either of the last two steps disposes the new connection and returns that
        /// step's result. An exception while creating it is logged and returns SYSTEM_ERROR.
        /// </summary>
        public Results.Value InitConnection(string server, int port, string user, string pass, bool useSSL, string licenseKey)
        {
            _server = server;
            _port = port;
            _user = user;
            _pass = pass;
            _useSSL = useSSL;
            _licenseKey = licenseKey;
            var setLogPathSuccess = Results.Value.FAIL;
            _logger.LogDiagnostic("DranetiaAPIFacade.InitConnection", null);
            // Every step is skipped when a session already exists.
            if (connection == null)
            {
                try
                {
                    connection = new VXSystem(server, port, useSSL, licenseKey);
                }catch ( Exception e)
                {
                    _logger.LogError("Exception: " + e?.ToString());
                    return Results.Value.SYSTEM_ERROR;
                }
                // The log path is set after the VXSystem is created and before login. A result
                // other than OK aborts the connection.
                setLogPathSuccess = VxGlobal.SetLogPath(LogPath);
                if ( setLogPathSuccess == Results.Value.OK)
                {
                    var result = connection.Login(user, pass);

                    // ALREADY_LOGGED_IN is treated like OK, and that value is returned to the
                    // caller as it is.
                    if (result == Results.Value.OK || result == Results.Value.ALREADY_LOGGED_IN)
                    {
                        ConnectedOK = true;
                        // The keep-alive starts with the first connection; its own reconnects
                        // come back here and find it running.
                        if (KeepAliveThread.ThreadState == ThreadState.Unstarted)
                        {
                            KeepAliveThread.Start();
                        }
                        return result;
                    }

                    _logger.LogDiagnostic("DranetiaAPIFacade.InitConnection -> Failed to login.", null);
                    // Disposing and nulling lets a later call, or the keep-alive loop, start again
                    // from a clean state.
                    connection.Dispose();
                    connection = null;
                    return result;
                }
                else
                {
                    _logger.LogDiagnostic("DranetiaAPIFacade.InitConnection -> Failed to setup log path.", null);
                    connection.Dispose();
                    connection = null;
                    return setLogPathSuccess;
                }
                
            }
            // Reached only when a connection already existed. The live session is left untouched
            // and the caller gets SYSTEM_ERROR, although the saved parameters were overwritten
            // above.
            return Results.Value.SYSTEM_ERROR;

        }

        /// <summary>
        /// The subscription is built from the situation list returned at this moment. Any
        /// exception, including one from a null connection, is logged and swallowed, so the caller
        /// gets no failure signal.
        /// </summary>
        public void InitEventListening()
        {
            try
            {
                connection.SystemEvent += SystemEvents;
                var Situations = connection.GetSituations();
                connection.SubscribeToEventsByType(SystemEvents, Situations);
            }
            catch (Exception e)
            {
                _logger.LogError("InitEventListening. {0}", e.ToString());
            }
        }

        /// <summary>
        /// Matches situations by name against the dictionary's values and ignores its keys. For
        /// example, values {"Door Forced", "Door Held"} delete every situation named either one. A
        /// null argument returns at once. An exception stops the remaining deletions and is logged
        /// only as a warning.
        /// </summary>
        public void UnregisterSituations(Dictionary<string, string> SituationNames = null)
        {

          
            if (SituationNames == null)
                return;

            // For each Situation, check if it originated from us
            try
            {
                foreach (var situation in connection.GetSituations())
                {
                    foreach (var D in SituationNames.Values)
                    {
                        if (situation.Name == D)
                        {
                            var success = connection.DeleteSituation(situation);
                            // A failed delete is not logged, and the loop goes on with the next
                            // name.
                            if (success == Results.Value.OK)
                                _logger.LogInfo("Deleted Situation: " + situation.Name);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogWarning("UnregisterSituations Ex: {0}", e.ToString());
            }
        }

        /// <summary>
        /// Deletes every situation whose SourceDeviceId equals deviceID, whatever its name or type.
        /// Each failed delete is logged with its result, and an exception ends the loop.
        /// </summary>
        public void UnregisterSituationsByDeviceId(string deviceID)
        {
            // For each Situation, check if it originated from us based on deviceId
            try
            {
                // ToList takes the matches before any DeleteSituation call, so the deletes do not
                // run while GetSituations' result is still being enumerated.
                foreach (var situation in connection.GetSituations().Where(x => x.SourceDeviceId == deviceID).ToList() )
                {
                    var result = connection.DeleteSituation(situation);
                    if (result == Results.Value.OK)
                    {
                        _logger.LogInfo("Deleted Situation: " + situation.Name);
                    }
                    else
                    {
                        _logger.LogInfo("DranetiaAPIFacade.UnregisterSituationsByDeviceId: Name: {0}, Type: {1} - Result: {2}.", situation.Name, situation.Type, result.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogWarning("UnregisterSituations Ex: {0}", e.ToString());
            }
        }

        /// <summary>
        /// No try block here. A null type, a null connection or a library exception reaches the
        /// caller. Returns true only when the situation was found and the delete returned OK.
        /// </summary>
        public bool UnregisterSituation(string situationType)
        {
            // A type without a slash gets the prefix, so "DoorForced" becomes
            // "external/<Company>/DoorForced". A type that already has a slash, such as "x/y", is
            // used unchanged.
            situationType = situationType.Contains("/") ? situationType : "external/" + Company + "/" + situationType;

            var Situation = connection.GetSituationByType(situationType);
            if (Situation != null)
            {
                var result = connection.DeleteSituation(Situation);
                if (result == Results.Value.OK)
                {
                    _logger.LogInfo("Deleted Situation: " + Situation.Name);
                }
                else
                {
                    _logger.LogInfo("DranetiaAPIFacade.UnregisterSituation: Name: {0}, Type: {1} - Result: {2}.", Situation.Name, Situation.Type, result.ToString());
                }

                return result == Results.Value.OK;
            }

            return false;
        }
        
        /// <summary>
        /// Uses the same type expansion as UnregisterSituation, but reports true only for a
        /// situation created under this integration's current id.
        /// </summary>
        public bool SituationExists(string SituationType)
        {

            SituationType = SituationType.Contains("/") ? SituationType : "external/" + Company + "/" + SituationType;
            var Situation = connection.GetSituationByType(SituationType);
            if( Situation != null)
            {
                if (Situation.SourceDeviceId == _integrationId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike SituationExists, this returns a matching situation whatever device it came from,
        /// and null when none matches.
        /// </summary>
        public CPPCli.Situation GetSituation(string SituationType)
        {
            SituationType = SituationType.Contains("/") ? SituationType : "external/" + Company + "/" + SituationType;
            var Situation = connection.GetSituationByType(SituationType);
            if (Situation != null)
            {
                return Situation;
            }

            return null;
        }

        /// <summary>
        /// Matches by Name, not Type, and applies no prefix. Only situations whose source is this
        /// integration are considered.
        /// </summary>
        public bool IntegratedSituationExists(string SituationName)
        {
            var Situations = connection.GetSituations().Where(x => x.SourceDeviceId == _integrationId).ToList();
            if (Situations.Any(x=> x.Name == SituationName))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false without contacting the connection until RegisterAccessControlDevice has
        /// set the integration id. The type is always prefixed, even when it already contains a
        /// slash, so "x/y" becomes "external/&lt;Company&gt;/x/y". Use the bare suffix so that the
        /// lookup methods find it again.
        /// </summary>
        public bool RegisterSituation(string Name, string SituationType, ServerSettings.AlarmSeverities Severity,
            bool IsACKNeeded, bool UseAudible, int AudibleDelay, int AudiblePlayCount)
        {
            
            if ( String.IsNullOrEmpty(_integrationId)) {
                return false;
            }
            var newSituation = new NewSituation
            {
                IsAckNeeded = IsACKNeeded,
                AudibleLoopDelay = AudibleDelay,
                ShouldAudiblyNotify = UseAudible,
                AudiblePlayCount = AudiblePlayCount,
                AutoAcknowledge = IsACKNeeded ? -1 : 0,
                ShouldExpandBanner = true,
                ShouldLog = true,
                Name = Name,
                ShouldNotify = true,
                Severity = (int)Severity,
                SourceDeviceId = _integrationId,
                Type = string.Format("external/{0}/{1}", Company, SituationType),
            };

            // ALREADY_EXISTS counts as success, so calling this again with the same situation
            // returns true.
            var result = connection.AddSituation(newSituation);
            if (result == Results.Value.OK || result == Results.Value.ALREADY_EXISTS)
            {
                _logger.LogInfo("Added Situation: " + Name);
            }
            else
            {
                _logger.LogWarning("DranetiaAPIFacade.RegisterSituation: Name: {0}, SourceDeviceID: {1}, SituationType: {2} - Result: {3}",
                    newSituation.Name, newSituation.SourceDeviceId, newSituation.Type, result.ToString());
            }

            return result == Results.Value.OK || result == Results.Value.ALREADY_EXISTS;
        }

        /// <summary>
        /// SituationType is passed through unchanged, so the caller must give the full
        /// "external/..." type, unlike in the situation lookup methods. Both collections must be
        /// non-null, because the loop and the Count check dereference them. Returns true only for
        /// an OK result.
        /// </summary>
        public bool InjectAlarm(string GeneratorDeviceID, string SituationType, DateTime timestampLocal, List<KeyValuePair<string,string>> propertyList, Dictionary<string, string> dataProperties)
        {

            // Any timestamp before the year 2000 is replaced with the current local time and
            // logged as a warning. For example, DateTime.MinValue is sent as DateTime.Now.
            if ( timestampLocal.Year < 2000 )
            {
                _logger.LogWarning("DranetiaAPIFacade.InjectAlarm: {0}, {1}, Detected incorrect time: {2}. Using Local: {3}", 
                    GeneratorDeviceID, SituationType, timestampLocal.ToString("s"), DateTime.Now.ToString("s"));
                timestampLocal = DateTime.Now;
            }

            var eventToInject = new NewEvent
            {
                GeneratorDeviceId = GeneratorDeviceID,
                SituationType = SituationType,
                SourceDeviceId = _integrationId,
                Time = timestampLocal,
            };

            var _Properties = new List<KeyValuePair<string, string>>();

            // The copy means the "_data" entry added below never changes the caller's list.
            foreach (var prop in propertyList)
            {
                _Properties.Add(prop);
            }

            // The whole dictionary is sent as a single property. For example, {"zone":"3"} becomes
            // ("_data", "{\"zone\":\"3\"}") using Newtonsoft.Json.
            if (dataProperties.Count > 0)
            {
                var jval = JsonConvert.SerializeObject(dataProperties);
                var kv = new KeyValuePair<string, string>("_data", jval);
                _Properties.Add(kv);
            }
            // Properties is set only when there is at least one entry. With none, the NewEvent
            // keeps its default value.
            if (_Properties.Count > 0)
            {
                eventToInject.Properties = _Properties;
            }
            var result = connection.InjectEvent(eventToInject);

            _logger.LogDiagnostic("DranetiaAPIFacade.InjectEvent: {0}, {1}, {2}. Result: {3}", GeneratorDeviceID, SituationType, timestampLocal.ToString("s"), result.ToString());
            return result == Results.Value.OK;
        }

        /// <summary>
        /// Returns the first matching event or null. It does not check SourceDeviceId, so events
        /// injected by other sources with the same generator id can match.
        /// </summary>
        public Event GetAlarm(string connectionString, string SituationType, DateTime alarmDateTime, string alarmId)
        {
            var TimestampLocal = alarmDateTime;
            
            string source = string.Format("external/{0}/{1}", Company, SituationType);
            // The window runs from 1440 minutes (24 hours) before alarmDateTime to 5 minutes after
            // it. For 10:00, that is 10:00 the previous day to 10:05. The DateTime values are
            // boxed as ValueType for the SearchEvents signature.
            var events = connection.SearchEvents(source, (ValueType)TimestampLocal.AddMinutes(-1440.0), (ValueType)TimestampLocal.AddMinutes(5.0));

            // The generator id must equal "<connectionString>#<alarmId>". For example, "door1" and
            // "42" match only "door1#42". The "#Info" exclusion then removes nothing more, since
            // an exact match to that string already decides.
            var EventFromCore = events
                .Where(x =>
                 !x.GeneratorDeviceId.Contains("#Info")
                && x.GeneratorDeviceId == string.Format("{0}#{1}", connectionString, alarmId))
                .FirstOrDefault();

            return EventFromCore;
        }
        

        /// <summary>
        /// The search runs from DateTime.MinValue to now, so it covers the whole stored history for
        /// that type. Returns an empty list when nothing matches.
        /// </summary>
        public List<Event> GetEvents(string SituationType, string EventSourceName, string location, string description, string alarmId)
        {
            string source = string.Format("external/{0}/{1}", Company, SituationType);
            var events = connection.SearchEvents(source, (ValueType)DateTime.MinValue, (ValueType)DateTime.Now);

            // Only events from this integration that match "<EventSourceName>#<alarmId>" and are
            // not yet acknowledged are returned. The location and description parameters are not
            // used in the filter.
            var matchingEvents = events
                .Where(x => x.SourceDeviceId == _integrationId &&
                    x.GeneratorDeviceId == string.Format("{0}#{1}", EventSourceName, alarmId) &&
                    x.AckState != Event.AckStates.Acknowledged
                    ).ToList();
            return matchingEvents;
        }
        /// <summary>
        /// Returns every device on the connection, not only cameras. Null means no connection or an
        /// exception, which is different from an empty list.
        /// </summary>
        public List<Device> GetCameras()
        {
            try
            {
                if (connection != null)
                {
                    return connection.GetDevices();
                }
            }
            catch (Exception e)
            {
                _logger.LogError("GetCameras Exception: {0}", e.ToString());
            }

            return null;
        }

        /// <summary>
        /// Same contract as GetCameras: null for no connection or an exception, otherwise the
        /// connection's list.
        /// </summary>
        public List<DataSource> GetDataSources()
        {
            try
            {
                if (connection != null)
                {
                    return connection.GetDataSources();
                }
            }
            catch (Exception e)
            {
                _logger.LogError("GetDataSources Exception: {0}", e.ToString());
            }

            return null;
        }

        /// <summary>
        /// Resolves a camera id to its data source by exact Id. List.Find returns null when no id
        /// matches, and a null list from GetDataSources also gives null.
        /// </summary>
        private DataSource GetCamera( string cameraId)
        {
            DataSource ds = null;
            var dataSources = GetDataSources();
            if (dataSources != null)
            {
                try
                {
                    ds = dataSources.Find(x => x.Id == cameraId);
                }catch
                {
                    _logger.LogDiagnostic("Camera " + cameraId + " not found");
                }
            }

            return ds;
        }

        /// <summary>
        /// Returns the number of devices whose delete returned OK, 0 when none matched, and -1 when
        /// there is no connection or an exception occurred. A delete that does not return OK is
        /// logged but not counted.
        /// </summary>
        public int DeleteAllAccessControllers()
        {
            lock (_vxSystemLock)
            {
                if (connection != null)
                {
                    try
                    {
                        var devices = connection.GetDevices().
                            Where(x => x.Type == Device.Types.AccessController).ToList();

                        if ( devices != null)
                        {
                            int acCounter = 0;
                            foreach ( var d in devices )
                            {
                                if (d == null)
                                    continue;

                                // Only devices with both this integration's vendor and model are
                                // deleted, so access controllers from other vendors are left
                                // alone.
                                if ( d.Model == _hardwareModel && d.Vendor == _hardwareVendor )
                                {
                                    var result = connection.DeleteDevice(d);
                                    _logger.LogInfo("Delete Device {0} - {1}: {2}", d.Name, d.Ip, result.ToString());
                                    if ( result == Results.Value.OK )
                                    {
                                        acCounter++;
                                    }
                                }
                            }
                            return acCounter;
                        }
                    }
                    catch ( Exception e)
                    {
                        _logger.LogError("Delete Device Exception: {0}", e.ToString());
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns SYSTEM_ERROR without a call when there is no connection. It takes _vxSystemLock
        /// itself. RegisterAccessControlDevice calls it while already holding the lock, which works
        /// because a C# lock can be re-entered by the thread that holds it.
        /// </summary>
        private Results.Value AddAccessControlDevice(string deviceName, string ip, int port, Device.Types type = Device.Types.AccessController)
        {
            var AddResult = Results.Value.SYSTEM_ERROR;
            // The device version is the executing assembly's version string, the same value
            // RegisterAccessControlDevice compares against later.
            var newDeviceConfig = new NewDevice
            {
                Name = deviceName,
                Vendor = _hardwareVendor,
                Model = _hardwareModel,
                Version = Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                ShouldAutoCommission = true,
                Type = type,
                Port = port,
                Ip = ip,
            };

            lock (_vxSystemLock)
            {

                if (connection != null)
                {
                    //add a new device
                    AddResult = connection.AddDevice(newDeviceConfig);
                    
                }
            }
            return AddResult;
        }

        /// <summary>
        /// Deletes the first access controller at that IP whatever its vendor or model. Exceptions
        /// are swallowed without logging, so a failure cannot be seen by the caller.
        /// </summary>
        public void DeleteAccessControlDevice(string ip)
        {
            lock (_vxSystemLock)
            {
                if (connection != null)
                {

                    Device device = null;
                    try
                    {
                        var devices = connection.GetDevices();
                        if (devices != null)
                        {
                            device = devices.Find(x => x.Ip == ip && x.Type == Device.Types.AccessController);
                            if (device != null)
                            {
                                var result = connection.DeleteDevice(device);
                                _logger.LogInfo("Delete AccessController Device {0}: {1}", ip, result.ToString());
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Finds this integration's access controller by IP and sets _integrationId from it. A
        /// device at that IP with another vendor or model is deleted and re-added. AddDevice
        /// returns only a result, so the device list is read again afterwards to learn the new id.
        /// If the add fails or the re-read finds nothing, the method logs the problem, returns, and
        /// leaves _integrationId unchanged.
        /// </summary>
        public void RegisterAccessControlDevice(string deviceName, string ip, int port)
        {
            lock (_vxSystemLock)
            {
                if (connection != null)
                {
                    Device device = null;
                    try
                    {
                        var devices = connection.GetDevices();
                        if (devices != null)
                        {
                            device = devices.Find(x => x.Ip == ip && x.Type == Device.Types.AccessController);
                            if (device != null)
                            {
                                // remove old AC if vendor or model information is different
                                if (device.Vendor != _hardwareVendor ||
                                    device.Model != _hardwareModel)
                                {
                                    var result = connection.DeleteDevice(device);
                                    _logger.LogInfo("Delete AccessController Device {0}: {1}", ip, result.ToString());
                                    device = null;
                                }
                            }
                        }
                    }
                    catch
                    { 
                    }

                    // Add New Device to Vx
                    if (device == null)
                    {
                        // Reached when no access controller exists at that IP, when the mismatched
                        // one was deleted, or when the lookup above threw.
                        var result = AddAccessControlDevice(deviceName, ip, port, Device.Types.AccessController);
                        if (result == Results.Value.OK)
                        {
                            try
                            {
                                var devices = connection.GetDevices();
                                if (devices != null)
                                {
                                    device = devices.Find(x => x.Ip == ip && x.Type == Device.Types.AccessController);
                                }

                            }
                            catch (Exception e)
                            {
                                _logger.LogError("Exception in GetDevices: " + e.Message);
                            }
                            if (device != null)
                            {
                                // From here on RegisterSituation can run, and events and
                                // situations carry this id as their source.
                                _integrationId = device.Id;
                                _logger.LogDiagnostic("Integration registered with Vx: " + device.Name + " : " + device.Id);
                            }
                            else
                            {
                                _logger.LogError("ERROR: unable to retrieve integrationId from core after registration.");
                                return;
                            }
                        }
                        else
                        {
                            _logger.LogError("Failed to register Integration with Vx, return from AddDevice: " + result.ToString());
                            return;
                        }
                    }
                    else
                    {
                        // The device already matches vendor and model, so its id is used again and
                        // no add happens.
                        _integrationId = device.Id;
                        var oldVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                        // The device's version is compared with the running assembly's version
                        // string, and both Version and Port are assigned on the Device object
                        // returned by GetDevices.
                        if (device.Version != oldVersion)
                        {
                            device.Version = oldVersion;
                        }
                        if ( device.Port != port )
                        {
                            device.Port = port;
                        }

                        _logger.LogDiagnostic("Integration already registered with Vx: " + device.Name + " : " + device.Id);
                    }
                }

            }
        }

        /// <summary>
        /// Replaces rather than updates: a user with the same EmployeeId is deleted first and then
        /// added fresh with the given fields. Returns true when there is no connection. Returns
        /// false when the add fails or the new user cannot be read back.
        /// </summary>
        public bool AddUser(string uid, string username, string firstname, string lastname, string email, string domain, string password, bool mustchangepass = true)
        {
            lock (_vxSystemLock)
            {
                if (connection != null)
                {
                    User userFound = null;
                    try
                    {
                        var usersRemote = connection.GetUsers();
                        if (usersRemote != null)
                        {
                            // Users are matched only by EmployeeId. The name and email do not
                            // affect the match.
                            userFound = usersRemote.Find(x => x.EmployeeId == uid);
                            if (userFound != null)
                            {
                                var result = connection.DeleteUser(userFound);
                                _logger.LogInfo("Delete User {0} with id: [{1}]: {2}", userFound.Name, userFound.Id, result.ToString());
                                userFound = null;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        _logger.LogError("Exception in GetUsers or DeleteUser: " + e);
                    }

                    // Add New User to Vx
                    if (userFound == null)
                    {
                        var newUserConfig = new NewUser
                        {
                            EmployeeId = uid,
                            FirstName = firstname,
                            LastName = lastname,
                            Email = email,
                            Domain = domain,
                            Name = username,
                            Password = password,
                            MustChangePassword = mustchangepass,
                        };
                        var result = connection.AddUser(newUserConfig);

                        if (result == Results.Value.OK)
                        {
                            try
                            {
                                // The list is read again to confirm that the new user exists. Only
                                // the EmployeeId match decides success.
                                var users = connection.GetUsers();
                                if (users != null)
                                {
                                    userFound = users.Find(x => x.EmployeeId == uid);
                                }

                            }
                            catch (Exception e)
                            {
                                _logger.LogError("Exception in GetUsers: " + e.Message);
                                return false;
                            }
                            if (userFound != null)
                            {
                                _logger.LogDiagnostic("Integration registered with Vx: " + userFound.Name + " : " + userFound.Id);
                                return true;
                            }
                            else
                            {
                                _logger.LogError("ERROR: unable to retrieve integrationId from core after registration.");
                                return false;
                            }
                        }
                        else
                        {
                            _logger.LogError("Failed to register Integration with Vx, return from AddUser: " + result.ToString());
                            return false;
                        }
                    }
                    else
                    {
                        // Reached only when a match was found but DeleteUser threw, so userFound
                        // stayed set. The method then returns true without adding the user.
                        _logger.LogDiagnostic("Integration already registered with Vx: " + userFound.Name + " : " + userFound.Id);
                    }
                }

                // Also reached when the connection is null, so true does not by itself mean a user
                // was added.
                return true;
            }
        }

        /// <summary>
        /// Returns false only when GetUsers or DeleteUser throws. No connection, no matching user,
        /// or a delete result other than OK all still return true.
        /// </summary>
        public bool DeleteUser(string uid)
        {
            lock (_vxSystemLock)
            {
                if (connection != null)
                {
                    User userFound = null;
                    try
                    {
                        var usersRemote = connection.GetUsers();
                        if (usersRemote != null)
                        {
                            userFound = usersRemote.Find(x => x.EmployeeId == uid);
                            if (userFound != null)
                            {
                                var result = connection.DeleteUser(userFound);
                                _logger.LogInfo("Delete User {0} with id: [{1}]: {2}", userFound.Name, userFound.Id, result.ToString());
                                userFound = null;
                            }
                        }
                    }
                    catch
                    {
                        return false;
                    }

                }
                return true;
            }
        }
        /// <summary>
        /// The lookup goes through GetPTZController, GetCamera and then GetDataSources. Returns the
        /// controller's Presets list, or null when there is no controller or an exception occurred.
        /// </summary>
        public List<Preset> GetCameraPresets( string cameraId)
        {
            List<Preset> retVal = null;
            try
            {
                _logger.LogDiagnostic("GetPresets for Camera " + cameraId);
                var ptzController = GetPTZController(cameraId);
                if ( ptzController != null)
                {
                    return ptzController.Presets;
                }
                _logger.LogDiagnostic("No PTZController for camera " + cameraId);
            }
            catch(Exception e)
            {
                _logger.LogDiagnostic("Exception, Unable to get Presets for camera " + cameraId + ", Ex: " + e.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Matches the preset by exact Name. For example, "Gate" among "Gate" and "Lobby" triggers
        /// the first. Returns true only when TriggerPreset returns OK. When the name is missing,
        /// the available names are logged to help pick the right one.
        /// </summary>
        public bool SendGotoPreset(string cameraId, string presetStr)
        {
            bool retVal = false;
            var result = Results.Value.FAIL;
            try
            {
                _logger.LogDiagnostic("GotoPreset " + presetStr + " Camera " + cameraId);
                var ptzController = GetPTZController(cameraId);
                if ( ptzController != null)
                {
                    var presets = ptzController.Presets;
                    var preset = presets.Find(x => x.Name == presetStr);
                    if ( preset != null)
                    {                    
                        result = ptzController.TriggerPreset(preset);
                    }
                    else
                    {
                        _logger.LogDiagnostic("Unable to find preset " + presetStr);
                        _logger.LogDiagnostic("Available presets:");
                        // Each available preset is logged on its own line under the heading
                        // written just above.
                        foreach ( var p in presets)
                        {
                            _logger.LogDiagnostic("   " + p.Name);
                        }
                    }
                }
                else
                {
                    _logger.LogDiagnostic("No PTZController for camera " + cameraId + " Unable to call Preset " + presetStr);
                }
            }
            catch
            {
                _logger.LogDiagnostic("Exception, Unable to call Preset " + presetStr + " on camera " + cameraId);
            }
            if (result == Results.Value.OK)
                retVal = true;
            return retVal;
        }

        /// <summary>
        /// Returns the data source's PTZController as it is. Null when the camera id is not found,
        /// or when the lookup throws, which is logged.
        /// </summary>
        private PtzController GetPTZController(string cameraId)
        {
            PtzController retVal = null;

            try
            {
                var ds = GetCamera(cameraId);
                if ( ds != null)
                {
                    retVal = ds.PTZController;
                }
            }
            catch
            {
                _logger.LogDiagnostic("Unable to get PTZController for " + cameraId);
            }

            return retVal;
        }

        /// <summary>
        /// StayConnected is cleared before the abort, so the loop's exception filter and its while
        /// condition no longer allow a reconnect. The connection is then disposed and set to null.
        /// </summary>
        public void Dispose()
        {
            StayConnected = false;
            KeepAliveThread.Abort();
            _logger.LogDiagnostic("DranetiaAPIFacade.Dispose");
            if (connection != null)
            {
                connection.Dispose();
            }
            connection = null;
        }

    }
}
