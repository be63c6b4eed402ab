/*
 * Connects to the Dranetia system, starts an access-control IPC server and the EvraVik panel
 * manager, and then turns panel alarms and status changes into injected Dranetia alarms. Start
 * loads ServerSettings, connects with a callback that handles device removal and acknowledgements,
 * then subscribes the four private handlers to the panel manager before it initialises panels,
 * registers the access-control device and starts event listening. _situationByTypeHash and
 * _settings.SituationsEnabled are shared state: the situation and delete handlers rewrite both,
 * and the alarm handler reads the hash to choose a situation. Acknowledgements travel both ways:
 * clearing panel states acknowledge matching Dranetia events, and Dranetia acknowledgements go
 * back to the panel connection named in the generator id. Stop disposes the three services and
 * stops logging, and a failed Start calls it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranetia.AccessControlIPC;
using Dranetia.EvraVik.Common.Utilities;
using Dranetia.EvraVik.Server.IxriVo;
using Dranetia.EvraVik.Server.SDKDriver;

namespace Dranetia.EvraVik.Server.DriverService
{
/// <summary>
/// Bridges EvraVik panel events into VideoXpert situations and alarms and carries VideoXpert
/// acknowledgements back to EvraVik. Start() must run before any handler fires, because the handlers
/// read _settings, _panelManager and _dranetiaSystem without guarding all of them.
/// </summary>
public class IxriVoServiceHelper
    {
        /// <summary>
        /// Created as a LogHelperLog4Net in the constructor, and Start and Stop cast it back to
        /// that type to start and stop logging, so the cast relies on the constructor keeping that
        /// concrete type.
        /// </summary>
        private readonly LogHelper _logger;
        private readonly TalratorRegistrySettings _registryHelper;
        /// <summary>
        /// Set by Start from EvraVikManager.GetInstance and set to null by Stop, so GetConnection
        /// and GetConnections return null outside a running session.
        /// </summary>
        private EvraVikManager _panelManager;
        /// <summary>
        /// Created in Start and set to null in Stop; SendEvent, the alarm handler and parts of the
        /// situation handler test it for null before use.
        /// </summary>
        private DranetiaAPIFacade _dranetiaSystem;
        /// <summary>
        /// Wraps _acsServer; Start disposes any earlier instance before creating a new one, and
        /// Stop disposes it and sets it to null.
        /// </summary>
        private AccessControlIPCServer _accessControlIPCServer;
        private ACSServer _acsServer;
       /// <summary>
       /// Replaced on every Start by ServerSettings.Load; SituationsEnabled is reassigned as a new
       /// filtered array rather than edited in place when a situation is dropped.
       /// </summary>
       public ServerSettings _settings;
        /// <summary>
        /// Keyed by situation ID as a string, which is the EvraVik alarm type key. It is rebuilt
        /// only when no situations are configured and is otherwise updated in place by the
        /// situation and delete handlers.
        /// </summary>
        private Dictionary<string, ServerSettings.Situations> _situationByTypeHash = new Dictionary<string, ServerSettings.Situations>();

        public bool ConnectToDranetia = true;

        #region Constructors
        /// <summary>
        /// Only sets up logging and registry settings; nothing connects until Start is called.
        /// </summary>
        public IxriVoServiceHelper(log4net.ILog logger, bool logToConsole = false)
        {
            _logger = new LogHelperLog4Net(logger, logToConsole);
            _registryHelper = new TalratorRegistrySettings(true, _logger, "Dranetia", "IxriVo");
        }
        #endregion

        #region Methods
        /// <summary>
        /// Needs an exact key match in the panel manager's connection dictionary. It returns null
        /// both when the manager is not running and when the key is unknown.
        /// </summary>
        public APIFacade GetConnection(string connectionString)
        {
            if (_panelManager != null && _panelManager.Connections.ContainsKey(connectionString))
            {
                return _panelManager.Connections[connectionString];
            }

            return null;
        }
        /// <summary>
        /// ToList returns a copy of the current connections. Before Start or after Stop it returns
        /// null rather than an empty list, so callers must check for null.
        /// </summary>
        public List<APIFacade> GetConnections()
        {
            if (_panelManager != null)
            {
                return _panelManager.Connections.Values.ToList();

            }

            return null;
        }
        #endregion

        #region Service Starting
        /// <summary>
        /// Returns false on a failed connection or panel start and leaves everything stopped
        /// through the finally block. An exception is logged and fails the start the same way.
        /// </summary>
        public bool Start()
        {
            // Checked in the finally block, so every failing path runs Stop before Start returns,
            // including the early returns inside the switch.
            var errorOccurred = false;
            // A failed start stopped the logger with everything else; a retry starts it again.
            (_logger as LogHelperLog4Net).StartLogging();
            _logger.LogDiagnostic("Starting Worker Thread");
            try
            {
 
                    // Built by plain string concatenation, so Constants.DataFolder has to end with
                    // a path separator.
                    var serverConfigFile = Constants.DataFolder + "ServerConfig.xml";
                    _settings = ServerSettings.Load(serverConfigFile, _logger);

                    // Depends on the process's current working directory, not on the executable's
                    // folder; it is handed to DranetiaAPIFacade.
                    var logPath = System.IO.Directory.GetCurrentDirectory() + "\\Logs\\";

                    // A failure in the log4net appender lookup only goes to the console and does
                    // not fail the start.
                    try
                    {
                        var appender = ((log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository()).Root.Appenders
                        .OfType<log4net.Appender.FileAppender>()
                        .FirstOrDefault();
                    }
                    catch (Exception e)
                    {
                        System.Console.WriteLine("Error in log4net Appender: {0}", e);
                    }


                    _logger.LogDiagnostic("Connect to Dranetia Server");
                    // The callback runs for each Dranetia event and makes two independent checks:
                    // removal of this service's access-control device, and acknowledgement of an
                    // alarm that this helper injected.
                    _dranetiaSystem = new DranetiaAPIFacade(_logger, new CPPCli.VXSystem.EventDelegate((CPPCli.Event vxEvent) =>
                    {
                        // Property values arrive wrapped in double quotes, so the device name is
                        // compared with its quotes included and the quotes are stripped from the
                        // id. The name matches the one registered later in Start, so removing that
                        // device unregisters its situations.
                        if (vxEvent.SituationType == "admin/device_removed")
                        {
                            if(vxEvent.Properties.FirstOrDefault(x => x.Key == "device_name").Value== "\"EvraVik Access Control Service\"")
                            {
                                var id = vxEvent.Properties.FirstOrDefault(x => x.Key == "device_id").Value.Replace("\"", "");
                                _dranetiaSystem.UnregisterSituationsByDeviceId(id);

                            }
                        }
                        // Only acknowledge and auto-acknowledge states act here; every other state
                        // on an event with a generator id is only logged.
                        if (!String.IsNullOrEmpty(vxEvent.GeneratorDeviceId))
                        {
                            _logger.LogDiagnostic("IxriVoServiceHelper Received Alarm Update from VideoXpert: {0}, {1}", vxEvent.GeneratorDeviceId, vxEvent.AckState.ToString());
                            switch (vxEvent.AckState)
                            {
                                case CPPCli.Event.AckStates.STATE_ACK:
                                case CPPCli.Event.AckStates.STATE_AUTO_ACK:
                                    // Generator ids have the form "<connection string>#<alarm id>"
                                    // as built in the notifiers below. The suffix "Info" marks
                                    // status events that have no EvraVik alarm, so there is nothing
                                    // to acknowledge for them. An id without '#' is ignored.
                                    string[] IdSplit = vxEvent.GeneratorDeviceId.Split('#');
                                    if (IdSplit.Length > 1 && IdSplit[1] != "Info")
                                    {
                                        // The connection is found by its connection string, not by
                                        // dictionary key. For example, "panelA#1234" acknowledges
                                        // alarm "1234" on the connection whose string is "panelA".
                                        // A connection string that contains '#' would be cut by
                                        // the split and never match.
                                        var connection = _panelManager.Connections.Values.Where(x => x.getConnectionString() == IdSplit[0]).FirstOrDefault();
                                        if (connection != null)
                                        {
                                            string alarmId = IdSplit[1];
                                            _logger.LogDiagnostic("IxriVoServiceHelper Ack Alarm in EvraVik: {0}", alarmId);
                                            connection.AlarmUpdate(alarmId, Siemens.EvraVik.API.Model.Monitoring.AlarmState.Acknowledged);
                                        }
                                    }
                                    break;
                            }
                        }
                    }), logPath);

                    _logger.LogDiagnostic("Connect to Dranetia {0}:{1}, User: {2}", _settings.DranetiaIP, _settings.DranetiaPort, _settings.DranetiaUser);
                    // The stored password is Base64 AES text and is decrypted only for this call.
                    // The switch below accepts both plain success and success with a version
                    // mismatch.
                    CPPCli.Results.Value opResult = _dranetiaSystem.InitConnection(_settings.DranetiaIP, _settings.DranetiaPort, _settings.DranetiaUser, AESEncryption.DecryptBase64(_settings.DranetiaPass), _settings.DranetiaUseSSL,"VX_SDK_LICENSE_KEY_PLACEHOLDER");
                    switch (opResult)
                    {
                        case CPPCli.Results.Value.VALUE_SUCCESS:
                        case CPPCli.Results.Value.VALUE_SUCCESS_VERSION_MISMATCH:
                            _logger.LogInfo("Dranetia: Connection Success!");

                            #region ACS Server
                            // Lets a repeated Start without Stop replace the earlier IPC server
                            // instead of leaving it running.
                            if (_accessControlIPCServer != null) { _accessControlIPCServer.Dispose(); }
                            
                            _logger.LogDiagnostic("Start ACS IPC Server on {0}, Port: {1}", _settings.ACS_IPC_IP, _settings.ACS_IPC_Port);
                            // The ACS server gets this helper and the loaded settings, and the IPC
                            // server listens on the configured address, port and SSL flag.
                            _acsServer = new ACSServer(this, _settings, _logger);
                            _accessControlIPCServer = new AccessControlIPCServer(_acsServer, _settings.ACS_IPC_IP, _settings.ACS_IPC_Port, _settings.ACS_IPC_UseSSL);
                            _logger.LogInfo("ACS Server: Started!");
                            #endregion

                            _logger.LogDiagnostic("Start Panel Manager");
                            // The handlers are subscribed before InitPanels, so any event raised
                            // while the panels initialise already reaches them.
                            _panelManager = EvraVikManager.GetInstance(_logger, _settings);
                            _panelManager.EventNotifier += _panelManager_EventNotifier;
                            _panelManager.EventStatusNotifier += _panelManager_EventStatusNotifier;
                            _panelManager.DeleteSituationNotifier += _panelManager_DeleteSituationNotifier;
                            _panelManager.SituationNotifier += _panelManager_SituationsNotifier;
                            // Setting errorOccurred before returning makes the finally block call
                            // Stop, which tears down the Dranetia connection and IPC server that
                            // are already up.
                            if (!_panelManager.InitPanels()) {
                                _logger.LogError("Dranetia Panels Start Error");
                                errorOccurred = true;
                                return false;
                            }

                            // Registered under the same name that the removal check in the
                            // callback compares against.
                            _dranetiaSystem.RegisterAccessControlDevice("EvraVik Access Control Service", _settings.ACS_IPC_IP, _settings.ACS_IPC_Port);

                            _logger.LogDiagnostic("Start Dranetia Event Listening");
                            // Listening starts only after the panels and the access-control device
                            // are registered.
                            _dranetiaSystem.InitEventListening();
                            _logger.LogInfo("Event situations registered.");

                            // Runs last, for every connection, once the Dranetia connection, the
                            // IPC server and event listening are all up.
                            foreach (KeyValuePair<string, APIFacade> con in _panelManager.Connections)
                            {
                                con.Value.TriggerSituationUpdate();
                            }
                            break;
                        // Any other connection result fails the start, and the finally block calls
                        // Stop.
                        default:
                            _logger.LogError("Dranetia System Start Error");
                            errorOccurred = true;
                            return false;
                    }
            }
            catch (Exception e)
            {
                // An exception anywhere in the start is logged, Stop runs in the finally block,
                // and the method returns false.
                errorOccurred = true;
                _logger.LogError("Start Exception: {0}", e.ToString());
            }
            finally
            {
                if (errorOccurred)
                {
                    Stop();
                }
            }
            return !errorOccurred;
        }

        /// <summary>
        /// Exact string lookup by alarm type key; an unknown key, including the empty key used for
        /// alarms without a class, returns null.
        /// </summary>
        private ServerSettings.Situations GetSituation(string alarmID)
        {
            if (_situationByTypeHash.ContainsKey(alarmID))
            {
                return _situationByTypeHash[alarmID];
            }

            return null;
        }

        /// <summary>
        /// Status updates are not tied to configured situations. Each EvraVik object state is mapped
        /// to a fixed system situation that is always enabled and needs no acknowledgement.
        /// </summary>
        private void _panelManager_EventStatusNotifier(object sender, APIFacade.APIEvent e)
        {
            // Runs for every status notification, but only Access_Alarm_Info data is turned into
            // an alarm; other data types are ignored without a log entry.
            _logger.LogDiagnostic(string.Format("Received Status Update: {0}", e.ToString()));
            try
            {
                // The cast throws for any APIEvent that is not an EvraVikAccessAlarm; the catch
                // below logs that and drops the update.
                if (((EvraVikAccessAlarm)e).DataType == DranetiaDataType.Access_Alarm_Info)
                {
                    // A missing alarm class parses the name "Unknown". Any name that is not an
                    // ObjectState member makes Enum.Parse throw, so the update is logged by the
                    // catch and no alarm is sent.
                    Siemens.EvraVik.API.Model.Monitoring.ObjectState os = (Siemens.EvraVik.API.Model.Monitoring.ObjectState)Enum.Parse(typeof(Siemens.EvraVik.API.Model.Monitoring.ObjectState), ((EvraVikAccessAlarm)e).AlarmClass?.AlarmTypeName ?? "Unknown");
                    ServerSettings.Situations es;

                    // Several panel states map to one situation; for example
                    // AccessDeniedUnknownCard and AccessDeniedAntipasssback both become "Access
                    // Denied". Each situation sets SystemSituationOverride, so SendEvent uses it
                    // as the situation type unchanged instead of building an external/... type.
                    switch (os)
                    {
                        case Siemens.EvraVik.API.Model.Monitoring.ObjectState.AccessGranted:
                        case Siemens.EvraVik.API.Model.Monitoring.ObjectState.AccessGrantedVisitorChecksComplete:
                            es = new ServerSettings.Situations() { isACKNeeded = false, DeviceName = "EvraVik External Device", isEnabled = true, Name = "Access Granted", Severity = 10, EventType = "system/access_granted", SystemSituationOverride = "system/access_granted" };
                            break;
                        case Siemens.EvraVik.API.Model.Monitoring.ObjectState.AccessDenied:
                        case Siemens.EvraVik.API.Model.Monitoring.ObjectState.AccessDeniedAntipasssback:
                        case Siemens.EvraVik.API.Model.Monitoring.ObjectState.AccessDeniedUnknownCard:
                            es = new ServerSettings.Situations() { isACKNeeded = false, DeviceName = "EvraVik External Device", isEnabled = true, Name = "Access Denied", Severity = 10, EventType = "system/access_denied", SystemSituationOverride = "system/access_denied" };
                            break;
                        case Siemens.EvraVik.API.Model.Monitoring.ObjectState.DoorLocked:
                        case Siemens.EvraVik.API.Model.Monitoring.ObjectState.DoorSecured:
                            es = new ServerSettings.Situations() { isACKNeeded = false, DeviceName = "EvraVik External Device", isEnabled = true, Name = "Access Door Locked", Severity = 10, EventType = "system/access_door_locked", SystemSituationOverride = "system/access_door_locked" };
                            break;
                        case Siemens.EvraVik.API.Model.Monitoring.ObjectState.DoorUnlocked:
                        case Siemens.EvraVik.API.Model.Monitoring.ObjectState.DoorUnsecured:
                            es = new ServerSettings.Situations() { isACKNeeded = false, DeviceName = "EvraVik External Device", isEnabled = true, Name = "Access Door Unlocked", Severity = 10, EventType = "system/access_door_unlocked", SystemSituationOverride = "system/access_door_unlocked" };
                            break;
                        case Siemens.EvraVik.API.Model.Monitoring.ObjectState.DoorForced:
                            es = new ServerSettings.Situations() { isACKNeeded = false, DeviceName = "EvraVik External Device", isEnabled = true, Name = "Access Door Forced", Severity = 10, EventType = "system/access_door_forced", SystemSituationOverride = "system/access_door_forced" };
                            break;
                        case Siemens.EvraVik.API.Model.Monitoring.ObjectState.DoorOpenToolong:
                            es = new ServerSettings.Situations() { isACKNeeded = false, DeviceName = "EvraVik External Device", isEnabled = true, Name = "Access Door Propped", Severity = 10, EventType = "system/access_door_propped", SystemSituationOverride = "system/access_door_propped" };
                            break;
                        case Siemens.EvraVik.API.Model.Monitoring.ObjectState.DoorClosed:
                            es = new ServerSettings.Situations() { isACKNeeded = false, DeviceName = "EvraVik External Device", isEnabled = true, Name = "Access Door Closed", Severity = 10, EventType = "system/access_door_closed", SystemSituationOverride = "system/access_door_closed" };
                            break;
                        case Siemens.EvraVik.API.Model.Monitoring.ObjectState.DoorFaulted:
                        case Siemens.EvraVik.API.Model.Monitoring.ObjectState.DigitalAlarmState:
                            es = new ServerSettings.Situations() { isACKNeeded = false, DeviceName = "EvraVik External Device", isEnabled = true, Name = "Access Door Faulted", Severity = 10, EventType = "system/access_door_faulted", SystemSituationOverride = "system/access_door_faulted" };
                            break;
                        case Siemens.EvraVik.API.Model.Monitoring.ObjectState.DoorOpened:
                            es = new ServerSettings.Situations() { isACKNeeded = false, DeviceName = "EvraVik External Device", isEnabled = true, Name = "Access Door Opened", Severity = 10, EventType = "system/access_door_opened", SystemSituationOverride = "system/access_door_opened" };
                            break;
                        // Any state not listed above still produces an alarm, under the
                        // unknown-door situation.
                        default:
                            es = new ServerSettings.Situations() { isACKNeeded = false, DeviceName = "EvraVik External Device", isEnabled = true, Name = "Access Door Unknown", Severity = 10, EventType = "system/access_door_unknown", SystemSituationOverride = "system/access_door_unknown" };
                            break;
                    }

                    // Status updates have no EvraVik alarm, so they carry the "Info" suffix and
                    // their VideoXpert acknowledgements are never sent back to EvraVik.
                    var sourceID = String.Format("{0}#{1}", e.EventSourceName, "Info");
                    // The access point id is prefixed with the source name in the same "source#id"
                    // form as the generator id, for example "panelA#12".
                    List<KeyValuePair<string, string>> deviceNameProperty = new List<KeyValuePair<string, string>>();
                    if (!String.IsNullOrEmpty(((EvraVikAccessAlarm)e).AccessControlPointId))
                    {
                        deviceNameProperty.Add(new KeyValuePair<string, string>("access_point_id", String.Format("{0}#{1}", e.EventSourceName, ((EvraVikAccessAlarm)e).AccessControlPointId)));
                    }
                    // The user id gets the same source prefix, and the card holder is added only
                    // when a user id is present, even when AccessUser is filled.
                    Dictionary<string, string> dataProperties = new Dictionary<string, string>();
                    if (!String.IsNullOrEmpty(((EvraVikAccessAlarm)e).AccessUserId))
                    {
                        dataProperties.Add("user_id", String.Format("{0}#{1}", e.EventSourceName, ((EvraVikAccessAlarm)e).AccessUserId));
                        if (!String.IsNullOrEmpty(e.AccessUser))
                        {
                            dataProperties.Add("Card Holder", e.AccessUser);
                        }
                    }
                    // The badge number is added on its own, whether or not a user id is present.
                    if (!String.IsNullOrEmpty(((EvraVikAccessAlarm)e).BadgeNumber))
                    {
                        dataProperties.Add("Badge Number", ((EvraVikAccessAlarm)e).BadgeNumber);
                    }

                    // Event times arrive in UTC and are converted to local time, because SendEvent
                    // and InjectAlarm take a local timestamp.
                    SendEvent(sourceID, es, e.TimeUTC.ToLocalTime(), deviceNameProperty, dataProperties);
                }
            }
            catch (Exception exception)
            {
                _logger.LogError("IxriVoServiceHelper.EventNotifier Exception: {0}", exception.ToString());
            }
        }

        /// <summary>
        /// Receives alarm classes keyed by type key. When no situations are configured, the hash is
        /// reset and GenerateSituations builds them from those classes; it takes _settings by ref,
        /// so it may replace the settings object. Each incoming key that maps to a known situation
        /// is then re-registered.
        /// </summary>
        private void _panelManager_SituationsNotifier(object sender, Dictionary<string, string> e)
        {
            _logger.LogDiagnostic("Setting situations...");
            if (_settings.SituationsEnabled == null || _settings.SituationsEnabled.Length == 0)
            {
                _situationByTypeHash = new Dictionary<string, ServerSettings.Situations>();
                Utilities.GenerateSituations(ref _settings, e);
            }
            // Uses the indexer, so when two situations share an ID the later one in the array wins
            // and no exception is thrown.
            foreach (ServerSettings.Situations situation in _settings.SituationsEnabled)
            {
                _situationByTypeHash[situation.ID.ToString()] = situation;
            }
           foreach (KeyValuePair<string, string> alarmClass in e.ToList())
            {
                ServerSettings.Situations situation = GetSituation(alarmClass.Key);
                if (situation != null)
                {
                    // Removes the old registration by event type before registering again, so the
                    // current name, severity and acknowledgement flag take effect.
                    _dranetiaSystem?.UnregisterSituation(situation.EventType);
                    situation = _settings.SituationsEnabled.FirstOrDefault(x => x.ID == alarmClass.Key);
                    if (situation != null)
                    {
                        _situationByTypeHash[situation.ID.ToString()] = situation;
                        if (!_dranetiaSystem.RegisterSituation(situation.Name, situation.EventType, (ServerSettings.AlarmSeverities)situation.Severity, situation.isACKNeeded, true, 10, 3))
                        {
                            // A failed registration drops the situation from both the settings
                            // array and the hash. For example, if ID "42" fails, later alarms of
                            // type 42 are logged as having no situation and are not sent.
                            _settings.SituationsEnabled = _settings.SituationsEnabled.Where(x => x.ID != situation.ID.ToString()).ToArray();
                            _situationByTypeHash.Remove(situation.ID.ToString());
                            _logger.LogError("Failed to update situation. Id: [{0}], Name: {1}.", situation.ID, situation.Name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles only Logical_Alarm and Access_Alarm data. Disabled, Normal and Acknowledged
        /// states acknowledge matching Dranetia events; the enum's default state injects a new
        /// alarm; any other state is ignored.
        /// </summary>
        private void _panelManager_EventNotifier(object sender, APIFacade.APIEvent e)
        {
            _logger.LogDiagnostic(string.Format("Received Event: {0}", e.ToString()));
            try
            {
                if (((EvraVikAccessAlarm)e).DataType == DranetiaDataType.Logical_Alarm || ((EvraVikAccessAlarm)e).DataType == DranetiaDataType.Access_Alarm)
                {
                    // An alarm without a class looks up an empty key, which normally finds
                    // nothing, so the alarm is logged and dropped.
                    ServerSettings.Situations situation = GetSituation(((EvraVikAccessAlarm)e).AlarmClass == null ? "" : ((EvraVikAccessAlarm)e).AlarmClass?.AlarmTypeKey);
                    if (situation == null)
                    {
                        _logger.LogError("IxriVoServiceHelper.EventNotifier: No Situation found for Alarm Type: {0}, Event ID: {1}", ((EvraVikAccessAlarm)e).AlarmClass?.AlarmTypeName, ((EvraVikAccessAlarm)e).EventId);
                        return;
                    }

                    // _dranetiaSystem is null after Stop(), and events can still arrive while the
                    // panel manager is shutting down.
                    if (_dranetiaSystem == null)
                    {
                        _logger.LogDiagnostic("SendAlarm Skipping: {0} at {1} - Situation Disabled", situation.Name, e.TimeUTC.ToString("s"));
                        return;
                    }

                    // Clearing states are mirrored back by acknowledging matching Dranetia events,
                    // so an alarm cleared on the panel also clears in Dranetia.
                    if (((EvraVikAccessAlarm)e).AlarmState == Siemens.EvraVik.API.Model.Monitoring.AlarmState.Disabled
                        || ((EvraVikAccessAlarm)e).AlarmState == Siemens.EvraVik.API.Model.Monitoring.AlarmState.Normal
                        || ((EvraVikAccessAlarm)e).AlarmState == Siemens.EvraVik.API.Model.Monitoring.AlarmState.Acknowledged)
                    {
                        // Matches on situation name, source, location, description and alarm id;
                        // every event returned is acknowledged, and only successful
                        // acknowledgements are logged.
                        var events = _dranetiaSystem.GetEvents(situation.Name, e.EventSourceName, ((EvraVikAccessAlarm)e).Location, ((EvraVikAccessAlarm)e).Description, ((EvraVikAccessAlarm)e).AlarmId);
                        if (events == null || events.Count == 0) { 
                            return; //No ack needed
                        }
                        foreach (CPPCli.Event evt in events)
                        {
                            var result = evt.Acknowledge();
                            if (result == CPPCli.Results.Value.VALUE_SUCCESS)
                            {
                                _logger.LogDiagnostic("IxriVoServiceHelper.EventNotifier: Acknowledged Event: {0}, Event Class: {1} - {2}", ((EvraVikAccessAlarm)e).AlarmId, ((EvraVikAccessAlarm)e).AlarmClass?.AlarmTypeKey, result.ToString());
                            }
                        }
                    }
                    else if (((EvraVikAccessAlarm)e).AlarmState == default(Siemens.EvraVik.API.Model.Monitoring.AlarmState))
                    {
                        // Logical alarms get the "Info" suffix, so VideoXpert acknowledgements of
                        // them are never sent back to EvraVik.
                        string sourceID = String.Format("{0}#{1}", e.EventSourceName, (((EvraVikAccessAlarm)e).DataType == DranetiaDataType.Access_Alarm) ? ((EvraVikAccessAlarm)e).AlarmId : "Info");
                        // Checked here before the property list is built; SendEvent checks
                        // isEnabled again.
                        if (!situation.isEnabled)
                        {
                            _logger.LogDiagnostic("SendAlarm Skipping: {0} at {1} - Situation Disabled", situation.Name, e.TimeUTC.ToString("s"));
                            return;
                        }

                        // A missing alarm class gives a null Type value here, because of the
                        // null-conditional access.
                        List<KeyValuePair<string, string>> propertyList = new List<KeyValuePair<string, string>>
                        {
                            new KeyValuePair<string, string>("Type", ((EvraVikAccessAlarm)e).AlarmClass?.AlarmTypeName),
                            new KeyValuePair<string, string>("Description", ((EvraVikAccessAlarm)e).Description),
                            new KeyValuePair<string, string>("Location", ((EvraVikAccessAlarm)e).Location)
                        };
                   
                        // Carries the same "source#alarmId" or "source#Info" string as the
                        // generator id.
                        propertyList.Add(new KeyValuePair<string, string>("alarm_id", sourceID));
                        // The camera list is fetched twice, here for the null check and again
                        // below. The first camera gets the plain keys and later ones get an index
                        // suffix; for example, three cameras give data_source_id, data_source_id_1
                        // and data_source_id_2, each with a matching name key.
                        if (_settings.GetCameraList(e.EventSourceName, ((EvraVikAccessAlarm)e).AccessControlPointId) != null)
                        {
                            List<ServerSettings.DranetiaCamera> camerasByPoint = _settings.GetCameraList(e.EventSourceName, ((EvraVikAccessAlarm)e).AccessControlPointId.ToString());
                            for (int i = 0;i < camerasByPoint.Count; i++)
                            {
                                if (i == 0)
                                {
                                    propertyList.Add(new KeyValuePair<string, string>("data_source_id", camerasByPoint[i].CameraId));
                                    propertyList.Add(new KeyValuePair<string, string>("data_source_name", camerasByPoint[i].CameraName));
                                }
                                else
                                {
                                    propertyList.Add(new KeyValuePair<string, string>("data_source_id_" + i.ToString(), camerasByPoint[i].CameraId));
                                    propertyList.Add(new KeyValuePair<string, string>("data_source_name_" + i.ToString(), camerasByPoint[i].CameraName));
                                }
                            }
                            
                        }
                        // Alarms send no data properties; only status updates fill this
                        // dictionary.
                        Dictionary<string, string> dataProperties = new Dictionary<string, string>();
                        SendEvent(sourceID, situation, e.TimeUTC.ToLocalTime(), propertyList, dataProperties);
                    }
                }
            }
            catch (Exception exception)
            {
                _logger.LogError("IxriVoServiceHelper.EventNotifier Exception: {0}", exception.ToString());
            }
        }

        /// <summary>
        /// Acts only when the deleted type key is in the hash; unknown keys are ignored. It removes
        /// the situation from the hash and the settings array, then unregisters it using the alarm
        /// type name.
        /// </summary>
        private void _panelManager_DeleteSituationNotifier(object sender, AlarmClass alarmClass)
        {
            _logger.LogDiagnostic(string.Format("Received Delete Situation: Id:[{0}], Name: {1}", alarmClass.AlarmTypeKey, alarmClass.AlarmTypeName));

            if (_situationByTypeHash.ContainsKey(alarmClass.AlarmTypeKey))
            {
                _situationByTypeHash.Remove(alarmClass.AlarmTypeKey);
                _settings.SituationsEnabled = _settings.SituationsEnabled.Where(x => x.ID != alarmClass.AlarmTypeKey).ToArray();
                _dranetiaSystem.UnregisterSituation(alarmClass.AlarmTypeName);
            }
        }

        /// <summary>
        /// Returns InjectAlarm's result. It returns false when the situation is disabled, when no
        /// Dranetia connection exists, or when an exception is thrown, which is logged at info
        /// level. Without an override, the situation type is built as
        /// external/{Company}/{EventType}; for example, EventType "door_alarm" becomes
        /// "external/&lt;Company&gt;/door_alarm".
        /// </summary>
        private bool SendEvent(string GeneratorDeviceID, ServerSettings.Situations eventSituation, DateTime timestampLocal, List<KeyValuePair<string, string>> propertyList, Dictionary<string, string> dataProperties)
        {
            try
            {

                if (eventSituation.isEnabled)
                {
                    if (_dranetiaSystem != null)
                    {
                        string situationType = String.IsNullOrEmpty(eventSituation.SystemSituationOverride) ? String.Format("external/{0}/{1}", DranetiaAPIFacade.Company, eventSituation.EventType) : eventSituation.SystemSituationOverride;
                        return _dranetiaSystem.InjectAlarm(GeneratorDeviceID, situationType, timestampLocal, propertyList, dataProperties);
                    }
                }
                else
                {
                    _logger.LogDiagnostic("SendAlarm Skipping: {0} at {1} - Situation Disabled", eventSituation.Name, timestampLocal.ToString("s"));
                }
            }
            catch (Exception exception)
            {
                _logger.LogInfo("SendAlarm Exception: {0}", exception.ToString());
            }
            return false;

        }
        #endregion

        #region Service Stopping
        /// <summary>
        /// Disposes the Dranetia connection first, then the IPC server, then the panel manager, and
        /// sets each to null. This makes a second Stop a no-op, and events that arrive late find
        /// _dranetiaSystem null. An exception is logged and true is still returned.
        /// </summary>
        public bool Stop()
        {
            _logger.LogInfo("Stopping all services...");
            try
            {
                if (_dranetiaSystem != null)
                {
                    _logger.LogInfo("Stop VideoXpert Manager");
                    _dranetiaSystem.Dispose();
                    _dranetiaSystem = null;
                }

                if (_accessControlIPCServer != null)
                {
                    _logger.LogInfo("Stop ACS IPC Server");
                    _accessControlIPCServer.Dispose();
                    _accessControlIPCServer = null;
                }

                if (_panelManager != null)
                {
                    _logger.LogInfo("Stop EvraVikManager Panel Manager");
                    _panelManager.Dispose();
                    _panelManager = null;
                }

            }
            catch (Exception e)
            {
                _logger.LogInfo("Stop Exception: {0}", e.ToString());

            }
            (_logger as LogHelperLog4Net).StopLogging();
            return true;
        }
        #endregion
    }

}
