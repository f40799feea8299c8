/*
 * Code-behind for a WPF resource dictionary whose constructor loads its XAML-defined resources.
 */
using System.Windows;

namespace SinusGenerator.UI
{
    public partial class MainStyleDictionary : ResourceDictionary
    {
        public MainStyleDictionary()
        {
            InitializeComponent();
        }
    }
}
