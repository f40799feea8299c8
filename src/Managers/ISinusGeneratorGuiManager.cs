using D23API.Crud;
using SinusGenerator.Models;
using System;
using System.Collections.Generic;

namespace SinusGenerator.Managers
{
    /// <summary>
    /// What the host calls on the plug-in: the device names, then the browser dialogs.
    /// </summary>
    public interface ISinusGeneratorGuiManager
    {
        void SetAudioDevices(IEnumerable<string> recorders, IEnumerable<string> players);

        void ShowGeneratorBrowserDialog(IntPtr owner_window, IController<SinusGeneratorConfig> controller);

        void ShowDetectorBrowserDialog(IntPtr owner_window, IController<SinusDetectorConfig> controller, IStateProvider<SinusDetectorState> state_provider);
    }
}
