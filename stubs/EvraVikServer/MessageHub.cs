// Stand-in for the EvraVik server's SignalR 2 message hub: the least of the SignalR 2 wire protocol
// that Microsoft.AspNet.SignalR.Client needs (negotiate without WebSockets, connect, poll, start
// and abort over longPolling), pushing "acceptMessage" on hub "MessageHub".
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace EvraVik.StandIn
{
    internal class MessageHub
    {
        private readonly ConcurrentDictionary<string, BlockingCollection<string>> _connections = new ConcurrentDictionary<string, BlockingCollection<string>>();
        private long _cursor;

        /// <summary>
        /// Sends acceptMessage with one argument to every connected client.
        /// </summary>
        internal void Push(string argument)
        {
            foreach (BlockingCollection<string> queue in _connections.Values)
            {
                queue.TryAdd(Frame(new[] { new { H = "MessageHub", M = "acceptMessage", A = new[] { argument } } }));
            }
        }

        internal int ConnectionCount => _connections.Count;

        private string Frame(object messages, int? started = null)
        {
            return JsonConvert.SerializeObject(new { C = "c-" + System.Threading.Interlocked.Increment(ref _cursor), S = started, M = messages }, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        }

        /// <summary>
        /// Serves /signalr/{action}; a poll holds the calling thread until a message comes or a few
        /// seconds pass.
        /// </summary>
        internal void Handle(HttpListenerContext context, string action)
        {
            var query = context.Request.QueryString;
            string token = query["connectionToken"];
            switch (action)
            {
                case "negotiate":
                    Write(context, JsonConvert.SerializeObject(new
                    {
                        Url = "/signalr",
                        ConnectionToken = Guid.NewGuid().ToString("N"),
                        ConnectionId = Guid.NewGuid().ToString(),
                        KeepAliveTimeout = (double?)null,
                        DisconnectTimeout = 30.0,
                        ConnectionTimeout = 110.0,
                        TryWebSockets = false,
                        ProtocolVersion = query["clientProtocol"],
                        TransportConnectTimeout = 5.0,
                        LongPollDelay = 0.0
                    }));
                    break;
                case "connect":
                case "reconnect":
                    if (query["transport"] != "longPolling")
                    {
                        // Mono's client does not read a streamed (chunked) answer reliably, so
                        // only long polling is served and the client falls back to it.
                        context.Response.StatusCode = (int)HttpStatusCode.BadRequest;
                        context.Response.Close();
                        break;
                    }
                    var queue = _connections.GetOrAdd(token, _ => new BlockingCollection<string>());
                    Write(context, action == "connect" ? Frame(new object[0], 1) : Poll(queue));
                    break;
                case "poll":
                    Write(context, _connections.TryGetValue(token, out var polled) ? Poll(polled) : JsonConvert.SerializeObject(new { D = 1 }));
                    break;
                case "start":
                    Write(context, "{\"Response\":\"started\"}");
                    break;
                case "ping":
                    Write(context, "{\"Response\":\"pong\"}");
                    break;
                case "abort":
                    if (token != null && _connections.TryRemove(token, out var aborted))
                    {
                        aborted.CompleteAdding();
                    }
                    Write(context, "");
                    break;
                default:
                    context.Response.StatusCode = (int)HttpStatusCode.NotFound;
                    context.Response.Close();
                    break;
            }
        }

        /// <summary>
        /// A long poll: whatever is queued, or an empty frame after a few seconds.
        /// </summary>
        private string Poll(BlockingCollection<string> queue)
        {
            if (queue.TryTake(out string frame, 5000))
            {
                return frame;
            }
            return queue.IsAddingCompleted ? JsonConvert.SerializeObject(new { D = 1 }) : Frame(new object[0]);
        }

        private static void Write(HttpListenerContext context, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
