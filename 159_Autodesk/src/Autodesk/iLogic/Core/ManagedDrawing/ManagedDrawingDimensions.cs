/*
 * Wraps a sheet's native drawing dimensions collection and keeps the owning sheet so child
 * wrappers can be tied to it; the general-dimensions wrapper is built only on first access and
 * then reused.
 */
using Autodesk.iLogic.Interfaces;
namespace Autodesk.iLogic.Core.ManagedDrawing
{
    internal class ManagedDrawingDimensions : IManagedDrawingDimensions
    {
        readonly Inventor.DrawingDimensions _dimensions;
        readonly ManagedSheet _parentSheet;

        ManagedGeneralDimensions _generalDimensions;

        internal ManagedDrawingDimensions(Inventor.DrawingDimensions dimensions, ManagedSheet parentSheet)
        {
            _dimensions = dimensions;
            _parentSheet = parentSheet;
        }

        internal ManagedSheet ParentSheet { get { return _parentSheet; } }
        
        public Inventor.DrawingDimensions NativeEntity { get { return _dimensions; } }

        #region Collection members
        public IManagedGeneralDimensions GeneralDimensions
        {
            get
            {
                // Created on first read, so each later read returns this same wrapper over the
                // same native collection and parent sheet.
                if (_generalDimensions == null)
                    _generalDimensions = new ManagedGeneralDimensions(_dimensions.GeneralDimensions, _parentSheet);
                return _generalDimensions;
            }
        }
        #endregion
    }
}
