using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Gis.Map;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.UI.EnhancedStyleEditor.ViewModel;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

namespace Autodesk.Spatial.Studio.UI
{
    /// <summary>
    /// Per-layer ribbon state, keyed by the layer's database object id. Entries are only ever
    /// added, so one stays for each layer selected during the session. Every accessor returns null,
    /// or does nothing, unless a layer is selected, a document is current and the entry for the
    /// selected id belongs to that document.
    /// </summary>
    public static class StyleRibbonInfoAccessor
    {
        /// <summary>
        /// Object ids can repeat across documents, so each entry carries its DocumentKey and
        /// readers compare it with the current document before using the entry.
        /// </summary>
        static Dictionary<long, StyleRibbonInfo> ribbonInfoDic = new Dictionary<long, StyleRibbonInfo>();
        // if value is null, no selected layer is selected (or layer list is empty)
        static long? selectedLayerId = null;

		public static event EventHandler SelectedLayerChanged;
		public static event EventHandler SymbolDefChangedOnCurrentlayer;
		public static event EventHandler CurrentScaleChanged;

        /// <summary>
        /// Update the selected layer definition info in the style ribbon according to the specified changed layer definition.
        /// This function is called when the selected layer is updated within the style extensibility.
        /// </summary>
        /// <param name="changedLayer"></param>
        public static void NotifyCurrentLayerContentChangedByOthers(LayerDefinition changedLayer)
        {
            // Like the other accessors, this path compares the entry's DocumentKey with
            // the current document.
            if(DocUtils.CurrentDocHashCode == null)
                return;

            if(selectedLayerId == null)
                return;

            if(ribbonInfoDic.ContainsKey(selectedLayerId.Value) == false)
                return;

            // check whether dbObjectId is same after switching about document
            // Sometimes, object Ids are same in different document
            if(ribbonInfoDic[selectedLayerId.Value].DocumentKey != DocUtils.CurrentDocHashCode)
                return;

            // Clear cached style editor context.
            ribbonInfoDic[selectedLayerId.Value].ClearStyleEditorContext();

            // The cached style editor context has already been cleared above. It stays cleared
            // even when this check or the changedLayer checks below return early.
            if(ribbonInfoDic[selectedLayerId.Value].VectorLayerDef == null)
                return;

            if(changedLayer == null)
                return;

            VectorLayerDefinition vecLayerDef = changedLayer.BaseLayerDefinition as VectorLayerDefinition;
            if(vecLayerDef == null)
                return;

            StyleRibbonInfo info = ribbonInfoDic[selectedLayerId.Value];
            if(info != null)
            {
                info.VectorLayerDef = vecLayerDef;
                // Must run before LayerDef is replaced, or the previous definition would be lost.
                info.PreviouslySelectedLayerDef = info.LayerDef;
                info.LayerDef = changedLayer;
                info.CheckIsLayerText();
                // Recomputed against the new definition using the last stored map scale, because
                // its scale ranges may differ from the old ones.
                int? scaleIndex = GetCurrentVecScaleRangeIndex(vecLayerDef, info.MapScale);
                info.CurrentVectorScaleRangeIndex = scaleIndex;

                // Listeners get null for both sender and args.
                if(SelectedLayerChanged != null)
                    // This will notify everyone that a new layer has been selected... even if it is the same as the previous layer.
                    SelectedLayerChanged(null, null);
            }
        }

