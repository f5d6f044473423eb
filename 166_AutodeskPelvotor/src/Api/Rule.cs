/*
 * Rule wraps a native LcOpRule pointer held by the NativeHandle base and ties its release to the
 * ownership kind chosen when the wrapper was built by InternalCreator or InternalFactory.
 * InternalCleanup reads that ownership: wrapper and ref-counted handles release the native rule,
 * weak references clean up their weak handle, and external handles are only forgotten. Property
 * getters go through private helpers that call RuntimeChecks, read the handle and call one native
 * function. GC.KeepAlive after each pointer use keeps the wrapper alive until the native call has
 * finished with its handle.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using static NativeFunctions;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// Rule Class
    /// </summary>
    public partial class Rule : NativeHandle
    {
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup(
            [MarshalAs(UnmanagedType.U1)] bool queue)
        {
            // A queued cleanup of an eEXTERNAL handle is treated as an internal error and throws
            // before anything is touched. A non-queued cleanup of an eEXTERNAL handle falls
            // through and only nulls the handle below, never releasing native memory.
            if (queue && 
                NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
            {
                throw new System.InvalidOperationException(
    "Internal error: !Api::Rule should be supressed for eEXTERNAL");
            }
            // The pointer is read once here. If it is already null, every release branch is
            // skipped and only the handle reset at the end runs.
            void* pNativeHandle = GetHandle().ToPointer();
            GC.KeepAlive(this);
            LcOpRule* pNative;
            if (null != pNativeHandle)
            {
                NativeHandleOwnership thisOwnership = NativeHandleImpl.GetOwnership(this);
                // Wrapper and ref-counted ownership both release the native rule. A queued cleanup
                // uses the read-lock smart release, while a direct cleanup calls LcOpRule_release.
                if (NativeHandleOwnership.eWRAPPER == thisOwnership ||
                    NativeHandleOwnership.eREF_COUNTED == thisOwnership)
                {
                    if (queue)
                    {
                        LcOpRule* pComms = (LcOpRule*)GetHandle();
                        GC.KeepAlive(this);
                        LcOpRule_readLock_smartrelease(pComms);
                    }
                    else
                    {
                        // The handle is read again and null-checked, so LcOpRule_release is never
                        // handed a null pointer.
                        pNative = (LcOpRule*)GetHandle();
                        GC.KeepAlive(this);
                        if (null != pNative)
                        {
                            LcOpRule_release(pNative, 1);
                        }
                    }
                }
                else if (NativeHandleOwnership.eWEAK_REFERENCE == thisOwnership)
                {
                    // For a weak reference, the queued path zeroes the stored weak handle before
                    // calling weakCleanup. A second cleanup then finds null and does not clean it
                    // up twice. The direct path leaves this work to CleanupAnyWeakRef.
                    if (queue)
                    {
                        LcUWeakReferenceHandle* pWeakRef =
                            (LcUWeakReferenceHandle*)
                            NativeHandleImpl.GetWeakRef(this);
                        if (null != pWeakRef)
                        {
                            NativeHandleImpl.SetWeakRef(this, (IntPtr)0);
                            LcUWeakReferenceHandle_weakCleanup(pWeakRef);
                        }
                    }
                    else
                    {
                        NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                }
            }
            // Whichever branch ran, the handle is set to zero, so the wrapper no longer points at
            // the native rule after cleanup.
            IntPtr nullPtr;
            nullPtr = (IntPtr)0;
            NativeHandleImpl.SetHandle(this, nullPtr);
            GC.KeepAlive(this);
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void* InternalWR()
        {
            // The weak reference is fetched from the native rule through the current pointer.
            // KeepAlive keeps the wrapper from being collected before that call returns.
            LcUWeakReferenceHandle* weakRef = LcOpRule_weakRefGet(GetNativePtr());
            GC.KeepAlive(this);
            return weakRef;
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")] // Matching returned item here, because the compiler wasn't letting base constructors build
        protected Rule(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")] // Matching returned item here, because the compiler wasn't letting base constructors build
        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var result = new Rule(ref reserved);
            NativeHandleImpl.GetOwnership(result);
            return result;
        }

        /// <inheritdoc/>
        public override bool IsReadOnly
        {
            get
            {
                return InternalIsReadOnlyByOwnership();
            }
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe Rule InternalCreator(
            IntPtr handleIn,
            NativeHandleOwnership ownership,
            NativeHandle parent)
        {
            // A null native pointer yields a null Rule rather than a wrapper. For example,
            // CreateCopy returns null if the native copy returns a null pointer.
            Rule objectReturned;
            LcOpRule* p = (LcOpRule*)handleIn.ToPointer();
            if (null == p)
                return null;
            // The init bundle carries the native pointer, the ownership kind that InternalCleanup
            // later switches on, and the parent stored as Source.
            NativeHandleInit reservedParams = new NativeHandleInit();
            reservedParams.NativePtr = p;
            reservedParams.Ownership = ownership;
            reservedParams.Source = parent;
            objectReturned = new Rule(ref reservedParams);
            NativeHandleImpl.GetOwnership(objectReturned);
            return objectReturned;
        }

        /// <summary>
        /// Returns <c>True</c> if the rules are value-equal.
        /// </summary>
        /// <param name="value">The rules.</param>
        /// <returns><c>True</c> if equal.</returns>
        public bool ValueEquals(Rule value)
        {
            // The instance form passes this as the second argument, so a null or disposed argument
            // gives false.
            return ValueEquals(value, this);
        }

        /// <summary>
        /// Returns <c>True</c> if the rules are value-equal.
        /// </summary>
        /// <param name="value1">The first rule to compare.</param>
        /// <param name="value2">The second rule to compare.</param>
        /// <returns><c>True</c> if equal.</returns>
        public static unsafe bool ValueEquals(Rule value1, Rule value2)
        {
            // Checks run in order: null or disposed on either side gives false, so two nulls
            // compare unequal. The same object, or the same native pointer, gives true without a
            // native call. Two wrappers that InternalCreator built over one pointer return true at
            // the pointer check. Only distinct pointers reach LcOpRule_isValueEqual.
            if (null == value1)
            {
                return false;
            }
            if (null == value2)
            {
                return false;
            }
            if (value1.IsDisposed)
            {
                return false;
            }
            if (value2.IsDisposed)
            {
                return false;
            }
            if (Object.ReferenceEquals(value1, value2))
            {
                return true;
            }
            LcOpRule* value1Ptr = (LcOpRule*)value1.GetHandle();
            LcOpRule* value2Ptr = (LcOpRule*)value2.GetHandle();
            if (value1Ptr == value2Ptr)
            {
                return true;
            }
            return LcOpRule_isValueEqual(value1Ptr, value2Ptr);
        }

        internal unsafe LcOpRule* GetNativePtr()
        {
            void* returnValue = GetHandle().ToPointer();
            GC.KeepAlive(this);
            return (LcOpRule*)returnValue;
        }

        /// <summary>
        /// The name of the Rule.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return GetName();
            }
            set
            {
                SetName(value);
            }
        }

        /// <summary>
        /// Returns <c>True</c> if the rule is enabled.
        /// </summary>
        /// <remarks>
        /// Each instance of the Rule class has an IsEnabled state which may be
        /// set. This determines whether the rule is active when the
        /// <see cref="RuleEvaluator.Evaluate(RuleExecution,RuleExecutionTrigger,NavisworksTransaction)"/>
        /// it is
        /// performed.
        /// </remarks>
        public bool IsEnabled
        {
            get
            {
                return GetEnabled();
            }
            set
            {
                SetEnabled(value);
            }
        }

        private unsafe bool IsPluginLoaded()
        {
            // RuntimeChecks runs before the handle is read. The second KeepAlive holds the wrapper
            // until the native plugin query has returned.
            RuntimeChecks(true);
            LcOpRule* pNative = (LcOpRule*)GetHandle();
            GC.KeepAlive(this);
            var ret = LcOpRule_Plugin_isPluginLoaded(pNative);
            GC.KeepAlive(this);
            return ret;
        }
        /// <summary>
        /// Returns <c>True</c> if plugin for this rule is loaded.
        /// </summary>
        public bool IsImplemented
        {
            get
            {
                return IsPluginLoaded();
            }
        }

        /// <summary>
        /// Creates a copy of itself.
        /// </summary>
        /// <returns>The new wrapped copy.</returns>
        public unsafe Rule CreateCopy()
        {
            // The copy is wrapped with eWRAPPER ownership, so its native rule is released by the
            // wrapper branch of InternalCleanup. An eEXTERNAL wrapper, by contrast, is only
            // forgotten. The parent of the copy is this rule.
            RuntimeChecks(true);
            LcOpRule* pNative = (LcOpRule*)GetHandle();
            GC.KeepAlive(this);
            return InternalCreator(
                (IntPtr)LcOpRule_createCopy(pNative),
                NativeHandleOwnership.eWRAPPER,
                this);
        }

        private unsafe bool AllParamsSet()
        {
            // Nothing is cached, so each read of AllParamsAreSet queries the native plugin state
            // again.
            RuntimeChecks(true);
            LcOpRule* pNative = (LcOpRule*)GetHandle();
            GC.KeepAlive(this);
            var ret = LcOpRule_Plugin_allParamsSet(pNative);
            GC.KeepAlive(this);
            return ret;
        }
#pragma warning disable 1591
        public bool AllParamsAreSet
        {
            get
            {
                return AllParamsSet();
            }
        }
        #pragma warning restore 1591

        private unsafe bool SomeParamsSet()
        {
            // Like AllParamsSet, this makes a fresh native query on every property read, with the
            // same RuntimeChecks and KeepAlive pattern.
            RuntimeChecks(true);
            LcOpRule* pNative = (LcOpRule*)GetHandle();
            GC.KeepAlive(this);
            var ret = LcOpRule_Plugin_someParamsSet(pNative);
            GC.KeepAlive(this);
            return ret;
        }
        #pragma warning disable 1591
        public bool SomeParamsAreSet
        {
            get
            {
                return SomeParamsSet();
            }
        }
        #pragma warning restore 1591
    }
}
