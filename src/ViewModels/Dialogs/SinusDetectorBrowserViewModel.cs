/*
 * Shows the sinus detector configurations held by a controller as rows that pair each config with
 * its live state, and lets the user add, edit, copy, delete and toggle detectors. Add, Edit and
 * Copy open SinusDetectorEditorViewModel on a config and, when the dialog returns true, pass the
 * result to the controller's Create or Update; Delete asks first and then calls Delete. The
 * controller's DataChanged event and the writing and logging toggles queue ReloadItems on the
 * dispatcher captured when the object is built. ReloadItems rebuilds Items and reselects the row
 * whose id was stored last in _selectedItemId, while state changes from the state provider are
 * copied and applied to the matching row on that same dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using CommonUtils;
using CommonUtils.Annotations;
using CommonUtils.Collections;
using D23API.Crud;
using SinusGenerator.Models;
using SinusGenerator.UI.Properties;
using SinusGenerator.UI.ViewModels.Utils;
using WpfUtils.Notifiers;
using WpfUtils.Windows.BaseViewModels.Dialogs;

namespace SinusGenerator.UI.ViewModels.Dialogs
{
    public class SinusDetectorBrowserViewModel : BaseBrowserDialogViewModel, IDisposable
    {
        private readonly IController<SinusDetectorConfig> _controller;
        private readonly IStateProvider<SinusDetectorState> _stateProvider;

        public SinusDetectorBrowserViewModel(
            [NotNull] IController<SinusDetectorConfig>       controller,
            [NotNull] IStateProvider<SinusDetectorState>     state_provider,
            [NotNull] IReadOnlyCollection<string>            recorder_devices)
        {
            _controller         = controller       ?? throw new ArgumentNullException(nameof(controller));
            _stateProvider      = state_provider   ?? throw new ArgumentNullException(nameof(state_provider));
            RecorderDevices     = recorder_devices ?? throw new ArgumentNullException(nameof(recorder_devices));

            // These subscriptions are removed in Dispose, when the window closes.
            _controller   .DataChanged += ControllerOnDataChanged;
            _stateProvider.StateChanged += StateProviderOnStateChanged;

            WindowTitle  = Resources.SinusDetector;
            AddClickCommand           = new RelayCommand(AddClick);
            // Edit, Copy and Delete act on SelectedItem, so they are disabled while nothing is
            // selected; the three switch commands instead take the row's SinusDetector as the
            // command parameter and ignore anything else.
            EditClickCommand          = new RelayCommand(EditClick,    o => SelectedItem != null);
            CopyClickCommand          = new RelayCommand(CopyClick,    o => SelectedItem != null);
            DeleteClickCommand        = new RelayCommand(DeleteClick,  o => SelectedItem != null);

            SwitchEnabledClickCommand = new RelayCommand(SwitchEnabledClick);
            SwitchWritingClickCommand = new RelayCommand(SwitchWritingClick);
            SwitchLoggingClickCommand = new RelayCommand(SwitchLoggingClick);

            // The first load runs synchronously so the window opens populated; later reloads are
            // queued through the dispatcher.
            ReloadItems();
        }

        public void Dispose()
        {
            _controller   .DataChanged -= ControllerOnDataChanged;
            _stateProvider.StateChanged -= StateProviderOnStateChanged;
        }

        /// <summary>
        /// Row wrapper bound to the list: holds a config and its latest state, and derives
        /// CanChangeWriting, StateColor and StateText from both whenever either one is replaced.
        /// </summary>
        public class SinusDetector : BaseNotifier
        {
            public SinusDetector(SinusDetectorConfig config) => Config = config;

            private SinusDetectorConfig _config;
            public SinusDetectorConfig Config
            {
                get => _config;
                set
                {
                    if (Equals(value, _config)) return;
                    _config = value;
                    OnPropertyChanged();
                    UpdateCalculatedProps();
                }
            }

            private SinusDetectorState _state;
            public SinusDetectorState State
            {
                get => _state;
                set
                {
                    if (Equals(value, _state)) return;
                    _state = value;
                    OnPropertyChanged();
                    UpdateCalculatedProps();
                }
            }

            private bool _canChangeWriting;
            public bool CanChangeWriting
            {
                get => _canChangeWriting;
                set
                {
                    if (value == _canChangeWriting) return;
                    _canChangeWriting = value;
                    OnPropertyChanged();
                }
            }

            private SolidColorBrush _stateColor = Brushes.Transparent;
            public SolidColorBrush StateColor
            {
                get => _stateColor;
                set
                {
                    if (Equals(value, _stateColor)) return;
                    _stateColor = value;
                    OnPropertyChanged();
                }
            }

            private string _stateText;
            public string StateText
            {
                get => _stateText;
                set
                {
                    if (value == _stateText) return;
                    _stateText = value;
                    OnPropertyChanged();
                }
            }

            /// <summary>
            /// A missing state or config, or a disabled config, shows black with the Off text and
            /// locks the writing switch. Otherwise the state value picks the row look: Wait is
            /// gray, FileWrite red and Detect green, the last two both using the On text, and all
            /// three allow changing writing.
            /// </summary>
            private void UpdateCalculatedProps()
            {
                if (State == null || Config == null || !Config.Enabled)
                {
                    CanChangeWriting = false;
                    StateColor       = Brushes.Black;
                    StateText        = Resources.Off;
                    return;
                }

                switch (State.State)
                {
                    case SinusDetectorState.States.Wait:
                        CanChangeWriting = true;
                        StateColor       = Brushes.Gray;
                        StateText        = Resources.Wait;
                        break;
                    case SinusDetectorState.States.FileWrite:
                        CanChangeWriting = true;
                        StateColor       = Brushes.Red;
                        StateText        = Resources.On;
                        break;
                    case SinusDetectorState.States.Detect:
                        CanChangeWriting = true;
                        StateColor       = Brushes.Green;
                        StateText        = Resources.On;
                        break;
                }
            }
        }

        /// <summary>
        /// Set by the field initializer, so it is the dispatcher of the thread that builds this
        /// view model; controller and state provider events may arrive on other threads, and every
        /// change to Items is posted back here.
        /// </summary>
        private Dispatcher wndDispatcher = Dispatcher.CurrentDispatcher;

        private SinusDetector _selectedItem;
        public SinusDetector SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (_selectedItem == value) return;
                _selectedItem = value;
                OnPropertyChanged();
            }
        }
        public ResettableObservableCollection<SinusDetector> Items { get; } = new ResettableObservableCollection<SinusDetector>();
        public sealed override string WindowTitle { get; set; }
        public IReadOnlyCollection<string> RecorderDevices { get; }

        /// <summary>
        /// Id of the detector to select after the next ReloadItems. Each action stores it just
        /// before calling the controller, so the reload caused by that call reselects the affected
        /// row; null selects the first row.
        /// </summary>
        string _selectedItemId;

        public ICommand AddClickCommand         { get; }
        public ICommand EditClickCommand        { get; }
        public ICommand CopyClickCommand        { get; }
        public ICommand DeleteClickCommand      { get; }
        public ICommand SwitchEnabledClickCommand { get; }
        public ICommand SwitchWritingClickCommand { get; }
        public ICommand SwitchLoggingClickCommand { get; }

        #region Event handlers

        private void SwitchEnabledClick(object obj)
        {
            if (!(obj is SinusDetector det) || det.Config == null) return;

            // The config object is changed in place before Update. If Update throws, it is flipped
            // back.
            det.Config.Enabled = !det.Config.Enabled;

            try
            {
                _selectedItemId = det.Config.Id;
                _controller.Update(det.Config);
            }
            catch (Exception e) { det.Config.Enabled = !det.Config.Enabled; MessageBox.Show($"Controller error: {e}", "Error", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        private void SwitchWritingClick(object obj)
        {
            if (!(obj is SinusDetector det) || det.Config == null) return;

            // The new config value is the inverse of the writing flag in the current state, not of
            // the config's own flag: a state with Writing true sets Config.Writing to false. A
            // failed Update is not rolled back here; the reload queued below rebuilds the rows
            // from the controller's Read either way.
            det.Config.Writing = !det.State.Writing;

            try
            {
                _selectedItemId = det.Config.Id;
                _controller.Update(det.Config);
            }
            catch (Exception e) { MessageBox.Show($"Controller error: {e}", "Error", MessageBoxButton.OK, MessageBoxImage.Error); }

            wndDispatcher.BeginInvoke((Action) ReloadItems);
        }

        private void SwitchLoggingClick(object obj)
        {
            if (!(obj is SinusDetector det) || det.Config == null) return;

            // The flag is flipped on the config object and not restored if Update throws; the
            // queued reload at the end rebuilds the rows from Read.
            det.Config.Logging = !det.Config.Logging;

            try
            {
                _selectedItemId = det.Config.Id;
                _controller.Update(det.Config);
            }
            catch (Exception e) { MessageBox.Show($"Controller error: {e}", "Error", MessageBoxButton.OK, MessageBoxImage.Error); }

            wndDispatcher.BeginInvoke((Action) ReloadItems);
        }

        private void ControllerOnDataChanged(object sender, EventArgs e)
        {
            // BeginInvoke returns at once, so the full reload runs later on the window's thread,
            // after any work queued before it.
            wndDispatcher.BeginInvoke((Action) ReloadItems);
        }

        private void StateProviderOnStateChanged(string id, SinusDetectorState state)
        {
            // The clone is taken on the raising thread before queuing, so the row receives this
            // copy and not the provider's object.
            var state_clone = state.Clone();
            wndDispatcher.BeginInvoke((Action) (() =>
            {
                // The row is looked up when the queued action runs, so it also finds rows built by
                // a reload that ran in between; an id with no row is ignored. Setting State
                // recomputes the row's color, text and writing switch.
                var sel = Items.FirstOrDefault(x => x.Config.Id == id);
                if (sel == null) return;

                sel.State = state_clone;
            }));
        }

        private void AddClick()
        {
            // Defaults for a new detector. Device is null when no recorder devices exist, and the
            // editor then reports that no device is selected.
            var new_det = new SinusDetectorConfig
            {
                Device    = RecorderDevices.FirstOrDefault(),
                Enabled   = true,
                Frequency = 1000,
                Name      = "Detector",
                Quality   = 0.999
            };
            // All existing names are passed as taken, so the editor rejects a duplicate name.
            var used_names = Items.Select(x => x.Config.Name).ToList();
            var dialog     = new SinusDetectorEditorViewModel(new_det, this, EditorMode.New, used_names);
            // Only an explicit true result creates the detector; false or null leaves everything
            // unchanged. The current process's main window handle is passed as owner.
            if (SinusGeneratorDialogManager.ShowDialog(dialog, Process.GetCurrentProcess().MainWindowHandle) != true) return;

            try
            {
                _selectedItemId = new_det.Id;
                _controller.Create(new_det);
            }
            catch (Exception e) { MessageBox.Show($"Controller error: {e}", "Error", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
        private void EditClick(object obj)
        {
            if (SelectedItem == null) return;

            // The editor works on a clone, so cancelling the dialog leaves the row's config
            // untouched.
            var edit  = SelectedItem.Config.Clone();
            // The selected detector's own name is left out, so keeping its current name passes
            // validation.
            var used_names     = Items.Where(x => x != SelectedItem).Select(x => x.Config.Name).ToList();
            var dialog         = new SinusDetectorEditorViewModel(edit, this, EditorMode.Edit, used_names);
            if (SinusGeneratorDialogManager.ShowDialog(dialog, Process.GetCurrentProcess().MainWindowHandle) != true) return;

            var old = SelectedItem.Config;
            // The row switches to the edited config before Update so it shows the new values at
            // once; on failure the previous config object is put back, which recomputes the row's
            // display fields again.
            SelectedItem.Config = edit;
            try
            {
                _selectedItemId = SelectedItem.Config.Id;
                _controller.Update(SelectedItem.Config);
            }
            catch (Exception e)
            {
                SelectedItem.Config = old;
                MessageBox.Show($"Controller error: {e}", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void CopyClick(object obj)
        {
            if (SelectedItem == null) return;

            var copy = SelectedItem.Config.Clone();
            // Appends "_new" so the copy does not start with the source's name. Every name in the
            // list counts as used, the source's included.
            copy.Name   += "_new";
            var used_names = Items.Select(x => x.Config.Name).ToList();
            var dialog       = new SinusDetectorEditorViewModel(copy, this, EditorMode.Copy, used_names);
            if (SinusGeneratorDialogManager.ShowDialog(dialog, Process.GetCurrentProcess().MainWindowHandle) != true) return;
            try
            {
                _selectedItemId = copy.Id;
                _controller.Create(copy);
            }
            catch (Exception e) { MessageBox.Show($"Controller error: {e}", "Error", MessageBoxButton.OK, MessageBoxImage.Error); }
        }
        private void DeleteClick(object obj)
        {
            if (SelectedItem == null) return;
            var res = MessageBox.Show(Resources.DeleteItemQuestion, Resources.Warning, MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (res != MessageBoxResult.Yes) return;
            try
            {
                // Once the list is reloaded without this id, no row matches and SelectedItem
                // becomes null.
                _selectedItemId = SelectedItem.Config.Id;
                _controller.Delete(SelectedItem.Config.Id);
            }
            catch (Exception e) { MessageBox.Show($"Controller error: {e}", "Error", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        #endregion

        /// <summary>
        /// Clearing first means a null result from Read leaves the list empty and the selection
        /// null.
        /// </summary>
        private void ReloadItems()
        {
            Items.Clear();
            var all = _controller.Read();
            // Sorted by Device descending, then Frequency ascending: with devices "B" and "A", all
            // "B" detectors come first, and within one device a 500 detector precedes a 1000 one.
            if (all != null)
                all.OrderByDescending(x => x.Device)
                   .ThenBy(x => x.Frequency)
                   .Select(x => new SinusDetector(x))
                   .ToList()
                   .ForEach(Items.Add);
            // Initial state is fetched from the provider by config id; later changes arrive
            // through StateProviderOnStateChanged.
            foreach (var det in Items)
                det.State = _stateProvider.GetState(det.Config.Id);

            // With no stored id the first row is selected; an id that matches no row leaves the
            // selection null, which disables Edit, Copy and Delete.
            SelectedItem = (_selectedItemId == null) ? Items.FirstOrDefault() : Items.FirstOrDefault(x => x.Config?.Id == _selectedItemId);
        }
    }
}
