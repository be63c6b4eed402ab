using Newtonsoft.Json;
using System.Collections.Generic;

/// <summary>
/// Representation model class for all basic model with result of data table
/// </summary>
/// <typeparam name="T">Contains data records of Representation Model class</typeparam>
public class RepresentationGeneric<T> 
{
    public RepresentationGeneric()
    {
        // Starting with an empty list means a result with no rows gives zero records rather than
        // null. The setter can still assign null, and any sequence type is accepted.
        Records = new List<T>();
    }

    /// <summary>
    /// The Total number of records to be returned in the elementTable
    /// </summary>
    public int TotalRecords { get; set; }

    /// <summary>
    /// The total number of records to be displayed after filtering
    /// </summary>
    public int TotalDisplayRecords { get; set; }

    /// <summary>
    /// The records to be displayed in the table
    /// </summary>
    public IEnumerable<T> Records { get; set; }
}
