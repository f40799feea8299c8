using System;

namespace SinusGenerator.Models
{
    /// <summary>
    /// A tone of a frequency and level played on a playback device.
    /// </summary>
    public class SinusGeneratorConfig
    {
        public string Id        { get; set; } = Guid.NewGuid().ToString();
        public string Name      { get; set; }
        public string Device    { get; set; }
        public bool   Enabled   { get; set; }
        public int    Frequency { get; set; }
        public double Level     { get; set; }

        /// <summary>
        /// Copies every field, Id included.
        /// </summary>
        public SinusGeneratorConfig Clone() => (SinusGeneratorConfig) MemberwiseClone();
    }
}
