/*
 * Edits one SinusGeneratorConfig in a dialog through property copies of its fields. The
 * constructor picks the window title from the mode and copies the item into the properties. Each
 * property setter then reruns Validate for that property, which fills PropertiesErrors and raises
 * ErrorsChanged. ViewModelToModel writes the values back to Item only when HasErrors is false.
 * Name uniqueness and the device list are both checked against the owning browser.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using SinusGenerator.Models;
using SinusGenerator.UI.Properties;
using SinusGenerator.UI.ViewModels.Utils;
using WpfUtils.Windows.BaseViewModels.Dialogs;

#endregion

namespace SinusGenerator.UI.ViewModels.Dialogs
{
    public class SinusGeneratorEditorViewModel : BaseEditorDialogViewModel
    {
        #region Constant, Static and Fields

        /// <summary>
        /// Provides the device list and the existing items used for the name uniqueness check.
        /// </summary>
        private readonly SinusGeneratorBrowserViewModel _browser;
        /// <summary>
        /// Decides whether an unchanged name is exempt from the duplicate check.
        /// </summary>
        private readonly EditorMode                     _creatingMode;

        private bool             _enabled;
        private string           _name;
        private string           _device;
        private int              _frequency;
        private double           _level;

        #endregion
        #region Properties

        public sealed override string WindowTitle { get; set; }
        /// <summary>
        /// Read from the browser on every access, so both view models share one device list.
        /// </summary>
        public IReadOnlyCollection<string> Devices => _browser.PlaybackDevices;
        public SinusGeneratorConfig        Item    { get; }

        public bool Enabled
        {
            get { return _enabled; }

            set
            {
                _enabled = value;
                OnPropertyChanged();

                Validate();
            }
        }

        public string Name
        {
            get { return _name; }

            set
            {
                _name = value;
                OnPropertyChanged();

                Validate();
            }
        }

        public string Device
        {
            get { return _device; }

            set
            {
                _device = value;
                OnPropertyChanged();

                Validate();
                Validate(nameof(Enabled));
            }
        }

        public int Frequency
        {
            get { return _frequency; }

            set
            {
                _frequency = value;
                OnPropertyChanged();

                Validate();
            }
        }

        public double Level
        {
            get { return _level; }

            set
            {
                _level = value;
                OnPropertyChanged();

                Validate();
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Throws ArgumentOutOfRangeException for any mode other than New, Edit or Copy.
        /// </summary>
        public SinusGeneratorEditorViewModel(SinusGeneratorConfig item, SinusGeneratorBrowserViewModel browser, EditorMode creating_mode)
        {
            _browser      = browser;
            _creatingMode = creating_mode;
            // Item and _browser must be assigned before ModelToViewModel runs, because the setters
            // it calls run Validate, which reads both.
            Item          = item;

            switch (creating_mode)
            {
                case EditorMode.New:
                    WindowTitle = Resources.NewSinusGenerator;

                    break;
                case EditorMode.Edit:
                    WindowTitle = Resources.EditSinusGenerator;

                    break;
                case EditorMode.Copy:
                    WindowTitle = Resources.CopySinusGenerator;

                    break;

                default: throw new ArgumentOutOfRangeException(nameof(creating_mode), creating_mode, null);
            }

            // Validates every field at once, so an invalid loaded value shows an error as soon as
            // the dialog opens, for example a device no longer in the list.
            ModelToViewModel();
        }

        #endregion

        #region Private Methods

        protected sealed override void ModelToViewModel()
        {
            Enabled     = Item.Enabled;
            Name        = Item.Name;
            Device      = Item.Device;
            Frequency   = Item.Frequency;
            Level       = Item.Level;
        }

        protected override bool CheckViewModel() => !HasErrors;

        /// <summary>
        /// Returns false and leaves Item untouched while any property has errors.
        /// </summary>
        protected override bool ViewModelToModel()
        {
            if (!CheckViewModel())
                return false;

            Item.Enabled     = Enabled;
            Item.Name        = Name;
            Item.Device      = Device;
            Item.Frequency   = Frequency;
            Item.Level       = Level;

            return true;
        }

        /// <summary>
        /// Receives the setter's name through CallerMemberName. Each case replaces that property's
        /// whole error list, so an empty list clears earlier errors. Unknown names return without
        /// raising ErrorsChanged.
        /// </summary>
        private void Validate([CallerMemberName] string property_name = null)
        {
            switch (property_name)
            {
                case nameof(Name):
                    var name_errors = new List<string>();

                    if (string.IsNullOrWhiteSpace(Name))
                        name_errors.Add(Resources.NameCannotBeEmpty);

                    // In Edit mode an unchanged name would match the item's own entry in the
                    // browser, so the duplicate check is skipped. New and Copy always check:
                    // copying "Sinus" to "Sinus_new" is an error if "Sinus_new" already exists.
                    // The comparison is exact and case-sensitive.
                    if (_creatingMode != EditorMode.Edit || Name != Item.Name)
                        if (_browser.Items.Any(x => x.Name == Name))
                            name_errors.Add(Resources.ThisNameIsAlreadyInUse);

                    PropertiesErrors[nameof(Name)] = name_errors;
                    OnErrorsChanged(nameof(Name));
                    break;

                case nameof(Device):
                    var device_errors = new List<string>();

                    if (!Devices.Contains(Device))
                        device_errors.Add(Resources.DeviceIsNotSelect);

                    PropertiesErrors[nameof(Device)] = device_errors;
                    OnErrorsChanged(nameof(Device));
                    break;

                case nameof(Frequency):
                    var frequency_errors = new List<string>();

                    // Rejects zero and negative values; 1000 passes.
                    if (Frequency <= 0)
                        frequency_errors.Add(Resources.FrequencyMustBeMoreThanZero);

                    PropertiesErrors[nameof(Frequency)] = frequency_errors;
                    OnErrorsChanged(nameof(Frequency));
                    break;

                case nameof(Level):
                    var level_errors = new List<string>();

                    // Level must be zero or below: -6 passes, and 0.5 is rejected.
                    if (Level > 0)
                        level_errors.Add(Resources.LevelMustBeLowerOrEqualThanZero);

                    PropertiesErrors[nameof(Level)] = level_errors;
                    OnErrorsChanged(nameof(Level));
                    break;
                default: return;
            }
        }

        #endregion
    }
}
