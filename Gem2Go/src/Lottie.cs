namespace Gem2Go
{
    /// <summary>
    /// Names of the weather animations the kiosk plays (embedded resources of this assembly).
    /// </summary>
    public static class Lottie
    {
        public const string Clouds_6634499 = "Gem2Go.Lottie.Clouds_6634499.json";
        public const string Mild_Rain_6634615 = "Gem2Go.Lottie.Mild_Rain_6634615.json";
        public const string Snow_6634617 = "Gem2Go.Lottie.Snow_6634617.json";
        public const string Storm_6634620 = "Gem2Go.Lottie.Storm_6634620.json";
        public const string Sun_6634624 = "Gem2Go.Lottie.Sun_6634624.json";
    }
}
