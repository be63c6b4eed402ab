/*
 * Names an object's parent by integer Token, name, object type and subtype.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class AccessParent
    {
        public int Token { get; set; }
        public string Name { get; set; }
        public ObjectType ObjectType { get; set; }
        public ObjectSubType SubType { get; set; }
    }
}
