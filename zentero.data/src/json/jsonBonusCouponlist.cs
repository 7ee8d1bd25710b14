/*
 * Models one coupon entry. Its contract members cover a label, three dates, text and disclaimer, a
 * points cost, counts, a discount code, cooldown settings, lists of jsonGelbeSeiteListItem and of
 * photos, and map icon strings. Properties outside the contract hold a name and two numbers, two
 * favourite flags, the user's points, an active flag, a distance string and a colour. Every setter
 * passes its backing field by reference to the base class's SetProperty. Progress turns punkte and
 * UserPunkte into a fraction capped at 1, reading both on each access, so it needs no update call
 * of its own.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonBonusCouponlist: jsonDataItem
    {
        private string _bez = string.Empty;
        /// <summary>
        /// The three DateTime fields default to DateTime.MinValue until set.
        /// </summary>
        private DateTime _datum;
        private DateTime _gueltigBis;
        private DateTime _gueltigAb;
        private string _text = string.Empty;
        private string _disclaimer = string.Empty;
        /// <summary>
        /// punkte is decimal while UserPunkte is int; Progress bridges the two by truncating punkte
        /// to int.
        /// </summary>
        private decimal _punkte;
        private int _anzahl;
        private int _anzahlprobenutzer;
        /// <summary>
        /// Unlike bez, text and the icon strings, rabattcode has no initializer and stays null
        /// until assigned.
        /// </summary>
        private string _rabattcode;
        private int _cooldownTypId;
        private int _cooldownCount;
        private int _anzahleingeloest;
        /// <summary>
        /// Both lists have no initializer, so they are null until assigned; check them before
        /// enumerating or adding.
        /// </summary>
        private List<jsonGelbeSeiteListItem> _gslist;
        private List<jsonFotogalerieListItem> _fotos;
        private string _mapicon = string.Empty;
        private string _mapicondesc = string.Empty;
        /// <summary>
        /// From here on the fields back properties without a DataMember, so the contract does not
        /// carry them and they keep their defaults until code assigns them.
        /// </summary>
        private string _GelbeseiteName;
        private int _GelbeseiteOnr;
        private int _GelbeseiteOnrGnr;
        private bool _IsFavorit;
        private bool _IsGelbeseiteFavorit;
        private int _UserPunkte;
        private bool _IsCouponAktiv;
        private string _Distance;
        /// <summary>
        /// A System.Drawing.Color whose default value is the empty colour until one is assigned.
        /// </summary>
        private Color _BonusAreaColor;



        [DataMember]
        public string bez
        {
            get
            {
                return _bez;
            }
            set
            {
                SetProperty(ref _bez, value);
            }
        }

        [DataMember]
        public DateTime datum
        {
            get
            {
                return _datum;
            }
            set
            {
                SetProperty(ref _datum, value);
            }
        }

        [DataMember]
        public DateTime gueltigBis
        {
            get
            {
                return _gueltigBis;
            }
            set
            {
                SetProperty(ref _gueltigBis, value);
            }
        }

        [DataMember]
        public DateTime gueltigAb
        {
            get
            {
                return _gueltigAb;
            }
            set
            {
                SetProperty(ref _gueltigAb, value);
            }
        }

        [DataMember]
        public string text
        {
            get
            {
                return _text;
            }
            set
            {
                SetProperty(ref _text, value);
            }
        }

        [DataMember]
        public string disclaimer
        {
            get
            {
                return _disclaimer;
            }
            set
            {
                SetProperty(ref _disclaimer, value);
            }
        }

        [DataMember]
        public decimal punkte
        {
            get
            {
                return _punkte;
            }
            set
            {
                SetProperty(ref _punkte, value);
            }
        }

        [DataMember]
        public int anzahl
        {
            get
            {
                return _anzahl;
            }
            set
            {
                SetProperty(ref _anzahl, value);
            }
        }

        [DataMember]
        public int anzahlprobenutzer
        {
            get
            {
                return _anzahlprobenutzer;
            }
            set
            {
                SetProperty(ref _anzahlprobenutzer, value);
            }
        }

        [DataMember]
        public string rabattcode
        {
            get
            {
                return _rabattcode;
            }
            set
            {
                SetProperty(ref _rabattcode, value);
            }
        }

        /// <summary>
        /// The cooldown type and count are stored as plain ints; this class does not decide how
        /// they combine.
        /// </summary>
        [DataMember]
        public int cooldownTypId
        {
            get
            {
                return _cooldownTypId;
            }
            set
            {
                SetProperty(ref _cooldownTypId, value);
            }
        }

        [DataMember]
        public int cooldownCount
        {
            get
            {
                return _cooldownCount;
            }
            set
            {
                SetProperty(ref _cooldownCount, value);
            }
        }

        [DataMember]
        public int anzahleingeloest
        {
            get
            {
                return _anzahleingeloest;
            }
            set
            {
                SetProperty(ref _anzahleingeloest, value);
            }
        }

        [DataMember]
        public List<jsonGelbeSeiteListItem> gslist
        {
            get
            {
                return _gslist;
            }
            set
            {
                SetProperty(ref _gslist, value);
            }
        }

        [DataMember]
        public List<jsonFotogalerieListItem> fotos
        {
            get
            {
                return _fotos;
            }
            set
            {
                SetProperty(ref _fotos, value);
            }
        }
        
        [DataMember]
        public string mapicon
        {
            get
            {
                return _mapicon;
            }
            set
            {
                SetProperty(ref _mapicon, value);
            }
        }

        [DataMember]
        public string mapicondesc {
            get
            {
                return _mapicondesc;
            }
            set
            {
                SetProperty(ref _mapicondesc, value);
            }
        }

        /// <summary>
        /// Not a DataMember, so this value is not serialized.
        /// </summary>
        public string GelbeseiteName
        {
            get
            {
                return _GelbeseiteName;
            }
            set
            {
                SetProperty(ref _GelbeseiteName, value);
            }
        }

        public int GelbeseiteOnr
        {
            get
            {
                return _GelbeseiteOnr;
            }
            set
            {
                SetProperty(ref _GelbeseiteOnr, value);
            }
        }

        public int GelbeseiteOnrGnr
        {
            get
            {
                return _GelbeseiteOnrGnr;
            }
            set
            {
                SetProperty(ref _GelbeseiteOnrGnr, value);
            }
        }

        public bool IsFavorit
        {
            get
            {
                return _IsFavorit;
            }
            set
            {
                SetProperty(ref _IsFavorit, value);
            }
        }

        public bool IsGelbeseiteFavorit
        {
            get
            {
                return _IsGelbeseiteFavorit;
            }
            set
            {
                SetProperty(ref _IsGelbeseiteFavorit, value);
            }
        }

        public int UserPunkte
        {
            get
            {
                return _UserPunkte;
            }
            set
            {
                SetProperty(ref _UserPunkte, value);
            }
        }

        /// <summary>
        /// A stored flag only, not derived from the validity dates, so it must be set explicitly to
        /// agree with them.
        /// </summary>
        public bool IsCouponAktiv
        {
            get
            {
                return _IsCouponAktiv;
            }
            set
            {
                SetProperty(ref _IsCouponAktiv, value);
            }
        }

        /// <summary>
        /// A string here, unlike the int distance in jsonBeacon, so it holds whatever formatted
        /// text is assigned.
        /// </summary>
        public string Distance
        {
            get
            {
                return _Distance;
            }
            set
            {
                SetProperty(ref _Distance, value);
            }
        }

        public Color BonusAreaColor
        {
            get
            {
                return _BonusAreaColor;
            }
            set
            {
                SetProperty(ref _BonusAreaColor, value);
            }
        }

        /// <summary>
        /// Read-only and without a DataMember, so it is recomputed on each access and never
        /// serialized.
        /// </summary>
        public double Progress
        {
            get
            {
                double progress = 0;
                // Only a positive cost allows the division; a zero or negative punkte skips it and
                // leaves progress at 0.
                if (punkte > 0)
                {
                    // The cast truncates punkte toward zero, so 100.7 becomes 100; UserPunkte is
                    // cast to double so the division keeps its fraction, and 30 points of 120 give
                    // 0.25.
                    progress = (double)UserPunkte / (int)punkte;
                }
                // Caps the result: 150 of 100 gives 1.5, which is returned as 1, and a cost of
                // exactly 0 reports 1. A negative cost meets neither condition and returns 0.
                if (progress > 1 || punkte == 0)
                {
                    progress = 1;
                }
                return progress;
            }
        }


    }
}
