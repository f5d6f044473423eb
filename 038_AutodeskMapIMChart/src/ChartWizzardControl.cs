/*
 * Hosts a chart settings editor: tab pages of controls on one side and a live preview chart on the
 * other, with every control edit written straight into the preview's pane or its extended settings
 * and then redrawn. The constructor builds the preview with default titles and automatic axes,
 * then InitWizzard copies the chart's current state into the controls. After that, control events
 * flow one way, from control to chart, and RefreshData rebuilds the sample curves whenever the
 * chart type, pie label type or item colors and fills change. The Template property loads or saves
 * the whole chart as XML and re-syncs the controls and preview after a load. ValidateInput checks
 * manual axis steps and reports the result through Valid and ValidationChanged.
 */
#region DirectlyIssuedUsingDirectives
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Localization;

using ZedGraph;

using Autodesk.Map.IM.Genuine;
#endregion DirectlyIssuedUsingDirectives

namespace Autodesk.Map.IM.Chart
{
    public partial class ChartWizzardControl : UserControl
    {
        /// <summary>
        /// Result of the last ValidateInput run; starts true so a freshly built control counts as
        /// valid before any axis text is entered.
        /// </summary>
        private bool mValid = true;
        /// <summary>
        /// Position in ExtendedChartSettings.ItemColor of the last color handed out by
        /// GetNextColor; RefreshData resets it to -1 so the first curve of each rebuild gets index
        /// 0.
        /// </summary>
        private int _ColorIndex = -1;

        /// <summary>
        /// Raised on every assignment to Valid, including assignments that leave the value
        /// unchanged, so one ValidateInput call can raise it two or three times.
        /// </summary>
        public event EventHandler ValidationChanged;

