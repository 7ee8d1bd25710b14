/*
 * Data contract for a municipality's configuration. Nested classes give the shape of its worlds
 * and tiles: each world and the configuration itself hold KachelItemGruppe groups, and each group
 * holds KachelGruppeItem tiles plus per-typo order entries. Several numbers start at values
 * outside their normal range so that an unset value can be told apart from a real 0. Tiles expose
 * read-only getters that are not DataMembers, so these getters are never written to json.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    /// <summary>
    /// Configuration of a municipality (cmd gmdconfig / getdomain): header, colours, switches and the
    /// tile groups of its start page and of its worlds (bonus, Talberex, Gemeindekarte, GemCard).
    /// </summary>
    [DataContract]
    public class jsonGmdKonfig : jsonDataItem
    {
        [DataMember] public string headertitle { get; set; }
        [DataMember] public string domain { get; set; }
        [DataMember] public string mobilename { get; set; }
        [DataMember] public string bgcolor { get; set; }
        [DataMember] public string borderColor { get; set; }
        [DataMember] public string textcolor1 { get; set; }
        [DataMember] public string textcolor2 { get; set; }
        [DataMember] public string menuTextColor { get; set; }
        [DataMember] public string lightTextColor { get; set; }
        [DataMember] public string darkTextColor { get; set; }
        [DataMember] public string imgStart { get; set; }
        [DataMember] public string handicappedBgFoto { get; set; }
        [DataMember] public string headericon { get; set; }
        [DataMember] public string previewHeader { get; set; }
        [DataMember] public string amtsbezoffiziell { get; set; }
        [DataMember] public bool hasBuergermeldungen { get; set; }
        [DataMember] public bool anfrageAdresseRequired { get; set; }
        [DataMember] public bool hasWikitude { get; set; }
        [DataMember] public bool hasApp { get; set; }
        [DataMember] public bool hasLogin { get; set; }
        [DataMember] public bool enableHandicappedScreenStartup { get; set; }
        [DataMember] public bool hasbasemap { get; set; }
        [DataMember] public bool hasRole { get; set; }
        [DataMember] public bool isShell { get; set; }
        [DataMember] public bool hasStrassenPush { get; set; }
        [DataMember] public bool disableTeltevia { get; set; }
        /// <summary>
        /// NaN marks a missing coordinate, as it does in gpsLocation; gpsTools.Distance2Postition
        /// returns double.MaxValue for it instead of a real distance.
        /// </summary>
        [DataMember] public double latitude { get; set; } = double.NaN;
        [DataMember] public double longitude { get; set; } = double.NaN;
        /// <summary>
        /// int.MinValue stays the value whenever the object is built by its constructor and no
        /// value is assigned, unlike 0, which may be a real setting.
        /// </summary>
        [DataMember] public int reduzeSizeFaktor { get; set; } = int.MinValue;
        [DataMember] public int mobilepiwikid { get; set; } = int.MinValue;
        [DataMember] public int nrofhighlightentries { get; set; } = int.MinValue;
        /// <summary>
        /// -1 is the value whenever nothing assigns one, and it lies outside any count or duration.
        /// </summary>
        [DataMember] public int startseitenInterval { get; set; } = -1;
        /// <summary>
        /// Without a value assigned, this stays default(DateTime), DateTime.MinValue.
        /// </summary>
        [DataMember] public DateTime lastModifyDate { get; set; }
        [DataMember] public List<jsonFotoInfo> startseitenBilder { get; set; }
        [DataMember] public List<KachelItemGruppe> kachelgruppen { get; set; }
        /// <summary>
        /// The bonus world and the Talberex world share one shape, so both use Bonuswelt.
        /// </summary>
        [DataMember] public Bonuswelt bonuswelt { get; set; }
        [DataMember] public Bonuswelt talberexwelt { get; set; }
        [DataMember] public Gemeindekarte gemeindekarte { get; set; }
        [DataMember] public GemCard gemcard { get; set; }

        /// <summary>
        /// A world of its own inside the municipality (bonus world, Talberex world): header and tiles.
        /// </summary>
        [DataContract]
        public class Bonuswelt : jsonDataItem
        {
            /// <summary>
            /// The world's own header title, separate from the municipality's headertitle above.
            /// </summary>
            [DataMember] public string headertitle { get; set; }
            [DataMember] public List<KachelItemGruppe> kachelgruppen { get; set; }
        }

        /// <summary>
        /// Adds no members; it reuses Bonuswelt's header and tiles under a type of its own. The
        /// DataContract attribute is repeated because a derived data contract type needs its own.
        /// </summary>
        [DataContract]
        public class Gemeindekarte : Bonuswelt
        {
        }

        [DataContract]
        public class GemCard : Bonuswelt
        {
        }

        /// <summary>
        /// A group of tiles on a start page.
        /// </summary>
        [DataContract]
        public class KachelItemGruppe : jsonDataItem
        {
            /// <summary>
            /// Group order number; TypoReihungItem carries further reihung values for specific
            /// guest and age types.
            /// </summary>
            [DataMember] public int reihung { get; set; }
            [DataMember] public string bez { get; set; }
            [DataMember] public string menuTextColor { get; set; }
            [DataMember] public List<TypoReihungItem> typoreihung { get; set; }
            [DataMember] public List<KachelGruppeItem> kacheln { get; set; }
        }

        /// <summary>
        /// Order of a tile group for one guest type and age group.
        /// </summary>
        [DataContract]
        public class TypoReihungItem : jsonDataItem
        {
            [DataMember] public int guesttypoonr { get; set; }
            [DataMember] public int agegrouptypoonr { get; set; }
            [DataMember] public int reihung { get; set; }
        }

        /// <summary>
        /// A tile: what it shows and the function it opens (funktiontypid is the number of a
        /// Gem2GoFunktion member).
        /// </summary>
        [DataContract]
        public class KachelGruppeItem : jsonDataItem
        {
            /// <summary>
            /// Every member below is a DataMember. Numbers default to 0, strings to null and flags
            /// to false whenever the object is built by its constructor and nothing assigns them.
            /// </summary>
            [DataMember] public int position { get; set; }
            [DataMember] public int kachelId { get; set; }
            [DataMember] public int typoonr { get; set; }
            [DataMember] public int typ { get; set; }
            [DataMember] public int gelbeseite_typid { get; set; }
            [DataMember] public int detailonr { get; set; }
            [DataMember] public int listImageTyp { get; set; }
            [DataMember] public int funktiontypid { get; set; }
            [DataMember] public string kachelgid { get; set; }
            [DataMember] public string fontChar { get; set; }
            [DataMember] public string icon { get; set; }
            [DataMember] public string icontext { get; set; }
            [DataMember] public string textcolor { get; set; }
            [DataMember] public string bgcolor { get; set; }
            [DataMember] public string borderColor { get; set; }
            [DataMember] public string menuTextColor { get; set; }
            [DataMember] public string bgimg { get; set; }
            [DataMember] public string defaultimg { get; set; }
            [DataMember] public string externallink { get; set; }
            [DataMember] public bool opennativ { get; set; }
            [DataMember] public bool additionalFilter { get; set; }
            [DataMember] public bool showListImage { get; set; }
            [DataMember] public bool ishighlight { get; set; }

            /// <summary>
            /// Plain read-only getters over the fields. They have no DataMember, so they are left
            /// out of the data contract.
            /// </summary>
            public int getTyp => typ;

            public int getDetailOnr => detailonr;

            /// <summary>
            /// Enum.IsDefined checks the raw number first. For example, a funktiontypid with no
            /// named member yields undefined rather than a cast value outside the enum's names, so
            /// a switch over the result never meets an unnamed value.
            /// </summary>
            public Gem2GoHttpConnection.Gem2GoFunktion getFunktion =>
                Enum.IsDefined(typeof(Gem2GoHttpConnection.Gem2GoFunktion), funktiontypid)
                    ? (Gem2GoHttpConnection.Gem2GoFunktion)funktiontypid
                    : Gem2GoHttpConnection.Gem2GoFunktion.undefined;
        }
    }
}
