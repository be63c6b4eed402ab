    /*
     * Represents a flag, identified by an integer Token, as a HAL resource with a default value,
     * an audit setting and its owning access device. Rel and Href are derived from the flag
     * templates and ignore any assigned value. CreateHypermedia adds links to this flag's status
     * and to the status of all flags.
     */
    namespace Siemens.EvraVik.API.Model.Monitoring
    {
        using WebApi.Hal;

        using Siemens.EvraVik.API.Model.Monitoring.Resources;

        public class Flag : Representation
        {
            public int Token { get; set; }

            public string Name { get; set; }

            public string AccessDeviceDescription { get; set; }

            public string AccessDeviceToken { get; set; }

            public bool DefaultValue { get; set; }

            public bool AuditTrailReporting { get; set; }

            public override string Rel
            {
                get { return LinkTemplates.Flags.GetFlags.Rel; }
                
                //keeping setter so that the json property "Rel" is obtained in the case of Hypermedia representation
                set
                {
                    // do nothing
                }
            }

            public override string Href
            {
                get
                {
                    // Token is an int here, so the id placed in the link is a number.
                    return LinkTemplates.Flags.GetFlag.CreateLink(new { id = Token }).Href;
                }
                // As with Rel, a written Href is thrown away, and the getter always rebuilds it
                // from Token.
                set
                {
                    // do nothing
                }
            }

            protected override void CreateHypermedia()
            {
                //Setting the details of status and all status
                Links.Add(LinkTemplates.Status.GetStatus.CreateLink(new { id = Token, type = ObjectType.Flag }));
                Links.Add(LinkTemplates.Status.GetAllStatus.CreateLink(new { type = ObjectType.Flag }));
            }
        }
    }
