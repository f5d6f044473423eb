/*
 * Undoable change of one label property on the markups of the given takeoff entities. At
 * construction it records, for each markup on the section currently being edited, the markup's
 * present value of that property. DoExecute applies the single new value to all recorded markups,
 * and Undo writes each recorded value back; both then raise LabelPropertyChanged. Markups on other
 * sections are not touched.
 */
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Core.Entities;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    public class ModifyLabelPropertyCommand : AUndoableCommand
    {
        private IDictionary<IMarkup, object> mMarkupList;
        private object mNewValue;
		private LabelPropertyType mLabelPropertyType;

        public ModifyLabelPropertyCommand(ITakeoffInstance takeoffInstance, ICollection<ITakeoffEntity> entities, object val, LabelPropertyType propertyType)
            : base(takeoffInstance)
        {
            // This runs after the base constructor has set mTakeoffInstance, which InitMarkupList
            // needs in order to read the current section. Old values must be captured here, before
            // any execute changes them.
            InitMarkupList(entities, propertyType);
            mNewValue = val;
            mLabelPropertyType = propertyType;
        }

        public override void DoExecute()
        {
            mTakeoffInstance.TakeoffCore.LabelProcessor.UpdateLabels(mNewValue, mMarkupList.Keys, mLabelPropertyType);
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("LabelPropertyChanged", new EntitiesChangedEventArgs(null));
        }

        public override void Undo()
        {
            // Uses the per-markup overload so that each markup gets back its own old value instead
            // of one shared value.
            mTakeoffInstance.TakeoffCore.LabelProcessor.UpdateLabels(mMarkupList, mLabelPropertyType);
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("LabelPropertyChanged", new EntitiesChangedEventArgs(null));
        }

        public override void Redo()
        {
            base.Execute();
        }

        private void InitMarkupList(ICollection<ITakeoffEntity> entities, LabelPropertyType propertyType)
        {
            mMarkupList = new Dictionary<IMarkup, object>();

            // Only markups whose URI equals this href are kept. For example, an object drawn on
            // two sheets contributes just the markup on the sheet being edited.
            string currentHref = mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref;
            foreach (ITakeoffEntity entity in entities)
            {
                ITakeoffObject takeoffObj = entity as ITakeoffObject;
                if (takeoffObj == null)
                {
                    continue;
                }
 
                if (takeoffObj.MarkupInstanceBrokerList.Count > 0)
                {
                    foreach (Markup markup in takeoffObj.MarkupInstanceBrokerList)
                    {
                        //using Href to filter
                        if (markup.URI == currentHref)
                        {
                            object oldValue = GetOldValue(markup, propertyType);
                            mMarkupList.Add(markup, oldValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the markup's current value for the chosen property, or null for a null markup.
        /// </summary>
        private object GetOldValue(Markup mk, LabelPropertyType propertyType)
        {
            if (mk == null)
            {
                return null;
            }

            LabelPropertyType labelPropType = propertyType;
            switch (labelPropType)
            {
                case LabelPropertyType.LabelColor:
                    return mk.LabelData.Color;
                case LabelPropertyType.LabelFontSize:
                    return mk.LabelData.FontSize;
                case LabelPropertyType.LabelPosition:
                    return mk.LabelData.Position;
                case LabelPropertyType.LabelStyle:
					return mk.LabelData.Style;
				case LabelPropertyType.LabelContent:
					return mk.LabelData.LabelContent;
                // Property types not listed above store null as the old value.
                default:
                    return null;
            }
        }
    }
}
