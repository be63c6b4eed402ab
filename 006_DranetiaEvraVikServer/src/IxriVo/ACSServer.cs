/*
 * Presents every EvraVik connection held by the service helper as one access control system behind
 * IACSServer, covering doors, alarms, users and status icons. Every id handed out has the form
 * "<connection string>#<token>". Methods that take an id split it on '#', look up the connection
 * by the first piece and pass the second piece to that connection. List methods go through all
 * connections and return an empty list when the helper has none. Camera links come from
 * ServerSettings, and the three alarm icons are loaded once when the object is built.
 */
namespace Dranetia.EvraVik.Server.IxriVo
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Dranetia.AccessControlIPC.ACSTypes;
    using Dranetia.AccessControlIPC.Interfaces;
    using Dranetia.EvraVik.Common.Utilities;
    using Dranetia.EvraVik.Server.DriverService;
    using Dranetia.EvraVik.Server.SDKDriver;
    using Siemens.EvraVik.API.Model.Monitoring;
    using EvraVikAlarmState = Siemens.EvraVik.API.Model.Monitoring.AlarmState;
    using EvraVikObjectState = Siemens.EvraVik.API.Model.Monitoring.ObjectState;

    /// <summary>
    /// The EvraVik server.
    /// </summary>
    public class ACSServer : IACSServer
    {
        /// <summary>
        /// Private dranetia driver service helper.
        /// </summary>
        private readonly IxriVoServiceHelper ixriVoServiceHelper;

        #region private variables
        /// <summary>
        /// Holds exactly the three icons added by the constructor and is never changed afterwards.
        /// </summary>
        private readonly List<ACSIcon> iconList;

        private readonly LogHelper _logger;

        /// <summary>
        /// Gives the camera ids linked to each access point, looked up by connection string and
        /// access point token.
        /// </summary>
        private readonly ServerSettings _serverSettings;
        #endregion

        /// <summary>
        /// Image.FromFile throws if any of the three JPEG files under Resources is missing, so
        /// construction fails as a whole.
        /// </summary>
        public ACSServer(IxriVoServiceHelper ixriVoServiceHelper, ServerSettings serverSettings, LogHelper logger)
        {
            _logger = logger;
            _serverSettings = serverSettings;
            this.ixriVoServiceHelper = ixriVoServiceHelper;
            this.iconList = new List<ACSIcon>();

            // The folder is the directory of the entry assembly with a trailing backslash. The
            // Replace calls below turn backslashes into the platform's separator.
            string folder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"\";
            Image alarmOn = Image.FromFile((folder + @"Resources\alarmON.jpg").Replace('\\', Path.DirectorySeparatorChar));
            using (var ms1 = new MemoryStream())
            {
                // The image is saved in its own raw format, so the bytes kept are the same JPEG
                // encoding. The State strings come from the enum names, for example "Set".
                alarmOn.Save(ms1, alarmOn.RawFormat);
                this.iconList.Add(new ACSIcon() { Id = "AlarmOn", State = ACSAlarmState.Set.ToString(), IconImage = ms1.ToArray() });
            }
            // The image can be disposed here because only the copied bytes are kept.
            alarmOn.Dispose();

            Image alarmOff = Image.FromFile((folder + @"Resources\alarmOFF.jpg").Replace('\\', Path.DirectorySeparatorChar));
            using (var ms2 = new MemoryStream())
            {
                alarmOff.Save(ms2, alarmOff.RawFormat);
                this.iconList.Add(new ACSIcon() { Id = "AlarmOff", State = ACSAlarmState.Clear.ToString(), IconImage = ms2.ToArray() });
            }
            alarmOff.Dispose();

            Image alarmAck = Image.FromFile((folder + @"Resources\alarmACK.jpg").Replace('\\', Path.DirectorySeparatorChar));
            using (var ms3 = new MemoryStream())
            {
                alarmAck.Save(ms3, alarmAck.RawFormat);
                this.iconList.Add(new ACSIcon() { Id = "AlarmACK", State = ACSAlarmState.Acknowledged.ToString(), IconImage = ms3.ToArray() });
            }
            alarmAck.Dispose();
        }

        public bool AckAlarm(string alarmId)
        {
			_logger.LogDiagnostic("AckAlarm({0})", alarmId);
			// Only the first two pieces are used. For "connA#17", the connection is "connA" and
			// the alarm is "17", and anything after a second '#' is ignored.
			string[] strSplit = alarmId.Split(new char[] { '#' });
			if (strSplit.Length > 1)
			{
				// An alarm token of "Info" is reported as acknowledged without contacting any
				// connection.
				if(strSplit[1] == "Info")
				{
					return true;
				}
				APIFacade apiFacade = this.ixriVoServiceHelper.GetConnection(strSplit[0]);
				if (apiFacade != null)
				{
					// Acknowledge is sent as EvraVik Opened, which GetAlarm reads back as
					// Acknowledged.
					return apiFacade.AlarmUpdate(strSplit[1], AlarmState.Opened);
				}
				else
                {
					// After this message the code falls through, so the format error below is also
					// logged and false is returned.
					_logger.LogError("AckAlarm({0}), Failed to find connection {1}", alarmId, strSplit[0]);
				}
			}

			_logger.LogError("AckAlarm({0}), Failed alarmId expects format <connectionString>#AlarmId", alarmId);
			return false;
        }

        /// <summary>
        /// Gets a list of doors.
        /// </summary>
        /// <returns>
        /// Returns a list of doors.
        /// </returns>
        public List<ACSAccessPoint> GetAccessPointList()
        {
            List<ACSAccessPoint> acsDoors = new List<ACSAccessPoint>();
            // A null result from the helper gives an empty list rather than null.
            List<APIFacade> apiFacadeList = this.ixriVoServiceHelper.GetConnections();
            if (apiFacadeList == null)
            {
                return acsDoors;
            }

            foreach (APIFacade apiFacade in apiFacadeList)
            {
                List<AccessPoint> accessPoints = apiFacade.GetAccessControlPoints(false);
                foreach (AccessPoint accessPoint in accessPoints)
                {
                    // The state is fetched with one call per access point, so the cost grows with
                    // the number of doors on every connection.
                    EvraVikObjectState accessPointState = apiFacade.GetACPState(accessPoint.Token);
                    ACSAccessPointStatus accessPointStatus;
                    // EvraVik Open is reported as Held and ClosedTimed as Open.
                    switch (accessPointState)
                    {
                        case EvraVikObjectState.AM_TimeSchedLockDoor:
                        case EvraVikObjectState.MAN_LockDoor:
                            accessPointStatus = ACSAccessPointStatus.Locked;
                            break;
                        case EvraVikObjectState.AM_TimeSchedUnlockDoor:
                        case EvraVikObjectState.MAN_UnlockDoor:
                            accessPointStatus = ACSAccessPointStatus.Unlocked;
                            break;
                        case EvraVikObjectState.NeverOpenedSinceStart:
                            accessPointStatus = ACSAccessPointStatus.Closed;
                            break;
                        case EvraVikObjectState.ClosedTimed:
                            accessPointStatus = ACSAccessPointStatus.Open;
                            break;
                        case EvraVikObjectState.BrokenSecurity:
                            accessPointStatus = ACSAccessPointStatus.ForcedOpen;
                            break;
                        case EvraVikObjectState.MAN_DisableAccess:
                        case EvraVikObjectState.AM_SchedDisableAccess:
                            accessPointStatus = ACSAccessPointStatus.Disabled;
                            break;
                        case EvraVikObjectState.Open:
                            accessPointStatus = ACSAccessPointStatus.Held;
                            break;

                        // All of these relock, unlock and panic states are reported as Error.
                        case EvraVikObjectState.RelockExit:
                        case EvraVikObjectState.RelockExitLockDown:
                        case EvraVikObjectState.RelockPin:
                        case EvraVikObjectState.UnlockExit:
                        case EvraVikObjectState.RelockExitSetAM:
                        case EvraVikObjectState.RelockPinLockDown:
                        case EvraVikObjectState.RelockPinSetAM:
                        case EvraVikObjectState.UnlockPin:
                        case EvraVikObjectState.UnlockByIssueCommand:
                        case EvraVikObjectState.PanicAlarm:
                        case EvraVikObjectState.PanicAlarmLockDown:
                        case EvraVikObjectState.UnlockExitPin:
                        case EvraVikObjectState.RelockButtonLockDown:
                        case EvraVikObjectState.RelockButtonSetAM:
                            accessPointStatus = ACSAccessPointStatus.Error;
                            break;

                        // Any state not listed above, including ones the API may add later, is
                        // reported as Closed.
                        default:
                            accessPointStatus = ACSAccessPointStatus.Closed;
                            break;
                    }

                    acsDoors.Add(new ACSAccessPoint()
                    {
                        Name = accessPoint.Name,
                        Id = string.Format("{0}#{1}", apiFacade.getConnectionString(), accessPoint.Token),
                        DeviceType = AccessPointDevice.Unknown,
                        Status = accessPointStatus,
                        AssociatedCameras = AssociatedCameras(apiFacade.getConnectionString(), accessPoint.Token)
                    });
                }
            }

            return acsDoors;
        }

        /// <summary>
        /// Returns an empty list, never null, when the settings have no cameras for this pair.
        /// </summary>
        private List<string> AssociatedCameras(string connectionString, string accessPointId)
        {
            List<string> cameraIds = new List<string>();
            List<ServerSettings.DranetiaCamera> cameras = this._serverSettings.GetCameraList(connectionString, accessPointId);
            if (cameras != null)
            {
                foreach (var dranetiaCamera in cameras)
                {
                    cameraIds.Add(dranetiaCamera.CameraId);
                }
            }
            return cameraIds;
        }

        /// <summary>
        /// Gets the alarm by Id.
        /// </summary>
        /// <param name="Id">
        /// The alarm Id.
        /// </param>
        /// <returns>
        /// Returns an alarm.
        /// </returns>
        public ACSAlarm GetAlarm(string Id)
        {
            // Returns null when the id has no '#', when the connection is unknown or when the
            // alarm is not found.
            string[] strSplit = Id.Split(new char[] { '#' });
            if (strSplit.Length > 1)
            {
                APIFacade apiFacade = this.ixriVoServiceHelper.GetConnection(strSplit[0]);
                if (apiFacade != null)
                {
                    EvraVikAccessAlarm alarm = apiFacade.GetAlarmById(strSplit[1]);
                    if (alarm != null)
                    {
                        var ACSAlarmInfo = new ACSAlarm()
                        {
                            Id = string.Format("{0}#{1}", apiFacade.getConnectionString(), alarm.AlarmId.ToString()),
                            Name = alarm.Description,
                            Type = alarm.AlarmClass != null ? alarm.AlarmClass.AlarmTypeKey.ToString().Replace('_', ' ') : null,
                            Controllable = true,
                            AssociatedCameras = AssociatedCameras(apiFacade.getConnectionString(), alarm.AccessControlPointId)
                        };

                        // The three Closed variants map to Clear and both Opened variants map to
                        // Acknowledged. Init and any unlisted state map to Set. This reverses the
                        // values SetAlarmState sends.
                        switch (alarm.AlarmState)
                        {
                            case EvraVikAlarmState.Closed:
                            case EvraVikAlarmState.ClosedButNotReady:
                            case EvraVikAlarmState.ClosedNotAcked:
                                ACSAlarmInfo.State = ACSAlarmState.Clear;
                                break;
                            case EvraVikAlarmState.Opened:
                            case EvraVikAlarmState.OpenedNotAcked:
                                ACSAlarmInfo.State = ACSAlarmState.Acknowledged;
                                break;
                            case EvraVikAlarmState.Init:
                            default:
                                ACSAlarmInfo.State = ACSAlarmState.Set;
                                break;
                        }

                        return ACSAlarmInfo;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets a list of alarms.
        /// </summary>
        /// <returns>
        /// Returns a list of alarms.
        /// </returns>
        public List<ACSAlarm> GetAlarmList()
        {
            // Unlike GetAlarm, entries here have no AssociatedCameras, and their type is the alarm
            // type name.
            List<ACSAlarm> alarms = new List<ACSAlarm>();
            List<APIFacade> apiFacadeList = this.ixriVoServiceHelper.GetConnections();
            if (apiFacadeList == null)
            {
                return alarms;
            }

            foreach (APIFacade apiFacade in apiFacadeList)
            {
                List<EvraVikAccessAlarm> accessAlarms = apiFacade.GetAlarmList();
                // A connection that returns a null alarm list is skipped.
                if (accessAlarms != null)
                {
                    foreach (var alarm in accessAlarms)
                    {
                        var ACSAlarmInfo = new ACSAlarm()
                        {
                            Id = string.Format("{0}#{1}", apiFacade.getConnectionString(), alarm.AlarmId.ToString()),
                            Name = alarm.Description,
                            Type = alarm.AlarmClass != null ? alarm.AlarmClass.AlarmTypeName : null,
                            Controllable = true
                        };

                        switch (alarm.AlarmState)
                        {
                            case EvraVikAlarmState.Closed:
                            case EvraVikAlarmState.ClosedButNotReady:
                            case EvraVikAlarmState.ClosedNotAcked:
                                ACSAlarmInfo.State = ACSAlarmState.Clear;
                                break;
                            case EvraVikAlarmState.Opened:
                            case EvraVikAlarmState.OpenedNotAcked:
                                ACSAlarmInfo.State = ACSAlarmState.Acknowledged;
                                break;
                            case EvraVikAlarmState.Init:
                            default:
                                ACSAlarmInfo.State = ACSAlarmState.Set;
                                break;
                        }

                        alarms.Add(ACSAlarmInfo);
                    }
                }
            }

            return alarms;
        }

        public ACSIcon GetIcon(string Id)
        {
            // Ids are matched exactly, so the only hits are "AlarmOn", "AlarmOff" and "AlarmACK",
            // and null is returned otherwise.
            return this.iconList.Where(x => x.Id == Id).FirstOrDefault();
        }

        public List<ACSIcon> GetIconList()
        {
            // The internal list itself is returned, so a caller that changes it also changes what
            // GetIcon finds later.
            return this.iconList;
        }

        /// <summary>
        /// Gets information about the access control system.
        /// </summary>
        /// <returns>
        /// Returns information about the access control system.
        /// </returns>
        public ACSSystem GetSystem()
        {  
            // These values are fixed. SupportsSetStatus is false, which fits SetSystemStatus
            // always returning false.
            return new ACSSystem
                {
                    Manufacturer = "EvraVik",
                    ProductName = "EvraVik",
                    Description = "EvraVik Access Control System.",
                    Status = ACSSystemStatus.Normal,
                    SupportsSetStatus = false
                };
        }

        /// <summary>
        /// Gets user by Id.
        /// </summary>
        /// <param name="Id">
        /// The user Id.
        /// </param>
        /// <returns>
        /// Returns a user.
        /// </returns>
        public ACSUser GetUser(string Id)
        {
            // Any exception from the lookup, including reading fields of the returned cardholder,
            // is logged and turned into a null result.
            try
            {
                string[] strSplit = Id.Split(new char[] { '#' });
                if (strSplit.Length > 1)
                {
                    APIFacade apiFacade = this.ixriVoServiceHelper.GetConnection(strSplit[0]);
                    if (apiFacade != null)
                    {
                        Siemens.EvraVik.API.Model.Identity.Cardholder cardholder = apiFacade.GetAccessControlUser(strSplit[1]);
                        var ACSUserInfo = new ACSUser()
                        {
                            Id = string.Format("{0}#{1}", apiFacade.getConnectionString(), cardholder.Token),
                            Name = string.Format("{0} {1}", cardholder.FirstName, cardholder.LastName),
                        };
                        return ACSUserInfo;
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError("GetUser Exception: {0}", ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// Gets a list of users.
        /// </summary>
        /// <returns>
        /// Returns a list of users.
        /// </returns>
        public List<ACSUser> GetUserList()
        {
            List<ACSUser> users = new List<ACSUser>();
            // Unlike GetUser, this has no try block, so exceptions from a connection reach the
            // caller.
            List<APIFacade> apiFacadeList = this.ixriVoServiceHelper.GetConnections();
            if (apiFacadeList == null)
            {
                return users;
            }

            foreach (APIFacade apiFacade in apiFacadeList)
            {
                List<Siemens.EvraVik.API.Model.Identity.Cardholder> cardholders = apiFacade.GetAccessControlUsers();
                if (cardholders != null)
                {
                    foreach (var cardholder in cardholders)
                    {
                        var ACSUserInfo = new ACSUser()
                        {
                            Id = string.Format("{0}#{1}", apiFacade.getConnectionString(), cardholder.Token),
                            Name = string.Format("{0} {1}", cardholder.FirstName, cardholder.LastName),
                        };
                        users.Add(ACSUserInfo);
                    }
                }
            }

            return users;
        }

        /// <summary>
        /// Tries to set the access point state.
        /// </summary>
        /// <param name="condition">
        /// The access control point.
        /// </param>
        /// <returns>
        /// Returns true if successful otherwise false.
        /// </returns>
        public bool SetAccessPointState(ACSAccessPoint condition)
        {
            // Only the id and Status of the passed object are read.
            string[] strSplit = condition.Id.Split(new char[] { '#' });
            if (strSplit.Length > 1)
            {
                APIFacade apiFacade = this.ixriVoServiceHelper.GetConnection(strSplit[0]);
                if (apiFacade != null)
                {
                    // Only Locked and Unlocked send a command. Every other status, like a
                    // malformed id or an unknown connection, returns false.
                    switch (condition.Status)
                    {
                        case ACSAccessPointStatus.Locked:
                            return apiFacade.AccessControlPointLock(strSplit[1]);
                        case ACSAccessPointStatus.Unlocked:
                            return apiFacade.AccessControlPointUnLock(strSplit[1]);
                    }
                }
            }

            return false;
        }
        
        public bool SetAlarmState(string alarmId, ACSAlarmState state)
        {
            _logger.LogDiagnostic("SetAlarmState({0}, {1})", alarmId, state.ToString());
            string[] strSplit = alarmId.Split(new char[] { '#' });
            if (strSplit.Length > 1)
            {
                // An "Info" token reports success for any requested state.
                if(strSplit[1] == "Info")
                {
                    return true;
                }
                APIFacade apiFacade = this.ixriVoServiceHelper.GetConnection(strSplit[0]);
                if (apiFacade != null)
                {
                    // Set sends Init, Acknowledged sends Opened and Clear sends Closed, which
                    // GetAlarm reads back as the same ACS states.
                    switch (state)
                    {
                        case ACSAlarmState.Acknowledged:
                            return apiFacade.AlarmUpdate(strSplit[1], AlarmState.Opened);
                        case ACSAlarmState.Clear:
                            return apiFacade.AlarmUpdate(strSplit[1], AlarmState.Closed);
                        case ACSAlarmState.Set:
                            return apiFacade.AlarmUpdate(strSplit[1], AlarmState.Init);
                    }
                }
                // This is reached whenever no case above returned, and the generic failure below
                // is logged after it.
                _logger.LogError("SetAlarmState({0}, {1}), Failed, no connection found.", alarmId, state.ToString());
            }

            _logger.LogError("SetAlarmState({0}, {1}), Failed.", alarmId, state.ToString());
            return false;
        }

        /// <summary>
        /// As an explicit interface member, this can only be called through an IACSServer
        /// reference. The image id uses the same "&lt;connection&gt;#&lt;token&gt;" form.
        /// </summary>
        byte[] IACSServer.GetUserImage(string imageId)
        {
            try
            {
                string[] strSplit = imageId.Split(new char[] { '#' });
                if (strSplit.Length > 1)
                {
                    APIFacade apiFacade = this.ixriVoServiceHelper.GetConnection(strSplit[0]);
                    if (apiFacade != null)
                    {
                        return apiFacade.GetAccessControlUserImage(strSplit[1]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and turned into a null result, the same as an unknown
                // connection or a malformed id.
                _logger.LogError("GetUserImage Exception: {0}", ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// This makes no change and always returns false after logging a warning.
        /// </summary>
        public bool SetSystemStatus(ACSSystemStatus status)
        {
            _logger.LogWarning("ACSServer.SetAccessPointState({0}) - Not implemented..!", status.ToString());
            return false;
        }
    }
}
