/*
 * Runs the driver as a Windows service. OnStart hands start-up to a background thread so the
 * service control manager is not kept waiting, and that thread keeps calling the helper's Start
 * until it succeeds. OnStop ends that thread first and only then stops the helper, so a late start
 * cannot race the shutdown. The static Logger is created when the class is first used and is
 * shared with the helper.
 */
using log4net;
using Dranetia.EvraVik.Common.Utilities;
using System;
using System.ComponentModel;
using System.ServiceProcess;
using System.Threading;

namespace Dranetia.EvraVik.Server.DriverService
{
    public class IxriVoService : ServiceBase
    {         
        readonly IxriVoServiceHelper _serviceProcess;
        public Thread _startThread;
        private IContainer components;
       
        /// <summary>
        /// The log path is built from the Program Files (x86) folder followed by
        /// DranetiaEvraVik\Service\Logs\EvraVikDriver.log.
        /// </summary>
        public static readonly ILog Logger = Dranetia.EvraVik.Common.Utilities.Logger.Create(string.Format("{0}\\DranetiaEvraVik\\Service\\Logs\\EvraVikDriver.log", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)));

        public IxriVoService()
        {
            InitializeComponent();
            // This overrides the "IxriVoService" name set by InitializeComponent, and it must
            // match the name the installer registers.
            ServiceName = "Dranetia.EvraVik.Server.DriverService";
            _serviceProcess = new IxriVoServiceHelper(Logger, false);
        }
        
        protected override void OnStart(string[] args)
        {
            Logger.Debug("Starting IxriVoService Service");
            // Start-up runs on this thread so that OnStart returns at once, however long the
            // retries take.
            _startThread = new Thread(StartProcess) { Name = "Dranetia Driver Start Thread" };
            _startThread.Start();
        }
        
        private void StartProcess()
        {
            try
            {
                // The loop retries every 5000 ms until Start returns true. Any other exception
                // ends the thread after it is logged, and no further attempt is made.
                while (!_serviceProcess.Start())
                {
                    Thread.Sleep(5000);
                }                
            }
            catch(ThreadAbortException)
            {
                // OnStop's Abort lands here. The runtime raises the abort again at the end of this
                // block, so the thread still ends.
                Logger.Debug("Stopping Init Process");
            }
            catch (Exception e)
            {               
                Logger.ErrorFormat("Start Process Exception: {0}", e.ToString());
            }
        }

        protected override void OnStop()
        {
            Logger.Debug("Stopping IxriVoService Service");
            // Ends a start still retrying and waits for it, so that it neither starts everything
            // again nor tears a failed attempt down while Stop below runs.
            _startThread?.Abort();
            _startThread?.Join();
            _serviceProcess.Stop();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ServiceName = "IxriVoService";
        }
        #endregion
    }
}
