namespace Gem2Go
{
    /// <summary>
    /// The filter count shown on the filter button; Value is the exact count, Text what is shown.
    /// </summary>
    public class BadgeLabel : TextLabel
    {
        public int Value { get; set; }
    }
}
