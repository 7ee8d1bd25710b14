/*
 * Carries one list entry of four strings, bez, titel, text and icon. Each has an explicit key,
 * starts empty and is written through the inherited SetProperty; the class has no logic of its
 * own.
 */
using System;
using System.Runtime.Serialization;

namespace zentero.data.json {
    [DataContract]
    public class jsonLebenslageListItem : jsonDataItem {
        private String _bez = String.Empty;
        private String _titel = String.Empty;
        private String _text = String.Empty;
        private String _icon = String.Empty;

        [DataMember (Name = "bez")]
        public String bez {
            get { return _bez; }
            set { SetProperty (ref _bez, value); }
        }

        [DataMember (Name = "titel")]
        public String titel {
            get { return _titel; }
            set { SetProperty (ref _titel, value); }
        }

        [DataMember (Name = "text")]
        public String text {
            get { return _text; }
            set { SetProperty (ref _text, value); }
        }

        /// <summary>
        /// icon is stored as a plain string, and nothing here checks its form.
        /// </summary>
        [DataMember (Name = "icon")]
        public String icon {
            get { return _icon; }
            set { SetProperty (ref _icon, value); }
        }
    }
}
