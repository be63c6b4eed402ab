// Stand-in for Dranetia.AccessControlIPC's AccessControlIPCServer: serves each IACSServer member
// over HTTP on ip:port (https when useSSL, which needs a certificate bound to that port), JSON in
// and out, so that the IPC client can reach the driver. The routes are listed in the README.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Dranetia.AccessControlIPC.ACSTypes;
using Dranetia.AccessControlIPC.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Dranetia.AccessControlIPC
{
    public class AccessControlIPCServer : IDisposable
    {
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { Converters = { new StringEnumConverter() } };

        private readonly IACSServer _acsServer;
        private readonly HttpListener _listener = new HttpListener();

        public AccessControlIPCServer(IACSServer acsServer, string ip, int port, bool useSSL)
        {
            _acsServer = acsServer;
            _listener.Prefixes.Add(string.Format("{0}://{1}:{2}/", useSSL ? "https" : "http", ip, port));
            _listener.Start();
            new Thread(Listen) { IsBackground = true, Name = "ACS IPC Server" }.Start();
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
                    // Stopped by Dispose.
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        /// <summary>
        /// Answers the member's result; nothing found is 404 and a failed call 500, with no body.
        /// </summary>
        private void Serve(HttpListenerContext context)
        {
            int status = (int)HttpStatusCode.OK;
            byte[] bytes = null;
            try
            {
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                object result = Call(context.Request.HttpMethod, context.Request.Url.AbsolutePath.Trim('/').ToLowerInvariant(), context.Request.QueryString["id"], body);
                if (result == null)
                {
                    status = (int)HttpStatusCode.NotFound;
                }
                else
                {
                    bytes = result as byte[] ?? Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result, JsonSettings));
                    context.Response.ContentType = result is byte[] ? "application/octet-stream" : "application/json";
                }
            }
            catch (Exception)
            {
                status = (int)HttpStatusCode.InternalServerError;
                bytes = null;
            }

            try
            {
                context.Response.StatusCode = status;
                if (bytes != null)
                {
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                context.Response.Close();
            }
            catch (Exception)
            {
                // Already answered (a POST without a length is refused by the listener itself) or
                // the client went away.
            }
        }

        private object Call(string method, string path, string id, string body)
        {
            switch (method + " " + path + (id == null ? "" : "?id"))
            {
                case "GET system":
                    return _acsServer.GetSystem();
                case "PUT system":
                    return _acsServer.SetSystemStatus(Read<ACSSystemStatus>(body));
                case "GET accesspoints":
                    return _acsServer.GetAccessPointList();
                case "PUT accesspoints":
                    return _acsServer.SetAccessPointState(Read<ACSAccessPoint>(body));
                case "GET alarms":
                    return _acsServer.GetAlarmList();
                case "GET alarms?id":
                    return _acsServer.GetAlarm(id);
                case "PUT alarms?id":
                    return _acsServer.SetAlarmState(id, Read<ACSAlarmState>(body));
                case "POST alarms/ack?id":
                    return _acsServer.AckAlarm(id);
                case "GET users":
                    return _acsServer.GetUserList();
                case "GET users?id":
                    return _acsServer.GetUser(id);
                case "GET users/image?id":
                    return _acsServer.GetUserImage(id);
                case "GET icons":
                    return _acsServer.GetIconList();
                case "GET icons?id":
                    return _acsServer.GetIcon(id);
                default:
                    return null;
            }
        }

        private static T Read<T>(string body)
        {
            return JsonConvert.DeserializeObject<T>(body, JsonSettings);
        }

        /// <summary>
        /// Stops listening and frees the port.
        /// </summary>
        public void Dispose()
        {
            _listener.Close();
        }
    }
}
