/*
 * Runs one connection per configured system and relays their notifications to subscribers.
 * GetInstance hands out a single shared manager. InitPanels builds and connects an APIFacade for
 * each system in the settings, stores each by its connection string, and then starts a background
 * thread. Every five seconds that thread calls Connect on any connection that reports itself
 * disconnected. Events from the connections pass through private handlers that either route them
 * by data type or forward them unchanged. Dispose stops the loop, disconnects and clears all
 * connections, and resets the shared instance.
 */
using System;
using System.Collections.Generic;
using Dranetia.EvraVik.Common.Utilities;
using System.Threading;
using System.Net.NetworkInformation;
using static Dranetia.EvraVik.Common.Utilities.ServerSettings;

namespace Dranetia.EvraVik.Server.SDKDriver
{
    public class EvraVikManager : IDisposable
    {
        /// <summary>
        /// Reference to the logger
        /// </summary>
        private readonly LogHelper _logger;
        public event EventHandler<APIFacade.APIEvent> EventNotifier;
        public event EventHandler<APIFacade.APIEvent> EventStatusNotifier;
        public event EventHandler<AlarmClass> DeleteSituationNotifier;
        public event EventHandler<Dictionary<string, string>> SituationNotifier;
        public Dictionary<string, APIFacade> Connections = new Dictionary<string, APIFacade>();

        private readonly ServerSettings serverSettings;
        private bool StayConnected = true;
        private Thread KeepAliveThread;
        private static EvraVikManager Instance;
        private EvraVikManager(LogHelper logger, ServerSettings serverSettings)
        {
            _logger = logger;
            Instance = this;
            this.serverSettings = serverSettings;
        }

        /// <summary>
        /// Settings and logger from later calls are ignored while an instance exists, that is until
        /// it is disposed. The null check is not locked, so two first calls at once can each build
        /// a manager.
        /// </summary>
        public static EvraVikManager GetInstance(LogHelper logger, ServerSettings serverSettings)
        {
            if (Instance == null)
            {
                // The constructor stores itself in Instance, so the new object needs no assignment
                // here.
                new EvraVikManager(logger, serverSettings);
            }
            return Instance;
        }

        private void Connection_EventNotifier(object sender, APIFacade.APIEvent e)
        {
            // With no EventNotifier subscriber nothing is logged or raised, status events
            // included.
            if (EventNotifier != null)
            {
                _logger.LogDiagnostic("Event: {0}", e.ToString());
                // Because the DranetiaDataType aliases share values, Logical_Alarm and
                // Access_Alarm also go to EventNotifier, while Access_Alarm_Info goes to
                // EventStatusNotifier.
                if(e.DataType == DranetiaDataType.Event || e.DataType == DranetiaDataType.Alarm)
                {
                    EventNotifier.Invoke(sender, e);
                }
                else if(e.DataType == DranetiaDataType.Status)
                {
                    EventStatusNotifier?.Invoke(sender, e);
                }
            }
        }

        private void EvraVikManager_SituationNotifier(object sender, Dictionary<string, string> e)
        {
           SituationNotifier?.Invoke(sender, e);
        }

        private void EvraVikManager_DeleteSituationNotifier(object sender, AlarmClass alarmClass)
        {
            if (DeleteSituationNotifier != null)
            {
                DeleteSituationNotifier?.Invoke(sender, alarmClass);
            }
        }

        public void KeepAlive()
        {
            while (StayConnected)
            {
                // The sleep runs before each check, so a dropped connection is retried up to five
                // seconds after it drops.
                Thread.Sleep(5000);
                foreach(APIFacade connection in Connections.Values)
                {
                    if(!connection.IsConnected())
                    {
                        _logger.LogDiagnostic("EvraVikManager.KeepAlive -> Restarting connection");
                        connection.Connect();
                    }
                }
            }
        }

        public bool InitPanels()
        {
            _logger.LogDiagnostic("EvraVikManager.InitPanels");
            //Connect to Available Known Networks
            foreach (EvraVikSystemSettings panelSettings in serverSettings.EvraVikSystems)
            {
                // Each configured system gets its own facade, built with that system's time zone
                // id.
                APIFacade MACDControl = new APIFacade(_logger, panelSettings.TimeZoneID);
                MACDControl.EventNotifier += Connection_EventNotifier;
                MACDControl.SituationNotifier += EvraVikManager_SituationNotifier;
                MACDControl.DeleteSituationNotifier += EvraVikManager_DeleteSituationNotifier;
                // The stored password is Base64 AES text and is decrypted only for this call.
                MACDControl.Connect(panelSettings.IPHost, panelSettings.HRPort, panelSettings.MGPort, panelSettings.Username, AESEncryption.DecryptBase64(panelSettings.Password));
                // Dictionary.Add throws on a duplicate key, so two systems with the same
                // connection string end the loop after the second one has already connected.
                Connections.Add(MACDControl.getConnectionString(), MACDControl);  
            }
            //Create a Listener Thread
            KeepAliveThread = new Thread(KeepAlive);
            // The thread starts only after the loop, so it iterates the full set of connections.
            KeepAliveThread.Start();
            return true;
        }

        public void Dispose()
        {
            // The flag is cleared first, so the loop would stop at its next check even if the
            // thread kept running.
            StayConnected = false;
            if (KeepAliveThread != null)
            {
                KeepAliveThread.Abort();
            }
            _logger.LogDiagnostic("DranetiaManager.Dispose");
            foreach (KeyValuePair<string, APIFacade> connection in Connections)
            {
                // Each facade is disconnected before the dictionary drops its reference to it.
                connection.Value.Disconnect();
            }
            Connections.Clear();
            // A start after this one, such as the service's retry, builds a new manager.
            Instance = null;
        }

    }
}
