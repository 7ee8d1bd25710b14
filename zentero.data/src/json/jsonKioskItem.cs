/*
 * Carries one kiosk content item: bez, altbez, datestring, the datei and dateiextension pair,
 * videourl, beginndate, datumbis, vorschautext, text and a showImage flag. All properties write
 * through the inherited SetProperty. Every key is named explicitly except showImage, whose key is
 * its property name.
 */
using System;
using System.Runtime.Serialization;

namespace zentero.data.json {
    [DataContract]
    public class jsonKioskItem : jsonDataItem {
        private String _bez = String.Empty;
        private String _altbez = String.Empty;
        private String _datestring = String.Empty;
        private String _datei = String.Empty;
        private String _dateiextension = String.Empty;
        private String _videourl = String.Empty;
        private DateTime _beginndate = DateTime.MinValue;
        /// <summary>
        /// No initializer, but a DateTime field defaults to DateTime.MinValue anyway, so datumbis
        /// and beginndate start with the same value.
        /// </summary>
        private DateTime _datumbis;
        private String _vorschautext = String.Empty;
        private String _text = String.Empty;
        /// <summary>
        /// showImage is the only field that starts true, so a new item reports true until it is set
        /// otherwise.
        /// </summary>
        private bool _showImage = true;

        [DataMember (Name = "bez")]
        public String bez {
            get { return _bez; }
            set { SetProperty (ref _bez, value); }
        }

        [DataMember (Name = "altbez")]
        public String altbez {
            get { return _altbez; }
            set { SetProperty (ref _altbez, value); }
        }

        /// <summary>
        /// datestring is stored as received and is not computed from beginndate or datumbis in this
        /// class, so the string and the dates can differ.
        /// </summary>
        [DataMember (Name = "datestring")]
        public String datestring {
            get { return _datestring; }
            set { SetProperty (ref _datestring, value); }
        }

        [DataMember (Name = "beginndate")]
        public DateTime beginndate {
            get { return _beginndate; }
            set { SetProperty (ref _beginndate, value); }
        }

        [DataMember (Name = "datei")]
        public String datei {
            get { return _datei; }
            set { SetProperty (ref _datei, value); }
        }

        [DataMember (Name = "dateiextension")]
        public String dateiextension {
            get { return _dateiextension; }
            set { SetProperty (ref _dateiextension, value); }
        }

        [DataMember (Name = "videourl")]
        public String videourl {
            get { return _videourl; }
            set { SetProperty (ref _videourl, value); }
        }

        [DataMember (Name = "vorschautext")]
        public String vorschautext {
            get { return _vorschautext; }
            set { SetProperty (ref _vorschautext, value); }
        }

        [DataMember (Name = "text")]
        public String text {
            get { return _text; }
            set { SetProperty (ref _text, value); }
        }

        [DataMember (Name = "datumbis")]
        public DateTime datumbis {
            get { return _datumbis; }
            set { SetProperty (ref _datumbis, value); }
        }

        [DataMember]
        public bool showImage {
            get { return _showImage; }
            set { SetProperty (ref _showImage, value); }
        }
    }
}
