/*
 * Wraps two HTTP APIs of a remote access-control server behind blocking methods: a cardholder (HR)
 * API and a management (MG) API. It also turns messages pushed over a SignalR hub into .NET
 * events. Connect logs in to the management API, subscribes to two message streams and opens the
 * hub, then logs in to the HR API, and starts a keep-alive thread once both connection flags are
 * set. Most public query and command methods share one pattern: send with the matching HttpClient;
 * on 401, clear that side, call Connect again with the stored settings and retry once; on other
 * failures call Disconnect and throw. Both clients, the two tokens, the hub connection and the two
 * flags are shared by calling threads, the hub callback and the keep-alive thread.
 */
using log4net;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json;
using Siemens.EvraVik.API.Model.Identity;
using Siemens.EvraVik.API.Model.Monitoring;
using Siemens.EvraVik.HR.API.Communication.ApiClientCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Text;
using System.Threading;
using WebApi.Hal;
using AccessPoint = Siemens.EvraVik.API.Model.Monitoring.AccessPoint;
using InputPoint = Siemens.EvraVik.API.Model.Monitoring.InputPoint;
using OutputPoint = Siemens.EvraVik.API.Model.Monitoring.OutputPoint;

namespace Dranetia.EvraVik.Wrapper
{
    /// <summary>
    /// Keeps one session per API, made of an authenticated HttpClient plus a flag; the management
    /// side also owns the hub connection and proxy. Connect must run before any other public
    /// method, because the others read the URLs, tokens and keep-alive thread it sets up.
    /// </summary>
    public class APIWrapper
    {
        /// <summary>
        /// Client for the HR API. Connect adds the clientUniqueId, language and Authorization
        /// default headers to it. HRDisconnect replaces it with a fresh instance, so the next
        /// Connect starts from an empty header set instead of stacking headers.
        /// </summary>
        private HttpClient HRClient = new HttpClient();

        /// <summary>
        /// Client for the management API. It carries the Authorization header set by Connect and is
        /// replaced by MGDisconnect, which drops that header before the next login.
        /// </summary>
        private HttpClient MGClient = new HttpClient();

        /// <summary>
        /// Last deserialized login response. The management login fills it first and the HR login
        /// overwrites it, so once both succeed it holds the HR response.
        /// </summary>
        private HRAuthenticationResponse authenticationResponse;

        /// <summary>
        /// Keep-alive worker. Connect assigns a new, unstarted Thread on every call and starts it
        /// only when both sessions are up. HRDisconnect and MGDisconnect abort it if it is running.
        /// </summary>
        private Thread KeepAliveThread;

        private static readonly ILog log;

        /// <summary>
        /// Hub connection built from the URL that the first subscription request returns. Connect
        /// overwrites it and only Dispose sets it back to null.
        /// </summary>
        private HubConnection hubConnection;

        /// <summary>
        /// Proxy for the "MessageHub" hub; the "acceptMessage" handler registered on it in Connect
        /// does all event dispatching.
        /// </summary>
        private IHubProxy hubProxy;

        /// <summary>
        /// Guards the hub so it is started at most once and stopped only after it was started.
        /// Connect sets it right after Start; MGDisconnect and Dispose clear it.
        /// </summary>
        private bool hubConnectionActive;

        /// <summary>
        /// Sent as the clientUniqueId default header on every HR request after Connect.
        /// </summary>
        private const string SystemID = "{CLIENT-UNIQUE-ID-PLACEHOLDER}";

        /// <summary>
        /// Settings as passed to Connect. They are kept so that every 401 retry path can call
        /// Connect again with the same URL, ports and credentials.
        /// </summary>
        private string EvraVikURL;

        private string EvraVikHRPort;

        private string EvraVikMGPort;

        private string EvraVikUsername;

        private string EvraVikPassword;

        private string HRURL;

        /// <summary>
        /// Base address of the management API, built the same way from the management port.
        /// </summary>
        private string MGURL;

        /// <summary>
        /// HR session token: the text before the first ':' of the HR login token. It is sent as the
        /// HR Authorization header and also in the photo query string.
        /// </summary>
        private string Token;

        /// <summary>
        /// Management session token, cut the same way from the management login token. It is sent
        /// as the Authorization header on MGClient and on the hub connection.
        /// </summary>
        private string AuthenticationToken;

        private const string ErrorCode = "910";

        /// <summary>
        /// Set after a successful HR login. HRDisconnect and failed logins clear it. IsConnected
        /// needs this flag and MGisConnected together.
        /// </summary>
        private bool HRisConnected
        {
            get;
            set;
        }

        /// <summary>
        /// Set only after the management login and both subscription requests succeed. MGDisconnect
        /// and failed logins clear it.
        /// </summary>
        private bool MGisConnected
        {
            get;
            set;
        }

        /// <summary>
        /// Raised once per alarm in a hub message whose raw text contains "Type":3. Each raise is
        /// started with BeginInvoke, so handlers run apart from the hub callback.
        /// </summary>
        public event Action<AlarmMessage> AddedOrUpdatedAlarm;

        /// <summary>
        /// Raised with a freshly fetched classification when the hub reports an alarm class as
        /// added or modified and the fetch succeeds.
        /// </summary>
        public event Action<AlarmClassification> AddedOrUpdatedAlarmClass;

        /// <summary>
        /// Raised with the object token when the hub reports an alarm class as deleted. It is also
        /// raised when fetching an added or modified class throws NullReferenceException.
        /// </summary>
        public event Action<string> DeletedAlarmClass;

        /// <summary>
        /// Raised with the hub message itself when an output point status change carries
        /// ObjectState.DoorLocked.
        /// </summary>
        public event Action<AccessMessage> LockedDoor;

        /// <summary>
        /// Raised with the hub message itself when an output point status change carries
        /// ObjectState.DoorUnlocked.
        /// </summary>
        public event Action<AccessMessage> UnlockedDoor;

        /// <summary>
        /// Raised for every hub message of type Access, with no further filtering.
        /// </summary>
        public event Action<AccessMessage> AccessEvent;

        /// <summary>
        /// Raised only by TriggerSituationUpdate, with the full classification list.
        /// </summary>
        public event Action<List<AlarmClassification>> SetAlarmClassifications;

        /// <summary>
        /// Raised with a state read back through GetState when the hub reports a status change for
        /// an access, input or output point whose description lacks "not support".
        /// </summary>
        public event Action<State> AddedOrUpdatedState;

        static APIWrapper()
        {
            log = LogManager.GetLogger(typeof(APIWrapper));
        }

        public APIWrapper()
        {
        }

