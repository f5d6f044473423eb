using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    /// <summary>
    /// Editor of a widget parameter of type "color" (the counterpart of
    /// ApplicationDefinitionTextParamEditor): the label of the parameter, a swatch and a button that
    /// opens the colour dialog. The value is kept as "#RRGGBB" and set through an undoable command.
    /// </summary>
    public class ApplicationDefinitionColorParamEditor : UserControl
    {
        private ApplicationDefinitionWidget widget;
        private ApplicationDefinitionWidgetParameterType parameterInfo;
        private readonly Label label = new Label();
        private readonly Panel swatch = new Panel();
        private readonly Button button = new Button();
        private readonly ToolTip toolTip = new ToolTip();

        public ApplicationDefinitionColorParamEditor()
        {
            label.SetBounds(0, 4, 120, 20);
            swatch.SetBounds(124, 2, 40, 20);
            swatch.BorderStyle = BorderStyle.FixedSingle;
            button.SetBounds(170, 1, 30, 22);
            button.Text = "...";
            button.Click += new EventHandler(button_Click);
            Controls.AddRange(new Control[] { label, swatch, button });
            Height = 26;
        }

        public void Initialize(ApplicationDefinitionWidget widget, ApplicationDefinitionWidgetParameterType parameterInfo)
        {
            this.widget = widget;
            this.parameterInfo = parameterInfo;
            label.Text = !string.IsNullOrEmpty(parameterInfo.Label) ? parameterInfo.Label : parameterInfo.Name;
            toolTip.SetToolTip(label, parameterInfo.Description);
            UpdateControls();
            widget.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(widget_PropertyChanged);
        }

        /// <summary>The colour the parameter holds ("#RRGGBB" or a colour name); Empty when unset or unreadable.</summary>
        public Color ParameterColor
        {
            get { return ParseColor(GetParameter()); }
        }

        private string GetParameter()
        {
            ApplicationDefinitionWidgetCustomContent cc = widget == null ? null : widget.CustomContent as ApplicationDefinitionWidgetCustomContent;
            return (cc == null || parameterInfo == null) ? null : cc.GetParameter(parameterInfo.Name);
        }

        internal static Color ParseColor(string value)
        {
            if (string.IsNullOrEmpty(value))
                return Color.Empty;
            try
            {
                return ColorTranslator.FromHtml(value.Trim());
            }
            catch (Exception)
            {
                return Color.Empty;
            }
        }

        internal static string FormatColor(Color color)
        {
            return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
        }

        private void UpdateControls()
        {
            Color color = ParameterColor;
            swatch.BackColor = color.IsEmpty ? SystemColors.Control : color;
        }

        private void button_Click(object sender, EventArgs e)
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                Color current = ParameterColor;
                if (!current.IsEmpty)
                    dialog.Color = current;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    SetColor(dialog.Color);
            }
        }

        /// <summary>Sets the parameter to the colour through the command handler (as the text editor does).</summary>
        public void SetColor(Color color)
        {
            ApplicationDefinitionWidgetCustomContent cc = widget.CustomContent as ApplicationDefinitionWidgetCustomContent;
            string newValue = FormatColor(color);
            string oldValue = GetParameter();
            if (cc == null || newValue == oldValue)
                return;
            Command.CommandHandler handler = Command.CommandHandler.FindCommandHandler(this);
            if (handler != null)
                handler.AddCommand(new ApplicationDefinitionCommands.SetWidgetCustomParameterCommand(parameterInfo.Name, newValue, oldValue, cc,
                    LocalizedStrings.GetString("ApplicationDefinition.ChangeParameter") + label.Text));
        }

        private void widget_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            if (parameterInfo != null && parameterInfo.Name == e.Property)
                UpdateControls();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && widget != null)
                widget.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(widget_PropertyChanged);
            base.Dispose(disposing);
        }
    }
}
