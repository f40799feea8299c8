// Stand-in for WpfUtils: only what the plug-in uses.
using System.Windows;
using System.Windows.Input;

namespace WpfUtils.Windows.Helpers
{
    public static class WindowsHelper
    {
        public static void CloseWindowByEscape(Window window)
        {
            window.PreviewKeyDown += (sender, args) =>
            {
                if (args.Key != Key.Escape)
                    return;

                args.Handled = true;
                window.Close();
            };
        }
    }
}
