using System;
using System.Collections.Generic;
using System.Threading;
using log4net;

namespace Dranetia.EvraVik.Common.Utilities
{
    /// <summary>
    /// An asynchronous log helper
    /// </summary>
    public class LogHelperLog4Net : LogHelper
    {
        #region Log Queue
        /// <summary>
        /// A list used as a FIFO queue. Every access goes through lock(_logQueue).
        /// </summary>
        private readonly List<LogItem> _logQueue = new List<LogItem>();

        private class LogItem
        {
            public enum LogType
            {
                Diag,
                Info,
                Warn,
                Error
            }

            public LogType LogTypeValue { get; set; }
            public string Message { get; set; }

            /// <summary>
            /// Formatting happens on the caller's thread, so bad format arguments throw to the
            /// caller, not to the logger thread.
            /// </summary>
            public LogItem(LogType logType, string format, params object[] args)
            {
                LogTypeValue = logType;
                Message = args == null ? format : String.Format(format, args);
            }
        }
        #endregion

        private readonly ILog _logger;

        public Thread _loggerThread = null;
        private readonly bool _logToConsole = false;

        /// <summary>
        /// Each instance starts its own foreground thread that loops forever, so the process cannot
        /// exit until StopLogging is called.
        /// </summary>
        public LogHelperLog4Net(ILog logger, bool logToConsole = false)
        {
            _logger = logger;
            _logToConsole = logToConsole;
            StartLogging();
        }

        /// <summary>
        /// Starts the writing thread unless it runs already, so logging can resume after
        /// StopLogging.
        /// </summary>
        public void StartLogging()
        {
            // Start the background logger - we don't want to worry about sync/lock
            if (_loggerThread == null)
            {
                _loggerThread = new Thread(LoggerProcess);
                _loggerThread.Start();
            }
        }

        public override void LogDiagnostic(string format, params object[] args)
        {
            // Add this to the pending queue
            lock (_logQueue)
            {
                _logQueue.Add(new LogItem(LogItem.LogType.Diag, format, args));
            }
        }

        public override void LogInfo(string format, params object[] args)
        {
            // Add this to the pending queue
            lock (_logQueue)
            {
                _logQueue.Add(new LogItem(LogItem.LogType.Info, format, args));
            }
        }

        public override void LogWarning(string format, params object[] args)
        {
            // Add this to the pending queue
            lock (_logQueue)
            {
                _logQueue.Add(new LogItem(LogItem.LogType.Warn, format, args));
            }
        }

        public override void LogError(string format, params object[] args)
        {
            // Add this to the pending queue
            lock (_logQueue)
            {
                _logQueue.Add(new LogItem(LogItem.LogType.Error, format, args));
            }
        }

        /// <summary>
        /// Log to the log4net singleton in background thread to prevent timing issues
        /// </summary>
        private void LoggerProcess()
        {
            // Takes one item per pass under the lock, then writes outside it, so callers are never
            // blocked by slow log4net appenders.
            while (true)
            {
                try
                {
                    LogItem item = null;
                    lock (_logQueue)
                    {
                        // Get a log item
                        if (_logQueue.Count > 0)
                        {
                            item = _logQueue[0];
                            // RemoveAt(0) shifts the whole list, so each removal costs time in
                            // proportion to the queue length.
                            _logQueue.RemoveAt(0);
                        }
                    }

                    // Yield execution if no logs
                    if (item == null)
                    {
                        // Polls every 200 ms while the queue is empty, so a message can wait up to
                        // 200 ms before it is written.
                        Thread.Sleep(200);
                    }
                    else
                    {
                        if (_logToConsole)
                        {
                            Console.WriteLine(string.Format("{0}: {1}", item.LogTypeValue.ToString(), item.Message));
                        }

                        // Write a log
                        switch (item.LogTypeValue)
                        {
                            case LogItem.LogType.Diag:
                                _logger.Debug(item.Message);
                                break;
                            case LogItem.LogType.Info:
                                _logger.Info(item.Message);
                                break;
                            case LogItem.LogType.Warn:
                                _logger.Warn(item.Message);
                                break;
                            case LogItem.LogType.Error:
                                _logger.Error(item.Message);
                                break;
                            default:
                                break;
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    // The abort from StopLogging ends the loop. Any other exception is swallowed,
                    // so a single failing write does not stop the thread.
                    break;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Gives the thread up to five seconds to write what is queued, then aborts it.
        /// </summary>
        public void StopLogging()
        {

            if (_loggerThread != null)
            {
                SpinWait.SpinUntil(() => { lock (_logQueue) { return _logQueue.Count == 0; } }, 5000);
                if(_loggerThread.IsAlive)
                    _loggerThread.Abort();
                _loggerThread = null;
            }
        }
    }
}
