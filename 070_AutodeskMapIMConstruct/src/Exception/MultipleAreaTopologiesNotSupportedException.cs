/*
 * Internal industry-model exception with a fixed message taken from the
 * MultipleTopologiesNotSupported resource; it adds no other state.
 */
using Autodesk.Map.IM.Construct.Properties;

namespace Autodesk.Map.IM.Construct.Exception
{
    internal class MultipleAreaTopologiesNotSupportedException : Autodesk.Map.IM.Exception.IndustryModelException
    {
        public MultipleAreaTopologiesNotSupportedException()
            : base(Resources.MultipleTopologiesNotSupported)
        {
        }
    }
}
