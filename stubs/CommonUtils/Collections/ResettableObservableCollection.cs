// Stand-in for CommonUtils: only what the plug-in uses.
using System.Collections.ObjectModel;

namespace CommonUtils.Collections
{
    /// <summary>
    /// An observable list that the view models clear and fill again on each reload.
    /// </summary>
    public class ResettableObservableCollection<T> : ObservableCollection<T>
    {
    }
}
