using System;

namespace Dranetia.EvraVik.Server.SDKDriver
{
    /// <summary>
    /// Class to communicate events to the Dranetia SDK Api Server and Application Server.
    /// #192260
    /// </summary>
    public class DranetiaConnectionEvent : EventArgs
    {
  
        /// <summary>
        /// Holds the address the connection was reached at; empty unless the two-argument
        /// constructor sets it.
        /// </summary>
        public string ConnectionString = "";
        public bool Connected = true;
        public DranetiaConnectionEvent()
        {
            
        }
        /// <summary>
        /// Lets a caller report a connect or disconnect for a given address in one step.
        /// </summary>
        public DranetiaConnectionEvent(string connectionAddress, bool connected)
        {
            ConnectionString = connectionAddress;
            Connected = connected;
        }
    }
}
