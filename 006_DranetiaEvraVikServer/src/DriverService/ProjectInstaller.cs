/*
 * Registers the driver with Windows when run by the installation tools, which find it through
 * RunInstaller(true). The service runs as LocalSystem, starts automatically and is set to delayed
 * auto-start.
 */
using System.ComponentModel;
using System.ServiceProcess;

namespace Dranetia.EvraVik.Server.DriverService
{
    [RunInstaller(true)]
    public class ProjectInstaller : System.Configuration.Install.Installer
    {
        private IContainer components;
        private ServiceProcessInstaller IxriVoServiceProcessInstaller;
        private ServiceInstaller IxriVoServiceInstaller;
        public ProjectInstaller() 
        {
            InitializeComponent();

            // These repeat settings from InitializeComponent, and delayed auto-start is set only
            // here. The name must equal the ServiceName assigned in the IxriVoService
            // constructor.
            IxriVoServiceInstaller.ServiceName = "Dranetia.EvraVik.Server.DriverService";
            IxriVoServiceInstaller.StartType = ServiceStartMode.Automatic;
            IxriVoServiceInstaller.DelayedAutoStart = true;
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
            this.IxriVoServiceProcessInstaller = new ServiceProcessInstaller();
            this.IxriVoServiceInstaller = new ServiceInstaller();
            
            IxriVoServiceProcessInstaller.Account = ServiceAccount.LocalSystem;
            IxriVoServiceProcessInstaller.Password = null;
            IxriVoServiceProcessInstaller.Username = null;

            IxriVoServiceInstaller.Description = "VideoXpert EvraVik Integration Driver Service";
            IxriVoServiceInstaller.DisplayName = "VideoXpert EvraVik Integration Driver";
            IxriVoServiceInstaller.ServiceName = "Dranetia.EvraVik.Server.DriverService";            
            IxriVoServiceInstaller.StartType = ServiceStartMode.Automatic;
           
            
            // Add Installers to the installers collection. 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
                this.IxriVoServiceProcessInstaller,
                this.IxriVoServiceInstaller});
        }
        #endregion
    }
}
