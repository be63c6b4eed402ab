    /*
     * Represents a timer as a HAL resource with a period, a mode, an audit setting and its owning
     * access device. Rel and Href come from the timer templates, and Href is filled from Token on
     * each read.
     */
    namespace Siemens.EvraVik.API.Model.Monitoring
    {
        using WebApi.Hal;
        using Siemens.EvraVik.API.Model.Monitoring.Resources;

        public class Timer : Representation
        {
            public string Name { get; set; }

            public override string Rel
            {
                get
                {
                    return LinkTemplates.Timers.GetTimers.Rel;
                }
            }

            public string Token { get; set; }

            public override string Href
            {
                get
                {
                    return LinkTemplates.Timers.GetTimer.CreateLink(new { id = Token }).Href;
                }
            }

            public int Period { get; set; }

            public TimerMode TimerMode { get; set; }

            public string AccessDeviceToken { get; set; }

            public string AccessDeviceDescription { get; set; }

            public bool AuditTrailReporting { get; set; }

            protected override void CreateHypermedia()
            {
                // Only this timer's own status is linked; there is no all-status or parent link.
                Links.Add(LinkTemplates.Status.GetStatus.CreateLink(new { id = Token, type = ObjectType.Timer }));
            }
        }
    }