        public bool Valid
        {
            get
            {
                return mValid;
            }
            set
            {
                // The field is stored before the event is raised, so handlers that read Valid see
                // the new value.
                mValid = value;
                if (ValidationChanged != null)
                {
                    ValidationChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Round-trips the chart definition as XML: reading serializes the preview chart as it
        /// stands, including unsaved control edits.
        /// </summary>
        public string Template
        {
            get
            {
                return this.Chart.GetTemplateXML();
            }
            set
            {
                // After a load, the controls still show the old settings, so InitWizzard must copy
                // the loaded values back into them before RefreshData rebuilds the preview curves
                // with the loaded type, colors and fills.
                this.Chart.LoadTemplateXML(value);
                this.InitWizzard();
                this.RefreshData();
            }
        }

        public ChartWizzardControl()
        {
            InitializeComponent();
            Autodesk.Gis.Map.HiPPI.HiDpi.LoadErrorIconDPIAware(errorProvider1);
            // The graph must be set up before InitWizzard, because InitWizzard reads titles,
            // scales, fills and border back out of the pane to fill the controls.
            CreateGraph(zedGraphControl1);
            InitWizzard();
            // All eight manual scale boxes share one key filter, so only characters usable in a
            // number can be typed.
            textAxisXMin.KeyPress += NumericTextboxKeyPress;
            textAxisXMax.KeyPress += NumericTextboxKeyPress;
            textAxisXMinorStep.KeyPress += NumericTextboxKeyPress;
            textAxisXMajorStep.KeyPress += NumericTextboxKeyPress;
            textAxisYMin.KeyPress += NumericTextboxKeyPress;
            textAxisYMax.KeyPress += NumericTextboxKeyPress;
            textAxisYMinorStep.KeyPress += NumericTextboxKeyPress;
            textAxisYMajorStep.KeyPress += NumericTextboxKeyPress;
        }

        /// <summary>
        /// Gives the pane placeholder titles, turns on automatic range and step for both axes, and
        /// recalculates the scales before RefreshData adds the sample curves. The parameter is the
        /// same control the Chart property returns.
        /// </summary>
        private void CreateGraph(ZedGraphControl zgc)
        {
            // get a reference to the GraphPane instance in the ZedGraphControl
            GraphPane pane = zgc.GraphPane;

            // Set the titles and axis labels
            pane.CurveList.Clear();
            pane.Title.Text = "My Test Graph\n(For CodeProject Sample)";
            pane.XAxis.Title.Text = "My X Axis";
            pane.YAxis.Title.Text = "My Y Axis";

            // With all four auto flags on, AxisChange derives min, max and both steps from the
            // curve data; InitWizzard later reads MinAuto to set the automatic check boxes.
            pane.XAxis.Scale.MinAuto = true;
            pane.XAxis.Scale.MaxAuto = true;
            pane.XAxis.Scale.MinorStepAuto = true;
            pane.XAxis.Scale.MajorStepAuto = true;

            pane.YAxis.Scale.MinAuto = true;
            pane.YAxis.Scale.MaxAuto = true;
            pane.YAxis.Scale.MinorStepAuto = true;
            pane.YAxis.Scale.MajorStepAuto = true;

            zgc.AxisChange();
            zgc.Refresh();


            RefreshData();
        }

        private Chart Chart
        {
            get
            {
                return zedGraphControl1;
            }
        }

        /// <summary>
        /// Copies family, style flags and size from a Windows font into a chart FontSpec; FontSpec
        /// keeps its other settings, such as color, untouched.
        /// </summary>
        private void SetFont(Font font, FontSpec fontSpec)
        {
            fontSpec.Family = font.FontFamily.Name;
            fontSpec.IsBold = font.Bold;
            fontSpec.IsItalic = font.Italic;
            fontSpec.IsUnderline = font.Underline;
            fontSpec.Size = font.Size;
        }

        /// <summary>
        /// Converts a FontSpec back into a Windows font by OR-ing its style flags, e.g. bold and
        /// italic set gives FontStyle.Bold | FontStyle.Italic.
        /// </summary>
        private Font ToFont(FontSpec fontSpec)
        {
            FontStyle fontStyle = FontStyle.Regular;
            if (fontSpec.IsBold)
            {
                fontStyle |= FontStyle.Bold;
            }
            if (fontSpec.IsItalic)
            {
                fontStyle |= FontStyle.Italic;
            }
            if (fontSpec.IsUnderline)
            {
                fontStyle |= FontStyle.Underline;
            }

            return new Font(fontSpec.Family, fontSpec.Size, fontStyle);
        }

        /// <summary>
        /// Copies the chart's current state into every control. Many of the assignments fire the
        /// control's change handler, which writes the same value back into the chart, so the order
        /// below decides what the chart holds after the sync.
        /// </summary>
        private void InitWizzard()
        {
            //Create Frame Width Collection
            comboFrameWidth.Items.Clear();
            // Item i is the text of i, so a combo index equals a border width in points, from 0
            // through 20.
            for (int i = 0; i <= 20; i++)
            {
                comboFrameWidth.Items.Add(i.ToString());
            }

            // The handler is detached while the list is bound and the current type is selected,
            // because its handler would force both axes to automatic and rebuild the preview,
            // discarding manual scales just loaded.
            comboChartType.SelectedIndexChanged -= comboChartType_SelectedIndexChanged;
            IList<KeyValuePair<Enum, string>> chartTypes = EnumLocalize.GetList(typeof(ChartType), Autodesk.Map.IM.Chart.Properties.Resources.ResourceManager, true);
            comboChartType.DataSource = chartTypes;
            comboChartType.DisplayMember = "Value";
            comboChartType.ValueMember = "Key";
            comboChartType.SelectedValue = this.Chart.ExtendedChartSettings.ChartType;
            comboChartType.SelectedIndexChanged += comboChartType_SelectedIndexChanged;

            textTitleText.Text = this.Chart.GraphPane.Title.Text;
            colorTitle.Color = this.Chart.GraphPane.Title.FontSpec.FontColor;
            fontTitle.SelectedFont = ToFont(this.Chart.GraphPane.Title.FontSpec);

            textAxisY.Text = this.Chart.GraphPane.YAxis.Title.Text;
            textAxisX.Text = this.Chart.GraphPane.XAxis.Title.Text;

            // Only MinAuto is read; the automatic check boxes set all four auto flags of an axis
            // together, so MinAuto stands for the whole axis.
            checkAxisXAutomatic.Checked = this.Chart.GraphPane.XAxis.Scale.MinAuto;
            checkAxisYAutomatic.Checked = this.Chart.GraphPane.YAxis.Scale.MinAuto;

            // Manual scale values are written into the boxes only for non-automatic axes; each
            // assignment fires the box's TextChanged handler, which stores the same value back
            // into the scale and runs ValidateInput.
            if (!checkAxisXAutomatic.Checked)
            {
                textAxisXMin.Text = this.Chart.GraphPane.XAxis.Scale.Min.ToString();
                textAxisXMax.Text = this.Chart.GraphPane.XAxis.Scale.Max.ToString();
                textAxisXMinorStep.Text = this.Chart.GraphPane.XAxis.Scale.MinorStep.ToString();
                textAxisXMajorStep.Text = this.Chart.GraphPane.XAxis.Scale.MajorStep.ToString();
            }
            if (!checkAxisYAutomatic.Checked)
            {
                textAxisYMin.Text = this.Chart.GraphPane.YAxis.Scale.Min.ToString();
                textAxisYMax.Text = this.Chart.GraphPane.YAxis.Scale.Max.ToString();
                textAxisYMinorStep.Text = this.Chart.GraphPane.YAxis.Scale.MinorStep.ToString();
                textAxisYMajorStep.Text = this.Chart.GraphPane.YAxis.Scale.MajorStep.ToString();
            }

            colorBackground.Color = this.Chart.GraphPane.Fill.Color;
            colorChart.Color = this.Chart.GraphPane.Chart.Fill.Color;
            checkSolidBrush.Checked = this.Chart.GraphPane.Chart.Fill.Type == FillType.Solid;

            // The cast truncates the border width to pick the item, e.g. a width of 2.7 selects
            // index 2, whose text is 2; the index exists only for widths 0 through 20.
            comboFrameWidth.SelectedIndex = (int)this.Chart.GraphPane.Border.Width;
            checkBackgroundSolidBrush.Checked = this.Chart.GraphPane.Fill.Type == FillType.Solid;
            checkLegendVisible.Checked = this.Chart.GraphPane.Legend.IsVisible;

            // ValueChanged fires only when the value actually changes, so stepping to 2 and back
            // to 1 makes sure the handler runs and loads the color of item 1 into colorItem even
            // when the box already shows 1.
            numericUpDownItem.Value = 2;
            numericUpDownItem.Value = 1;

            checkItemColorSolid.Checked = this.Chart.ExtendedChartSettings.ItemFillType == FillType.Solid;

            colorFrame.Color = this.Chart.GraphPane.Border.Color;

            // Detached for the same reason as the chart type combo: binding and selecting the
            // stored label type should not rebuild the preview halfway through the sync.
            listPieLabelType.SelectedIndexChanged -= listPieLabelType_SelectedIndexChanged;
            IList<KeyValuePair<Enum, string>> pieLabelTypes = EnumLocalize.GetList(typeof(PieLabelType), Autodesk.Map.IM.Chart.Properties.Resources.ResourceManager, true);
            listPieLabelType.DataSource = pieLabelTypes;
            listPieLabelType.DisplayMember = "Value";
            listPieLabelType.ValueMember = "Key";
            listPieLabelType.SelectedValue = this.Chart.ExtendedChartSettings.PieLabelType;
            listPieLabelType.SelectedIndexChanged += listPieLabelType_SelectedIndexChanged;

        }

        /// <summary>
        /// Stores the chosen label type in the extended settings and rebuilds the preview, because
        /// pie slices take their label type only when RefreshData creates them.
        /// </summary>
        private void listPieLabelType_SelectedIndexChanged(object sender, EventArgs e)
        {
            PieLabelType newValue = (PieLabelType)listPieLabelType.SelectedValue;
            this.Chart.ExtendedChartSettings.PieLabelType = newValue;
            this.RefreshData();
        }

        /// <summary>
        /// Title and axis title edits change text on existing pane objects, so a redraw is enough
        /// and no rebuild or AxisChange is needed.
        /// </summary>
        private void textTitleText_TextChanged(object sender, EventArgs e)
        {
            this.Chart.GraphPane.Title.Text = textTitleText.Text;
            this.Chart.Refresh();
        }

        private void colorTitle_ColorChanged(object sender, EventArgs e)
        {
            this.Chart.GraphPane.Title.FontSpec.FontColor = colorTitle.Color;
            this.Chart.Refresh();
        }

        private void fontTitle_SelectedFontChanged(object sender, EventArgs e)
        {
            SetFont(fontTitle.SelectedFont, this.Chart.GraphPane.Title.FontSpec);
            this.Chart.Refresh();
        }

        private void textAxisX_TextChanged(object sender, EventArgs e)
        {
            this.Chart.GraphPane.XAxis.Title.Text = textAxisX.Text;
            this.Chart.Refresh();
        }

        private void textAxisY_TextChanged(object sender, EventArgs e)
        {
            this.Chart.GraphPane.YAxis.Title.Text = textAxisY.Text;
            this.Chart.Refresh();
        }

        /// <summary>
        /// Manual scale values are applied only while the axis is not automatic; validation runs in
        /// both cases so the error marks stay current.
        /// </summary>
        private void textAxisXMin_TextChanged(object sender, EventArgs e)
        {
            if (!checkAxisXAutomatic.Checked)
                SetDoubleValue(this.Chart.GraphPane.XAxis.Scale, "Min", textAxisXMin.Text);
            ValidateInput();
        }

        private void textAxisXMax_TextChanged(object sender, EventArgs e)
        {
            if (!checkAxisXAutomatic.Checked)
                SetDoubleValue(this.Chart.GraphPane.XAxis.Scale, "Max", textAxisXMax.Text);
            ValidateInput();
        }

        private void textAxisXMinorStep_TextChanged(object sender, EventArgs e)
        {
            if (!checkAxisXAutomatic.Checked)
                SetDoubleValue(this.Chart.GraphPane.XAxis.Scale, "MinorStep", textAxisXMinorStep.Text);
            ValidateInput();
        }

        private void textAxisXMajorStep_TextChanged(object sender, EventArgs e)
        {
            if (!checkAxisXAutomatic.Checked)
                SetDoubleValue(this.Chart.GraphPane.XAxis.Scale, "MajorStep", textAxisXMajorStep.Text);
            ValidateInput();
        }

        /// <summary>
        /// Enables the four manual boxes only while the axis is not automatic. Checking clears
        /// them; each clear fires its TextChanged handler, which skips the scale because the box is
        /// already checked and only revalidates. Unchecking leaves the boxes empty and the scale at
        /// its current computed values until the user types new ones.
        /// </summary>
        private void checkAxisXAutomatic_CheckedChanged(object sender, EventArgs e)
        {
            textAxisXMax.Enabled = !checkAxisXAutomatic.Checked;
            textAxisXMin.Enabled = !checkAxisXAutomatic.Checked;
            textAxisXMinorStep.Enabled = !checkAxisXAutomatic.Checked;
            textAxisXMajorStep.Enabled = !checkAxisXAutomatic.Checked;

            if (checkAxisXAutomatic.Checked)
            {
                textAxisXMax.Text = "";
                textAxisXMin.Text = "";
                textAxisXMinorStep.Text = "";
                textAxisXMajorStep.Text = "";
            }

            // All four auto flags follow the check box together, and AxisChange recomputes the
            // range from the data when they are on.
            this.Chart.GraphPane.XAxis.Scale.MinAuto = checkAxisXAutomatic.Checked;
            this.Chart.GraphPane.XAxis.Scale.MaxAuto = checkAxisXAutomatic.Checked;
            this.Chart.GraphPane.XAxis.Scale.MinorStepAuto = checkAxisXAutomatic.Checked;
            this.Chart.GraphPane.XAxis.Scale.MajorStepAuto = checkAxisXAutomatic.Checked;

            this.Chart.AxisChange();
            this.Chart.Refresh();
        }

        private void checkAxisYAutomatic_CheckedChanged(object sender, EventArgs e)
        {
            textAxisYMax.Enabled = !checkAxisYAutomatic.Checked;
            textAxisYMin.Enabled = !checkAxisYAutomatic.Checked;
            textAxisYMinorStep.Enabled = !checkAxisYAutomatic.Checked;
            textAxisYMajorStep.Enabled = !checkAxisYAutomatic.Checked;

            if (checkAxisYAutomatic.Checked)
            {
                textAxisYMax.Text = "";
                textAxisYMin.Text = "";
                textAxisYMinorStep.Text = "";
                textAxisYMajorStep.Text = "";
            }

            this.Chart.GraphPane.YAxis.Scale.MinAuto = checkAxisYAutomatic.Checked;
            this.Chart.GraphPane.YAxis.Scale.MaxAuto = checkAxisYAutomatic.Checked;
            this.Chart.GraphPane.YAxis.Scale.MinorStepAuto = checkAxisYAutomatic.Checked;
            this.Chart.GraphPane.YAxis.Scale.MajorStepAuto = checkAxisYAutomatic.Checked;

            this.Chart.AxisChange();
            this.Chart.Refresh();
        }

        /// <summary>
        /// Sets a double property on a scale by name through reflection after making the decimal
        /// separator match the current culture: with a comma separator, 1.5 becomes 1,5 and parses
        /// as 1.5. Empty or unparsable text throws inside the try, so the property keeps its
        /// previous value; the chart is redrawn either way.
        /// </summary>
        private void SetDoubleValue(object targetObject, string propertyName, string value)
        {
            double doubleValue = 0;
            try
            {
                value = value.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                value = value.Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

                doubleValue = double.Parse(value);
                targetObject.GetType().InvokeMember(propertyName, System.Reflection.BindingFlags.SetProperty, null, targetObject, new Object[] { doubleValue });
            }
            catch
            {
            }
            this.Chart.Refresh();
        }

        /// <summary>
        /// Parses like SetDoubleValue but returns 0 for empty or unparsable text, so a blank step
        /// box counts as 0 in ValidateInput.
        /// </summary>
        private double GetDoubleValue(string value)
        {
            value = value.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            value = value.Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

            double doubleValue = 0;
            try
            {
                doubleValue = double.Parse(value);
            }
            catch
            {
            }
            return doubleValue;
        }

        private void textAxisYMin_TextChanged(object sender, EventArgs e)
        {
            if (!checkAxisYAutomatic.Checked)
                SetDoubleValue(this.Chart.GraphPane.YAxis.Scale, "Min", textAxisYMin.Text);
            ValidateInput();
        }

        private void textAxisYMax_TextChanged(object sender, EventArgs e)
        {
            if (!checkAxisYAutomatic.Checked)
                SetDoubleValue(this.Chart.GraphPane.YAxis.Scale, "Max", textAxisYMax.Text);
            ValidateInput();
        }

        private void textAxisYMinorStep_TextChanged(object sender, EventArgs e)
        {
            if (!checkAxisYAutomatic.Checked)
                SetDoubleValue(this.Chart.GraphPane.YAxis.Scale, "MinorStep", textAxisYMinorStep.Text);
            ValidateInput();
        }

        private void textAxisYMajorStep_TextChanged(object sender, EventArgs e)
        {
            if (!checkAxisYAutomatic.Checked)
                SetDoubleValue(this.Chart.GraphPane.YAxis.Scale, "MajorStep", textAxisYMajorStep.Text);
            ValidateInput();
        }

        /// <summary>
        /// Resets Valid and all error marks, then flags each manual axis whose major step is not
        /// greater than its minor step. Example: major 1 and minor 2 gives 1 &lt;= 2, an error; two
        /// empty boxes give 0 &lt;= 0, also an error.
        /// </summary>
        private void ValidateInput()
        {
            Valid = true;
            errorProvider1.Clear();

            // Major Steps must be greater than Minor Steps
            if (
                !checkAxisYAutomatic.Checked &&
                GetDoubleValue(textAxisYMajorStep.Text) <= GetDoubleValue(textAxisYMinorStep.Text)
                )
            {
                errorProvider1.SetError(textAxisYMajorStep, Autodesk.Map.IM.Chart.Properties.Resources.MinorStepHasToBeSmallerThanMajor);
                Valid = false;
            }

            // Checked separately from the Y axis, so both axes can be flagged in one pass, and
            // Valid stays false if either fails.
            if (
                !checkAxisXAutomatic.Checked &&
                GetDoubleValue(textAxisXMajorStep.Text) <= GetDoubleValue(textAxisXMinorStep.Text)
                )
            {
                errorProvider1.SetError(textAxisXMajorStep, Autodesk.Map.IM.Chart.Properties.Resources.MinorStepHasToBeSmallerThanMajor);
                Valid = false;
            }
        }

        private void colorChart_ColorChanged(object sender, EventArgs e)
        {
            this.Chart.GraphPane.Chart.Fill.Color = colorChart.Color;
            this.Chart.Refresh();
        }

        /// <summary>
        /// Unchecked switches the chart area fill to GradientByColorValue; the check box state is
        /// derived from the same Type in InitWizzard.
        /// </summary>
        private void checkSolidBrush_CheckedChanged(object sender, EventArgs e)
        {
            if (checkSolidBrush.Checked)
            {
                this.Chart.GraphPane.Chart.Fill.Type = FillType.Solid;
            }
            else
            {
                this.Chart.GraphPane.Chart.Fill.Type = FillType.GradientByColorValue;
            }
            this.Chart.Refresh();
        }

        private void colorFrame_ColorChanged(object sender, EventArgs e)
        {
            this.Chart.GraphPane.Border.Color = colorFrame.Color;
            this.Chart.Refresh();
        }

        /// <summary>
        /// The combo is a drop-down list of 0 through 20, so the text always parses; a width of 0
        /// hides the border instead of drawing it at zero width.
        /// </summary>
        private void comboFrameWidth_SelectedIndexChanged(object sender, EventArgs e)
        {
            float width = float.Parse(comboFrameWidth.Text);
            this.Chart.GraphPane.Border.IsVisible = (width > 0);
            this.Chart.GraphPane.Border.Width = width;
            this.Chart.Refresh();
        }

        private void colorBackground_ColorChanged(object sender, EventArgs e)
        {
            this.Chart.GraphPane.Fill.Color = colorBackground.Color;
            this.Chart.Refresh();
        }

        /// <summary>
        /// Same solid or gradient switch as the chart area, applied to the pane background fill.
        /// </summary>
        private void checkBackgroundSolidBrush_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBackgroundSolidBrush.Checked)
            {
                this.Chart.GraphPane.Fill.Type = FillType.Solid;
            }
            else
            {
                this.Chart.GraphPane.Fill.Type = FillType.GradientByColorValue;
            }
            this.Chart.Refresh();
        }

        private void checkLegendVisible_CheckedChanged(object sender, EventArgs e)
        {
            this.Chart.GraphPane.Legend.IsVisible = checkLegendVisible.Checked;
            this.Chart.Refresh();
        }

        /// <summary>
        /// A new chart type forces both axes back to automatic before the rebuild, which also
        /// clears any manual scale boxes through their handlers.
        /// </summary>
        private void comboChartType_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChartType newValue = (ChartType)comboChartType.SelectedValue;
            this.Chart.ExtendedChartSettings.ChartType = newValue;
            this.checkAxisXAutomatic.Checked = true;
            this.checkAxisYAutomatic.Checked = true;
            this.RefreshData();
        }

