/*
 * Declares a resource type that adds no members to Base.
 */
using System.Xml.Serialization;

namespace Siemens.EvraVik.API.Model.Identity
{

    using WebApi.Hal;

    public class ExternalAreaPoint : Base
    {
    }
}
