using System.Xml.Serialization;

namespace Siemens.EvraVik.API.Model.Identity
{
    using Siemens.EvraVik.API.Core.Model;

    using WebApi.Hal;
    /// <summary>
    /// An empty subclass of Base whose only difference is its type name.
    /// </summary>
    public class TimeSchedule : Base
    {
    }
}
