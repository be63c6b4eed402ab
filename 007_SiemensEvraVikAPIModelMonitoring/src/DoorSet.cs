/*
 * Lists, as strings, the parts of one numbered door set: two access points, the door frame, the
 * latch and the passback.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class DoorSet
    {
        public string AccessPoint_1 { get; set; }

        public string AccessPoint_2 { get; set; }

        public string DoorFrame { get; set; }

        public int DoorNumber { get; set; }

        public string Latch { get; set; }

        public string Passback { get; set; }
    }
}
