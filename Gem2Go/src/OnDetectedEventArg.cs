/*
 * Event data for a detection, carrying barcode results, image bytes and scanned text. The
 * constructor starts the list, the array and the string empty, so a handler sees no nulls unless a
 * setter assigns one.
 */
using System;
using System.Collections.Generic;

namespace Gem2Go
{
    public class OnDetectedEventArg : EventArgs
    {
        public List<BarcodeResult> BarcodeResults { get; set; }

        public byte[] ImageData { get; set; }

        public string ocrScanText { get; set; }

        public OnDetectedEventArg()
        {
            ImageData = new byte[0];
            BarcodeResults = new List<BarcodeResult>();
            ocrScanText = "";
        }
    }
}
