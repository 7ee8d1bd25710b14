using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// The camera preview that reads codes: the platform's camera reports what it read through
    /// SendDetected, which raises OnDetected (and vibrates when VibrationOnDetected); TorchOn
    /// switches the light.
    /// </summary>
    public class TorreviaCameraView : View
    {
        public static readonly BindableProperty TorchOnProperty = BindableProperty.Create(
            nameof(TorchOn), typeof(bool), typeof(TorreviaCameraView), false, BindingMode.TwoWay);

        public event EventHandler<OnDetectedEventArg> OnDetected;

        public bool TorchOn
        {
            get => (bool)GetValue(TorchOnProperty);
            set => SetValue(TorchOnProperty, value);
        }

        public bool VibrationOnDetected { get; set; } = true;

        /// <summary>
        /// A code the camera read, as its text.
        /// </summary>
        public void SendDetected(string text)
        {
            if (VibrationOnDetected)
            {
                try
                {
                    Xamarin.Essentials.Vibration.Vibrate(200);
                }
                catch (Exception)
                {
                }
            }
            OnDetected?.Invoke(this, new OnDetectedEventArg
            {
                BarcodeResults = new List<BarcodeResult> { new BarcodeResult { DisplayValue = text, RawValue = text } }
            });
        }
    }

    /// <summary>
    /// The camera preview that reads the number of a receipt; the platform's text recognition
    /// hands it over through ScanResultHandle, which raises OnScanResult.
    /// </summary>
    public class OcrViewRender : View
    {
        public static readonly BindableProperty TorchOnProperty = BindableProperty.Create(
            nameof(TorchOn), typeof(bool), typeof(OcrViewRender), false, BindingMode.TwoWay);

        public delegate void ScanResultDelegate(object sender, string text);
        public event ScanResultDelegate OnScanResult;

        public bool TorchOn
        {
            get => (bool)GetValue(TorchOnProperty);
            set => SetValue(TorchOnProperty, value);
        }

        public void ScanResultHandle(string text)
        {
            OnScanResult?.Invoke(this, text);
        }
    }

    /// <summary>
    /// The receipt reader on devices with Huawei's mobile services.
    /// </summary>
    public class HWOcrViewRender : OcrViewRender
    {
    }
}
