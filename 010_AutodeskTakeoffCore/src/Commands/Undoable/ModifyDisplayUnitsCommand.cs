/*
 * Sets one display unit on a list of sheet sections as an undoable command, remembering each
 * section's prior unit at construction. Execute and undo each walk a section-to-unit map with
 * document events suspended, assigning units and marking each section's sheet dirty. Each then
 * sends one PropertiesChanged event listing the sections whose unit actually changed. Redo runs
 * DoExecute again.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    [DataOperation]
    public class ModifyDisplayUnitsCommand : AUndoableCommand
    {
        private IList<ISheetSection> mSections;

        /// <summary>
        /// Both maps stay null only when the list is null; DoExecute and Undo check
        /// mSections before reading them.
        /// </summary>
        private Dictionary<ISheetSection, UnitOfMeasurement> mOldSection2Units;
        private Dictionary<ISheetSection, UnitOfMeasurement> mNewSection2Units;

        public ModifyDisplayUnitsCommand(ITakeoffInstance takeoffInstance, IList<ISheetSection> sections, UnitOfMeasurement unit)
            : base(takeoffInstance, true, true)
        {
            // Prior units are read here, at construction. A section listed twice makes
            // Dictionary.Add throw, and a null list leaves the command doing nothing.
            mSections = sections;
            if (mSections != null) {
                mOldSection2Units = new Dictionary<ISheetSection, UnitOfMeasurement>();
                mNewSection2Units = new Dictionary<ISheetSection, UnitOfMeasurement>();
                foreach (ISheetSection section in mSections) {
                    mOldSection2Units.Add(section, section.DisplayUnit);
                    mNewSection2Units.Add(section, unit);
                }
            }
        }

        public override void DoExecute()
        {
            if (mSections != null) {
                // Events are suspended while units are assigned, then resumed before the single
                // combined notification is sent.
                this.mTakeoffInstance.TakeoffCore.DocumentEventManager.Suspended = true;
                List<PropertyChangedData> changeDatas = new List<PropertyChangedData>();
                foreach (KeyValuePair<ISheetSection, UnitOfMeasurement> pair in mNewSection2Units) {
                    // Only real changes are recorded for the event. The assignment and the dirty
                    // flag still apply to every section.
                    if (pair.Key.DisplayUnit != pair.Value) {
                        changeDatas.Add(new PropertyChangedData(pair.Key,
                            TakeoffDocumentProperties.DisplayUnits, pair.Key.DisplayUnit, pair.Value));
                    }
                    pair.Key.DisplayUnit = pair.Value;
                    // Each section's sheet is marked dirty by its Href, even when its unit did not
                    // change.
                    mTakeoffInstance.TakeoffCore.SetSheetVisitingDirty(pair.Key.Href, true);
                }
                this.mTakeoffInstance.TakeoffCore.DocumentEventManager.Suspended = false;
                // Execute skips the event when no unit changed.
                if (changeDatas.Count > 0)
                    this.mTakeoffInstance.TakeoffCore.DocumentEventManager.Notify("PropertiesChanged", new SectionPropertyChangedEventArgs(changeDatas));
            }
        }

        public override void Undo()
        {
            if (mSections != null) {
                this.mTakeoffInstance.TakeoffCore.DocumentEventManager.Suspended = true;
                List<PropertyChangedData> changeDatas = new List<PropertyChangedData>();
                foreach (KeyValuePair<ISheetSection, UnitOfMeasurement> pair in mOldSection2Units) {
                    if (pair.Key.DisplayUnit != pair.Value) {
                        changeDatas.Add(new PropertyChangedData(pair.Key,
                          TakeoffDocumentProperties.DisplayUnits, pair.Key.DisplayUnit, pair.Value));
                    }
                    pair.Key.DisplayUnit = pair.Value;
                    mTakeoffInstance.TakeoffCore.SetSheetVisitingDirty(pair.Key.Href, true);
                }
                this.mTakeoffInstance.TakeoffCore.DocumentEventManager.Suspended = false;
                // Unlike DoExecute, Undo notifies even when the change list is empty.
                this.mTakeoffInstance.TakeoffCore.DocumentEventManager.Notify("PropertiesChanged", new SectionPropertyChangedEventArgs(changeDatas));
            }
        }

        public override void Redo()
        {
            this.DoExecute();
        }
    }
}
