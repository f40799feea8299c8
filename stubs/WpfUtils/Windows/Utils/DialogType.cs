// Stand-in for WpfUtils: only what the plug-in uses.
namespace WpfUtils.Windows.Utils
{
    public enum DialogType
    {
        Modal,
        Modeless
    }
}
