using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Plot.Data;
using JetBrains.Annotations;

using Control = Autodesk.Map.IM.Forms.DialogControls.Control;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Plot text dialog plugin.
    /// </summary>
    public class PltPlotTextDialogPlugin : PltFeatureClassDialogPlugin
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PltPlotTextDialogPlugin"/> class.
        /// </summary>
        public PltPlotTextDialogPlugin()
        {
            AllowRecordDeletion = true;
            AllowRecordInsertion = true;
            BlockControlsOnRecordMove = true;
        }

        /// <summary>
        /// Resolves the plot base to which to use to determine the scale for evaluating reference scale dependent symbology.
        /// </summary>
        /// <param name="currentFeature">
        /// The currently loaded feature.
        /// </param>
        /// <returns>
        /// The plot base.
        /// </returns>
        protected override IPlotBase ResolvePlotBase([NotNull] Feature currentFeature)
        {
            // If the connection lacks the decoration text class, no plot base is returned and the
            // caller leaves the text locked.
            FeatureClass plotDecorationTextClass = Document.Connection.FeatureClasses["PLT_PLOT_DECORATION_TEXT"];
            if (null == plotDecorationTextClass)
            {
                return null;
            }
            return GetParentPlotBase(currentFeature, "FID_PARENT_PLOT");
        }

        /// <summary>
        /// Determines whether the given control may be enabled/ disabled.
        /// </summary>
        /// <param name="control">
        /// Control to be set enabled/ disabled.
        /// </param>
        /// <param name="willBeSetEnabled">
        /// Indicates whether <paramref name="control"/> will be set enabled/ disabled.
        /// </param>
        /// <returns>
        /// Value indicating whether the given <paramref name="control"/> may be enabled/ disabled.
        /// </returns>
        protected override bool OnControlEnabledChanging(Control control, bool willBeSetEnabled)
        {
            // Only a request to disable LABEL_TEXT is intercepted. Enabling it, or any other
            // control, passes through unchanged.
            if (willBeSetEnabled || !control.Name.Equals("LABEL_TEXT", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
            // The lock state is decided by the template rule instead. Returning false vetoes the
            // plain disable.
            SetDecorationTextFieldEnabledStatus(control);
            return false;

        }

        /// <summary>
        /// Called after the enabling of controls has been changed.
        /// </summary>
        /// <param name="initialControlNames">
        /// Contains the names of the controls whose status has been requested to be changed.
        /// </param>
        /// <param name="haveBeenSetEnabled">
        /// Indicates whether the controls identified by <paramref name="initialControlNames"/> have been set enabled/disabled.
        /// </param>
        protected override void OnControlsEnabledChanged(ICollection<string> initialControlNames, bool haveBeenSetEnabled)
        {
            // This runs after every batch enable or disable, so a blanket enable cannot unlock a
            // text fixed by its template.
            var labelTextField = Dialog.Controls.Item("LABEL_TEXT");
            // Dialogs without a LABEL_TEXT control have nothing to lock.
            if (null == labelTextField)
            {
                return;
            }
            SetDecorationTextFieldEnabledStatus(labelTextField);
        }

        /// <summary>
        /// Determines the plot decoration text's decoration text field's enabled status and sets it accordingly.
        /// </summary>
        /// <param name="control">
        /// The decoration text field.
        /// </param>
        private void SetDecorationTextFieldEnabledStatus(Control control)
        {
            try
            {
                // The field is locked first, so every early return below leaves it locked. Only a
                // text confirmed as free unlocks it.
                control.IsLocked = true;

                IPlotConnection plotConnection;
                long plotTextId;
                if (!VerifyActiveRecord(out plotConnection, out plotTextId))
                {
                    return;
                }

                var textFeature = Dialog.FeatureClass.GetFeature(plotTextId);
                if (null == textFeature)
                {
                    return;
                }
                var plotBase = ResolvePlotBase(textFeature);
                if (null == plotBase)
                {
                    return;
                }
                var plotText = plotBase.GetText(plotTextId);
                if (null == plotText)
                {
                    return;
                }

                var plot = plotBase as IPlot;
                // The field unlocks when the owner is no IPlot, the plot has no template, or the
                // text is not fixed by its template.
                if (null == plot
                        || null == plot.PlotTemplate
                        || !plotText.IsFixedByTemplate)
                {
                    control.IsLocked = false;
                }
            }
            finally
            {
                // This runs on every path, early returns included, so the shown state matches
                // IsLocked.
                control.Refresh();
            }
        }
    }
}
