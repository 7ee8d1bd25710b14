/*
 * Central source of the sizes, fonts, colours and prebuilt views the layouts use, all held in
 * static state. The platform writes the portrait and current screen sizes. From these, scale
 * derives a factor between 0.75 and 2.5 that getLayoutWidth, getLayoutHeight, setLayoutImage and
 * every text size multiply by, and reduzeFaktor shrinks all of them together. Labels are built
 * from a per-kind spec whose colour is the name of a ThemeColor property, and that colour is
 * bound. getLayoutColor, by contrast, returns the theme's value at call time. Anything sized
 * before the platform reports the display uses the 360 x 640 defaults.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// Sizes, labels and colours of the layouts. The platform sets the display size; every size
    /// given here is scaled with the app container (a 360 wide portrait screen is 1:1), text
    /// sizes also with the user's font factor. reduzeFaktor shrinks the app for the accessible
    /// kiosk layout, which then sits at MainTranslationX/Y.
    /// </summary>
    public static class LayoutSettings
    {
        /// <summary>
        /// Each value selects a LabelSpec in getLabelSpec. Dummy is the only value without its own
        /// case, so it gets the fallback of size 15, regular font, in the theme's black.
        /// </summary>
        public enum LabelLayout
        {
            Dummy,
            Description,
            SubDescription,
            Note,
            ArrowLabel,
            LineLabel,
            ActionCenter,
            ActionCenterText,
            IconActionBarMark,
            InhaltDetailText,
            HeaderImageListPlazierung,
            LabelActionInfoSheetMeldung,
            LabelActionInfoSheetMeldungBig,
            LabelActionInfoSheetMeldungRegular,
            LabelActionInfoSheetMeldungSmall,
            LabelActionSubmit,
            LabelBonusScannerSwitch,
            LabelBonusworldHeaderDetails,
            LabelDetailAction,
            LabelDetailHeaderBlock,
            LabelDetailHeaderBlockFrameBonus,
            LabelDetailHeaderSubTitle,
            LabelDetailHeaderSubTitleBonus,
            LabelDetailHeaderTitle,
            LabelDetailHeaderTitleBonus,
            LabelDetailTextErklärung,
            LabelDetailViewBoard,
            LabelDetailViewName,
            LabelDetailViewNewContactBlock,
            LabelDetailViewTable,
            LabelDetailViewTableBold,
            LabelDetailViewText,
            LabelDetailViewTextBold,
            LabelDetailViewTextBoldLinkerPopup,
            LabelFavoriteView,
            LabelFilterActionLarger,
            LabelFontAwesomeRegularSubList,
            LabelFontAwesomeSolidSubList,
            LabelFormInputLabel,
            LabelFotoOverlay,
            LabelGemeindeStart,
            LabelGemeindeStartTopUsed,
            LabelGemeindeStartWetter,
            LabelGemeindekarte,
            LabelGewinnspielFotoHeader,
            LabelHeaderImageFoto,
            LabelHighlightHeaderSubTitle,
            LabelHighlightHeaderTitle,
            LabelInstanceHeader,
            LabelKioskGemeindeName,
            LabelKioskScreensaverVeranstaltungHeader,
            LabelKioskVeranstaltungHeader,
            LabelListCoins,
            LabelListDateItem,
            LabelListHeader,
            LabelListHeaderTitleBonus,
            LabelListItem,
            LabelListItemTitle,
            LabelListItemWorlds,
            LabelListRankingItem,
            LabelListSubItem,
            LabelListSubItemItalic,
            LabelMenuGroup,
            LabelMenuItem,
            LabelNotificationDate,
            LabelNotificationSubTitle,
            LabelNotificationText,
            LabelNotificationTitle,
            LabelQrCodeScanner,
            LabelRatingSolidStar,
            LabelStatusBar
        }

        /// <summary>
        /// getFontAwesomeIconsLabel reads these names as strings: the words Light or Solid pick the
        /// font style, and the name's ending picks size and colour. Renaming a value therefore
        /// changes how its icon looks.
        /// </summary>
        public enum IconTextLabelLayout
        {
            IconTextLabelFontAwesomeLightAction,
            IconTextLabelFontAwesomeLightActionClose,
            IconTextLabelFontAwesomeLightActionGridIcon,
            IconTextLabelFontAwesomeLightBigAction,
            IconTextLabelFontAwesomeLightBigIcon,
            IconTextLabelFontAwesomeLightListIcon,
            IconTextLabelFontAwesomeLightListIconLarge,
            IconTextLabelFontAwesomeLightMapIconStatic,
            IconTextLabelFontAwesomeLightSettings,
            IconTextLabelFontAwesomeRegularAction,
            IconTextLabelFontAwesomeRegularActionGridIcon,
            IconTextLabelFontAwesomeRegularActionReadMore,
            IconTextLabelFontAwesomeRegularActionRight,
            IconTextLabelFontAwesomeRegularBackButton,
            IconTextLabelFontAwesomeRegularBottomBar,
            IconTextLabelFontAwesomeRegularCircleMisc,
            IconTextLabelFontAwesomeRegularListIconLarge,
            IconTextLabelFontAwesomeRegularLoginIcon,
            IconTextLabelFontAwesomeSolidAction,
            IconTextLabelFontAwesomeSolidActionClose,
            IconTextLabelFontAwesomeSolidBigAction,
            IconTextLabelFontAwesomeSolidBottomBar,
            IconTextLabelFontAwesomeSolidListIcon,
            IconTextLabelFontAwesomeSolidNFCIcon,
            IconTextLabelFontAwesomeSolidNewContactBlock,
            IconTextLabelFontAwesomeSolidReactionBadge
        }

        /// <summary>
        /// Base widths for a 360 wide portrait screen, multiplied by scale in getLayoutWidth.
        /// HotButton is the exception and returns a proportion.
        /// </summary>
        public enum LayoutWidth
        {
            BotTopButtonContainer,
            ContentSpacingLeft,
            ContentSpacingRight,
            HotButton,
            ListIcon,
            ListImage,
            ListImagePlaceholder,
            ListImageWithSpaceing,
            ListSwitch,
            ListWidthIcons,
            MenuImage
        }

        /// <summary>
        /// Base heights, multiplied by scale. DetailImage, ImageHighLight and ImageThird follow the
        /// screen width instead, and HotButton is a proportion.
        /// </summary>
        public enum LayoutHeight
        {
            ActionRow,
            BottomSheetBar,
            DetailHeader,
            DetailImage,
            DetailSpacingBot,
            DetailSpacingTop,
            HotButton,
            ImageHighLight,
            ImageThird,
            ListImage,
            ListItem,
            ListSpacingTop,
            MenuGroupBot,
            MenuGroupTop,
            SearchStack,
            TopBottomBar,
            TopBottomBarByOrientation
        }

        /// <summary>
        /// Mapped to the current ThemeColor values by getLayoutColor. PinkLight and PinkDark are
        /// fixed values that do not come from the theme.
        /// </summary>
        public enum LayoutColor
        {
            BackgroundTitle2,
            ColorAction,
            ColorBlack,
            ColorDetailBackgroundTitle,
            ColorDetailText,
            ColorWhite,
            ImageBorderColor,
            PinkDark,
            PinkLight,
            TextColor2
        }

        /// <summary>
        /// Each value gives setLayoutImage a base size and an aspect.
        /// </summary>
        public enum LayoutImage
        {
            ActionGridButton,
            ActionHotButton,
            ActionReadMore,
            BadgeIcon,
            CircleMisc,
            ExtLogo,
            ListImage,
            ListImageWithCorners,
            MapIconsStatic,
            ProImageList,
            SubListImage,
            TopBotBarImage
        }

        #region sizes of the device
        /// <summary>
        /// Display pixels per layout unit.
        /// </summary>
        public static double appDisplayDensity = 1;

        /// <summary>
        /// Portrait defaults that the platform overwrites. Until then, every size is computed as if
        /// the screen were 360 x 640.
        /// </summary>
        private static double _appContainerWidth = 360;
        private static double _appContainerHeight = 640;
        /// <summary>
        /// Zero means "not reported yet". The Current getters then fall back to the portrait size.
        /// </summary>
        private static double _appContainerWidthCurrent;
        private static double _appContainerHeightCurrent;

        /// <summary>
        /// Width of the app in portrait, reduced by reduzeFaktor.
        /// </summary>
        public static double appContainerWidth
        {
            // For example, with a portrait width of 360 and reduzeFaktor 0.8, this returns 288.
            // The setter stores the unreduced value.
            get { return _appContainerWidth * reduzeFaktor; }
            set { _appContainerWidth = value; }
        }

        /// <summary>
        /// Height of the app in portrait, reduced by reduzeFaktor.
        /// </summary>
        public static double appContainerHeight
        {
            get { return _appContainerHeight * reduzeFaktor; }
            set { _appContainerHeight = value; }
        }

        /// <summary>
        /// The raw portrait width, for callers that must ignore the kiosk reduction.
        /// </summary>
        public static double appContainerWidthWithoutFaktor
        {
            get { return _appContainerWidth; }
        }

        public static double appContainerHeightWithoutFaktor
        {
            get { return _appContainerHeight; }
        }

        /// <summary>
        /// Width of the screen in its current orientation (the portrait width until the platform
        /// reports another).
        /// </summary>
        public static double appContainerWidthCurrent
        {
            // Any value of zero or below counts as unset, so the portrait width stands in.
            get { return _appContainerWidthCurrent > 0 ? _appContainerWidthCurrent : _appContainerWidth; }
            set { _appContainerWidthCurrent = value; }
        }

        /// <summary>
        /// Same fallback as the width: a height of zero or below gives the portrait height.
        /// </summary>
        public static double appContainerHeightCurrent
        {
            get { return _appContainerHeightCurrent > 0 ? _appContainerHeightCurrent : _appContainerHeight; }
            set { _appContainerHeightCurrent = value; }
        }

        /// <summary>
        /// The current size with the kiosk reduction applied. scale, menuFaktor and the
        /// width-derived heights all build on this.
        /// </summary>
        public static double appContainerWidthCurrentWithFaktor
        {
            get { return appContainerWidthCurrent * reduzeFaktor; }
        }

        public static double appContainerHeightCurrentWithFaktor
        {
            get { return appContainerHeightCurrent * reduzeFaktor; }
        }

        /// <summary>
        /// An alias of the current size, without reduzeFaktor, so it always gives the full screen
        /// even when the app is reduced.
        /// </summary>
        public static double screenWidth
        {
            get { return appContainerWidthCurrent; }
        }

        public static double screenHeight
        {
            get { return appContainerHeightCurrent; }
        }

        /// <summary>
        /// An offset that puts a view outside the visible area.
        /// </summary>
        public static double appContainerOutOfBounds
        {
            // Twice the larger side. On 360 x 640 this is 1280, so a view moved by this amount
            // lies past either edge in either orientation.
            get { return 2 * Math.Max(appContainerWidthCurrent, appContainerHeightCurrent); }
        }

        /// <summary>
        /// Size of the accessible kiosk layout (1 = full screen).
        /// </summary>
        public static double reduzeFaktor = 1.0;

        /// <summary>
        /// The user's text size factor.
        /// </summary>
        public static double fontSkaleFaktor = 1.0;

        /// <summary>
        /// The reduced layout is centred horizontally and sits at the bottom of the screen.
        /// </summary>
        public static double MainTranslationX
        {
            // Half the width left over by the reduction. For example, a current width of 1080 with
            // reduzeFaktor 0.5 gives (1080 - 540) / 2 = 270.
            get { return (appContainerWidthCurrent - appContainerWidthCurrentWithFaktor) / 2.0; }
        }

        public static double MainTranslationY
        {
            // The whole height left over, so the reduced app touches the bottom edge. For example,
            // a height of 1920 at 0.5 gives 1920 - 960 = 960.
            get { return appContainerHeightCurrent - appContainerHeightCurrentWithFaktor; }
        }

        public static bool isLandscape
        {
            // A square screen counts as portrait, because equal sides are not greater.
            get { return appContainerWidthCurrent > appContainerHeightCurrent; }
        }

        public static bool isKiosk
        {
            // Any positive KioskGnr switches the kiosk mode on.
            get { return App.KioskGnr > 0; }
        }

        public static bool isKioskLandscape
        {
            get { return isKiosk && isLandscape; }
        }

        /// <summary>
        /// Width of the menu column: beside the app in kiosk landscape, else the menu that slides in.
        /// </summary>
        public static double menuFaktor
        {
            // In kiosk landscape the column takes a quarter of the reduced width, otherwise 80 per
            // cent. For example, 1920 at factor 1 gives 480, and a 360 portrait gives 288.
            get { return appContainerWidthCurrentWithFaktor * (isKioskLandscape ? 0.25 : 0.8); }
        }

        /// <summary>
        /// Layout units per unit of a 360 wide portrait screen.
        /// </summary>
        private static double scale
        {
            // The shorter reduced side divided by 360, clamped to 0.75 through 2.5. Using the
            // shorter side keeps the scale the same when the device rotates. For example, 360 x
            // 640 gives 1.0, 1080 x 1920 gives 3.0 and is capped at 2.5, 1080 x 1920 at
            // reduzeFaktor 0.5 gives 1.5, and 240 x 320 gives 0.67, which is raised to 0.75.
            get { return Math.Max(0.75, Math.Min(2.5, Math.Min(appContainerWidthCurrentWithFaktor, appContainerHeightCurrentWithFaktor) / 360.0)); }
        }

        private static double fontSize(double size)
        {
            // Text grows with both the screen scale and the user's factor, rounded to one decimal.
            // For example, 15 at scale 1.1 and factor 1.0 gives 16.5, and 15 at 1.5 and 1.2 gives
            // 27.0.
            return Math.Round(size * scale * fontSkaleFaktor, 1);
        }
        #endregion

        #region sizes
        public static double getLayoutWidth(LayoutWidth layout)
        {
            double width;
            switch (layout)
            {
                case LayoutWidth.BotTopButtonContainer: width = 56; break;
                case LayoutWidth.ContentSpacingLeft: width = 15; break;
                case LayoutWidth.ContentSpacingRight: width = 15; break;
                // the hot button's place in its layout, as a proportion (near the right edge)
                case LayoutWidth.HotButton: return 0.95;
                case LayoutWidth.ListIcon: width = 30; break;
                case LayoutWidth.ListImage: width = 60; break;
                case LayoutWidth.ListImagePlaceholder: width = 60; break;
                case LayoutWidth.ListImageWithSpaceing: width = 85; break;
                case LayoutWidth.ListSwitch: width = 60; break;
                case LayoutWidth.ListWidthIcons: width = 40; break;
                case LayoutWidth.MenuImage: width = 40; break;
                default: width = 0; break;
            }
            // Unlisted values fall to 0, so they stay 0 at any scale. For example, ListImage at
            // scale 1.5 gives 90.
            return width * scale;
        }

        public static double getLayoutHeight(LayoutHeight layout)
        {
            switch (layout)
            {
                // These heights follow the reduced screen width directly and ignore the scale
                // clamp. On a 360 wide screen, DetailImage is 202.5 (16:9), ImageHighLight is 180
                // and ImageThird is 120.
                case LayoutHeight.DetailImage: return appContainerWidthCurrentWithFaktor * 9.0 / 16.0;
                case LayoutHeight.ImageHighLight: return appContainerWidthCurrentWithFaktor / 2.0;
                case LayoutHeight.ImageThird: return appContainerWidthCurrentWithFaktor / 3.0;
                // Phone landscape gets the lower 44 bar, while kiosks keep 56 in both
                // orientations. At scale 1.0 this gives 44 or 56.
                case LayoutHeight.TopBottomBarByOrientation: return (isLandscape && !isKiosk ? 44 : 56) * scale;
            }
            // The first switch returns early for its values. Without it, those values would reach
            // this switch's default and come out as 0.
            double height;
            switch (layout)
            {
                case LayoutHeight.ActionRow: height = 50; break;
                case LayoutHeight.BottomSheetBar: height = 60; break;
                case LayoutHeight.DetailHeader: height = 60; break;
                case LayoutHeight.DetailSpacingBot: height = 10; break;
                case LayoutHeight.DetailSpacingTop: height = 10; break;
                // the hot button's place in its layout, as a proportion (near the bottom edge)
                case LayoutHeight.HotButton: return 0.95;
                case LayoutHeight.ListImage: height = 60; break;
                case LayoutHeight.ListItem: height = 70; break;
                case LayoutHeight.ListSpacingTop: height = 10; break;
                case LayoutHeight.MenuGroupBot: height = 10; break;
                case LayoutHeight.MenuGroupTop: height = 20; break;
                case LayoutHeight.SearchStack: height = 50; break;
                case LayoutHeight.TopBottomBar: height = 56; break;
                default: height = 0; break;
            }
            return height * scale;
        }
        #endregion

        #region colours
        public static Color getLayoutColor(LayoutColor layout)
        {
            // The return value is the theme's colour at the moment of the call. Nothing is bound,
            // so a later theme change does not reach views coloured with it.
            ThemeColor theme = ThemeColor.Instance;
            switch (layout)
            {
                case LayoutColor.ColorAction: return theme.ColorAction;
                case LayoutColor.ColorBlack: return theme.ColorBlack;
                case LayoutColor.ColorWhite: return theme.ColorWhite;
                case LayoutColor.ColorDetailText: return theme.ColorDetailText;
                // TextColor2 is the same colour as ColorDetailText. BackgroundTitle2 and
                // ImageBorderColor reuse the odd row background and the inactive filter highlight,
                // which getLayoutLine also draws with.
                case LayoutColor.TextColor2: return theme.ColorDetailText;
                case LayoutColor.ColorDetailBackgroundTitle: return theme.ColorDetailBackgroundTitle;
                case LayoutColor.BackgroundTitle2: return theme.ColorBackgroundOdd;
                case LayoutColor.ImageBorderColor: return theme.ColorHighlightFilterInaktiv;
                // Literal colours that stay the same whatever the theme.
                case LayoutColor.PinkLight: return Color.FromHex("#FDE8ED");
                case LayoutColor.PinkDark: return Color.FromHex("#5C0016");
            }
            // Any value without a case falls back to the theme's black.
            return theme.ColorBlack;
        }
        #endregion

        #region labels
        /// <summary>
        /// Describes a label kind before any scaling. Size is in units of the 360 wide screen, and
        /// Color is the name of a ThemeColor property used as a binding path, not a colour value.
        /// </summary>
        private class LabelSpec
        {
            public double Size;
            public TextLabel.FontStyle Font = TextLabel.FontStyle.Regular;
            public FontAttributes Attributes = FontAttributes.None;
            public string Color = nameof(ThemeColor.ColorBlack);
            public string Text;
        }

        /// <summary>
        /// Returns a fresh spec on every call, so callers can change it freely. The bold and italic
        /// kinds set both the OpenSans font style and the matching FontAttributes.
        /// </summary>
        private static LabelSpec getLabelSpec(LabelLayout layout)
        {
            const string detail = nameof(ThemeColor.ColorDetailText);
            // White binds ThemeColor.White, a different property from the ColorWhite that
            // getLayoutColor returns.
            const string white = nameof(ThemeColor.White);
            const string action = nameof(ThemeColor.ColorAction);
            const string bonus = nameof(ThemeColor.ColorBonusWeltMainColor);
            const string arrow = nameof(ThemeColor.ColorListArrow);
            TextLabel.FontStyle bold = TextLabel.FontStyle.OpenSansBold;
            TextLabel.FontStyle italic = TextLabel.FontStyle.OpenSansItalic;

            switch (layout)
            {
                // headers and titles
                case LabelLayout.LabelDetailHeaderTitle: return new LabelSpec { Size = 22, Font = bold, Attributes = FontAttributes.Bold };
                case LabelLayout.LabelDetailHeaderTitleBonus: return new LabelSpec { Size = 22, Font = bold, Attributes = FontAttributes.Bold, Color = bonus };
                case LabelLayout.LabelDetailHeaderSubTitle: return new LabelSpec { Size = 15, Color = detail };
                case LabelLayout.LabelDetailHeaderSubTitleBonus: return new LabelSpec { Size = 15, Color = bonus };
                case LabelLayout.LabelDetailHeaderBlock: return new LabelSpec { Size = 17, Font = bold, Attributes = FontAttributes.Bold };
                case LabelLayout.LabelDetailHeaderBlockFrameBonus: return new LabelSpec { Size = 17, Font = bold, Attributes = FontAttributes.Bold, Color = bonus };
                case LabelLayout.LabelBonusworldHeaderDetails: return new LabelSpec { Size = 15, Color = bonus };
                case LabelLayout.LabelHighlightHeaderTitle: return new LabelSpec { Size = 20, Font = bold, Attributes = FontAttributes.Bold, Color = white };
                case LabelLayout.LabelHighlightHeaderSubTitle: return new LabelSpec { Size = 14, Color = white };
                case LabelLayout.LabelInstanceHeader: return new LabelSpec { Size = 18, Font = bold, Attributes = FontAttributes.Bold };
                case LabelLayout.LabelListHeader: return new LabelSpec { Size = 18, Font = bold, Attributes = FontAttributes.Bold };
                case LabelLayout.LabelListHeaderTitleBonus: return new LabelSpec { Size = 18, Font = bold, Attributes = FontAttributes.Bold, Color = bonus };
                case LabelLayout.LabelGewinnspielFotoHeader: return new LabelSpec { Size = 18, Font = bold, Attributes = FontAttributes.Bold, Color = white };
                case LabelLayout.LabelHeaderImageFoto: return new LabelSpec { Size = 16, Color = white };
                case LabelLayout.HeaderImageListPlazierung: return new LabelSpec { Size = 24, Font = bold, Attributes = FontAttributes.Bold, Color = white };
                case LabelLayout.LabelKioskGemeindeName: return new LabelSpec { Size = 26, Font = bold, Attributes = FontAttributes.Bold };
                case LabelLayout.LabelKioskVeranstaltungHeader: return new LabelSpec { Size = 22, Font = bold, Attributes = FontAttributes.Bold };
                case LabelLayout.LabelKioskScreensaverVeranstaltungHeader: return new LabelSpec { Size = 26, Font = bold, Attributes = FontAttributes.Bold, Color = white };
                case LabelLayout.LabelGemeindeStart: return new LabelSpec { Size = 20, Font = bold, Attributes = FontAttributes.Bold };
                case LabelLayout.LabelGemeindeStartTopUsed: return new LabelSpec { Size = 13 };
                case LabelLayout.LabelGemeindeStartWetter: return new LabelSpec { Size = 16, Color = detail };
                case LabelLayout.LabelGemeindekarte: return new LabelSpec { Size = 16, Color = nameof(ThemeColor.GemInfoColor) };
                case LabelLayout.LabelMenuGroup: return new LabelSpec { Size = 16, Font = bold, Attributes = FontAttributes.Bold, Color = detail };
                case LabelLayout.LabelMenuItem: return new LabelSpec { Size = 13 };
                // texts of the details
                case LabelLayout.LabelDetailViewText: return new LabelSpec { Size = 15 };
                case LabelLayout.LabelDetailViewTextBold: return new LabelSpec { Size = 15, Font = bold, Attributes = FontAttributes.Bold };
                case LabelLayout.LabelDetailViewTextBoldLinkerPopup: return new LabelSpec { Size = 15, Font = bold, Attributes = FontAttributes.Bold, Color = white };
                case LabelLayout.LabelDetailViewTable: return new LabelSpec { Size = 14 };
                case LabelLayout.LabelDetailViewTableBold: return new LabelSpec { Size = 14, Font = bold, Attributes = FontAttributes.Bold };
                case LabelLayout.LabelDetailViewBoard: return new LabelSpec { Size = 15, Color = detail };
                case LabelLayout.LabelDetailViewName: return new LabelSpec { Size = 17, Font = bold, Attributes = FontAttributes.Bold };
                case LabelLayout.LabelDetailViewNewContactBlock: return new LabelSpec { Size = 15 };
                case LabelLayout.LabelDetailTextErklärung: return new LabelSpec { Size = 13, Font = italic, Attributes = FontAttributes.Italic, Color = detail };
                case LabelLayout.InhaltDetailText: return new LabelSpec { Size = 15 };
                case LabelLayout.Description: return new LabelSpec { Size = 14 };
                case LabelLayout.SubDescription: return new LabelSpec { Size = 13, Color = detail };
                case LabelLayout.Note: return new LabelSpec { Size = 12, Font = italic, Attributes = FontAttributes.Italic, Color = detail };
                case LabelLayout.LabelDetailAction: return new LabelSpec { Size = 15, Color = action };
                case LabelLayout.LabelFormInputLabel: return new LabelSpec { Size = 14, Color = detail };
                case LabelLayout.LabelFotoOverlay: return new LabelSpec { Size = 14, Color = white };
                case LabelLayout.LabelFavoriteView: return new LabelSpec { Size = 16 };
                case LabelLayout.LabelQrCodeScanner: return new LabelSpec { Size = 16, Color = white };
                case LabelLayout.LabelStatusBar: return new LabelSpec { Size = 13, Color = nameof(ThemeColor.ColorActionBarText) };
                // lists
                case LabelLayout.LabelListItem: return new LabelSpec { Size = 16 };
                case LabelLayout.LabelListItemTitle: return new LabelSpec { Size = 16, Font = bold, Attributes = FontAttributes.Bold };
                case LabelLayout.LabelListItemWorlds: return new LabelSpec { Size = 15 };
                case LabelLayout.LabelListSubItem: return new LabelSpec { Size = 14, Color = detail };
                case LabelLayout.LabelListSubItemItalic: return new LabelSpec { Size = 14, Font = italic, Attributes = FontAttributes.Italic, Color = detail };
                case LabelLayout.LabelListDateItem: return new LabelSpec { Size = 13, Color = action };
                case LabelLayout.LabelListRankingItem: return new LabelSpec { Size = 15 };
                case LabelLayout.LabelListCoins: return new LabelSpec { Size = 15, Font = bold, Attributes = FontAttributes.Bold, Color = bonus };
                case LabelLayout.LabelNotificationTitle: return new LabelSpec { Size = 16, Font = bold, Attributes = FontAttributes.Bold };
                case LabelLayout.LabelNotificationSubTitle: return new LabelSpec { Size = 14, Color = detail };
                case LabelLayout.LabelNotificationText: return new LabelSpec { Size = 14 };
                case LabelLayout.LabelNotificationDate: return new LabelSpec { Size = 12, Color = detail };
                // actions and sheets
                case LabelLayout.ActionCenter: return new LabelSpec { Size = 16, Color = action };
                case LabelLayout.ActionCenterText: return new LabelSpec { Size = 13, Color = action };
                case LabelLayout.LabelActionSubmit: return new LabelSpec { Size = 16, Font = bold, Attributes = FontAttributes.Bold, Color = white };
                case LabelLayout.LabelActionInfoSheetMeldung: return new LabelSpec { Size = 15, Font = bold, Attributes = FontAttributes.Bold, Color = white };
                case LabelLayout.LabelActionInfoSheetMeldungBig: return new LabelSpec { Size = 20, Font = bold, Attributes = FontAttributes.Bold, Color = white };
                case LabelLayout.LabelActionInfoSheetMeldungRegular: return new LabelSpec { Size = 15, Color = white };
                case LabelLayout.LabelActionInfoSheetMeldungSmall: return new LabelSpec { Size = 12, Color = white };
                case LabelLayout.LabelFilterActionLarger: return new LabelSpec { Size = 16, Color = action };
                // a scanner tab starts unselected: the scanner marks the one it shows in BonusweltColor
                case LabelLayout.LabelBonusScannerSwitch: return new LabelSpec { Size = 15, Color = nameof(ThemeColor.ColorNavBarInaktiv) };
                // glyphs
                case LabelLayout.IconActionBarMark: return new LabelSpec { Size = 18, Font = TextLabel.FontStyle.FontAwesomeRegular, Color = arrow };
                // The only kind with its own text. That text is used only while the label has
                // none, see getLayoutLabel.
                case LabelLayout.ArrowLabel: return new LabelSpec { Size = 18, Font = TextLabel.FontStyle.FontAwesomeLight, Color = arrow, Text = FontAwesome.FAAngleRight };
                // A size of 1 here leads, together with the LineLabel branch in getLayoutLabel, to
                // a one-unit-high bar.
                case LabelLayout.LineLabel: return new LabelSpec { Size = 1, Color = arrow };
                case LabelLayout.LabelRatingSolidStar: return new LabelSpec { Size = 18, Font = TextLabel.FontStyle.FontAwesomeSolid, Color = action };
                case LabelLayout.LabelFontAwesomeSolidSubList: return new LabelSpec { Size = 14, Font = TextLabel.FontStyle.FontAwesomeSolid, Color = action };
                case LabelLayout.LabelFontAwesomeRegularSubList: return new LabelSpec { Size = 14, Font = TextLabel.FontStyle.FontAwesomeRegular, Color = detail };
            }
            return new LabelSpec { Size = 15 };
        }

        /// <summary>
        /// A label of the given kind; without autoHeight it keeps to one line unless lineBreakMode
        /// says otherwise.
        /// </summary>
        public static TextLabel getLayoutLabel(LabelLayout layout, string text = null, bool autoHeight = true, LineBreakMode? lineBreakMode = null)
        {
            // The spec is applied before the text, so a caller's text replaces the spec's default
            // text. ArrowLabel therefore shows its arrow only when text is null.
            TextLabel label = getLayoutLabel(layout, new TextLabel());
            if (text != null)
            {
                label.Text = text;
            }
            // An explicit lineBreakMode wins. Otherwise autoHeight true gives WordWrap and false
            // gives TailTruncation.
            label.LineBreakMode = lineBreakMode ?? (autoHeight ? LineBreakMode.WordWrap : LineBreakMode.TailTruncation);
            return label;
        }

        /// <summary>
        /// Gives an existing label the font, size and colour of the given kind; a call with null
        /// (the text-less form) gets a new label.
        /// </summary>
        public static TextLabel getLayoutLabel(LabelLayout layout, TextLabel label)
        {
            // Allows a null label, so the same routine both styles existing labels and builds new
            // ones.
            label = label ?? new TextLabel();
            LabelSpec spec = getLabelSpec(layout);
            label.CustomFont = spec.Font;
            // The size is computed once, from the scale and font factor at this moment. A label
            // styled before the platform reports the display keeps its 360 wide size.
            label.CustomFontSize = fontSize(spec.Size);
            label.FontAttributes = spec.Attributes;
            // A label that already has text keeps it when it is restyled.
            if (spec.Text != null && string.IsNullOrEmpty(label.Text))
            {
                label.Text = spec.Text;
            }
            // TextColor is bound through ThemeColor.Instance.GetBinding to the property named in
            // the spec.
            label.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(spec.Color));
            // A LineLabel is drawn as a one-unit bar at the bottom of its cell. Its background is
            // bound to the same colour as its text.
            if (layout == LabelLayout.LineLabel)
            {
                label.HeightRequest = 1;
                label.VerticalOptions = LayoutOptions.End;
                label.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(spec.Color));
            }
            return label;
        }

        /// <summary>
        /// A label of the given kind on the background of an even or odd list row.
        /// </summary>
        public static TextLabel getLayoutLabel(LabelLayout layout, bool even)
        {
            // Uses the text-less form with its defaults, so the label wraps its words.
            TextLabel label = getLayoutLabel(layout);
            // Skipped for LineLabel, so the row colour does not overwrite the line's own
            // background.
            if (layout != LabelLayout.LineLabel)
            {
                label.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? nameof(ThemeColor.ColorBackgroundEven) : nameof(ThemeColor.ColorBackgroundOdd)));
            }
            return label;
        }

        /// <summary>
        /// A label of the given kind that shows the glyph faIcon (text is then its accessible
        /// text), or else the text.
        /// </summary>
        public static TextLabel getLayoutLabels(LabelLayout layout, string text, string faIcon = null, bool autoHeight = true)
        {
            // Without a glyph, text is shown as an ordinary label.
            if (faIcon == null)
            {
                return getLayoutLabel(layout, text, autoHeight);
            }
            // The glyph goes in as the label's text. A spec that already uses FontAwesomeLight or
            // FontAwesomeSolid keeps that style, and every other kind, text kinds included, is
            // switched to FontAwesomeRegular. For example, LabelRatingSolidStar stays solid, while
            // Description becomes regular.
            TextLabel label = getLayoutLabel(layout, faIcon, autoHeight);
            if (label.CustomFont != TextLabel.FontStyle.FontAwesomeLight && label.CustomFont != TextLabel.FontStyle.FontAwesomeSolid)
            {
                label.CustomFont = TextLabel.FontStyle.FontAwesomeRegular;
            }
            // The visible text is the glyph, so the given text is set as AltText instead.
            label.AltText = text;
            return label;
        }

        /// <summary>
        /// A Font Awesome glyph label; the layout name gives its style (Light, Regular, Solid) and
        /// its use, which sets size and colour.
        /// </summary>
        public static FontAwesomeIconTextLabel getFontAwesomeIconsLabel(IconTextLabelLayout layout, string text = null)
        {
            // Light is tested before Solid, and a name with neither word gets Regular. For
            // example, IconTextLabelFontAwesomeSolidNFCIcon gives FontAwesomeSolid.
            string name = layout.ToString();
            TextLabel.FontStyle font = name.Contains("Light") ? TextLabel.FontStyle.FontAwesomeLight
                : name.Contains("Solid") ? TextLabel.FontStyle.FontAwesomeSolid
                : TextLabel.FontStyle.FontAwesomeRegular;

            // Defaults for names that match no ending below, such as the plain Light, Regular and
            // Solid Action layouts: size 22 in ColorAction.
            double size = 22;
            string color = nameof(ThemeColor.ColorAction);
            // The tests compare whole endings, so ListIconLarge, LoginIcon and ListIcon do not
            // catch each other. For example, IconTextLabelFontAwesomeRegularBottomBar gives size
            // 24 in ColorNavBarInaktiv, which becomes 36 at scale 1.5.
            if (name.EndsWith("BigAction") || name.EndsWith("BigIcon"))
                size = 32;
            else if (name.EndsWith("ListIconLarge") || name.EndsWith("NFCIcon") || name.EndsWith("LoginIcon"))
                size = 32;
            else if (name.EndsWith("ListIcon") || name.EndsWith("NewContactBlock"))
            {
                // The size equals the default. Only the colour differs for list icons.
                size = 22;
                color = nameof(ThemeColor.ColorDetailText);
            }
            else if (name.EndsWith("ActionClose") || name.EndsWith("Settings"))
            {
                size = 24;
                color = nameof(ThemeColor.ColorDetailText);
            }
            else if (name.EndsWith("BottomBar"))
            {
                size = 24;
                color = nameof(ThemeColor.ColorNavBarInaktiv);
            }
            else if (name.EndsWith("BackButton"))
                size = 24;
            else if (name.EndsWith("GridIcon") || name.EndsWith("CircleMisc"))
                size = 26;
            else if (name.EndsWith("ReadMore") || name.EndsWith("ActionRight"))
                size = 16;
            else if (name.EndsWith("MapIconStatic"))
            {
                size = 20;
                color = nameof(ThemeColor.White);
            }
            else if (name.EndsWith("ReactionBadge"))
            {
                size = 14;
                color = nameof(ThemeColor.ColorRed);
            }

            // Text may stay null here. IconImage, for one, sets it after creation.
            FontAwesomeIconTextLabel label = new FontAwesomeIconTextLabel
            {
                CustomFont = font,
                CustomFontSize = fontSize(size),
                Text = text
            };
            // The colour is bound by property name, as it is for text labels.
            label.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(color));
            return label;
        }
        #endregion

        #region other views
        /// <summary>
        /// A separator line.
        /// </summary>
        public static BoxView getLayoutLine()
        {
            // A fixed height of 1 that does not scale with the screen.
            BoxView line = new BoxView
            {
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Bound to the same theme property that ImageBorderColor maps to in getLayoutColor.
            line.SetBinding(BoxView.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorHighlightFilterInaktiv)));
            return line;
        }

        /// <summary>
        /// An empty row of the detail spacing, on the named theme colour when one is given.
        /// </summary>
        public static StackLayout getLayoutSpacer(string colorName = null)
        {
            // The height is DetailSpacingTop, that is 10 times scale. For example, 15 at scale
            // 1.5.
            StackLayout spacer = new StackLayout
            {
                HeightRequest = getLayoutHeight(LayoutHeight.DetailSpacingTop),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Without a colour name, no background binding is set.
            if (!string.IsNullOrEmpty(colorName))
            {
                spacer.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(colorName));
            }
            return spacer;
        }

        /// <summary>
        /// A button in the action colour.
        /// </summary>
        public static Button getLayoutButton()
        {
            // The text is 16 scaled, and the height is ActionRow, 50 scaled. The corner radius
            // follows reduzeFaktor rather than scale and is cut to an int. For example, a factor
            // of 0.5 gives 2.5, which becomes 2.
            Button button = new Button
            {
                FontSize = fontSize(16),
                HeightRequest = getLayoutHeight(LayoutHeight.ActionRow),
                CornerRadius = (int)(5 * reduzeFaktor),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Both background and text colour are bound, unlike getLayoutColor.
            button.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorAction)));
            button.SetBinding(Button.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorActionBarText)));
            return button;
        }

        /// <summary>
        /// Gives an image the size of its use.
        /// </summary>
        public static T setLayoutImage<T>(T image, LayoutImage layout) where T : VisualElement
        {
            double width, height;
            // AspectFill is the default. Only the small icon-like kinds and ExtLogo switch to
            // AspectFit.
            Aspect aspect = Aspect.AspectFill;
            switch (layout)
            {
                case LayoutImage.ListImage:
                case LayoutImage.ListImageWithCorners: width = height = 60; break;
                case LayoutImage.ProImageList: width = height = 80; break;
                case LayoutImage.SubListImage: width = height = 40; break;
                case LayoutImage.ActionHotButton: width = height = 50; break;
                case LayoutImage.ActionGridButton: width = height = 40; break;
                case LayoutImage.ActionReadMore: width = height = 24; aspect = Aspect.AspectFit; break;
                case LayoutImage.BadgeIcon: width = height = 20; break;
                case LayoutImage.CircleMisc: width = height = 36; break;
                case LayoutImage.MapIconsStatic: width = height = 30; aspect = Aspect.AspectFit; break;
                case LayoutImage.TopBotBarImage: width = height = 28; aspect = Aspect.AspectFit; break;
                // The only kind that is not square, 120 x 40 before scaling.
                case LayoutImage.ExtLogo: width = 120; height = 40; aspect = Aspect.AspectFit; break;
                // Unlisted kinds get the list image size of 60.
                default: width = height = 60; break;
            }
            // For example, ListImage at scale 1.5 becomes 90 x 90.
            image.WidthRequest = width * scale;
            image.HeightRequest = height * scale;
            // Only Image and CachedImage take the aspect. Any other VisualElement gets the size
            // alone.
            if (image is Image img)
            {
                img.Aspect = aspect;
            }
            else if (image is FFImageLoading.Forms.CachedImage cachedImage)
            {
                cachedImage.Aspect = aspect;
            }
            return image;
        }

        /// <summary>
        /// A section with a header (icon, text and an expander arrow) whose content, built by
        /// createContent, shows and hides when the header is tapped; given tapped, the tap runs it
        /// instead, and it opens and closes the section itself.
        /// </summary>
        public static View GetExpandableContainer(Func<View> createContent, out StackLayout content, out Grid gridHeader, out Label lblHeader, out Label imgFont, out Label imgFontExpander, out TorreviaPancake frame, string headerText, bool expanded, string faIcon, EventHandler tapped = null)
        {
            // The header carries the section title, with the caller's glyph on the left. The
            // expander starts as a chevron up when expanded and down when collapsed.
            TextLabel header = getLayoutLabel(LabelLayout.LabelDetailHeaderBlock, headerText);
            header.VerticalTextAlignment = TextAlignment.Center;
            FontAwesomeIconTextLabel icon = getFontAwesomeIconsLabel(IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction, faIcon);
            FontAwesomeIconTextLabel expander = getFontAwesomeIconsLabel(IconTextLabelLayout.IconTextLabelFontAwesomeRegularActionRight, expanded ? FontAwesome.FAChevronUp : FontAwesome.FAChevronDown);

            // The icon and expander columns size to their glyphs, and the title takes the rest.
            // The padding uses the scaled content and detail spacings.
            Grid grid = new Grid
            {
                Padding = new Thickness(getLayoutWidth(LayoutWidth.ContentSpacingLeft), getLayoutHeight(LayoutHeight.DetailSpacingTop), getLayoutWidth(LayoutWidth.ContentSpacingRight), getLayoutHeight(LayoutHeight.DetailSpacingBot)),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            grid.Children.Add(icon, 0, 0);
            grid.Children.Add(header, 1, 0);
            grid.Children.Add(expander, 2, 0);

            // The content is built only when the section starts open, otherwise on its first tap.
            // createContent therefore runs at most once while body keeps a child.
            StackLayout body = new StackLayout { Spacing = 0, IsVisible = expanded };
            if (expanded)
            {
                body.Children.Add(createContent());
            }

            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                // This runs before the custom handler as well, so a given tapped handler always
                // finds the content built.
                if (!body.Children.Any())
                {
                    body.Children.Add(createContent());
                }
                // With a handler, visibility and chevron are left untouched here. The handler
                // manages them through the out parameters.
                if (tapped != null) { tapped(sender, e); return; }
                body.IsVisible = !body.IsVisible;
                // the content shows and hides with its section (its caller builds it hidden)
                body.Children[0].TranslationX = 0;
                body.Children[0].IsVisible = body.IsVisible;
                expander.Text = body.IsVisible ? FontAwesome.FAChevronUp : FontAwesome.FAChevronDown;
            };
            // Only the header grid reacts to taps. Tapping the opened content does not close the
            // section.
            grid.GestureRecognizers.Add(tap);

            // The corner radius scales with reduzeFaktor like the button's, but is not cut to an
            // int.
            TorreviaPancake pancake = new TorreviaPancake
            {
                CornerRadius = 5 * reduzeFaktor,
                Border = new TorreviaBorder(),
                Content = new StackLayout { Spacing = 0, Children = { grid, body } }
            };
            pancake.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundEven)));

            // Every part is handed out so callers can restyle or drive the section. The returned
            // view is the same object as frame.
            content = body;
            gridHeader = grid;
            lblHeader = header;
            imgFont = icon;
            imgFontExpander = expander;
            frame = pancake;
            return pancake;
        }
        #endregion
    }
}
