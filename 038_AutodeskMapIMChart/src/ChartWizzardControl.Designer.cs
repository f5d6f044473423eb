using Autodesk.Map.IM.Tools;

namespace Autodesk.Map.IM.Chart
{
    partial class ChartWizzardControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartWizzardControl));
            this.panelHost = new System.Windows.Forms.Panel();
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabPageChart = new System.Windows.Forms.TabPage();
            this.colorItem = new ColorComboBox();
            this.checkItemColorSolid = new System.Windows.Forms.CheckBox();
            this.label20 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.numericUpDownItem = new System.Windows.Forms.NumericUpDown();
            this.comboFrameWidth = new System.Windows.Forms.ComboBox();
            this.colorChart = new ColorComboBox();
            this.colorFrame = new ColorComboBox();
            this.colorBackground = new ColorComboBox();
            this.checkLegendVisible = new System.Windows.Forms.CheckBox();
            this.label18 = new System.Windows.Forms.Label();
            this.checkBackgroundSolidBrush = new System.Windows.Forms.CheckBox();
            this.checkSolidBrush = new System.Windows.Forms.CheckBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.tabPageTitle = new System.Windows.Forms.TabPage();
            this.fontTitle = new FontBox();
            this.colorTitle = new ColorComboBox();
            this.textTitleText = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPageAxis = new System.Windows.Forms.TabPage();
            this.groupBoxAxisY = new System.Windows.Forms.GroupBox();
            this.textAxisYMajorStep = new System.Windows.Forms.TextBox();
            this.textAxisYMinorStep = new System.Windows.Forms.TextBox();
            this.textAxisYMax = new System.Windows.Forms.TextBox();
            this.textAxisYMin = new System.Windows.Forms.TextBox();
            this.textAxisY = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.checkAxisYAutomatic = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBoxAxisX = new System.Windows.Forms.GroupBox();
            this.panelXAxisProperties = new System.Windows.Forms.Panel();
            this.checkAxisXAutomatic = new System.Windows.Forms.CheckBox();
            this.textAxisXMajorStep = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textAxisXMinorStep = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textAxisXMax = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textAxisXMin = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.textAxisX = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.panelTop = new System.Windows.Forms.Panel();
            this.comboChartType = new System.Windows.Forms.ComboBox();
            this.label19 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.zedGraphControl1 = new Chart();
            this.panelPieOptions = new System.Windows.Forms.Panel();
            this.label21 = new System.Windows.Forms.Label();
            this.listPieLabelType = new System.Windows.Forms.ComboBox();
            this.panelHost.SuspendLayout();
            this.tabControlMain.SuspendLayout();
            this.tabPageChart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownItem)).BeginInit();
            this.tabPageTitle.SuspendLayout();
            this.tabPageAxis.SuspendLayout();
            this.groupBoxAxisY.SuspendLayout();
            this.groupBoxAxisX.SuspendLayout();
            this.panelXAxisProperties.SuspendLayout();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.panelPieOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelHost
            // 
            this.panelHost.Controls.Add(this.tabControlMain);
            this.panelHost.Controls.Add(this.panelTop);
            resources.ApplyResources(this.panelHost, "panelHost");
            this.panelHost.Name = "panelHost";
            // 
            // tabControlMain
            // 
            this.tabControlMain.Controls.Add(this.tabPageChart);
            this.tabControlMain.Controls.Add(this.tabPageTitle);
            this.tabControlMain.Controls.Add(this.tabPageAxis);
            resources.ApplyResources(this.tabControlMain, "tabControlMain");
            this.tabControlMain.Multiline = true;
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
            // 
            // tabPageChart
            // 
            this.tabPageChart.Controls.Add(this.panelPieOptions);
            this.tabPageChart.Controls.Add(this.colorItem);
            this.tabPageChart.Controls.Add(this.checkItemColorSolid);
            this.tabPageChart.Controls.Add(this.label20);
            this.tabPageChart.Controls.Add(this.label16);
            this.tabPageChart.Controls.Add(this.numericUpDownItem);
            this.tabPageChart.Controls.Add(this.comboFrameWidth);
            this.tabPageChart.Controls.Add(this.colorChart);
            this.tabPageChart.Controls.Add(this.colorFrame);
            this.tabPageChart.Controls.Add(this.colorBackground);
            this.tabPageChart.Controls.Add(this.checkLegendVisible);
            this.tabPageChart.Controls.Add(this.label18);
            this.tabPageChart.Controls.Add(this.checkBackgroundSolidBrush);
            this.tabPageChart.Controls.Add(this.checkSolidBrush);
            this.tabPageChart.Controls.Add(this.label17);
            this.tabPageChart.Controls.Add(this.label15);
            this.tabPageChart.Controls.Add(this.label14);
            resources.ApplyResources(this.tabPageChart, "tabPageChart");
            this.tabPageChart.Name = "tabPageChart";
            this.tabPageChart.UseVisualStyleBackColor = true;
            // 
            // colorItem
            // 
            this.colorItem.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.colorItem.Color = System.Drawing.Color.White;
            resources.ApplyResources(this.colorItem, "colorItem");
            this.colorItem.Name = "colorItem";
            this.colorItem.ColorChanged += new System.EventHandler(this.colorItem_ColorChanged);
            // 
            // checkItemColorSolid
            // 
            resources.ApplyResources(this.checkItemColorSolid, "checkItemColorSolid");
            this.checkItemColorSolid.Name = "checkItemColorSolid";
            this.checkItemColorSolid.UseVisualStyleBackColor = true;
            this.checkItemColorSolid.CheckedChanged += new System.EventHandler(this.checkItemColorSolid_CheckedChanged);
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // numericUpDownItem
            // 
            resources.ApplyResources(this.numericUpDownItem, "numericUpDownItem");
            this.numericUpDownItem.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownItem.Name = "numericUpDownItem";
            this.numericUpDownItem.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownItem.ValueChanged += new System.EventHandler(this.numericUpDownItem_ValueChanged);
            // 
            // comboFrameWidth
            // 
            this.comboFrameWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboFrameWidth.FormattingEnabled = true;
            resources.ApplyResources(this.comboFrameWidth, "comboFrameWidth");
            this.comboFrameWidth.Name = "comboFrameWidth";
            this.comboFrameWidth.SelectedIndexChanged += new System.EventHandler(this.comboFrameWidth_SelectedIndexChanged);
            // 
            // colorChart
            // 
            this.colorChart.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.colorChart.Color = System.Drawing.Color.White;
            resources.ApplyResources(this.colorChart, "colorChart");
            this.colorChart.Name = "colorChart";
            this.colorChart.ColorChanged += new System.EventHandler(this.colorChart_ColorChanged);
            // 
            // colorFrame
            // 
            this.colorFrame.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.colorFrame.Color = System.Drawing.Color.White;
            resources.ApplyResources(this.colorFrame, "colorFrame");
            this.colorFrame.Name = "colorFrame";
            this.colorFrame.ColorChanged += new System.EventHandler(this.colorFrame_ColorChanged);
            // 
            // colorBackground
            // 
            this.colorBackground.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.colorBackground.Color = System.Drawing.Color.White;
            resources.ApplyResources(this.colorBackground, "colorBackground");
            this.colorBackground.Name = "colorBackground";
            this.colorBackground.ColorChanged += new System.EventHandler(this.colorBackground_ColorChanged);
            // 
            // checkLegendVisible
            // 
            resources.ApplyResources(this.checkLegendVisible, "checkLegendVisible");
            this.checkLegendVisible.Name = "checkLegendVisible";
            this.checkLegendVisible.UseVisualStyleBackColor = true;
            this.checkLegendVisible.CheckedChanged += new System.EventHandler(this.checkLegendVisible_CheckedChanged);
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // checkBackgroundSolidBrush
            // 
            resources.ApplyResources(this.checkBackgroundSolidBrush, "checkBackgroundSolidBrush");
            this.checkBackgroundSolidBrush.Name = "checkBackgroundSolidBrush";
            this.checkBackgroundSolidBrush.UseVisualStyleBackColor = true;
            this.checkBackgroundSolidBrush.CheckedChanged += new System.EventHandler(this.checkBackgroundSolidBrush_CheckedChanged);
            // 
            // checkSolidBrush
            // 
            resources.ApplyResources(this.checkSolidBrush, "checkSolidBrush");
            this.checkSolidBrush.Name = "checkSolidBrush";
            this.checkSolidBrush.UseVisualStyleBackColor = true;
            this.checkSolidBrush.CheckedChanged += new System.EventHandler(this.checkSolidBrush_CheckedChanged);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // tabPageTitle
            // 
            this.tabPageTitle.Controls.Add(this.fontTitle);
            this.tabPageTitle.Controls.Add(this.colorTitle);
            this.tabPageTitle.Controls.Add(this.textTitleText);
            this.tabPageTitle.Controls.Add(this.label3);
            this.tabPageTitle.Controls.Add(this.label2);
            this.tabPageTitle.Controls.Add(this.label1);
            resources.ApplyResources(this.tabPageTitle, "tabPageTitle");
            this.tabPageTitle.Name = "tabPageTitle";
            this.tabPageTitle.UseVisualStyleBackColor = true;
            // 
            // fontTitle
            // 
            this.fontTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.fontTitle, "fontTitle");
            this.fontTitle.Name = "fontTitle";
            this.fontTitle.SelectedFont = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.fontTitle.SelectedFontChanged += new System.EventHandler(this.fontTitle_SelectedFontChanged);
            // 
            // colorTitle
            // 
            this.colorTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.colorTitle.Color = System.Drawing.Color.White;
            resources.ApplyResources(this.colorTitle, "colorTitle");
            this.colorTitle.Name = "colorTitle";
            this.colorTitle.ColorChanged += new System.EventHandler(this.colorTitle_ColorChanged);
            // 
            // textTitleText
            // 
            resources.ApplyResources(this.textTitleText, "textTitleText");
            this.textTitleText.Name = "textTitleText";
            this.textTitleText.TextChanged += new System.EventHandler(this.textTitleText_TextChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tabPageAxis
            // 
            this.tabPageAxis.Controls.Add(this.groupBoxAxisY);
            this.tabPageAxis.Controls.Add(this.groupBoxAxisX);
            resources.ApplyResources(this.tabPageAxis, "tabPageAxis");
            this.tabPageAxis.Name = "tabPageAxis";
            this.tabPageAxis.UseVisualStyleBackColor = true;
            // 
            // groupBoxAxisY
            // 
            this.groupBoxAxisY.Controls.Add(this.textAxisYMajorStep);
            this.groupBoxAxisY.Controls.Add(this.textAxisYMinorStep);
            this.groupBoxAxisY.Controls.Add(this.textAxisYMax);
            this.groupBoxAxisY.Controls.Add(this.textAxisYMin);
            this.groupBoxAxisY.Controls.Add(this.textAxisY);
            this.groupBoxAxisY.Controls.Add(this.label10);
            this.groupBoxAxisY.Controls.Add(this.label11);
            this.groupBoxAxisY.Controls.Add(this.label12);
            this.groupBoxAxisY.Controls.Add(this.label13);
            this.groupBoxAxisY.Controls.Add(this.checkAxisYAutomatic);
            this.groupBoxAxisY.Controls.Add(this.label5);
            resources.ApplyResources(this.groupBoxAxisY, "groupBoxAxisY");
            this.groupBoxAxisY.Name = "groupBoxAxisY";
            this.groupBoxAxisY.TabStop = false;
            // 
            // textAxisYMajorStep
            // 
            resources.ApplyResources(this.textAxisYMajorStep, "textAxisYMajorStep");
            this.textAxisYMajorStep.Name = "textAxisYMajorStep";
            this.textAxisYMajorStep.TextChanged += new System.EventHandler(this.textAxisYMajorStep_TextChanged);
            // 
            // textAxisYMinorStep
            // 
            resources.ApplyResources(this.textAxisYMinorStep, "textAxisYMinorStep");
            this.textAxisYMinorStep.Name = "textAxisYMinorStep";
            this.textAxisYMinorStep.TextChanged += new System.EventHandler(this.textAxisYMinorStep_TextChanged);
            // 
            // textAxisYMax
            // 
            resources.ApplyResources(this.textAxisYMax, "textAxisYMax");
            this.textAxisYMax.Name = "textAxisYMax";
            this.textAxisYMax.TextChanged += new System.EventHandler(this.textAxisYMax_TextChanged);
            // 
            // textAxisYMin
            // 
            resources.ApplyResources(this.textAxisYMin, "textAxisYMin");
            this.textAxisYMin.Name = "textAxisYMin";
            this.textAxisYMin.TextChanged += new System.EventHandler(this.textAxisYMin_TextChanged);
            // 
            // textAxisY
            // 
            resources.ApplyResources(this.textAxisY, "textAxisY");
            this.textAxisY.Name = "textAxisY";
            this.textAxisY.TextChanged += new System.EventHandler(this.textAxisY_TextChanged);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // checkAxisYAutomatic
            // 
            resources.ApplyResources(this.checkAxisYAutomatic, "checkAxisYAutomatic");
            this.checkAxisYAutomatic.Name = "checkAxisYAutomatic";
            this.checkAxisYAutomatic.UseVisualStyleBackColor = true;
            this.checkAxisYAutomatic.CheckedChanged += new System.EventHandler(this.checkAxisYAutomatic_CheckedChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // groupBoxAxisX
            // 
            this.groupBoxAxisX.Controls.Add(this.panelXAxisProperties);
            this.groupBoxAxisX.Controls.Add(this.textAxisX);
            this.groupBoxAxisX.Controls.Add(this.label4);
            resources.ApplyResources(this.groupBoxAxisX, "groupBoxAxisX");
            this.groupBoxAxisX.Name = "groupBoxAxisX";
            this.groupBoxAxisX.TabStop = false;
            // 
            // panelXAxisProperties
            // 
            this.panelXAxisProperties.Controls.Add(this.checkAxisXAutomatic);
            this.panelXAxisProperties.Controls.Add(this.textAxisXMajorStep);
            this.panelXAxisProperties.Controls.Add(this.label6);
            this.panelXAxisProperties.Controls.Add(this.textAxisXMinorStep);
            this.panelXAxisProperties.Controls.Add(this.label7);
            this.panelXAxisProperties.Controls.Add(this.textAxisXMax);
            this.panelXAxisProperties.Controls.Add(this.label8);
            this.panelXAxisProperties.Controls.Add(this.textAxisXMin);
            this.panelXAxisProperties.Controls.Add(this.label9);
            resources.ApplyResources(this.panelXAxisProperties, "panelXAxisProperties");
            this.panelXAxisProperties.Name = "panelXAxisProperties";
            // 
            // checkAxisXAutomatic
            // 
            resources.ApplyResources(this.checkAxisXAutomatic, "checkAxisXAutomatic");
            this.checkAxisXAutomatic.Name = "checkAxisXAutomatic";
            this.checkAxisXAutomatic.UseVisualStyleBackColor = true;
            this.checkAxisXAutomatic.CheckedChanged += new System.EventHandler(this.checkAxisXAutomatic_CheckedChanged);
            // 
            // textAxisXMajorStep
            // 
            resources.ApplyResources(this.textAxisXMajorStep, "textAxisXMajorStep");
            this.textAxisXMajorStep.Name = "textAxisXMajorStep";
            this.textAxisXMajorStep.TextChanged += new System.EventHandler(this.textAxisXMajorStep_TextChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // textAxisXMinorStep
            // 
            resources.ApplyResources(this.textAxisXMinorStep, "textAxisXMinorStep");
            this.textAxisXMinorStep.Name = "textAxisXMinorStep";
            this.textAxisXMinorStep.TextChanged += new System.EventHandler(this.textAxisXMinorStep_TextChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // textAxisXMax
            // 
            resources.ApplyResources(this.textAxisXMax, "textAxisXMax");
            this.textAxisXMax.Name = "textAxisXMax";
            this.textAxisXMax.TextChanged += new System.EventHandler(this.textAxisXMax_TextChanged);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // textAxisXMin
            // 
            resources.ApplyResources(this.textAxisXMin, "textAxisXMin");
            this.textAxisXMin.Name = "textAxisXMin";
            this.textAxisXMin.TextChanged += new System.EventHandler(this.textAxisXMin_TextChanged);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // textAxisX
            // 
            resources.ApplyResources(this.textAxisX, "textAxisX");
            this.textAxisX.Name = "textAxisX";
            this.textAxisX.TextChanged += new System.EventHandler(this.textAxisX_TextChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.comboChartType);
            this.panelTop.Controls.Add(this.label19);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // comboChartType
            // 
            this.comboChartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboChartType.FormattingEnabled = true;
            resources.ApplyResources(this.comboChartType, "comboChartType");
            this.comboChartType.Name = "comboChartType";
            this.comboChartType.SelectedIndexChanged += new System.EventHandler(this.comboChartType_SelectedIndexChanged);
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // zedGraphControl1
            // 
            resources.ApplyResources(this.zedGraphControl1, "zedGraphControl1");
            this.zedGraphControl1.Name = "zedGraphControl1";
            this.zedGraphControl1.ScrollGrace = 0D;
            this.zedGraphControl1.ScrollMaxX = 0D;
            this.zedGraphControl1.ScrollMaxY = 0D;
            this.zedGraphControl1.ScrollMaxY2 = 0D;
            this.zedGraphControl1.ScrollMinX = 0D;
            this.zedGraphControl1.ScrollMinY = 0D;
            this.zedGraphControl1.ScrollMinY2 = 0D;
            // 
            // panelPieOptions
            // 
            this.panelPieOptions.Controls.Add(this.listPieLabelType);
            this.panelPieOptions.Controls.Add(this.label21);
            resources.ApplyResources(this.panelPieOptions, "panelPieOptions");
            this.panelPieOptions.Name = "panelPieOptions";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // listPieLabelType
            // 
            this.listPieLabelType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.listPieLabelType.FormattingEnabled = true;
            resources.ApplyResources(this.listPieLabelType, "listPieLabelType");
            this.listPieLabelType.Name = "listPieLabelType";
            // 
            // ChartWizzardControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.zedGraphControl1);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelHost);
            this.Name = "ChartWizzardControl";
            this.panelHost.ResumeLayout(false);
            this.tabControlMain.ResumeLayout(false);
            this.tabPageChart.ResumeLayout(false);
            this.tabPageChart.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownItem)).EndInit();
            this.tabPageTitle.ResumeLayout(false);
            this.tabPageTitle.PerformLayout();
            this.tabPageAxis.ResumeLayout(false);
            this.groupBoxAxisY.ResumeLayout(false);
            this.groupBoxAxisY.PerformLayout();
            this.groupBoxAxisX.ResumeLayout(false);
            this.groupBoxAxisX.PerformLayout();
            this.panelXAxisProperties.ResumeLayout(false);
            this.panelXAxisProperties.PerformLayout();
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.panelPieOptions.ResumeLayout(false);
            this.panelPieOptions.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Chart zedGraphControl1;
        private System.Windows.Forms.Panel panelHost;
        private System.Windows.Forms.TabControl tabControlMain;
        private System.Windows.Forms.TabPage tabPageTitle;
        private System.Windows.Forms.TextBox textTitleText;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tabPageAxis;
        private ColorComboBox colorTitle;
        private System.Windows.Forms.Label label2;
        private FontBox fontTitle;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBoxAxisY;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textAxisY;
        private System.Windows.Forms.GroupBox groupBoxAxisX;
        private System.Windows.Forms.TextBox textAxisX;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textAxisXMajorStep;
        private System.Windows.Forms.TextBox textAxisXMinorStep;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textAxisXMax;
        private System.Windows.Forms.TextBox textAxisXMin;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox checkAxisXAutomatic;
        private System.Windows.Forms.TextBox textAxisYMajorStep;
        private System.Windows.Forms.TextBox textAxisYMinorStep;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox textAxisYMax;
        private System.Windows.Forms.TextBox textAxisYMin;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.CheckBox checkAxisYAutomatic;
        private System.Windows.Forms.Label label14;
        private ColorComboBox colorBackground;
        private System.Windows.Forms.TabPage tabPageChart;
        private System.Windows.Forms.Label label15;
        private ColorComboBox colorChart;
        private System.Windows.Forms.CheckBox checkSolidBrush;
        private System.Windows.Forms.Label label17;
        private ColorComboBox colorFrame;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.ComboBox comboFrameWidth;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.ComboBox comboChartType;
        private System.Windows.Forms.CheckBox checkBackgroundSolidBrush;
        private System.Windows.Forms.CheckBox checkLegendVisible;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label16;
        private ColorComboBox colorItem;
        private System.Windows.Forms.NumericUpDown numericUpDownItem;
        private System.Windows.Forms.CheckBox checkItemColorSolid;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Panel panelXAxisProperties;
        private System.Windows.Forms.Panel panelPieOptions;
        private System.Windows.Forms.ComboBox listPieLabelType;
        private System.Windows.Forms.Label label21;
    }
}