        /// <summary>
        /// Only vector layers are tracked; any other layer is ignored and no event is raised. An
        /// existing entry is refreshed in place, and a missing one is created for the current
        /// document.
        /// </summary>
        public static void NotifySelectedLayerChanged(string layerName, long dbObjectId, LayerDefinition newLayer, IStyleEditorContextCreator styleContextCreater, double currentMapScale)
        {
            if (newLayer == null || newLayer.BaseLayerDefinition == null || (newLayer.BaseLayerDefinition as VectorLayerDefinition) == null)
            {
                return;
            }
            VectorLayerDefinition vecLayerDef = newLayer.BaseLayerDefinition as VectorLayerDefinition;

            if (DocUtils.CurrentDocHashCode == null)
                return;

            // Set before the document check below. If the existing entry for this id belongs to
            // another document, the method returns, that entry is left as it was, no event fires,
            // and the accessors return null while this id stays selected.
            selectedLayerId = dbObjectId;

            StyleRibbonInfo info = null;
            if (ribbonInfoDic.ContainsKey(dbObjectId))
            {
                info = ribbonInfoDic[dbObjectId];
                // check whether dbObjectId is same after switching about document
                // Sometimes, object Ids are same in different document
                if (info.DocumentKey != DocUtils.CurrentDocHashCode)
                    return;

                int? scaleIndex = GetCurrentVecScaleRangeIndex(vecLayerDef, currentMapScale);

                info.CurrentVectorScaleRangeIndex = scaleIndex;
                info.MapScale = currentMapScale;
                info.VectorLayerDef = vecLayerDef;
                // Take the old LayerDef before it is overwritten on the next line.
                info.PreviouslySelectedLayerDef = info.LayerDef;
                info.LayerDef = newLayer;
                info.StyleContextCreator = styleContextCreater;
                info.LayerName = layerName;
                // Drop the cached context so it is rebuilt for the new definition.
                info.ClearStyleEditorContext();
            }
            else
            {
                int? scaleIndex = GetCurrentVecScaleRangeIndex(vecLayerDef, currentMapScale);

                // A new entry has no PreviouslySelectedLayerDef until the same layer is selected
                // again.
                info = new StyleRibbonInfo() {
                    DocumentKey = DocUtils.CurrentDocHashCode.Value,
                    CurrentVectorScaleRangeIndex = scaleIndex,
                    MapScale = currentMapScale,
                    VectorLayerDef = vecLayerDef,
                    LayerDef = newLayer,
                    StyleContextCreator = styleContextCreater,
                    LayerName = layerName
                };

                ribbonInfoDic.Add(dbObjectId, info);
            }
            if (info != null)
            {
                // Runs after LayerDef is assigned on both paths, so the text-layer flag reflects
                // the new definition.
                info.CheckIsLayerText();
            }

            // Raised even when the same layer is selected again.
            if (SelectedLayerChanged != null)
                // Give selected layer changed event
                SelectedLayerChanged(null, null);
        }
        /// <summary>
        /// Raises SelectedLayerChanged without changing any stored state, so listeners re-read the
        /// current values.
        /// </summary>
        public static void ForceToUpdateSelectedLayer()
        {
            if (SelectedLayerChanged != null)
                SelectedLayerChanged(null, null);
        }

        /// <summary>
        /// MapScale is always stored, but CurrentScaleChanged fires only when the scale moves into
        /// a different scale range, or out of all of them.
        /// </summary>
        public static void NotifyCurrentScaleChanged(double scale)
        {
            if (DocUtils.CurrentDocHashCode == null)
                return;

            if (selectedLayerId == null)
                return;

            if(ribbonInfoDic.ContainsKey(selectedLayerId.Value))
            {
                StyleRibbonInfo info = ribbonInfoDic[selectedLayerId.Value];
                // check whether dbObjectId is same after switching about document
                // Sometimes, object Ids are same in different document
                if (info.DocumentKey != DocUtils.CurrentDocHashCode)
                    return;

                int? scaleIndex = GetCurrentVecScaleRangeIndex(info.VectorLayerDef, scale);

                info.MapScale = scale;
                // Zoom steps inside one range raise no event. With ranges [0,10000] and
                // [10000,50000], going from 5000 to 8000 keeps index 0, while going to 20000
                // changes it to 1 and raises the event.
                if(info.CurrentVectorScaleRangeIndex != scaleIndex)
                {
                    info.CurrentVectorScaleRangeIndex = scaleIndex;
                    if(CurrentScaleChanged != null)
                        CurrentScaleChanged(null, null);
                }
            }
        }


        static bool _isSuppressed = false;
        /// <summary>
        /// Passing true only records the suppression and raises nothing. Passing false clears it
        /// and raises SymbolDefChangedOnCurrentlayer at once.
        /// </summary>
        public static void NotifySymbolDefChangeOnCurrentLayer(object sender, bool isSuppressed)
        {
            _isSuppressed = isSuppressed;
            if (!_isSuppressed)
            {
                if (SymbolDefChangedOnCurrentlayer != null)
                    SymbolDefChangedOnCurrentlayer(sender, null);
            }
        }
        /// <summary>
        /// Releases a pending suppression and raises the deferred event once. It does nothing when
        /// nothing is suppressed.
        /// </summary>
        public static void CurrentRuleVM_Regen(object sender)
        {
            if (_isSuppressed)
                NotifySymbolDefChangeOnCurrentLayer(sender, false);
        }


