/*
 * LogTargetUnityClient is a log target that appends every message to a daily file under
 * Application.persistentDataPath. Warnings and errors also go to the Unity console, while notices
 * do not. UnityLogger registers one such target with Logger.Instance when its static field is
 * first initialized, and then hands out that same Logger.
 */
using UnityEngine;
using System;
using TELRELIN.Debug.Loggers;

namespace TELRELIN.Debug.Loggers
{
    public class LogTargetUnityClient : ILogTarget
    {
        /// <summary>
        /// Evaluated once per instance when it is constructed, and ends in a slash so file names
        /// can be appended directly.
        /// </summary>
        private readonly string LogsDirectoryPath = Application.persistentDataPath + "/logs/";

        public LogTargetUnityClient()
        {

        }

        #region ILogTarget Member

        public void Notice(string message)
        {
            AddToConsole(message, "Notice");
            Write(message, "Notice");
        }

        public void Warning(string message)
        {
            UnityEngine.Debug.LogWarning(message);
            AddToConsole(message, "Warning");
            Write(message, "Warning");
        }

        public void Error(string message)
        {
            UnityEngine.Debug.LogError(message);
            AddToConsole(message, "Error");
            Write(message, "Error");
        }

        #endregion

        private void AddToConsole(string message, string type)
        {
            
        }

        /// <summary>
        /// Creates the logs folder if it is missing. Each call reopens, in append mode, a file
        /// named by today's local date in yyyyMMdd form and writes one line such as "[Error]
        /// message".
        /// </summary>
        private void Write(string message, string type)
        {
            if (!System.IO.Directory.Exists(LogsDirectoryPath))
            {
                System.IO.Directory.CreateDirectory(LogsDirectoryPath);
            }

            using (System.IO.StreamWriter writer = new System.IO.StreamWriter(LogsDirectoryPath + System.DateTime.Now.ToString("yyyyMMdd") + ".log", true))
            {
                writer.WriteLine("[" + type + "] " + message);
            }
        }
    }

    public class UnityLogger
    {
        /// <summary>
        /// The static initializer runs InitializeLogger once, before Instance is first read, so the
        /// target is registered a single time.
        /// </summary>
        private static readonly Logger logger = InitializeLogger();

        private static Logger InitializeLogger()
        {
            Logger.Instance.Initialize(new LogTargetUnityClient());
            return Logger.Instance;
        }

        public static Logger Instance
        {
            get { return logger; }
        }
    }
}
