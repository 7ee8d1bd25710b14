/*
 * Declares MainPage's BarButtons flags, which are combined with bitwise OR into one value.
 */
using Gem2Go.Contracts.Models;
using zentero.data;
using zentero.data.sql;
using System;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public partial class MainPage : ContentPage
    {
        [Flags]
        public enum BarButtons
        {
            None = 0,
            ButtonMap = 1,
            ButtonSearch = 2,
            ButtonHome = 4,
            ButtonNotification = 8,
            ButtonMapActive = 16,
            ButtonSearchActive = 32,
            /// <summary>
            /// Search is an alias with the same bit as ButtonSearch, so both names test one flag.
            /// </summary>
            Search = ButtonSearch,
            Back = 64,
            Ok = 128,
            All = 256,
            Left = 512,
            Right = 1024
        }
    }
}
