/*
 * Represents an input point with a name and operation mode as a HAL resource. Rel is the input
 * point list relation, and Href is the single-point template filled with Token on each read.
 * CreateHypermedia adds status, all-status and parent links keyed by ObjectType.Point.
 */
using Siemens.EvraVik.API.Model.Monitoring.Resources;
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class InputPoint : Representation
    {
        #region Properties
        public string Token { get; set; }

        public override string Rel
        {
            get { return LinkTemplates.InputPoint.GetInputPoints.Rel; }
        }

        public override string Href
        {
            get
            {
                return LinkTemplates.InputPoint.GetInputPoint.CreateLink(new { id = Token }).Href;
            }
        }
        public string Name { get; set; }


        /// <summary>
        /// OperationMode uses InputPointOperationMode, a type separate from the modes used by
        /// access and output points.
        /// </summary>
        public InputPointOperationMode OperationMode { get; set; }

        #endregion Properties

        #region Methods

        #endregion Methods

        #region Protected Methods
        protected override void CreateHypermedia()
        {
            Links.Add(LinkTemplates.Status.GetStatus.CreateLink(new { id = Token, type = ObjectType.Point }));
            Links.Add(LinkTemplates.Status.GetAllStatus.CreateLink(new { type = ObjectType.Point }));
            Links.Add(LinkTemplates.Parent.GetParent.CreateLink(new { id = Token, type = ObjectType.Point }));
        }
        #endregion
    }
}
