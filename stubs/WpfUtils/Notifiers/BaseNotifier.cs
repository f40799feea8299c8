// Stand-in for WpfUtils: only what the plug-in uses.
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace WpfUtils.Notifiers
{
    /// <summary>
    /// Raises PropertyChanged for the calling property.
    /// </summary>
    public abstract class BaseNotifier : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string property_name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property_name));
        }
    }
}
