using System.Collections.Generic;
using WebApi.Hal;
using Siemens.EvraVik.API.Model.Identity.Resources;

namespace Siemens.EvraVik.API.Model.Identity
{
    public class AccessLevel : Representation
    {
        public string Name { get; set; }

        public string Token { get; set; }

        public string TimeScheduleToken { get; set; }

        public bool IsFavourite { get; set; }

        public IEnumerable<CardholderAccessRule> AccessRule { get; set; }

        /// <summary>
        /// Rel is read from the GetAccessLevels template. Each read of a template builds a new
        /// Link, so assigning it changes only that copy and no other access level.
        /// </summary>
        public override string Rel
        {
            get
            {
                return LinkTemplates.AccessLevel.GetAccessLevels.Rel;

            }

            set
            {
                LinkTemplates.AccessLevel.GetAccessLevels.Rel = value;
            }
        }

        /// <summary>
        /// Href is rebuilt from Token on every read. The setter writes only to a new copy of the
        /// GetAccessLevel template, neither to this instance nor to any other access level.
        /// </summary>
        public override string Href
        {
            get
            {
                return LinkTemplates.AccessLevel.GetAccessLevel.CreateLink(new { id = Token }).Href;
            }

            set
            {
                LinkTemplates.AccessLevel.GetAccessLevel.Href = value;
            }
        }

        protected override void CreateHypermedia()
        {
            Links.Add(LinkTemplates.AccessLevel.EditAccessLevel.CreateLink(new { id = Token }));
            Links.Add(LinkTemplates.AccessLevel.DeleteAccessLevel.CreateLink(new { id = Token }));
        }
    }
}