        /// <summary>
        /// Logs in to the management API, then the HR API, and skips any side whose flag is already
        /// set; it returns IsConnected. The retry paths depend on that skip. They clear one side's
        /// client and flag, so Connect re-authenticates only that side and leaves the other session
        /// untouched. A non-2xx management login returns false at once, without trying HR. Any
        /// exception during either login is logged and leaves that flag false instead of
        /// propagating.
        /// </summary>
        public bool Connect(string URL, string HRPort, string MGPort, string Username, string Password)
        {
            // Sets the check on the static ServicePointManager, so it applies process-wide. The
            // check accepts a certificate only when sslPolicyErrors is None.
            ServicePointManager.ServerCertificateValidationCallback = (object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, SslPolicyErrors sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
            this.EvraVikURL = URL;
            this.EvraVikHRPort = HRPort;
            this.EvraVikMGPort = MGPort;
            this.EvraVikUsername = Username;
            this.EvraVikPassword = Password;
            this.HRURL = URL + ":" + HRPort;
            this.MGURL = URL + ":" + MGPort;
            // A new, unstarted Thread replaces the previous reference on every call. The test
            // before Start at the end of the method looks only at this new instance.
            this.KeepAliveThread = new Thread(this.KeepAlive);
            if (this.MGisConnected)
            {
                APIWrapper.log.Info("Already connected to Management API.");
            }
            else
            {
                try
                {
                    APIWrapper.log.Info("Connecting to Management API.");
                    // Posts the stored credentials as a JSON UserCredential. .Result blocks the
                    // caller until the response arrives. If the request itself fails, the
                    // AggregateException it throws is caught by the catch below.
                    HttpResponseMessage result = this.MGClient.PostAsync(string.Concat(this.MGURL, "/api/management/v1/authentication/login"), new StringContent(JsonConvert.SerializeObject(new UserCredential()
                    {
                        UserName = this.EvraVikUsername,
                        Password = this.EvraVikPassword
                    }), Encoding.UTF8, "application/json")).Result;
                    string str = result.Content.ReadAsStringAsync().Result;
                    // Any non-2xx status from the management login ends Connect with false, so the
                    // HR login is never attempted.
                    if (!result.IsSuccessStatusCode)
                    {
                        APIWrapper.log.Error("Response code doesn't denote a successful operation.");
                        this.MGisConnected = false;
                        return false;
                    }
                    this.authenticationResponse = JsonConvert.DeserializeObject<HRAuthenticationResponse>(str);
                    // Keeps the text before the first ':'. For example, "abc:123" becomes "abc"; a
                    // token with no ':' is kept whole.
                    this.AuthenticationToken = this.authenticationResponse.AuthenticationToken.Split(new char[] { ':' })[0];
                    // Added as a default header, so every later MGClient request carries the token
                    // until MGDisconnect replaces the client.
                    this.MGClient.DefaultRequestHeaders.Add("Authorization", this.AuthenticationToken);
                    // Subscribes to messageSubscriptionType 0 and 1. Both must succeed before the
                    // hub is built. If either fails, nothing is logged and MGisConnected stays
                    // false, so Connect goes on to HR and returns false at the end.
                    result = this.MGClient.GetAsync(string.Concat(this.MGURL, "/api/management/V1/Messages/Subscribe?messageSubscriptionType=0")).Result;
                    HttpResponseMessage httpResponseMessage = this.MGClient.GetAsync(string.Concat(this.MGURL, "/api/management/V1/Messages/Subscribe?messageSubscriptionType=1")).Result;
                    if (result.IsSuccessStatusCode && httpResponseMessage.IsSuccessStatusCode)
                    {
                        // The first subscription's body is the hub URL as a JSON string. Removing
                        // every double quote turns a body "\"abc\"" into abc, which is then passed
                        // to HubConnection.
                        str = result.Content.ReadAsStringAsync().Result.Replace("\"", "");
                        APIWrapper.log.Debug(string.Concat("Response: ", str));
                        this.hubConnection = new HubConnection(str);
                        // The hub is given the same management token as the REST calls.
                        this.hubConnection.Headers.Add("Authorization", this.AuthenticationToken);
                        // StateChanged, Error and Closed are wired before Start. Closed runs
                        // Dispose, which calls Disconnect and then drops the hub objects.
                        this.hubConnection.StateChanged += new Action<StateChange>(this.EventHubConnection_StateChanged);
                        this.hubConnection.Error += new Action<Exception>(this.HubConnection_Error);
                        this.hubConnection.Closed += new Action(this.Dispose);
                        this.hubProxy = this.hubConnection.CreateHubProxy("MessageHub");
                        // Every hub push arrives here as raw JSON text. Text containing "Type":3
                        // is parsed as a list of AlarmMessage; any other text is parsed as a list
                        // of AccessMessage and routed by Type, ObjectType and SubType. Events are
                        // started with BeginInvoke, so handlers don't run inside the callback. An
                        // exception from parsing or from the nested API calls is logged by the
                        // catch at the end and doesn't reach the hub.
                        this.hubProxy.On<string>("acceptMessage", (string messageResult) => {
                            APIWrapper.log.Debug(string.Concat("New Event Message: ", messageResult));
                            try
                            {
                                // This is a plain substring test on the serialized text, not a
                                // check of a parsed field. Spacing or field order different from
                                // "Type":3 sends the message down the AccessMessage path.
                                if (messageResult.Contains("\"Type\":3"))
                                {
                                    foreach (AlarmMessage message in JsonConvert.DeserializeObject<List<AlarmMessage>>(messageResult))
                                    {
                                        APIWrapper.log.Debug(string.Concat("Alarm Message with ID: ", message.Token, " was added or updated."));
                                        // Copies the delegate to a local, so the null test and the
                                        // call use the same value even if subscribers change
                                        // between them.
                                        Action<AlarmMessage> addedOrUpdatedAlarm = this.AddedOrUpdatedAlarm;
                                        if (addedOrUpdatedAlarm == null)
                                        {
                                            continue;
                                        }
                                        addedOrUpdatedAlarm.BeginInvoke(message, null, null);
                                    }
                                }
                                else
                                {
                                    foreach (AccessMessage accessMessage in JsonConvert.DeserializeObject<List<AccessMessage>>(messageResult))
                                    {
                                        // Message types not matched by any branch below are
                                        // ignored without logging.
                                        if (accessMessage.Type == MessageType.Action)
                                        {
                                            // Additions, changes and deletions of access points
                                            // are only logged; no event is raised for them.
                                            if (accessMessage.ObjectType == ObjectType.AccessPoint)
                                            {
                                                if (accessMessage.SubType == MessageSubType.ObjectAdded || accessMessage.SubType == MessageSubType.ObjectModified)
                                                {
                                                    APIWrapper.log.Debug(string.Concat("Point with ID: ", accessMessage.ObjectToken, " was added or updated."));
                                                }
                                                else if (accessMessage.SubType == MessageSubType.ObjectDeleted)
                                                {
                                                    APIWrapper.log.Debug(string.Concat("Access Point with ID: ", accessMessage.ObjectToken, " was deleted."));
                                                }
                                            }
                                            else if (accessMessage.ObjectType == ObjectType.AlarmClass)
                                            {
                                                if (accessMessage.SubType == MessageSubType.ObjectAdded || accessMessage.SubType == MessageSubType.ObjectModified)
                                                {
                                                    try
                                                    {
                                                        APIWrapper.log.Debug(string.Concat("Alarm Class with ID: ", accessMessage.ObjectToken, " was added or updated."));
                                                        // With no AddedOrUpdatedAlarmClass handler, the ?.
                                                        // skips the whole call, including the fetch.
                                                        // Otherwise GetAlarmClassification runs
                                                        // synchronously here. Its NotFound path throws
                                                        // NullReferenceException without calling Disconnect,
                                                        // and the catch below turns that into a deletion. So
                                                        // a class reported as added or modified that the
                                                        // server no longer returns comes out through
                                                        // DeletedAlarmClass.
                                                        this.AddedOrUpdatedAlarmClass?.BeginInvoke(this.GetAlarmClassification(accessMessage.ObjectToken), null, null);
                                                    }
                                                    catch (NullReferenceException)
                                                    {
                                                        APIWrapper.log.Debug(string.Concat("Alarm Class with ID: ", accessMessage.ObjectToken, " was deleted."));
                                                        this.DeletedAlarmClass?.BeginInvoke(accessMessage.ObjectToken, null, null);
                                                    }
                                                }
                                                else if (accessMessage.SubType == MessageSubType.ObjectDeleted)
                                                {
                                                    APIWrapper.log.Debug(string.Concat("Alarm Class with ID: ", accessMessage.ObjectToken, " was deleted."));
                                                    this.DeletedAlarmClass?.BeginInvoke(accessMessage.ObjectToken, null, null);
                                                }
                                            }
                                        }
                                        else if (accessMessage.Type == MessageType.Audit)
                                        {
                                            // An audit entry whose description mentions a logoff
                                            // of the HR web client closes both sessions, but only
                                            // while both are up. The IsConnected test keeps
                                            // repeated audit entries from running the disconnects
                                            // again.
                                            if (accessMessage.Description.Contains("logoff HR Web Client") && this.IsConnected())
                                            {
                                                APIWrapper.log.Debug("User was disconnected from the system.");
                                                this.HRDisconnect();
                                                this.MGDisconnect();
                                            }
                                        }
                                        else if (accessMessage.Type == MessageType.Status)
                                        {
                                            // The three status branches follow one rule. A
                                            // description containing "not support" is only logged.
                                            // Otherwise the point's current State is read back
                                            // through GetState and raised via AddedOrUpdatedState.
                                            // GetState throws on failure after calling Disconnect,
                                            // and the outer catch logs that exception.
                                            if (accessMessage.SubType == MessageSubType.AccessPointStatus)
                                            {
                                                if (accessMessage.Description.Contains("not support"))
                                                {
                                                    APIWrapper.log.DebugFormat("State of Access Point with ID: {0} cannot be changed.", accessMessage.ObjectToken);
                                                }
                                                else
                                                {
                                                    APIWrapper.log.DebugFormat("State of Access Point with ID: {0} changed to: {1}.", accessMessage.ObjectToken, accessMessage.State);
                                                    // The ?. skips the GetAccessPointState request when
                                                    // no handler is attached.
                                                    this.AddedOrUpdatedState?.BeginInvoke(this.GetAccessPointState(accessMessage.ObjectToken), null, null);
                                                }
                                            }
                                            else if (accessMessage.SubType == MessageSubType.InputPointStatus)
                                            {
                                                if (accessMessage.Description.Contains("not support"))
                                                {
                                                    APIWrapper.log.DebugFormat("State of Input Point with ID: {0} cannot be changed.", accessMessage.ObjectToken);
                                                }
                                                else
                                                {
                                                    APIWrapper.log.DebugFormat("State of Input Point with ID: {0} changed to: {1}.", accessMessage.ObjectToken, accessMessage.State);
                                                    // Same as the access point branch, through
                                                    // GetInputPointState.
                                                    this.AddedOrUpdatedState?.BeginInvoke(this.GetInputPointState(accessMessage.ObjectToken), null, null);
                                                }
                                            }
                                            else if (accessMessage.SubType == MessageSubType.OutputPointStatus)
                                            {
                                                if (accessMessage.Description.Contains("not support"))
                                                {
                                                    APIWrapper.log.DebugFormat("State of Output Point with ID: {0} cannot be changed.", accessMessage.ObjectToken);
                                                }
                                                else
                                                {
                                                    APIWrapper.log.DebugFormat("State of Output Point with ID: {0} changed to: {1}.", accessMessage.ObjectToken, accessMessage.State);
                                                    // Same as above, through GetOutputPointState; the
                                                    // fetch runs only when a handler is attached.
                                                    this.AddedOrUpdatedState?.BeginInvoke(this.GetOutputPointState(accessMessage.ObjectToken), null, null);
                                                    // LockedDoor and UnlockedDoor are chosen from the
                                                    // State carried in the hub message itself, not from
                                                    // the state just fetched. Other states raise neither
                                                    // event.
                                                    if (accessMessage.State == ObjectState.DoorLocked)
                                                    {
                                                        this.LockedDoor?.BeginInvoke(accessMessage, null, null);
                                                    }
                                                    else if (accessMessage.State == ObjectState.DoorUnlocked)
                                                    {
                                                        this.UnlockedDoor?.BeginInvoke(accessMessage, null, null);
                                                    }
                                                }
                                            }
                                        }
                                        else if (accessMessage.Type == MessageType.Access)
                                        {
                                            this.AccessEvent?.BeginInvoke(accessMessage, null, null);
                                        }
                                    }
                                }
                            }
                            catch (Exception exception)
                            {
                                // Also catches JSON that doesn't fit the expected list shape, so
                                // one malformed push doesn't stop later ones.
                                APIWrapper.log.Error("Error while processing Management callback event.", exception);
                            }
                        });
                        // Start isn't awaited. The hub is marked active and the management side
                        // connected as soon as Start is called, and later transitions arrive
                        // through EventHubConnection_StateChanged.
                        if (!this.hubConnectionActive)
                        {
                            this.hubConnection.Start();
                            this.hubConnectionActive = true;
                        }
                        this.MGisConnected = true;
                        APIWrapper.log.Info("Successfully connected to Management API.");
                    }
                }
                catch (Exception exception2)
                {
                    // Any exception from the login, the subscriptions or the hub setup lands here.
                    // MGisConnected is cleared and Connect goes on to the HR login.
                    APIWrapper.log.Error("Failed to authenticate with the system.", exception2);
                    this.MGisConnected = false;
                }
            }
            if (this.HRisConnected)
            {
                APIWrapper.log.Info("Already connected to HR API.");
            }
            else
            {
                try
                {
                    APIWrapper.log.Info("Connecting to HR API.");
                    // These are added to the client's default headers. HRDisconnect replaces
                    // HRClient, so a reconnect after it starts from an empty header set.
                    this.HRClient.DefaultRequestHeaders.Add("clientUniqueId", SystemID);
                    this.HRClient.DefaultRequestHeaders.Add("language", "English");
                    HttpResponseMessage httpResponseMessage1 = this.HRClient.PostAsync(string.Concat(this.HRURL, "/api/v1/hr/authentication"), new StringContent(JsonConvert.SerializeObject(new UserCredential()
                    {
                        UserName = this.EvraVikUsername,
                        Password = this.EvraVikPassword
                    }), Encoding.UTF8, "application/json")).Result;
                    string message = httpResponseMessage1.Content.ReadAsStringAsync().Result;
                    // The HR login needs exactly 200 OK, while the management login accepts any
                    // 2xx. A failure here doesn't return early; it falls through to the final
                    // IsConnected result.
                    if (httpResponseMessage1.StatusCode != HttpStatusCode.OK)
                    {
                        APIWrapper.log.Error("Response code doesn't denote a successful operation.");
                        this.HRisConnected = false;
                    }
                    else
                    {
                        this.authenticationResponse = JsonConvert.DeserializeObject<HRAuthenticationResponse>(message);
                        // Cut the same way as the management token, keeping the text before the
                        // first ':'.
                        this.Token = this.authenticationResponse.Token.Split(new char[] { ':' })[0];
                        this.HRClient.DefaultRequestHeaders.Add("Authorization", this.Token);
                        this.HRisConnected = true;
                        APIWrapper.log.Info("Successfully connected to HR API.");
                    }
                }
                catch (Exception exception3)
                {
                    APIWrapper.log.Error("Failed to authenticate with the system.", exception3);
                    this.HRisConnected = false;
                }
            }
            // Starts the keep-alive thread only when both sessions are up and the newly created
            // Thread is neither running nor aborted.
            if (this.IsConnected() && !this.KeepAliveThread.IsAlive && this.KeepAliveThread.ThreadState != ThreadState.Aborted)
            {
                Thread keepAliveThread = this.KeepAliveThread;
                if (keepAliveThread != null)
                {
                    keepAliveThread.Start();
                }
            }
            // True only when both flags are set. A working management session with a failed HR
            // login therefore still returns false.
            return this.IsConnected();
        }

        /// <summary>
        /// Both flags are required. Each retry path clears one flag and calls Connect, which sets
        /// it again.
        /// </summary>
        public bool IsConnected()
        {
            if (this.HRisConnected && this.MGisConnected)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Skips null, empty and whitespace-only bodies, so empty responses leave no debug line.
        /// </summary>
        private void LogResponse(string result)
        {
            if (!string.IsNullOrWhiteSpace(result))
            {
                APIWrapper.log.Debug(string.Concat("Response: ", result));
            }
        }

        /// <summary>
        /// Runs on KeepAliveThread while both flags are set, waking every 10,000 ms (10 s). Each
        /// pass fires an HR token request and a management renew request without awaiting them or
        /// reading their results. The loop ends at the first check after either flag is cleared, or
        /// when a disconnect method aborts the thread.
        /// </summary>
        private void KeepAlive()
        {
            while (this.IsConnected())
            {
                Thread.Sleep(10000);
                // A freshly replaced HRClient has no default headers, so the HR request is skipped
                // until Connect adds them again.
                if (this.HRClient.DefaultRequestHeaders.Count<KeyValuePair<string, IEnumerable<string>>>() != 0)
                {
                    // The current Authorization header value is placed in the request path after
                    // "token=".
                    this.HRClient.GetAsync(string.Concat(this.HRURL, $"/api/v1/hr/authentication/token={this.HRClient.DefaultRequestHeaders.Authorization.ToString()}"));
                }
                // The management renew request runs on every pass; its outcome is never checked.
                this.MGClient.GetAsync(string.Concat(this.MGURL, "/api/management/V1/Authentication/Renew"));
            }
        }

        /// <summary>
        /// Only Disconnected has an effect: it closes the management session and leaves the HR
        /// session as it is. The other states are only logged.
        /// </summary>
        private void EventHubConnection_StateChanged(StateChange stateChange)
        {
            switch (stateChange.NewState)
            {
                case ConnectionState.Connecting:
                    {
                        APIWrapper.log.Debug("Connecting to event callbacks.");
                        return;
                    }
                case ConnectionState.Connected:
                    {
                        APIWrapper.log.Info("Event callback established.");
                        return;
                    }
                case ConnectionState.Reconnecting:
                    {
                        APIWrapper.log.Debug("Reconnecting to event callbacks.");
                        return;
                    }
                case ConnectionState.Disconnected:
                    {
                        APIWrapper.log.Error("Event callback disconnected.");
                        this.MGDisconnect();
                        return;
                    }
            }
        }

        /// <summary>
        /// Any hub error closes both sessions through Disconnect after logging the message.
        /// </summary>
        private void HubConnection_Error(Exception obj)
        {
            APIWrapper.log.Error(string.Concat("Callback Error: ", obj.Message));
            APIWrapper.log.Error("Disconnecting ...");
            this.Disconnect();
        }

        /// <summary>
        /// Closes the management side first (unsubscribe, logout, hub stop), then the HR side, and
        /// returns IsConnected. A call that completes therefore reports false. Connect must have
        /// run first, because both steps dereference KeepAliveThread.
        /// </summary>
        public bool Disconnect()
        {
            APIWrapper.log.Debug("---------------- ---------------- DISCONNECTED CALLED WRAPPER ---------------- ---------------- ");
            this.MGDisconnect();
            this.HRDisconnect();
            return this.IsConnected();
        }

        /// <summary>
        /// Deletes the HR authentication and message subscription 4; only the first response
        /// decides the result. An AggregateException, which .Result throws when the request itself
        /// fails, is logged as a closed connection and counts as success. On every path HRClient is
        /// then replaced, the flag cleared and the keep-alive thread aborted, so the next Connect
        /// logs in to HR afresh.
        /// </summary>
        public bool HRDisconnect()
        {
            bool flag;
            try
            {
                HttpResponseMessage hRClient = this.HRClient.DeleteAsync(string.Concat(this.HRURL, "/api/v1/hr/authentication")).Result;
                HttpResponseMessage mGClient = this.HRClient.DeleteAsync(string.Concat(this.HRURL, "/api/v1/hr/MessageSubscription/4")).Result;
                if (hRClient.StatusCode == HttpStatusCode.OK)
                {
                    APIWrapper.log.Info("Successfully disconnected from HR API.");
                    flag = true;
                }
                else
                {
                    APIWrapper.log.Error("Failed to disconnect from HR API.");
                    flag = false;
                }
            }
            catch (AggregateException)
            {
                APIWrapper.log.Error("Connection has been closed by the host.");
                flag = true;
            }
            this.HRClient = new HttpClient();
            this.HRisConnected = false;
            if (this.KeepAliveThread.IsAlive)
            {
                this.KeepAliveThread.Abort();
            }
            return flag;
        }

        /// <summary>
        /// Unsubscribes both message types, then logs out. A failed unsubscribe is logged and the
        /// next step still runs. Every path that returns gives true, including a failed logout;
        /// exceptions other than AggregateException propagate. Afterwards MGClient is replaced, the
        /// flag cleared, the hub stopped if Connect started it, and the keep-alive thread aborted.
        /// </summary>
        public bool MGDisconnect()
        {
            bool flag;
            try
            {
                HttpResponseMessage httpResponseMessage = this.MGClient.DeleteAsync(string.Concat(this.MGURL, "/api/management/V1/Messages/Unsubscribe?messageSubscriptionType=0")).Result;
                if (!httpResponseMessage.IsSuccessStatusCode)
                {
                    APIWrapper.log.Error("Failed to unsubscribe alarm messages from Management API.");
                }
                httpResponseMessage = this.MGClient.DeleteAsync(string.Concat(this.MGURL, "/api/management/V1/Messages/Unsubscribe?messageSubscriptionType=1")).Result;
                if (!httpResponseMessage.IsSuccessStatusCode)
                {
                    APIWrapper.log.Error("Failed to unsubscribe alarm messages from Management API.");
                }
                httpResponseMessage = this.MGClient.DeleteAsync(string.Concat(this.MGURL, "/api/management/v1/authentication/logout")).Result;
                if (httpResponseMessage.IsSuccessStatusCode)
                {
                    APIWrapper.log.Info("Successfully disconnected from Management API.");
                    flag = true;
                }
                else
                {
                    APIWrapper.log.Error("Failed to disconnect from Management API.");
                    flag = true;
                }
            }
            catch (AggregateException)
            {
                APIWrapper.log.Error("Connection has been closed by the host.");
                flag = true;
            }
            this.MGClient = new HttpClient();
            this.MGisConnected = false;
            // Stop runs only when hubConnectionActive shows that Connect started the hub.
            if (this.hubConnectionActive)
            {
                this.hubConnection.Stop();
                this.hubConnectionActive = false;
            }
            if (this.KeepAliveThread.IsAlive)
            {
                this.KeepAliveThread.Abort();
            }
            return flag;
        }

        /// <summary>
        /// Runs when the hub raises Closed. It closes both sessions, then disposes the hub and
        /// drops the proxy, so a later Connect builds new ones.
        /// </summary>
        private void Dispose()
        {
            this.Disconnect();
            if (this.hubConnection != null)
            {
                this.hubConnection.Dispose();
                this.hubConnection = null;
                this.hubProxy = null;
            }
            this.hubConnectionActive = false;
        }

        /// <summary>
        /// Reads a page of cardholders from the HR API with a fixed field list, a LastName sort and
        /// a fixed filter expression. endIndex is lastID when one is given; otherwise it is count
        /// when count is left at int.MaxValue, else startID + count. For example: startID 10 with
        /// count 25 gives endIndex 35; startID 10 with lastID 40 gives 40; all defaults give
        /// 2147483647.
        /// </summary>
        public List<Cardholder> GetAllPersonnel(int startID = 0, int lastID = 2147483647, int count = 2147483647)
        {
            List<Cardholder> cardholders = new List<Cardholder>();
            HttpResponseMessage hRClient = this.HRClient.GetAsync(string.Concat(this.HRURL, string.Concat("/api/v1/hr/Cardholders?searchString=&appId=Cardholders&fields=FirstName,LastName,EmployeeNumber,StartDate,EndDate,PrimaryWorkgroupName,BaseCardNumber,LastUpdatedDateTime,Reference&sortingOrder={\"FieldName\":\"LastName\",\"Value\":\"\",\"SortingOrder\":0}&filterExpression={ 'Identifier': '','LogicalOperator': 0, 'FilterExpressions': [ { 'Identifier': '', 'LogicalOperator':0, 'IsNegated': false } ], 'ConditionExpressions': [ { 'FieldName': 'FirstName', 'Value': '', 'ConditionalOperator': 2 }, ], 'IsNegated': false, }", string.Format("&startIndex={0}&endIndex={1}", startID, (lastID != 2147483647 ? lastID : (count == 2147483647 ? count : startID + count)))))).Result;
            this.LogResponse(hRClient.Content.ReadAsStringAsync().Result);
            if (!hRClient.IsSuccessStatusCode)
            {
                if (hRClient.StatusCode != HttpStatusCode.Unauthorized)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing GetAllPersonnel.");
                }
                // The HR 401 path used by the HR methods. HRDisconnect clears only the HR side, so
                // Connect finds the management side still connected and logs in to HR alone. The
                // request is then repeated once, and a second failure of any kind closes both
                // sessions and throws.
                this.HRDisconnect();
                if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                {
                    this.Disconnect();
                    throw new Exception("Authentication error has occured while attempting to authenticate to HR API.");
                }
                hRClient = this.HRClient.GetAsync(string.Concat(this.HRURL, string.Concat("/api/v1/hr/Cardholders?searchString=&appId=Cardholders&fields=FirstName,LastName,EmployeeNumber,StartDate,EndDate,PrimaryWorkgroupName,BaseCardNumber,LastUpdatedDateTime,Reference&sortingOrder={\"FieldName\":\"LastName\",\"Value\":\"\",\"SortingOrder\":0}&filterExpression={ 'Identifier': '','LogicalOperator': 0, 'FilterExpressions': [ { 'Identifier': '', 'LogicalOperator':0, 'IsNegated': false } ], 'ConditionExpressions': [ { 'FieldName': 'FirstName', 'Value': '', 'ConditionalOperator': 2 }, ], 'IsNegated': false, }", string.Format("&startIndex={0}&endIndex={1}", startID, (lastID != 2147483647 ? lastID : (count == 2147483647 ? count : startID + count)))))).Result;
                this.LogResponse(hRClient.Content.ReadAsStringAsync().Result);
                if (!hRClient.IsSuccessStatusCode)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing GetAllPersonnel.");
                }
            }
            // HR list responses hold their items in Records, whereas the management lists below
            // read ResourceList.
            foreach (Cardholder resource in JsonConvert.DeserializeObject<RepresentationBase<Cardholder>>(hRClient.Content.ReadAsStringAsync().Result).Records)
            {
                cardholders.Add(resource);
            }
            return cardholders;
        }

