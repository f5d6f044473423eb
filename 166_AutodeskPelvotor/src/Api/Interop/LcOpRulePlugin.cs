using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Class to use your own plugin as a rule.
    /// </summary>
#pragma warning disable 1591
    public class LcOpRulePlugin : LcOpPlugin
    {
#pragma warning restore 1591
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")] // Matching returned item here, because the compiler wasn't letting base constructors build
#pragma warning disable 1591
        protected LcOpRulePlugin(ref NativeHandleInit init)
            : base(ref init)
        {
        }
#pragma warning restore 1591

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")] // Matching returned item here, because the compiler wasn't letting base constructors build
#pragma warning disable 1591
        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            // Ownership is read on creation. The plug-in always reports itself as writable.
            var result = new LcOpRulePlugin(ref reserved);
            NativeHandleImpl.GetOwnership(result);
            return result;
        }
#pragma warning restore 1591

        /// <inheritdoc/>
        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns a raw pointer that stays valid only while this wrapper is alive, so callers must
        /// keep the wrapper reachable while they use it.
        /// </summary>
        internal unsafe global::LcOpRulePlugin* GetNativePtr()
        {
            void* returnValue = GetHandle().ToPointer();
            GC.KeepAlive(this);
            return (global::LcOpRulePlugin*)returnValue;
        }
    }
}
