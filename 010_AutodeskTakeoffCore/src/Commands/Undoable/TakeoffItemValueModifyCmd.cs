/*
 * Applies new height, width and thickness values, given as text with unit strings, to a takeoff
 * item, and reverts those dimensions on undo. The constructor snapshots the item by cloning it.
 * DoExecute parses each supplied dimension and writes it both as an entity value and as a base
 * dimension value. It then saves the item, raises a data-change event naming the changed
 * dimensions, and updates the modified time. Undo copies the base dimension values from the
 * snapshot back onto the live item, saves it and raises the event again.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Entities.UI;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.DataModel.Values;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    [DataOperation]
    public class TakeoffItemValueModifyCmd : AChangeModifiedTimeCmd
    {
        /// <summary>
        /// The live item that DoExecute edits in place and Undo writes back into.
        /// </summary>
        ITakeoffItem mSourceItem;
        /// <summary>
        /// Snapshot of the item as it was when the command was built; Undo reads its base
        /// dimensions from here.
        /// </summary>
        ITakeoffItem mCloneSourceItem;
        /// <summary>
        /// New dimension values as text, each paired with a unit string; a dimension is applied
        /// only when both are non-null.
        /// </summary>
        ITakeoffItemGeneralData mItemData;
        public TakeoffItemValueModifyCmd(ITakeoffInstance takeoffInstance,
            ITakeoffItem sourceItem, ITakeoffItemGeneralData itemData)
            : base(takeoffInstance)
		{
            mSourceItem = sourceItem;
            mItemData = itemData;
            // The clone is taken here rather than in DoExecute, so it holds the values from before
            // any change this command makes.
            mCloneSourceItem = (mSourceItem as ITakeoffEntity).Clone(true) as ITakeoffItem;
        }

        public override void Undo() 
        {
            // With no item or no snapshot there is nothing to restore, so Undo does nothing.
            if (mSourceItem == null || mCloneSourceItem == null)
            {
                return;
            }
            // Each dimension is restored only when the snapshot has a value for it; a dimension
            // missing from the snapshot keeps its current value.
            IOverridableValue itemHeight = mCloneSourceItem.GetBaseDimensionValue(TakeoffValueType.Height);
            if(itemHeight != null)
            {
                mSourceItem.SetBaseDimensionValue(TakeoffValueType.Height, itemHeight);
            }
            IOverridableValue itemThickness = mCloneSourceItem.GetBaseDimensionValue(TakeoffValueType.Thickness);
            if (itemThickness != null)
            {
                mSourceItem.SetBaseDimensionValue(TakeoffValueType.Thickness, itemThickness);
            }
            IOverridableValue itemWidth = mCloneSourceItem.GetBaseDimensionValue(TakeoffValueType.Width);
            if (itemWidth != null)
            {
                mSourceItem.SetBaseDimensionValue(TakeoffValueType.Width, itemWidth);
            }
            // The restored values are saved before listeners are notified.
            mSourceItem.StoreInDatabase();
            IList<ITakeoffEntity> changedList = new List<ITakeoffEntity>();
            changedList.Add(mSourceItem);
            // Unlike DoExecute, this event carries only the item list, with no per-dimension
            // detail.
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("DataChangeed", new DataChangeEventArgs(changedList));
        }

        public override void DoExecute()
        {
            if (mSourceItem == null || mItemData == null)
            {
                return;
            }
            // Records which dimensions were applied so the event can name them.
            ICollection<TakeoffValueType> changedType = new System.Collections.ObjectModel.Collection<TakeoffValueType>();
            // Parsing uses the current culture, so "2,5" means 2.5 under a comma-decimal culture.
            // Text that cannot be parsed throws FormatException before StoreInDatabase runs,
            // leaving dimensions set earlier in this method changed in memory but not saved.
            if (mItemData.HeightValue != null && mItemData.HeighUOM != null)
            {
                IOverridableValue itemHeight = ValueFactory.CreateLinearValue(
                        double.Parse(mItemData.HeightValue, System.Globalization.CultureInfo.CurrentCulture),
                        UOMStringConverter.ConvertStringToUOM(mItemData.HeighUOM));
                (mSourceItem as ITakeoffEntity).SetValue(TakeoffValueType.Height, itemHeight);

                // A second value object is built from the same text, so the entity value and the
                // base dimension value hold separate instances.
                itemHeight = ValueFactory.CreateLinearValue(
                        double.Parse(mItemData.HeightValue, System.Globalization.CultureInfo.CurrentCulture),
                        UOMStringConverter.ConvertStringToUOM(mItemData.HeighUOM));
                mSourceItem.SetBaseDimensionValue(TakeoffValueType.Height, itemHeight);
                changedType.Add(TakeoffValueType.Height);
            }
            if (mItemData.WidthValue != null && mItemData.WidthUOM != null)
            {
                IOverridableValue itemWidth = ValueFactory.CreateLinearValue(
                         double.Parse(mItemData.WidthValue, System.Globalization.CultureInfo.CurrentCulture),
                         UOMStringConverter.ConvertStringToUOM(mItemData.WidthUOM));
                (mSourceItem as ITakeoffEntity).SetValue(TakeoffValueType.Width, itemWidth);

                itemWidth = ValueFactory.CreateLinearValue(
                    double.Parse(mItemData.WidthValue, System.Globalization.CultureInfo.CurrentCulture),
                    UOMStringConverter.ConvertStringToUOM(mItemData.WidthUOM));
                mSourceItem.SetBaseDimensionValue(TakeoffValueType.Width, itemWidth);
                changedType.Add(TakeoffValueType.Width);
            }
            if (mItemData.ThicknessValue != null && mItemData.ThicknessUOM != null)
            {
                IOverridableValue itemThickness = ValueFactory.CreateLinearValue(
                       double.Parse(mItemData.ThicknessValue, System.Globalization.CultureInfo.CurrentCulture),
                       UOMStringConverter.ConvertStringToUOM(mItemData.ThicknessUOM));
                (mSourceItem as ITakeoffEntity).SetValue(TakeoffValueType.Thickness, itemThickness);

                itemThickness = ValueFactory.CreateLinearValue(
                      double.Parse(mItemData.ThicknessValue, System.Globalization.CultureInfo.CurrentCulture),
                      UOMStringConverter.ConvertStringToUOM(mItemData.ThicknessUOM));
                mSourceItem.SetBaseDimensionValue(TakeoffValueType.Thickness, itemThickness);
                changedType.Add(TakeoffValueType.Thickness);
            }
            // The item is saved once, after every supplied dimension has been applied.
            mSourceItem.StoreInDatabase();

            IList<ITakeoffEntity> changedList = new List<ITakeoffEntity>();
            changedList.Add(mSourceItem);
            DataChangeEventArgs changedArgs = new DataChangeEventArgs(changedList);
            // Dimension detail is attached only when at least one dimension was applied; if none
            // were, the event still lists the item.
            if (changedType != null && changedType.Count > 0)
            {
                changedArgs.AddChangedDimensions(mSourceItem, changedType);
            }
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("DataChangeed", changedArgs);
            // Stamped with local time, after listeners have been notified.
            UpdateLastModifiedTime(mSourceItem, DateTime.Now);
        }
    }
}
