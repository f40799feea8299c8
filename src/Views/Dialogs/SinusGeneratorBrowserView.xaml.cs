/*
 * Code-behind for the generator browser window. A double click on a row, or Enter pressed on it,
 * runs the view model's edit command when that command can execute, and Escape closes the window.
 * Double clicks inside child controls are marked handled so they do not also open the editor.
 */
using SinusGenerator.UI.ViewModels.Dialogs;
using System.Windows.Input;
using WpfUtils.Windows.BaseViews;
using WpfUtils.Windows.Helpers;

namespace SinusGenerator.UI.Views.Dialogs
{
    public partial class SinusGeneratorBrowserView : BaseView
    {
        public SinusGeneratorBrowserView()
            : base()
        {
            InitializeComponent();
            WindowsHelper.CloseWindowByEscape(this);
        }

        private void BroadcastRow_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            OpenRowEditDialog();
        }

        private void BroadcastRow_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter is not marked handled, and every other key is ignored.
            if (e.Key == Key.Enter)
            {
                OpenRowEditDialog();
            }
        }

        private void OpenRowEditDialog()
        {
            // Nothing happens when the DataContext is not a generator browser view model.
            if (!(DataContext is SinusGeneratorBrowserViewModel vm)) return;
            // The edit command runs only when CanExecute allows it.
            if (vm.EditClickCommand.CanExecute(null))
            {
                vm.EditClickCommand.Execute(null);
            }
        }


        /// <summary>
        /// Prevents the double click event from bubbling up to the row 
        /// </summary>
        private void Control_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // With the event handled, the row's double-click handler does not open the editor.
            e.Handled = true;
        }
    }
}
