/*
 * Replaces an item's catalog parameters and writes each key and value to the database. Undo
 * restores the list that was read from the database just before the change. DoExecute must run
 * before Undo, because DoExecute is what captures the old values.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands.Undoable.PropertyModifyCommands
{
    class TakeoffItemCatalogParametersCmd : AUndoableCommand
    {
        ITakeoffItem mTakeoffItem = null;
        IList<CatalogParameter> mOldCatalogParameters = new List<CatalogParameter>();
        IList<CatalogParameter> mNewCatalogParameters = new List<CatalogParameter>();
        #region constructors

		public TakeoffItemCatalogParametersCmd(ITakeoffInstance takeoffInstance, ITakeoffItem takeoffItem, IList<CatalogParameter> catalogParameterList)
            : base(takeoffInstance,false,true,false)
        {
            mNewCatalogParameters = catalogParameterList;
            mTakeoffItem = takeoffItem;
        }
        #endregion

        public override void DoExecute()
        {
            // The old values are read again on every DoExecute, so a repeated execute captures the
            // state at that moment.
            mOldCatalogParameters = mTakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.GetCatalogParameters (mTakeoffItem.DatabaseID);
			ChangeCatalogParameter(mNewCatalogParameters);
        }

        public override void Undo()
        {
        	ChangeCatalogParameter(mOldCatalogParameters);
        }

        void ChangeCatalogParameter(IList<CatalogParameter> newData)
        {
			// A null item or list leaves both the item and the database unchanged.
			if (mTakeoffItem == null || newData == null)
				return;
			mTakeoffItem.CatalogParameters = newData;
			ITakeoffEntityDBHelper dbHelper = mTakeoffInstance.TakeoffCore.TakeoffEntityDbHelper;
			foreach (CatalogParameter p in newData)
			{
				// Only keys in newData are written, so on undo a key that the new list had and the
				// old list lacks keeps its new database value.
				dbHelper.UpdateCatalogFormula(mTakeoffItem.DatabaseID, p.Key, p.Value);
			}
        }
    }
}
