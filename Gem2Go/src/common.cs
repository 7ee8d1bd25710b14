namespace gem2go.commons
{
    /// <summary>
    /// Type ids the server sends for the kiosk screensaver's timelines.
    /// </summary>
    public static class common
    {
        /// <summary>
        /// How a timeline splits the screen (layouttypid); 1 is the full screen, the kiosk's
        /// default layout.
        /// </summary>
        public enum kioskTimelineLayoutTypes
        {
            leftBottomRightTop1_1 = 2,
            leftBottomRightTop1_2 = 3,
            leftMiddleOfTwoCombinesToTop56RightBottom44 = 4,
            topLeftOrRightOfTwoCombinesToBottom6040BottomRight = 5,
            topLeftOrRightOfTwoCombinesToBottom4060BottomLeft = 6
        }

        /// <summary>
        /// Where a timeline item is shown in its layout (positiontypid).
        /// </summary>
        public enum kioskTimelineItemPositions
        {
            LeftOrTop = 1,
            RightOrBottom = 2,
            Bottom = 3
        }
    }
}
