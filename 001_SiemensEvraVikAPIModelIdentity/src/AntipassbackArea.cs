/*
 * Antipassback area entry with no fields beyond the Name and Token of Base.
 */
namespace Siemens.EvraVik.API.Model.Identity
{
    public class AntipassbackArea : Base
    {
    }
}
