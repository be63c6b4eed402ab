/*
 * Unit entry carrying only the Name and Token inherited from Base.
 */
namespace Siemens.EvraVik.API.Model.Identity
{
    public class Unit : Base
    {
    }
}
