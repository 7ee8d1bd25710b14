/*
 * Defines a scanner view's shared surface: a two-way bindable flash-light flag, the accepted ZXing
 * formats, and events for starting a scan and for handing back decoded results.
 */
using System.Collections.Generic;
using ZXing;
using Xamarin.Forms;

namespace Gem2Go
{
    public class QrScanRender : View
    {
        public delegate void StartScanDelegate();

        public event StartScanDelegate StartScan;

        public static readonly BindableProperty FlashLightOnProperty = 
            BindableProperty.Create("FlashLightOn", typeof(bool), typeof(QrScanRender), false,BindingMode.TwoWay);

        // 支持的条码格式
        public List<BarcodeFormat> Formats;

        // 是否开启手电筒
        public bool FlashLightOn
        {
            get { return (bool)GetValue(FlashLightOnProperty); }
            set { SetValue(FlashLightOnProperty, value); }
        }

        // 扫描回调函数
        public delegate bool ScanResult(object sender, Result res);

        // 扫描回调事件
        public event ScanResult OnScanResult;

        public void OnStartScan()
        {
            // Does nothing when no one has subscribed.
            if (StartScan != null) StartScan();
        }

        // 是否需要Handle消息
        public bool ScanResultHandle(Result res)
        {
            // Returns false when nobody has subscribed; with several subscribers, only the last
            // handler's return value counts.
            return OnScanResult != null && OnScanResult(this, res);
        }
    }
}
