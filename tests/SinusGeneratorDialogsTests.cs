/*
 * Tests drive the generator editor and browser view models through an in-memory controller,
 * covering per-field validation errors, the browser's list order and first selection, and name
 * clashes by editor mode. They also check that OK writes back and closes only when every field is
 * valid. Each test builds a fresh browser from config objects, and editors read the browser's
 * items to check names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using D23API.Crud;
using SinusGenerator.Models;
using SinusGenerator.UI.Properties;
using SinusGenerator.UI.ViewModels.Dialogs;
using SinusGenerator.UI.ViewModels.Utils;
using Xunit;

namespace SinusGenerator.UI.Tests
{
    /// <summary>
    /// The host hands the browser a controller; this one keeps the items in memory.
    /// </summary>
    internal class MemoryController : IController<SinusGeneratorConfig>
    {
        /// <summary>
        /// Read hands out a new list each time, but it holds the same config objects, so an edit
        /// made to a read item shows in the store.
        /// </summary>
        private readonly List<SinusGeneratorConfig> _items;

        public MemoryController(params SinusGeneratorConfig[] items) => _items = items.ToList();

        public event EventHandler DataChanged;

        public IEnumerable<SinusGeneratorConfig> Read() => _items.ToList();

        public void Create(SinusGeneratorConfig item) { _items.Add(item); DataChanged?.Invoke(this, EventArgs.Empty); }

        /// <summary>
        /// Update stores nothing and only raises DataChanged. An item passed in changes the store
        /// only if it is already one of the listed objects.
        /// </summary>
        public void Update(SinusGeneratorConfig item) => DataChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Removes every item with that id, duplicates included, then raises DataChanged even when
        /// nothing matched.
        /// </summary>
        public void Delete(string id) { _items.RemoveAll(x => x.Id == id); DataChanged?.Invoke(this, EventArgs.Empty); }
    }

    public class SinusGeneratorDialogsTests
    {
        /// <summary>
        /// Only these names count as devices, so "Line out" in the first test is refused.
        /// </summary>
        private static readonly string[] _devices = { "Speakers", "Headphones" };

        /// <summary>
        /// Level -6 is valid, so only the fields a test changes can give errors.
        /// </summary>
        private static SinusGeneratorConfig Config(string name, string device, int frequency) =>
            new SinusGeneratorConfig { Name = name, Device = device, Frequency = frequency, Level = -6 };

        private static SinusGeneratorBrowserViewModel Browser(params SinusGeneratorConfig[] items) =>
            new SinusGeneratorBrowserViewModel(new MemoryController(items), _devices);

        private static List<string> Errors(SinusGeneratorEditorViewModel editor, string property_name) =>
            editor.GetErrors(property_name).Cast<string>().ToList();

        [Fact]
        public void EditorReportsEachFieldErrorAndClearsItWhenFixed()
        {
            // "New" does not clash with the browser's "Sinus", so the editor starts with no
            // errors.
            var editor = new SinusGeneratorEditorViewModel(Config("New", "Speakers", 1000), Browser(Config("Sinus", "Speakers", 1000)), EditorMode.New);
            Assert.False(editor.HasErrors);

            // A name of only whitespace is treated as empty.
            editor.Name = " ";
            Assert.Equal(new[] { Resources.NameCannotBeEmpty }, Errors(editor, nameof(editor.Name)));
            // In New mode a name already in the browser is a clash.
            editor.Name = "Sinus";
            Assert.Equal(new[] { Resources.ThisNameIsAlreadyInUse }, Errors(editor, nameof(editor.Name)));
            editor.Device = "Line out";
            Assert.Equal(new[] { Resources.DeviceIsNotSelect }, Errors(editor, nameof(editor.Device)));
            editor.Frequency = 0;
            Assert.Equal(new[] { Resources.FrequencyMustBeMoreThanZero }, Errors(editor, nameof(editor.Frequency)));
            // 0.5 is above zero and refused, while 0 on the later line is accepted.
            editor.Level = 0.5;
            Assert.Equal(new[] { Resources.LevelMustBeLowerOrEqualThanZero }, Errors(editor, nameof(editor.Level)));

            // Setting each field to a valid value clears its own error, so HasErrors turns false.
            editor.Name      = "Other";
            editor.Device    = "Headphones";
            editor.Frequency = 440;
            editor.Level     = 0;
            Assert.False(editor.HasErrors);
        }

        [Fact]
        public void BrowserListsByDeviceDescendingThenFrequencyAndSelectsTheFirst()
        {
            var browser = Browser(Config("A", "Headphones", 2000), Config("B", "Speakers", 1000),
                                  Config("C", "Speakers", 500),    Config("D", "Headphones", 100));

            // Devices sort descending by name, so Speakers comes before Headphones. Within each
            // device frequency rises: Speakers gives 500 C, then 1000 B, and Headphones gives 100
            // D, then 2000 A.
            Assert.Equal(new[] { "C", "B", "D", "A" }, browser.Items.Select(x => x.Name));
            Assert.Equal("C", browser.SelectedItem.Name);
        }

        [Fact]
        public void EditModeAcceptsTheItemsOwnNameWhereCopyModeRefusesIt()
        {
            var browser = Browser(Config("Sinus", "Speakers", 1000));

            var edit = new SinusGeneratorEditorViewModel(browser.Items[0], browser, EditorMode.Edit);
            // Clone copies the Id too, so the two editors differ only in mode, and the clash check
            // follows the mode.
            var copy = new SinusGeneratorEditorViewModel(browser.Items[0].Clone(), browser, EditorMode.Copy);

            Assert.Empty(Errors(edit, nameof(edit.Name)));
            Assert.Equal(new[] { Resources.ThisNameIsAlreadyInUse }, Errors(copy, nameof(copy.Name)));
        }

        [Fact]
        public void OkWritesTheFieldsBackOnlyWhenNoFieldHasAnError()
        {
            var browser = Browser(Config("Sinus", "Speakers", 1000));
            var item    = browser.Items[0];
            var editor  = new SinusGeneratorEditorViewModel(item, browser, EditorMode.Edit);
            var results = new List<bool?>();
            // Each Close call appends its dialog result, so an empty list means the editor never
            // asked to close.
            editor.CloseRequested += results.Add;

            editor.Name      = "Renamed";
            editor.Frequency = 0;
            // Frequency 0 is invalid, so OK writes neither field back and does not close.
            editor.OkCommand.Execute(null);
            Assert.Equal("Sinus", item.Name);
            Assert.Empty(results);

            editor.Frequency = 440;
            // Once the frequency is fixed, OK writes both fields into the same item object and
            // closes once with true.
            editor.OkCommand.Execute(null);
            Assert.Equal(("Renamed", 440), (item.Name, item.Frequency));
            Assert.Equal(new bool?[] { true }, results);
        }
    }
}
