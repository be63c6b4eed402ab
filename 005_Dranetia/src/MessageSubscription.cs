/*
 * Maps the url, messageHub and publish JSON keys to string properties through Newtonsoft.Json
 * attributes.
 */
using Newtonsoft.Json;

public class MessageSubscription
{
    [JsonProperty("url")]
    public string Url { get; set; }

    [JsonProperty("messageHub")]
    public string MessageHub { get; set; }

    [JsonProperty("publish")]
    public string Publish { get; set; }
}
