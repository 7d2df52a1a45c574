// Stand-in for UnityEngine.Debug and LogType: log lines go to the console and to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message, ""); }
        /// <summary>
        /// The context argument is ignored here, in this and the other overloads that take one;
        /// Unity keeps it with the console entry so that selecting the entry highlights that
        /// object.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, ""); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write(LogType.Error, message, ""); }
        public static void LogError(object message, Object context) { LogError(message); }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message, exception.StackTrace ?? "");
        }

        public static void LogException(Exception exception, Object context) { LogException(exception); }

        private static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine((type == LogType.Log ? text : type + ": " + text) + (stackTrace == "" ? "" : Environment.NewLine + stackTrace));
            Application.RaiseLogMessage(text, stackTrace, type);
        }
    }
}
