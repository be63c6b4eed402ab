/*
 * Wraps a page of HAL resources of one type with record counts; the relation, href and links come
 * from LinkTemplates keyed by the element type, so every list of that type shares them.
 */
using Siemens.EvraVik.API.Model.Identity.Resources;
using System.Collections.Generic;
using System.ComponentModel;
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Identity
{
    public class RepresentationBase<TRepresentation> : SimpleListRepresentation<TRepresentation>
        where TRepresentation : Representation
    {
        public IEnumerable<TRepresentation> Records { get; set; }

        [DefaultValue(null)]
        public int TotalRecords { get; set; }

        [DefaultValue(null)]
        public int TotalDisplayRecords { get; set; }

        /// <summary>
        /// count is stored in both totals as given, not counted from type: 10 records passed with
        /// count 250 report 250 in each.
        /// </summary>
        public RepresentationBase(IEnumerable<TRepresentation> type, int count)
        {
            this.Records = type;
            this.TotalDisplayRecords = count;
            this.TotalRecords = count;
        }


        #region HAL Setup
        public override string Rel
        {
            get { return LinkTemplates.GetRelation(typeof(TRepresentation)); }
        }

        public override string Href
        {
            get { return LinkTemplates.GetHref(typeof(TRepresentation)); }
        }

        protected override void CreateHypermedia()
        {
            LinkTemplates.CreatLinks(Links, typeof(TRepresentation));
        }

        #endregion
    }
}
