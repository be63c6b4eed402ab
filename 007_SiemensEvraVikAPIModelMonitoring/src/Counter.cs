    /*
     * Represents a counter as a HAL resource with default, preset and maximum values, a mode and
     * the access device it belongs to. Rel and Href come from the counter templates, and Href is
     * filled from Token on each read.
     */
    namespace Siemens.EvraVik.API.Model.Monitoring
    {
        using WebApi.Hal;
        using Siemens.EvraVik.API.Model.Monitoring.Resources;

        public class Counter : Representation
        {
            public string Name { get; set; }

            public override string Rel
            {
                get
                {
                    return LinkTemplates.Counters.GetCounters.Rel;
                }
            }

            public string Token { get; set; }

            public override string Href
            {
                get
                {
                    return LinkTemplates.Counters.GetCounter.CreateLink(new { id = Token }).Href;
                }
            }

            public int DefaultValue { get; set; }

            public int PresetValue { get; set; }

            public int MaximumValue { get; set; }

            public CounterMode Mode { get; set; }

            public string AccessDeviceToken { get; set; }

			public string AccessDeviceDescription { get; set; }

            public bool AuditTrailReporting { get; set; }

            /// <summary>
            /// Adds no links, so a counter is sent with no status or parent link.
            /// </summary>
            protected override void CreateHypermedia()
            {
            }
        }
    }
