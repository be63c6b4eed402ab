/*
 * Kinds of area; IntrusionArea is fixed at 0 and the rest follow as 1 to 3.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public enum AreaType
    {
        IntrusionArea = 0,
        SPCIntrusionArea,
        SintonyIntrusionArea,
        Others
    }
}
