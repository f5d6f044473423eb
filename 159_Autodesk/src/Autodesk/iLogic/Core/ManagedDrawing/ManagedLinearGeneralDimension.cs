using Autodesk.iLogic.Interfaces;
using Inventor;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
    internal class ManagedLinearGeneralDimension : ManagedGeneralDimension, IManagedLinearGeneralDimension
    {
        private readonly LinearGeneralDimension _dimension;

        public ManagedLinearGeneralDimension
                        (string name, LinearGeneralDimension dimension)
                        : base(name, dimension as GeneralDimension)
        {
            _dimension = dimension;
        }

        public LinearGeneralDimension NativeEntity => _dimension;

        /// <summary>
        /// The explicit interface implementation keeps the base GeneralDimension reachable while
        /// the public NativeEntity exposes the narrower linear type.
        /// </summary>
        GeneralDimension IManagedItem<GeneralDimension>.NativeEntity => base.NativeEntity;
    }
}
