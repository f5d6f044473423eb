/*
 * Checks that the licensing UI listener passes each window request to the handler the host
 * registered and returns its result, and that with no handler attached the window requests return
 * a zero handle.
 */
using System;
using Autodesk.Connectivity.WebServices.Interop;
using Xunit;

namespace Autodesk.Connectivity.WebServices.Interop.Tests
{
    public sealed class LicenseEventUIListenerTests
    {
        [Fact]
        public void LicensingWindowRequestsReachTheHostsHandlers()
        {
            // A shared singleton, so the handlers are removed in the finally block to keep the
            // other test seeing none.
            LicenseEventUIListener listener = LicenseEventUIListener.Instance;
            string shownJson = null;
            IntPtr preShown = IntPtr.Zero;
            LicenseEventUIListener.RequestMainWindowHandler mainWindow = () => new IntPtr(11);
            // Returns the length of the JSON as the handle, so "{\"a\":1}", seven characters, must
            // give 7.
            LicenseEventUIListener.CreateHTMLRenderFrameHandler frame = json => new IntPtr(json.Length);
            LicenseEventUIListener.ShowModelessHtmlPopupWindowHandler popup = json => shownJson = json;
            LicenseEventUIListener.PreShowWindowHandler preShow = (handle, show) => preShown = handle;
            listener.OnRequestMainWindow += mainWindow;
            listener.OnCreateHTMLRenderFrame += frame;
            listener.OnShowModelessHtmlPopupWindow += popup;
            listener.OnPreShowWindow += preShow;
            try
            {
                Assert.Equal(11L, (long)listener.RequestMainWindow());
                Assert.Equal(7L, (long)listener.CreateHTMLRenderFrame("{\"a\":1}"));
                listener.ShowModelessHtmlPopupWindow("{}");
                Assert.Equal("{}", shownJson);
                // The handle travels as a raw pointer; 5 must reach the handler unchanged.
                unsafe { listener.PreShowWindow((void*)new IntPtr(5), true); }
                Assert.Equal(5L, (long)preShown);
            }
            finally
            {
                listener.OnRequestMainWindow -= mainWindow;
                listener.OnCreateHTMLRenderFrame -= frame;
                listener.OnShowModelessHtmlPopupWindow -= popup;
                listener.OnPreShowWindow -= preShow;
            }
        }

        [Fact]
        public void WithoutHandlersRequestsGetNoWindow()
        {
            // Relies on no handlers being attached, which the other test's cleanup keeps true.
            Assert.Equal(0L, (long)LicenseEventUIListener.Instance.RequestMainWindow());
            Assert.Equal(0L, (long)LicenseEventUIListener.Instance.CreateHTMLRenderFrame("{}"));
        }
    }
}
