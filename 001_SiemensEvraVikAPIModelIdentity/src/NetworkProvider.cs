/*
 * Network provider entry holding only the Name and Token inherited from Base.
 */
using Siemens.EvraVik.API.Model.Identity.Resources;
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Identity
{
    public class NetworkProvider : Base
    {
    }
}