        /// <summary>
        /// Both ends of a range are inclusive and the first match wins. With ranges [0,10000] and
        /// [10000,50000], a scale of 10000 gives index 0. Returns null when the layer has no range
        /// list or no range contains the scale.
        /// </summary>
        static int? GetCurrentVecScaleRangeIndex(VectorLayerDefinition vecLayerDef, double currentMapScale)
        {
            if (vecLayerDef.VectorScaleRanges == null)
            {
                return null;
            }
            for (int i = 0; i < vecLayerDef.VectorScaleRanges.Count; i++)
            {
                VectorScaleRange scale = vecLayerDef.VectorScaleRanges[i];
                if (scale.MinScale <= currentMapScale && currentMapScale <= scale.MaxScale)
                {
                    return i;
                }
            }
            return null;
        }

        /// <summary>
        /// This and the following getters share the same guards. They return null, not an
        /// exception, when there is no usable entry.
        /// </summary>
        public static VectorLayerDefinition CurrentVectorLayerDef
        {
            get
            {
                if (selectedLayerId == null)
                    return null;

                if (DocUtils.CurrentDocHashCode == null)
                    return null;

                if (ribbonInfoDic.ContainsKey(selectedLayerId.Value))
                {
                    // check whether dbObjectId is same after switching about document
                    // Sometimes, object Ids are same in different document
                    if (ribbonInfoDic[selectedLayerId.Value].DocumentKey != DocUtils.CurrentDocHashCode)
                        return null;

                    return ribbonInfoDic[selectedLayerId.Value].VectorLayerDef;
                }
                else
                    return null;
            }
        }

