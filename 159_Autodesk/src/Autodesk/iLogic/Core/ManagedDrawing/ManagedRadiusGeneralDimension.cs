using Autodesk.iLogic.Interfaces;
using Inventor;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
    internal class ManagedRadiusGeneralDimension : ManagedGeneralDimension, IManagedRadiusGeneralDimension
    {
        private readonly RadiusGeneralDimension _dimension;

        public ManagedRadiusGeneralDimension
                        (string name, RadiusGeneralDimension dimension)
                        : base(name, dimension as GeneralDimension)
        {
            _dimension = dimension;
        }

        public RadiusGeneralDimension NativeEntity => _dimension;

        /// <summary>
        /// Explicit implementation keeps the GeneralDimension view for IManagedItem callers; the
        /// public property returns the radius type.
        /// </summary>
        GeneralDimension IManagedItem<GeneralDimension>.NativeEntity => base.NativeEntity;
    }
}
