/*
 * Opens the enhanced style editor on the composite rule that the style ribbon has selected, and
 * holds the ribbon's per-layer state and change notifications. ShowEnhancedStyleEditor reads the
 * current label and symbol rule view models, the vector layer definition and the scale range index
 * from StyleRibbonInfoAccessor. It writes the chosen rule and its position back there, then hands
 * everything to StyleUIUtil. StyleRibbonInfo keeps the layer, the scale range, a lazily made style
 * editor context and the selected rows, and StyleRibbonSelectionInfo remembers one symbol row and
 * one label row per geometry type. RibbonAccessor lets other code raise layer and tessellation
 * change events without a sender or arguments.
 */
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.UI.EnhancedStyleEditor;
using Autodesk.Gis.UI.EnhancedStyleEditor.ViewModel;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.Gis.Utility;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace Autodesk.Spatial.Studio.UI
{
    public class EnhancedStyleEditorLauncher
    {
        [DllImport("USER32.dll")]
        private static extern int EnableWindow(IntPtr hWnd, int enable);

        /// <summary>
        /// One command handler, made when the class is first used, is shared by every editor opened
        /// from here.
        /// </summary>
        private static Autodesk.MisaLor.Studio.UI.Command.CommandHandler cmdHandler = new();
        /// <summary>
        /// The field is read at each call, so whatever it holds when the editor opens is passed on,
        /// null included.
        /// </summary>
        public static System.EventHandler? ApplyButtonPressed = null;
        /// <summary>
        /// Returns without opening anything when no rule view model is selected, or when the chosen
        /// one lacks its rule, its context or the rule's composite symbolization.
        /// </summary>
        public static void ShowEnhancedStyleEditor(bool isFromLabelPanel)
        {
            CompositeRuleViewModel? selectedRuleVM = null;
            // The panel's own kind of rule wins. From the label panel the label rule is taken,
            // otherwise the symbol rule, and the reverse holds from the symbol panel. With neither
            // rule selected the method returns.
            if (isFromLabelPanel)
            {
                if (StyleRibbonInfoAccessor.CurrentLabelRuleVM != null)
                    selectedRuleVM = StyleRibbonInfoAccessor.CurrentLabelRuleVM;
                else if (StyleRibbonInfoAccessor.CurrentSymbolRuleVM != null)
                    selectedRuleVM = StyleRibbonInfoAccessor.CurrentSymbolRuleVM;
                else return;
            }
            else
            {
                if (StyleRibbonInfoAccessor.CurrentSymbolRuleVM != null)
                    selectedRuleVM = StyleRibbonInfoAccessor.CurrentSymbolRuleVM;
                else if (StyleRibbonInfoAccessor.CurrentLabelRuleVM != null)
                    selectedRuleVM = StyleRibbonInfoAccessor.CurrentLabelRuleVM;
                else return;
            }
            
            if (selectedRuleVM == null || selectedRuleVM.Rule == null || selectedRuleVM.Context == null || selectedRuleVM.Rule.CompositeSymbolization == null) return;

            // An annotation symbolization reached from the label panel is opened as if it came
            // from the symbol panel.
            if (isFromLabelPanel && StandardSymbols.SymbolizationIsAnnotation(selectedRuleVM.Context.UtilityContext, selectedRuleVM.Rule.CompositeSymbolization))
                    isFromLabelPanel = false;

            // -1 means not found. Both indices stay -1 when the rule is in no composite type style
            // of the current range, and the editor still opens.
            StyleRibbonInfoAccessor.EditingRuleFeatureTypeStyleIndex = -1;
            StyleRibbonInfoAccessor.EditingRuleCompositeRulesIndex = -1;
            int fIndex = 0;
            // CurrentVectorScaleRangeIndex must hold a value, since .Value on an empty int? throws
            // InvalidOperationException, and that value must be a valid index into
            // VectorScaleRanges.
            VectorScaleRange currentRange = StyleRibbonInfoAccessor.CurrentVectorLayerDef.VectorScaleRanges[StyleRibbonInfoAccessor.CurrentVectorScaleRangeIndex!.Value];
            foreach (FeatureTypeStyle fs in currentRange.FeatureTypeStyles)
            {
                // fIndex counts only composite type styles and passes over other style kinds. With
                // the styles [composite A, a non-composite style, composite B] and the rule second
                // in B, the result is fIndex 1 and rIndex 1.
                if (fs is CompositeTypeStyle)
                {
                    CompositeTypeStyle? cts = fs as CompositeTypeStyle;
                    int rIndex = 0;
                    foreach (CompositeRule rule in cts!.CompositeRules)
                    {
                        if (rule == selectedRuleVM.Rule)
                        {
                            StyleRibbonInfoAccessor.EditingRuleFeatureTypeStyleIndex = fIndex;
                            StyleRibbonInfoAccessor.EditingRuleCompositeRulesIndex = rIndex;
                            break;
                        }
                        rIndex++;
                    }
                    // The inner break leaves only the rule loop; this check ends the outer loop
                    // once a match was recorded.
                    if (StyleRibbonInfoAccessor.EditingRuleFeatureTypeStyleIndex >= 0) break;
                    fIndex++;
                }
            }
            // Stored even when both indices stayed -1.
            StyleRibbonInfoAccessor.EditingRuleInEnhancedStyleEditor = selectedRuleVM.Rule;

            StyleUIUtil.ShowEnhancedStyleEditor(selectedRuleVM.Rule, isFromLabelPanel, selectedRuleVM.Context, cmdHandler, ApplyButtonPressed, StyleRibbonInfoAccessor.CurrentVectorLayerDef, true);
        }
    }

    internal class StyleRibbonInfo
    {
        public double MapScale;
        /// <summary>
        /// The constructor leaves this null behind null!, so it must be assigned before
        /// CheckIsLayerText or any other reader uses it.
        /// </summary>
        public VectorLayerDefinition VectorLayerDef { get; set; }
        public LayerDefinition? LayerDef { get; set; }
        public int? CurrentVectorScaleRangeIndex { get; set; }
        public int? DocumentKey { get; set; }

        public IStyleEditorContextCreator? StyleContextCreator { get; set; }

        IStyleEditorContext? styleEditorContext;

        /// <summary>
        /// Made on first read by StyleContextCreator.GetNewContext(true) and cached after that.
        /// Without a creator it returns null and caches nothing, so a creator set later is still
        /// used. After ClearStyleEditorContext, the next read makes a fresh context.
        /// </summary>
        public IStyleEditorContext? StyleEditorContext
        {
            get
            {
                if (styleEditorContext != null)
                    return styleEditorContext;
                if (StyleContextCreator == null)
                    return null;
                styleEditorContext = StyleContextCreator.GetNewContext(true);
                return styleEditorContext;
            }
        }

        public void ClearStyleEditorContext()
        {
            this.styleEditorContext = null;
        }

        public LayerDefinition? PreviouslySelectedLayerDef { get; set; }
        public string? LayerName { get; set; }

        /// <summary>
        /// Stays null until CheckIsLayerText runs, the only place that sets it.
        /// </summary>
        public bool? IsTextLayer { get; private set; }

        public CompositeRuleViewModel? CurrentLabelRuleVM { get; set; }
        public CompositeRuleViewModel? CurrentSymbolRuleVM { get; set; }
        public CompositeRuleViewModel? FirstRuleVMofCurrentTypeStyle { get; set; }

        public StyleRibbonSelectionInfo? SelectionInfo { get; set; }

        public StyleRibbonInfo()
        {
            this.VectorLayerDef = null!;
            this.StyleContextCreator = null;
            this.LayerDef = null;
            this.PreviouslySelectedLayerDef = null;
            this.LayerName = null;
            this.FirstRuleVMofCurrentTypeStyle = null;
            this.CurrentSymbolRuleVM = null;
            this.CurrentLabelRuleVM = null;
            this.SelectionInfo = null;
            this.MapScale = -1;
        }

        public void SetCurrentGeomTypeSelection(GeometryContextType geomType)
        {
            if (this.SelectionInfo == null)
                this.SelectionInfo = new StyleRibbonSelectionInfo();
            this.SelectionInfo.CurrentlySelectedGeometryType = geomType;
        }
        /// <summary>
        /// SelectionInfo is created even for a null index, but a null index leaves any stored row
        /// for that geometry type unchanged, so passing null cannot clear a selection.
        /// </summary>
        public void SetSymbolIndexSelectionByGeomType(GeometryContextType geomType, int? selectedSymbolItemIndex)
        {
            if (this.SelectionInfo == null)
                this.SelectionInfo = new StyleRibbonSelectionInfo();

            if (selectedSymbolItemIndex.HasValue)
            {
                this.SelectionInfo.SetSelectedSymbolItemIndexByGeometryType(geomType, selectedSymbolItemIndex.Value);
            }
        }
        public void SetLabelIndexSelectionByGeomType(GeometryContextType geomType, int? selectedLabelItemIndex)
        {
            if (this.SelectionInfo == null)
                this.SelectionInfo = new StyleRibbonSelectionInfo();

            if (selectedLabelItemIndex.HasValue)
            {
                this.SelectionInfo.SetSelectedLabelItemIndexByGeometryType(geomType, selectedLabelItemIndex.Value);
            }
        }
        /// <summary>
        /// Follows the same rule, so a null argument keeps the previous label row.
        /// </summary>
        public void SetLabelIndexSelection(int? selectedLabelItemIndex)
        {
            if (this.SelectionInfo == null)
                this.SelectionInfo = new StyleRibbonSelectionInfo();

            if (selectedLabelItemIndex.HasValue)
            {
                this.SelectionInfo.SelectedLabelItemIndex = selectedLabelItemIndex;
            }
        }
        /// <summary>
        /// Reads StyleRibbonInfoAccessor.CurrentStyleContext, not this object's StyleEditorContext.
        /// That context must already be set, because the ! only silences the null warning.
        /// </summary>
        public void CheckIsLayerText()
        {
            IsTextLayer = StandardSymbols.IsAnnotationLayer(StyleRibbonInfoAccessor.CurrentStyleContext!.UtilityContext, VectorLayerDef);
        }

        internal class StyleRibbonSelectionInfo
        {
            /// <summary>
            /// Set apart from the per-geometry maps. ClearSelectedSymbolAndLabelIndex leaves this
            /// and CurrentlySelectedGeometryType as they are.
            /// </summary>
            internal int? SelectedLabelItemIndex;
            internal GeometryContextType CurrentlySelectedGeometryType { get; set; }
            // Map of selected symbol element row indexes by geometry type
            Dictionary<GeometryContextType, int?> SelectedSymbolIndexByGeometryType;
            // Map of selected label element row indexes by geometry type
            Dictionary<GeometryContextType, int?> SelectedLabelIndexByGeometryType;

            internal StyleRibbonSelectionInfo()
            {
                this.SelectedSymbolIndexByGeometryType = new Dictionary<GeometryContextType, int?>();
                this.SelectedLabelIndexByGeometryType = new Dictionary<GeometryContextType, int?>();
                this.SelectedLabelItemIndex = null;
                // The default of an enum is its zero value.
                this.CurrentlySelectedGeometryType = default(GeometryContextType);
            }

            internal void ClearSelectedSymbolAndLabelIndex()
            {
                SelectedSymbolIndexByGeometryType.Clear();
                SelectedLabelIndexByGeometryType.Clear();
            }

            /// <summary>
            /// The setters store only plain ints, so null here means no row was stored for that
            /// type.
            /// </summary>
            internal int? GetSelectedSymbolIndexByGeometryType(GeometryContextType type)
            {
                return SelectedSymbolIndexByGeometryType.ContainsKey(type) ? SelectedSymbolIndexByGeometryType[type] : null;
            }

            internal int? GetSelectedLabelIndexByGeometryType(GeometryContextType type)
            {
                return SelectedLabelIndexByGeometryType.ContainsKey(type) ? SelectedLabelIndexByGeometryType[type] : null;
            }

            /// <summary>
            /// Adds or overwrites, so each geometry type keeps only its latest row.
            /// </summary>
            internal void SetSelectedSymbolItemIndexByGeometryType(GeometryContextType type, int index)
            {
                if (SelectedSymbolIndexByGeometryType.ContainsKey(type))
                {
                    SelectedSymbolIndexByGeometryType[type] = index;
                }
                else
                {
                    SelectedSymbolIndexByGeometryType.Add(type, index);
                }
            }

            internal void SetSelectedLabelItemIndexByGeometryType(GeometryContextType type, int index)
            {
                if (SelectedLabelIndexByGeometryType.ContainsKey(type))
                {
                    SelectedLabelIndexByGeometryType[type] = index;
                }
                else
                {
                    SelectedLabelIndexByGeometryType.Add(type, index);
                }
            }
        }
    }

    public static class RibbonAccessor
    {
        public static event EventHandler? SelectedLayerChanged;

        /// <summary>
        /// Handlers receive a null sender and null EventArgs, so they must read neither. With no
        /// subscriber the call does nothing.
        /// </summary>
        public static void NotifySelectedLayerChanged()
        {
            if (SelectedLayerChanged != null)
            {
                SelectedLayerChanged(null, null!);
            }
        }

        public static event EventHandler? TessellateOptionChanged;

        /// <summary>
        /// Raised the same way, with a null sender and null EventArgs.
        /// </summary>
        public static void NotifyTessellateOptionChanged()
        {
            if (TessellateOptionChanged != null)
            {
                TessellateOptionChanged(null, null!);
            }
        }

    }
}
