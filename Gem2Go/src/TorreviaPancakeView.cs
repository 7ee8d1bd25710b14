/*
 * Thin subclasses of PancakeView types. TorreviaPancake and TorreviaDropShadow add nothing beyond
 * their base constructors. TorreviaBorder adds its own drawing-style enum and a property that
 * converts both ways to the base DrawingStyle, so callers can set border placement without the
 * library's enum.
 */
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace Gem2Go
{
    public class TorreviaPancake: PancakeView
    {
        public TorreviaPancake(): base()
        {
        }
    }

    public class TorreviaBorder : Border
    {
        #region Public Classes
        /// <summary>
        /// Mirrors the three base drawing styles one to one, with the same names.
        /// </summary>
        public enum TorreviaBorderDrawingStyle
        {
            Inside,
            Outside,
            Centered
        }
        #endregion

        #region CTOR
        public TorreviaBorder() : base()
        {

        }
        #endregion

        /// <summary>
        /// Reads and writes the base DrawingStyle directly, so both properties always agree and
        /// there is no separate state.
        /// </summary>
        public TorreviaBorderDrawingStyle TorreviaDrawingStyle
        {
            get
            {
                switch (this.DrawingStyle)
                {
                    case BorderDrawingStyle.Inside:
                        return TorreviaBorderDrawingStyle.Inside;
                        case BorderDrawingStyle.Outside:
                        return TorreviaBorderDrawingStyle.Outside;
                        case BorderDrawingStyle.Centered:
                        return TorreviaBorderDrawingStyle.Centered;
                    // Any base value outside the three named cases reads as Inside.
                    default:
                        return TorreviaBorderDrawingStyle.Inside;
                }
            }
            set
            {
                switch (value)
                {
                    case TorreviaBorderDrawingStyle.Inside:
                        this.DrawingStyle = BorderDrawingStyle.Inside;
                        break;
                    case TorreviaBorderDrawingStyle.Outside:
                        this.DrawingStyle = BorderDrawingStyle.Outside;
                        break;
                    case TorreviaBorderDrawingStyle.Centered:
                        this.DrawingStyle = BorderDrawingStyle.Centered;
                        break;
                    // A value outside the three named members, such as one cast from an integer,
                    // leaves DrawingStyle unchanged.
                    default:
                        break;
                }
            }

        }
    }

    public class TorreviaDropShadow : DropShadow
    {
        public TorreviaDropShadow()
        {

        }
    }
}
