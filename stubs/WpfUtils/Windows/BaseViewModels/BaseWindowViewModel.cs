// Stand-in for WpfUtils: only what the plug-in uses.
using System;
using WpfUtils.Notifiers;

namespace WpfUtils.Windows.BaseViewModels
{
    /// <summary>
    /// A window's view model; it asks its window to close through CloseRequested.
    /// </summary>
    public abstract class BaseWindowViewModel : BaseNotifier
    {
        public abstract string WindowTitle { get; set; }

        /// <summary>
        /// Raised with the dialog result that the window closes with.
        /// </summary>
        public event Action<bool?> CloseRequested;

        protected void Close(bool? dialog_result)
        {
            CloseRequested?.Invoke(dialog_result);
        }
    }
}
