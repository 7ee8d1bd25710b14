namespace zentero.data
{
    /// <summary>
    /// Settings of a municipality's app build.
    /// </summary>
    public class Config
    {
        /// <summary>
        /// The app layout: the standard one or one of the individual layouts.
        /// </summary>
        public enum LayoutType
        {
            Standard = 0,
            Individuell08 = 8,
            Individuell10 = 10,
            Individuell13 = 13
        }
    }
}
