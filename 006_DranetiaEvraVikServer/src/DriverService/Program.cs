/*
 * Starts the driver either as an interactive console process or as a Windows service, after making
 * the assembly's folder the working directory and creating the logger. Console mode runs a helper
 * until Enter is pressed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using Dranetia.EvraVik.Common.Utilities;
using UriBuilder = System.UriBuilder;

namespace Dranetia.EvraVik.Server.DriverService
{
    static class Program
    {
        private static log4net.ILog Log;

        static string AssemblyDirectory
        {
            get
            {
                // CodeBase is a URI, so the path is taken from it and unescaped (for example "%20"
                // becomes a space) before use as a file path.
                UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                return Path.GetDirectoryName(path);
            }
        }
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        private static void Main(string[] args)
        {
            // Done before creating the logger so relative paths resolve against the install
            // folder.
            Environment.CurrentDirectory = AssemblyDirectory;

            Log = Logger.Create();

            Log.Info($"\n-------- Starting EvraVik/Dranetia Integration Driver v{Assembly.GetExecutingAssembly().GetName().Version.ToString()}-----------");

            // Console mode is used under a debugger or when the first argument is exactly
            // "-console".
            if (Debugger.IsAttached || ((args.Length > 0) && (args[0] == "-console")))
            {

                var helper = new IxriVoServiceHelper(Log, false);
                helper.Start();
                Console.WriteLine("Press Enter to exit...");
                Console.ReadLine();
                helper.Stop();
            }
            else
            {
                // Blocks while the service control manager runs the service.
                ServiceBase.Run(new ServiceBase[] { new IxriVoService() });
            }
        }
    }
}
