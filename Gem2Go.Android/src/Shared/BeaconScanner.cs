/*
 * Collects nearby Bluetooth LE beacons that advertise UID_SERVICE into one static dictionary keyed
 * by device MAC address. StartScanning empties that dictionary and starts a filtered
 * BluetoothLeScanner scan with BluetoothScanCallback on API 21 and later, or StartLeScan with
 * LeScanCallBack below that. Both callbacks read the frame type byte: the first UID frame from an
 * address adds a Beacon, later ones update it, and TLM frames go only to a Beacon already known.
 * The first scan result or a scan failure reaches MScanCallback_Init, which sets isRunning or
 * restarts the scan, and StopScanning ends either kind of scan and empties the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using static Gem2Go.Shared.BeaconScanner;
using System.Timers;
using zentero.data;

namespace Gem2Go.Shared
{
    [Service]
    public class BeaconScanner : Service
    {
        /// <summary>
        /// Frame type values, compared with the first byte of the service data (API 21+) or the
        /// byte two after the service id (legacy scan).
        /// </summary>
        private const byte TYPE_UID = 0;
        private const byte TYPE_URL = 16;
        private const byte TYPE_TLM = 32;

        /// <summary>
        /// Set to true only by MScanCallback_Init on the first API 21+ result, so the legacy path
        /// never sets it.
        /// </summary>
        public bool isRunning;


        /// <summary>
        /// Used to get the BluetoothManager on every start and on each retry.
        /// </summary>
        private Context context;

        /// <summary>
        /// Counts restarts after scan failures; MScanCallback_Init stops restarting once it reaches
        /// 3.
        /// </summary>
        public int retry;


        /// <summary>
        /// Holds the adapter and whichever callback the last StartScanning created, so StopScanning
        /// can stop the matching scan.
        /// </summary>
        private ScannerCallback scanCallback = new ScannerCallback();

        public BeaconScanner(Context context)
        {
            this.context = context;
            this.isRunning = false;
        }

        /// <summary>
        /// Returning null means clients cannot bind to this service.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        /// <summary>
        /// Only one of leCallback and scanCallback is set by a given StartScanning call, depending
        /// on the API level.
        /// </summary>
        public class ScannerCallback
        {
            public LeScanCallBack leCallback;
            public BluetoothScanCallback scanCallback;
            public BluetoothAdapter Adapter;
        }

        /// <summary>
        /// When the dictionary has entries, the live shared dictionary is returned, so changes by
        /// the caller affect the scanner's list; otherwise a new empty one is returned.
        /// </summary>
        public Dictionary<string, Beacon> GetBeaconList()  {
            if (BeaconList != null && BeaconList.Count > 0)
            {
                return BeaconList;
            }
            else {
                return new Dictionary<string, Beacon>(); }
        }

        // Device scan callback.
        public class LeScanCallBack : Java.Lang.Object, BluetoothAdapter.ILeScanCallback
        {
            

            /// <summary>
            /// Called by the legacy scan for every advertisement with the raw record, which is
            /// searched byte by byte for the service id; any exception is swallowed so one bad
            /// record cannot stop the scan.
            /// </summary>
            public void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord)
            {
                try
                {
                    byte[] sRecord = scanRecord;
                    if (sRecord == null)
                        return;

                    string mac = device.Address;

                    Beacon b = null;

                    for (int i = 0; i < scanRecord.Length; ++i)
                    {
                        // The bytes AA FE are the feaa of UID_SERVICE in low-byte-first order; the
                        // length check keeps index i+19, the last instance byte, inside the
                        // record.
                        if (scanRecord.Length - i > 19 && scanRecord[i] == (byte)0xAA && scanRecord[i + 1] == (byte)0xFE)
                        {
                            if(scanRecord[i+2] == TYPE_UID)
                            {
                                // Setting all upper bits turns the byte into a negative int, e.g.
                                // 0xEE becomes 0xFFFFFFEE, which is -18.
                                int power = (scanRecord[i + 3] | unchecked((int)0xFFFFFF00));
                                // The six bytes from i+14 to i+19 become a 12-character lowercase
                                // hex instance id, two digits per byte.
                                byte[] instance = Java.Util.Arrays.CopyOfRange(scanRecord, i + 14,
                                        i + 14 + 6);
                                StringBuilder instanceID = new StringBuilder(instance.Length * 2);
                                foreach (byte b2 in instance)
                                    instanceID.AppendFormat("{0:x2}", b2);

                                if (!BeaconList.ContainsKey(mac))
                                {
                                    b = new Beacon(mac, rssi, power, instanceID.ToString());
                                    BeaconList.Add(mac, b);

                                }
                                else if (BeaconList.TryGetValue(mac, out b))
                                {
                                    b.Update(rssi, power);
                                }
                            }
                            else if ((scanRecord[i+2] == TYPE_TLM) && BeaconList.ContainsKey(mac) && BeaconList.TryGetValue(mac, out b))
                            {
                                // Offset i+4 is two bytes past the frame type at i+2, matching
                                // offset 2 used by processResult, where the payload starts at the
                                // type byte.
                                b.SetBattery(sRecord, false, i+4);

                            }
                            

                        }
                    }
                }
                catch (System.Exception)
                {
                }
            }
        }

        /// <summary>
        /// Used both as the scan filter and as the key for reading the service data of each result.
        /// </summary>
        private static ParcelUuid UID_SERVICE = ParcelUuid.FromString("0000feaa-0000-1000-8000-00805f9b34fb");

        /// <summary>
        /// Static, so the nested callback classes can write to it and every BeaconScanner instance
        /// shares the same list.
        /// </summary>
        private static Dictionary<string, Beacon> BeaconList = new Dictionary<string, Beacon>();

        #region BT 5.0 implementations
        

        // Valid scan record checker for API 21+
        public class BluetoothScanCallback : ScanCallback
        {
            /// <summary>
            /// Lets the first result raise Init with status 1 exactly once per scan; StartScanning
            /// resets it.
            /// </summary>
            public bool FirstResponse = true;

            public delegate void InitDelegate (object sender, int status);

            public event InitDelegate Init;
            protected void OnInit (object sender, int status)
            {
                if (Init != null)
                {
                    Init.Invoke (sender, status);
                }
            }

            public override void OnScanFailed([GeneratedEnum] ScanFailure errorCode)
            {
                base.OnScanFailed(errorCode);
                // Status -1 tells MScanCallback_Init that the scan failed and may be restarted.
                OnInit(this, -1);
            }

            public override void OnScanResult([GeneratedEnum] ScanCallbackType callbackType, ScanResult result)
            {
                base.OnScanResult(callbackType, result);


                // The first result is both reported through Init and processed, since
                // FirstResponse is false by the time of the check below.
                if (FirstResponse)
                    OnInit(this, 1);

                FirstResponse = false;

                if (!FirstResponse)
                {
                    processResult(result);
                }

            }


            private void processResult(ScanResult result)
            {
                // Returns only the service data for UID_SERVICE, so byte 0 is the frame type; null
                // means the result carries no such data and is skipped.
                byte[] sRecord = result.ScanRecord.GetServiceData(UID_SERVICE);


                if (sRecord == null)
                    return;

                string mac = result.Device.Address;
                int rssi = result.Rssi;
                byte type = sRecord[0];
                Beacon b = null;

                switch (type)
                {
                    case TYPE_UID:
                        string UIDInstanceID = Beacon.GetInstanceId(sRecord);
                        // Same sign extension as the legacy path, here from byte 1 right after the
                        // frame type.
                        int power = (sRecord[1] | unchecked((int)0xFFFFFF00));
                        if (!BeaconList.ContainsKey(mac))
                        {

                            

                            b = new Beacon(mac, rssi, power, UIDInstanceID);
                            BeaconList.Add(mac, b);

                        }
                        else if (BeaconList.TryGetValue(mac, out b))
                        {
                            b.Update(rssi, power);
                        }
                        break;
                    case TYPE_TLM:
                        // TLM data is only stored for an address that has already sent a UID
                        // frame; before that it is dropped.
                        if (BeaconList.ContainsKey(mac) && BeaconList.TryGetValue(mac, out b))
                        {
                            
                            b.SetBattery(sRecord, true, 2);
                        }
                        break;
                    case TYPE_URL:
                        break;
                    default:
                        return;

                }
               
            }

        }

        public void StartScanning()
        {
            // Any earlier scan is stopped first, because its callback fields stay set after
            // StopScanning and a second scan must not run on top of it.
            if (isRunning || this.scanCallback.scanCallback != null || this.scanCallback.leCallback != null)
            {
                StopScanning();
            }
            // Clearing here means beacons from a previous run never appear in the new list.
            BeaconList.Clear();
            BluetoothManager btManager = (BluetoothManager)context.GetSystemService(Context.BluetoothService);

            this.scanCallback.Adapter = btManager.Adapter;

            if ((int)Build.VERSION.SdkInt >= 21)
            {
                this.scanCallback.scanCallback = new BluetoothScanCallback();
                ScanFilter scanFilter1 = new ScanFilter.Builder().SetServiceUuid(UID_SERVICE).Build();
                ScanFilter scanFilter2 = new ScanFilter.Builder().SetServiceUuid(UID_SERVICE).Build();

                List<ScanFilter> scanFilters = new List<ScanFilter>();
                scanFilters.Add(scanFilter1);
                scanFilters.Add(scanFilter2);


                // Low-latency mode reports results as fast as the stack allows.
                ScanSettings scanSettings = new ScanSettings.Builder().SetScanMode(Android.Bluetooth.LE.ScanMode.LowLatency).Build();

                this.scanCallback.scanCallback.FirstResponse = true;

                // Subscribed on the new callback object each time, since StartScanning creates a
                // fresh BluetoothScanCallback.
                this.scanCallback.scanCallback.Init += MScanCallback_Init;

                // Without an adapter or LE scanner no scan starts and no Init event follows, so
                // isRunning stays false.
                if (scanCallback.Adapter != null && scanCallback.Adapter.BluetoothLeScanner != null)
                    scanCallback.Adapter.BluetoothLeScanner.StartScan(scanFilters, scanSettings, scanCallback.scanCallback);
            }
            else
            {
                LeScanCallBack scb = new LeScanCallBack();
                this.scanCallback.leCallback = scb;
                this.scanCallback.Adapter = btManager.Adapter;
                if (scanCallback.Adapter != null)
                    scanCallback.Adapter.StartLeScan(scb);
            }

        }

        private void MScanCallback_Init(object sender, int status)
        {

            try
            {
                // Each failure restarts the scan with StopScanning and StartScanning and then
                // calls Adapter.Enable, at most three times because retry is compared against 3.
                if (status == -1)
                {
                    isRunning = false;
                    if (retry < 3 && (status == -1))
                    {
                        retry++;
                        BluetoothManager btManager = (BluetoothManager)context.GetSystemService(Context.BluetoothService);
                        if (status == -1)
                        {
                            StopScanning();
                            StartScanning();

                        }
                        btManager.Adapter.Enable();
                    }
                }
                else
                {
                    // Status 1 comes from the first scan result, which shows the scan is
                    // delivering data.
                    this.isRunning = true;

                }
            }
            catch (System.Exception)
            {
            }

        }
        #endregion

        /// <summary>
        /// Stops whichever scan type is active, flushes results still queued on the API 21+ path,
        /// then empties the shared list; errors from the stack are swallowed so the state is reset
        /// anyway.
        /// </summary>
        public void StopScanning()
        {

            if (this.scanCallback != null && this.scanCallback.Adapter != null)
            {
                try
                {
                    if (this.scanCallback.scanCallback != null)
                    {
                        if (this.scanCallback.Adapter.BluetoothLeScanner != null)
                        {
                            this.scanCallback.Adapter.BluetoothLeScanner.StopScan(this.scanCallback.scanCallback);
                            this.scanCallback.Adapter.BluetoothLeScanner.FlushPendingScanResults(this.scanCallback.scanCallback);
                        }
                    }
                    else if (this.scanCallback.leCallback != null)
                        this.scanCallback.Adapter.StopLeScan(this.scanCallback.leCallback);
                }
                catch (Exception)
                {
                }
            }
            BeaconList.Clear();
            this.isRunning = false;

        }
    }
}
