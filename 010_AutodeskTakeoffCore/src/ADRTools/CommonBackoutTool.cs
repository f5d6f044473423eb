/*
 * Sets the drawing style the takeoff editor will use for new backout shapes, working from whatever
 * entity currently has focus in the selection set. An area item supplies the fill colour and
 * hatch, and a linear item supplies the line width and colour. Whichever half the selection does
 * not cover comes from the project's uncategorized item of that kind, or from the project default
 * line weight and the UI default colour when there is no such item. The tool must have
 * mTakeoffInstance assigned before init runs, since every path goes through it.
 */
using System;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.ADRTools
{
    class CommonBackoutTool : Tool, ITakeoffTool
    {
        #region protected methods
        /// <summary>
        /// Runs the base initialisation first and then resynchronises, so the editor already shows
        /// the style of the current selection when the tool starts; subclasses assign
        /// mTakeoffInstance in their constructors for this reason.
        /// </summary>
        public override void init()
        {
            base.init();
            UpdateToolProperties();
        }

        /// <summary>
        /// Resolves the focused entity to a takeoff item: a selected object with a parent counts as
        /// that parent, for example a vertex object of an area item resolves to the area item. Any
        /// other entity leaves finalItem null. The method returns true on every path.
        /// </summary>
        public bool SynchronizeToSelection(ITakeoffEntity focusedEntity)
        {
            ITakeoffItem finalItem = null;
            if (focusedEntity is ITakeoffObject && focusedEntity.Parent != null)
            {
                finalItem = focusedEntity.Parent as ITakeoffItem;
            }
            else if (focusedEntity is ITakeoffItem)
            {
                finalItem = focusedEntity as ITakeoffItem;
            }
            // Area branch: fill and hatch come from the item, and the line settings are reset to
            // the defaults so they do not keep values from an earlier selection.
            if (finalItem is IAreaTakeoffItem)
            {
                IAreaTakeoffItem areaItem = finalItem as IAreaTakeoffItem;
                mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetFillColorWithAlpha(areaItem.Color);

                // When the item has no hatch data, the hatch is cleared with angle 0 and scale 1.
                if (areaItem != null && areaItem.Hatch != null && areaItem.Hatch.Data != null)
                {
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetHatchData(areaItem.Hatch.Data.ToADRString());
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetHatchAngle(areaItem.Hatch.Angle);
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetHatchScale(areaItem.Hatch.Scale);
                }
                else
                {
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetHatchData(String.Empty);
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetHatchAngle(0);
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetHatchScale(1);
                }
                SetToolPropertiesForDefaultLine();
            }
            else if (finalItem is ILinearTakeoffItem)
            {
                // Linear branch: line width and colour come from the item, and the fill and hatch
                // fall back to the area defaults.
                ILinearTakeoffItem linearItem = finalItem as ILinearTakeoffItem;
                mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineWidth(linearItem.LineWidth);
                mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineColorWithAlpha(linearItem.Color);

                SetToolPropertiesForDefaultArea();
            }
            else
            {
                // Nothing usable is focused (null, a non-item entity, or an object without a
                // parent), so both line and area styles revert to the defaults.
                SetToolPropertiesForDefaultLine();
                SetToolPropertiesForDefaultArea();
            }
            return true;
        }

        /// <summary>
        /// Virtual so that subclasses can refresh their contextual toolbar modes before the style
        /// synchronisation runs.
        /// </summary>
        public virtual void UpdateToolProperties()
        {
            SynchronizeToSelection(mTakeoffInstance.TakeoffCore.SelectionSet.FocusedEntity);
        }
        #endregion

        #region private methods
        /// <summary>
        /// Uses the width and colour of the project's uncategorized linear item when one exists;
        /// otherwise it uses the project DefaultLineWeight with the UI default colour.
        /// </summary>
        private void SetToolPropertiesForDefaultLine()
        {
            ILinearTakeoffItem uncategorizeLine = mTakeoffInstance.ActiveProject.EntityProcessor.UncategorizedEntityManager.GetUncategorizedItem(TakeoffEntityType.Linear) as ILinearTakeoffItem;
            if (uncategorizeLine == null)
            {
                double lineWidth = mTakeoffInstance.ActiveProject.ProjectSettings.DefaultLineWeight;
                System.Drawing.Color lineColor = TakeoffUISettings.Colors.DefaultColor;
                mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineWidth(lineWidth);
                mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineColorWithAlpha(lineColor);
            }
            else
            {
                mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineWidth(uncategorizeLine.LineWidth);
                mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineColorWithAlpha(uncategorizeLine.Color);
            }
        }

        /// <summary>
        /// Uses the fill and hatch of the uncategorized area item when one exists; otherwise it
        /// uses the UI default fill and clears the hatch to empty data, angle 0 and scale 1, the
        /// same values used when an item has no hatch.
        /// </summary>
        private void SetToolPropertiesForDefaultArea()
        {
            IAreaTakeoffItem uncategorizeArea = mTakeoffInstance.ActiveProject.EntityProcessor.UncategorizedEntityManager.GetUncategorizedItem(TakeoffEntityType.Area) as IAreaTakeoffItem;
            if (uncategorizeArea == null)
            {
                System.Drawing.Color FillColor = TakeoffUISettings.Colors.DefaultColor;

                mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetFillColorWithAlpha(FillColor);
                mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetHatchData(String.Empty);
                mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetHatchAngle(0);
                mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetHatchScale(1);
            }
            else
            {
                mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetFillColorWithAlpha(uncategorizeArea.Color);

                IAreaTakeoffItem areaItem = uncategorizeArea as IAreaTakeoffItem;

                if (areaItem != null && areaItem.Hatch != null && areaItem.Hatch.Data != null)
                {
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetHatchData(areaItem.Hatch.Data.ToADRString());
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetHatchAngle(areaItem.Hatch.Angle);
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetHatchScale(areaItem.Hatch.Scale);
                }
                else
                {
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetHatchData(String.Empty);
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetHatchAngle(0);
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetHatchScale(1);
                }
            }
        }
        #endregion
    }
}
