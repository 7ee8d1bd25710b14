/*
 * A plain data holder for one scan result, with settable type and format fields and two text forms
 * of the decoded value.
 */
namespace Gem2Go
{
    public class BarcodeResult
    {
        public BarcodeTypes BarcodeType { get; set; }

        public BarcodeFormats BarcodeFormat { get; set; }

        public string DisplayValue { get; set; }

        public string RawValue { get; set; }
    }
}
