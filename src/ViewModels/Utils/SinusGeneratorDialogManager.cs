/*
 * Opens the sinus dialogs through a lazily created BaseDialogManager subclass whose table maps
 * each view-model type to its view factory and dialog kind. ShowDialog shows a dialog for a view
 * model over a parent window handle, and any exception becomes an error message box and a null
 * result. ShowModal keeps one window per view-model type in a concurrent dictionary. The first
 * call builds the view model and window, and later calls bring that window to the front. Closing
 * the window drops the entry and disposes its view model.
 */
using SinusGenerator.UI.ViewModels.Dialogs;
using SinusGenerator.UI.Views.Dialogs;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows;
using WpfUtils.Windows.BaseViewModels;
using WpfUtils.Windows.BaseViews.Dialogs;
using WpfUtils.Windows.Helpers;
using WpfUtils.Windows.Utils;

namespace SinusGenerator.UI.ViewModels.Utils
{
    public static class SinusGeneratorDialogManager
    {
        private class DialogManager : BaseDialogManager
        {
            /// <summary>
            /// Only types listed here can be opened by ShowModal, which reads this table with the
            /// indexer, so an unlisted view-model type throws KeyNotFoundException.
            /// </summary>
            public override Dictionary<Type, DialogInfo> ViewInfoDictionary { get; } = new Dictionary<Type, DialogInfo>
            {
                { typeof(SinusGeneratorBrowserViewModel),    new DialogInfo(DialogType.Modeless, ()=> new SinusGeneratorBrowserView(), true, true)},
                { typeof(SinusGeneratorEditorViewModel),     new DialogInfo(DialogType.Modal,    ()=> new SinusGeneratorEditorView(), true, true)},
                { typeof(SinusDetectorBrowserViewModel),     new DialogInfo(DialogType.Modeless, ()=> new SinusDetectorBrowserView(), true, true)},
                { typeof(SinusDetectorEditorViewModel),      new DialogInfo(DialogType.Modal,    ()=> new SinusDetectorEditorView(), true, true)},
            };
        }

        /// <summary>
        /// The dialog manager is created on first use of either public method.
        /// </summary>
        private static readonly Lazy<DialogManager> _instance = new Lazy<DialogManager>(() => new DialogManager());
        /// <summary>
        /// Open windows keyed by view-model type; an entry lives from creation until its window
        /// starts closing.
        /// </summary>
        private static ConcurrentDictionary<Type, Window> _modalWindows = new ConcurrentDictionary<Type, Window>();

        /// <summary>
        /// Displays a dialog owned by the given parent window.
        /// </summary>
        /// <param name="dialog_view_model"></param>
        /// <param name="parent_window"></param>
        /// <returns></returns>
        public static bool? ShowDialog<T>(T dialog_view_model, IntPtr parent_window) where T : BaseWindowViewModel
        {
            try
            {
                // Any exception from showing the dialog is shown to the user and reported as a
                // null result.
                return _instance.Value.ShowDialog(dialog_view_model, parent_window, true);
            }
            catch (Exception e)
            {
                MessageBox.Show($"Dialog error: {e}", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }

        public static void ShowModal<T>(Func<T> vm_builder) where T : BaseWindowViewModel
        {
            // The key is the compile-time type T, not the runtime type of the object the builder
            // returns.
            var type = typeof(T);
            if (!_modalWindows.TryGetValue(type, out var modal_window))
            {
                var info = _instance.Value.ViewInfoDictionary[typeof(T)];
                // The builder runs only here, when no window for T is cached, so a repeated
                // request creates no new view model.
                modal_window = BaseDialogManager.BuildDialogWindow(vm_builder(), info, is_interactible: true);
                // Removing the entry on Closing lets the next request build a new window instead
                // of reusing a closed one; the closed window's view model is disposed.
                modal_window.Closing += (s, a) =>
                {
                    _modalWindows.TryRemove(type, out _);
                    (modal_window.DataContext as IDisposable)?.Dispose();
                };
                // The entry is added only after the Closing handler is attached, so a cached
                // window removes itself when it closes.
                _modalWindows.TryAdd(type, modal_window);
            }
            // This runs for new and cached windows alike, so a second request focuses the existing
            // window.
            WindowShowHelper.ActivateOnTop(modal_window);
        }
    }
}
