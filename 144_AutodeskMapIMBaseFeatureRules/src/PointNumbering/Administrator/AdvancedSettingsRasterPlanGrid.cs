/*
 * Edits the raster plan definitions of a point-number raster plan layer, each row holding a prefix
 * and easting and northing minimum and maximum. Assigning RasterPlanLayer binds the grid to the
 * layer's Definitions and enables the Load button only when the layer supplies a definitions
 * delegate. The first cell edit, added row or deleted row subscribes a RowValidated handler, once,
 * which from then on writes the grid's data source back to the layer after each validated row. The
 * Load button asks the delegate for definitions, appends them to the layer's list and reassigns
 * the list. ReLayoutUnderHiPPI rescales the grid, button, column widths and header height on
 * request.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Layer;
using Autodesk.Map.IM.BaseFeatureRules.Properties;
using Autodesk.Map.IM.Forms;
using static Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Layer.PNRasterPlanLayer;

namespace Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Administrator
{
    public partial class AdvancedSettingsRasterPlanGrid : UserControl
    {
        #region Fields

        private PNRasterPlanLayer rasterPlanLayer;
        /// <summary>
        /// Set once the RowValidated handler is attached, so it is attached at most once.
        /// </summary>
        private bool isEventSaveRegistered;

        #endregion

        #region Constructor
        public AdvancedSettingsRasterPlanGrid()
        {
            InitializeComponent();
            // Tooltips are set after InitializeComponent because the columns are created there.
            this.ColumnPrefix.ToolTipText = Resources.GridToolTipPrefixRasterPlan;
            this.ColumnEastingMinimum.ToolTipText = Resources.GridToolTipEastingMinimumCoordinate;
            this.ColumnNorthingMinimum.ToolTipText = Resources.GridToolTipNorthingMinimumCoordinate;
            this.ColumnEastingMaximum.ToolTipText = Resources.GridToolTipEastingMaximumCoordinate;
            this.ColumnNorthingMaximum.ToolTipText = Resources.GridToolTipNorthingMaximumCoordinate;
        }
        #endregion

        internal PNRasterPlanLayer RasterPlanLayer
        {
            get
            {
                return this.rasterPlanLayer;
            }
            set
            {
                this.rasterPlanLayer = value;
                if (value != null)
                {
                    this.dataGridView.DataSource = rasterPlanLayer.Definitions;
                    // Load is enabled only when the layer has a delegate to ask; buttonLoad_Click
                    // relies on this to avoid reading a null layer.
                    this.buttonLoad.Enabled = rasterPlanLayer.RasterPlanDefinitionsDelegate != null;
                    
                }
                else
                {
                    this.buttonLoad.Enabled = false;
                   
                }
            }
        }

        #region Event Handlers

        private void dataGridView_RowValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (this.dataGridView.DataSource != null)
            {
                // The "as" cast means a data source of any other type assigns null to Definitions.
                rasterPlanLayer.Definitions = this.dataGridView.DataSource as PNRasterPlanDefinitionList;
            }
        }

        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            registerSaveEvent();
        }

        private void dataGridView_UserAddedRow(object sender, DataGridViewRowEventArgs e)
        {
            registerSaveEvent();
        }

        private void dataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            registerSaveEvent();
        }

        /// <summary>
        /// Called on every edit, add and delete; the flag keeps a single RowValidated handler so
        /// each validated row is written back only once.
        /// </summary>
        private void registerSaveEvent()
        {
            if (!isEventSaveRegistered)
            {
                isEventSaveRegistered = true;
                this.dataGridView.RowValidated += this.dataGridView_RowValidated;
            }
        }

        private void buttonLoad_Click(object sender, EventArgs e)
        {
            // RasterPlanLayer is not null-checked here; the setter disables this button when the
            // layer is null.
            PointNumberAdminPage.RasterPlanDefinitionsEvent definitionsEvent = RasterPlanLayer.RasterPlanDefinitionsDelegate;

            if (definitionsEvent != null)
            {
                // Invoked with a null sender; a null or empty result leaves the definitions
                // unchanged.
                ICollection<IPointNumberingRasterPlanDefinition> definitions = definitionsEvent.Invoke(null, new EventArgs());
                if (definitions != null && definitions.Count > 0)
                {
                    foreach (IPointNumberingRasterPlanDefinition pointNumberingRasterPlanDefinition in definitions)
                    {
                        PNRasterPlanDefinition PNdefintion = new PNRasterPlanDefinition();

                        // An empty or null prefix is not copied, so the new definition keeps its
                        // default Prefix.
                        if (!string.IsNullOrEmpty(pointNumberingRasterPlanDefinition.Prefix))
                        {
                            PNdefintion.Prefix = pointNumberingRasterPlanDefinition.Prefix;
                        }
                        PNdefintion.EastingMinimum = pointNumberingRasterPlanDefinition.EastingMinimum;
                        PNdefintion.NorthingMinimum = pointNumberingRasterPlanDefinition.NorthingMinimum;
                        PNdefintion.EastingMaximum = pointNumberingRasterPlanDefinition.EastingMaximum;
                        PNdefintion.NorthingMaximum = pointNumberingRasterPlanDefinition.NorthingMaximum;

                        // New definitions are appended to the existing ones with no duplicate
                        // check; loading the same set twice adds each entry twice.
                        this.RasterPlanLayer.Definitions.Add(PNdefintion);
                    }

                    // Passes the same list through the Definitions setter once after all
                    // additions, so whatever that setter does runs once rather than per added
                    // item.
                    this.RasterPlanLayer.Definitions = RasterPlanLayer.Definitions;
                }
            }
        }

        #endregion


        /// <summary>
        /// Each value is scaled from its current value, so calling this a second time scales
        /// everything again.
        /// </summary>
        public void ReLayoutUnderHiPPI()
        {
            this.dataGridView.Location = ControlHiPPIHelper.ReCalcPositionUnderHiPPI(this.dataGridView.Location);
            this.dataGridView.Size = ControlHiPPIHelper.ReCalcSizeUnderHiPPI(this.dataGridView.Size);

            this.buttonLoad.Location = ControlHiPPIHelper.ReCalcPositionUnderHiPPI(this.buttonLoad.Location);
            this.buttonLoad.Size = ControlHiPPIHelper.ReCalcSizeUnderHiPPI(this.buttonLoad.Size);

            this.ColumnPrefix.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(this.ColumnPrefix.Width);
            this.ColumnEastingMinimum.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(this.ColumnEastingMinimum.Width);
            this.ColumnNorthingMinimum.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(this.ColumnNorthingMinimum.Width);
            this.ColumnEastingMaximum.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(this.ColumnEastingMaximum.Width);
            this.ColumnNorthingMaximum.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(this.ColumnNorthingMaximum.Width);
            this.dataGridView.ColumnHeadersHeight = ControlHiPPIHelper.ReCalcValueUnderHiPPI(this.dataGridView.ColumnHeadersHeight);

        }

    }
}
