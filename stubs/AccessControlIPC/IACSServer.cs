// Stand-in for Dranetia.AccessControlIPC's IACSServer: what the IPC client (the VX server) may ask
// of an access control system, as the driver's ACSServer implements it.
using System.Collections.Generic;
using Dranetia.AccessControlIPC.ACSTypes;

namespace Dranetia.AccessControlIPC.Interfaces
{
    public interface IACSServer
    {
        bool AckAlarm(string alarmId);

        List<ACSAccessPoint> GetAccessPointList();

        ACSAlarm GetAlarm(string Id);

        List<ACSAlarm> GetAlarmList();

        ACSIcon GetIcon(string Id);

        List<ACSIcon> GetIconList();

        ACSSystem GetSystem();

        ACSUser GetUser(string Id);

        List<ACSUser> GetUserList();

        byte[] GetUserImage(string imageId);

        bool SetAccessPointState(ACSAccessPoint condition);

        bool SetAlarmState(string alarmId, ACSAlarmState state);

        bool SetSystemStatus(ACSSystemStatus status);
    }
}
