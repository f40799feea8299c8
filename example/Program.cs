// The host's part, not the product: loads the plug-in as the host program would and hands it
// the devices and the in-memory stores.
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using SinusGenerator.Managers;
using SinusGenerator.Models;
using Solrovan.Plugins;

namespace SinusGenerator.Example
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var application = new Application();

            // Takes the first type in the assembly whose Exporting attribute names
            // ISinusGeneratorGuiManager. First throws if no type does.
            var manager_type = Assembly.Load("SinusGenerator.UI").GetTypes()
                                       .First(x => x.GetCustomAttributes<ExportingAttribute>()
                                                    .Any(a => a.ContractType == typeof(ISinusGeneratorGuiManager)));
            // Needs a public parameterless constructor on the exported type.
            var manager      = (ISinusGeneratorGuiManager) Activator.CreateInstance(manager_type);

            // Device names go in before any dialog opens, the order the interface describes.
            manager.SetAudioDevices(new[] { "Microphone", "Line in" }, new[] { "Speakers", "Headphones" });

            // The two lambdas read and write a config's Id for the store.
            var generators = new MemoryController<SinusGeneratorConfig>(
                x => x.Id, (x, id) => x.Id = id,
                new SinusGeneratorConfig { Name = "Sinus",      Device = "Speakers",   Frequency = 1000, Level = -6,  Enabled = true },
                new SinusGeneratorConfig { Name = "Sinus_low",  Device = "Headphones", Frequency = 440,  Level = -12 });
            var detectors = new MemoryDetectors(
                new SinusDetectorConfig  { Name = "Detector",   Device = "Microphone", Frequency = 1000, Quality = 0.999, Enabled = true },
                new SinusDetectorConfig  { Name = "Detector_2", Device = "Line in",    Frequency = 440,  Quality = 0.9,   Logging = true });

            manager.ShowGeneratorBrowserDialog(IntPtr.Zero, generators);
            // One store serves as both the detector controller and the state provider for the same
            // items.
            manager.ShowDetectorBrowserDialog(IntPtr.Zero, detectors, detectors);

            // Starts the WPF message loop that the dialogs shown above run in.
            application.Run();
        }
    }
}
