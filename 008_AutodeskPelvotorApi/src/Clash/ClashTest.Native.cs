using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Clash
{
    /// <summary>
    /// The members of ClashTest that no file held: its typed creator and the native reads and writes
    /// that ClashTest.cs calls by name.
    /// </summary>
    public partial class ClashTest
    {
        /// <summary>
        /// Wraps a native clash test, or gives null for a null pointer.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static new unsafe ClashTest InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (null == handleIn.ToPointer())
            {
                return null;
            }
            var init = new NativeHandleInit(handleIn.ToPointer(), ownership, parent);
            return (ClashTest)InternalFactory(ref init);
        }

        /// <summary>
        /// The time the test last ran; notSet tells that it never ran.
        /// </summary>
        private unsafe DateTime GetLastRun(ref bool notSet)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            bool none;
            long time = Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.GetLastRun(GetNativePtr(), &none);
            GC.KeepAlive(this);
            notSet = none;
            return none ? default(DateTime) : DateTime.FromFileTimeUtc(time);
        }

        private unsafe Assignee GetDefaultAssignee()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var assignee = Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.GetDefaultAssignee(GetNativePtr());
            GC.KeepAlive(this);
            return Assignee.InternalCreator((IntPtr)assignee, NativeHandleOwnership.eEXTERNAL, this);
        }

        private unsafe void SetCustomTestName(string name)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            if (null == name)
            {
                throw new ArgumentNullException("name", "Argument 'name' is null");
            }
            fixed (char* text = name)
            {
                Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.SetCustomTestName(GetNativePtr(), text);
            }
            GC.KeepAlive(this);
        }
    }
}
