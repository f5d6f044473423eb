/*
 * Wraps a native list of rules, choosing a wrapper by each element's native kind.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    /// <summary>The rules of a feature type style; each native rule is wrapped by its own kind.</summary>
    public unsafe class MdfRuleCollection : MdfCollection
    {
        public MdfRuleCollection(MdfObject pOwner, void* pUnmanagedCollection) : base(pOwner, pUnmanagedCollection)
        {
        }

        protected override MdfObject Wrap(void* pElement)
        {
            // Area and line rules are tested in turn, and any other element is taken as a
            // GridColorRule. For example, a native LineRule becomes an MdfLineRule.
            if (MdfModel.Native.Is<MdfModel.AreaRule>(pElement))
                return new MdfAreaRule((MdfModel.AreaRule*)pElement);
            if (MdfModel.Native.Is<MdfModel.LineRule>(pElement))
                return new MdfLineRule((MdfModel.LineRule*)pElement);
            return new MdfGridColorRule((MdfModel.GridColorRule*)pElement);
        }

        /// <summary>
        /// Reports the common base MdfRule, since elements come in three wrapper kinds.
        /// </summary>
        protected override Type ElementType { get { return typeof(MdfRule); } }
    }
}
