/*
 * Each colour pair is looked up by the name of the property that asks for it, and the name picks
 * the light or dark entry according to the current mode. Only ChangeMode changes that mode. It
 * writes the new colours into the app resources that already carry a palette key. It then raises
 * one PropertyChanged per key, so that bindings read the properties again, followed by one for the
 * mode itself. Finally it can run the status bar callback. There is a single shared instance, so
 * every view sees the same mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// The app's colours for the light and the dark theme. Views bind to the colour properties
    /// (GetBinding), so ChangeMode repaints them; the app resources of the same names (read by
    /// the XAML views as DynamicResource) are updated along.
    /// </summary>
    public class ThemeColor : INotifyPropertyChanged
    {
        /// <summary>
        /// Stored as int in the settings: 0 follows the device, 1 light, 2 dark.
        /// </summary>
        public enum ThemeMode
        {
            Device = 0,
            Light = 1,
            Dark = 2,
            /// <summary>
            /// Day and Night are aliases with the same values as Light and Dark, so they compare
            /// equal to them and are stored as the same ints.
            /// </summary>
            Day = Light,
            Night = Dark
        }

        /// <summary>
        /// The private constructor makes this the only instance; bindings from GetBinding all point
        /// at it.
        /// </summary>
        public static readonly ThemeColor Instance = new ThemeColor();

        /// <summary>
        /// Raised only by ChangeMode, once per palette key and once for eThemeMode.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        // name -> (light, dark)
        private static readonly Dictionary<string, Color[]> palette = new Dictionary<string, Color[]>
        {
            { nameof(ColorWhite), new[] { Color.FromHex("#FFFFFF"), Color.FromHex("#121212") } },
            { nameof(ColorBlack), new[] { Color.FromHex("#000000"), Color.FromHex("#FFFFFF") } },
            { nameof(White), new[] { Color.FromHex("#FFFFFF"), Color.FromHex("#FFFFFF") } },
            { nameof(Black), new[] { Color.FromHex("#000000"), Color.FromHex("#000000") } },
            { nameof(ColorBackgroundEven), new[] { Color.FromHex("#F6F6F6"), Color.FromHex("#1E1E1E") } },
            { nameof(ColorBackgroundOdd), new[] { Color.FromHex("#EDEDED"), Color.FromHex("#262626") } },
            { nameof(ColorDetailText), new[] { Color.FromHex("#6B6B6B"), Color.FromHex("#C8C8C8") } },
            { nameof(ColorDetailBackgroundTitle), new[] { Color.FromHex("#6B6B6B"), Color.FromHex("#3A3A3A") } },
            { nameof(ColorDetailHeaderBackground), new[] { Color.FromHex("#EDEDED"), Color.FromHex("#262626") } },
            { nameof(ColorListArrow), new[] { Color.FromHex("#6B6B6B"), Color.FromHex("#B0B0B0") } },
            { nameof(ColorListAlwayWhite), new[] { Color.FromHex("#FFFFFF"), Color.FromHex("#FFFFFF") } },
            { nameof(ColorAction), new[] { Color.FromHex("#E00034"), Color.FromHex("#FF4D6D") } },
            { nameof(ColorActionBar), new[] { Color.FromHex("#E00034"), Color.FromHex("#8C0020") } },
            { nameof(ColorActionBarText), new[] { Color.FromHex("#FFFFFF"), Color.FromHex("#FFFFFF") } },
            { nameof(ColorNavBarInaktiv), new[] { Color.FromHex("#757575"), Color.FromHex("#9E9E9E") } },
            { nameof(ColorHighlightFilterAction), new[] { Color.FromHex("#E00034"), Color.FromHex("#FF4D6D") } },
            { nameof(ColorHighlightFilterInaktiv), new[] { Color.FromHex("#DBDBDB"), Color.FromHex("#3A3A3A") } },
            { nameof(ColorDeactivated), new[] { Color.FromHex("#BDBDBD"), Color.FromHex("#5A5A5A") } },
            { nameof(ColorRed), new[] { Color.FromHex("#D32F2F"), Color.FromHex("#EF5350") } },
            { nameof(ColorGreen), new[] { Color.FromHex("#388E3C"), Color.FromHex("#66BB6A") } },
            { nameof(ColorWeltMainColor), new[] { Color.FromHex("#E00034"), Color.FromHex("#FF4D6D") } },
            { nameof(BonusweltColor), new[] { Color.FromHex("#7F6000"), Color.FromHex("#BE9E55") } },
            { nameof(ColorBonusWeltMainColor), new[] { Color.FromHex("#7F6000"), Color.FromHex("#BE9E55") } },
            { nameof(ColorBonusWeltMainDetailTextColor), new[] { Color.FromHex("#7F6000"), Color.FromHex("#BE9E55") } },
            { nameof(ColorBonusActionRed), new[] { Color.FromHex("#C62828"), Color.FromHex("#EF5350") } },
            { nameof(ColorBonusActionGreen), new[] { Color.FromHex("#2E7D32"), Color.FromHex("#66BB6A") } },
            { nameof(ColorBonusWeltCouponAktiv), new[] { Color.FromHex("#7F6000"), Color.FromHex("#BE9E55") } },
            { nameof(ColorBonusWeltCouponEinloesbar), new[] { Color.FromHex("#2E7D32"), Color.FromHex("#66BB6A") } },
            { nameof(ColorBonusWeltCouponEingeloest), new[] { Color.FromHex("#9E9E9E"), Color.FromHex("#757575") } },
            { nameof(ColorBonusWeltCouponInaktiv), new[] { Color.FromHex("#BDBDBD"), Color.FromHex("#5A5A5A") } },
            { nameof(GemInfoColor), new[] { Color.FromHex("#646F02"), Color.FromHex("#A5B32A") } },
            { nameof(TalberexWeltColor), new[] { Color.FromHex("#0076D1"), Color.FromHex("#4DA3E6") } },
            { nameof(TelteviaWeltColor), new[] { Color.FromHex("#00A19A"), Color.FromHex("#4DC4BE") } },
            { nameof(ColorVMAgree), new[] { Color.FromHex("#388E3C"), Color.FromHex("#66BB6A") } },
            { nameof(ColorVMDisagree), new[] { Color.FromHex("#D32F2F"), Color.FromHex("#EF5350") } },
            { nameof(ColorVMMaybe), new[] { Color.FromHex("#F9A825"), Color.FromHex("#FFCA28") } },
        };

        private ThemeColor()
        {
        }

        /// <summary>
        /// Starts as Light, so colours read before any ChangeMode call are the light ones.
        /// </summary>
        public ThemeMode eThemeMode { get; private set; } = ThemeMode.Light;

        private bool IsDark
        {
            // Only Dark (or its alias Night) selects the dark column; Light and Device both read
            // index 0.
            get { return eThemeMode == ThemeMode.Dark; }
        }

        private Color Get([CallerMemberName] string name = null)
        {
            // CallerMemberName fills name with the calling property's name, so that name must
            // exist as a palette key or the lookup throws KeyNotFoundException; in dark mode
            // ColorAction returns palette["ColorAction"][1], #FF4D6D.
            return palette[name][IsDark ? 1 : 0];
        }

        /// <summary>
        /// Each property's name is its palette key; the dictionary uses nameof on these properties,
        /// so renaming one renames its key too.
        /// </summary>
        public Color ColorWhite => Get();
        public Color ColorBlack => Get();
        public Color White => Get();
        public Color Black => Get();
        public Color ColorBackgroundEven => Get();
        public Color ColorBackgroundOdd => Get();
        public Color ColorDetailText => Get();
        public Color ColorDetailBackgroundTitle => Get();
        public Color ColorDetailHeaderBackground => Get();
        public Color ColorListArrow => Get();
        public Color ColorListAlwayWhite => Get();
        public Color ColorAction => Get();
        public Color ColorActionBar => Get();
        public Color ColorActionBarText => Get();
        public Color ColorNavBarInaktiv => Get();
        public Color ColorHighlightFilterAction => Get();
        public Color ColorHighlightFilterInaktiv => Get();
        public Color ColorDeactivated => Get();
        public Color ColorRed => Get();
        public Color ColorGreen => Get();
        public Color ColorWeltMainColor => Get();
        public Color BonusweltColor => Get();
        public Color ColorBonusWeltMainColor => Get();
        public Color ColorBonusWeltMainDetailTextColor => Get();
        public Color ColorBonusActionRed => Get();
        public Color ColorBonusActionGreen => Get();
        public Color ColorBonusWeltCouponAktiv => Get();
        public Color ColorBonusWeltCouponEinloesbar => Get();
        public Color ColorBonusWeltCouponEingeloest => Get();
        public Color ColorBonusWeltCouponInaktiv => Get();
        public Color GemInfoColor => Get();
        public Color TalberexWeltColor => Get();
        public Color TelteviaWeltColor => Get();
        public Color ColorVMAgree => Get();
        public Color ColorVMDisagree => Get();
        public Color ColorVMMaybe => Get();

        /// <summary>
        /// How long loaded images stay in the cache.
        /// </summary>
        public TimeSpan ImageCacheDays => TimeSpan.FromDays(30);

        /// <summary>
        /// A binding to the named property of this instance; it follows theme changes.
        /// </summary>
        public Binding GetBinding<T>(string propertyName)
        {
            // T is not used; this overload returns the same binding as the non-generic one.
            return GetBinding(propertyName);
        }

        public Binding GetBinding(string propertyName)
        {
            // The explicit source makes the binding ignore the target's BindingContext; OneWay
            // lets theme changes flow to the view and nothing back. The path is the property name,
            // e.g. "ColorAction".
            return new Binding(propertyName, BindingMode.OneWay, source: this);
        }

        /// <summary>
        /// Switches the theme: every bound colour and the app resources of the same names change.
        /// Device counts as light (the caller resolves the device's dark mode first). force
        /// repaints even when the mode stays; changeStatusBar recolours the platform's bars.
        /// </summary>
        public void ChangeMode(ThemeMode mode, bool force = false, bool changeStatusBar = true)
        {
            // Calling ChangeMode(Dark) twice returns at once the second time; ChangeMode(Dark,
            // force: true) repaints again with the same mode.
            if (mode == eThemeMode && !force)
                return;

            // Set before the loop so that IsDark below, and Get in handlers reacting to the
            // events, already see the new mode.
            eThemeMode = mode;

            // Null when there is no current Application; then no resources change, but the
            // property notifications still go out.
            var resources = Application.Current?.Resources;
            foreach (var entry in palette)
            {
                // Only keys the resources already hold are overwritten; a palette colour missing
                // from the resources is not added there.
                if (resources != null && resources.TryGetValue(entry.Key, out _))
                {
                    // Index 1 is the dark colour, 0 the light one, the same choice Get makes.
                    resources[entry.Key] = entry.Value[IsDark ? 1 : 0];
                }
                // Raised for every key whether or not a resource existed, so views bound through
                // GetBinding update even without a matching resource.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(entry.Key));
            }
            // Announced after all colours, so a handler reacting to the mode change sees the
            // colour properties already switched.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(eThemeMode)));

            if (changeStatusBar)
            {
                // Runs after the colours have changed; when no callback is set, nothing happens.
                App.ChangeStatusBarTheme?.Invoke();
            }
        }
    }
}
