// Stand-in for WpfUtils: only what the plug-in uses.
namespace WpfUtils.Windows.BaseViewModels.Dialogs
{
    /// <summary>
    /// A dialog that lists items.
    /// </summary>
    public abstract class BaseBrowserDialogViewModel : BaseWindowViewModel
    {
    }
}
