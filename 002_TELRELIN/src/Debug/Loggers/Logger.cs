/*
 * Provides one shared logger that stamps messages with the local time and passes them by priority
 * to an ILogTarget. Initialize must run first: it resets the per-priority flags and sets the
 * target. Until then every log call throws KeyNotFoundException, because the flag dictionary is
 * empty. A priority whose flag is set is dropped; other messages are formatted by positional
 * replacement and forwarded.
 */
using System;
using System.Collections.Generic;

namespace TELRELIN.Debug.Loggers
{
    public sealed class Logger
    {
        private Logger() { }
        private static readonly Logger instance = new Logger();
        public static Logger Instance { get { return instance; } }

        private ILogTarget LogTarget;

        //-------------------------------------------------
        public enum Priority
        {
            Notice = 0,
            Warning = 1,
            Error = 2
        };
        /// <summary>
        /// A value of true means messages of that priority are suppressed.
        /// </summary>
        private Dictionary<Priority, bool> priorities = new Dictionary<Priority, bool>();

        //-------------------------------------------------
        public void Initialize(ILogTarget logTarget)
        {
            priorities.Clear();
            priorities.Add(Priority.Notice, false);
            priorities.Add(Priority.Warning, false);
            priorities.Add(Priority.Error, false);

            LogTarget = logTarget;
        }

        //-------------------------------------------------
        public void SetFilter(Priority prio)
        {
            // Silences the priority. The indexer also adds the key if it is missing.
            priorities[prio] = true;
        }
        public void UnsetFilter(Priority prio)
        {
            priorities[prio] = false;
        }
        /// <summary>
        /// Sets every priority already in the dictionary back to false, so nothing is suppressed.
        /// </summary>
        public void ClearFilter()
        {
            List<Priority> priorityList = new List<Priority>();
            foreach (KeyValuePair<Priority, bool> v in priorities)
            {
                priorityList.Add(v.Key);
            }
            for (int i = 0; i < priorityList.Count; ++i)
            {
                priorities[priorityList[i]] = false;
            }
        }
        //-------------------------------------------------
        private bool IsFiltered(Priority prio)
        {
            return priorities[prio];
        }
        //-------------------------------------------------
        private string AddDateTime(string msg)
        {
            // Uses the default string form of DateTime.Now, so the stamp follows the current
            // culture.
            return System.DateTime.Now.ToString() + " " + msg;
        }
        //-------------------------------------------------
        public void Notice(string format, params object[] args)
        {
            if (IsFiltered(Priority.Notice)) return;
            format = CreateFormat(format, args);
            format = AddDateTime(format);
            LogTarget.Notice(format);
        }
        public void Warning(string format, params object[] args)
        {
            if (IsFiltered(Priority.Warning)) return;
            format = CreateFormat(format, args);
            format = AddDateTime(format);
            LogTarget.Warning(format);
        }
        public void Error(string format, params object[] args)
        {
            if (IsFiltered(Priority.Error)) return;
            format = CreateFormat(format, args);
            format = AddDateTime(format);
            LogTarget.Error(format);
        }
        /// <summary>
        /// Replaces each literal {i} with args[i].ToString(). Unlike string.Format, a specifier
        /// such as {0:X} is left as written, and a null argument throws NullReferenceException.
        /// </summary>
        private string CreateFormat(string format, params object[] args)
        {
            for (int i = 0; i < args.Length; ++i)
            {
                format = format.Replace("{" + i.ToString() + "}", args[i].ToString());
            }
            return format;
        }
    };
}
