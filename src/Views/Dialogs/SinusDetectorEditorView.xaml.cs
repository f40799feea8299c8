/*
 * Code-behind for the detector editor window: it loads the XAML, lets Escape close the window, and
 * asks for keyboard focus on the name box.
 */
using SinusGenerator.UI.ViewModels.Dialogs;
using WpfUtils.Windows.BaseViews;
using WpfUtils.Windows.Helpers;

namespace SinusGenerator.UI.Views.Dialogs
{
    public partial class SinusDetectorEditorView : BaseView
    {
        public SinusDetectorEditorView()
            : base()
        {
            InitializeComponent();
            WindowsHelper.CloseWindowByEscape(this);
            NameTextBox.Focus();
        }
    }
}
