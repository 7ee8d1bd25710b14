using System;
using System.Collections.Generic;
using Xamarin.Forms;
using zentero.data;
using zentero.data.sql;

namespace Gem2Go
{
    /// <summary>
    /// Asks the main page to show other content: a special screen (Target) or, with
    /// Target GenericView, the screen of a tile function (TargetFunktion) for the item in
    /// SourceItemData. The other members carry what the opened list or detail loads with.
    /// </summary>
    public class LoadContentEventArgs : EventArgs
    {
        public enum SwitchTarget
        {
            None,
            GenericView,
            StartView,
            ViewGemeindeStart,
            ViewIntro,
            Intro,
            HelpOverlay,
            RatingOverlay,
            MenuView,
            Settings,
            SprachenVerwalten,
            GemeindeManage,
            LoginPage,
            TextContentView,
            Intern,
            MapView,
            ListMap,
            MapViewRouteCar,
            MapViewRouteFoot,
            WikitudeView,
            QrScanner,
            QrScannerCamera,
            FullscreenFotoView,
            KioskView,
            TelteViaPinView,
            TelteViaCardView,
            BarriereFreiheitsView,
            BarriereFreiheitsDokument,
            ZenteRoImpressum,
            ReloadStatusBar
        }

        public LoadContentEventArgs()
        {
        }

        public LoadContentEventArgs(SwitchTarget target, itemBase sourceItemData)
        {
            Target = target;
            SourceItemData = sourceItemData;
        }

        public SwitchTarget Target { get; set; }
        public Gem2GoHttpConnection.Gem2GoFunktion TargetFunktion { get; set; }
        public Guid TargetFunktionGid { get; set; }
        public Gem2GoHttpConnection.Gem2GoFunktion RedirectFunktion { get; set; }
        public Uri TargetUri { get; set; }
        public itemBase SourceItemData { get; set; }
        public itemBase SenderItem { get; set; }
        public int SenderOnr { get; set; }
        public int MenuId { get; set; }
        public int KachelId { get; set; }
        public Guid KachelGid { get; set; }
        public int KachelPosition { get; set; }
        public int TypId { get; set; }
        public string TypeIds { get; set; }
        public mapViewData MapData { get; set; }
        public bool Schnitzeljagd { get; set; }
        public int LebenslageTypId { get; set; }
        public string LebenslagePageLk { get; set; }
        public string LebenslagePageContentId { get; set; }
        public int ProviderId { get; set; }
        public string PCardId { get; set; }
        public int HnrId { get; set; }
        public string InstanceId { get; set; }
        public bool ShowAdditionalFilter { get; set; }
        public bool DeepLinkFromAppLinker { get; set; }
        public Dictionary<string, dynamic> Parameters { get; set; }
        public string DialogTitle { get; set; }
        public string Caption { get; set; }
    }

    /// <summary>
    /// Asks the main page to open an address: a campaign page, an app link or a web page.
    /// </summary>
    public class LoadContentByUrlEventArgs : EventArgs
    {
        public string Url { get; set; }
    }

    /// <summary>
    /// Asks the main page to show its bottom info sheet: a message with an icon on a plate of the
    /// status colour, optional content below it; AutoHide closes it after a while. Empty args
    /// close the sheet.
    /// </summary>
    public class LoadBottomInfoSheetEventArgs : EventArgs
    {
        public enum Status
        {
            Green,
            Red,
            Grey,
            Lila,
            Orange,
            Blue,
            Error,
            Success
        }

        public string Meldung { get; set; }
        public string FAMeldungIcon { get; set; }
        public bool AutoHide { get; set; }
        public Status EStatus { get; set; }
        public View Content { get; set; }
        /// <summary>
        /// Set before the sheet is told about a tap; a handler clears it to keep the sheet's owner open.
        /// </summary>
        public bool automaticClose { get; set; }
    }
}

namespace Gem2Go.Contracts.Models
{
    /// <summary>
    /// A tile was tapped: the tile (MenuGuid), its group's order and its function.
    /// </summary>
    public class MenuItemClickedEventArgs : EventArgs
    {
        public Guid MenuGuid { get; set; }
        public int MenuGroupReihung { get; set; }
        public Gem2GoHttpConnection.Gem2GoFunktion KachelFunktion { get; set; }
    }
}
