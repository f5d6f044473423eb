/*
 * Receives WM_COPYDATA on a native window, copies the sent bytes out of the message and decodes
 * them into CommunicatorData. It raises DataReceived only when the message's target channel is one
 * this window holds. Serialize and Deserialize form the binary encoding that CopyDataChannel uses
 * to send, so both ends must share the CommunicatorData type. Each handle change is passed on to
 * the channels so their marks follow the window's current handle.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Remote
{
    /// <summary>
    /// Receives WM_COPYDATA on the window whose handle it is given, reads the CommunicatorData
    /// that a CopyDataChannel sent and raises DataReceived for the channels it holds.
    /// </summary>
    internal class CopyData : NativeWindow, IDisposable
    {
        internal const int WM_COPYDATA = 0x4A;

        [StructLayout(LayoutKind.Sequential)]
        internal struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        private readonly CopyDataChannels m_channels;
        private bool m_disposed;

        public event DataReceivedEventHandler DataReceived;

        public CopyData()
        {
            m_channels = new CopyDataChannels(this);
        }

        public CopyDataChannels Channels
        {
            get { return m_channels; }
        }

        protected override void OnHandleChange()
        {
            // Once the handle changes, the channels re-mark the window under the new handle, so
            // other windows can still find this one by channel name.
            m_channels.OnHandleChange();
            base.OnHandleChange();
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_COPYDATA)
            {
                COPYDATASTRUCT cds = (COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, typeof(COPYDATASTRUCT));
                // A zero-length payload is skipped but is still answered with 1 below.
                if (cds.cbData > 0)
                {
                    byte[] bytes = new byte[cds.cbData];
                    Marshal.Copy(cds.lpData, bytes, 0, cds.cbData);
                    CommunicatorData data = Deserialize(bytes);
                    // Payloads that are not CommunicatorData give null through the "as" cast;
                    // those, and messages for channels this window does not hold, are dropped
                    // without an event.
                    if (data != null && m_channels.Contains(data.TargetChannel))
                    {
                        OnDataReceived(new DataReceivedEventArgs(data.TargetChannel, data.SourceChannel, data.Command, data.Data, DateTime.Now));
                    }
                }
                // Returning 1 tells the sender the message was handled, and the return keeps it
                // from reaching the default window procedure.
                m.Result = (IntPtr)1;
                return;
            }
            base.WndProc(ref m);
        }

        protected virtual void OnDataReceived(DataReceivedEventArgs e)
        {
            DataReceived?.Invoke(this, e);
        }

        internal static byte[] Serialize(CommunicatorData data)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, data);
                return stream.ToArray();
            }
        }

        internal static CommunicatorData Deserialize(byte[] bytes)
        {
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                return new BinaryFormatter().Deserialize(stream) as CommunicatorData;
            }
        }

        public void Dispose()
        {
            if (!m_disposed)
            {
                // Channels are cleared before the handle is released; m_disposed makes later calls
                // do nothing.
                m_channels.Clear();
                ReleaseHandle();
                m_disposed = true;
            }
        }
    }
}
