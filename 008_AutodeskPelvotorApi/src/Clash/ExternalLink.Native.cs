/*
 * Writes an ExternalLink's label, data and link type, and reads and writes its colour, on its
 * native record. The three string setters share SetText, whose two flags choose the native field.
 */
using System;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Clash
{
    /// <summary>
    /// The members of ExternalLink that write its native record.
    /// </summary>
    public partial class ExternalLink
    {
        /// <summary>
        /// Label wins when set; otherwise data; with both false the link type is written, e.g.
        /// SetText(v, false, true) writes the data.
        /// </summary>
        private unsafe void SetText(string value, bool label, bool data)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            if (null == value)
            {
                throw new ArgumentNullException("value");
            }
            // Pinning the string gives the native call a char pointer that does not move while it
            // runs.
            fixed (char* text = value)
            {
                if (label) ApiOclTestIssueExternalLink.SetLabel(GetNativePtr(), text);
                else if (data) ApiOclTestIssueExternalLink.SetData(GetNativePtr(), text);
                else ApiOclTestIssueExternalLink.SetLinkType(GetNativePtr(), text);
            }
            // Keeps this wrapper, and so its native record, alive until the native call has
            // returned.
            GC.KeepAlive(this);
        }

        private void SetLabel(string value) { SetText(value, true, false); }

        private void SetData(string value) { SetText(value, false, true); }

        private void SetType(string value) { SetText(value, false, false); }

        private unsafe Color GetColour()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var colour = ApiOclTestIssueExternalLink.GetColour(GetNativePtr());
            GC.KeepAlive(this);
            // The colour wrapper is made with eWRAPPER ownership and no parent.
            return Color.InternalCreator((IntPtr)colour, NativeHandleOwnership.eWRAPPER, null);
        }

        private unsafe void SetColour(Color value)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            if (null == value)
            {
                throw new ArgumentNullException("value");
            }
            // The colour's own native handle is handed over, so value must stay alive until the
            // call returns, hence its KeepAlive.
            ApiOclTestIssueExternalLink.SetColour(GetNativePtr(), (LcLColor3f*)NativeHandleImpl.GetHandle(value).ToPointer());
            GC.KeepAlive(value);
            GC.KeepAlive(this);
        }
    }
}
