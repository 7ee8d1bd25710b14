/*
 * Holds one menu group loaded from a KachelItemGruppe: its order, name, normalized text color and
 * a typo ordering. The typo ordering arrives as a list of guest typo, age group typo and order
 * triples. loadJsonData flattens it into one TypoReihung string of "a,b,c" entries joined by '#'.
 * On the first read, TypoReihungList parses that string back into menuGroupTypo objects and caches
 * them. The four subclasses at the end add no members and serve only as distinct types.
 */
using System;
using System.Collections.Generic;
using zentero.data.json;
using Newtonsoft.Json;
using SQLite;

namespace zentero.data.sql
{
    public class menuGroup : itemBase
    {
        #region Properties
        private int _Reihung;
        /// <summary>
        /// [Ignore] keeps isInUse out of the sqlite-net table. This class never sets it.
        /// </summary>
        [Ignore]
        public bool isInUse { get; set; }
        private int _MenuGroupReihung;
        private string _Bez;

        private string _MenuTextColor;

        public int Reihung { get { return _Reihung; } set { SetProperty(ref _Reihung, value); } }

        /// <summary>
        /// Unlike the other properties, the setter writes the field directly without SetProperty.
        /// Nothing in this class assigns it.
        /// </summary>
        public int GruppeReihung { get { return _MenuGroupReihung; } set { _MenuGroupReihung = value; } }

        /// <summary>
        /// MaxLength(56) sizes the Bez column in the sqlite-net mapping.
        /// </summary>
        [MaxLength(56)]
        public string Bez
        {
            get { return _Bez; }
            set
            {
                SetProperty(ref _Bez, value);
            }
        }

        /// <summary>
        /// Holds the result of getColorStringNormalized. MaxLength(6) sizes the column.
        /// </summary>
        [MaxLength(6)]
        public string MenuTextColor
        {
            get { return _MenuTextColor; }
            set
            {
                SetProperty(ref _MenuTextColor, value);
            }
        }

        private string _TypoReihung;
        /// <summary>
        /// Stored form of the typo ordering, e.g. "1,2,3#4,5,6", where each '#'-separated entry
        /// gives guest typo, age group typo and order.
        /// </summary>
        public string TypoReihung { get { return _TypoReihung; } set { SetProperty(ref _TypoReihung, value); } }
        /// <summary>
        /// Set as a side effect of parsing TypoReihungList. Afterwards it holds the order of the
        /// last entry whose third part parsed, e.g. 6 for "1,2,3#4,5,6".
        /// </summary>
        [Ignore]
        public int TmpReihung
        {
            get; set;
        }

        [Ignore]
        public List<menuGroupTypo> TypoReihungList
        {
            get
            {
                // Parsed once and cached. Later changes to TypoReihung do not rebuild the list. A
                // null or empty TypoReihung yields an empty list rather than null.
                if (_TypoReihungList == null)
                {
                    if (TypoReihung != null && !String.IsNullOrEmpty(TypoReihung))
                    {
                        _TypoReihungList = new List<menuGroupTypo>();
                        foreach (string rt in TypoReihung.Split('#'))
                        {
                            string[] parts = rt.Split(',');
                            menuGroupTypo t = new menuGroupTypo();
                            int tmp1 = 0;
                            int tmp2 = 0;
                            int tmp3 = 0;

                            // Each part is parsed on its own, and a missing or non-numeric part
                            // leaves that property at 0. Example: "7,x" gives GuestTypoOnr 7,
                            // AgeGroupTypoOnr 0 and Reihung 0, and the entry is still added.
                            if (parts.Length >= 1 && int.TryParse(parts[0], out tmp1)) { t.GuestTypoOnr = tmp1; }
                            if (parts.Length >= 2 && int.TryParse(parts[1], out tmp2)) { t.AgeGroupTypoOnr = tmp2; }
                            if (parts.Length >= 3 && int.TryParse(parts[2], out tmp3)) { t.Reihung = tmp3; TmpReihung = tmp3; }
                            _TypoReihungList.Add(t);
                        }
                    }
                    else { _TypoReihungList = new List<menuGroupTypo>(); }
                }

                return _TypoReihungList;
            }
        }
        private List<menuGroupTypo> _TypoReihungList;
        #endregion // Properties

        #region Abstract Method Implementations
        protected override string getTitle()
        {
            return Bez;
        }

        protected override string getSubTitle()
        {
            return null;
        }

        protected override string getImage()
        {
            return null;
        }

        #endregion // Abstract Method Implementations

        #region Referenced Methods
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is zentero.data.json.jsonGmdKonfig.KachelItemGruppe)
            {

                zentero.data.json.jsonGmdKonfig.KachelItemGruppe item = source as zentero.data.json.jsonGmdKonfig.KachelItemGruppe;

                this.Reihung = item.reihung;
                this.Bez = item.bez;
                // The incoming color text is passed through getColorStringNormalized before
                // storing.
                this.MenuTextColor = getColorStringNormalized(item.menuTextColor);
                // Each triple is appended with a trailing '#', and the last '#' is trimmed
                // afterwards. Triples (1,2,3) and (4,5,6) give "1,2,3#4,5,6". Appending starts
                // from the current TypoReihung, so loading into an item that already holds a value
                // extends it.
                if (item.typoreihung != null)
                {
                    foreach (zentero.data.json.jsonGmdKonfig.TypoReihungItem reih in item.typoreihung)
                    {
                        this.TypoReihung += reih.guesttypoonr.ToString() + "," + reih.agegrouptypoonr.ToString() + "," + reih.reihung.ToString() + "#";
                    }
                    if (!String.IsNullOrEmpty(this.TypoReihung)) { this.TypoReihung = this.TypoReihung.TrimEnd('#'); }
                }


                return true;
            }
            return false;
        }
        #endregion // Referenced Methods
    }

    /// <summary>
    /// This subclass and the three below add no members. They only give menu groups distinct types.
    /// </summary>
    public class menuGroupGemeindekarte : menuGroup
    {
        public menuGroupGemeindekarte() { }
    }

    public class menuGroupGemCard : menuGroup
    {
        public menuGroupGemCard() { }
    }

    public class menuGroupTalberex : menuGroup
    {
        public menuGroupTalberex() { }
    }

    public class menuGroupBonus : menuGroup
    {
        public menuGroupBonus() { }
    }
}
