/*
 * Dialog for editing a chart's VB script: the text box holds the code, and the syntax check button
 * compiles it through the chart control assigned to ChartCtrl.
 */
#nullable disable

using System;
using Autodesk.Map.IM.Forms.Desktop.Scripting;

namespace Autodesk.Map.IM.Forms.Report
{
    internal partial class ChartScriptEditorForm
    {
        private Definition.Ctrls.Chart mChartCtrl;

        public ChartScriptEditorForm()
        {
            InitializeComponent();
        }

        public Definition.Ctrls.Chart ChartCtrl
        {
            get { return mChartCtrl; }
            set { mChartCtrl = value; }
        }

        public VbCodeTextBox ScriptCodeControl
        {
            get { return VbScriptTextControl; }
        }

        private void ButtonSnytaxCheck_Click(object sender, EventArgs e)
        {
            // Sends the text currently in the editor, so ChartCtrl must be set before the button
            // is clicked.
            mChartCtrl.Compile(true, ScriptCodeControl.Text);
        }
    }
}
