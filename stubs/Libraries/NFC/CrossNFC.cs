// Stands in for Plugin.NFC: the device's NFC reader; the host hands it the tags the device reads (CrossNFC.DeliverTag).
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace Plugin.NFC
{
    public enum NfcTagType
    {
        NfcA,
        NfcB,
        NfcF,
        NfcV,
        NfcBarcode
    }

    public delegate void TagReadEventHandler(ITagInfo tagInfo);

    public class NFCNdefRecord
    {
        public string Message { get; set; }
    }

    public interface ITagInfo
    {
        byte[] Identifier { get; }
        NFCNdefRecord[] Records { get; }
    }

    public class UserDefinedMessages
    {
        public string NFCDialogAlertMessage { get; set; }
        public string NFCErrorCapacityTag { get; set; }
        public string NFCErrorEmptyTag { get; set; }
        public string NFCErrorMissingTag { get; set; }
        public string NFCErrorMissingTagInfo { get; set; }
        public string NFCErrorNotCompliantTag { get; set; }
        public string NFCErrorNotSupportedTag { get; set; }
        public string NFCErrorRead { get; set; }
        public string NFCErrorReadOnlyTag { get; set; }
        public string NFCErrorWrite { get; set; }
        public string NFCSessionInvalidated { get; set; }
        public string NFCSessionInvalidatedButton { get; set; }
        public string NFCSuccessClear { get; set; }
        public string NFCSuccessRead { get; set; }
        public string NFCSuccessWrite { get; set; }
        public string NFCWritingNotSupported { get; set; }
    }

    public class NfcConfiguration
    {
        public string DefaultLanguageCode { get; set; }
        public UserDefinedMessages Messages { get; set; }
    }

    public interface INFC
    {
        bool IsAvailable { get; }
        bool IsEnabled { get; }
        event TagReadEventHandler OnMessageReceived;
        event EventHandler OniOSReadingSessionCancelled;
        void SetConfiguration(NfcConfiguration configuration);
        void StartListening();
        void StopListening();
        void StopPublishing();
    }

    public static class CrossNFC
    {
        static readonly NfcReader reader = new NfcReader();

        /// <summary>True once the device's activity has set the reader up (Init).</summary>
        public static bool IsSupported => reader.Initialized;

        public static INFC Current => reader;

        public static void Init(object activity) => reader.Initialized = activity != null;

        // The tag reaches the program through DeliverTag; the intent carries nothing more here.
        public static void OnNewIntent(object intent) { }

        public static void OnResume() { }

        /// <summary>
        /// The device read a tag: raises OnMessageReceived with a tag whose first record holds the
        /// text. A decimal text is also the tag's identifier (little-endian, as readers report a
        /// card number); any other text gets a 7-byte identifier derived from it. Returns false
        /// when nothing is listening.
        /// </summary>
        public static bool DeliverTag(string text) => reader.Read(text ?? "");

        sealed class TagInfo : ITagInfo
        {
            public byte[] Identifier { get; set; }
            public NFCNdefRecord[] Records { get; set; }
        }

        sealed class NfcReader : INFC
        {
            public bool Initialized;
            bool listening;

            public NfcConfiguration Configuration { get; private set; } = new NfcConfiguration();
            public bool IsAvailable => Initialized;
            public bool IsEnabled => Initialized;

            public event TagReadEventHandler OnMessageReceived;
            // Raised only by the iOS reading sheet, which this device does not have.
#pragma warning disable CS0067
            public event EventHandler OniOSReadingSessionCancelled;
#pragma warning restore CS0067

            public void SetConfiguration(NfcConfiguration configuration) => Configuration = configuration ?? new NfcConfiguration();
            public void StartListening() => listening = IsEnabled;
            public void StopListening() => listening = false;
            public void StopPublishing() { }

            public bool Read(string text)
            {
                TagReadEventHandler received = OnMessageReceived;
                if (!listening || received == null)
                    return false;
                received(new TagInfo
                {
                    Identifier = IdentifierOf(text),
                    Records = new[] { new NFCNdefRecord { Message = text } }
                });
                return true;
            }

            static byte[] IdentifierOf(string text)
            {
                if (ulong.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out ulong number))
                {
                    byte[] bytes = BitConverter.GetBytes(number);
                    if (!BitConverter.IsLittleEndian)
                        Array.Reverse(bytes);
                    int length = bytes.Length;
                    while (length > 4 && bytes[length - 1] == 0)
                        length--;
                    return bytes.AsSpan(0, length).ToArray();
                }
                return SHA256.HashData(Encoding.UTF8.GetBytes(text)).AsSpan(0, 7).ToArray();
            }
        }
    }
}
