// Stand-in for WpfUtils: only what the plug-in uses.
using System;
using System.Windows;
using WpfUtils.Windows.Utils;

namespace WpfUtils.Windows.BaseViews.Dialogs
{
    /// <summary>
    /// How the window of one view model type is built and shown.
    /// </summary>
    public class DialogInfo
    {
        public DialogInfo(DialogType dialog_type, Func<Window> view_builder, bool is_resizable, bool show_in_taskbar)
        {
            DialogType    = dialog_type;
            ViewBuilder   = view_builder;
            IsResizable   = is_resizable;
            ShowInTaskbar = show_in_taskbar;
        }

        public DialogType   DialogType    { get; }
        public Func<Window> ViewBuilder   { get; }
        public bool         IsResizable   { get; }
        public bool         ShowInTaskbar { get; }
    }
}
