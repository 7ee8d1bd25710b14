using System;

namespace Gem2Go
{
    /// <summary>
    /// Defines the various formats of bar codes.
    /// </summary>
    [Flags]
    public enum BarcodeFormats
    {
        /// <summary>
        /// Aztec 2D barcode format.
        /// </summary>
        Aztec = 4096,

        /// <summary>
        /// CODABAR 1D format.
        /// </summary>
        CodaBar = 8,

        /// <summary>
        /// Code 128 1D format.
        /// </summary>
        Code128 = 1,

        /// <summary>
        /// Code 39 1D format.
        /// </summary>
        Code39 = 2,

        /// <summary>
        /// Code 93 1D format.
        /// </summary>
        Code93 = 4,

        /// <summary>
        /// Data Matrix 2D barcode format.
        /// </summary>
        DataMatrix = 16,

        /// <summary>
        /// EAN-13 1D format.
        /// </summary>
        Ean13 = 32,

        /// <summary>
        /// EAN-8 1D format.
        /// </summary>
        Ean8 = 64,

        /// <summary>
        /// ITF (Interleaved Two of Five) 1D format.
        /// </summary>
        Itf = 128,

        /// <summary>
        /// QR Code 2D barcode format.
        /// </summary>
        QRCode = 256,

        /// <summary>
        /// UPC-A 1D format.
        /// </summary>
        Upca = 512,

        /// <summary>
        /// UPC-E 1D format.
        /// </summary>
        Upce = 1024,

        /// <summary>
        /// PDF417 2D format.
        /// </summary>
        Pdf417 = 2048,

        /// <summary>
        /// All format types.
        /// </summary>
        All = 65535,
    }
}