        /// <summary>
        /// Hands out item colors in order, wrapping after index 99 back to 0: the first call after
        /// a RefreshData reset returns ItemColor[0], the second ItemColor[1].
        /// </summary>
        private Color GetNextColor()
        {
            _ColorIndex++;
            if (_ColorIndex > 99)
            {
                _ColorIndex = 0;
            }
            return this.Chart.ExtendedChartSettings.ItemColor[_ColorIndex];
        }

        /// <summary>
        /// Rebuilds the preview from scratch for the current chart type: resets the color sequence,
        /// removes all curves, restores the axis and border defaults each type may change, then
        /// adds sample data and enables only the axis controls that apply.
        /// </summary>
        private void RefreshData()
        {
            _ColorIndex = -1;

            GraphPane pane = this.Chart.GraphPane;
            pane.CurveList.Clear();

            pane.XAxis.Type = ZedGraph.AxisType.Linear;
            pane.XAxis.IsVisible = true;
            pane.YAxis.IsVisible = true;

            pane.Chart.Border.IsVisible = true;

            pane.XAxis.MajorTic.IsOpposite = true;
            pane.XAxis.MinorTic.IsOpposite = true;
            pane.YAxis.MajorTic.IsOpposite = true;
            pane.YAxis.MinorTic.IsOpposite = true;

            // Re-enabled here on every rebuild because the bar and pie cases disable them and
            // would otherwise leave them disabled after switching to another type.
            panelXAxisProperties.Enabled = true;
            groupBoxAxisY.Enabled = true;
            panelPieOptions.Visible = false;

            switch (this.Chart.ExtendedChartSettings.ChartType)
            {
                // Two line series without symbols; the second uses different X values so both
                // curves appear across the scale.
                case ChartType.Line:
                    PointPairList line1 = new PointPairList();
                    PointPairList line2 = new PointPairList();
                    line1.Add(1, 1); line1.Add(2, 3); line1.Add(3, 5); line1.Add(4, 7); line1.Add(5, 3);
                    line2.Add(2, 2); line2.Add(4, 5); line2.Add(5, 11); line2.Add(6, 5); line2.Add(7, 1);
                    LineItem myCurve1 = pane.AddCurve(Autodesk.Map.IM.Chart.Properties.Resources.PreViewLabelData + " 1", line1, GetNextColor(), SymbolType.None);
                    LineItem myCurve2 = pane.AddCurve(Autodesk.Map.IM.Chart.Properties.Resources.PreViewLabelData + " 2", line2, GetNextColor(), SymbolType.None);
                    break;
                case ChartType.Bar:
                    // Text axis type makes the X axis show point labels instead of numbers, which
                    // is also why the manual X scale controls are disabled for bars.
                    pane.XAxis.Type = ZedGraph.AxisType.Text;
                    PointPairList bars2 = new PointPairList();
                    bars2.Add(1, 50, Autodesk.Map.IM.Chart.Properties.Resources.PreViewLabelBar + " 1");
                    bars2.Add(2, 30, Autodesk.Map.IM.Chart.Properties.Resources.PreViewLabelBar + " 2");
                    bars2.Add(3, 10, Autodesk.Map.IM.Chart.Properties.Resources.PreViewLabelBar + " 3");
                    bars2.Add(4, 70, Autodesk.Map.IM.Chart.Properties.Resources.PreViewLabelBar + " 4");

                    // Each point becomes its own single-point BarItem, so every bar takes the next
                    // item color and gets its own legend entry and fill type.
                    foreach (PointPair pp in bars2)
                    {
                        PointPairList barList = new PointPairList();
                        barList.Add(pp.X, pp.Y, pp.Tag.ToString());

                        BarItem myBar = pane.AddBar(pp.Tag.ToString(), barList, GetNextColor());
                        myBar.Bar.Fill.Type = this.Chart.ExtendedChartSettings.ItemFillType;
                    }
                    panelXAxisProperties.Enabled = false;
                    break;
                // Pie slices ignore the axes, so both axis control groups are disabled and the pie
                // label options shown. The four slice values sum to 100.
                case ChartType.Pie:
                    this.panelPieOptions.Visible = true;
                    PointPairList pies = new PointPairList();
                    pies.Add(1, 40, Autodesk.Map.IM.Chart.Properties.Resources.PreViewLabelSlice + " 1");
                    pies.Add(2, 40, Autodesk.Map.IM.Chart.Properties.Resources.PreViewLabelSlice + " 2");
                    pies.Add(3, 5, Autodesk.Map.IM.Chart.Properties.Resources.PreViewLabelSlice + " 3");
                    pies.Add(4, 15, Autodesk.Map.IM.Chart.Properties.Resources.PreViewLabelSlice + " 4");

                    ZedGraph.PieLabelType labeltype = this.Chart.ExtendedChartSettings.PieLabelType;

                    foreach (PointPair pp in pies)
                    {
                        // Each slice gets a white second fill color, the next item color, a 45
                        // degree angle and no displacement; its label type and fill type come from
                        // the extended settings.
                        PieItem piePiece = pane.AddPieSlice(pp.Y, Color.White, GetNextColor(), 45f, 0.0, pp.Tag.ToString());
                        piePiece.LabelType = labeltype;
                        piePiece.Fill.Type = this.Chart.ExtendedChartSettings.ItemFillType;
                    }

                    string[] categoryNames = new string[] { "Panther", "Lion", "Cheetah", "Leopard" };
                    pane.YAxis.Scale.TextLabels = categoryNames;
                    panelXAxisProperties.Enabled = false;
                    groupBoxAxisY.Enabled = false;
                    break;
                // Ten points per series with x from 5 to 14, e.g. i = 3 gives (8, 0.6) and (8,
                // 0.9); hiding the lines leaves only the configured symbols.
                case ChartType.Point:
                    PointPairList points = new PointPairList();
                    PointPairList points2 = new PointPairList();
                    for (int i = 0; i < 10; ++i)
                    {
                        double x = (double)i + 5;
                        double y = (double)i * .2;
                        double y2 = (double)i * .3;
                        points.Add(x, y);
                        points2.Add(x, y2);
                    }
                    LineItem pointCurve = pane.AddCurve(Autodesk.Map.IM.Chart.Properties.Resources.PreViewLabelPorsche, points, GetNextColor(), this.Chart.ExtendedChartSettings.ItemSymbol);
                    LineItem pointCurve2 = pane.AddCurve(Autodesk.Map.IM.Chart.Properties.Resources.PreViewLabelPiper, points2, GetNextColor(), this.Chart.ExtendedChartSettings.ItemSymbol);
                    pointCurve.Line.IsVisible = false;
                    pointCurve2.Line.IsVisible = false;
                    break;
            }

            // AxisChange recalculates automatic scales for the new curves before the redraw.
            this.Chart.AxisChange();
            this.Chart.Refresh();
        }

