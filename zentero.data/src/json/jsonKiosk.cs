/*
 * Holds kiosk settings: inactivityTime, the overlay values, exitScreensaverKachelId and a playlist
 * of jsonKioskPlaylist entries, all serialized through DataMember and written via the inherited
 * SetProperty. The public field nextOverlayTimeout is not a DataMember, so it is not serialized.
 * The overlayTimeout setter resets it to the new value each time it runs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json {
    [DataContract]
    public class jsonKiosk : jsonDataItem {
        private int _inactivityTime = 0;
        private int _overlayTimeout = 0;
        private String _overlayFoto = String.Empty;
        private List<jsonKioskPlaylist> _playlist;
        /// <summary>
        /// Follows overlayTimeout only when that setter runs. Writing this field directly leaves
        /// overlayTimeout unchanged.
        /// </summary>
        public int nextOverlayTimeout = 0;
        private bool _fullscreenOverlay = false;
        private int _exitScreensaverKachelId;

        [DataMember]
        public int inactivityTime {
            get => _inactivityTime;
            set => SetProperty (ref _inactivityTime, value);
        }

        [DataMember]
        public int overlayTimeout {
            get => _overlayTimeout;
            set {
                SetProperty (ref _overlayTimeout, value);
                nextOverlayTimeout = _overlayTimeout;
            }
        }
        [DataMember]
        public String overlayFoto {
            // Empty text is reported as null, so callers need only a null check; a new instance
            // therefore returns null.
            get => string.IsNullOrEmpty(_overlayFoto)?null:_overlayFoto;
            set => SetProperty (ref _overlayFoto, value);
        }

        // der Playlisteneintrag wird bildschirmfüllend angezeigt
        [DataMember]
        public Boolean fullscreenOverlay {
            get => _fullscreenOverlay;
            set => SetProperty (ref _fullscreenOverlay, value);
        }

        [DataMember]
        public int exitScreensaverKachelId {
            get => _exitScreensaverKachelId;
            set => SetProperty (ref _exitScreensaverKachelId, value);
        }

        [DataMember (Name = "playlist")]
        public List<jsonKioskPlaylist> playlist {
            get => _playlist;
            set => SetProperty (ref _playlist, value);
        }
    }
}
