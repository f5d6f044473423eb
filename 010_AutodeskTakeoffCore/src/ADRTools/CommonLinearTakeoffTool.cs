/*
 * Drives line-style takeoff drawing and its contextual toolbar from the focused selection. Each
 * sync resolves a target item from the focused entity, pushes its line colour and width into the
 * instance editor, then publishes toolbar state through the tools manager. With no target, the UI
 * default colour and opacity and the project default line weight are used instead. Toolbar edits
 * flow the other way, into the entity's properties.
 */
namespace Autodesk.Takeoff.Core.ADRTools
{
    using System.Collections.Generic;
    using Autodesk.Takeoff.Core;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Common;
    using System.Drawing;
    using Autodesk.Takeoff.Common.Data;
    using Autodesk.Takeoff.Utilities.Common;

    internal class CommonLinearTakeoffTool : Tool, ITakeoffTool
    {
        #region ITakeoffTool Members

        /// <summary>
        /// Binding must precede the first sync, so the tool is configured for whatever entity is
        /// already focused.
        /// </summary>
        public override void init()
        {
            base.init();
            BindingEntityChangeEvents();
            UpdateToolProperties();
        }

        /// <summary>
        /// Updates the tool and the contextual toolbar when the focused takeoff entity changed
        /// </summary>
        /// <param name="focusedEntity">target entity</param>
        /// <returns></returns>
        public virtual bool SynchronizeToSelection(ITakeoffEntity focusedEntity)
        {
            // A null result is the "no target" case, handled by both updates below.
            ITakeoffItem targetItem = GetTargetItem(focusedEntity);
            // Editor first, toolbar second; each reads the same item independently, so the order
            // is not load-bearing.
            UpdateTool(targetItem);
            UpdateContextualToolBar(targetItem);
            // Always true; callers cannot detect a failed sync from this value.
            return true;
        }

        /// <summary>
        /// Use the default color and width or the focused target to update tool
        /// </summary>
        public virtual void UpdateToolProperties()
        {
            // Passes the currently focused entity, so calling this again re-applies the present
            // selection.
            SynchronizeToSelection(mTakeoffInstance.TakeoffCore.SelectionSet.FocusedEntity);
        }

        public override void ContextualToolbarValueChanged(ContextualToolbarControlIdentify identify, object value)
        {
            // Passes the edited control's identity and new value straight through; the tool keeps
            // no copy of them.
            UpdateEntityProperty(identify, value);
        }

        protected override TakeoffEntityType TargetEntityType
        {
            get
            {
                // Linear, so the base class targets only linear entities for this tool and its
                // subclasses.
                return TakeoffEntityType.Linear;
            }
        }
        #endregion

        #region helper methods

        private void UpdateContextualToolBar(ITakeoffItem targetItem)
        {
            // Both controls are first marked enabled, then given values; the list is fired as one
            // batch at the end.
            List<ToolbarFormat> contextualStates = new System.Collections.Generic.List<ToolbarFormat>();

            ToolbarFormat format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.ItemColor, true);
            contextualStates.Add(format);

            format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.Opacity, true);
            contextualStates.Add(format);

            if (targetItem == null)
            {
                // Alpha is forced to 255 so the colour swatch is opaque; transparency is shown
                // separately by the Opacity control.
                format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.ItemColor, Color.FromArgb(255, TakeoffUISettings.Colors.DefaultColor));
                contextualStates.Add(format);

                format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.Opacity, (long)TakeoffUISettings.Colors.DefaultOpacity);
                contextualStates.Add(format);

                // Visibility is published by its own batch, which fires before the value batch
                // below.
                EnableContextualToolBar(false);
            }
            else
            {
                format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.ItemColor, Color.FromArgb(255, targetItem.Color));
                contextualStates.Add(format);

                format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.Opacity, (long)targetItem.Opacity);
                contextualStates.Add(format);

                // Controls show only for an unlocked item that is also the focused target; locked
                // items keep their values but hide the editors.
                bool enable = !targetItem.Locked && IsTargetFocused(targetItem);
                EnableContextualToolBar(enable);
            }

            mToolsManager.FireUpdateUI(contextualStates);
        }

        private void UpdateTool(ITakeoffItem targetItem)
        {
            bool alwaysUseDefaultLineWeight = mTakeoffInstance.ActiveProject.ProjectSettings.AlwaysUseDefaultLineWeight;
            double projectLineWeight = mTakeoffInstance.ActiveProject.ProjectSettings.DefaultLineWeight;
            if (targetItem == null)
            {
                mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineColorWithAlpha(TakeoffUISettings.Colors.DefaultColor);
                mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineWidth(projectLineWeight);
            }
            else
            {
                double lineWidth = targetItem.LineWidth;
                // A zero width on the item or the project-wide override both fall back to the
                // default, e.g. item width 0 with project default 2.5 draws at 2.5.
                if (alwaysUseDefaultLineWeight || targetItem.LineWidth == 0)
                {
                    lineWidth = projectLineWeight;
                }

                mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineWidth(lineWidth);
                // Unlike the toolbar, the editor receives the item's colour with its own alpha
                // kept.
                mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineColorWithAlpha(targetItem.Color);
            }
        }

        private void EnableContextualToolBar(bool enble)
        {
            List<ToolbarFormat> contextualStates = new System.Collections.Generic.List<ToolbarFormat>();
            // Only visibility (SetVisible) is changed here; the enabled state is set in the
            // caller's batch.
            ToolbarFormat format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.ItemColor, enble);
            contextualStates.Add(format);
            format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.Opacity, enble);
            contextualStates.Add(format);

            mToolsManager.FireUpdateUI(contextualStates);
        }

        #endregion
    }
}
