/*
 * Exercises library entry points the running service does not call, directly against the servers a
 * Driver hosts. The access-control API wrapper runs against a Driver created with `start: false`,
 * so no service is running alongside it. The video-side facade also uses `evraVik: false`, which
 * leaves the access-control side out. The settings, encryption, registry, logging and JSON model
 * checks need no Driver at all. They write only under a fresh temporary folder or a uniquely named
 * settings location, so repeated runs do not collide.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CPPCli;
using Dranetia.EvraVik.Common.Utilities;
using Dranetia.EvraVik.Server.IxriVo;
using Dranetia.EvraVik.Wrapper;
using Dranetia.EvraVik.Wrapper.EvraVik_Schema;
using Dranetia.EvraVik.Wrapper.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Siemens.EvraVik.API.Model.Identity;
using Siemens.EvraVik.API.Model.Monitoring;
using Xunit;
using SDKUtilities = Dranetia.EvraVik.Server.SDKDriver.Utilities;

namespace Dranetia.EvraVik.Tests
{
    /// <summary>
    /// One test for each job of the library calls the service does not use (J17-J20).
    /// </summary>
    public class LibraryJobTests
    {
        [Fact]
        public void J17_APIWrapperPersonnelAdministrationAndLookups()
        {
            using (var evraVik = new Driver(start: false))
            {
                var wrapper = new APIWrapper();
                // Connect takes the base address, the two API ports as strings, the user and the
                // password. The ports come from the server the Driver hosts.
                Assert.True(wrapper.Connect("http://127.0.0.1", evraVik.HrPort.ToString(), evraVik.MgPort.ToString(), "evravik", "EvraVik#1"));
                // Lookups by token return the seeded names and states of input points, output
                // points, interfaces and access points.
                Assert.Equal("Main Entrance Exit Button", wrapper.GetInputPoint("IP1").Name);
                Assert.Equal("Main Entrance Lock", wrapper.GetOutputPoint("OP1").Name);
                Assert.Equal("Main Entrance Controller", wrapper.GetInterface("IF1").Name);
                Assert.Equal(ObjectState.InputClosed, wrapper.GetInputPointState("IP1").ObjectState);
                Assert.Equal(ObjectState.ReaderOnline, wrapper.GetAccessPointState("AP1").ObjectState);

                // The demo cardholder is added without a known token, so its token is found
                // afterwards by last name.
                Assert.True(wrapper.AddPersonnel(DemoData.GetDemoCardholder()));
                string token = wrapper.GetAllPersonnel().Single(x => x.LastName == "Demo").Token;
                // With count 1 only token 1 comes back. Passing 1 with lastID 2 returns token 2.
                // Access points page the same way.
                Assert.Equal(new[] { "1" }, wrapper.GetAllPersonnel(count: 1).Select(x => x.Token));
                Assert.Equal(new[] { "2" }, wrapper.GetAllPersonnel(1, lastID: 2).Select(x => x.Token));
                Assert.Equal(new[] { "AP1" }, wrapper.GetAllAccessPoints(count: 1).Select(x => x.Token));
                // The update changes the first name, and GetPersonnel of the token shows it.
                Assert.True(wrapper.UpdatePersonnel(token, DemoData.GetDemoCardholderToUpdate()));
                Assert.Equal("John", wrapper.GetPersonnel(token).FirstName);
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, wrapper.GetPersonnelPhoto("1").Take(2));

                // After deletion, GetPersonnel of the token throws NullReferenceException rather
                // than returning null.
                Assert.True(wrapper.DeletePersonnel(token));
                Assert.Throws<NullReferenceException>(() => wrapper.GetPersonnel(token));
            }
        }

        [Fact]
        public void J18_DranetiaAPIFacadeVxAdministration()
        {
            using (var vx = new Driver(evraVik: false, start: false))
            {
                // The facade takes a logger, a callback that is ignored here, and the temporary
                // folder path.
                var facade = new DranetiaAPIFacade(new LogHelper(), x => { }, Path.GetTempPath());
                // InitConnection logs in to the video side at VxPort and returns Results.Value.OK
                // on success.
                Assert.Equal(Results.Value.OK, facade.InitConnection("127.0.0.1", vx.VxPort, "admin", Driver.VxPassword, false, ""));
                // Registering the access-control device comes first, because registering a
                // situation fails without it.
                facade.RegisterAccessControlDevice("EvraVik Access Control Service", "127.0.0.1", 9999);

                // The user added under id u-1 shows up on the video side with that employee id and
                // name, and is gone after DeleteUser.
                Assert.True(facade.AddUser("u-1", "jdoe", "John", "Doe", "jdoe@example.com", "local", "Secret#1"));
                Assert.Contains(vx.Operator.GetUsers(), x => x.EmployeeId == "u-1" && x.Name == "jdoe");
                Assert.True(facade.DeleteUser("u-1"));
                Assert.DoesNotContain(vx.Operator.GetUsers(), x => x.EmployeeId == "u-1");

                Assert.Contains(facade.GetCameras(), x => x.Id == "cam-1" && x.Type == Device.Types.Camera);
                Assert.Equal(new[] { "cam-1", "cam-2" }, facade.GetDataSources().Select(x => x.Id));
                // cam-1 offers presets Home and Door. Going to Door succeeds. An unknown preset
                // name fails, and so does Home on cam-2.
                Assert.Equal(new[] { "Home", "Door" }, facade.GetCameraPresets("cam-1").Select(x => x.Name));
                Assert.True(facade.SendGotoPreset("cam-1", "Door"));
                Assert.False(facade.SendGotoPreset("cam-1", "Roof"));
                Assert.False(facade.SendGotoPreset("cam-2", "Home"));

                // A plain situation name is registered under the external type prefix, as
                // GetSituation shows below.
                Assert.True(facade.RegisterSituation("Door Forced", "Door Forced", ServerSettings.AlarmSeverities.High, true, true, 10, 3));
                Assert.True(facade.SituationExists("Door Forced"));
                Assert.True(facade.IntegratedSituationExists("Door Forced"));
                Assert.Equal("external/Siemens/Door Forced", facade.GetSituation("Door Forced").Type);
                Assert.True(facade.InjectAlarm("conn#7", "external/Siemens/Door Forced", DateTime.Now, new List<KeyValuePair<string, string>>(), new Dictionary<string, string>()));
                // GetAlarm finds the injected alarm by connection, situation name, time and token,
                // and its generator id is connection#token.
                Assert.Equal("conn#7", facade.GetAlarm("conn", "Door Forced", DateTime.Now, "7").GeneratorDeviceId);
                // UnregisterSituations takes id-to-name pairs and removes each named situation.
                facade.UnregisterSituations(new Dictionary<string, string> { { "1", "Door Forced" } });
                Assert.False(facade.SituationExists("Door Forced"));

                // Deleting by host removes the device. DeleteAllAccessControllers returns how many
                // it removed, 1 after the re-registration.
                facade.DeleteAccessControlDevice("127.0.0.1");
                Assert.DoesNotContain(vx.Operator.GetDevices(), x => x.Type == Device.Types.AccessController);
                facade.RegisterAccessControlDevice("EvraVik Access Control Service", "127.0.0.1", 9999);
                Assert.Equal(1, facade.DeleteAllAccessControllers());
                facade.Dispose();
            }
        }

        [Fact]
        public void J19_SettingsAndUtilities()
        {
            // A unique temporary folder with a nested sub folder and a trailing separator, so each
            // path below is formed by simple concatenation.
            string folder = Path.Combine(Path.GetTempPath(), "j19-" + Guid.NewGuid().ToString("N"), "sub") + Path.DirectorySeparatorChar;
            // CheckPathDir creates the missing directories of a file path, nested ones included.
            FileUtils.CheckPathDir(folder + "file.xml");
            Assert.True(Directory.Exists(folder));

            // Loading a file that does not exist returns defaults instead of failing, with no
            // situations enabled.
            ServerSettings defaults = ServerSettings.Load(folder + "missing.xml", new LogHelper());
            Assert.Equal(443, defaults.DranetiaPort);
            Assert.Equal(1100, defaults.ACS_IPC_Port);
            Assert.True(defaults.ACS_IPC_UseSSL);
            Assert.Empty(defaults.SituationsEnabled);

            // GenerateSituations takes the settings by ref and adds an enabled situation named
            // after alarm class 5.
            SDKUtilities.GenerateSituations(ref defaults, new Dictionary<string, string> { { "5", "Glass Break" } });
            defaults.EvraVikSystems.Add(new ServerSettings.EvraVikSystemSettings { IPHost = "http://10.1.1.1", CameraLinks = new List<ServerSettings.CameraLink> { new ServerSettings.CameraLink { ACPId = "AP9", Cameras = new List<ServerSettings.DranetiaCamera> { new ServerSettings.DranetiaCamera { CameraId = "cam-9" } } } } });
            // The added situation and camera link survive a save and load.
            Assert.True(defaults.Save(folder + "ServerConfig.xml"));
            ServerSettings loaded = ServerSettings.Load(folder + "ServerConfig.xml", new LogHelper());
            Assert.True(loaded.IsSituationEnabled("Glass Break"));
            Assert.False(loaded.IsSituationEnabled("Tamper"));
            // Host matching ignores the port: the stored host has none and the query adds :8080,
            // yet AP9's camera is found.
            Assert.Equal("cam-9", loaded.GetCameraList("http://10.1.1.1:8080", "AP9").Single().CameraId);

            // Client settings load defaults the same way for a missing file.
            Assert.Equal(9001, ClientSettings.Load(folder + "missing.xml", new LogHelper()).IxriVoPort);
            Assert.True(new ClientSettings { IxriVoHost = "vx", IxriVoPort = 7 }.Save(folder + "Client.xml"));
            Assert.Equal("vx", ClientSettings.Load(folder + "Client.xml", new LogHelper()).IxriVoHost);

            // Encrypting and decrypting round-trips plain ASCII text.
            Assert.Equal("secret", AESEncryption.DecryptBase64(AESEncryption.EncryptToBase64("secret")));

            // The unique name keeps this run's values apart from earlier runs.
            var registry = new TalratorRegistrySettings(true, new LogHelper(), "Dranetia", "Tests" + Guid.NewGuid().ToString("N"));
            Assert.True(registry.SetValue("Name", "value"));
            Assert.Equal("value", registry.GetValue("Name"));
            // Setting a name to the value it already has returns false.
            Assert.False(registry.SetValue("Name", "value"));

            // The first part lists each byte in lower-case hex without padding, separated by
            // colons, giving 41:42:a. The second part shows the characters, with the control byte
            // as '?'.
            Assert.Equal("[41:42:a]  [AB?]", SDKUtilities.BytesToStringReport(new byte[] { 0x41, 0x42, 0x0a }, 3));
            Assert.Equal(12, "12".ConvertToInt32());
            // With true, an unparsable string converts to 0.
            Assert.Equal(0, "x".ConvertToInt32(true));

            // Logger.Create writes to the given file, and the line can be read back at once.
            log4net.ILog log = Logger.Create(folder + "test.log");
            log.Info("written");
            Assert.Contains("written", File.ReadAllText(folder + "test.log"));
        }

        [Fact]
        public void J20_ModelsAsTheApiSendsThemWithTheirHalLinks()
        {
            // Serialising a cardholder adds Links built from its token. Deserialising the same
            // JSON restores the fields, nested credentials included.
            var cardholder = new Cardholder { Token = "42", FirstName = "Ann", Credentials = new[] { new CardholderCredential { FacilityCode = 10, CardNumber = "5" } } };
            JObject json = JObject.Parse(JsonConvert.SerializeObject(cardholder));
            Assert.Equal("api/V1/webui/Cardholders/42", (string)json["Links"][0]["Href"]);
            Cardholder back = JsonConvert.DeserializeObject<Cardholder>(json.ToString());
            Assert.Equal("Ann", back.FirstName);
            Assert.Equal("5", back.Credentials.Single().CardNumber);

            // A list representation carries three links and TotalRecords, here 1.
            JObject list = JObject.Parse(JsonConvert.SerializeObject(new RepresentationBase<Cardholder>(new[] { cardholder }, 1)));
            Assert.Equal(3, list["Links"].Count());
            Assert.Equal(1, (int)list["TotalRecords"]);

            // Access points get an Href built from their token and a status link that uses the
            // Point object type. Interfaces end their links with the doorsets route.
            var accessPoint = new Siemens.EvraVik.API.Model.Monitoring.AccessPoint { Token = "AP1" };
            JObject point = JObject.Parse(JsonConvert.SerializeObject(accessPoint));
            Assert.Equal("api/management/V1/accesspoints/AP1", (string)point["Href"]);
            Assert.Equal("api/management/V1/status/?objectType=Point&token=AP1", (string)point["Links"][0]["Href"]);
            JObject face = JObject.Parse(JsonConvert.SerializeObject(new Interface { Token = "IF1" }));
            Assert.Equal("api/management/V1/interfaces/IF1/doorsets", (string)face["Links"].Last["Href"]);

            // Enum fields arrive as numbers: Type 3 reads as Alarm and State 1 as Acknowledged.
            var alarms = JsonConvert.DeserializeObject<List<AlarmMessage>>("[{\"Token\":\"7\",\"Type\":3,\"State\":1,\"AlarmClassificationToken\":\"2\"}]");
            Assert.Equal(MessageType.Alarm, alarms[0].Type);
            Assert.Equal(AlarmState.Acknowledged, alarms[0].State);
        }
    }
}
