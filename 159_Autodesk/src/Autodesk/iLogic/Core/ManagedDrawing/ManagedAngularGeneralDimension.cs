/*
 * Wraps a named native angular general dimension, handing it to the base class as a general
 * dimension and also keeping it typed for the public property.
 */
using Autodesk.iLogic.Interfaces;
using Inventor;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
    internal class ManagedAngularGeneralDimension : ManagedGeneralDimension, IManagedAngularGeneralDimension
    {
        private readonly AngularGeneralDimension _dimension;

        public ManagedAngularGeneralDimension
                        (string name, AngularGeneralDimension dimension)
                        : base(name, dimension as GeneralDimension)
        {
            _dimension = dimension;
        }

        public AngularGeneralDimension NativeEntity => _dimension;

        /// <summary>
        /// Callers going through IManagedItem&lt;GeneralDimension&gt; get the base class's object,
        /// not the typed one.
        /// </summary>
        GeneralDimension IManagedItem<GeneralDimension>.NativeEntity => base.NativeEntity;
    }
}
