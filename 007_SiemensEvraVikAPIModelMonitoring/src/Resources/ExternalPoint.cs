/*
 * Wraps ExternalPoints items as a HAL list whose Href is the external point list template and
 * whose self link repeats it.
 */
using System.Collections.Generic;
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Monitoring.Resources
{
    public class ExternalPoint : SimpleListRepresentation<ExternalPoints>
    {
        #region Constructors      
        public ExternalPoint(IList<ExternalPoints> externalPoints)
            : base(externalPoints)
        {
        }
        #endregion
        
        #region Protected Methods
        protected override void CreateHypermedia()
        {
            // The template's Href is used as is, not passed through CreateLink, so no values are
            // filled in.
            Href = LinkTemplates.ExternalPoints.GetExternalPoints.Href;
            Links.Add(new Link() { Href = Href, Rel = "self" });
        }
        #endregion
    }
}
