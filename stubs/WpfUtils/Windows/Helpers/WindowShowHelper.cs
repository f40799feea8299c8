// Stand-in for WpfUtils: only what the plug-in uses.
using System.Windows;

namespace WpfUtils.Windows.Helpers
{
    public static class WindowShowHelper
    {
        /// <summary>
        /// Shows the window if it is hidden, restores it if minimised and brings it to the front.
        /// </summary>
        public static void ActivateOnTop(Window window)
        {
            if (!window.IsVisible)
                window.Show();

            if (window.WindowState == WindowState.Minimized)
                window.WindowState = WindowState.Normal;

            window.Activate();
            window.Topmost = true;
            window.Topmost = false;
        }
    }
}