        /// <summary>
        /// The spin box is 1-based and the color array 0-based, so item 1 edits ItemColor[0]; the
        /// rebuild applies the new color to the preview.
        /// </summary>
        private void colorItem_ColorChanged(object sender, EventArgs e)
        {
            int itemIndex = (int)numericUpDownItem.Value;
            this.Chart.ExtendedChartSettings.ItemColor[itemIndex - 1] = colorItem.Color;
            this.RefreshData();
        }

        /// <summary>
        /// Shows the stored color of the selected item; item n reads ItemColor[n - 1].
        /// </summary>
        private void numericUpDownItem_ValueChanged(object sender, EventArgs e)
        {
            int itemIndex = (int)numericUpDownItem.Value;
            colorItem.Color = this.Chart.ExtendedChartSettings.ItemColor[itemIndex - 1];
        }

        /// <summary>
        /// Only bar and pie previews read ItemFillType, so the rebuild matters for those two types.
        /// </summary>
        private void checkItemColorSolid_CheckedChanged(object sender, EventArgs e)
        {
            if (checkItemColorSolid.Checked)
            {
                this.Chart.ExtendedChartSettings.ItemFillType = FillType.Solid;
            }
            else
            {
                this.Chart.ExtendedChartSettings.ItemFillType = FillType.Brush;
            }
            this.RefreshData();
        }

        /// <summary>
        /// Lets through digits, comma, period, sign characters, space and backspace; marking the
        /// event handled drops any other key before it reaches the box.
        /// </summary>
        private void NumericTextboxKeyPress(object sender, KeyPressEventArgs e)
        {
            if (!"0123456789,.-+ \b".Contains(e.KeyChar.ToString()))
            {
                e.Handled = true;
            }
        }

    }
}
