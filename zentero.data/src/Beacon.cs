/*
 * Holds the latest reading for one detected beacon and turns raw values into what the app shows:
 * an identifier from advertisement bytes, a battery voltage from telemetry bytes and a distance
 * estimated from signal strength against transmit power. A Beacon is created on first sighting,
 * then Update or SetBattery is called on later packets, and each of these refreshes LastSeen.
 */
using System;
using System.Text;

namespace zentero.data
{
    public class Beacon
    {
        private string deviceAddress;
        private string id;
        public DateTime LastSeen;
        private int txPower;
        private int rssi;
        private float voltage;

        public double Distance
        {
            get { return GetDistance(); }
        }

        public void SetDistanceToMax()
        {
            rssi = Int32.MaxValue;
        }

        public float Voltage => voltage;

        public string Id => id;


        public Beacon(string address, int rssi, int txPower, string identifier)
        {
            this.deviceAddress = address;
            this.id = identifier;
            this.rssi = rssi;
            this.txPower = txPower;
            LastSeen = DateTime.Now;
            // Voltage stays at -1 until SetBattery parses a reading.
            this.voltage = -1;
        }

        public void Update(int rssi, int txPower)
        {
            this.rssi = rssi;
            this.txPower = txPower;
            LastSeen = DateTime.Now;
        }

        public static string GetInstanceId(byte[] data)
        {
            var identifier = new StringBuilder();

            // Reads bytes 12 to 17, so data must hold at least 18 bytes; each byte is written as
            // two-digit uppercase hex, so 0x0A gives 0A.
            var endIndex = 18;
            var startIndex = endIndex - 6;
            for (var i = startIndex; i < endIndex; i++)
            {
                identifier.Append((data[i] & 0xff).ToString("X2"));
            }

            return identifier.ToString();
        }

        public void SetBattery(byte[] data, bool checkVersion = true, int offset = 2)
        {
            // Parses only when byte 1 is zero or the check is turned off; bytes offset and
            // offset+1 form a big-endian number that is divided by 1000, so 0x0B, 0xB8 gives 3000
            // and then 3.0.
            if (data[1] == 0 || !checkVersion)
            {
                var x = (int)((data[offset] & 0xff) << 8);
                x += (data[offset + 1] & 0xff);
                this.voltage = (x / 1000f);
            }

            LastSeen = DateTime.Now;
        }

        public double GetDistance()
        {
            // A zero signal gives -1, and the value set by SetDistanceToMax gives int.MaxValue.
            if (rssi == 0)
            {
                return -1.0;
            }
            else if (rssi == Int32.MaxValue)
            {
                return int.MaxValue;
            }
            var ratio = rssi * 1.0 / txPower;
            // A ratio below 1 is raised to the tenth power, so 0.5 gives about 0.001.
            if (ratio < 1.0)
            {
                return Math.Pow(ratio, 10);
            }
            else
            {
                var d = 0.89976 * Math.Pow(ratio, 7.7095) + 0.111;
                return d;
            }
        }
    }
}
