/*
 * Represents an interface with a name, model and door set type as a HAL resource whose Href is
 * built from Token on each read. CreateHypermedia links the input, output and access points under
 * it, its status, the status of all interfaces, its parent and its door set.
 */
using Siemens.EvraVik.API.Model.Monitoring.Resources;
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class Interface : Representation
    {
        #region Properties
        public string Token { get; set; }

        public override string Rel
        {
            get { return LinkTemplates.Interface.GetInterfaces.Rel; }
        }

        public override string Href
        {
            get
            {
                return LinkTemplates.Interface.GetInterface.CreateLink(new { id = Token }).Href;
            }
        }
        public string Name { get; set; }

        public InterfaceType Model { get; set; }

        public DeviceDoorSetType DoorSetType { get; set; }

        #endregion Properties

        #region Methods

        #endregion Methods

        #region Protected Methods
        protected override void CreateHypermedia()
        {
            // The three child lists and the door set use this interface's Token as parentId, while
            // the status and parent links use it as id.
            Links.Add(LinkTemplates.InputPoint.AssociatedInputPoints.CreateLink(new { parentId = Token }));
            Links.Add(LinkTemplates.OutputPoint.AssociatedOutputPoints.CreateLink(new { parentId = Token }));
            Links.Add(LinkTemplates.AccessPoint.AssociatedAccessPoints.CreateLink(new { parentId = Token }));
            // The status and parent links carry ObjectType.Interface so the target can tell which
            // kind of object Token names.
            Links.Add(LinkTemplates.Status.GetStatus.CreateLink(new { id = Token, type = ObjectType.Interface }));
            Links.Add(LinkTemplates.Status.GetAllStatus.CreateLink(new { type = ObjectType.Interface }));
            Links.Add(LinkTemplates.Parent.GetParent.CreateLink(new { id = Token, type = ObjectType.Interface }));
            Links.Add(LinkTemplates.Doorset.GetDoorSet.CreateLink(new { parentId = Token }));
        }
        #endregion
    }
}
