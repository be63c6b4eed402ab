/*
 * Hub kinds; Unknown is 0, so an unset value reads as Unknown.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public enum HubType
    {
        Unknown,
        eAperio_AH30,
    }
}
