/*
 * Privilege levels by declaration order: Create 0, Modify 1, View 2.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public enum PrivilegeLevel
    {
        Create,
        Modify,
        View
    }
}