        public static LayerDefinition CurrentLayerDef
        {
            get
            {
                if (selectedLayerId == null)
                    return null;

                if (DocUtils.CurrentDocHashCode == null)
                    return null;

                if (ribbonInfoDic.ContainsKey(selectedLayerId.Value))
                {
                    // check whether dbObjectId is same after switching about document
                    // Sometimes, object Ids are same in different document
                    if (ribbonInfoDic[selectedLayerId.Value].DocumentKey != DocUtils.CurrentDocHashCode)
                        return null;

                    return ribbonInfoDic[selectedLayerId.Value].LayerDef;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Also null while the entry has no SelectionInfo yet.
        /// </summary>
        public static GeometryContextType? CurrentGeomTypeSelection
        {
            get
            {
                if (selectedLayerId == null)
                    return null;

                if (DocUtils.CurrentDocHashCode == null)
                    return null;

                if (ribbonInfoDic.ContainsKey(selectedLayerId.Value))
                {
                    // check whether dbObjectId is same after switching about document
                    // Sometimes, object Ids are same in different document
                    if (ribbonInfoDic[selectedLayerId.Value].DocumentKey != DocUtils.CurrentDocHashCode)
                        return null;

                    if (ribbonInfoDic[selectedLayerId.Value].SelectionInfo == null)
                        return null;

                    return ribbonInfoDic[selectedLayerId.Value].SelectionInfo.CurrentlySelectedGeometryType;
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Get the currently selected symbol index of the specified type, 
        /// if previously selected the same symbol, return the index. if not, return null
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static int? GetCurrentSymbolIndexSelection(GeometryContextType type)
        {
            if (selectedLayerId == null)
                return null;

            if (DocUtils.CurrentDocHashCode == null)
                return null;

            if (ribbonInfoDic.ContainsKey(selectedLayerId.Value))
            {
                // check whether dbObjectId is same after switching about document
                // Sometimes, object Ids are same in different document
                if (ribbonInfoDic[selectedLayerId.Value].DocumentKey != DocUtils.CurrentDocHashCode)
                    return null;

                if (ribbonInfoDic[selectedLayerId.Value].SelectionInfo == null)
                    return null;

                return ribbonInfoDic[selectedLayerId.Value].SelectionInfo.GetSelectedSymbolIndexByGeometryType(type);
            }
            else
                return null;
        }

        /// <summary>
        /// Get the currently selected label index of the specified type, 
        /// if previously selected the same label, return the index. if not, return null
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static int? GetCurrentLabelIndexSelection(GeometryContextType type)
        {
            if (selectedLayerId == null)
                return null;

            if (DocUtils.CurrentDocHashCode == null)
                return null;

            if (ribbonInfoDic.ContainsKey(selectedLayerId.Value))
            {
                // check whether dbObjectId is same after switching about document
                // Sometimes, object Ids are same in different document
                if (ribbonInfoDic[selectedLayerId.Value].DocumentKey != DocUtils.CurrentDocHashCode)
                    return null;

                if (ribbonInfoDic[selectedLayerId.Value].SelectionInfo == null)
                    return null;

                return ribbonInfoDic[selectedLayerId.Value].SelectionInfo.GetSelectedLabelIndexByGeometryType(type);
            }
            else
                return null;
        }

        public static void ClearCurrentSymbolAndLabelIndexSelection()
        {
            if (selectedLayerId == null)
                return;

            if (DocUtils.CurrentDocHashCode == null)
                return;

            if (ribbonInfoDic.ContainsKey(selectedLayerId.Value))
            {
                // check whether dbObjectId is same after switching about document
                // Sometimes, object Ids are same in different document
                if (ribbonInfoDic[selectedLayerId.Value].DocumentKey != DocUtils.CurrentDocHashCode)
                    return;

                if (ribbonInfoDic[selectedLayerId.Value].SelectionInfo == null)
                    return;

                ribbonInfoDic[selectedLayerId.Value].SelectionInfo.ClearSelectedSymbolAndLabelIndex();
            }
        }

        /// <summary>
        /// This setter and the ones below do nothing when there is no entry for the current
        /// document.
        /// </summary>
        public static void SetCurrentGeomTypeSelection(GeometryContextType currentGeomType)
        {
            if (selectedLayerId == null)
                return;

            if (DocUtils.CurrentDocHashCode == null)
                return;

            if (ribbonInfoDic.ContainsKey(selectedLayerId.Value))
            {
                // check whether dbObjectId is same after switching about document
                // Sometimes, object Ids are same in different document
                if (ribbonInfoDic[selectedLayerId.Value].DocumentKey != DocUtils.CurrentDocHashCode)
                    return;

                ribbonInfoDic[selectedLayerId.Value].SetCurrentGeomTypeSelection(currentGeomType);
            }
        }

        public static void SetCurrentSymbolIndexSelection(GeometryContextType currentGeomType, int? index)
        {
            if (selectedLayerId == null)
                return;

            if (DocUtils.CurrentDocHashCode == null)
                return;

            if (ribbonInfoDic.ContainsKey(selectedLayerId.Value))
            {
                // check whether dbObjectId is same after switching about document
                // Sometimes, object Ids are same in different document
                if (ribbonInfoDic[selectedLayerId.Value].DocumentKey != DocUtils.CurrentDocHashCode)
                    return;

                ribbonInfoDic[selectedLayerId.Value].SetSymbolIndexSelectionByGeomType(currentGeomType, index);
            }
        }
        public static void SetCurrentLabelIndexSelection(GeometryContextType currentGeomType, int? index)
        {
            if (selectedLayerId == null)
                return;

            if (DocUtils.CurrentDocHashCode == null)
                return;

            if (ribbonInfoDic.ContainsKey(selectedLayerId.Value))
            {
                // check whether dbObjectId is same after switching about document
                // Sometimes, object Ids are same in different document
                if (ribbonInfoDic[selectedLayerId.Value].DocumentKey != DocUtils.CurrentDocHashCode)
                    return;

                ribbonInfoDic[selectedLayerId.Value].SetLabelIndexSelectionByGeomType(currentGeomType, index);
            }
        }

        /// <summary>
        /// Used in the EnhancedLabelStyleControl
        /// </summary>
        /// <param name="index"></param>
        public static void SetLabelIndexSelection(int? index)
        {
            if (selectedLayerId == null)
                return;

            if (DocUtils.CurrentDocHashCode == null)
                return;

            if (ribbonInfoDic.ContainsKey(selectedLayerId.Value))
            {
                // check whether dbObjectId is same after switching about document
                // Sometimes, object Ids are same in different document
                if (ribbonInfoDic[selectedLayerId.Value].DocumentKey != DocUtils.CurrentDocHashCode)
                    return;

                ribbonInfoDic[selectedLayerId.Value].SetLabelIndexSelection(index);
            }
        }

        /// <summary>
        /// This and the two flags below are plain shared storage with no logic here. Callers set
        /// and read them to tell where a change came from.
        /// </summary>
        static bool _isChangedByRibbonSymbolCombo = false;
        public static bool IsChangedByRibbonSymbolCombo
        {
            get
            {
                return _isChangedByRibbonSymbolCombo;
            }
            set
            {
                _isChangedByRibbonSymbolCombo = value;
            }
        }

        static bool _isChangeFromEditorByRibbon = false;
        public static bool IsChangeFromEditorByRibbon
        {
            get
            {
                return _isChangeFromEditorByRibbon;
            }
            set
            {
                _isChangeFromEditorByRibbon = value;
            }
        }

        static bool _isChangeFromRibbon = false;
        public static bool IsChangeFromRibbon
        {
            get
            {
                return _isChangeFromRibbon;
            }
            set
            {
                _isChangeFromRibbon = value;
            }
        }

        /// <summary>
        /// Null means there is no usable entry, which is distinct from a layer known not to be
        /// text.
        /// </summary>
        public static bool? IsCurrentLayerText
        {
            get
            {
                if (selectedLayerId == null)
                    return null;

                if (DocUtils.CurrentDocHashCode == null)
                    return null;

                if (ribbonInfoDic.ContainsKey(selectedLayerId.Value))
                {
                    // check whether dbObjectId is same after switching about document
                    // Sometimes, object Ids are same in different document
                    if (ribbonInfoDic[selectedLayerId.Value].DocumentKey != DocUtils.CurrentDocHashCode)
                        return null;

                    return ribbonInfoDic[selectedLayerId.Value].IsTextLayer;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// This is the LayerDef the same entry held before its last update, not the definition of a
        /// different layer selected earlier.
        /// </summary>
        public static LayerDefinition PreviouslySelectedLayerDef
        {
            get
            {
                if (selectedLayerId == null)
                    return null;

                if (DocUtils.CurrentDocHashCode == null)
                    return null;

                if (ribbonInfoDic.ContainsKey(selectedLayerId.Value))
                {
                    // check whether dbObjectId is same after switching about document
                    // Sometimes, object Ids are same in different document
                    if (ribbonInfoDic[selectedLayerId.Value].DocumentKey != DocUtils.CurrentDocHashCode)
                        return null;

                    return ribbonInfoDic[selectedLayerId.Value].PreviouslySelectedLayerDef;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// To get current selected layer name.
        /// This is used for ThemingRibbonContext.
        /// </summary>
        public static string CurrentLayerName
        {
            get
            {
                if (selectedLayerId == null)
                    return null;

                if (DocUtils.CurrentDocHashCode == null)
                    return null;

                if (ribbonInfoDic.ContainsKey(selectedLayerId.Value))
                {
                    // check whether dbObjectId is same after switching about document
                    // Sometimes, object Ids are same in different document
                    if (ribbonInfoDic[selectedLayerId.Value].DocumentKey != DocUtils.CurrentDocHashCode)
                        return null;

                    return ribbonInfoDic[selectedLayerId.Value].LayerName;
                }
                else
                    return null;
            }
        }

		/// <summary>
		/// Cleared whenever the selected layer or its content changes, so callers may see a fresh
		/// or empty context afterwards.
		/// </summary>
		public static IStyleEditorContext CurrentStyleContext
        {
            get
            {
                if (selectedLayerId == null)
                    return null;

                if (DocUtils.CurrentDocHashCode == null)
                    return null;

                if (ribbonInfoDic.ContainsKey(selectedLayerId.Value))
                {
                    // check whether dbObjectId is same after switching about document
                    // Sometimes, object Ids are same in different document
                    if (ribbonInfoDic[selectedLayerId.Value].DocumentKey != DocUtils.CurrentDocHashCode)
                        return null;

                    return ribbonInfoDic[selectedLayerId.Value].StyleEditorContext;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Get current Vector Scale Range index for current map scale.
        /// </summary>
        public static int? CurrentVectorScaleRangeIndex
        {
            get
            {
                if (selectedLayerId == null)
                    return null;

                if (DocUtils.CurrentDocHashCode == null)
                    return null;

                if (ribbonInfoDic.ContainsKey(selectedLayerId.Value))
                {
                    // check whether dbObjectId is same after switching about document
                    // Sometimes, object Ids are same in different document
                    if (ribbonInfoDic[selectedLayerId.Value].DocumentKey != DocUtils.CurrentDocHashCode)
                        return null;

                    return ribbonInfoDic[selectedLayerId.Value].CurrentVectorScaleRangeIndex;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// While a command is running, the running command is cancelled with two Ctrl+C characters,
        /// then the element update command is queued. Otherwise the regen is handled directly and
        /// releases any pending symbol-change suppression.
        /// </summary>
        private static void CurrentRuleVM_RegenEvent(object sender, EventArgs e)
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            string commandToken = doc.Editor.Document.CommandInProgress.Trim();
            if (String.IsNullOrEmpty(commandToken) == false)
            {
                // Both strings are queued in order, so the cancel runs before the update command.
                doc.SendStringToExecute("\x03\x03", true, false, false);
                doc.SendStringToExecute("_DMCommand " + "ID_CMD_DM_ELEMENT_UPDATE\n", true, false, false);
            }
            else
            {
                CurrentRuleVM_Regen(sender);
            }
        }
        /// <summary>
        /// The setter moves the RegenEvent subscription from the old view model to the new one, so
        /// only the current symbol rule raises regens.
        /// </summary>
        public static CompositeRuleViewModel CurrentSymbolRuleVM
        {
            get
            {
                if (selectedLayerId == null)
                    return null;

                if (DocUtils.CurrentDocHashCode == null)
                    return null;

                if (ribbonInfoDic.ContainsKey(selectedLayerId.Value))
                {
                    // check whether dbObjectId is same after switching about document
                    // Sometimes, object Ids are same in different document
                    if (ribbonInfoDic[selectedLayerId.Value].DocumentKey != DocUtils.CurrentDocHashCode)
                        return null;

                    return ribbonInfoDic[selectedLayerId.Value].CurrentSymbolRuleVM;
                }
                else
                    return null;
            }
            set
            {
                if (DocUtils.CurrentDocHashCode == null)
                    return;

                if (selectedLayerId == null)
                    return;

                if (ribbonInfoDic.ContainsKey(selectedLayerId.Value) == false)
                    return;

                // check whether dbObjectId is same after switching about document
                // Sometimes, object Ids are same in different document
                if (ribbonInfoDic[selectedLayerId.Value].DocumentKey != DocUtils.CurrentDocHashCode)
                    return;

                // Read before overwriting so the old handler can be detached.
                CompositeRuleViewModel oldRuleVM = ribbonInfoDic[selectedLayerId.Value].CurrentSymbolRuleVM;
                ribbonInfoDic[selectedLayerId.Value].CurrentSymbolRuleVM = value;

                if (oldRuleVM != null)
                {
                    // if some commands need to know when to re-gen
                    // for current rule VM definition
                    oldRuleVM.RegenEvent -= CurrentRuleVM_RegenEvent;
                }

                if (value != null)
                {
                    // this command is notifed when commands are finisehd to 
                    // regenerate the rule VM...
                    // NOTE: this depends on current Rule VM...
                    value.RegenEvent += new EventHandler(CurrentRuleVM_RegenEvent);
                }
            }
        }

        /// For handling CompositeRule in enhanced style editor.
        /// Save the last editing rule, which hasn't been applied yet.
        static CompositeRule _editingRuleInEnhancedStyleEditor = null;
        /// <summary>
        /// A non-null rule is pushed to both the Apply and Reset commands, and only when both are
        /// set. Setting null does not clear the rule those commands already hold.
        /// </summary>
        public static CompositeRule EditingRuleInEnhancedStyleEditor
        {
            get
            {
                return _editingRuleInEnhancedStyleEditor;
            }
            set
            {
                _editingRuleInEnhancedStyleEditor = value;

                if (_editingRuleInEnhancedStyleEditor != null)
                {
                    if (EditingResetCommand != null && EditingApplyCommand != null)
                    {
                        EditingApplyCommand.UpdateEditingRule(_editingRuleInEnhancedStyleEditor);
                        EditingResetCommand.UpdateEditingRule(_editingRuleInEnhancedStyleEditor);
                    }
                }
            }
        }

        internal static ResetCommand EditingResetCommand { get; set; }
        internal static ApplyCommand EditingApplyCommand { get; set; }

        /// <summary>
        /// Keep track of the current FeatureTypeStyle and CompositeRules index
        /// that the rule currently belongs to.
        /// </summary>
        public static int EditingRuleFeatureTypeStyleIndex { get; set; }
        public static int EditingRuleCompositeRulesIndex { get; set; }

        /// <summary>
        /// Same subscription handling as CurrentSymbolRuleVM, applied to the label rule view model.
        /// </summary>
        public static CompositeRuleViewModel CurrentLabelRuleVM
        {
            get
            {
                if (selectedLayerId == null)
                    return null;

                if (DocUtils.CurrentDocHashCode == null)
                    return null;


                if (ribbonInfoDic.ContainsKey(selectedLayerId.Value))
                {
                    // check whether dbObjectId is same after switching about document
                    // Sometimes, object Ids are same in different document
                    if (ribbonInfoDic[selectedLayerId.Value].DocumentKey != DocUtils.CurrentDocHashCode)
                        return null;

                    return ribbonInfoDic[selectedLayerId.Value].CurrentLabelRuleVM;
                }
                else
                    return null;
            }
            set
            {
                if (DocUtils.CurrentDocHashCode == null)
                    return;

                if (selectedLayerId == null)
                    return;

                if (ribbonInfoDic.ContainsKey(selectedLayerId.Value) == false)
                    return;

                // check whether dbObjectId is same after switching about document
                // Sometimes, object Ids are same in different document
                if (ribbonInfoDic[selectedLayerId.Value].DocumentKey != DocUtils.CurrentDocHashCode)
                    return;

                CompositeRuleViewModel oldRuleVM = ribbonInfoDic[selectedLayerId.Value].CurrentLabelRuleVM;
                ribbonInfoDic[selectedLayerId.Value].CurrentLabelRuleVM = value;

                if (oldRuleVM != null)
                {
                    // if some commands need to know when to re-gen
                    // for current rule VM definition
                    oldRuleVM.RegenEvent -= CurrentRuleVM_RegenEvent;
                }

                if (value != null)
                {
                    // this command is notifed when commands are finisehd to 
                    // regenerate the rule VM...
                    // NOTE: this depends on current Rule VM...
                    value.RegenEvent += new EventHandler(CurrentRuleVM_RegenEvent);
                }
            }
        }

        /// <summary>
        /// Unlike the two rule view models above, this value is stored without any RegenEvent
        /// wiring.
        /// </summary>
        public static CompositeRuleViewModel FirstRuleVMofCurrentTypeStyle
        {
            get
            {
                if (selectedLayerId == null)
                    return null;

                if (DocUtils.CurrentDocHashCode == null)
                    return null;

                if (ribbonInfoDic.ContainsKey(selectedLayerId.Value))
                {
                    // check whether dbObjectId is same after switching about document
                    // Sometimes, object Ids are same in different document
                    if (ribbonInfoDic[selectedLayerId.Value].DocumentKey != DocUtils.CurrentDocHashCode)
                        return null;

                    return ribbonInfoDic[selectedLayerId.Value].FirstRuleVMofCurrentTypeStyle;
                }
                else
                    return null;
            }
            set
            {
                if (DocUtils.CurrentDocHashCode == null)
                    return;

                if (selectedLayerId == null)
                    return;

                if (ribbonInfoDic.ContainsKey(selectedLayerId.Value) == false)
                    return;

                // check whether dbObjectId is same after switching about document
                // Sometimes, object Ids are same in different document
                if (ribbonInfoDic[selectedLayerId.Value].DocumentKey != DocUtils.CurrentDocHashCode)
                    return;

                ribbonInfoDic[selectedLayerId.Value].FirstRuleVMofCurrentTypeStyle = value;
            }
        }
    }
}
