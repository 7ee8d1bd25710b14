// Stands in for Xamarin.Essentials.ColorConverters: reads #RGB, #ARGB, #RRGGBB and #AARRGGBB.
using System;
using System.Drawing;
using System.Globalization;

namespace Xamarin.Essentials
{
    public static class ColorConverters
    {
        public static Color FromHex(string hex)
        {
            if (string.IsNullOrEmpty(hex))
                return Color.Empty;
            var h = hex.TrimStart('#');
            if (h.Length == 3 || h.Length == 4)
            {
                var wide = new char[h.Length * 2];
                for (var i = 0; i < h.Length; i++)
                    wide[2 * i] = wide[2 * i + 1] = h[i];
                h = new string(wide);
            }
            if (h.Length == 6)
                h = "FF" + h;
            if (h.Length != 8 || !uint.TryParse(h, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var argb))
                return Color.Empty;
            return Color.FromArgb(unchecked((int)argb));
        }
    }
}
