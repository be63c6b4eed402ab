/*
 * Base for the message types here. It holds a description, location, log and occurrence times,
 * type and subtype, a token and the operator involved.
 */
using System;

namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class Message
    {
        public string Description { get; set; }

        public string Location { get; set; }

        public DateTime LogTime { get; set; }

        public DateTime OccurenceTime { get; set; }

        public MessageSubType SubType { get; set; }

        public string Token { get; set; }

        public MessageType Type { get; set; }

        public Operator OperatorDetail { get; set; }
    }
}
