/*
 * Wraps a native clash element that holds a list of clash tests plus a test folder. Queries
 * (GetNumTests, GetTest, GetTestFolder) pass true to NativeHandleImpl.RuntimeChecks, while edits
 * (EditTest, EditTestFolder, AddTestCopy, RemoveTest, ClearTests, SortTests) pass false. Every
 * ClashTest or ClashTestFolder returned by an instance method is Managed and parented to this
 * element; the static proxy folder has no parent. Static members create an element, fetch its
 * class and class names, and read two custom highlight colours.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Api.Clash;
    using Autodesk.Pelvotor.Internal.ApiImplementation;
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using static global::NativeFunctions;

    public partial class LcOpClashElement : LcOpSavedItemsElement
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcOpClashElement(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcOpClashElement element = new LcOpClashElement(ref reserved);
            NativeHandleImpl.GetOwnership(element);
            return element;
        }

        public override unsafe bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        internal unsafe global::LcOpClashElement* GetNativePtr()
        {
            global::LcOpClashElement* handle = (global::LcOpClashElement*) ((IntPtr) NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            return handle;
        }

        public static unsafe LcOpElement Create()
        {
            // Returned as the base LcOpElement type with Managed ownership and no parent, so
            // clash-specific members need a cast.
            return LcOpElement.InternalCreator((IntPtr) LcOpClashElement_Create(), NativeHandleOwnership.Managed, null);
        }

        public static unsafe LcOpElementClass GetClass()
        {
            return LcOpElementClass.InternalCreator((IntPtr) LcOpClashElement_GetClass(), NativeHandleOwnership.Managed, null);
        }

        public static unsafe string GetElementClassName()
        {
            // The name comes back as a narrow character pointer and is converted with
            // MarshalFromAscii.
            return NativeHandleImpl.MarshalFromAscii((sbyte*) LcOpClashElement_GetElementClassName(LcOpClashElement_GetNativeClassForName()));
        }

        public static unsafe string GetClassUserName()
        {
            // Unlike the class name, the user name is read as a UTF-16 char pointer; new
            // string(char*) copies up to the first null character.
            return new string((char*) LcOpClashElement_GetClassUserName(LcOpClashElement_GetNativeClassForUserName()));
        }

        public unsafe int GetNumTests()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The index taken by GetTest, EditTest and RemoveTest is not checked against this
            // count on the managed side.
            int testCount = LcOpClashElement_GetNumTests(GetNativePtr());
            GC.KeepAlive(this);
            return testCount;
        }

        public unsafe ClashTestFolder GetTestFolder()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // Passing this as parent links the folder wrapper to the element it came from;
            // EditTestFolder does the same after passing false to RuntimeChecks.
            return ClashTestFolder.InternalCreator((IntPtr) LcOpClashElement_GetTestFolder(GetNativePtr()), NativeHandleOwnership.Managed, this);
        }

        public unsafe ClashTestFolder EditTestFolder()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            return ClashTestFolder.InternalCreator((IntPtr) LcOpClashElement_EditTestFolder(GetNativePtr()), NativeHandleOwnership.Managed, this);
        }

        public static unsafe ClashTestFolder GetProxyTestFolder()
        {
            // Static and parentless: the folder comes from a native proxy-creating call rather
            // than from any element.
            return ClashTestFolder.InternalCreator((IntPtr) LcOpClashElement_CreateTestFolderProxy(), NativeHandleOwnership.Managed, null);
        }

        public unsafe void AddTestCopy(ClashTest test)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcOpClashElement* nativePtr = this.GetNativePtr();
            // The disposed check runs only for a non-null test. For example, AddTestCopy(null)
            // passes a null LcOclClashTest pointer to native code, while a disposed test throws
            // ArgumentException before any native call.
            if (test != null && test.IsDisposed)
            {
                throw new ArgumentException("Argument 'test' has been Disposed", "test");
            }
            global::LcOclClashTest* handle = null;
            if (test != null)
            {
                // The managed ClashTest's handle is reinterpreted as the native test type the copy
                // call expects.
                handle = (global::LcOclClashTest*) ((IntPtr) NativeHandleImpl.GetHandle(test));
            }
            LcOpClashElement_AddTestCopy(nativePtr, handle);
            // Keeps the caller's test wrapper alive until native code has finished with its
            // handle.
            GC.KeepAlive(test);
            GC.KeepAlive(this);
        }

        public unsafe void ClearTests()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            LcOpClashElement_ClearTests(GetNativePtr());
            GC.KeepAlive(this);
        }

        public unsafe ClashTest GetTest(int idx)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcOclClashTest* clashTestPtr = LcOpClashElement_GetTest(GetNativePtr(), idx);
            GC.KeepAlive(idx);
            // Wrapped as Managed with this element as parent, the same as EditTest and RemoveTest.
            return ClashTest.InternalCreator((IntPtr) clashTestPtr, NativeHandleOwnership.Managed, this);
        }

        public unsafe ClashTest EditTest(int idx)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcOclClashTest* clashTestPtr = LcOpClashElement_EditTest(GetNativePtr(), idx);
            GC.KeepAlive(idx);
            return ClashTest.InternalCreator((IntPtr) clashTestPtr, NativeHandleOwnership.Managed, this);
        }

        public unsafe ClashTest RemoveTest(int idx)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // Even the removed test is returned parented to this element, with Managed ownership.
            global::LcOclClashTest* clashTestPtr = LcOpClashElement_RemoveTest(GetNativePtr(), idx);
            GC.KeepAlive(idx);
            return ClashTest.InternalCreator((IntPtr) clashTestPtr, NativeHandleOwnership.Managed, this);
        }

        public unsafe void SortTests(ClashTestSortMode sort_by, ClashSortDirection direction)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // The managed enums are cast numerically to the native sort enums, so their member
            // values must match one for one.
            LcOpClashElement_SortTests(GetNativePtr(), (global::LcOclTestSortEnum.TestsSortBy)sort_by, (global::LcOclDirectionSortEnum.SortDirection)direction);
            GC.KeepAlive(sort_by);
            GC.KeepAlive(direction);
            GC.KeepAlive(this);
        }

        public static Autodesk.Pelvotor.Api.Color CustomHighlightColorObject1
        {
            get
            {
                // Each read calls the getter; nothing is cached on the property.
                return GetCustomHighlightColorObject1();
            }
        }

        public static Autodesk.Pelvotor.Api.Color CustomHighlightColorObject2
        {
            get
            {
                return GetCustomHighlightColorObject2();
            }
        }
    }
}
