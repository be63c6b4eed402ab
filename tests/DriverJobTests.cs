/*
 * Runs one end-to-end check per job. Each test opens its own Driver in a using block, which starts
 * the service unless `start: false` is passed, and disposes it at the end, so tests share no
 * state. Every test relies only on the seeded data, for example door 1 with readers AP1 and AP2
 * and the cardholders Alice Smith and Bob Jones. Tests read and write the IPC HTTP API through the
 * Ipc and Send helpers. They push changes into the access-control side with StandIn. They poll
 * with Driver.Eventually, because those changes reach the video side and the IPC server on other
 * threads.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using CPPCli;
using Dranetia.AccessControlIPC.ACSTypes;
using Dranetia.EvraVik.Server.DriverService;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Dranetia.EvraVik.Tests
{
    /// <summary>
    /// One test for each job of the driver program (J01-J09) and of what the IPC client asks
    /// (J10-J16), each on a driver of its own.
    /// </summary>
    public class DriverJobTests
    {
        /// <summary>
        /// Name of access point AP1, the first door the IPC lists. Alarms raised at this location
        /// pick up its two linked cameras, cam-1 and cam-2.
        /// </summary>
        private const string Door1 = "Main Entrance In";

        /// <summary>
        /// Blocks on a GET of a route relative to the driver's IPC HttpClient and deserialises the
        /// JSON body as T. GetStringAsync throws on a non-success status, wrapped by .Result in an
        /// AggregateException. That is why routes expected to answer 404 are checked with GetAsync
        /// instead.
        /// </summary>
        private static T Ipc<T>(Driver driver, string route)
        {
            return JsonConvert.DeserializeObject<T>(driver.Ipc.GetStringAsync(route).Result);
        }

        /// <summary>
        /// Sends any method with the body as plain StringContent and returns the raw body text.
        /// Write routes answer the text true or false. Unlike the RuleTests variant, this one
        /// ignores the status code, so a failed request returns whatever body the error carries.
        /// </summary>
        private static string Send(Driver driver, HttpMethod method, string route, string body = "")
        {
            return driver.Ipc.SendAsync(new HttpRequestMessage(method, route) { Content = new StringContent(body) }).Result.Content.ReadAsStringAsync().Result;
        }

        [Fact]
        public void J01_ConsoleStartConnectsEverythingAndStopEndsIt()
        {
            using (var driver = new Driver())
            {
                Assert.True(driver.Started);
                // Start must register exactly one access-controller device, named for the service
                // and pointed at the IPC port. Single fails if there are none or several.
                Device device = driver.Operator.GetDevices().Single(x => x.Type == Device.Types.AccessController);
                Assert.Equal("EvraVik Access Control Service", device.Name);
                Assert.Equal(driver.IpcPort, device.Port);
                // Situations registered at start hang off that device by SourceDeviceId and carry
                // the external type prefix.
                Assert.Contains(driver.Operator.GetSituations(), x => x.Type == "external/Siemens/Door Forced" && x.SourceDeviceId == device.Id);
                Assert.Equal("EvraVik", Ipc<ACSSystem>(driver, "system").Manufacturer);
                // One hub connection shows the driver subscribed to the access-control side's push
                // channel.
                Assert.Equal(1, driver.EvraVik.HubConnections);

                // Stopping closes the IPC listener before Stop returns. The hub connection drops
                // asynchronously, which is why its check is polled.
                driver.Helper.Stop();
                Assert.False(driver.IpcListening());
                Assert.True(Driver.Eventually(() => driver.EvraVik.HubConnections == 0));
            }
        }

        /// <summary>
        /// Subclass that exposes the lifecycle hooks OnStart and OnStop, so a test can start and
        /// stop the service directly. It also lets the test watch its _startThread.
        /// </summary>
        private class Service : IxriVoService
        {
            public void Begin() => OnStart(new string[0]);

            public void End() => OnStop();
        }

        [Fact]
        public void J02_ServiceRetriesStartUntilItSucceedsAndStops()
        {
            // The wrong credentials keep the service from starting, and `start: false` stops the
            // Driver from starting it itself. The service below does the starting.
            using (var driver = new Driver("wrong password", start: false))
            {
                var service = new Service();
                service.Begin();
                // After six seconds the start thread is still alive and the IPC port is closed.
                // This shows a failed start is retried rather than abandoned.
                Thread.Sleep(6000);
                Assert.True(service._startThread.IsAlive);
                Assert.False(driver.IpcListening());

                // With the right credentials written to config, a later retry succeeds and the
                // thread ends. The extra argument to Eventually widens the wait to cover a retry
                // interval.
                driver.WriteConfig(Driver.VxPassword);
                Assert.True(Driver.Eventually(() => !service._startThread.IsAlive, 8));
                Assert.True(driver.IpcListening());

                service.End();
                Assert.False(driver.IpcListening());

                // Stopped while it retries, the service ends the start thread.
                driver.WriteConfig("wrong password");
                // Begin is followed at once by End, so End runs while the start thread is still
                // retrying with the bad credentials.
                var retrying = new Service();
                retrying.Begin();
                retrying.End();
                Assert.True(Driver.Eventually(() => !retrying._startThread.IsAlive));
                // Neither attempt leaves the IPC port open.
                Assert.False(driver.IpcListening());
            }
        }

        [Fact]
        public void J03_AlarmClassesBecomeSituations()
        {
            using (var driver = new Driver())
            {
                // The three seeded alarm classes become enabled situations with IDs 1, 2 and 3 in
                // the helper's settings, in that order.
                Assert.Equal(new[] { "1", "2", "3" }, driver.Helper._settings.SituationsEnabled.Select(x => x.ID));
                Assert.NotNull(driver.Operator.GetSituationByType("external/Siemens/Door Held Open"));

                // Deletes the situation, then reports alarm class 2 under a new name. The
                // situation comes back under its original type, so a rename does not change the
                // type of the situation registered for that class.
                driver.Operator.DeleteSituation(driver.Operator.GetSituationByType("external/Siemens/Door Held Open"));
                driver.StandIn("alarmclass?token=2&name=Door%20Propped");
                Assert.NotNull(Driver.Eventually(() => driver.Operator.GetSituationByType("external/Siemens/Door Held Open")));

                // Deleting alarm class 3 through StandIn unregisters its situation.
                driver.StandIn("alarmclass?token=3", HttpMethod.Delete);
                Assert.True(Driver.Eventually(() => driver.Operator.GetSituationByType("external/Siemens/Reader Tamper") == null));
            }
        }

        [Fact]
        public void J04_NewEvraVikAlarmIsInjectedIntoVx()
        {
            using (var driver = new Driver())
            {
                // RaiseAlarm returns the video-side event created for a new alarm at the given
                // location. The alarm starts unacknowledged.
                Event vxEvent = driver.RaiseAlarm(Door1);

                Assert.NotNull(vxEvent);
                Assert.Equal(Event.AckStates.STATE_UNACK, vxEvent.AckState);
                // The alarm type appears as both Type and Description, the door name as Location,
                // and the generator id again as alarm_id.
                var properties = vxEvent.Properties.ToDictionary(x => x.Key, x => x.Value);
                Assert.Equal("Door Forced", properties["Type"]);
                Assert.Equal("Door Forced", properties["Description"]);
                Assert.Equal(Door1, properties["Location"]);
                Assert.Equal(vxEvent.GeneratorDeviceId, properties["alarm_id"]);
                // Linked cameras are numbered. The first has no suffix, and the second has _1. AP1
                // has cam-1 and cam-2, so both pairs are present.
                Assert.Equal("cam-1", properties["data_source_id"]);
                Assert.Equal("Main Entrance", properties["data_source_name"]);
                Assert.Equal("cam-2", properties["data_source_id_1"]);
                Assert.Equal("Lobby", properties["data_source_name_1"]);
            }
        }

        [Fact]
        public void J05_EvraVikAcknowledgeRestoreOrNormalAcknowledgesVxAlarms()
        {
            using (var driver = new Driver())
            {
                // A fresh alarm is raised for each state, so an acknowledgement made in an earlier
                // round cannot satisfy a later check. Each of the three states must acknowledge
                // the event.
                foreach (string state in new[] { "Actioned", "Restored", "Normal" })
                {
                    Event vxEvent = driver.RaiseAlarm(Door1);
                    // The generator id has the form connection#token. The part after '#' is the
                    // token the access-control side knows the alarm by.
                    driver.StandIn("alarm/state?id=" + vxEvent.GeneratorDeviceId.Split('#')[1] + "&state=" + state);
                    // The state is passed as the assertion message, so a failure names the case
                    // that broke.
                    Assert.True(Driver.Eventually(() => vxEvent.AckState == Event.AckStates.STATE_ACK), state);
                }
            }
        }

        [Fact]
        public void J06_VxAcknowledgementAcknowledgesEvraVikAlarm()
        {
            using (var driver = new Driver())
            {
                Event vxEvent = driver.RaiseAlarm(Door1);
                vxEvent.Acknowledge();

                // The id contains '#', which in a URL would begin the fragment. It therefore goes
                // through Driver.Query before being joined into the query string.
                string route = "alarms?id=" + Driver.Query(vxEvent.GeneratorDeviceId);
                Assert.True(Driver.Eventually(() => Ipc<ACSAlarm>(driver, route).State == ACSAlarmState.Acknowledged));
            }
        }

        [Fact]
        public void J07_AccessAndDoorEventsBecomeVxSystemEvents()
        {
            using (var driver = new Driver())
            {
                // Facility 10 with card 12345 matches Alice Smith's credential, so the read at AP1
                // yields a granted event that names her.
                driver.StandIn("card?reader=AP1&facility=10&card=12345");
                Event granted = Driver.Eventually(() => driver.VxEvents("system/access_granted").FirstOrDefault());
                // System events come from connection#Info rather than from a door. The door is
                // named in access_point_id instead.
                Assert.Equal(driver.Connection + "#Info", granted.GeneratorDeviceId);
                var properties = granted.Properties.ToDictionary(x => x.Key, x => x.Value);
                Assert.Equal(driver.Connection + "#AP1", properties["access_point_id"]);
                // Cardholder details travel as a JSON string under _data, with the user id in
                // connection#token form.
                var data = JObject.Parse(properties["_data"]);
                Assert.Equal(driver.Connection + "#1", (string)data["user_id"]);
                Assert.Equal("Alice Smith", (string)data["Card Holder"]);
                Assert.Equal("12345", (string)data["Badge Number"]);

                // State changes of latch OP1 become door system events, first unlocked and then
                // forced.
                driver.StandIn("point?token=OP1&state=DoorUnlocked");
                Assert.NotNull(Driver.Eventually(() => driver.VxEvents("system/access_door_unlocked").FirstOrDefault()));
                driver.StandIn("point?token=OP1&state=DoorForced");
                // Both readers of door 1 share its latch OP1.
                Assert.True(Driver.Eventually(() => driver.VxEvents("system/access_door_forced").Count == 2));
                // The ids are sorted, so the check does not depend on the order in which the two
                // forced events arrive.
                Assert.Equal(new[] { "#AP1", "#AP2" }.Select(x => driver.Connection + x), driver.VxEvents("system/access_door_forced").Select(x => x.Properties.Single(p => p.Key == "access_point_id").Value).OrderBy(x => x));
            }
        }

        [Fact]
        public void J08_RemovingTheDriversDeviceUnregistersItsSituations()
        {
            using (var driver = new Driver())
            {
                Device device = driver.Operator.GetDevices().Single(x => x.Type == Device.Types.AccessController);
                // One situation per seeded alarm class, three in all, belongs to the driver's
                // device.
                Assert.Equal(3, driver.Operator.GetSituations().Count(x => x.SourceDeviceId == device.Id));

                // Deleting the device from the video side makes the driver unregister every
                // situation it owns.
                driver.Operator.DeleteDevice(device);
                Assert.True(Driver.Eventually(() => !driver.Operator.GetSituations().Any(x => x.SourceDeviceId == device.Id)));
            }
        }

        [Fact]
        public void J09_EvraVikConnectionIsRenewedAndReconnectedAfterLogoff()
        {
            using (var driver = new Driver())
            {
                // Counts login requests in the access-control request log. The log is locked while
                // it is read, so the count sees a consistent text.
                Func<int> logins = () => { lock (driver.EvraVikLog) { return driver.EvraVikLog.ToString().Split('\n').Count(x => x.StartsWith("POST /api/management/v1/authentication/login")); } };
                Assert.Equal(1, logins());
                // The session renewal shows up on its own within the longer wait, without any test
                // action.
                Assert.True(Driver.Eventually(() => driver.EvraVikLog.ToString().Contains("GET /api/management/V1/Authentication/Renew"), 15));

                // Logging the user off forces a second login, a reconnection and a new hub
                // connection.
                driver.StandIn("logoff?user=evravik");
                Assert.True(Driver.Eventually(() => logins() == 2, 15));
                Assert.True(Driver.Eventually(() => driver.Helper.GetConnection(driver.Connection).IsConnected()));
                // As after Start, what is pushed before the new hub connection is made is lost.
                Assert.True(Driver.Eventually(() => driver.EvraVik.HubConnections == 1));
                // Alarms are injected again once the new hub connection is up.
                Assert.NotNull(driver.RaiseAlarm(Door1));
            }
        }

        [Fact]
        public void J10_SystemInformationAndStatusThatCannotBeSet()
        {
            using (var driver = new Driver())
            {
                // The system record reports a Normal status and says its status cannot be set.
                ACSSystem system = Ipc<ACSSystem>(driver, "system");
                Assert.Equal("EvraVik", system.ProductName);
                Assert.Equal(ACSSystemStatus.Normal, system.Status);
                Assert.False(system.SupportsSetStatus);
                // A PUT of a new status answers false, matching SupportsSetStatus.
                Assert.Equal("false", Send(driver, HttpMethod.Put, "system", "\"Normal\""));
            }
        }

        [Fact]
        public void J11_DoorListWithStatesAndCameras()
        {
            using (var driver = new Driver())
            {
                var doors = Ipc<ACSAccessPoint[]>(driver, "accesspoints");
                // Door ids have the form connection#token and are listed AP1 first.
                Assert.Equal(new[] { driver.Connection + "#AP1", driver.Connection + "#AP2" }, doors.Select(x => x.Id));
                Assert.Equal(Door1, doors[0].Name);
                // Every seeded door starts Locked.
                Assert.All(doors, x => Assert.Equal(ACSAccessPointStatus.Locked, x.Status));
                // AP1 links two cameras, AP2 only cam-1.
                Assert.Equal(new[] { "cam-1", "cam-2" }, doors[0].AssociatedCameras);
                Assert.Equal(new[] { "cam-1" }, doors[1].AssociatedCameras);
            }
        }

        [Fact]
        public void J12_LockAndUnlockADoor()
        {
            using (var driver = new Driver())
            {
                string door = driver.Connection + "#AP1";
                // Unlocks and then relocks, so the door ends in its seeded Locked state. Each PUT
                // returns true, and the next listing shows the new status.
                foreach (var status in new[] { ACSAccessPointStatus.Unlocked, ACSAccessPointStatus.Locked })
                {
                    Assert.Equal("true", Send(driver, HttpMethod.Put, "accesspoints", JsonConvert.SerializeObject(new { Id = door, Status = status.ToString() })));
                    Assert.Equal(status, Ipc<ACSAccessPoint[]>(driver, "accesspoints").Single(x => x.Id == door).Status);
                }
            }
        }

        [Fact]
        public void J13_AlarmListAndOneAlarmWithMappedStates()
        {
            using (var driver = new Driver())
            {
                string id = driver.RaiseAlarm(Door1).GeneratorDeviceId;
                // Single holds because the just-raised alarm is the only one. Its IPC id equals
                // the video event's generator id.
                ACSAlarm listed = Ipc<ACSAlarm[]>(driver, "alarms").Single();
                Assert.Equal(id, listed.Id);
                Assert.Equal("Door Forced", listed.Type);
                Assert.Equal(ACSAlarmState.Set, listed.State);
                Assert.Equal(ACSAlarmState.Set, Ipc<ACSAlarm>(driver, "alarms?id=" + Driver.Query(id)).State);

                // ClosedNotAcked maps to Clear, in both the single-alarm view and the list.
                driver.StandIn("alarm/state?id=" + id.Split('#')[1] + "&state=ClosedNotAcked");
                Assert.True(Driver.Eventually(() => Ipc<ACSAlarm>(driver, "alarms?id=" + Driver.Query(id)).State == ACSAlarmState.Clear));
                Assert.Equal(ACSAlarmState.Clear, Ipc<ACSAlarm[]>(driver, "alarms").Single().State);
            }
        }

        [Fact]
        public void J14_AcknowledgeAnAlarmAndSetItsState()
        {
            using (var driver = new Driver())
            {
                string first = driver.RaiseAlarm(Door1).GeneratorDeviceId;
                // The ack route answers true and moves the alarm to Acknowledged.
                Assert.Equal("true", Send(driver, HttpMethod.Post, "alarms/ack?id=" + Driver.Query(first)));
                Assert.Equal(ACSAlarmState.Acknowledged, Ipc<ACSAlarm>(driver, "alarms?id=" + Driver.Query(first)).State);

                string second = driver.RaiseAlarm(Door1).GeneratorDeviceId;
                // Setting the state by PUT accepts Acknowledged but answers false for Clear. A
                // separate alarm is used, so the first one's acknowledgement does not interfere.
                Assert.Equal("false", Send(driver, HttpMethod.Put, "alarms?id=" + Driver.Query(second), "\"Clear\""));
                Assert.Equal("true", Send(driver, HttpMethod.Put, "alarms?id=" + Driver.Query(second), "\"Acknowledged\""));
                Assert.Equal(ACSAlarmState.Acknowledged, Ipc<ACSAlarm>(driver, "alarms?id=" + Driver.Query(second)).State);
            }
        }

        [Fact]
        public void J15_UserListOneUserAndPhoto()
        {
            using (var driver = new Driver())
            {
                // Users are listed in seed order, Alice Smith then Bob Jones.
                Assert.Equal(new[] { "Alice Smith", "Bob Jones" }, Ipc<ACSUser[]>(driver, "users").Select(x => x.Name));
                string alice = Driver.Query(driver.Connection + "#1");
                Assert.Equal("Alice Smith", Ipc<ACSUser>(driver, "users?id=" + alice).Name);

                // The expected portrait is read from the seed file beside the test assembly, so
                // the check follows the seed rather than a fixed image.
                var seed = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "evravik-seed.json")));
                byte[] portrait = Convert.FromBase64String((string)seed["Cardholders"][0]["CardholderPortrait"]);
                Assert.Equal(portrait, driver.Ipc.GetByteArrayAsync("users/image?id=" + alice).Result);
                // Bob Jones, user 2, has no portrait, so the image route answers 404.
                Assert.Equal(HttpStatusCode.NotFound, driver.Ipc.GetAsync("users/image?id=" + Driver.Query(driver.Connection + "#2")).Result.StatusCode);
            }
        }

        [Fact]
        public void J16_IconListAndOneIcon()
        {
            using (var driver = new Driver())
            {
                var icons = Ipc<ACSIcon[]>(driver, "icons");
                // The three icons map one-to-one, in order, to the alarm states Set, Clear and
                // Acknowledged.
                Assert.Equal(new[] { "AlarmOn", "AlarmOff", "AlarmACK" }, icons.Select(x => x.Id));
                Assert.Equal(new[] { "Set", "Clear", "Acknowledged" }, icons.Select(x => x.State));
                // Every icon image begins with the same two bytes.
                Assert.All(icons, x => Assert.Equal(new byte[] { 0xFF, 0xD8 }, x.IconImage.Take(2)));
                Assert.Equal("Acknowledged", Ipc<ACSIcon>(driver, "icons?id=AlarmACK").State);
                // Icon lookup by id is case-sensitive, so the lower-case id answers 404.
                Assert.Equal(HttpStatusCode.NotFound, driver.Ipc.GetAsync("icons?id=alarmack").Result.StatusCode);
            }
        }
    }
}
