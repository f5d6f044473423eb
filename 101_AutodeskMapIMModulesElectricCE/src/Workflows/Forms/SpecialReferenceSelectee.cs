/*
 * Represents a special entry for a reference selection list, either none or last used. The entry
 * shows a localized label via ToString and exposes its kind through SelectedRefType.
 */
using Autodesk.Map.IM.Modules.ElectricCE.Properties;

namespace Autodesk.Map.IM.Modules.ElectricCE.Workflows.Forms
{
    internal class SpecialReferenceSelectee
    {
        private static readonly string NoneString = Resources.ReferenceNone;
        private static readonly string LastRefString = Resources.ReferenceLastUsed;
        /// <summary>
        /// The initializer is always overwritten by the constructor argument.
        /// </summary>
        private RefType refType = RefType.LastRef;

        internal SpecialReferenceSelectee(RefType refType)
        {
            this.refType = refType;
        }

        public override string ToString()
        {
            // Every value other than None, which currently means only LastRef, shows the last-used
            // label.
            if (refType == RefType.None)
            {
                return NoneString;
            }
            return LastRefString;
        }

        internal RefType SelectedRefType
        {
            get { return refType; }
        }

        internal enum RefType
        {
            None,
            LastRef
        }
    }
}
