/*
 * Sets up log4net in code and supplies a fallback log sink. Create(logPath) attaches a trace
 * appender and a size-rolling file appender to the root logger, enables all levels and returns a
 * logger named after the app domain. The parameterless Create configures a console appender
 * instead. LogHelper passes each level down to the next lower one, so a subclass that overrides
 * only LogDiagnostic receives every message.
 */
using System.Diagnostics;
using System;
using System.Security.Principal;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using log4net.Repository;
using log4net.Repository.Hierarchy;

namespace Dranetia.EvraVik.Common.Utilities
{
    public class Logger
    {
        public string DefaultPattern { get { return LOG_PATTERN; } }
        /// <summary>
        /// Date, thread, level padded to five characters, message and newline.
        /// </summary>
        private const string LOG_PATTERN = "%d [%t] %-5p %m%n";

        private readonly PatternLayout _layout;

        public Logger()
        {
            _layout = new PatternLayout { ConversionPattern = DefaultPattern };
            _layout.ActivateOptions();
        }

        public PatternLayout DefaultLayout { get { return _layout; } }

        public void AddAppender(IAppender appender)
        {
            ((Hierarchy)LogManager.GetRepository()).Root.AddAppender(appender);
        }

        /// <summary>
        /// Each call adds two more appenders to the root, so calling it twice writes every line
        /// twice. A call with no arguments binds to the parameterless overload, not to this one.
        /// </summary>
        public static ILog Create(string logPath = null)
        {
            var defaultPath = string.Format("{0}\\Dranetia\\DranetiaEvraVikDriver\\{1}.log", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppDomain.CurrentDomain.FriendlyName);
            if(logPath != null) defaultPath = logPath;

            var hierarchy = (Hierarchy)LogManager.GetRepository();

            var traceAppender = new TraceAppender();
            var defaultLayout = new PatternLayout { ConversionPattern = LOG_PATTERN };
            defaultLayout.ActivateOptions();
            traceAppender.Layout = defaultLayout;
            traceAppender.ActivateOptions();
            hierarchy.Root.AddAppender(traceAppender);

            // The file rolls at 1000KB and keeps ten backups. With StaticLogFileName the live file
            // keeps its name and older files get numeric suffixes. MinimalLock holds the file only
            // during each write.
            var fileAppender = new RollingFileAppender
            {
                Layout = defaultLayout,
                AppendToFile = true,
                RollingStyle = RollingFileAppender.RollingMode.Size,
                MaxSizeRollBackups = 10,
                MaximumFileSize = "1000KB",
                StaticLogFileName = true,
                LockingModel = new FileAppender.MinimalLock(),
                File = defaultPath
            };
            fileAppender.ActivateOptions();
            hierarchy.Root.AddAppender(fileAppender);

            hierarchy.Root.Level = log4net.Core.Level.All;
            hierarchy.Configured = true;

            return LogManager.GetLogger(AppDomain.CurrentDomain.FriendlyName);
        }

        public static ILog Create()
        {
            ILog log = LogManager.GetLogger(AppDomain.CurrentDomain.FriendlyName);

            var consoleAppender = new ConsoleAppender();
            consoleAppender.Layout = new PatternLayout("%message%newline");
            BasicConfigurator.Configure(consoleAppender);

            log.Debug("");
            log.DebugFormat("---------------- Starting {0} (log settings from .config file) ----------------", AppDomain.CurrentDomain.FriendlyName);
            log.Debug("");

            return log;
        }
    }

    public class LogHelper
    {
        public virtual void LogDiagnostic(string format, params object[] args) { }
        public virtual void LogInfo(string format, params object[] args) { LogDiagnostic(format, args); }
        public virtual void LogWarning(string format, params object[] args) { LogInfo(format, args); }
        /// <summary>
        /// With no overrides the chain ends in the empty LogDiagnostic, so LogError on a plain
        /// LogHelper does nothing.
        /// </summary>
        public virtual void LogError(string format, params object[] args) { LogWarning(format, args); }
    }
}
