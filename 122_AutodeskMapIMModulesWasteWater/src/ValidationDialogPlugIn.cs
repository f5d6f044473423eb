/*
 * Adds warnings to edit dialogs for sub drain area models, manholes and sections, covering rules
 * that field masks cannot express. The constructor hooks PreLoad. PreLoad hooks Load only when the
 * dialog has a feature class. Load reads WasteWaterOptions and attaches at most one RecordChecking
 * handler, chosen by exact table name and an option flag. Each handler exits when no record is
 * available. Every rule adds a warning, not an error, and a rule is skipped when its target
 * control or any compared value is missing. GetAttributeValue turns a missing attribute or a null
 * value into null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Control = Autodesk.Map.IM.Forms.DialogControls.Control;

namespace Autodesk.Map.IM.Modules.WasteWater;

/// <summary>
/// Use this Plug-in for validation of fields you cannot handle with masks. Otherwise you
/// would not be able to check for bottom elevations after the dialog is closed.
/// </summary>
public class ValidationDialogPlugIn : DialogPlugIn
{
    public ValidationDialogPlugIn()
    {
        PreLoad += ValidationDialogPlugIn_PreLoad;
    }

    /// <summary>
    /// Load reads Dialog.FeatureClass.Name, so dialogs without a feature class never subscribe to
    /// it.
    /// </summary>
    private void ValidationDialogPlugIn_PreLoad(object sender, EventArgs e)
    {
        if (Dialog.FeatureClass == null)
        {
            return;
        }

        Load += ValidationDialogPlugIn_Load;
    }

    private void ValidationDialogPlugIn_Load(object sender, EventArgs e)
    {
        // The option flags are read once per dialog load. Changes made after the dialog opens do
        // not affect which handler is attached.
        var options = new WasteWaterOptions(Document.Connection);

        string table = Dialog.FeatureClass.Name;
        // The comparison is ordinal and case-sensitive, so only the exact upper-case table names
        // select a validator. Other tables get no RecordChecking handler at all.
        if (string.Compare(table, "WW_SUB_DRAIN_AREA_MODEL", StringComparison.Ordinal) == 0)
        {
            if (options.SubDrainAreaModelValidationEnabled)
            {
                RecordChecking += ValidateSubDrainAreaModel_RecordChecking;
            }
        }
        else if (string.Compare(table, "WW_MANHOLE", StringComparison.Ordinal) == 0)
        {
            if (options.SectionManholeValidationEnabled)
            {
                RecordChecking += ValidateManhole_RecordChecking;
            }
        }
        else if (string.Compare(table, "WW_SECTION", StringComparison.Ordinal) == 0)
        {
            if (options.SectionManholeValidationEnabled)
            {
                RecordChecking += ValidateSection_RecordChecking;
            }
        }
    }

    /// <summary>
    /// Requires the four area factors to add up to 1.
    /// </summary>
    private void ValidateSubDrainAreaModel_RecordChecking(object sender, RecordCheckingEventArgs e)
    {
        if (!Dialog.Record.Available)
        {
            return;
        }

        Control factorCovAreaControl = Dialog.Controls.Item("FACTOR_COV_AREA");
        Control factorNotCovAreaControl = Dialog.Controls.Item("FACTOR_NOT_COV_AREA");
        Control factorRoofAreaControl = Dialog.Controls.Item("FACTOR_ROOF_AREA");
        Control factorFlatRoofAreaControl = Dialog.Controls.Item("FACTOR_FLAT_ROOF_AREA");

        if (factorCovAreaControl != null &&
            !factorCovAreaControl.ColumnValue.Equals(DBNull.Value) &&
            factorNotCovAreaControl != null &&
            !factorNotCovAreaControl.ColumnValue.Equals(DBNull.Value) &&
            factorRoofAreaControl != null &&
            !factorRoofAreaControl.ColumnValue.Equals(DBNull.Value) &&
            factorFlatRoofAreaControl != null &&
            !factorFlatRoofAreaControl.ColumnValue.Equals(DBNull.Value))
        {
            // Don't check this when any factor is not set, since this is done by the mask check already.
            double factorCovArea = factorCovAreaControl.ValueNumeric;
            double factorNotCovArea = factorNotCovAreaControl.ValueNumeric;
            double factorRoofArea = factorRoofAreaControl.ValueNumeric;
            double factorFlatRoofArea = factorFlatRoofAreaControl.ValueNumeric;

            // A tolerance of 1e-9 absorbs floating-point rounding. For example, 0.2 + 0.3 + 0.4 +
            // 0.1 passes. 0.2 + 0.3 + 0.4 + 0.2 = 1.1 fails, and the same message is added to all
            // four factor controls.
            if (System.Math.Abs(factorCovArea + factorNotCovArea + factorRoofArea + factorFlatRoofArea - 1) > 1e-9)
            {
                e.AddWarning(factorCovAreaControl, Properties.Resources.ValidationMessageSubDrainAreaModel);
                e.AddWarning(factorNotCovAreaControl, Properties.Resources.ValidationMessageSubDrainAreaModel);
                e.AddWarning(factorRoofAreaControl, Properties.Resources.ValidationMessageSubDrainAreaModel);
                e.AddWarning(factorFlatRoofAreaControl, Properties.Resources.ValidationMessageSubDrainAreaModel);
            }
        }
    }

    /// <summary>
    /// Checks this manhole against every section connected to it. Depth and bottom elevation are
    /// taken from the stored feature loaded by FID, not from the control values. The controls only
    /// serve as the targets of the warnings.
    /// </summary>
    private void ValidateManhole_RecordChecking(object sender, RecordCheckingEventArgs e)
    {
        if (!Dialog.Record.Available)
        {
            return;
        }

        long fid = Dialog.Record.Fid();
        // When the feature class returns no feature for the record's FID, the handler adds no
        // warnings.
        Feature geomFeature = Dialog.FeatureClass.GetFeature(fid);
        if (geomFeature == null)
        {
            return;
        }

        double? depth = GetAttributeValue(geomFeature, "DEPTH");
        double? bottomElevation = GetAttributeValue(geomFeature, "BOTTOM_ELEVATION");
        Control depthControl = Dialog.Controls.Item("DEPTH");
        Control bottomElevationControl = Dialog.Controls.Item("BOTTOM_ELEVATION");

        // Without a node there are no connected sections to compare, so the handler stops.
        NodeFeature node = NodeFeature.Create(geomFeature);

        if (node == null)
        {
            return;
        }

        // For sections in OutputSections, the manhole DEPTH must be at least the section
        // INPUT_DEPTH. The section INPUT_Z must be at least the manhole BOTTOM_ELEVATION. Each
        // violating section adds its own warning, with its FID formatted into the message.
        foreach (Section section in node.OutputSections)
        {
            double? startDepth = GetAttributeValue(section.AttrFeature, "INPUT_DEPTH");
            if (startDepth != null && depth != null && depthControl != null)
            {
                if (depth < startDepth)
                {
                    string message = string.Format(Properties.Resources.ValidationMessageManholeStartDepthSectionInputDepth, section.AttrFeature.FID);
                    e.AddWarning(depthControl, message);
                }
            }

            double? startBottomElevation = GetAttributeValue(section.AttrFeature, "INPUT_Z");
            if (startBottomElevation != null && bottomElevation != null && bottomElevationControl != null)
            {
                // Example: an INPUT_Z of 98.0 below a BOTTOM_ELEVATION of 98.5 adds a warning on
                // the bottom elevation control.
                if (startBottomElevation < bottomElevation)
                {
                    string message = string.Format(Properties.Resources.ValidationMessageManholeStartBottomElevationSectionInputZ, section.AttrFeature.FID);
                    e.AddWarning(bottomElevationControl, message);
                }
            }
        }

        // For sections in InputSections, the same two rules apply to OUTPUT_DEPTH and OUTPUT_Z.
        foreach (Section section in node.InputSections)
        {
            double? endDepth = GetAttributeValue(section.AttrFeature, "OUTPUT_DEPTH");
            if (endDepth != null && depth != null && depthControl != null)
            {
                if (depth < endDepth)
                {
                    string message = string.Format(Properties.Resources.ValidationMessageManholeEndDepthSectionOutputDepth, section.AttrFeature.FID);
                    e.AddWarning(depthControl, message);
                }
            }

            double? endBottomElevation = GetAttributeValue(section.AttrFeature, "OUTPUT_Z");
            if (endBottomElevation != null && bottomElevation != null && bottomElevationControl != null)
            {
                if (endBottomElevation < bottomElevation)
                {
                    string message = string.Format(Properties.Resources.ValidationMessageManholeEndBottomElevationSectionOutputZ, section.AttrFeature.FID);
                    e.AddWarning(bottomElevationControl, message);
                }
            }
        }
    }

    /// <summary>
    /// Checks a section's own elevations and slopes, then compares its ends with the start and end
    /// manholes. All values come from the stored feature for the record's FID.
    /// </summary>
    private void ValidateSection_RecordChecking(object sender, RecordCheckingEventArgs e)
    {
        if (!Dialog.Record.Available)
        {
            return;
        }

        // Any of these controls may be absent from the dialog layout. Each rule below checks its
        // target control for null and is skipped if it is missing.
        Control startZControl = Dialog.Controls.Item("START_Z");
        Control inputZControl = Dialog.Controls.Item("INPUT_Z");
        Control inputDepthControl = Dialog.Controls.Item("INPUT_DEPTH");
        Control outputZControl = Dialog.Controls.Item("OUTPUT_Z");
        Control outputDepthControl = Dialog.Controls.Item("OUTPUT_DEPTH");
        Control totalSlopeControl = Dialog.Controls.Item("TOTAL_SLOPE");
        Control pipeSlopeControl = Dialog.Controls.Item("PIPE_SLOPE");

        long fid = Dialog.Record.Fid();
        Feature geomFeature = Dialog.FeatureClass.GetFeature(fid);
        if (geomFeature == null)
        {
            return;
        }

        double? startZ = GetAttributeValue(geomFeature, "START_Z");
        double? inputZ = GetAttributeValue(geomFeature, "INPUT_Z");
        double? stopZ = GetAttributeValue(geomFeature, "END_Z");
        double? outputZ = GetAttributeValue(geomFeature, "OUTPUT_Z");
        double? inputDepth = GetAttributeValue(geomFeature, "INPUT_DEPTH");
        double? outputDepth = GetAttributeValue(geomFeature, "OUTPUT_DEPTH");
        double? totalSlope = GetAttributeValue(geomFeature, "TOTAL_SLOPE");
        double? pipeSlope = GetAttributeValue(geomFeature, "PIPE_SLOPE");

        // StartManhole or EndManhole can be null. The block of manhole rules for that end is then
        // skipped.
        Section section = new Section(geomFeature);
        NodeFeature startNode = section.StartManhole;
        NodeFeature endNode = section.EndManhole;

        // START_Z must be at least INPUT_Z. For example, START_Z 100.0 with INPUT_Z 100.5 warns on
        // START_Z.
        if (startZControl != null &&
            startZ != null &&
            inputZ != null)
        {
            if (startZ < inputZ)
            {
                e.AddWarning(startZControl, Properties.Resources.ValidationMessageSectionStartZSectionInputZ);
            }
        }

        // END_Z must be greater than or equal to OUTPUT_Z.
        if (outputZControl != null &&
            outputZ != null &&
            stopZ != null)
        {
            if (stopZ < outputZ)
            {
                e.AddWarning(outputZControl, Properties.Resources.ValidationMessageSectionOutputZSectionEndZ);
            }
        }

        // INPUT_Z must be at least OUTPUT_Z. The same rule is repeated further down against the
        // OUTPUT_Z control, so a violation marks both fields.
        if (inputZControl != null &&
            inputZ != null &&
            outputZ != null)
        {
            if (inputZ < outputZ)
            {
                e.AddWarning(inputZControl, Properties.Resources.ValidationMessageSectionInputZSectionOutputZ);
            }
        }

        // At the start manhole, the section INPUT_DEPTH may not exceed the manhole DEPTH, and
        // INPUT_Z may not lie below the manhole BOTTOM_ELEVATION.
        if (startNode != null)
        {
            double? manholeStartDepth = GetAttributeValue(startNode.AttrFeature, "DEPTH");
            if (inputDepthControl != null &&
                manholeStartDepth != null &&
                inputDepth != null)
            {
                if (manholeStartDepth < inputDepth)
                {
                    string message = string.Format(Properties.Resources.ValidationMessageSectionInputDepthManholeStartDepth, startNode.AttrFeature.FID);
                    e.AddWarning(inputDepthControl, message);
                }
            }

            double? manholeStartBottomElevation = GetAttributeValue(startNode.AttrFeature, "BOTTOM_ELEVATION");
            if (inputZControl != null &&
                manholeStartBottomElevation != null &&
                inputZ != null)
            {
                if (inputZ < manholeStartBottomElevation)
                {
                    string message = string.Format(Properties.Resources.ValidationMessageSectionInputZManholeStartBottomElevation, startNode.AttrFeature.FID);
                    e.AddWarning(inputZControl, message);
                }
            }
        }

        // At the end manhole, the same two rules apply to OUTPUT_DEPTH and OUTPUT_Z.
        if (endNode != null)
        {
            double? manholeEndDepth = GetAttributeValue(endNode.AttrFeature, "DEPTH");
            if (outputDepthControl != null &&
                manholeEndDepth != null &&
                outputDepth != null)
            {
                if (manholeEndDepth < outputDepth)
                {
                    string message = string.Format(Properties.Resources.ValidationMessageSectionOutputDepthManholeEndDepth, endNode.AttrFeature.FID);
                    e.AddWarning(outputDepthControl, message);
                }
            }

            double? manholeEndBottomElevation = GetAttributeValue(endNode.AttrFeature, "BOTTOM_ELEVATION");
            if (outputZControl != null &&
                manholeEndBottomElevation != null &&
                outputZ != null)
            {
                if (outputZ < manholeEndBottomElevation)
                {
                    string message = string.Format(Properties.Resources.ValidationMessageSectionOutputZManholeEndBottomElevation, endNode.AttrFeature.FID);
                    e.AddWarning(outputZControl, message);
                }
            }
        }

        if (outputZControl != null &&
            inputZ != null &&
            outputZ != null)
        {
            if (inputZ < outputZ)
            {
                e.AddWarning(outputZControl, Properties.Resources.ValidationMessageSectionInputZSectionOutputZ);
            }
        }

        if (totalSlopeControl != null &&
            totalSlope != null)
        {
            // Only negative slopes warn; a slope of exactly 0 passes.
            if (totalSlope < 0)
            {
                e.AddWarning(totalSlopeControl, Properties.Resources.ValidationMessageSectionTotalSlope);
            }
        }

        if (pipeSlopeControl != null &&
            pipeSlope != null)
        {
            if (pipeSlope < 0)
            {
                e.AddWarning(pipeSlopeControl, Properties.Resources.ValidationMessageSectionPipeSlope);
            }
        }
    }

    /// <summary>
    /// Returns null both when the feature has no attribute with this name and when the attribute
    /// holds no value. Callers treat either case as "skip the rule".
    /// </summary>
    [JetBrains.Annotations.CanBeNull]
    private static double? GetAttributeValue([JetBrains.Annotations.NotNull] Feature feature, string attributeName)
    {
        double? attributeValue = null;
        if (feature.Attributes.TryGet(attributeName, out var attribute))
        {
            attributeValue = attribute.ValueNullableDouble;
        }

        return attributeValue;
    }
}
