namespace Gem2Go
{
    /// <summary>
    /// The image of a list row.
    /// </summary>
    public class TorreviaImage : CachedImageFF
    {
    }
}
