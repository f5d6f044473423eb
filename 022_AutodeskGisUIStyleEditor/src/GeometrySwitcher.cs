/*
 * Splits one composite symbolization into point, line and polygon sets and shows a style-and-label
 * editor for each geometry type that the layer's feature class supports. Radio buttons choose
 * which editor fills the panel. SetContents reads the geometry types from the feature source,
 * sorts the caller's symbol instances into the three sets, builds the editors and selects one. The
 * three sets are watched, and any change to them rebuilds the caller's collection from their
 * contents, so edits made in the editors flow back into the object passed in. The ignoreChanges
 * flag keeps that rebuild off while the sets are being filled.
 */
#region DirectivesRegion

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.Utility;
using Autodesk.MisaLor.Studio.Feature;
#endregion

namespace Autodesk.Gis.UI.StyleEditor
{
    internal partial class GeometrySwitcher : UserControl
    {
        /// <summary>
        /// The caller's object, held by reference; its instance collection is overwritten in place
        /// whenever a sorting set changes.
        /// </summary>
        private CompositeSymbolization originalSymbolization;
        private CompositeSymbolization pointSymbolization;
        private CompositeSymbolization lineSymbolization;
        private CompositeSymbolization polygonSymbolization;
        /// <summary>
        /// True only while SetContents fills the sorting sets, so the change handler does not
        /// rewrite the original collection during that fill.
        /// </summary>
        private bool ignoreChanges = false;
        /// <summary>
        /// One editor per geometry type, created only when the layer has that type; a field is left
        /// as it was when its type is absent.
        /// </summary>
        private StyleAndLabelSwitcher styleAndLabelSwitcherPoint;
        private StyleAndLabelSwitcher styleAndLabelSwitcherLine;
        private StyleAndLabelSwitcher styleAndLabelSwitcherPolygon;
        
        public GeometrySwitcher()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be called once the control has a parent, because the click handler it invokes calls
        /// PerformLayout on Parent. The tab value is passed unchanged to each editor it creates.
        /// </summary>
        public void SetContents(IStyleEditorContext context, VectorLayerDefinition layer, CompositeSymbolization symbolization, SymbolizationType tab)
        {
            FeatureSourceHelper fsh = new FeatureSourceHelper(context.UtilityContext, layer.ResourceId);
            FeatureProperty geometryProperty = fsh.FindGeometryProperty(layer.FeatureName, layer.Geometry);
            this.originalSymbolization = symbolization;

            // Filling the sorting sets raises their change events; without the flag, the handler
            // would clear and refill the original collection while
            // AssignInstancesToSortingSymbolizations is still enumerating it.
            ignoreChanges = true;
            this.InitializeSortingSymbolizations();
            this.AssignInstancesToSortingSymbolizations(context);
            ignoreChanges = false;

            this.SuspendLayout();
            this.panelEditors.Controls.Clear();

            // All buttons start disabled, so only geometry types of this layer, and not ones from
            // an earlier call, can be chosen.
            this.radioButtonPoint.Enabled = this.radioButtonLine.Enabled = this.radioButtonPolygon.Enabled = false;

            // GeometryType is tested as a bit set, so one layer can enable several editors; a type
            // with both the point and surface bits set enables the point and polygon buttons and
            // leaves line disabled.
            if ((geometryProperty.GeometryType & FeatureGeometryType.GeometryType_Point) == FeatureGeometryType.GeometryType_Point)
            {
                this.styleAndLabelSwitcherPoint = new StyleAndLabelSwitcher();
                this.styleAndLabelSwitcherPoint.Dock = DockStyle.Fill;
                this.styleAndLabelSwitcherPoint.SetContents(context, GeometryContextType.Point, this.pointSymbolization, tab);
                this.radioButtonPoint.Enabled = true;
            }
            if ((geometryProperty.GeometryType & FeatureGeometryType.GeometryType_Curve) == FeatureGeometryType.GeometryType_Curve)
            {
                this.styleAndLabelSwitcherLine = new StyleAndLabelSwitcher();
                this.styleAndLabelSwitcherLine.Dock = DockStyle.Fill;
                this.styleAndLabelSwitcherLine.SetContents(context, GeometryContextType.Line, this.lineSymbolization, tab);
                this.radioButtonLine.Enabled = true;
            }
            if ((geometryProperty.GeometryType & FeatureGeometryType.GeometryType_Surface) == FeatureGeometryType.GeometryType_Surface)
            {
                this.styleAndLabelSwitcherPolygon = new StyleAndLabelSwitcher();
                this.styleAndLabelSwitcherPolygon.Dock = DockStyle.Fill;
                this.styleAndLabelSwitcherPolygon.SetContents(context, GeometryContextType.Polygon, this.polygonSymbolization, tab);
                this.radioButtonPolygon.Enabled = true;
            }

            // A button still checked from an earlier call is kept if it is still enabled. Otherwise
            // the first enabled one is picked, in point, line, polygon order. With none enabled,
            // nothing is checked and the panel stays empty.
            if (!this.radioButtonPoint.Enabled) this.radioButtonPoint.Checked = false;
            if (!this.radioButtonLine.Enabled) this.radioButtonLine.Checked = false;
            if (!this.radioButtonPolygon.Enabled) this.radioButtonPolygon.Checked = false;
            if (!this.radioButtonPoint.Checked && !this.radioButtonLine.Checked && !this.radioButtonPolygon.Checked)
            {
                if (this.radioButtonPoint.Enabled)
                    this.radioButtonPoint.Checked = true;
                else if (this.radioButtonLine.Enabled)
                    this.radioButtonLine.Checked = true;
                else if (this.radioButtonPolygon.Enabled)
                    this.radioButtonPolygon.Checked = true;
            }

            // Setting Checked does not fill the panel, since only the click handlers do that, so
            // the handler for the checked button is called directly.
            if (this.radioButtonPoint.Checked)
                this.radioButtonPoint_Click(this, EventArgs.Empty);
            else if (this.radioButtonLine.Checked)
                this.radioButtonLine_Click(this, EventArgs.Empty);
            else if (this.radioButtonPolygon.Checked)
                this.radioButtonPolygon_Click(this, EventArgs.Empty);

            this.ResumeLayout();
        }

