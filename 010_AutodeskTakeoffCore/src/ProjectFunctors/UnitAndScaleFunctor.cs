/*
 * Rescales the stored values of manual area and linear takeoff objects when a sheet section's
 * drawing unit or scale changes. ApplyTo keeps the host's takeoff instance and subscribes to
 * document property and section activation events. The property handler walks the entity tree from
 * the root. A drawing-unit change converts each object's values from the old unit to the new one,
 * while a scale change rewrites them from the current section's markup measurements. Each updated
 * object is stored and announced as changed, its modified time is pushed up through its ancestors,
 * and one UnitAndScaleChanged notice follows the batch.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Types;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Core.ProjectFunctors
{
    #region UnitAndScaleFunctor

    internal class UnitAndScaleFunctor : IFunctor<ITakeoffCore>
    {
        #region Fields

        /// <summary>
        /// Taken from the host in ApplyTo, and both handlers do nothing while it is null.
        /// </summary>
        private ITakeoffInstance mTakeoffInstance;
        /// <summary>
        /// Set by the section-activation handler to the activated sheet section's drawing unit, and
        /// activating a section that is not a sheet section leaves the earlier value.
        /// </summary>
        private UnitOfMeasurement mCurrentDrawingUnit;

        #endregion

        #region Events

        /// <summary>
        /// Update all markups' value when Units with same type change.
        /// </summary>
        private void DocumentEventManager_PropertiesChanged(object sender, SectionPropertyChangedEventArgs e)
        {
            if (mTakeoffInstance == null || mTakeoffInstance.ActiveProject == null)  
                return;

            ITakeoffEntityProcessor tep = mTakeoffInstance.ActiveProject.EntityProcessor;
            if (tep == null)  return;
            if (e.ChangedData == null)  return;

            // Set by any drawing-unit or scale item, so only one UnitAndScaleChanged notice is
            // raised after the loop, however many items changed.
            bool haveTackedUnitChanged = false;
            
            foreach (PropertyChangedData data in e.ChangedData)
            {
                if (data.Type == TakeoffDocumentProperties.DrawingUnits)
                {
                    haveTackedUnitChanged = true;

                    ISheetSection section = data.Element as ISheetSection;
                    if (section != null)
                    {
                        // The casts expect the old and new values of a drawing-unit change to be
                        // units of measurement, and a value of another type throws here.
                        DrawingUnitChanged(tep.RootEntity, section.Href, (UnitOfMeasurement)data.OldValue, (UnitOfMeasurement)data.NewValue);
                    }
                }
                else if (data.Type == TakeoffDocumentProperties.Scale)
                {
                    ITakeoffInstanceEditor tie = mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor;
                    // This return leaves the whole handler, so later items are skipped and no
                    // UnitAndScaleChanged notice is raised, even if an earlier item set the flag.
                    if (tie == null)
                        return;

                    haveTackedUnitChanged = true;

                    ISheetSection section = data.Element as ISheetSection;
                    if (section != null)
                    {
                        // Markups come from the editor's current section rather than from the
                        // changed section, and they are matched to objects by id in
                        // GetObjectToolData.
                        IEnumerable<TakeoffToolData> datas = tie.GetMarkupsInCurrentSection();

                        if (datas != null)
                        {
                            ScaleUnitChanged(tep, tep.RootEntity, section.Href, datas);
                        }
                    }
                }
            }

            if (haveTackedUnitChanged)
            {
                ((IEventNotifier)mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("UnitAndScaleChanged", EventArgs.Empty);
            }
        }

        private void DocumentEventManager_SectionActivated(object sender, SectionEventArgs e)
        {
            if (mTakeoffInstance == null) return;

            ISheetSection mSection = mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection as ISheetSection;
            if (mSection != null)
                mCurrentDrawingUnit = mSection.DrawingUnit;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Update all spatial markups' values when section's scale changed.
        /// </summary>
        /// <param name="datas">All datas(measurement and perimeter) in current section.</param>      
        private void ScaleUnitChanged(ITakeoffEntityProcessor tep, ITakeoffEntity entity, string href, IEnumerable<TakeoffToolData> datas)
        {
            if (entity == null) return;

            ITakeoffObject obj = entity as ITakeoffObject;
            // A matching object is updated and its children are not visited. Any other entity,
            // including an object on another section or an auto-takeoff object, only passes the
            // walk on to its children.
            if (obj != null && !obj.IsAutoTakeoff && obj.IsOnSection(href))
            {
                TakeoffToolData data = GetObjectToolData(obj, datas);
                if (data != null)
                {
                    UpdateObjectValue(obj, data.Measurement, data.Perimeter, data.Unit);
                    // Converting between the same unit keeps the values set above, then stores the
                    // object and raises its change and modified-time notices.
                    UpdateObject(obj, data.Unit, data.Unit);
                }
                return;
            }

            foreach (ITakeoffEntity child in entity.Children)
            {
                ScaleUnitChanged(tep, child, href, datas);
            }
        }

        /// <summary>
        /// Update all measurable markups' values when section's DrawingUnit changed.
        /// </summary>
        private void DrawingUnitChanged(ITakeoffEntity entity, string href, UnitOfMeasurement oldUom, UnitOfMeasurement newUom)
        {
            if (entity == null) return;

            ITakeoffObject obj = entity as ITakeoffObject;
            // As in the scale walk, recursion stops at the first matching object on each branch.
            if (obj != null && !obj.IsAutoTakeoff && obj.IsOnSection(href))
            {
                UpdateObject(obj, oldUom, newUom);
                return;
            }

            foreach (ITakeoffEntity child in entity.Children)
            {
                DrawingUnitChanged(child, href, oldUom, newUom);
            }
        }

        /// <summary>
        /// Returns the first tool data entry, in the order given, whose Id equals the NodeID of any
        /// of the object's markups. When none match it returns null, and the object is left as it
        /// is.
        /// </summary>
        private TakeoffToolData GetObjectToolData(ITakeoffObject obj, IEnumerable<TakeoffToolData> datas)
        {
            foreach (TakeoffToolData item in datas)
            {
                foreach (Markup markup in obj.MarkupInstanceBrokerList)
                {
                    if (item.Id == markup.NodeID)
                        return item;
                }
            }

            return null;
        }

        private void UpdateObject(ITakeoffObject obj, UnitOfMeasurement oldUom, UnitOfMeasurement newUom)
        {
            // Only area and linear objects are converted and saved; other types
            // fall through untouched.
            bool save = false;
            switch (obj.Type)
            {
                case TakeoffEntityType.Area:
                    UpdateObjectValue(obj.GetValue(TakeoffValueType.Area), oldUom, newUom);
                    UpdateObjectValue(obj.GetValue(TakeoffValueType.Perimeter), oldUom, newUom);
                    save = true;
                    break;
                case TakeoffEntityType.Linear:
                    UpdateObjectValue(obj.GetValue(TakeoffValueType.Length), oldUom, newUom);
                    save = true;
                    break;
                default:
                    break;
            }

            if (save)
            {
                obj.StoreInDatabase();

                IList<ITakeoffEntity> temp = new List<ITakeoffEntity>();
                temp.Add(obj);
                ((IEventNotifier)mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("DataChangeed", new DataChangeEventArgs(temp));

                // Each ancestor up to the root, but not the root itself, gets the same timestamp
                // and is written back. The walk also stops as soon as the list's Add returns
                // false, and that entity keeps its new timestamp but is not written.
                FastList<ITakeoffEntity> resultList = new FastList<ITakeoffEntity>();
                ITakeoffEntity timentity = obj;
                DateTime time = DateTime.Now;
                while (timentity != null && !(timentity is ITakeoffRoot))
                {
                    timentity.LastModifiedTime.DateTime = time;
                    if (!resultList.Add(timentity))
                    {
                        break;
                    }
                    else
                    {
                        timentity.ModifyInDatabase();
                    }
                    timentity = timentity.Parent;
                }
                if (resultList.Count > 0)
                {
                    ((IEventNotifier)mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("SetLastModifiedTime", new SetLastModifiedTimeEventArgs(resultList.ToIList()));
                }
            }
        }

        private void UpdateObjectValue(IValue value, UnitOfMeasurement oldUom, UnitOfMeasurement newUom)
        {
            if (value != null)
            {
                // The number the value has in the old unit is kept and read as a number of new
                // units, then scaled by the rate between the new unit and the value's own unit.
                // For example, a length reading 10 in the old unit becomes 10 of the new unit,
                // expressed in the unit the value stores.
                double v = value.GetValueAs(oldUom);
                double rate = UOMTranslator.ConversionRate(newUom, value.UOM, value.UnitType);
                value.Value = v * rate;
            }
        }

        /// <summary>
        /// Unlike the other overload, the numbers come from markup measurements given in newUOM and
        /// are converted into each value's stored unit. For a linear object the measurement is the
        /// length and perimeterValue is not used, and other object types are left unchanged.
        /// </summary>
        private void UpdateObjectValue(ITakeoffObject obj, double measurementValue, double perimeterValue, UnitOfMeasurement newUOM)
        {
            switch (obj.Type)
            {
                case TakeoffEntityType.Area:
                    IValue measurement = obj.GetValue(TakeoffValueType.Area);
                    if (measurement != null)
                    {
                        double measurementRate = UOMTranslator.ConversionRate(newUOM, measurement.UOM, measurement.UnitType);
                        measurement.Value = measurementValue * measurementRate;
                    }

                    IValue perimeter = obj.GetValue(TakeoffValueType.Perimeter);
                    if (perimeter != null)
                    {
                        double perimeterRate = UOMTranslator.ConversionRate(newUOM, perimeter.UOM, perimeter.UnitType);
                        perimeter.Value = perimeterValue * perimeterRate;
                    }
                    break;
                case TakeoffEntityType.Linear:
                    IValue length = obj.GetValue(TakeoffValueType.Length);
                    if (length != null)
                    {
                        double lengthRate = UOMTranslator.ConversionRate(newUOM, length.UOM, length.UnitType);
                        length.Value = measurementValue * lengthRate;
                    }
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region IFunctor Members

        public void ApplyTo(ITakeoffCore host)
        {
            if (host == null) return;

            // Only the takeoff instance is kept, and the handlers reach the core, the editor and
            // the event manager through it.
            mTakeoffInstance = host.TakeoffInstance;

            host.DocumentEventManager.PropertiesChanged += new EventHandler<SectionPropertyChangedEventArgs>(DocumentEventManager_PropertiesChanged);
            host.DocumentEventManager.SectionActivated += new EventHandler<SectionEventArgs>(DocumentEventManager_SectionActivated);
        }

        public void ReleaseFrom(ITakeoffCore host)
        {
            if (host == null) return;

            // Delegates compare by target and method, so these new delegates remove the ones added
            // in ApplyTo.
            host.DocumentEventManager.PropertiesChanged -= new EventHandler<SectionPropertyChangedEventArgs>(DocumentEventManager_PropertiesChanged);
            host.DocumentEventManager.SectionActivated -= new EventHandler<SectionEventArgs>(DocumentEventManager_SectionActivated);
        }

        #endregion
    }

    #endregion
}
