namespace Gem2Go
{
    /// <summary>
    /// Capture Quality
    /// </summary>
    public enum CaptureQuality
    {
        /// <summary>
        /// Smallest resolution
        /// </summary>
        Lowest,
        /// <summary>
        /// Low resolution
        /// </summary>
        Low,
        /// <summary>
        /// Medium resolution
        /// </summary>
        Medium,
        /// <summary>
        /// High resolution
        /// </summary>
        High,
        /// <summary>
        /// Highest resolution supported
        /// </summary>
        Highest
    }
}
