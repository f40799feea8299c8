// Stand-in for WpfUtils: only what the plug-in uses.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using WpfUtils.Windows.BaseViewModels;
using WpfUtils.Windows.Utils;

namespace WpfUtils.Windows.BaseViews.Dialogs
{
    /// <summary>
    /// Builds and shows the window registered for a view model's type.
    /// </summary>
    public abstract class BaseDialogManager
    {
        public abstract Dictionary<Type, DialogInfo> ViewInfoDictionary { get; }

        /// <summary>
        /// Shows the view model's window owned by the parent handle, when there is one; a modal
        /// window returns its dialog result, a modeless one null.
        /// </summary>
        public bool? ShowDialog(BaseWindowViewModel view_model, IntPtr parent_window, bool is_interactible)
        {
            var info   = ViewInfoDictionary[view_model.GetType()];
            var window = BuildDialogWindow(view_model, info, is_interactible);

            if (parent_window != IntPtr.Zero)
                new WindowInteropHelper(window).Owner = parent_window;

            if (info.DialogType == DialogType.Modal)
                return window.ShowDialog();

            window.Show();
            return null;
        }

        public static Window BuildDialogWindow(BaseWindowViewModel view_model, DialogInfo info, bool is_interactible)
        {
            var window = info.ViewBuilder();

            window.DataContext   = view_model;
            window.IsEnabled     = is_interactible;
            window.ResizeMode    = info.IsResizable ? ResizeMode.CanResize : ResizeMode.NoResize;
            window.ShowInTaskbar = info.ShowInTaskbar;

            // Only a window shown by ShowDialog may take a dialog result.
            view_model.CloseRequested += dialog_result =>
            {
                if (info.DialogType == DialogType.Modal)
                    window.DialogResult = dialog_result;
                else
                    window.Close();
            };

            return window;
        }
    }
}
