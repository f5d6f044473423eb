/*
 * Changes the quantity formulas and units of chosen components in an item's assembly and keeps a
 * snapshot so the change can be reversed. The constructor looks up each component by its
 * ReferenceItem and records its current formula, unit and the requested override flag into a
 * second ComponentInfo list. DoExecute applies the requested list and Undo applies the snapshot,
 * both through UpdateQuantity. Each then calls FireEvent once to raise ModifyComponent and stamp
 * the item's modified time.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Entities.UI;
using Autodesk.Takeoff.Utilities.Attributes;
using System;
using Autodesk.Takeoff.Core.Utilities;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    [DataOperation]
    public class TakeoffAssemblyModifyComponentCmd : AChangeModifiedTimeCmd
    {
        private ITakeoffItem mAssembleyTakeoffItem;
        /// <summary>
        /// Requested new values, one entry per component reference.
        /// </summary>
        private IList<ComponentInfo> mComponentInfoList;
        /// <summary>
        /// Values captured at construction. Only components found at that time get an entry, so
        /// this list can be shorter than the requested one.
        /// </summary>
        private IList<ComponentInfo> mOldComponentInfoList;
        public TakeoffAssemblyModifyComponentCmd(ITakeoffInstance takeoffInstance, ITakeoffItem item, IList<ComponentInfo> componentInfoList)
            : base(takeoffInstance,false,true,false)
        {
            // When item is null or the list is null or empty, every field stays null, and
            // DoExecute and Undo then do nothing.
            if (item != null && componentInfoList != null && componentInfoList.Count > 0)
            {
                mAssembleyTakeoffItem = item;
                mComponentInfoList = componentInfoList;
                mOldComponentInfoList = new List<ComponentInfo>();
                foreach (ComponentInfo componentInfo in mComponentInfoList)
                {
                    // mTakeoffInstance is already set here, because the base constructor runs
                    // before this body.
                    ITakeoffComponent component = mTakeoffInstance.ActiveProject.EntityProcessor.GetComponent(mAssembleyTakeoffItem, componentInfo.ReferenceItem);
                    if (component != null)
                    {
                        ComponentInfo oldComponentInfo = new ComponentInfo();
                        oldComponentInfo.ReferenceItem = component.Reference;
                        // The old formula is read from the slot the new value will write to. For
                        // example, a request with IsQuantityOneOverridden true saves
                        // Quantity1.OveriddenFormula, and Undo writes it back there while leaving
                        // DefaultFormula untouched.
                        if (componentInfo.IsQuantityOneOverridden)
                        {
                            oldComponentInfo.QuantityOneFormula = component.Quantity1.OveriddenFormula;
                        }
                        else
                        {
                            oldComponentInfo.QuantityOneFormula = component.Quantity1.DefaultFormula;
                        }
                        // Copying the requested flag rather than the component's own makes Undo
                        // target the same slot that DoExecute changed.
                        oldComponentInfo.IsQuantityOneOverridden = componentInfo.IsQuantityOneOverridden;
                        oldComponentInfo.QuantityOneUOM = component.Quantity1.UomAbbreviation;
                        if (componentInfo.IsQuantityTwoOverridden)
                        {
                            oldComponentInfo.QuantityTwoFormula = component.Quantity2.OveriddenFormula;                            
                        }
                        else
                        {
                            oldComponentInfo.QuantityTwoFormula = component.Quantity2.DefaultFormula;
                        }
                        oldComponentInfo.IsQuantityTwoOverridden = componentInfo.IsQuantityTwoOverridden;
                        oldComponentInfo.QuantityTwoUOM = component.Quantity2.UomAbbreviation;
                        mOldComponentInfoList.Add(oldComponentInfo);
                    }
                }
            }
        }

        public override void Undo()
        {
            if (mOldComponentInfoList != null && mOldComponentInfoList.Count > 0)
            {
                foreach (ComponentInfo componentInfo in mOldComponentInfoList)
                {
                    // Components are looked up again by reference instead of being held, and any
                    // that are no longer found are skipped.
                    ITakeoffComponent component = mTakeoffInstance.ActiveProject.EntityProcessor.GetComponent(mAssembleyTakeoffItem, componentInfo.ReferenceItem);
                    if (component != null)
                    {
                        UpdateQuantity(component, componentInfo);
                    }
                }
                FireEvent();
            }
        }

        public override void DoExecute()
        {
            if (mComponentInfoList == null || mComponentInfoList.Count == 0)
            {
                return;
            }

            foreach (ComponentInfo componentInfo in mComponentInfoList)
            {
                // A lookup that returns null is ignored inside UpdateQuantity.
                ITakeoffComponent component = mTakeoffInstance.ActiveProject.EntityProcessor.GetComponent(mAssembleyTakeoffItem, componentInfo.ReferenceItem);
                UpdateQuantity(component, componentInfo);
            }

            FireEvent();
        }

        /// <summary>
        /// Applies the formula and unit to each non-null quantity, pushes both formulas into the
        /// formula object properties, then saves. The save runs only when the component has an
        /// EntityHelper, so a component without one is changed in memory but not written.
        /// </summary>
        private void UpdateQuantity(ITakeoffItem component, ComponentInfo componentInfo)
        {

            if (component == null)
            {
                return;
            }
            if(component.Quantity1!=null)
            {
                UpdateQuantityFormula(component.Quantity1, componentInfo.QuantityOneFormula, componentInfo.IsQuantityOneOverridden);
                component.Quantity1.UpdateUOM(componentInfo.QuantityOneUOM);
            }
            if(component.Quantity2!=null)
            {
                UpdateQuantityFormula(component.Quantity2, componentInfo.QuantityTwoFormula, componentInfo.IsQuantityTwoOverridden);
                component.Quantity2.UpdateUOM(componentInfo.QuantityTwoUOM);
            }
            if (component.EntityHelper != null)
            {
                component.EntityHelper.SetFormulaObjectProperties(component, componentInfo.QuantityOneFormula, componentInfo.QuantityTwoFormula);
            }
            if (component.EntityHelper != null)
            {
                component.ModifyInDatabase();
            }

        }

        /// <summary>
        /// The flag chooses which formula slot is written; the other slot keeps its value.
        /// </summary>
        private void UpdateQuantityFormula(IQuantity quantity, string formula, bool isOverridden)
        {
            if (isOverridden)
            {
                quantity.OveriddenFormula = formula;
            }
            else
            {
                quantity.DefaultFormula = formula;
            }
        }
        private void FireEvent()
        {
            // The event args carry only the item, not which of its components changed.
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<ModifyComponentEventArgs>("ModifyComponent", new ModifyComponentEventArgs(mAssembleyTakeoffItem));
            UpdateLastModifiedTime(mAssembleyTakeoffItem, DateTime.Now);
        }

    }
}
