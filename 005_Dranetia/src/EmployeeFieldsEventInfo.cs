/*
 * Holds an id, a numeric type, field names, and lists of old and new values for changed employee
 * fields, read and written with Newtonsoft.Json.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class EmployeeFieldsEventInfo
{
    public long Id { get; set; }

    /// <summary>
    /// Required.Default lets these members be missing or null in the JSON without failing
    /// deserialization.
    /// </summary>
    [JsonProperty(Required = Required.Default)]
    public dynamic fieldNames { get; set; }

    [JsonProperty(Required = Required.Default)]
    public List<dynamic> oldValues { get; set; }

    [JsonProperty(Required = Required.Default)]
    public List<dynamic> newValues { get; set; }

    public long type { get; set; }
}
