/*
 * Edits one SinusDetectorConfig for the browser's dialogs. The constructor sets the title from the
 * mode and copies the config into bindable properties; every setter re-runs Validate for its own
 * property, so error lists are already filled while the dialog is being built. ViewModelToModel
 * writes the values back into the same config object only when CheckViewModel, which applies the
 * same rules as Validate, passes. The names to reject come from the caller, and the device choices
 * are the browser's RecorderDevices.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using CommonUtils.Annotations;
using SinusGenerator.Models;
using SinusGenerator.UI.Properties;
using SinusGenerator.UI.ViewModels.Utils;
using WpfUtils.Windows.BaseViewModels.Dialogs;

namespace SinusGenerator.UI.ViewModels.Dialogs
{
    public class SinusDetectorEditorViewModel : BaseEditorDialogViewModel
    {
        private readonly SinusDetectorBrowserViewModel _browser;
        private readonly EditorMode _creatingMode;
        /// <summary>
        /// Supplied by the browser: every existing name for New and Copy, all but the edited
        /// detector's name for Edit.
        /// </summary>
        private readonly IReadOnlyCollection<string> _invalidNames;

        public SinusDetectorEditorViewModel(SinusDetectorConfig item, SinusDetectorBrowserViewModel browser, EditorMode creating_mode, IReadOnlyCollection<string> invalid_names)
        {
            _browser        = browser;
            _creatingMode   = creating_mode;
            _invalidNames    = invalid_names;
            Item            = item;

            // Any EditorMode outside these three throws, so the dialog is never built with an
            // unknown mode.
            switch (creating_mode)
            {
                case EditorMode.New:  WindowTitle = Resources.NewSinusDetector;  break;
                case EditorMode.Edit: WindowTitle = Resources.EditSinusDetector; break;
                case EditorMode.Copy: WindowTitle = Resources.CopySinusDetector; break;
                default: throw new ArgumentOutOfRangeException(nameof(creating_mode), creating_mode, null);
            }

            // Runs after Item is set because it reads every field of it; each assignment also
            // triggers Validate for that property.
            ModelToViewModel();
        }

        public sealed override string WindowTitle { get; set; }

        public IReadOnlyCollection<string> Devices => _browser.RecorderDevices;

        public SinusDetectorConfig Item { get; }

        bool _enabled;
        public bool Enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                OnPropertyChanged();
                Validate();
            }
        }

        private string _name;
        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged();
                Validate();
            }
        }

        private string _device;
        public string Device
        {
            get => _device;
            set
            {
                _device = value;
                OnPropertyChanged();
                Validate();
            }
        }

        private int _frequency;
        public int Frequency
        {
            get => _frequency;
            set
            {
                _frequency = value;
                OnPropertyChanged();
                Validate();
            }
        }

        private double _quality;
        public double Quality
        {
            get => _quality;
            set
            {
                _quality = value;
                OnPropertyChanged();
                Validate();
            }
        }

        private bool _writing;
        public bool Writing
        {
            get => _writing;
            set
            {
                // Writing and Logging skip unchanged values and have no rules, so their Validate
                // call matches no case.
                if (value == _writing) return;
                _writing = value;
                OnPropertyChanged();
                Validate();
            }
        }

        private bool _logging;
        public bool Logging
        {
            get => _logging;
            set
            {
                if (value == _logging) return;
                _logging = value;
                OnPropertyChanged();
                Validate();
            }
        }

        protected sealed override void ModelToViewModel()
        {
            Enabled    = Item.Enabled;
            Name       = Item.Name;
            Device     = Item.Device;
            Frequency  = Item.Frequency;
            Quality    = Item.Quality;
            Writing    = Item.Writing;
            Logging    = Item.Logging;
        }

        /// <summary>
        /// Returns one combined result for the rules Validate reports per property; a null Name
        /// fails the first test, so IndexOfAny is never called on null.
        /// </summary>
        protected override bool CheckViewModel()
        {
            // The list check is case-sensitive.
            return !string.IsNullOrWhiteSpace(Name)              &&
                   Name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 &&
                   !_invalidNames.Contains(Name)                 && 
                   Devices.Contains(Device)                      &&
                   Frequency > 0                                 && 
                   Quality   > 0;
        }

        /// <summary>
        /// Returns false and leaves Item untouched when any rule fails; otherwise every field is
        /// written into Item, the object the caller passed in, so the caller reads the result from
        /// that object.
        /// </summary>
        protected override bool ViewModelToModel()
        {
            if (!CheckViewModel()) return false;

            Item.Enabled    = Enabled;
            Item.Name       = Name;
            Item.Device     = Device;
            Item.Frequency  = Frequency;
            Item.Quality    = Quality;
            Item.Writing    = Writing;
            Item.Logging    = Logging;

            return true;
        }

        /// <summary>
        /// CallerMemberName supplies the calling setter's name, so only that property's errors are
        /// recomputed; Enabled, Writing and Logging match no case. Each case replaces the
        /// property's list and raises ErrorsChanged, and an empty list clears earlier errors.
        /// </summary>
        private void Validate([CallerMemberName] string property_name = null)
        {
            switch (property_name)
            {
                case nameof(Name):
                    var name_err = new List<string>();
                    if (string.IsNullOrWhiteSpace(Name))                         name_err.Add(Resources.NameCannotBeEmpty);
                    // For a null Name the conditional call yields null and null >= 0 is false, so
                    // only the empty-name error is added. A name such as "a/b" contains a
                    // character invalid in file names and gets this error.
                    if (Name?.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)   name_err.Add(Resources.NameContainsInvalidChars);
                    if (_invalidNames.Contains(Name))                            name_err.Add(Resources.ThisNameIsAlreadyInUse);
                    PropertiesErrors[nameof(Name)] = name_err;
                    OnErrorsChanged(nameof(Name));
                    break;
                case nameof(Device):
                    var device_err = new List<string>();
                    // A null Device, as AddClick sets when there are no recorder devices, is not
                    // among the devices and gets this error.
                    if (!Devices.Contains(Device)) device_err.Add(Resources.DeviceIsNotSelect);
                    PropertiesErrors[nameof(Device)] = device_err;
                    OnErrorsChanged(nameof(Device));
                    break;
                case nameof(Frequency):
                    var frequency_err = new List<string>();
                    // Zero and negative values are errors; there is no upper limit, so the default
                    // 1000 from AddClick passes.
                    if (Frequency <= 0) frequency_err.Add(Resources.FrequencyMustBeMoreThanZero);
                    PropertiesErrors[nameof(Frequency)] = frequency_err;
                    OnErrorsChanged(nameof(Frequency));
                    break;
                case nameof(Quality):
                    var quality_err = new List<string>();
                    if (Quality <= 0) quality_err.Add(Resources.QualityMustBeMoreThanZero);
                    PropertiesErrors[nameof(Quality)] = quality_err;
                    OnErrorsChanged(nameof(Quality));
                    break;
            }
        }
        
    }
}
