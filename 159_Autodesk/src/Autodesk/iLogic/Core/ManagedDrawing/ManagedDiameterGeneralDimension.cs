/*
 * Wraps a named native diameter general dimension, handing it to the base class as a general
 * dimension and also keeping it typed for the public property.
 */
using Autodesk.iLogic.Interfaces;
using Inventor;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
    internal class ManagedDiameterGeneralDimension : ManagedGeneralDimension, IManagedDiameterGeneralDimension
    {
        private readonly DiameterGeneralDimension _dimension;

        public ManagedDiameterGeneralDimension
                        (string name, DiameterGeneralDimension dimension)
                        : base(name, dimension as GeneralDimension)
        {
            _dimension = dimension;
        }

        public DiameterGeneralDimension NativeEntity => _dimension;

        /// <summary>
        /// Callers going through IManagedItem&lt;GeneralDimension&gt; get the base class's object,
        /// not the typed one.
        /// </summary>
        GeneralDimension IManagedItem<GeneralDimension>.NativeEntity => base.NativeEntity;
    }
}
