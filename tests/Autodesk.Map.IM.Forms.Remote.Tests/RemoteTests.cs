/*
 * Tests the copy-data channel list and the window that receives WM_COPYDATA messages. The first
 * test uses a channel list over a NativeWindow that has no handle. The second serializes a
 * CommunicatorData and copies the bytes into unmanaged memory. It then points a COPYDATASTRUCT at
 * that memory and passes the message to the window's WndProc through a subclass that exposes it.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Remote;
using Xunit;

namespace Autodesk.Map.IM.Forms.Remote.Tests
{
    public class RemoteTests
    {
        [Fact]
        public void ChannelsAreFoundByNameAndByOneBasedIndex()
        {
            // A window without a handle: the channels are kept, no window is marked.
            var channels = new CopyDataChannels(new NativeWindow());
            channels.Add("A");

            Assert.True(channels.Contains("A"));
            // Indexing is one-based: 1 is the first channel, and 0 or an index past the end gives
            // null rather than throwing.
            Assert.Equal("A", channels[1].ChannelName);
            Assert.Null(channels[0]);
            Assert.Null(channels[2]);
            Assert.Null(channels["B"]);
            // Adding a name that is already held throws ArgumentException.
            Assert.Throws<ArgumentException>(() => channels.Add("A"));

            channels.Remove("A");
            Assert.False(channels.Contains("A"));
        }

        /// <summary>
        /// Exposes the protected WndProc, so a message can be delivered without a real window
        /// handle.
        /// </summary>
        private class Window : CopyData
        {
            public void Deliver(ref Message message)
            {
                WndProc(ref message);
            }
        }

        [Fact]
        public void CopyDataMessageIsRaisedOnlyForAHeldChannel()
        {
            var window = new Window();
            window.Channels.Add("TopobaseRemoteChannel");
            DataReceivedEventArgs received = null;
            window.DataReceived += (s, e) => received = e;

            // No event is raised for a channel the window does not hold.
            Send(window, "OtherChannel");
            Assert.Null(received);

            Send(window, "TopobaseRemoteChannel");
            Assert.Equal("Client", received.SourceChannelName);
            Assert.Equal("Highlight", received.Command);
            // The payload comes back as the same three longs, in the same order.
            Assert.Equal(new long[] { 2, 5, 9 }, (long[])received.Data);
        }

        private static void Send(Window window, string targetChannel)
        {
            var data = new CommunicatorData { TargetChannel = targetChannel, SourceChannel = "Client", Command = "Highlight", Data = new long[] { 2, 5, 9 } };
            byte[] bytes = CopyData.Serialize(data);
            // Both unmanaged blocks are freed in the finally block, after WndProc has returned.
            IntPtr buffer = Marshal.AllocHGlobal(bytes.Length);
            IntPtr structure = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(CopyData.COPYDATASTRUCT)));
            try
            {
                Marshal.Copy(bytes, 0, buffer, bytes.Length);
                // fDeleteOld is false because the structure block is freshly allocated and has
                // nothing to free.
                Marshal.StructureToPtr(new CopyData.COPYDATASTRUCT { cbData = bytes.Length, lpData = buffer }, structure, false);
                // The window handle and wParam are zero, and lParam carries the pointer to the
                // structure.
                Message message = Message.Create(IntPtr.Zero, CopyData.WM_COPYDATA, IntPtr.Zero, structure);
                window.Deliver(ref message);
                // Result 1 is expected both for the held channel and for the one that is not held,
                // since both sends reach this check.
                Assert.Equal((IntPtr)1, message.Result);
            }
            finally
            {
                Marshal.FreeHGlobal(structure);
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
