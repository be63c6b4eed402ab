using Siemens.EvraVik.API.Model.Identity.Resources;
using System.Collections.Generic;
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Identity
{
    public class AccessGroup : Representation
    {
        public string Name { get; set; }

        public string Token { get; set; }

        public IEnumerable<AccessLevel> AccessLevels { get; set; }

        /// <summary>
        /// Rel is read from the GetAccessGroups template. Each read of a template builds a new
        /// Link, so the setter changes only that copy and no other access group.
        /// </summary>
        public override string Rel
        {
            get
            {
                return LinkTemplates.AccessGroup.GetAccessGroups.Rel;

            }

            set
            {
                LinkTemplates.AccessGroup.GetAccessGroups.Rel = value;
            }
        }

        /// <summary>
        /// Href is rebuilt from Token on every read. The setter changes only a new copy of the
        /// GetAccessGroup template, neither this object nor any other access group.
        /// </summary>
        public override string Href
        {
            get
            {
                return LinkTemplates.AccessGroup.GetAccessGroup.CreateLink(new { id = Token }).Href;
            }

            set
            {
                LinkTemplates.AccessGroup.GetAccessGroup.Href = value;
            }
        }

        protected override void CreateHypermedia()
        {
            Links.Add(LinkTemplates.AccessGroup.EditAccessGroup.CreateLink(new { id = Token }));
            Links.Add(LinkTemplates.AccessGroup.DeleteAccessGroup.CreateLink(new { id = Token }));
        }
    }
}
