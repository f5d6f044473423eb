using Autodesk.iLogic.Interfaces;
using Inventor;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
    /// <summary>
    /// A general dimension that a drawing rule manages: the name is fixed at construction, the
    /// typed dimensions derive from it.
    /// </summary>
    internal class ManagedGeneralDimension : IManagedGeneralDimension
    {
        private readonly string _name;
        private readonly GeneralDimension _dimension;

        internal ManagedGeneralDimension(string name, GeneralDimension dimension)
        {
            _name = name;
            _dimension = dimension;
        }

        public string Name => _name;

        public GeneralDimension NativeEntity => _dimension;
    }
}
