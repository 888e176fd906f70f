// Stands in for AUP.SharePlugin: records what would be shared (public static fields) and prints one line.
using System;

namespace AUP
{
    public class SharePlugin
    {
        static SharePlugin g_Instance;

        public static string LastSubject;
        public static string LastMessage;
        public static string LastImagePath;

        public static SharePlugin GetInstance()
        {
            return g_Instance ?? (g_Instance = new SharePlugin());
        }

        public void SetDebug(int debug)
        {
        }

        /// <summary>
        /// Nothing is shared: the native plugin opens the platform's share dialog, while this only
        /// stores and prints the arguments.
        /// </summary>
        public void ShareImage(string subject, string message, string imagePath)
        {
            LastSubject = subject;
            LastMessage = message;
            LastImagePath = imagePath;
            Console.WriteLine("[share] " + subject + ": " + message + " (" + imagePath + ")");
        }

        internal static void ResetState()
        {
            LastSubject = null;
            LastMessage = null;
            LastImagePath = null;
        }
    }
}
