// Stands in for the media player's COM type library (WMPLib): the player state, the transport controls, the
// current media and the play list that the inspection editor calls. No video is decoded: a media opened by
// URL has no duration until a player reports one, and the transport controls only keep the position and state.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace WMPLib
{
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPaused = 2,
        wmppsPlaying = 3,
    }

    [Guid("6BF52A4F-394A-11D3-B153-00C04F79FAA6")]
    public interface IWMPMedia
    {
        double duration { get; }
    }

    [Guid("D5F0F4F1-130C-11D3-B14E-00C04F79FAA6")]
    public interface IWMPPlaylist
    {
        void clear();
    }

    /// <summary>
    /// The transport controls: play, pause and stop set the state, the fast moves are offered only while a media
    /// is open, and the position stays within the media.
    /// </summary>
    [Guid("74C09E02-F828-11D2-A74B-00A0C905F36E")]
    public class IWMPControls
    {
        private readonly WindowsMediaPlayer player;
        private double position;

        public IWMPControls(WindowsMediaPlayer player)
        {
            this.player = player;
            this.isAvailable = new Availability(this);
        }

        public Availability isAvailable { get; }

        public IWMPMedia currentItem => player.currentMedia;

        public double currentPosition
        {
            get { return position; }
            set
            {
                double duration = player.currentMedia?.duration ?? 0;
                position = value < 0 ? 0 : (duration > 0 && value > duration ? duration : value);
            }
        }

        public void play() => player.SetPlayState(player.currentMedia != null ? WMPPlayState.wmppsPlaying : WMPPlayState.wmppsStopped);

        public void pause() => player.SetPlayState(player.currentMedia != null ? WMPPlayState.wmppsPaused : WMPPlayState.wmppsStopped);

        public void stop()
        {
            position = 0;
            player.SetPlayState(WMPPlayState.wmppsStopped);
        }

        public void fastForward() => play();

        public void fastReverse() => play();

        /// <summary>Answers isAvailable["name"]: the transport moves need an open media.</summary>
        public class Availability
        {
            private readonly IWMPControls controls;

            internal Availability(IWMPControls controls)
            {
                this.controls = controls;
            }

            public bool this[string name] => controls.player.currentMedia != null;
        }
    }

    /// <summary>
    /// The player object: the URL opens a media, an empty URL closes it.
    /// </summary>
    [Guid("6BF52A52-394A-11D3-B153-00C04F79FAA6")]
    public class WindowsMediaPlayer
    {
        private string url = "";

        public WindowsMediaPlayer()
        {
            Ctlcontrols = new IWMPControls(this);
            currentPlaylist = new Playlist(this);
        }

        public event System.Action<int> PlayStateChanged;

        public event System.Action<int> OpenStateChanged;

        public IWMPControls Ctlcontrols { get; }

        public IWMPPlaylist currentPlaylist { get; }

        public IWMPMedia currentMedia { get; private set; }

        public WMPPlayState playState { get; private set; } = WMPPlayState.wmppsUndefined;

        public string URL
        {
            get { return url; }
            set
            {
                url = value ?? "";
                Ctlcontrols.stop();
                currentMedia = url.Length == 0 ? null : new Media();
                OpenStateChanged?.Invoke(currentMedia == null ? 0 : 13);
            }
        }

        internal void SetPlayState(WMPPlayState state)
        {
            if (playState != state)
            {
                playState = state;
                PlayStateChanged?.Invoke((int)state);
            }
        }

        private sealed class Media : IWMPMedia
        {
            public double duration => 0;
        }

        private sealed class Playlist : IWMPPlaylist
        {
            private readonly WindowsMediaPlayer player;

            internal Playlist(WindowsMediaPlayer player)
            {
                this.player = player;
            }

            public void clear()
            {
                if (player.url.Length == 0)
                {
                    player.currentMedia = null;
                }
            }
        }
    }
}