        /// <summary>
        /// Reads one cardholder by id. A failing response whose body contains "453" becomes a
        /// NullReferenceException, which UpdatePersonnel and DeletePersonnel treat as not found;
        /// any other failure throws Exception. Disconnect runs before either throw, so both
        /// sessions are closed even for a not-found result. A 401 gets one HR-only re-login and
        /// retry, with the same rules applied to the second response.
        /// </summary>
        public Cardholder GetPersonnel(string UID)
        {
            HttpResponseMessage hRClient = this.HRClient.GetAsync(string.Concat(this.HRURL, $"/api/v1/hr/cardholders?id={UID}")).Result;
            this.LogResponse(hRClient.Content.ReadAsStringAsync().Result);
            if (!hRClient.IsSuccessStatusCode)
            {
                if (hRClient.StatusCode != HttpStatusCode.Unauthorized)
                {
                    // The body is read again here. The status code isn't consulted; only the
                    // presence of this text in the body selects the not-found exception.
                    if (!hRClient.Content.ReadAsStringAsync().Result.Contains("453"))
                    {
                        this.Disconnect();
                        throw new Exception(string.Concat("Error has occured while performing GetPersonnel with UID: ", UID));
                    }
                    this.Disconnect();
                    throw new NullReferenceException(string.Concat("Personnel not found with UID: ", UID));
                }
                this.HRDisconnect();
                if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                {
                    this.Disconnect();
                    throw new Exception("Authentication error has occured while attempting to authenticate to HR API.");
                }
                hRClient = this.HRClient.GetAsync(string.Concat(this.HRURL, $"/api/v1/hr/cardholders?id={UID}")).Result;
                this.LogResponse(hRClient.Content.ReadAsStringAsync().Result);
                if (!hRClient.IsSuccessStatusCode)
                {
                    if (!hRClient.Content.ReadAsStringAsync().Result.Contains("453"))
                    {
                        this.Disconnect();
                        throw new Exception(string.Concat("Error has occured while performing GetPersonnel with UID: ", UID));
                    }
                    this.Disconnect();
                    throw new NullReferenceException(string.Concat("Personnel not found with UID: ", UID));
                }
            }
            // On success the body is deserialized directly as a Cardholder. A body of JSON null
            // yields null instead of an exception, and DeletePersonnel and GetPersonnelPhoto check
            // for that.
            return JsonConvert.DeserializeObject<Cardholder>(hRClient.Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// Read-modify-write. It loads the current record, overwrites names, Status, dates and
        /// non-partition work groups from the argument, and PUTs the whole record back. Fields not
        /// copied keep their server values. When the lookup throws NullReferenceException,
        /// AddPersonnel creates the record from the argument instead, and its result is returned.
        /// Any other lookup exception propagates.
        /// </summary>
        public bool UpdatePersonnel(string UID, Cardholder credentialHolder)
        {
            Cardholder personnel = new Cardholder();
            try
            {
                personnel = this.GetPersonnel(UID);
            }
            catch (NullReferenceException)
            {
                return this.AddPersonnel(credentialHolder);
            }
            personnel.FirstName = credentialHolder.FirstName;
            personnel.LastName = credentialHolder.LastName;
            personnel.Status = credentialHolder.Status;
            personnel.StartDate = credentialHolder.StartDate;
            personnel.EndDate = credentialHolder.EndDate;
            Cardholder cardholder = personnel;
            IEnumerable<WorkGroup> nonPartitionWorkGroups = credentialHolder.NonPartitionWorkGroups;
            // A null work group list stays null; otherwise it is copied into a new List before
            // sending.
            cardholder.NonPartitionWorkGroups = (nonPartitionWorkGroups != null ? nonPartitionWorkGroups.ToList<WorkGroup>() : null);
            HttpResponseMessage hRClient = this.HRClient.PutAsJsonAsync(string.Concat(this.HRURL, $"/api/v1/hr/cardholders?id={UID}"), personnel).Result;
            this.LogResponse(hRClient.Content.ReadAsStringAsync().Result);
            if (!hRClient.IsSuccessStatusCode)
            {
                if (hRClient.StatusCode != HttpStatusCode.Unauthorized)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing UpdatePersonnel.");
                }
                this.HRDisconnect();
                if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                {
                    this.Disconnect();
                    throw new Exception("Authentication error has occured while attempting to authenticate to HR API.");
                }
                hRClient = this.HRClient.PutAsJsonAsync<Cardholder>(string.Concat(this.HRURL, $"/api/v1/hr/cardholders?id={UID}"), personnel).Result;
                this.LogResponse(hRClient.Content.ReadAsStringAsync().Result);
                if (!hRClient.IsSuccessStatusCode)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing UpdatePersonnel.");
                }
            }
            // A successful response is the only way to reach this point, so the result is true;
            // every failure throws.
            return hRClient.IsSuccessStatusCode;
        }

