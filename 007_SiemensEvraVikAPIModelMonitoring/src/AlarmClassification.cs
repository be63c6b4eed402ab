/*
 * Represents one alarm class as a HAL resource with a name and instruction text. Rel is the alarm
 * class list relation, and Href is built from Token on each read.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    using WebApi.Hal;

    using Siemens.EvraVik.API.Model.Monitoring.Resources;

    public class AlarmClassification : Representation
    {
        public override string Rel
        {
            get
            {
                return LinkTemplates.AlarmClasses.GetAlarmClasses.Rel;
            }
        }

        public override string Href
        {
            get
            {
                return LinkTemplates.AlarmClasses.GetAlarmClass.CreateLink(new { id = Token }).Href;
            }
        }

        public string Instruction { get; set; }

        public string Name { get; set; }

        public string Token { get; set; }
    }
}
