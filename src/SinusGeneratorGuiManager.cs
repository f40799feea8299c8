/*
 * Exported ISinusGeneratorGuiManager that opens the generator and detector browser windows through
 * SinusGeneratorDialogManager.ShowModal. SetAudioDevices stores the recorder and playback device
 * names, and the browser view models built later receive these lists, so the lists stay empty
 * until it has been called.
 */
using D23API.Crud;
using Solrovan.Plugins;
using SinusGenerator.Managers;
using SinusGenerator.Models;
using SinusGenerator.UI.ViewModels.Dialogs;
using SinusGenerator.UI.ViewModels.Utils;
using System;
using System.Collections.Generic;

namespace SinusGenerator.UI
{
    [Exporting(typeof(ISinusGeneratorGuiManager))]
    public class SinusGeneratorGuiManager : ISinusGeneratorGuiManager
    {

        private List<string> _recorderDevices = new List<string>();
        private List<string> _playbackDevices = new List<string>();

        /// <summary>
        /// Each sequence is copied into a new list, so later changes to the caller's collections do
        /// not reach the stored names.
        /// </summary>
        public void SetAudioDevices(IEnumerable<string> recorders, IEnumerable<string> players)
        {
            _recorderDevices = new List<string>(recorders);
            _playbackDevices = new List<string>(players);
        }

        public void ShowGeneratorBrowserDialog(IntPtr owner_window, IController<SinusGeneratorConfig> controller)
        {
            // If a generator browser window is already open, ShowModal only brings it to the front
            // and this builder is not called, so device names set since then do not reach that
            // window.
            SinusGeneratorDialogManager.ShowModal(() => new SinusGeneratorBrowserViewModel(controller, _playbackDevices));
        }

        public void ShowDetectorBrowserDialog(IntPtr owner_window, IController<SinusDetectorConfig> controller, IStateProvider<SinusDetectorState> state_provider)
        {
            // The detector browser gets the controller, the state provider and the recorder names;
            // as with the generator browser, an open window is reused rather than rebuilt.
            SinusGeneratorDialogManager.ShowModal(() => new SinusDetectorBrowserViewModel(controller, state_provider, _recorderDevices));
        }
    }
}