        /// <summary>
        /// Deletes only after GetPersonnel finds the record. A not-found lookup
        /// (NullReferenceException) or a null result returns true, so deleting a missing cardholder
        /// counts as success. Other lookup errors propagate. Unlike most methods it logs no
        /// response bodies.
        /// </summary>
        public bool DeletePersonnel(string UID)
        {
            try
            {
                if (this.GetPersonnel(UID) != null)
                {
                    HttpResponseMessage hRClient = this.HRClient.DeleteAsync(string.Concat(this.HRURL, $"/api/v1/hr/cardholders?id={UID}")).Result;
                    if (!hRClient.IsSuccessStatusCode)
                    {
                        if (hRClient.StatusCode != HttpStatusCode.Unauthorized)
                        {
                            this.Disconnect();
                            throw new Exception(string.Concat("Error has occured while performing DeletePersonnel with UID: ", UID));
                        }
                        this.HRDisconnect();
                        if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                        {
                            this.Disconnect();
                            throw new Exception("Authentication error has occured while attempting to authenticate to HR API.");
                        }
                        hRClient = this.HRClient.DeleteAsync(string.Concat(this.HRURL, $"/api/v1/hr/cardholders?id={UID}")).Result;
                        if (!hRClient.IsSuccessStatusCode)
                        {
                            this.Disconnect();
                            throw new Exception(string.Concat("Error has occured while performing DeletePersonnel with UID: ", UID));
                        }
                    }
                    return hRClient.IsSuccessStatusCode;
                }
                return true;
            }
            catch (NullReferenceException)
            {
                return true;
            }
        }

