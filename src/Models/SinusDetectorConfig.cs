using System;

namespace SinusGenerator.Models
{
    /// <summary>
    /// Listens for a tone of a frequency on a recording device, with file writing and logging.
    /// </summary>
    public class SinusDetectorConfig
    {
        public string Id        { get; set; } = Guid.NewGuid().ToString();
        public string Name      { get; set; }
        public string Device    { get; set; }
        public bool   Enabled   { get; set; }
        public int    Frequency { get; set; }
        public double Quality   { get; set; }
        public bool   Writing   { get; set; }
        public bool   Logging   { get; set; }

        /// <summary>
        /// Copies every field, Id included.
        /// </summary>
        public SinusDetectorConfig Clone() => (SinusDetectorConfig) MemberwiseClone();
    }
}
