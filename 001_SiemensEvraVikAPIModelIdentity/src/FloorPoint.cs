/*
 * Declares a resource type extending Base with one integer Side.
 */
using System.Xml.Serialization;

namespace Siemens.EvraVik.API.Model.Identity
{

    using WebApi.Hal;
    public class FloorPoint : Base
    {
        public int Side
        {
            get; 
            set;
        }
    }
}
