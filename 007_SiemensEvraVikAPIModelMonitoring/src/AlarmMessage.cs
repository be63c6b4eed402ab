/*
 * Carries an alarm event: the Message fields plus the alarm class token, count, priority and
 * state.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class AlarmMessage : Message
    {
        public string AlarmClassificationToken { get; set; }

        public int Count { get; set; }

        public int Priority { get; set; }

        public AlarmState State { get; set; }
    }
}
