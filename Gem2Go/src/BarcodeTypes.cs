namespace Gem2Go
{
    /// <summary>
    /// Types of barcodes
    /// </summary>
    public enum BarcodeTypes
    {
        /// <summary> Unknown barcode type </summary>
        Unknown = 0,

        /// <summary> Contact info type </summary>
        ContactInfo,

        /// <summary> Email type </summary>
        Email,

        /// <summary> ISBN type (books)</summary>
        Isbn,

        /// <summary> Phone type </summary>
        Phone,

        /// <summary> Product id type barcode</summary>
        Product,

        /// <summary> SMS type </summary>
        Sms,

        /// <summary> Plain text type</summary>
        Text,

        /// <summary> URL type </summary>
        Url,

        /// <summary> WIFI type </summary>
        WiFi,

        /// <summary> GeographicLocation type </summary>
        GeographicCoordinates,

        /// <summary> Calendar event type </summary>
        CalendarEvent,

        /// <summary> Driver's license type </summary>
        DriversLicense
    }
}
