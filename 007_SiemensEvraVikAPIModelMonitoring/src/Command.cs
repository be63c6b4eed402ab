/*
 * Describes a command: its type, the target object's token and type, and a text parameter.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class Command
    {
        public AccessCommand CommandType { get; set; }

        public string ObjectToken { get; set; }

        public ObjectType ObjectType { get; set; }

        public string Parameter { get; set; }
    }
}
