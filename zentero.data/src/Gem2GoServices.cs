namespace zentero.data
{
    /// <summary>
    /// Shared services of the data layer, reached through Singleton.
    /// </summary>
    public class Gem2GoServices
    {
        public static Gem2GoServices Singleton { get; } = new Gem2GoServices();

        /// <summary>
        /// The bonus world's default area colour.
        /// </summary>
        public Xamarin.Forms.Color GetColorRoyalBlue()
        {
            return Xamarin.Forms.Color.RoyalBlue;
        }
    }
}
