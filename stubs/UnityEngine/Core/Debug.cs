// Stand-in for Unity's Debug and logger: writes to the console and raises
// Application.logMessageReceived; Unity is not available here.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);
        void LogException(Exception exception, Object context);
    }

    public interface ILogger : ILogHandler
    {
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
        void Log(object message);
        void Log(LogType logType, object message);
    }

    public class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
        /// <summary>
        /// Log never checks this value, so nothing is filtered by type. Unity's Logger drops
        /// messages whose type the filter does not allow.
        /// </summary>
        public LogType filterLogType { get; set; } = LogType.Log;

        public void Log(object message)
        {
            Log(LogType.Log, message);
        }

        public void Log(LogType logType, object message)
        {
            if (!logEnabled) return;
            Debug.Write(logType, message == null ? "Null" : message.ToString(), null);
        }

        public void LogFormat(LogType logType, Object context, string format, params object[] args)
        {
            Log(logType, string.Format(format, args));
        }

        public void LogException(Exception exception, Object context)
        {
            if (!logEnabled) return;
            Debug.Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message + "\n" + exception.StackTrace, exception.StackTrace);
        }
    }

    public static class Debug
    {
        static readonly Logger logger = new Logger();

        public static ILogger unityLogger
        {
            get { return logger; }
        }

        public static bool isDebugBuild
        {
            // This is always true here. Unity gives true only in the editor or in a development
            // build.
            get { return true; }
        }

        internal static void Write(LogType type, string message, string stack)
        {
            string prefix = type == LogType.Log ? "" : "[" + type + "] ";
            Console.WriteLine(prefix + message);
            Application.RaiseLog(message, stack ?? string.Empty, type);
        }

        public static void Log(object message) { logger.Log(LogType.Log, message); }
        public static void Log(object message, Object context) { logger.Log(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { logger.LogFormat(LogType.Log, null, format, args); }
        public static void LogFormat(Object context, string format, params object[] args) { logger.LogFormat(LogType.Log, context, format, args); }
        public static void LogWarning(object message) { logger.Log(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { logger.Log(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { logger.LogFormat(LogType.Warning, null, format, args); }
        public static void LogWarningFormat(Object context, string format, params object[] args) { logger.LogFormat(LogType.Warning, context, format, args); }
        public static void LogError(object message) { logger.Log(LogType.Error, message); }
        public static void LogError(object message, Object context) { logger.Log(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { logger.LogFormat(LogType.Error, null, format, args); }
        public static void LogErrorFormat(Object context, string format, params object[] args) { logger.LogFormat(LogType.Error, context, format, args); }
        public static void LogException(Exception exception) { logger.LogException(exception, null); }
        public static void LogException(Exception exception, Object context) { logger.LogException(exception, context); }
        public static void LogAssertion(object message) { logger.Log(LogType.Assert, message); }

        public static void Assert(bool condition)
        {
            if (!condition) logger.Log(LogType.Assert, "Assertion failed");
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition) logger.Log(LogType.Assert, message);
        }

        public static void Assert(bool condition, string message)
        {
            if (!condition) logger.Log(LogType.Assert, message);
        }

        public static void Assert(bool condition, object message, Object context)
        {
            if (!condition) logger.Log(LogType.Assert, message);
        }

        /// <summary>
        /// These drawing calls do nothing here. Unity draws the lines in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        /// <summary>
        /// Break does nothing here. In Unity it pauses the editor.
        /// </summary>
        public static void Break() { }
        public static void ClearDeveloperConsole() { }
    }
}
