/*
 * Event data that pairs a takeoff entity with an integer symbol. Both are set once in the
 * constructor and read back through getter-only properties.
 */
using System;

namespace Autodesk.Takeoff.Common.Events
{
    public class SymbolModifiedEventArgs : System.EventArgs
    {
        #region Private Field
        private Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity mTakeoffEntity;
        /// <summary>
        /// The symbol is a plain int, and no range is checked here.
        /// </summary>
        private int mSymbol;
        #endregion

        public SymbolModifiedEventArgs(Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity takeoffEntity, 
                                    int symbol)
        {
            mTakeoffEntity = takeoffEntity;
            mSymbol = symbol;
        }

        public int Symbol
        {
            get { return mSymbol; }
        } 
        public Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity TakeoffEntity
        {
            get { return mTakeoffEntity; }
        } 
    }//class SymbolModifiedEventArgs
}
