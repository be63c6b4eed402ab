/*
 * Wraps a list of alarm classifications as a HAL list; CreateHypermedia points its Href and self
 * link at the Alarm collection address from LinkTemplates.
 */
namespace Siemens.EvraVik.API.Model.Monitoring.Resources
{
    using System.Collections.Generic;
    using WebApi.Hal;

    public class AlarmClasses : SimpleListRepresentation<AlarmClassification>
    {
        public AlarmClasses(IList<AlarmClassification> alarmclasses) : base(alarmclasses)
        {
        }
        protected override void CreateHypermedia()
        {
            this.Href = LinkTemplates.AlarmClasses.GetAlarmClasses.Href;
            this.Links.Add(new Link { Href = this.Href, Rel = "self" });
        }
    }
}
