using System.Xml.Serialization;

namespace Siemens.EvraVik.API.Model.Identity
{
   #region using directives
   #endregion

   /// <summary>
   /// Class that represents the result of a count operation which provides the total count
   /// without taking the Filter Criteria into account as well as the count after applying the Filter Criteria
   /// </summary>
   public class CountResult
    {
       /// <summary>
       /// Initializes a new instance of the <see cref="CountResult"/> class
       /// </summary>
       /// <param name="totalCount">The total count</param>
       /// <param name="totalDisplayCount">The counts to be displayed</param>
       public CountResult(int totalCount, int totalDisplayCount)
       {
           // Both parameters are int, so swapping them still compiles. TotalCount is the count
           // with no filter, and TotalDisplayCount is the count after filtering. Neither value is
           // checked for order or sign.
           this.TotalCount = totalCount;
           this.TotalDisplayCount = totalDisplayCount;
       }

       /// <summary>
       /// Gets or sets the count after fetching. This count is used against the 
       /// display in the client screens (for example in infotile)
       /// </summary>
       public int TotalDisplayCount { get; set; }

       /// <summary>
       /// Gets or sets the total count in the system
       /// </summary>
       public int TotalCount { get; set; }
    }
}
