using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// The members of SearchCondition that read its native condition (LcOpFindCondition, 40 bytes):
    /// after the category name that GetAttrib reads at its start come the property name, the options,
    /// the comparison and the value (16 bytes).
    /// </summary>
    public partial class SearchCondition
    {
        private unsafe byte* GetConditionRecord()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var record = (byte*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return record;
        }

        private unsafe NamedConstant GetPropW()
        {
            return NamedConstant.InternalCreator((IntPtr)(*(long*)(GetConditionRecord() + 8)), NativeHandleOwnership.eEXTERNAL, this);
        }

        private unsafe SearchConditionOptions GetFlags()
        {
            return (SearchConditionOptions)(*(int*)(GetConditionRecord() + 16));
        }

        private unsafe SearchConditionComparison GetCondition()
        {
            return (SearchConditionComparison)(*(int*)(GetConditionRecord() + 20));
        }

        private unsafe VariantData GetValue()
        {
            return VariantData.InternalCreator((IntPtr)(GetConditionRecord() + 24), NativeHandleOwnership.eEXTERNAL, this);
        }
    }
}