        /// <summary>
        /// POSTs the cardholder as JSON through PostAsJsonAsync. It returns true or throws, with
        /// the same single HR-only retry after a 401, and logs no response bodies.
        /// </summary>
        public bool AddPersonnel(Cardholder credentialHolder)
        {
            HttpResponseMessage hRClient = this.HRClient.PostAsJsonAsync(string.Concat(this.HRURL, "/api/v1/hr/cardholders"), credentialHolder).Result;
            if (!hRClient.IsSuccessStatusCode)
            {
                if (hRClient.StatusCode != HttpStatusCode.Unauthorized)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing AddPersonnel.");
                }
                this.HRDisconnect();
                if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                {
                    this.Disconnect();
                    throw new Exception("Authentication error has occured while attempting to authenticate to HR API.");
                }
                hRClient = this.HRClient.PostAsJsonAsync<Cardholder>(string.Concat(this.HRURL, "/api/v1/hr/cardholders"), credentialHolder).Result;
                if (!hRClient.IsSuccessStatusCode)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing AddPersonnel.");
                }
            }
            return hRClient.IsSuccessStatusCode;
        }

        /// <summary>
        /// Checks existence first with GetPersonnel, which throws for unknown ids. The empty array
        /// is therefore returned only when that lookup yields null. The image request passes the HR
        /// Token in the query string and returns the raw response bytes.
        /// </summary>
        public byte[] GetPersonnelPhoto(string UID)
        {
            byte[] empty = new byte[0];
            if (this.GetPersonnel(UID) != null)
            {
                // Token is read again in the retry below, after Connect has set it from the new
                // login.
                HttpResponseMessage hRClient = this.HRClient.GetAsync(string.Concat(this.HRURL, $"/api/v1/hr/cardholders?imgId={UID}&token={this.Token}")).Result;
                if (!hRClient.IsSuccessStatusCode)
                {
                    if (hRClient.StatusCode != HttpStatusCode.Unauthorized)
                    {
                        this.Disconnect();
                        throw new Exception("Error has occured while performing GetPersonnelPhoto.");
                    }
                    this.HRDisconnect();
                    if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                    {
                        this.Disconnect();
                        throw new Exception("Authentication error has occured while attempting to authenticate to HR API.");
                    }
                    hRClient = this.HRClient.GetAsync(string.Concat(this.HRURL, $"/api/v1/hr/cardholders?imgId={UID}&token={this.Token}")).Result;
                    if (!hRClient.IsSuccessStatusCode)
                    {
                        this.Disconnect();
                        throw new Exception("Error has occured while performing GetPersonnelPhoto.");
                    }
                }
                empty = hRClient.Content.ReadAsByteArrayAsync().Result;
            }
            return empty;
        }

        /// <summary>
        /// Lists access points from the HR API, not the management API, with the same endIndex rule
        /// as GetAllPersonnel. A null SearchString is treated as empty and the text is URI-escaped;
        /// for example, "Main Door" becomes "Main%20Door".
        /// </summary>
        public List<AccessPoint> GetAllAccessPoints(int startID = 0, int lastID = 2147483647, int count = 2147483647, string SearchString = "")
        {
            List<AccessPoint> accessPoints = new List<AccessPoint>();
            string searchString = Uri.EscapeDataString(SearchString ?? "");
            HttpResponseMessage hRClient = this.HRClient.GetAsync(this.HRURL + $"/api/V1/hr/AccessPoints?startIndex={startID}&endIndex={(lastID != 2147483647 ? lastID : (count == 2147483647 ? count : startID + count))}&searchString={searchString}").Result;
            this.LogResponse(hRClient.Content.ReadAsStringAsync().Result);
            if (!hRClient.IsSuccessStatusCode)
            {
                if (hRClient.StatusCode != HttpStatusCode.Unauthorized)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing GetAllAccessPoints.");
                }
                this.HRDisconnect();
                if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                {
                    this.Disconnect();
                    throw new Exception("Authentication error has occured while attempting to authenticate to HR API.");
                }
                hRClient = this.HRClient.GetAsync(this.HRURL + $"/api/V1/hr/AccessPoints?startIndex={startID}&endIndex={(lastID != 2147483647 ? lastID : (count == 2147483647 ? count : startID + count))}&searchString={searchString}").Result;
                this.LogResponse(hRClient.Content.ReadAsStringAsync().Result);
                if (!hRClient.IsSuccessStatusCode)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing GetAllAccessPoints.");
                }
            }
            foreach (AccessPoint resource in JsonConvert.DeserializeObject<RepresentationBase<AccessPoint>>(hRClient.Content.ReadAsStringAsync().Result).Records)
            {
                accessPoints.Add(resource);
            }
            return accessPoints;
        }

        /// <summary>
        /// Reads one access point from the management API. 404 becomes NullReferenceException and
        /// other failures Exception, both after Disconnect. The 401 path uses MGDisconnect, so only
        /// the management side logs in again; the hub is stopped and rebuilt by that Connect, and
        /// the HR session is left alone.
        /// </summary>
        public AccessPoint GetAccessPoint(string UID)
        {
            HttpResponseMessage mGClient = this.MGClient.GetAsync(this.MGURL + $"/api/management/v1/accesspoints/{UID}").Result;
            this.LogResponse(mGClient.Content.ReadAsStringAsync().Result);
            if (!mGClient.IsSuccessStatusCode)
            {
                if (mGClient.StatusCode != HttpStatusCode.Unauthorized)
                {
                    if (mGClient.StatusCode != HttpStatusCode.NotFound)
                    {
                        this.Disconnect();
                        throw new Exception($"Error has occured while performing GetAccessPoint with UID: {UID}");
                    }
                    this.Disconnect();
                    throw new NullReferenceException(string.Format("Access Point with UID: {0} was not found or operator does not have rights to retrieve Access Points.", UID));
                }
                this.MGDisconnect();
                if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                {
                    this.Disconnect();
                    throw new Exception("Authentication error has occured while attempting to authenticate to Management API.");
                }
                mGClient = this.MGClient.GetAsync(this.MGURL + $"/api/management/v1/accesspoints/{UID}").Result;
                this.LogResponse(mGClient.Content.ReadAsStringAsync().Result);
                if (!mGClient.IsSuccessStatusCode)
                {
                    if (mGClient.StatusCode != HttpStatusCode.NotFound)
                    {
                        this.Disconnect();
                        throw new Exception($"Error has occured while performing GetAccessPoint with UID: {UID}");
                    }
                    this.Disconnect();
                    throw new NullReferenceException(string.Format("Access Point with UID: {0} was not found or operator does not have rights to retrieve Access Points.", UID));
                }
            }
            AccessPoint accessPoint1 = JsonConvert.DeserializeObject<AccessPoint>(mGClient.Content.ReadAsStringAsync().Result);
            if (accessPoint1 == null && !mGClient.IsSuccessStatusCode)
            {
                this.Disconnect();
                throw new NullReferenceException("Access Point not found");
            }
            return accessPoint1;
        }

        /// <summary>
        /// Sends an AccessPointActivation command for the given access point. It returns true or
        /// throws; a 401 gets one management-only re-login and retry.
        /// </summary>
        public bool AccessPointLock(string UID)
        {
            HttpResponseMessage httpResponseMessage = this.MGClient.PostAsync(this.MGURL + "/api/management/v1/command", new StringContent(JsonConvert.SerializeObject(new Command()
            {
                CommandType = AccessCommand.AccessPointActivation,
                ObjectToken = UID,
                ObjectType = ObjectType.AccessPoint
            }), Encoding.UTF8, "application/json")).Result;
            this.LogResponse(httpResponseMessage.Content.ReadAsStringAsync().Result);
            if (!httpResponseMessage.IsSuccessStatusCode)
            {
                if (httpResponseMessage.StatusCode != HttpStatusCode.Unauthorized)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing AccessPointLock.");
                }
                this.MGDisconnect();
                if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                {
                    this.Disconnect();
                    throw new Exception("Authentication error has occured while attempting to authenticate to Management API.");
                }
                httpResponseMessage = this.MGClient.PostAsync(this.MGURL + "/api/management/v1/command", new StringContent(JsonConvert.SerializeObject(new Command()
                {
                    CommandType = AccessCommand.AccessPointActivation,
                    ObjectToken = UID,
                    ObjectType = ObjectType.AccessPoint
                }), Encoding.UTF8, "application/json")).Result;
                this.LogResponse(httpResponseMessage.Content.ReadAsStringAsync().Result);
                if (!httpResponseMessage.IsSuccessStatusCode)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing AccessPointLock.");
                }
            }
            return true;
        }

        /// <summary>
        /// Sends an AccessPointDeactivation command for the given access point, with the same
        /// return and retry rules as AccessPointLock.
        /// </summary>
        public bool AccessPointUnlock(string UID)
        {
            HttpResponseMessage httpResponseMessage = this.MGClient.PostAsync(this.MGURL + "/api/management/v1/command", new StringContent(JsonConvert.SerializeObject(new Command()
            {
                CommandType = AccessCommand.AccessPointDeactivation,
                ObjectToken = UID,
                ObjectType = ObjectType.AccessPoint
            }), Encoding.UTF8, "application/json")).Result;
            this.LogResponse(httpResponseMessage.Content.ReadAsStringAsync().Result);
            if (!httpResponseMessage.IsSuccessStatusCode)
            {
                if (httpResponseMessage.StatusCode != HttpStatusCode.Unauthorized)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing AccessPointUnlock.");
                }
                this.MGDisconnect();
                if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                {
                    this.Disconnect();
                    throw new Exception("Authentication error has occured while attempting to authenticate to Management API.");
                }
                httpResponseMessage = this.MGClient.PostAsync(this.MGURL + "/api/management/v1/command", new StringContent(JsonConvert.SerializeObject(new Command()
                {
                    CommandType = AccessCommand.AccessPointDeactivation,
                    ObjectToken = UID,
                    ObjectType = ObjectType.AccessPoint
                }), Encoding.UTF8, "application/json")).Result;
                this.LogResponse(httpResponseMessage.Content.ReadAsStringAsync().Result);
                if (!httpResponseMessage.IsSuccessStatusCode)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing AccessPointUnlock.");
                }
            }
            return true;
        }

        /// <summary>
        /// Delegates to GetState with objectType 7. The input and output variants pass the same
        /// value and differ only in the name used in the error text.
        /// </summary>
        public State GetAccessPointState(string UID)
        {
            return this.GetState(UID, 7, "Access Point");
        }

        /// <summary>
        /// Fetches the full classification list only when a SetAlarmClassifications handler is
        /// attached, then starts that handler with BeginInvoke. The fetch runs on the caller's
        /// thread, so its exceptions reach the caller.
        /// </summary>
        public void TriggerSituationUpdate()
        {
            Action<List<AlarmClassification>> setAlarmClassifications = this.SetAlarmClassifications;
            if (setAlarmClassifications != null)
            {
                setAlarmClassifications.BeginInvoke(this.GetAllAlarmClassifications(), null, null);
            }
        }

        /// <summary>
        /// Reads all alarms from the management API. This response is a plain JSON array, not the
        /// wrapped shape with ResourceList that the point and interface lists use.
        /// </summary>
        public List<AlarmMessage> GetAllAlarmMessages()
        {
            List<AlarmMessage> alarmMessages = new List<AlarmMessage>();
            HttpResponseMessage mGClient = this.MGClient.GetAsync(this.MGURL + "/api/management/v1/alarms").Result;
            this.LogResponse(mGClient.Content.ReadAsStringAsync().Result);
            if (!mGClient.IsSuccessStatusCode)
            {
                if (mGClient.StatusCode != HttpStatusCode.Unauthorized)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing GetAllAlarmMessages.");
                }
                this.MGDisconnect();
                if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                {
                    this.Disconnect();
                    throw new Exception("Authentication error has occured while attempting to authenticate to Management API.");
                }
                mGClient = this.MGClient.GetAsync(this.MGURL + "/api/management/v1/alarms").Result;
                this.LogResponse(mGClient.Content.ReadAsStringAsync().Result);
                if (!mGClient.IsSuccessStatusCode)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing GetAllAlarmMessages.");
                }
            }
            foreach (AlarmMessage alarmMessage in JsonConvert.DeserializeObject<List<AlarmMessage>>(mGClient.Content.ReadAsStringAsync().Result))
            {
                alarmMessages.Add(alarmMessage);
            }
            return alarmMessages;
        }

        /// <summary>
        /// Reads one alarm by id. 404 becomes NullReferenceException and other failures Exception,
        /// both after Disconnect; a 401 gets one management-only retry.
        /// </summary>
        public AlarmMessage GetAlarmMessage(string UID)
        {
            HttpResponseMessage mGClient = this.MGClient.GetAsync(this.MGURL + $"/api/management/v1/alarms/{UID}").Result;
            this.LogResponse(mGClient.Content.ReadAsStringAsync().Result);
            if (!mGClient.IsSuccessStatusCode)
            {
                if (mGClient.StatusCode != HttpStatusCode.Unauthorized)
                {
                    if (mGClient.StatusCode != HttpStatusCode.NotFound)
                    {
                        this.Disconnect();
                        throw new Exception($"Error has occured while performing GetAlarmMessage with UID: {UID}");
                    }
                    this.Disconnect();
                    throw new NullReferenceException(string.Format("Alarm Message with UID: {0} was not found or operator does not have rights to retrieve Alarm Messages.", UID));
                }
                this.MGDisconnect();
                if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                {
                    this.Disconnect();
                    throw new Exception("Authentication error has occured while attempting to authenticate to Management API.");
                }
                mGClient = this.MGClient.GetAsync(this.MGURL + $"/api/management/v1/alarms/{UID}").Result;
                this.LogResponse(mGClient.Content.ReadAsStringAsync().Result);
                if (!mGClient.IsSuccessStatusCode)
                {
                    if (mGClient.StatusCode != HttpStatusCode.NotFound)
                    {
                        this.Disconnect();
                        throw new Exception($"Error has occured while performing GetAlarmMessage with UID: {UID}");
                    }
                    this.Disconnect();
                    throw new NullReferenceException(string.Format("Alarm Message with UID: {0} was not found or operator does not have rights to retrieve Alarm Messages.", UID));
                }
            }
            AlarmMessage alarmMessage1 = JsonConvert.DeserializeObject<AlarmMessage>(mGClient.Content.ReadAsStringAsync().Result);
            if (alarmMessage1 == null && !mGClient.IsSuccessStatusCode)
            {
                this.Disconnect();
                throw new NullReferenceException("Alarm Message not found");
            }
            return alarmMessage1;
        }

        /// <summary>
        /// POSTs an AlarmAction carrying the response text, which defaults to "Alarm actioned". The
        /// alarm id is the part of UID before the first ':', passed through
        /// Helpers.Extensions.ConvertToInt32; for example, "42:abc" hands "42" to that converter.
        /// It returns true or throws.
        /// </summary>
        public bool AcknowledgeAlarmMessage(string UID, string response = "Alarm actioned")
        {
            HttpResponseMessage httpResponseMessage = this.MGClient.PostAsync(this.MGURL + "/api/management/v1/alarms", new StringContent(JsonConvert.SerializeObject(new AlarmAction()
            {
                Action = response,
                AlarmId = Helpers.Extensions.ConvertToInt32(UID.Split(new char[] { ':' })[0], false)
            }), Encoding.UTF8, "application/json")).Result;
            this.LogResponse(httpResponseMessage.Content.ReadAsStringAsync().Result);
            if (!httpResponseMessage.IsSuccessStatusCode)
            {
                if (httpResponseMessage.StatusCode != HttpStatusCode.Unauthorized)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing AlarmMessageAction.");
                }
                this.MGDisconnect();
                if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                {
                    this.Disconnect();
                    throw new Exception("Authentication error has occured while attempting to authenticate to Management API.");
                }
                // The payload is rebuilt from the same arguments for the retry, so the id
                // conversion runs a second time.
                httpResponseMessage = this.MGClient.PostAsync(this.MGURL + "/api/management/v1/alarms", new StringContent(JsonConvert.SerializeObject(new AlarmAction()
                {
                    Action = response,
                    AlarmId = Helpers.Extensions.ConvertToInt32(UID.Split(new char[] { ':' })[0], false)
                }), Encoding.UTF8, "application/json")).Result;
                this.LogResponse(httpResponseMessage.Content.ReadAsStringAsync().Result);
                if (!httpResponseMessage.IsSuccessStatusCode)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing AlarmMessageAction.");
                }
            }
            return true;
        }

        /// <summary>
        /// Lists input points from the management API, reading the items from ResourceList of the
        /// wrapped response.
        /// </summary>
        public List<InputPoint> GetAllInputPoints()
        {
            List<InputPoint> inputPoints = new List<InputPoint>();
            HttpResponseMessage mGClient = this.MGClient.GetAsync(this.MGURL + "/api/management/v1/inputpoints").Result;
            this.LogResponse(mGClient.Content.ReadAsStringAsync().Result);
            if (!mGClient.IsSuccessStatusCode)
            {
                if (mGClient.StatusCode != HttpStatusCode.Unauthorized)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing GetAllInputPoints.");
                }
                this.MGDisconnect();
                if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                {
                    this.Disconnect();
                    throw new Exception("Authentication error has occured while attempting to authenticate to Management API.");
                }
                mGClient = this.MGClient.GetAsync(this.MGURL + "/api/management/v1/inputpoints").Result;
                this.LogResponse(mGClient.Content.ReadAsStringAsync().Result);
                if (!mGClient.IsSuccessStatusCode)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing GetAllInputPoints.");
                }
            }
            foreach (InputPoint resource in JsonConvert.DeserializeObject<RepresentationBase<InputPoint>>(mGClient.Content.ReadAsStringAsync().Result).ResourceList)
            {
                inputPoints.Add(resource);
            }
            return inputPoints;
        }

        /// <summary>
        /// Reads one input point by id, with the same not-found, failure and 401 rules as
        /// GetAccessPoint.
        /// </summary>
        public InputPoint GetInputPoint(string UID)
        {
            HttpResponseMessage mGClient = this.MGClient.GetAsync(this.MGURL + $"/api/management/v1/inputpoints/{UID}").Result;
            this.LogResponse(mGClient.Content.ReadAsStringAsync().Result);
            if (!mGClient.IsSuccessStatusCode)
            {
                if (mGClient.StatusCode != HttpStatusCode.Unauthorized)
                {
                    if (mGClient.StatusCode != HttpStatusCode.NotFound)
                    {
                        this.Disconnect();
                        throw new Exception($"Error has occured while performing GetInputPoint with UID: {UID}");
                    }
                    this.Disconnect();
                    throw new NullReferenceException(string.Format("Input Point with UID: {0} was not found or operator does not have rights to retrieve Input Points.", UID));
                }
                this.MGDisconnect();
                if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                {
                    this.Disconnect();
                    throw new Exception("Authentication error has occured while attempting to authenticate to Management API.");
                }
                mGClient = this.MGClient.GetAsync(this.MGURL + $"/api/management/v1/inputpoints/{UID}").Result;
                this.LogResponse(mGClient.Content.ReadAsStringAsync().Result);
                if (!mGClient.IsSuccessStatusCode)
                {
                    if (mGClient.StatusCode != HttpStatusCode.NotFound)
                    {
                        this.Disconnect();
                        throw new Exception($"Error has occured while performing GetInputPoint with UID: {UID}");
                    }
                    this.Disconnect();
                    throw new NullReferenceException(string.Format("Input Point with UID: {0} was not found or operator does not have rights to retrieve Input Points.", UID));
                }
            }
            InputPoint inputPoint1 = JsonConvert.DeserializeObject<InputPoint>(mGClient.Content.ReadAsStringAsync().Result);
            if (inputPoint1 == null && !mGClient.IsSuccessStatusCode)
            {
                this.Disconnect();
                throw new NullReferenceException("Input Point not found");
            }
            return inputPoint1;
        }

        /// <summary>
        /// Passes the same objectType 7 as the access and output variants; only the error text
        /// names an input point.
        /// </summary>
        public State GetInputPointState(string UID)
        {
            return this.GetState(UID, 7, "Input Point");
        }

        /// <summary>
        /// Lists output points from the management API, reading the items from ResourceList.
        /// </summary>
        public List<OutputPoint> GetAllOutputPoints()
        {
            List<OutputPoint> outputPoints = new List<OutputPoint>();
            HttpResponseMessage mGClient = this.MGClient.GetAsync(this.MGURL + "/api/management/v1/outputpoints").Result;
            this.LogResponse(mGClient.Content.ReadAsStringAsync().Result);
            if (!mGClient.IsSuccessStatusCode)
            {
                if (mGClient.StatusCode != HttpStatusCode.Unauthorized)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing GetAllOutputPoints.");
                }
                this.MGDisconnect();
                if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                {
                    this.Disconnect();
                    throw new Exception("Authentication error has occured while attempting to authenticate to Management API.");
                }
                mGClient = this.MGClient.GetAsync(this.MGURL + "/api/management/v1/outputpoints").Result;
                this.LogResponse(mGClient.Content.ReadAsStringAsync().Result);
                if (!mGClient.IsSuccessStatusCode)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing GetAllOutputPoints.");
                }
            }
            foreach (OutputPoint resource in JsonConvert.DeserializeObject<RepresentationBase<OutputPoint>>(mGClient.Content.ReadAsStringAsync().Result).ResourceList)
            {
                outputPoints.Add(resource);
            }
            return outputPoints;
        }

        /// <summary>
        /// Reads one output point by id, with the same not-found, failure and 401 rules as
        /// GetAccessPoint.
        /// </summary>
        public OutputPoint GetOutputPoint(string UID)
        {
            HttpResponseMessage mGClient = this.MGClient.GetAsync(this.MGURL + $"/api/management/v1/outputpoints/{UID}").Result;
            this.LogResponse(mGClient.Content.ReadAsStringAsync().Result);
            if (!mGClient.IsSuccessStatusCode)
            {
                if (mGClient.StatusCode != HttpStatusCode.Unauthorized)
                {
                    if (mGClient.StatusCode != HttpStatusCode.NotFound)
                    {
                        this.Disconnect();
                        throw new Exception($"Error has occured while performing GetOutputPoint with UID: {UID}");
                    }
                    this.Disconnect();
                    throw new NullReferenceException(string.Format("Output Point with UID: {0} was not found or operator does not have rights to retrieve Output Points.", UID));
                }
                this.MGDisconnect();
                if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                {
                    this.Disconnect();
                    throw new Exception("Authentication error has occured while attempting to authenticate to Management API.");
                }
                mGClient = this.MGClient.GetAsync(this.MGURL + $"/api/management/v1/outputpoints/{UID}").Result;
                this.LogResponse(mGClient.Content.ReadAsStringAsync().Result);
                if (!mGClient.IsSuccessStatusCode)
                {
                    if (mGClient.StatusCode != HttpStatusCode.NotFound)
                    {
                        this.Disconnect();
                        throw new Exception($"Error has occured while performing GetOutputPoint with UID: {UID}");
                    }
                    this.Disconnect();
                    throw new NullReferenceException(string.Format("Output Point with UID: {0} was not found or operator does not have rights to retrieve Output Points.", UID));
                }
            }
            OutputPoint outputPoint1 = JsonConvert.DeserializeObject<OutputPoint>(mGClient.Content.ReadAsStringAsync().Result);
            if (outputPoint1 == null && !mGClient.IsSuccessStatusCode)
            {
                this.Disconnect();
                throw new NullReferenceException("Output Point not found");
            }
            return outputPoint1;
        }

        /// <summary>
        /// Sends a SetOutputPointInactive command for the given token. It returns true or throws,
        /// with one management-only retry after a 401.
        /// </summary>
        public bool OutputPointLock(string UID)
        {
            HttpResponseMessage httpResponseMessage = this.MGClient.PostAsync(this.MGURL + "/api/management/v1/command", new StringContent(JsonConvert.SerializeObject(new Command()
            {
                CommandType = AccessCommand.SetOutputPointInactive,
                ObjectToken = UID,
                ObjectType = ObjectType.AccessPoint
            }), Encoding.UTF8, "application/json")).Result;
            this.LogResponse(httpResponseMessage.Content.ReadAsStringAsync().Result);
            if (!httpResponseMessage.IsSuccessStatusCode)
            {
                if (httpResponseMessage.StatusCode != HttpStatusCode.Unauthorized)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing OutputPointLock.");
                }
                this.MGDisconnect();
                if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                {
                    this.Disconnect();
                    throw new Exception("Authentication error has occured while attempting to authenticate to Management API.");
                }
                httpResponseMessage = this.MGClient.PostAsync(this.MGURL + "/api/management/v1/command", new StringContent(JsonConvert.SerializeObject(new Command()
                {
                    CommandType = AccessCommand.SetOutputPointInactive,
                    ObjectToken = UID,
                    ObjectType = ObjectType.AccessPoint
                }), Encoding.UTF8, "application/json")).Result;
                this.LogResponse(httpResponseMessage.Content.ReadAsStringAsync().Result);
                if (!httpResponseMessage.IsSuccessStatusCode)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing OutputPointLock.");
                }
            }
            return true;
        }

        /// <summary>
        /// Sends a SetOutputPointActive command for the given token, with the same return and retry
        /// rules as OutputPointLock.
        /// </summary>
        public bool OutputPointUnlock(string UID)
        {
            HttpResponseMessage httpResponseMessage = this.MGClient.PostAsync(this.MGURL + "/api/management/v1/command", new StringContent(JsonConvert.SerializeObject(new Command()
            {
                CommandType = AccessCommand.SetOutputPointActive,
                ObjectToken = UID,
                ObjectType = ObjectType.AccessPoint
            }), Encoding.UTF8, "application/json")).Result;
            this.LogResponse(httpResponseMessage.Content.ReadAsStringAsync().Result);
            if (!httpResponseMessage.IsSuccessStatusCode)
            {
                if (httpResponseMessage.StatusCode != HttpStatusCode.Unauthorized)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing OutputPointUnlock.");
                }
                this.MGDisconnect();
                if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                {
                    this.Disconnect();
                    throw new Exception("Authentication error has occured while attempting to authenticate to Management API.");
                }
                httpResponseMessage = this.MGClient.PostAsync(this.MGURL + "/api/management/v1/command", new StringContent(JsonConvert.SerializeObject(new Command()
                {
                    CommandType = AccessCommand.SetOutputPointActive,
                    ObjectToken = UID,
                    ObjectType = ObjectType.AccessPoint
                }), Encoding.UTF8, "application/json")).Result;
                this.LogResponse(httpResponseMessage.Content.ReadAsStringAsync().Result);
                if (!httpResponseMessage.IsSuccessStatusCode)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing OutputPointUnlock.");
                }
            }
            return true;
        }

        /// <summary>
        /// Passes the same objectType 7; only the error text names an output point.
        /// </summary>
        public State GetOutputPointState(string UID)
        {
            return this.GetState(UID, 7, "Output Point");
        }

        /// <summary>
        /// Reads the status of one object from the management status endpoint by objectType number
        /// and token. Beyond the usual failure and 401 handling, a body that deserializes to null
        /// also closes both sessions and throws NullReferenceException. For example, ObjectName
        /// "Input Point" and UID "ab" give "Input Point state not found with UID: ab.". Hub status
        /// handling reaches this through the three wrappers, so a failed read there closes both
        /// sessions.
        /// </summary>
        private State GetState(string UID, int ObjectType, string ObjectName)
        {
            HttpResponseMessage mGClient = this.MGClient.GetAsync(this.MGURL + $"/api/management/V1/Status?objectType={ObjectType}&token={UID}").Result;
            this.LogResponse(mGClient.Content.ReadAsStringAsync().Result);
            if (!mGClient.IsSuccessStatusCode)
            {
                if (mGClient.StatusCode != HttpStatusCode.Unauthorized)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing GetState.");
                }
                this.MGDisconnect();
                if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                {
                    this.Disconnect();
                    throw new Exception("Authentication error has occured while attempting to authenticate to Management API.");
                }
                mGClient = this.MGClient.GetAsync(this.MGURL + $"/api/management/V1/Status?objectType={ObjectType}&token={UID}").Result;
                this.LogResponse(mGClient.Content.ReadAsStringAsync().Result);
                if (!mGClient.IsSuccessStatusCode)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing GetState.");
                }
            }
            State state = JsonConvert.DeserializeObject<State>(mGClient.Content.ReadAsStringAsync().Result);
            if (state == null || !mGClient.IsSuccessStatusCode)
            {
                this.Disconnect();
                throw new NullReferenceException(string.Format("{0} state not found with UID: {1}.", ObjectName, UID));
            }
            return state;
        }

        /// <summary>
        /// Lists alarm classifications from ResourceList. Unlike most readers it logs no response
        /// body. TriggerSituationUpdate uses it to feed SetAlarmClassifications.
        /// </summary>
        public List<AlarmClassification> GetAllAlarmClassifications()
        {
            List<AlarmClassification> alarmClassifications = new List<AlarmClassification>();
            HttpResponseMessage mGClient = this.MGClient.GetAsync(this.MGURL + "/api/management/v1/alarmclasses").Result;
            if (!mGClient.IsSuccessStatusCode)
            {
                if (mGClient.StatusCode != HttpStatusCode.Unauthorized)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing GetAllAlarmClassifications.");
                }
                this.MGDisconnect();
                if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                {
                    this.Disconnect();
                    throw new Exception("Authentication error has occured while attempting to authenticate to Management API.");
                }
                mGClient = this.MGClient.GetAsync(this.MGURL + "/api/management/v1/alarmclasses").Result;
                if (!mGClient.IsSuccessStatusCode)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing GetAllAlarmClassifications.");
                }
            }
            foreach (AlarmClassification resource in JsonConvert.DeserializeObject<RepresentationBase<AlarmClassification>>(mGClient.Content.ReadAsStringAsync().Result).ResourceList)
            {
                alarmClassifications.Add(resource);
            }
            return alarmClassifications;
        }

        /// <summary>
        /// Reads one alarm classification. Unlike the other single-item readers, NotFound throws
        /// NullReferenceException without calling Disconnect, and the hub handler relies on that to
        /// report the class as deleted while keeping both sessions. Other failures still call
        /// Disconnect. The final check compares against 200 OK instead of using
        /// IsSuccessStatusCode.
        /// </summary>
        public AlarmClassification GetAlarmClassification(string UID)
        {
            HttpResponseMessage mGClient = this.MGClient.GetAsync(this.MGURL + $"/api/management/v1/alarmclasses/{UID}").Result;
            this.LogResponse(mGClient.Content.ReadAsStringAsync().Result);
            if (!mGClient.IsSuccessStatusCode)
            {
                if (mGClient.StatusCode != HttpStatusCode.Unauthorized)
                {
                    if (mGClient.StatusCode != HttpStatusCode.NotFound)
                    {
                        this.Disconnect();
                        throw new Exception($"Error has occured while performing GetAlarmClassification with UID: {UID}");
                    }
                    throw new NullReferenceException(string.Format("Alarm Classification with UID: {0} was not found or operator does not have rights to retrieve Alarm Classifications.", UID));
                }
                this.MGDisconnect();
                if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                {
                    this.Disconnect();
                    throw new Exception("Authentication error has occured while attempting to authenticate to Management API.");
                }
                mGClient = this.MGClient.GetAsync(this.MGURL + $"/api/management/v1/alarmclasses/{UID}").Result;
                this.LogResponse(mGClient.Content.ReadAsStringAsync().Result);
                if (!mGClient.IsSuccessStatusCode)
                {
                    if (mGClient.StatusCode != HttpStatusCode.NotFound)
                    {
                        this.Disconnect();
                        throw new Exception($"Error has occured while performing GetAlarmClassification with UID: {UID}");
                    }
                    throw new NullReferenceException(string.Format("Alarm Classification with UID: {0} was not found or operator does not have rights to retrieve Alarm Classifications.", UID));
                }
            }
            AlarmClassification alarmClassification1 = JsonConvert.DeserializeObject<AlarmClassification>(mGClient.Content.ReadAsStringAsync().Result);
            if (alarmClassification1 == null && mGClient.StatusCode != HttpStatusCode.OK)
            {
                this.Disconnect();
                throw new NullReferenceException("Alarm Classification not found");
            }
            return alarmClassification1;
        }

        /// <summary>
        /// Lists the door sets of one interface, with InterfaceUID inserted as a path segment. The
        /// response is a plain JSON array.
        /// </summary>
        public List<DoorSet> GetAllDoorSets(string InterfaceUID)
        {
            List<DoorSet> doorSets = new List<DoorSet>();
            HttpResponseMessage mGClient = this.MGClient.GetAsync(this.MGURL + $"/api/management/v1/interfaces/{InterfaceUID}/doorsets").Result;
            this.LogResponse(mGClient.Content.ReadAsStringAsync().Result);
            if (!mGClient.IsSuccessStatusCode)
            {
                if (mGClient.StatusCode != HttpStatusCode.Unauthorized)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing GetAllDoorSets.");
                }
                this.MGDisconnect();
                if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                {
                    this.Disconnect();
                    throw new Exception("Authentication error has occured while attempting to authenticate to Management API.");
                }
                mGClient = this.MGClient.GetAsync(this.MGURL + $"/api/management/v1/interfaces/{InterfaceUID}/doorsets").Result;
                this.LogResponse(mGClient.Content.ReadAsStringAsync().Result);
                if (!mGClient.IsSuccessStatusCode)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing GetAllDoorSets.");
                }
            }
            foreach (DoorSet doorSet in JsonConvert.DeserializeObject<List<DoorSet>>(mGClient.Content.ReadAsStringAsync().Result))
            {
                doorSets.Add(doorSet);
            }
            return doorSets;
        }

        /// <summary>
        /// Lists interfaces from the management API, reading the items from ResourceList of the
        /// wrapped response.
        /// </summary>
        public List<Siemens.EvraVik.API.Model.Monitoring.Interface> GetAllInterfaces()
        {
            List<Siemens.EvraVik.API.Model.Monitoring.Interface> interfaces = new List<Siemens.EvraVik.API.Model.Monitoring.Interface>();
            HttpResponseMessage mGClient = this.MGClient.GetAsync(this.MGURL + "/api/management/v1/interfaces").Result;
            this.LogResponse(mGClient.Content.ReadAsStringAsync().Result);
            if (!mGClient.IsSuccessStatusCode)
            {
                if (mGClient.StatusCode != HttpStatusCode.Unauthorized)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing GetAllInterfaces.");
                }
                this.MGDisconnect();
                if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                {
                    this.Disconnect();
                    throw new Exception("Authentication error has occured while attempting to authenticate to Management API.");
                }
                mGClient = this.MGClient.GetAsync(this.MGURL + "/api/management/v1/interfaces").Result;
                this.LogResponse(mGClient.Content.ReadAsStringAsync().Result);
                if (!mGClient.IsSuccessStatusCode)
                {
                    this.Disconnect();
                    throw new Exception("Error has occured while performing GetAllInterfaces.");
                }
            }
            foreach (Siemens.EvraVik.API.Model.Monitoring.Interface resource in JsonConvert.DeserializeObject<RepresentationBase<Siemens.EvraVik.API.Model.Monitoring.Interface>>(mGClient.Content.ReadAsStringAsync().Result).ResourceList)
            {
                interfaces.Add(resource);
            }
            return interfaces;
        }

        /// <summary>
        /// Reads one interface by id, with the same not-found, failure and 401 rules as
        /// GetAccessPoint.
        /// </summary>
        public Siemens.EvraVik.API.Model.Monitoring.Interface GetInterface(string UID)
        {
            HttpResponseMessage mGClient = this.MGClient.GetAsync(this.MGURL + $"/api/management/v1/interfaces/{UID}").Result;
            this.LogResponse(mGClient.Content.ReadAsStringAsync().Result);
            if (!mGClient.IsSuccessStatusCode)
            {
                if (mGClient.StatusCode != HttpStatusCode.Unauthorized)
                {
                    if (mGClient.StatusCode != HttpStatusCode.NotFound)
                    {
                        this.Disconnect();
                        throw new Exception($"Error has occured while performing GetInterface with UID: {UID}");
                    }
                    this.Disconnect();
                    throw new NullReferenceException(string.Format("Interface with UID: {0} was not found or operator does not have rights to retrieve Interfaces.", UID));
                }
                this.MGDisconnect();
                if (!this.Connect(this.EvraVikURL, this.EvraVikHRPort, this.EvraVikMGPort, this.EvraVikUsername, this.EvraVikPassword))
                {
                    this.Disconnect();
                    throw new Exception("Authentication error has occured while attempting to authenticate to Management API.");
                }
                mGClient = this.MGClient.GetAsync(this.MGURL + $"/api/management/v1/interfaces/{UID}").Result;
                this.LogResponse(mGClient.Content.ReadAsStringAsync().Result);
                if (!mGClient.IsSuccessStatusCode)
                {
                    if (mGClient.StatusCode != HttpStatusCode.NotFound)
                    {
                        this.Disconnect();
                        throw new Exception($"Error has occured while performing GetInterface with UID: {UID}");
                    }
                    this.Disconnect();
                    throw new NullReferenceException(string.Format("Interface with UID: {0} was not found or operator does not have rights to retrieve Interfaces.", UID));
                }
            }
            Siemens.EvraVik.API.Model.Monitoring.Interface interface1 = JsonConvert.DeserializeObject<Siemens.EvraVik.API.Model.Monitoring.Interface>(mGClient.Content.ReadAsStringAsync().Result);
            if (interface1 == null && !mGClient.IsSuccessStatusCode)
            {
                this.Disconnect();
                throw new NullReferenceException("Interface not found");
            }
            return interface1;
        }
    }
}
