// Stands in for the WinForms host of the media player ActiveX control (AxWMPLib): a plain control that hands
// on to the WMPLib player object and raises its open and play state changes as the host's events.
using System.ComponentModel;
using System.Windows.Forms;
using WMPLib;

namespace AxWMPLib
{
    public class _WMPOCXEvents_PlayStateChangeEvent
    {
        public int newState;

        public _WMPOCXEvents_PlayStateChangeEvent(int newState)
        {
            this.newState = newState;
        }
    }

    public class _WMPOCXEvents_OpenStateChangeEvent
    {
        public int newState;

        public _WMPOCXEvents_OpenStateChangeEvent(int newState)
        {
            this.newState = newState;
        }
    }

    public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(object sender, _WMPOCXEvents_PlayStateChangeEvent e);

    public delegate void _WMPOCXEvents_OpenStateChangeEventHandler(object sender, _WMPOCXEvents_OpenStateChangeEvent e);

    /// <summary>
    /// The host aximp generates derives from AxHost and throws until its ActiveX control exists;
    /// this plain Control makes the player object when it is constructed.
    /// </summary>
    public class AxWindowsMediaPlayer : Control, ISupportInitialize
    {
        private readonly WindowsMediaPlayer ocx = new WindowsMediaPlayer();

        public AxWindowsMediaPlayer()
        {
            ocx.PlayStateChanged += state => PlayStateChange?.Invoke(this, new _WMPOCXEvents_PlayStateChangeEvent(state));
            ocx.OpenStateChanged += state => OpenStateChange?.Invoke(this, new _WMPOCXEvents_OpenStateChangeEvent(state));
        }

        public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;

        public event _WMPOCXEvents_OpenStateChangeEventHandler OpenStateChange;

        /// <summary>
        /// OcxState is only stored here; AxHost hands saved state on to the ActiveX control.
        /// </summary>
        public AxHost.State OcxState { get; set; }

        public IWMPControls Ctlcontrols => ocx.Ctlcontrols;

        public IWMPMedia currentMedia => ocx.currentMedia;

        public IWMPPlaylist currentPlaylist => ocx.currentPlaylist;

        public WMPPlayState playState => ocx.playState;

        public string URL
        {
            get { return ocx.URL; }
            set { ocx.URL = value; }
        }

        public object GetOcx()
        {
            return ocx;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
