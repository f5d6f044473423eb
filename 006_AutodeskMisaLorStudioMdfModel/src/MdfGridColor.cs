/*
 * Abstract base for the grid colour wrappers. It hands the native GridColor pointer to MdfObject
 * and casts the stored pointer back to GridColor. Each concrete subclass supplies its own Clone.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public abstract class MdfGridColor : MdfObject
    {
        public abstract override Object Clone();

        /// <summary>
        /// Public constructors.
        /// </summary>
        ///
        public unsafe MdfGridColor(MdfModel.GridColor* pGridColor) : base(pGridColor)
        {
        }

        internal unsafe new MdfModel.GridColor* GetInternalGridColor()
        {
            return (MdfModel.GridColor*)GetInternalObject();
        }
    }
}
