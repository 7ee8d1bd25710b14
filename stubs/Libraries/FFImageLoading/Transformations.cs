// Stands in for FFImageLoading.Transformations: each transformation keeps its settings; images are shown untransformed.
using System.Globalization;
using System.Linq;

namespace FFImageLoading.Work
{
    /// <summary>
    /// Each class records its settings and builds Key from them; FFImageLoading's ITransformation
    /// also transforms the bitmap, which this one cannot, and LoadingPriority lists only two of the
    /// library's levels.
    /// </summary>
    public interface ITransformation
    {
        /// <summary>Names the transformation and its settings.</summary>
        string Key { get; }
    }

    public enum LoadingPriority
    {
        Lowest = -100,
        Normal = 0
    }
}

namespace FFImageLoading.Transformations
{
    using FFImageLoading.Work;

    public class RoundedTransformation : ITransformation
    {
        public RoundedTransformation(double radius) => Radius = radius;
        public double Radius { get; }
        public string Key => string.Format(CultureInfo.InvariantCulture, "RoundedTransformation,radius={0}", Radius);
    }

    public class BlurredTransformation : ITransformation
    {
        public BlurredTransformation(double radius) => Radius = radius;
        public double Radius { get; }
        public string Key => string.Format(CultureInfo.InvariantCulture, "BlurredTransformation,radius={0}", Radius);
    }

    public class ColorFillTransformation : ITransformation
    {
        public ColorFillTransformation(string hexColor) => HexColor = hexColor;
        public string HexColor { get; }
        public string Key => "ColorFillTransformation,hexColor=" + HexColor;
    }

    public class TintTransformation : ITransformation
    {
        public TintTransformation(string hexColor) => HexColor = hexColor;
        public string HexColor { get; }
        public bool EnableSolidColor { get; set; }
        public string Key => "TintTransformation,hexColor=" + HexColor + ",solid=" + EnableSolidColor;
    }

    public class ColorSpaceTransformation : ITransformation
    {
        public ColorSpaceTransformation(float[][] rgbawMatrix) => RGBAWMatrix = rgbawMatrix;
        public float[][] RGBAWMatrix { get; }
        public string Key => "ColorSpaceTransformation,matrix=" + string.Join(";", RGBAWMatrix.Select(row => string.Join(",", row.Select(v => v.ToString(CultureInfo.InvariantCulture)))));
    }
}
