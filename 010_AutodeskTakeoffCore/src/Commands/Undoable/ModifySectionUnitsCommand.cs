/*
 * Undoable command that changes the drawing unit of one sheet section or of a list of sections.
 * Each constructor records the units in place at construction: Undo restores those, while
 * DoExecute and Redo apply the requested unit. The single-section form sets the property directly.
 * The list form suspends document events, applies each change and marks each sheet dirty by its
 * Href. It then resumes events and sends one PropertiesChanged notification.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Documents;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    [DataOperation]
    public class ModifySectionUnitsCommand : AUndoableCommand
    {
        /// <summary>
        /// Checked before mSections in DoExecute and Undo; each constructor fills only one of the
        /// two.
        /// </summary>
        private ISheetSection mSection;
        private IList<ISheetSection> mSections;
        private UnitOfMeasurement mOldUnit;
        private UnitOfMeasurement mNewUnit;
        /// <summary>
        /// Old and new units keyed by section, so DoExecute and Undo walk the same set of sections
        /// in the list form.
        /// </summary>
        private Dictionary<ISheetSection, UnitOfMeasurement> mOldSection2Units;
        private Dictionary<ISheetSection, UnitOfMeasurement> mNewSection2Units;

        public ModifySectionUnitsCommand(ITakeoffInstance takeoffInstance,
                                         ISheetSection section,
                                         UnitOfMeasurement unit,
                                         bool isChatter,
                                         bool isDirtying)
            : base(takeoffInstance, isChatter, isDirtying)
        {
            mSection = section;

            // A null section leaves both units unset, and DoExecute and Undo then change nothing.
            if (mSection != null)
            {
                mOldUnit = mSection.DrawingUnit;
                mNewUnit = unit;
            }

        }

        public ModifySectionUnitsCommand(ITakeoffInstance takeoffInstance,
                                         IList<ISheetSection> sections,
                                         UnitOfMeasurement unit,
                                         bool isChatter,
                                         bool isDirtying)
            : base(takeoffInstance, isChatter, isDirtying)
        {
            mSections = sections;

            // The maps are created for any non-null list, even an empty one, so DoExecute can
            // enumerate them.
            if (mSections != null)
            {
                // The maps are created even for an empty list, in which case DoExecute sends no
                // notification.
                mOldSection2Units = new Dictionary<ISheetSection, UnitOfMeasurement>();
                mNewSection2Units = new Dictionary<ISheetSection, UnitOfMeasurement>();

                foreach (ISheetSection s in mSections)
                {
                    // Dictionary.Add throws ArgumentException if the same section appears twice in
                    // the list.
                    mOldSection2Units.Add(s, s.DrawingUnit);
                    mNewSection2Units.Add(s, unit);
                }
            }

        }

        public override void DoExecute()
        {
            if (mSection != null)
            {
                mSection.DrawingUnit = mNewUnit;
            }
            else if (mSections != null)
            {
                // Events stay suspended while the units are set and are resumed before the
                // combined notification is sent.
                this.mTakeoffInstance.TakeoffCore.DocumentEventManager.Suspended = true;
                List<PropertyChangedData> changedData = new List<PropertyChangedData>();
                foreach (KeyValuePair<ISheetSection, UnitOfMeasurement> pair in mNewSection2Units)
                {
                    // The old value is read before assignment. A section at feet moving to meters
                    // adds (feet → meters); a section already at meters adds nothing but is still
                    // assigned and marked dirty.
                    if (pair.Key.DrawingUnit != pair.Value)
                    {
                        changedData.Add(new PropertyChangedData(pair.Key,
                                                                Autodesk.Takeoff.Utilities.Common.TakeoffDocumentProperties.DrawingUnits,
                                                                pair.Key.DrawingUnit,
                                                                pair.Value));

                    }

                    pair.Key.DrawingUnit = pair.Value;

                    // Every section in the map is marked dirty, whether or not its unit changed.
                    this.mTakeoffInstance.TakeoffCore.SetSheetVisitingDirty(pair.Key.Href, true);
                }

                this.mTakeoffInstance.TakeoffCore.DocumentEventManager.Suspended = false;

                // When no section actually changed, DoExecute sends no notification.
                if (changedData.Count > 0)
                {
                    this.mTakeoffInstance.TakeoffCore.DocumentEventManager.Notify<SectionPropertyChangedEventArgs>("PropertiesChanged",
                                                                                                               new SectionPropertyChangedEventArgs(changedData));
                }
            }
        }

        public override void Undo()
        {
            if (mSection != null)
            {
                mSection.DrawingUnit = mOldUnit;
            }
            else if (mSections != null)
            {
                this.mTakeoffInstance.TakeoffCore.DocumentEventManager.Suspended = true;
                List<PropertyChangedData> changedData = new List<PropertyChangedData>();
                // Walks the units captured at construction, so undo restores them regardless of
                // any changes made in between.
                foreach (KeyValuePair<ISheetSection, UnitOfMeasurement> pair in mOldSection2Units)
                {
                    if (pair.Key.DrawingUnit != pair.Value)
                    {
                        changedData.Add(new PropertyChangedData(pair.Key,
                                                                Autodesk.Takeoff.Utilities.Common.TakeoffDocumentProperties.DrawingUnits,
                                                                pair.Key.DrawingUnit,
                                                                pair.Value));

                    }

                    pair.Key.DrawingUnit = pair.Value;

                    this.mTakeoffInstance.TakeoffCore.SetSheetVisitingDirty(pair.Key.Href, true);
                }

                this.mTakeoffInstance.TakeoffCore.DocumentEventManager.Suspended = false;

                // Unlike DoExecute, Undo sends the notification even when no section changed, with
                // an empty change list.
                this.mTakeoffInstance.TakeoffCore.DocumentEventManager.Notify<SectionPropertyChangedEventArgs>("PropertiesChanged",
                                                                                                               new SectionPropertyChangedEventArgs(changedData));
            }
        }

        public override void Redo()
        {
            // Reapplies the requested unit through the same path as the first execution, including
            // dirty marking and notification.
            this.DoExecute();
        }
        
    }
}
