/*
 * Hosts a ZXing camera surface inside a Xamarin.Forms QrScanRender element on Android and hands
 * decoded barcodes back to that element. When an element is attached, the renderer builds scan
 * options from the element's Formats and requested size, creates the surface view, subscribes to
 * the element's StartScan event and starts scanning at once. The isScanning flag is shared by the
 * StartScan handler, the visibility handler, the result handler and Dispose, so StartScanning is
 * not called again while a scan is running. A decoded result stops the camera and is passed to the
 * element on the main thread. Scanning resumes through StartScan or when the view becomes visible
 * again.
 */
using System;
using Android.Content;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ZXing;
using ZXing.Mobile;
using System.Collections.Generic;
using System.ComponentModel;

[assembly: ExportRenderer(typeof(Gem2Go.QrScanRender), typeof(Gem2Go.Shared.QrScanRenderer))]
namespace Gem2Go.Shared
{

    /// <summary>
    /// Renderer registered through the ExportRenderer attribute above for QrScanRender elements.
    /// </summary>
    class QrScanRenderer : ViewRenderer
    {
        /// <summary>
        /// Built once per attached element and reused by every later StartScanning call, so
        /// restarts keep the same formats and resolution selector.
        /// </summary>
        ZXing.Mobile.MobileBarcodeScanningOptions scanOptions;
        ZXingSurfaceView scanView;
        /// <summary>
        /// True while the surface is decoding frames; set before each StartScanning call and
        /// cleared before each StopScanning call.
        /// </summary>
        bool isScanning = false;

        public QrScanRenderer(Context context) : base(context){ }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);

            // Unsubscribes from a replaced element so that its StartScan event no longer restarts
            // this renderer's camera.
            if (e.OldElement != null && e.OldElement.GetType() == typeof(QrScanRender))
            {
                ((QrScanRender)e.OldElement).StartScan -= OnStartScan;
            }

            if(e.NewElement != null)
            {
                scanOptions = new ZXing.Mobile.MobileBarcodeScanningOptions();
                // Element already refers to the new element at this point, because the base call
                // has run.
                if (((QrScanRender)Element).Formats != null) {
                    scanOptions.PossibleFormats = ((QrScanRender)Element).Formats;
                }
                else
                {
                    // QR codes are the only format used when the element gives no Formats; an
                    // empty list is passed through unchanged.
                    scanOptions.PossibleFormats = new List<BarcodeFormat>()
                {
                     BarcodeFormat.QR_CODE
                };
                }
                scanOptions.UseNativeScanning = false;
                // TryHarder makes ZXing spend more effort per frame in exchange for better
                // detection.
                scanOptions.TryHarder = true;
                
                // The custom resolution selector is installed only when a positive HeightRequest
                // exists; otherwise the library picks the resolution.
                if (((QrScanRender)Element).HeightRequest > 0) {
                    scanOptions.CameraResolutionSelector = (List<CameraResolution> availableResolutions) => {
                        //Get the best quality for the smallest dimensions

                        CameraResolution result = null;
                        double tolerance = 0.1;

                        double requH = ((QrScanRender)Element).HeightRequest;
                        double requW = ((QrScanRender)Element).WidthRequest;
                        // With HeightRequest 400 and WidthRequest 300 the ratio is about 1.333, so
                        // a 1280x960 resolution (1.333) passes the tolerance check.
                        double ratio = requH / requW;

                        double targetHeight = requH;
                        double targetDif = double.MaxValue;
                        foreach (CameraResolution ar in availableResolutions)
                        {
                            //Make sure resolution is within allowed ratio estimation error.
                            if (Math.Abs((double)ar.Width / (double)ar.Height - ratio) > tolerance)
                                continue;

                            // Keeps the smallest camera height at or above the requested height:
                            // for a target of 400 and matching heights 480, 720 and 960, 480 wins
                            // with difference 80. If no resolution passes both checks, null is
                            // returned.
                            if (ar.Height - targetHeight >= 0 && ar.Height - targetHeight < targetDif)
                            {
                                targetDif = Math.Abs(ar.Height - targetHeight);
                                result = ar;
                            }
                        }

                        return result;
                    };
                }
                scanView = new ZXingSurfaceView(Context as Android.App.Activity, scanOptions);
                
                if (Element != null && Element.GetType() == typeof(QrScanRender))
                {
                    ((QrScanRender)Element).StartScan += OnStartScan;
                }

               // The surface must be the native control before scanning starts so the camera
               // preview has a view to draw into.
               SetNativeControl(scanView);

                // The flag is set before starting, so a StartScan event or a visibility change
                // arriving afterwards does not start a second scan.
                this.isScanning = true;
                scanView.StartScanning(ScanResultHandler, scanOptions);
            }
        }

        /// <summary>
        /// Handles the element's StartScan event and does nothing while a scan is already running.
        /// </summary>
        private void OnStartScan()
        {
            if (!this.isScanning)
            {
                this.isScanning = true;
                scanView.StartScanning(ScanResultHandler, scanOptions);
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(scanView != null && Element != null)
            {
                // Switches the torch only when FlashLightOn changes; any exception from the camera
                // is swallowed, so a failed toggle leaves the property set without an error.
                if(e.PropertyName == QrScanRender.FlashLightOnProperty.PropertyName)
                {
                    try
                    {
                        scanView.Torch(((QrScanRender)Element).FlashLightOn);
                    }
                    catch (Exception) { }
                }
            }
            base.OnElementPropertyChanged(sender, e);
        }


        /// <summary>
        /// Stops the camera and detaches from the element's event before the base class disposes
        /// the renderer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (scanView != null)
            {
                this.isScanning = false;
                scanView.StopScanning();
            }
            if (Element != null && Element.GetType() == typeof(QrScanRender))
            {
                ((QrScanRender)Element).StartScan -= OnStartScan;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Scanning stops before the result is handed on, so no further results are produced while
        /// the element handles this one. The element callback is posted to the main thread because
        /// this handler may run off the UI thread.
        /// </summary>
        protected void ScanResultHandler(ZXing.Result res)
        {
            this.isScanning = false;
            scanView.StopScanning();
            
            Device.BeginInvokeOnMainThread(() =>
            {
                ((QrScanRender)Element).ScanResultHandle(res);
            });

            
        }

        /// <summary>
        /// Visible restarts scanning only if it is not already running, and Invisible stops it;
        /// ViewStates.Gone matches neither branch and leaves scanning as it is.
        /// </summary>
        protected override void OnVisibilityChanged(Android.Views.View view, ViewStates visibility)
        {
            base.OnVisibilityChanged(view, visibility);
            if (visibility == ViewStates.Visible && this.scanView != null && !this.isScanning)
            {
                this.isScanning = true;
                this.scanView.StartScanning(ScanResultHandler, scanOptions);
            }
            if(visibility == ViewStates.Invisible && this.scanView != null)
            {
                this.isScanning = false;
                scanView.StopScanning();
            }
        }
    }
}
