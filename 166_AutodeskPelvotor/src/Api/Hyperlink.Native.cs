using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// The members of Hyperlink that make or read its native record (LcOaURLDef): the name and the
    /// address, each a wide text the record keeps.
    /// </summary>
    public partial class Hyperlink
    {
        /// <summary>
        /// Constructs a Hyperlink object.
        /// </summary>
        /// <param name="name">The name (caption) of the Hyperlink object</param>
        /// <param name="url">The address of the Hyperlink object</param>
        public Hyperlink(String name, String url)
            : this(ref NewRecord(name, url))
        {
        }

        private static unsafe ref NativeHandleInit NewRecord(String name, String url)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (url == null)
                throw new ArgumentNullException("url");
            var init = new NativeHandleInit[1];
            fixed (char* pName = name)
            fixed (char* pUrl = url)
            {
                init[0].NativePtr = NativeMethods.URLDefNew(pName, pUrl);
            }
            init[0].Ownership = NativeHandleOwnership.eWRAPPER;
            return ref init[0];
        }

        private unsafe String GetURL()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            String rc = new String(NativeMethods.URLDefGetURL(GetNativePtr()));
            GC.KeepAlive(this);
            return rc;
        }
    }
}
