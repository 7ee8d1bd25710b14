// Stands in for ZXing.Net.Mobile's scanning options (ZXing.Mobile): what a device scanner is told to look for.
using System.Collections.Generic;

namespace ZXing.Mobile
{
    public class CameraResolution
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public delegate CameraResolution CameraResolutionSelectorDelegate(List<CameraResolution> availableResolutions);

    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
        public bool TryHarder { get; set; }
        public bool UseNativeScanning { get; set; }
        public CameraResolutionSelectorDelegate CameraResolutionSelector { get; set; }
    }
}
