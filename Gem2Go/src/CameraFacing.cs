namespace Gem2Go
{
    /// <summary>
    /// Camera facing values
    /// </summary>
    public enum CameraFacing
    {
        /// <summary>
        /// Camera on the back of the device
        /// </summary>
        Back,

        /// <summary>
        /// Camera on the front of the device
        /// </summary>
        Front
    }
}
