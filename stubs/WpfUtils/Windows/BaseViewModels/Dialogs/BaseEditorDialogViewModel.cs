// Stand-in for WpfUtils: only what the plug-in uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using WpfUtils.Notifiers;

namespace WpfUtils.Windows.BaseViewModels.Dialogs
{
    /// <summary>
    /// A dialog that edits one item: errors are kept per property, OK writes the fields back and
    /// closes with true only when that succeeds, Cancel closes with false.
    /// </summary>
    public abstract class BaseEditorDialogViewModel : BaseWindowViewModel, INotifyDataErrorInfo
    {
        protected BaseEditorDialogViewModel()
        {
            OkCommand     = new RelayCommand(() => { if (ViewModelToModel()) Close(true); });
            CancelCommand = new RelayCommand(() => Close(false));
        }

        public ICommand OkCommand     { get; }
        public ICommand CancelCommand { get; }

        protected Dictionary<string, List<string>> PropertiesErrors { get; } = new Dictionary<string, List<string>>();

        public bool HasErrors => PropertiesErrors.Values.Any(x => x.Count > 0);

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public IEnumerable GetErrors(string property_name)
        {
            return property_name != null && PropertiesErrors.TryGetValue(property_name, out var errors)
                       ? errors
                       : new List<string>();
        }

        protected void OnErrorsChanged(string property_name)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(property_name));
            OnPropertyChanged(nameof(HasErrors));
        }

        protected abstract void ModelToViewModel();

        protected abstract bool CheckViewModel();

        protected abstract bool ViewModelToModel();
    }
}
