/*
 * Message naming, by token and type, the object whose configuration changed.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class ConfigurationChangeMessage : Message
    {
        public string ObjectToken { get; set; }

        public ObjectType ObjectType { get; set; }
    }
}
