/*
 * Wraps a native clash element, derived from LcOpSavedItemsElement, that holds an indexed list of
 * clash tests and a test folder. Instance methods take the native pointer, forward it with any
 * index or argument to Module1, and wrap returned tests and folders with Transfer ownership and
 * this element as parent. GetNumTests, GetTestFolder and GetTest pass true to RuntimeChecks, while
 * the Edit, Add, Clear, Remove and Sort paths pass false. Static members create elements, describe
 * the element class and reach a proxy test folder without any instance.
 */
#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using Autodesk.Pelvotor.Internal.ApiImplementation;


    public partial class LcOpClashElement : LcOpSavedItemsElement
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcOpClashElement(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var h = new LcOpClashElement(ref reserved);
            NativeHandleImpl.GetOwnership(h);
            return h;
        }


        public override bool IsReadOnly {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return false;
            }
        }


        internal unsafe global::LcOpClashElement * GetNativePtr()
        {
            return (global::LcOpClashElement *)NativeHandleImpl.GetHandle(this).ToPointer();
        }

        public static unsafe LcOpElement Create()
        {
            // Returns the new native element wrapped as the base LcOpElement, not as
            // LcOpClashElement, with Transfer ownership and no parent.
            return LcOpElement.InternalCreator(new IntPtr(global::Module1.bfb()), NativeHandleOwnership.Transfer, null);
        }

        public static unsafe LcOpElementClass GetClass()
        {
            // Wraps the class descriptor from Module1 with Transfer ownership and no parent.
            return LcOpElementClass.InternalCreator(new IntPtr(global::Module1.bfk()), NativeHandleOwnership.Transfer, null);
        }

        public static unsafe String GetElementClassName()
        {
            // Two-step lookup: axe supplies the argument for awt, and the result is decoded as
            // ASCII by NativeHandleImpl.MarshalFromAscii.
            return NativeHandleImpl.MarshalFromAscii(global::Module1.awt(global::Module1.axe()));
        }

        public static unsafe String GetClassUserName()
        {
            // Unlike GetElementClassName, the pointer from awu goes straight into the String
            // pointer constructor rather than through ASCII decoding.
            return new String(global::Module1.awu(global::Module1.axf()));
        }

        public unsafe int GetNumTests()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var __result0 = global::Module1.bfa(GetNativePtr());
            GC.KeepAlive(this);
            return __result0;
        }

        public unsafe Autodesk.Pelvotor.Api.Clash.ClashTestFolder GetTestFolder()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The folder wrapper takes Transfer ownership with this element as parent, and
            // KeepAlive below holds the element reachable until the native call and wrapping are
            // done.
            var __result0 = Autodesk.Pelvotor.Api.Clash.ClashTestFolder.InternalCreator(new IntPtr(global::Module1.bfi(GetNativePtr())), NativeHandleOwnership.Transfer, this);
            GC.KeepAlive(this);
            return __result0;
        }

        public unsafe Autodesk.Pelvotor.Api.Clash.ClashTestFolder EditTestFolder()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            var __result0 = Autodesk.Pelvotor.Api.Clash.ClashTestFolder.InternalCreator(new IntPtr(global::Module1.bfj(GetNativePtr())), NativeHandleOwnership.Transfer, this);
            GC.KeepAlive(this);
            return __result0;
        }

        public static unsafe Autodesk.Pelvotor.Api.Clash.ClashTestFolder GetProxyTestFolder()
        {
            // Static, so no element is involved: the folder wrapper gets a null parent while still
            // taking Transfer ownership.
            return Autodesk.Pelvotor.Api.Clash.ClashTestFolder.InternalCreator(new IntPtr(global::Module1.bez()), NativeHandleOwnership.Transfer, null);
        }

        public unsafe void AddTestCopy(Autodesk.Pelvotor.Api.Clash.ClashTest test)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            var __arg0 = GetNativePtr();
            // A disposed test is rejected with ArgumentException naming 'test'; a null test is
            // allowed and reaches Module1.bey as a null pointer.
            if (test != null && test.IsDisposed)
            {
                throw new ArgumentException("Argument 'test' has been Disposed", "test");
            }
            global::LcOclClashTest * __marshal_test = null;
            if (test != null)
            {
                // The test's handle is reinterpreted as the native LcOclClashTest type, so the
                // argument must wrap that native type.
                __marshal_test = (global::LcOclClashTest *)NativeHandleImpl.GetHandle(test).ToPointer();
            }
            global::Module1.bey(__arg0, __marshal_test);
            GC.KeepAlive(test);
            GC.KeepAlive(this);
            GC.KeepAlive(this);
        }

        public unsafe void ClearTests()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::Module1.bex(GetNativePtr());
            GC.KeepAlive(this);
            GC.KeepAlive(this);
        }

        public unsafe Autodesk.Pelvotor.Api.Clash.ClashTest GetTest(int idx)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // idx goes to native code unchecked; GetNumTests gives the count it is expected to
            // stay under. The returned pointer is wrapped with Transfer ownership and this element
            // as parent.
            var __result0 = global::Module1.bew(GetNativePtr(), idx);
            GC.KeepAlive(idx);
            var __result1 = Autodesk.Pelvotor.Api.Clash.ClashTest.InternalCreator(new IntPtr(__result0), NativeHandleOwnership.Transfer, this);
            GC.KeepAlive(this);
            return __result1;
        }

        public unsafe Autodesk.Pelvotor.Api.Clash.ClashTest EditTest(int idx)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            var __result0 = global::Module1.ben(GetNativePtr(), idx);
            GC.KeepAlive(idx);
            var __result1 = Autodesk.Pelvotor.Api.Clash.ClashTest.InternalCreator(new IntPtr(__result0), NativeHandleOwnership.Transfer, this);
            GC.KeepAlive(this);
            return __result1;
        }

        public unsafe Autodesk.Pelvotor.Api.Clash.ClashTest RemoveTest(int idx)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // Removal hands the test back as a wrapper under the same Transfer ownership and
            // parent as GetTest and EditTest.
            var __result0 = global::Module1.bev(GetNativePtr(), idx);
            GC.KeepAlive(idx);
            var __result1 = Autodesk.Pelvotor.Api.Clash.ClashTest.InternalCreator(new IntPtr(__result0), NativeHandleOwnership.Transfer, this);
            GC.KeepAlive(this);
            return __result1;
        }

        public unsafe void SortTests(Autodesk.Pelvotor.Api.Clash.ClashTestSortMode sort_by, Autodesk.Pelvotor.Api.Clash.ClashSortDirection direction)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // Both enums are cast by value to the native sort enums, so each managed member must
            // keep the same number as its native counterpart.
            global::Module1.bei(GetNativePtr(), (global::LcOclTestSortEnum.TestsSortBy)(sort_by), (global::LcOclDirectionSortEnum.SortDirection)(direction));
            GC.KeepAlive(sort_by);
            GC.KeepAlive(direction);
            GC.KeepAlive(this);
            GC.KeepAlive(this);
        }

        public static Autodesk.Pelvotor.Api.Color CustomHighlightColorObject1 {
            get {
                // Static getter reading through GetCustomHighlightColorObject1 on every access
                // with nothing cached; CustomHighlightColorObject2 follows the same pattern.
                return GetCustomHighlightColorObject1();
            }
        }

        public static Autodesk.Pelvotor.Api.Color CustomHighlightColorObject2 {
            get {
                return GetCustomHighlightColorObject2();
            }
        }
    }
}
#pragma warning restore 1591
