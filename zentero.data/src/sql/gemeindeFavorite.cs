/*
 * Holds a favorite entry whose only stored SQLite columns are Gnr and LastUsed; every member
 * marked [Ignore] stays out of the table and has to be filled at runtime by other code. Gnr,
 * LastUsed, Width and CustomFontSize raise change notifications through SetProperty, while the
 * flag and text properties do not.
 */
using System;
using System.Collections.Generic;
using zentero.data.json;
using SQLite;
using Xamarin.Forms;

namespace zentero.data.sql
{
    public class gemeindeFavorite : BindableBase
    {
        int _Gnr;
        /// <summary>
        /// As primary key, Gnr allows at most one stored row per value.
        /// </summary>
        [PrimaryKey]
        public int Gnr { get { return _Gnr; } set { SetProperty(ref _Gnr, value); } }

        DateTime _LastUsed;
        public DateTime LastUsed { get { return _LastUsed; } set { SetProperty(ref _LastUsed, value); } }

        [Ignore]
        public bool HasApp { get; set; }

        [Ignore]
        public bool HasAmtswege { get; set; }

        [Ignore]
        public bool HasMapfinder { get; set; }

        /// <summary>
        /// IsPro depends on HasApp alone; HasAmtswege and HasMapfinder do not affect it.
        /// </summary>
        [Ignore]
        public bool IsPro
        {
            get
            {
                return HasApp;
            }
        }

        [Ignore]
        public bool IsLight
        {
            get
            {
                // False for any Gnr of 0 or below. For example, Gnr 5 with all three flags false
                // gives true, but HasApp true makes IsPro true and so IsLight false.
                return Gnr > 0 && !IsPro && !HasAmtswege && !HasMapfinder;
            }
        }

        [Ignore]
        public string Name { get; set; }

        [Ignore]
        public string FavImage { get; set; }
        [Ignore]
        public double OpacityGet
        {
            get
            {
                return 0.5;
            }
        }

        [Ignore]
        public List<int> nachbarn { get; set; }

        [Ignore]
        public bool HasGnr
        {
            get
            {
                return (Gnr > 0);
            }
        }

        double _Width;
        [Ignore]
        public double Width { get { return _Width; } set { SetProperty(ref _Width, value); } }

        double _CustomFontSize;
        [Ignore]
        public double CustomFontSize { get { return _CustomFontSize; } set { SetProperty(ref _CustomFontSize, value); } }
    }
}
