/*
 * Lists sine generator configurations kept by a controller and lets the user add, edit, copy,
 * delete and toggle them. Each command opens an editor dialog or a confirmation, then calls the
 * controller's Create, Update or Delete. The controller's DataChanged event queues ReloadItems,
 * which refills Items in sorted order. The selection survives a reload through a remembered name,
 * set before each controller call, because the reload fills Items with objects returned by Read.
 * Dispose detaches the view model from the controller's event.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using CommonUtils.Annotations;
using CommonUtils.Collections;
using D23API.Crud;
using SinusGenerator.Models;
using SinusGenerator.UI.Properties;
using SinusGenerator.UI.ViewModels.Utils;
using WpfUtils.Notifiers;
using WpfUtils.Windows.BaseViewModels.Dialogs;

#endregion

namespace SinusGenerator.UI.ViewModels.Dialogs
{
    public class SinusGeneratorBrowserViewModel : BaseBrowserDialogViewModel, IDisposable
    {
        #region Constant, Static and Fields

        /// <summary>
        /// Supplies the configurations and receives every change; its DataChanged event drives the
        /// reloads.
        /// </summary>
        private readonly IController<SinusGeneratorConfig> _controller;
        private SinusGeneratorConfig _selectedItem;

        /// <summary>
        /// Name of the item to select after the next ReloadItems; null means select the first item.
        /// Items are matched by name, not by reference, because Items is refilled with the objects
        /// Read returns.
        /// </summary>
        private string _selectedItemName;

        #endregion
        #region Properties

        public sealed override string WindowTitle { get; set; }

        /// <summary>
        /// The editor's Device validation accepts only values from this collection, and AddClick
        /// preselects its first entry.
        /// </summary>
        public IReadOnlyCollection<string> PlaybackDevices { get; }

        public ResettableObservableCollection<SinusGeneratorConfig> Items { get; } =
            new ResettableObservableCollection<SinusGeneratorConfig>();

        public SinusGeneratorConfig SelectedItem
        {
            get { return _selectedItem; }

            set
            {
                _selectedItem = value;

                // Assigning null leaves the remembered name as it is, so a later reload can still
                // find the previous item.
                if (_selectedItem != null) _selectedItemName = _selectedItem.Name;

                OnPropertyChanged();
            }
        }

        #endregion
        #region Commands

        #region AddClickCommand

        /// <summary>
        ///   Возвращает комманду добавления.
        /// </summary>
        public ICommand AddClickCommand { get; }

        #endregion

        #region EditClickCommand

        /// <summary>
        ///   Возвращает комманду редактирования.
        /// </summary>
        public ICommand EditClickCommand { get; }

        #endregion

        #region CopyClickCommand

        /// <summary>
        ///   Возвращает комманду копирования.
        /// </summary>
        public ICommand CopyClickCommand { get; }

        #endregion

        #region DeleteClickCommand

        /// <summary>
        ///   Возвращает комманду удаления.
        /// </summary>
        public ICommand DeleteClickCommand { get; }

        #endregion

        #region SwitchEnabledClickCommand

        /// <summary>
        ///   Возвращает комманду переключения состояния.
        /// </summary>
        public ICommand SwitchEnabledClickCommand { get; }

        #endregion

        #endregion

        #region Command handlers

        /// <summary>
        /// Uses the item passed as the command parameter, not SelectedItem, so a row can be toggled
        /// without selecting it first. A parameter of any other type does nothing.
        /// </summary>
        private void SwitchEnabledClick(object obj)
        {
            var item = obj as SinusGeneratorConfig;

            if (item == null)
                return;

            // The flag is flipped before the update; if Update throws, it is flipped back.
            item.Enabled = !item.Enabled;

            try
            {
                // Remembered before Update so that the reload after the change selects this item
                // again.
                _selectedItemName = item.Name;
                _controller.Update(item);
            }
            catch (Exception e)
            {
                item.Enabled = !item.Enabled;
                MessageBox.Show($"Controller error: {e}", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion
        #region Construction

        /// <summary>
        /// Queues ReloadItems through BeginInvoke instead of running it inside the event handler.
        /// </summary>
        private void ControllerOnDataChanged(object sender, EventArgs e) => Dispatcher.CurrentDispatcher.BeginInvoke(new Action(ReloadItems));
        public SinusGeneratorBrowserViewModel([NotNull] IController<SinusGeneratorConfig> controller,
                                      [NotNull] IReadOnlyCollection<string>   playback_devices)
        {
            _controller = controller ?? throw new ArgumentNullException(nameof(controller));
            // The handler is removed in Dispose, when the window closes.
            _controller.DataChanged += ControllerOnDataChanged;

            PlaybackDevices = playback_devices ?? throw new ArgumentNullException(nameof(playback_devices));

            WindowTitle = Resources.SinusGenerator;

            AddClickCommand = new RelayCommand(AddClick);

            EditClickCommand = new RelayCommand(
                                                EditClick, o => SelectedItem != null);

            CopyClickCommand = new RelayCommand(
                                                CopyClick, o => SelectedItem != null);

            DeleteClickCommand = new RelayCommand(
                                                  DeleteClick, o => SelectedItem != null);

            SwitchEnabledClickCommand = new RelayCommand(SwitchEnabledClick);

            // Fills Items for the first display; _selectedItemName is still null, so the first
            // item becomes selected.
            ReloadItems();
        }

        public void Dispose() => _controller.DataChanged -= ControllerOnDataChanged;

        /// <summary>
        ///   Обработчик нажатия комманды AddClickCommand.
        /// </summary>
        private void AddClick()
        {
            var new_item = new SinusGeneratorConfig();

            // The initializer runs after the constructor has copied the blank config, so these
            // defaults replace its values, and each setter validates them. Device is null when
            // there are no playback devices, and that fails Device validation.
            var editor = new SinusGeneratorEditorViewModel(new_item, this, EditorMode.New)
            {
                Name = "Sinus",
                Frequency   = 1000,
                Enabled     = true,
                Device      = PlaybackDevices.FirstOrDefault(),
            };

            var hwnd = Process.GetCurrentProcess().MainWindowHandle;

            var result = SinusGeneratorDialogManager.ShowDialog(editor,
                                                  hwnd);

            // False or null, from cancelling or closing, leaves the controller untouched.
            if (result != true)
                return;

            try
            {
                // new_item holds the editor's values here. Its name is remembered so that the
                // reload after Create selects the new entry.
                _selectedItemName = new_item.Name;
                _controller.Create(new_item);
            }
            catch (Exception e)
            {
                // Controller errors are shown to the user and not rethrown.
                MessageBox.Show($"Controller error: {e}", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        ///   Обработчик нажатия комманды EditClickCommand.
        /// </summary>
        private void EditClick(object obj)
        {
            if (SelectedItem == null)
                return;

            // The editor gets the selected object itself, so values it writes back land in the
            // item held by Items before Update is called.
            var edit_item = SelectedItem;
            var editor    = new SinusGeneratorEditorViewModel(edit_item, this, EditorMode.Edit);

            var hwnd = Process.GetCurrentProcess().MainWindowHandle;

            var result = SinusGeneratorDialogManager.ShowDialog(editor,
                                                  hwnd);

            if (result != true)
                return;

            try
            {
                _selectedItemName = edit_item.Name;
                _controller.Update(edit_item);
            }
            catch (Exception e)
            {
                MessageBox.Show($"Controller error: {e}", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        ///   Обработчик нажатия комманды CopyClickCommand.
        /// </summary>
        private void CopyClick(object obj)
        {
            if (SelectedItem == null)
                return;

            // Works on a clone, so cancelling leaves the original unchanged. The suffix gives a
            // distinct default name, for example "Sinus" becomes "Sinus_new", and the copy is
            // created disabled unless the user changes that.
            var edit_item = SelectedItem.Clone();
            edit_item.Name += "_new";
            edit_item.Enabled = false;

            var editor = new SinusGeneratorEditorViewModel(edit_item, this, EditorMode.Copy);

            var hwnd = Process.GetCurrentProcess().MainWindowHandle;

            var result = SinusGeneratorDialogManager.ShowDialog(editor,
                                                  hwnd);

            if (result != true)
                return;

            try
            {
                _selectedItemName = edit_item.Name;
                _controller.Create(edit_item);
            }
            catch (Exception e)
            {
                MessageBox.Show($"Controller error: {e}", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        ///   Обработчик нажатия комманды DeleteClickCommand.
        /// </summary>
        private void DeleteClick(object obj)
        {
            if (SelectedItem == null)
                return;

            var result = MessageBox.Show(Resources.DeleteItemQuestion,
                                         Resources.Warning,
                                         MessageBoxButton.YesNo,
                                         MessageBoxImage.Question);

            if (result != MessageBoxResult.Yes)
                return;

            try
            {
                // Cleared so that the reload after Delete selects the first remaining item.
                _selectedItemName = null;
                _controller.Delete(SelectedItem.Id);
            }
            catch (Exception e)
            {
                MessageBox.Show($"Controller error: {e}", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void ReloadItems()
        {
            Items.Clear();

            var values = _controller.Read();

            // A null result from Read leaves the list empty. Items are sorted by Device
            // descending, then by Frequency ascending: with devices "A" and "B", all "B" items
            // come first, and within one device 500 comes before 1000.
            if (values != null)
                values.OrderByDescending(x => x.Device)
                      .ThenBy(x => x.Frequency)
                      .ToList()
                      .ForEach(Items.Add);

            // If no item has the remembered name, SelectedItem becomes null, and Edit, Copy and
            // Delete cannot run.
            if (_selectedItemName == null)
                SelectedItem = Items.FirstOrDefault();
            else
                SelectedItem = Items.FirstOrDefault(x => x.Name == _selectedItemName);
        }
        #endregion
    }
}
