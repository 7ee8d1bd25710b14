// Stands in for ZXing.Net.Mobile.Forms ZXingScannerView: the camera is the device's; the host hands over what it scanned (ZXingScannerView.DeliverScan).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public delegate void ScanResultDelegate(Result result);

        public static readonly BindableProperty IsScanningProperty = BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false);
        public static readonly BindableProperty ResultProperty = BindableProperty.Create(nameof(Result), typeof(Result), typeof(ZXingScannerView), null, BindingMode.TwoWay);
        public static readonly BindableProperty ScanResultCommandProperty = BindableProperty.Create(nameof(ScanResultCommand), typeof(ICommand), typeof(ZXingScannerView), null);

        public bool IsScanning { get => (bool)GetValue(IsScanningProperty); set => SetValue(IsScanningProperty, value); }
        public Result Result { get => (Result)GetValue(ResultProperty); set => SetValue(ResultProperty, value); }
        public ICommand ScanResultCommand { get => (ICommand)GetValue(ScanResultCommandProperty); set => SetValue(ScanResultCommandProperty, value); }

        public event ScanResultDelegate OnScanResult;

        static readonly List<WeakReference<ZXingScannerView>> views = new List<WeakReference<ZXingScannerView>>();

        public ZXingScannerView()
        {
            lock (views)
            {
                views.RemoveAll(w => !w.TryGetTarget(out _));
                views.Add(new WeakReference<ZXingScannerView>(this));
            }
        }

        /// <summary>
        /// The device's camera read a QR code: every scanning view on the current screen (or, when
        /// none is on it, every scanning view) gets the result through Result, OnScanResult and
        /// ScanResultCommand. Returns how many views got it.
        /// </summary>
        public static int DeliverScan(string text)
        {
            List<ZXingScannerView> scanning;
            lock (views)
                scanning = views.Select(w => w.TryGetTarget(out var v) ? v : null).Where(v => v != null && v.IsScanning).ToList();
            List<ZXingScannerView> shown = scanning.Where(v => v.IsOnScreen()).ToList();
            foreach (ZXingScannerView view in shown.Any() ? shown : scanning)
                view.RaiseScanResult(new Result(text, null, null, BarcodeFormat.QR_CODE));
            return shown.Any() ? shown.Count : scanning.Count;
        }

        bool IsOnScreen()
        {
            Element element = this;
            while (element.Parent != null)
                element = element.Parent;
            return element is Application;
        }

        void RaiseScanResult(Result result)
        {
            Result = result;
            OnScanResult?.Invoke(result);
            if (ScanResultCommand != null && ScanResultCommand.CanExecute(result))
                ScanResultCommand.Execute(result);
        }
    }
}
