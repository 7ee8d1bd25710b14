using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// Values of list rows for their labels: a date formatted by the parameter (e.g. "dd",
    /// "MM"); any other value as it is.
    /// </summary>
    public class ListSourceValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime date && parameter is string format)
            {
                return date == DateTime.MinValue ? string.Empty : date.ToString(format, culture);
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// True for a number above 0 (e.g. a count: visible when there is something).
    /// </summary>
    public class IntToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && System.Convert.ToDouble(value, culture) > 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// True for a text that is not empty.
    /// </summary>
    public class StringToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrWhiteSpace(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

namespace Gem2Go.Contracts.Utils
{
    /// <summary>
    /// Colours the code names beside Xamarin.Forms' own (e.g. the ranks' medals).
    /// </summary>
    public static class Colors
    {
        public static readonly Color Gold = Color.FromHex("#D4AF37");
        public static readonly Color Silver = Color.FromHex("#C0C0C0");
        public static readonly Color LightBrown = Color.FromHex("#CD7F32");
        public static readonly Color Brown = Color.FromHex("#8B5A2B");
        public static readonly Color TransparentWhite = Color.FromRgba(1d, 1d, 1d, 0d);
    }

    /// <summary>
    /// A converter made of a function from TIn to TOut.
    /// </summary>
    public class ValueConverter<TIn, TOut> : IValueConverter
    {
        public Func<TIn, TOut> Convert { get; set; }

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is TIn input && Convert != null ? Convert(input) : default(TOut);
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// True when the value equals EqualsValue.
    /// </summary>
    public class ValueBooleanConverter<TValue, TEquals, TParameter> : IValueConverter
    {
        public TEquals EqualsValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is TValue input && EqualityComparer<object>.Default.Equals(input, EqualsValue);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// The opposite of a bool (of the inner converter's result, when one is given).
    /// </summary>
    public class ReverseBoolConverter : IValueConverter
    {
        private readonly IValueConverter inner;

        public ReverseBoolConverter(IValueConverter inner = null)
        {
            this.inner = inner;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var result = inner != null ? inner.Convert(value, targetType, parameter, culture) : value;
            return !(result is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// True for a value that is there: not null (unless AcceptNull), not an empty text (unless
    /// AcceptEmptyString), not an empty collection.
    /// </summary>
    public class SpecialNullCollectionConverter : IValueConverter
    {
        public bool AcceptNull { get; set; }
        public bool AcceptEmptyString { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case null:
                    return AcceptNull;
                case string text:
                    return text.Length > 0 || AcceptEmptyString;
                case ICollection collection:
                    return collection.Count > 0;
                default:
                    return true;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Named values a binding can read by key.
    /// </summary>
    public class HostDictionary : Dictionary<string, object>
    {
    }
}
