// Stands in for AUP.UtilsPlugin: the native "loading" overlay, recorded in IsShowing (nothing is shown).
namespace AUP
{
    public class UtilsPlugin
    {
        static UtilsPlugin g_Instance;

        public static bool IsShowing;
        public static string LoadingMessage;

        public static UtilsPlugin GetInstance()
        {
            return g_Instance ?? (g_Instance = new UtilsPlugin());
        }

        public void SetDebug(int debug)
        {
        }

        /// <summary>
        /// isCancelable is ignored here, while the native dialog lets the user dismiss it.
        /// </summary>
        public void ShowNativeLoading(string message, bool isCancelable)
        {
            IsShowing = true;
            LoadingMessage = message;
        }

        public void HideNativeLoading()
        {
            IsShowing = false;
        }

        internal static void ResetState()
        {
            IsShowing = false;
            LoadingMessage = null;
        }
    }
}