        /// <summary>
        /// Replaces the three sets with new empty ones and subscribes to each. The handler is first
        /// removed from any set left from an earlier call, so changes to those old sets stop
        /// rebuilding the original.
        /// </summary>
        private void InitializeSortingSymbolizations()
        {
            if (this.pointSymbolization != null)
                this.pointSymbolization.SymbolInstances.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.SymbolInstances_CollectionChanged);
            this.pointSymbolization = new CompositeSymbolization();
            this.pointSymbolization.SymbolInstances.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.SymbolInstances_CollectionChanged);

            if (this.lineSymbolization != null)
                this.lineSymbolization.SymbolInstances.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.SymbolInstances_CollectionChanged);
            this.lineSymbolization = new CompositeSymbolization();
            this.lineSymbolization.SymbolInstances.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.SymbolInstances_CollectionChanged);

            if (this.polygonSymbolization != null)
                this.polygonSymbolization.SymbolInstances.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.SymbolInstances_CollectionChanged);
            this.polygonSymbolization = new CompositeSymbolization();
            this.polygonSymbolization.SymbolInstances.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.SymbolInstances_CollectionChanged);
        }

        /// <summary>
        /// An instance with no geometry context gets one from the first simple symbol it uses,
        /// checking point, line and area usage in that order. The inferred context is written back
        /// onto the instance itself. An instance whose context is still none of point, line or
        /// polygon goes into no set.
        /// </summary>
        private void AssignInstancesToSortingSymbolizations(IStyleEditorContext context)
        {
            foreach (SymbolInstance instance in this.originalSymbolization.SymbolInstances)
            {
#pragma warning disable CS0612 // Type or member is obsolete
                if (instance.GeometryContext == GeometryContextType.Unspecified)
                {
                    List<SimpleSymbolDefinition> usedSymbols = SymbolizationHelper.GetSymbolsUsedByInstance(context.UtilityContext, instance);
                    // With no used symbols, the context stays unspecified and the instance is not
                    // sorted.
                    if (usedSymbols.Count > 0)
                    {
                        SimpleSymbolDefinition ss = usedSymbols[0];
                        // no need to look at the mark and fonts
                        // they can be used for all geometry types
                        if (ss.PointUsage != null)
                            instance.GeometryContext = GeometryContextType.Point;
                        else if (ss.LineUsage != null)
                            instance.GeometryContext = GeometryContextType.Line;
                        else if (ss.AreaUsage != null)
                            instance.GeometryContext = GeometryContextType.Polygon;
                    }
                }
#pragma warning restore CS0612 // Type or member is obsolete

                if (instance.GeometryContext == GeometryContextType.Point)
                    this.pointSymbolization.SymbolInstances.Add(instance);
                else if (instance.GeometryContext == GeometryContextType.Line)
                    this.lineSymbolization.SymbolInstances.Add(instance);
                else if (instance.GeometryContext == GeometryContextType.Polygon)
                    this.polygonSymbolization.SymbolInstances.Add(instance);
            }
        }

        /// <summary>
        /// Any change to any of the three sets rebuilds the whole original collection from them, in
        /// point, line, polygon order. For example, an original list of polygon A then point B
        /// becomes point B then polygon A after the first edit. Instances that were placed in no
        /// set are not put back.
        /// </summary>
        private void SymbolInstances_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (!ignoreChanges)
            {
                this.originalSymbolization.SymbolInstances.Clear();
                foreach (SymbolInstance instance in this.pointSymbolization.SymbolInstances)
                    originalSymbolization.SymbolInstances.Add(instance);
                foreach (SymbolInstance instance in this.lineSymbolization.SymbolInstances)
                    originalSymbolization.SymbolInstances.Add(instance);
                foreach (SymbolInstance instance in this.polygonSymbolization.SymbolInstances)
                    originalSymbolization.SymbolInstances.Add(instance);
            }
        }

        /// <summary>
        /// Clears the panel and shows only the point editor; the line and polygon handlers do the
        /// same with their editors. Parent must not be null here.
        /// </summary>
        private void radioButtonPoint_Click(object sender, EventArgs e)
        {
            this.SuspendLayout();
            this.panelEditors.Controls.Clear();
            this.panelEditors.Controls.Add(this.styleAndLabelSwitcherPoint);
            this.ResumeLayout();
            this.Parent.PerformLayout();
        }

        private void radioButtonLine_Click(object sender, EventArgs e)
        {
            this.SuspendLayout();
            this.panelEditors.Controls.Clear();
            this.panelEditors.Controls.Add(this.styleAndLabelSwitcherLine);
            this.ResumeLayout();
            this.Parent.PerformLayout();
        }

        private void radioButtonPolygon_Click(object sender, EventArgs e)
        {
            this.SuspendLayout();
            this.panelEditors.Controls.Clear();
            this.panelEditors.Controls.Add(this.styleAndLabelSwitcherPolygon);
            this.ResumeLayout();
            this.Parent.PerformLayout();
        }
    }
}
