using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// The members of RuleCollection that read its native rule vector.
    /// </summary>
    public partial class RuleCollection
    {
        internal unsafe int Size()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            int size = NativeMethods.RuleVecSize(GetNativePtr());
            GC.KeepAlive(this);
            return size;
        }

        /// <summary>
        /// A copy of the rule at the index, owned by the wrapper returned (the indexer's "copy of the item").
        /// </summary>
        internal unsafe Rule SwigGetItem(int i)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            LcOpRule* rule = NativeMethods.RuleVecGet(GetNativePtr(), i);
            GC.KeepAlive(this);
            return Rule.InternalCreator(NativeFunctions.LcOpRule_createCopy(rule), NativeHandleOwnership.eWRAPPER, this);
        }
    }
}
