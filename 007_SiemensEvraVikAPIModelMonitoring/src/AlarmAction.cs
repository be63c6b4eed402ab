/*
 * Pairs an action name with the integer id of the alarm it applies to.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class AlarmAction
    {
        public string Action { get; set; }

        public int AlarmId { get; set; }
    }
}
