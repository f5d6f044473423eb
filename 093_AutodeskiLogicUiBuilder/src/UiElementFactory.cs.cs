/*
 * Maps each concrete UiElementSpec data type to a new runtime UiElement that wraps it.
 * CreateElement runs a chain of type tests in a fixed order, and the first test that matches
 * builds and returns the element. Each branch passes the spec object itself to the matching
 * element's constructor. Any spec that matches none of the listed types, including a null spec,
 * reaches the final throw.
 */
using System;

using Autodesk.iLogic.Runtime;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraEditors;
namespace Autodesk.iLogic.UiBuilder
{
    internal static class UiElementFactory
    {
        /// <summary>
        /// Returns the first match in the order written. If one spec type derives from another, the
        /// test for the derived type must come before the test for its base type, or the base
        /// element would be created instead. Keep this in mind when adding new branches or moving
        /// existing ones.
        /// </summary>
        internal static UiElement CreateElement(UiElementSpec spec)
        {
            {
                if (spec is NumericParameterControlSpec numericParameterControlSpec)
                    return new NumericParameterControl(numericParameterControlSpec);
            }
            {
                if (spec is TextParameterControlSpec textParameterControlSpec)
                    return new TextParameterControl(textParameterControlSpec);
            }
            {
                if (spec is MultiValueNumericParameterControlSpec multiValueNumericParameterControlSpec)
                    return new MultiValueNumericParameterControl(multiValueNumericParameterControlSpec);
            }
            {
                if (spec is MultiValueTextParameterControlSpec multiValueTextParameterControlSpec)
                    return new MultiValueTextParameterControl(multiValueTextParameterControlSpec);
            }
            {
                if (spec is BooleanParameterControlSpec booleanParameterControlSpec)
                    return new BooleanParameterControl(booleanParameterControlSpec);
            }
            {
                if (spec is FormButtonControlSpec formButtonControlSpec)
                    return new FormButtonControl(formButtonControlSpec);
            }
            {
                if (spec is ControlGroupSpec controlGroupSpec)
                    return new ControlGroup(controlGroupSpec);
            }
            {
                if (spec is ControlTabGroupSpec controlTabGroupSpec)
                    return new ControlTabGroup(controlTabGroupSpec);
            }
            {
                if (spec is ControlRowSpec controlRowSpec)
                    return new ControlRow(controlRowSpec);
            }
            {
                if (spec is ControlColumnSpec controlColumnSpec)
                    return new ControlColumn(controlColumnSpec);
            }
            {
                // The external-rule test comes before the plain rule test, so any spec that passes
                // both tests becomes an iLogicExternalRuleControl.
                if (spec is iLogicExternalRuleControlSpec iLogicExternalRuleControlSpec)
                    return new iLogicExternalRuleControl(iLogicExternalRuleControlSpec);
            }
            {
                if (spec is iLogicRuleControlSpec iLogicRuleControlSpec)
                    return new iLogicRuleControl(iLogicRuleControlSpec);
            }
            {
                if (spec is NumericPropertyControlSpec numericPropertyControlSpec)
                    return new NumericPropertyControl(numericPropertyControlSpec);
            }
            {
                if (spec is TextPropertyControlSpec textPropertyControlSpec)
                    return new TextPropertyControl(textPropertyControlSpec);
            }
            {
                if (spec is DatePropertyControlSpec datePropertyControlSpec)
                    return new DatePropertyControl(datePropertyControlSpec);
            }
            {
                if (spec is BooleanPropertyControlSpec booleanPropertyControlSpec)
                    return new BooleanPropertyControl(booleanPropertyControlSpec);
            }
            {
                // Picture source, then picture folder, then picture control: any spec that passes
                // more than one of these tests takes the earliest branch.
                if (spec is PictureSourceSpec pictureSourceSpec)
                    return new PictureSource(pictureSourceSpec);
            }
            {
                if (spec is PictureFolderSpec pictureFolderSpec)
                    return new PictureFolder(pictureFolderSpec);
            }
            {
                if (spec is PictureControlSpec pictureControlSpec)
                    return new PictureControl(pictureControlSpec);
            }
            {
                if (spec is EmptySpaceSpec emptySpaceSpec)
                    return new EmptySpaceElement(emptySpaceSpec);
            }
            {
                if (spec is LabelSpec labelSpec)
                    return new LabelElement(labelSpec);
            }
            {
                if (spec is SplitterSpec splitterSpec)
                    return new SplitterElement(splitterSpec);
            }
            // Reached when no branch matched. A null spec also lands here, because an `is` pattern
            // is false for null.
            throw new NotImplementedException("UiElement factory method not implemented.");
        }
    }
}
