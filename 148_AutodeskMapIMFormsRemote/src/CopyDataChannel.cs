using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Remote
{
    /// <summary>
    /// A named channel on the owner window: while it exists the window is marked with the
    /// channel's name (a window property), and Send delivers a message to every other window
    /// that carries that mark.
    /// </summary>
    internal class CopyDataChannel : IDisposable
    {
        private static class UnManagedMethods
        {
            [DllImport("user32", CharSet = CharSet.Auto)]
            public static extern int SetProp(IntPtr hWnd, string lpString, IntPtr hData);

            [DllImport("user32", CharSet = CharSet.Auto)]
            public static extern IntPtr RemoveProp(IntPtr hWnd, string lpString);

            [DllImport("user32", CharSet = CharSet.Auto)]
            public static extern IntPtr SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, ref CopyData.COPYDATASTRUCT lParam);
        }

        private readonly NativeWindow m_owner;
        private readonly string m_channelName;
        private IntPtr m_markedHandle;
        private bool m_disposed;

        internal CopyDataChannel(NativeWindow owner, string channelName)
        {
            m_owner = owner;
            m_channelName = channelName;
            AddChannel();
        }

        public string ChannelName
        {
            get { return m_channelName; }
        }

        /// <summary>
        /// Sends the command and data, serialized, to every window that holds this channel,
        /// except the owner's own window; returns how many windows were sent to.
        /// </summary>
        public int Send(string sourceChannel, string command, object data)
        {
            CommunicatorData message = new CommunicatorData();
            message.TargetChannel = m_channelName;
            message.SourceChannel = sourceChannel;
            message.Command = command;
            message.Data = data;
            byte[] bytes = CopyData.Serialize(message);

            int recipients = 0;
            IntPtr buffer = Marshal.AllocCoTaskMem(bytes.Length);
            try
            {
                Marshal.Copy(bytes, 0, buffer, bytes.Length);
                CopyData.COPYDATASTRUCT cds = new CopyData.COPYDATASTRUCT();
                cds.cbData = bytes.Length;
                cds.lpData = buffer;

                EnumWindows windows = new EnumWindows();
                windows.GetWindows();
                foreach (EnumWindowsItem window in windows.Items)
                {
                    if (window.Handle != m_owner.Handle && window.HasChannel(m_channelName))
                    {
                        UnManagedMethods.SendMessage(window.Handle, CopyData.WM_COPYDATA, m_owner.Handle, ref cds);
                        recipients++;
                    }
                }
            }
            finally
            {
                Marshal.FreeCoTaskMem(buffer);
            }
            return recipients;
        }

        /// <summary>
        /// Moves the channel's mark from the old window handle to the owner's current one.
        /// </summary>
        public void OnHandleChange()
        {
            RemoveChannel();
            AddChannel();
        }

        private void AddChannel()
        {
            m_markedHandle = m_owner.Handle;
            if (m_markedHandle != IntPtr.Zero)
            {
                UnManagedMethods.SetProp(m_markedHandle, m_channelName, m_markedHandle);
            }
        }

        private void RemoveChannel()
        {
            if (m_markedHandle != IntPtr.Zero)
            {
                UnManagedMethods.RemoveProp(m_markedHandle, m_channelName);
                m_markedHandle = IntPtr.Zero;
            }
        }

        public void Dispose()
        {
            if (!m_disposed)
            {
                RemoveChannel();
                m_disposed = true;
            }
        }
    }
}
