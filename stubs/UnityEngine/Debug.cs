// Stands in for UnityEngine.Debug: writes to the console (errors and exceptions to standard error).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        // Debug.Log lines go to standard output only when this is set (the host keeps its screen for the game state).
        public static bool g_LogToConsole = Environment.GetEnvironmentVariable("GAME_DEBUG_LOG") == "1";

        public static bool isDebugBuild
        {
            get { return false; }
        }

        public static void Log(object message)
        {
            if (g_LogToConsole)
            {
                Console.WriteLine(message);
            }
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        /// <summary>
        /// Warnings take Debug.Log's path here. They are written only when g_LogToConsole is set
        /// and carry no warning mark, while Unity always logs them as warnings.
        /// </summary>
        public static void LogWarning(object message)
        {
            Log(message);
        }

        public static void LogWarning(object message, Object context)
        {
            Log(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            EngineLoop.LogException(exception);
            Console.Error.WriteLine(exception);
        }

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                LogError("Assertion failed");
            }
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
            {
                LogError(message);
            }
        }
    }
}
