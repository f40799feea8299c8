// Stand-in for WpfUtils: only what the plug-in uses.
using System.Windows;

namespace WpfUtils.Windows.BaseViews
{
    /// <summary>
    /// The window that the plug-in's views derive from.
    /// </summary>
    public class BaseView : Window
    {
    }
}
