namespace SinusGenerator.Models
{
    /// <summary>
    /// The live state of a detector.
    /// </summary>
    public class SinusDetectorState
    {
        public enum States
        {
            Wait,
            FileWrite,
            Detect
        }

        public States State   { get; set; }
        public bool   Writing { get; set; }

        public SinusDetectorState Clone() => (SinusDetectorState) MemberwiseClone();
    }
}
