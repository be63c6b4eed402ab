/*
 * Checks the rules the jobs depend on: start failures, the IPC server's state mappings and id
 * parsing, how alarms pick cameras, situation naming, alarm injection details, reconnection on
 * both sides, camera lookups, situation generation and decryption of bad input. Driver-based tests
 * poll with Driver.Eventually for effects that arrive on other threads. Two tests read private
 * fields by reflection, so they rely on the field names _dranetiaSystem and _sessions. The local
 * Send reports a failed request by its status name, which lets a test tell a 404 apart from a
 * false answer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using CPPCli;
using Dranetia.AccessControlIPC.ACSTypes;
using Dranetia.EvraVik.Common.Utilities;
using Dranetia.EvraVik.Server.DriverService;
using Dranetia.EvraVik.Server.IxriVo;
using Dranetia.EvraVik.Wrapper;
using EvraVik.StandIn;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using SDKUtilities = Dranetia.EvraVik.Server.SDKDriver.Utilities;

namespace Dranetia.EvraVik.Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Returns the body on success and the HttpStatusCode name otherwise, for example NotFound.
        /// </summary>
        private static string Send(Driver driver, HttpMethod method, string route, string body = "")
        {
            HttpResponseMessage answer = driver.Ipc.SendAsync(new HttpRequestMessage(method, route) { Content = new StringContent(body) }).Result;
            return answer.IsSuccessStatusCode ? answer.Content.ReadAsStringAsync().Result : answer.StatusCode.ToString();
        }

        /// <summary>
        /// Flattens event properties into a dictionary. ToDictionary throws if a key appears twice.
        /// </summary>
        private static Dictionary<string, string> Properties(Event vxEvent) => vxEvent.Properties.ToDictionary(x => x.Key, x => x.Value);

        [Fact]
        public void Start_FailsAndLeavesAllStopped_WhenVxLoginFailsOrEvraVikIsUnreachable()
        {
            // A failed video login leaves the IPC port closed and no hub connection open.
            using (var driver = new Driver("wrong password"))
            {
                Assert.False(driver.Started);
                Assert.False(driver.IpcListening());
                Assert.Equal(0, driver.EvraVik.HubConnections);
            }
            // With the access-control side absent, start also fails and nothing listens.
            using (var driver = new Driver(evraVik: false))
            {
                Assert.False(driver.Started);
                Assert.False(driver.IpcListening());
            }
        }

        [Fact]
        public void ACSServer_MapsLatchStatesToDoorStatus()
        {
            // Each latch state name of OP1 paired with the door status the IPC reports. Several
            // names share a status, such as NeverOpenedSinceStart and DoorHeld, which both give
            // Closed.
            var expected = new Dictionary<string, ACSAccessPointStatus>
            {
                { "DoorSecured", ACSAccessPointStatus.Locked },
                { "DoorFree", ACSAccessPointStatus.Unlocked },
                { "NeverOpenedSinceStart", ACSAccessPointStatus.Closed },
                { "ClosedTimed", ACSAccessPointStatus.Open },
                { "DoorForced", ACSAccessPointStatus.ForcedOpen },
                { "MAN_DisableAccess", ACSAccessPointStatus.Disabled },
                { "Open", ACSAccessPointStatus.Held },
                { "PanicAlarm", ACSAccessPointStatus.Error },
                { "DoorHeld", ACSAccessPointStatus.Closed }
            };
            using (var driver = new Driver())
            {
                foreach (var state in expected)
                {
                    // Each state is set on OP1 and read back from the first door, AP1, which uses
                    // that latch. The state name labels a failure.
                    driver.StandIn("point?token=OP1&state=" + state.Key);
                    Assert.True(Driver.Eventually(() => JsonConvert.DeserializeObject<ACSAccessPoint[]>(driver.Ipc.GetStringAsync("accesspoints").Result)[0].Status == state.Value), state.Key);
                }
            }
        }

        [Fact]
        public void ACSServer_MapsAlarmStatesAndParsesIds()
        {
            using (var driver = new Driver())
            {
                string id = driver.RaiseAlarm("Main Entrance In").GeneratorDeviceId;
                string route = "alarms?id=" + Driver.Query(id);
                // Each entry has the form pushed:expected. Split(':') gives the state sent to the
                // access-control side and the ACSAlarmState name expected back.
                foreach (var state in new[] { "ClosedButNotReady:Clear", "OpenedNotAcked:Acknowledged", "System:Set", "Active:Set" })
                {
                    driver.StandIn("alarm/state?id=" + id.Split('#')[1] + "&state=" + state.Split(':')[0]);
                    Assert.True(Driver.Eventually(() => JsonConvert.DeserializeObject<ACSAlarm>(driver.Ipc.GetStringAsync(route).Result).State.ToString() == state.Split(':')[1]), state);
                }

                // An id on the connection's Info device answers true both for ack and for setting
                // Clear.
                Assert.Equal("true", Send(driver, HttpMethod.Post, "alarms/ack?id=" + Driver.Query(driver.Connection + "#Info")));
                Assert.Equal("true", Send(driver, HttpMethod.Put, "alarms?id=" + Driver.Query(driver.Connection + "#Info"), "\"Clear\""));
                // An id without '#', or one whose connection part matches no connection, answers
                // false.
                Assert.Equal("false", Send(driver, HttpMethod.Post, "alarms/ack?id=nohash"));
                Assert.Equal("false", Send(driver, HttpMethod.Post, "alarms/ack?id=" + Driver.Query("http://127.0.0.1:1#" + id.Split('#')[1])));
                // GET routes answer 404 for an id without '#'.
                Assert.Equal("NotFound", Send(driver, HttpMethod.Get, "alarms?id=nohash"));
                Assert.Equal("NotFound", Send(driver, HttpMethod.Get, "users/image?id=nohash"));
                // Closed is not a status a door can be set to, so the PUT answers false.
                Assert.Equal("false", Send(driver, HttpMethod.Put, "accesspoints", JsonConvert.SerializeObject(new { Id = driver.Connection + "#AP1", Status = "Closed" })));
            }
        }

        [Fact]
        public void Alarms_TakeTheirReaderFromLatchThenInputsThenReaderNames()
        {
            using (var driver = new Driver())
            {
                // Both readers of door 1 match its latch and door frame; the last one, AP2, wins.
                foreach (string location in new[] { "Main Entrance Lock", "Main Entrance Door Contact" })
                {
                    // Whether it names the latch or the door contact, the alarm gets only cam-1,
                    // AP2's single camera, and no second camera.
                    var properties = Properties(driver.RaiseAlarm(location));
                    Assert.Equal("cam-1", properties["data_source_id"]);
                    Assert.False(properties.ContainsKey("data_source_id_1"), location);
                }
                // A location that matches no latch, input or reader gets no camera properties at
                // all.
                Assert.False(Properties(driver.RaiseAlarm("Car Park")).ContainsKey("data_source_id"));
            }
        }

        [Fact]
        public void AccessEvents_NameTheCardholderOnlyForAKnownCredential()
        {
            using (var driver = new Driver())
            {
                // Card 99999 matches no credential, so access at AP2 is denied, and _data holds
                // only the badge number, without a user id or holder name.
                driver.StandIn("card?reader=AP2&facility=10&card=99999");
                Event denied = Driver.Eventually(() => driver.VxEvents("system/access_denied").FirstOrDefault());
                var properties = Properties(denied);
                Assert.Equal(driver.Connection + "#AP2", properties["access_point_id"]);
                Assert.Equal("{\"Badge Number\":\"99999\"}", properties["_data"]);
            }
        }

        [Fact]
        public void VxSituations_AreNormalisedToExternalCompanyTypesAndNeedTheDevice()
        {
            // Only the video side runs, and ConnectFacade returns a facade already logged in.
            using (var vx = new Driver(evraVik: false, start: false))
            {
                var facade = vx.ConnectFacade();
                // Without an access-control device, registering a situation returns false.
                Assert.False(facade.RegisterSituation("Tamper", "Tamper", ServerSettings.AlarmSeverities.Low, false, false, 0, 0));

                facade.RegisterAccessControlDevice("EvraVik Access Control Service", "127.0.0.1", 9999);
                Assert.True(facade.RegisterSituation("Tamper", "Tamper", ServerSettings.AlarmSeverities.Low, false, false, 0, 0));
                // Registering the same name a second time also returns true.
                Assert.True(facade.RegisterSituation("Tamper", "Tamper", ServerSettings.AlarmSeverities.Low, false, false, 0, 0));
                Assert.True(facade.SituationExists("Tamper"));
                // The situation is found both by its plain name and by its full external type.
                Assert.True(facade.SituationExists("external/Siemens/Tamper"));
                Assert.True(facade.UnregisterSituation("external/Siemens/Tamper"));
                // Unregistering by full type returns true, and the later call by plain name
                // returns false.
                Assert.False(facade.UnregisterSituation("Tamper"));
                facade.Dispose();
            }
        }

        [Fact]
        public void InjectAlarm_UsesNowForAnUnsetTimeAndCarriesDataAsJson()
        {
            using (var vx = new Driver(evraVik: false, start: false))
            {
                var facade = vx.ConnectFacade();
                var properties = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("Type", "Tamper") };
                // The first alarm is given an old time, yet both alarms are found in a search of
                // the last minute, so InjectAlarm stamps it with the current time. A non-empty
                // data dictionary is stored as JSON in _data.
                Assert.True(facade.InjectAlarm("c#1", "system/t", new DateTime(1999, 1, 1), properties, new Dictionary<string, string> { { "door", "A1" } }));
                Assert.True(facade.InjectAlarm("c#2", "system/t", DateTime.Now, properties, new Dictionary<string, string>()));

                List<Event> events = vx.Operator.SearchEvents("system/t", DateTime.Now.AddMinutes(-1), DateTime.Now);
                Assert.Equal(new[] { "c#1", "c#2" }, events.Select(x => x.GeneratorDeviceId));
                Assert.Equal("{\"door\":\"A1\"}", Properties(events[0])["_data"]);
                // An empty data dictionary adds no _data property.
                Assert.False(Properties(events[1]).ContainsKey("_data"));
                // The caller's property list still has its single entry after both calls.
                Assert.Single(properties);
                facade.Dispose();
            }
        }

        [Fact]
        public void VxKeepAlive_ReconnectsAfterTheSessionIsDroppedAndHearsVxEventsAgain()
        {
            using (var driver = new Driver())
            {
                // Reads the helper's private facade so the test can observe the video session the
                // service uses.
                var facade = (DranetiaAPIFacade)typeof(IxriVoServiceHelper).GetField("_dranetiaSystem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(driver.Helper);
                // Deleting the admin user ends the video session. GetDataSources returns null
                // while it is down.
                driver.Operator.DeleteUser(driver.Operator.GetUsers().Single(x => x.Name == "admin"));
                Assert.True(Driver.Eventually(() => facade.GetDataSources() == null, 8));

                // Restoring the user lets the service reconnect on its own. An acknowledgement
                // made on the video side then reaches the IPC alarm again.
                driver.Operator.AddUser(new NewUser { Name = "admin", Password = Driver.VxPassword });
                Assert.NotNull(Driver.Eventually(() => facade.GetDataSources(), 8));
                Event vxEvent = driver.RaiseAlarm("Main Entrance In");
                vxEvent.Acknowledge();
                string route = "alarms?id=" + Driver.Query(vxEvent.GeneratorDeviceId);
                Assert.True(Driver.Eventually(() => JsonConvert.DeserializeObject<ACSAlarm>(Send(driver, HttpMethod.Get, route)).State == ACSAlarmState.Acknowledged));
            }
        }

        [Fact]
        public void APIWrapper_FailsLoginAndDisconnectsOnUnknownIds()
        {
            using (var evraVik = new Driver(start: false))
            {
                string hr = evraVik.HrPort.ToString(), mg = evraVik.MgPort.ToString();
                // A wrong password makes Connect return false.
                Assert.False(new APIWrapper().Connect("http://127.0.0.1", hr, mg, "evravik", "wrong"));

                var wrapper = new APIWrapper();
                Assert.True(wrapper.Connect("http://127.0.0.1", hr, mg, "evravik", "EvraVik#1"));
                // An unknown access point throws NullReferenceException and leaves the wrapper
                // disconnected.
                Assert.Throws<NullReferenceException>(() => wrapper.GetAccessPoint("AP9"));
                Assert.False(wrapper.IsConnected());

                // After reconnecting, AccessPointLock on the unknown point throws a plain
                // Exception with this message and also disconnects.
                Assert.True(wrapper.Connect("http://127.0.0.1", hr, mg, "evravik", "EvraVik#1"));
                Assert.Equal("Error has occured while performing AccessPointLock.", Assert.Throws<Exception>(() => wrapper.AccessPointLock("AP9")).Message);
                Assert.False(wrapper.IsConnected());
            }
        }

        [Fact]
        public void APIWrapper_KeepsItsSessionForAMissingAlarmClassAndLogsInAgainWhenItsSessionEnds()
        {
            using (var evraVik = new Driver(start: false))
            {
                var wrapper = new APIWrapper();
                Assert.True(wrapper.Connect("http://127.0.0.1", evraVik.HrPort.ToString(), evraVik.MgPort.ToString(), "evravik", "EvraVik#1"));
                // A missing alarm class throws but keeps the session connected.
                Assert.Throws<NullReferenceException>(() => wrapper.GetAlarmClassification("99"));
                Assert.True(wrapper.IsConnected());

                // The server forgets every session, as a restarted one does: both APIs answer 401.
                ((HashSet<string>)typeof(EvraVikServer).GetField("_sessions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(evraVik.EvraVik)).Clear();
                // Both calls still return the seeded 2 cardholders and 3 alarm classes after the
                // sessions are cleared. The wrapper logs in again when either API answers 401.
                Assert.Equal(2, wrapper.GetAllPersonnel().Count);
                Assert.Equal(3, wrapper.GetAllAlarmClassifications().Count);
                Assert.True(wrapper.IsConnected());
            }
        }

        [Fact]
        public void CameraLists_AreKeyedByHostAndAccessPointWithLaterLinksWinning()
        {
            // Two systems on the same host each link AP1 to one camera. The lookup ignores the
            // port and returns the later link, cam-2. Another access point, or another host, gives
            // null rather than an empty list.
            var settings = new ServerSettings();
            foreach (string camera in new[] { "cam-1", "cam-2" })
            {
                settings.EvraVikSystems.Add(new ServerSettings.EvraVikSystemSettings
                {
                    IPHost = "http://10.0.0.5",
                    CameraLinks = new List<ServerSettings.CameraLink> { new ServerSettings.CameraLink { ACPId = "AP1", Cameras = new List<ServerSettings.DranetiaCamera> { new ServerSettings.DranetiaCamera { CameraId = camera } } } }
                });
            }
            Assert.Equal("cam-2", settings.GetCameraList("http://10.0.0.5:9001", "AP1").Single().CameraId);
            Assert.Null(settings.GetCameraList("http://10.0.0.5:9001", "AP2"));
            Assert.Null(settings.GetCameraList("http://10.0.0.6:9001", "AP1"));
        }

        [Fact]
        public void CameraLists_AreFoundForTwoAlarmsRaisedTogetherRightAfterStart()
        {
            using (var driver = new Driver())
            {
                // Raises two alarms at once right after start, at different doors and under
                // different alarm classes. Both must find cam-1, so the camera lookup must hold
                // while both run together.
                var alarms = new[] { Task.Run(() => driver.RaiseAlarm("Main Entrance In")), Task.Run(() => driver.RaiseAlarm("Main Entrance Out", "2", "Door Held Open")) };
                Assert.All(alarms, x => Assert.Equal("cam-1", Properties(x.Result)["data_source_id"]));
            }
        }

        [Fact]
        public void GenerateSituations_AddsNewClassesAndRenamesChangedOnes()
        {
            // Starts from an existing class 1 with an old name, its own event type, severity 7 and
            // both flags false.
            var settings = new ServerSettings { SituationsEnabled = new[] { new ServerSettings.Situations("1", "Old", "EvraVik External Device", "Old", 7, false, false) } };
            SDKUtilities.GenerateSituations(ref settings, new Dictionary<string, string> { { "1", "Door Forced" }, { "2", "Tamper" } });

            // Class 1 takes the new name but keeps its event type. The new class 2 takes its name
            // as event type, severity 3, and is marked as needing acknowledgement and enabled.
            Assert.Equal(new[] { "Door Forced", "Tamper" }, settings.SituationsEnabled.Select(x => x.Name));
            Assert.Equal("Old", settings.SituationsEnabled[0].EventType);
            ServerSettings.Situations added = settings.SituationsEnabled[1];
            Assert.Equal(new object[] { "2", "Tamper", 3, true, true }, new object[] { added.ID, added.EventType, added.Severity, added.isACKNeeded, added.isEnabled });
        }

        [Fact]
        public void AESEncryption_GivesEmptyTextForWhatItCannotDecrypt()
        {
            // Null, text that is not Base64, and sixteen zero bytes that do not decrypt all give
            // empty text rather than an exception.
            Assert.Equal("", AESEncryption.DecryptBase64(null));
            Assert.Equal("", AESEncryption.DecryptBase64("not base64!"));
            Assert.Equal("", AESEncryption.DecryptBase64(Convert.ToBase64String(new byte[16])));
            // A non-ASCII character comes back as '?' after the round trip.
            Assert.Equal("caf?", AESEncryption.DecryptBase64(AESEncryption.EncryptToBase64("café")));
        }
    }
}
