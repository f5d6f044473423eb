/*
 * Edits one numeric widget parameter as text in the user's culture, while the widget stores it in
 * invariant format. Initialize must follow construction: it labels the control, parses the Min and
 * Max bounds, fills the text box from the widget's custom content, subscribes to the widget's
 * PropertyChanged and registers the text box with a command handler. Values go to the box through
 * ToLocalizedString, both on load and on property-change events. They come back through
 * FromLocalizedString, which the command handler uses as its converter. Dispose detaches the event
 * handler again.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.Site.Comm;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
	public class ApplicationDefinitionNumberParamEditor : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Both stay null until Initialize; UpdateControls checks them, and Dispose unsubscribes
        /// only when _widget is set.
        /// </summary>
        private ApplicationDefinitionWidget _widget;
        private ApplicationDefinitionWidgetParameterType _parameterInfo;
        /// <summary>
        /// Filled by SetRestrictions; a missing or empty Min or Max leaves Double.MinValue or
        /// Double.MaxValue, the full double range.
        /// </summary>
        private double _minValue;
        private double _maxValue;


        private System.Windows.Forms.Label label;
        private System.Windows.Forms.TextBox textBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip;

        public ApplicationDefinitionNumberParamEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// label.Text is set before RegisterControls because the command description built there
        /// appends it. The box is filled from the current content before any change event can
        /// arrive.
        /// </summary>
        public void Initialize(ApplicationDefinitionWidget widget, ApplicationDefinitionWidgetParameterType parameterInfo)
        {
            _widget = widget;
            _parameterInfo = parameterInfo;

            if (_parameterInfo.Label != null && _parameterInfo.Label.Length > 0)
            {
                label.Text = parameterInfo.Label;
            }
            else
            {
                label.Text = parameterInfo.Name;
            }
            toolTip.SetToolTip(label, parameterInfo.Description);

            SetRestrictions();
            UpdateControls();
            RegisterControls();
        }

        private void SetRestrictions()
        {
            // Bounds are stored in invariant format, so "1.5" reads as one and a half in any
            // culture; a malformed value throws out of Initialize.
            if (_parameterInfo.Min != null && _parameterInfo.Min.Length > 0)
            {
                _minValue = Double.Parse(
                                _parameterInfo.Min, 
                                System.Globalization.NumberFormatInfo.InvariantInfo);
            }
            else
            {
                _minValue = Double.MinValue;
            }

            if (_parameterInfo.Max != null && _parameterInfo.Max.Length > 0)
            {
                _maxValue = Double.Parse(
                                _parameterInfo.Max, 
                                System.Globalization.NumberFormatInfo.InvariantInfo);
            }
            else
            {
                _maxValue = Double.MaxValue;
            }
        }

        private void UpdateControls()
        {
            if (_parameterInfo != null && 
                _widget != null && 
                _widget.CustomContent != null)
            {
                // Content of another type gives null here, so the box shows "0".
                ApplicationDefinitionWidgetCustomContent customContent = _widget.CustomContent as ApplicationDefinitionWidgetCustomContent;
                string numberStr = null;
                if (customContent != null)
                {
                    numberStr = customContent.GetParameter(_parameterInfo.Name);
                }

                if (numberStr != null)
                {
                    textBox.Text = this.ToLocalizedString(numberStr);

                }
                else
                {
                    textBox.Text = "0";
                }
            }
        }

        /// <summary>
        /// Picks the parse type from Type: "double" uses double, "integer" uses Int32 and any other
        /// value uses float. With a comma decimal culture, "2.5" of Type double becomes "2,5".
        /// Null, empty or unparsable input all give "0". An integer stored as "2.5" fails
        /// Int32.Parse and also shows "0".
        /// </summary>
        private String ToLocalizedString(String invariantNumberString)
        {
            String locNum = "0";

            try
            {
                if (invariantNumberString != null && invariantNumberString.Length > 0)
                {
                    switch (_parameterInfo.Type)
                    {
                        case "double":
                        {
                            double d = Double.Parse(invariantNumberString, NumberFormatInfo.InvariantInfo);
                            locNum = d.ToString(NumberFormatInfo.CurrentInfo);
                            break;
                        }

                        case "integer":
                        {
                            int i = Int32.Parse(invariantNumberString, NumberFormatInfo.InvariantInfo);
                            locNum = i.ToString(NumberFormatInfo.CurrentInfo);
                            break;
                        }

                        default:
                        {
                            float f = Single.Parse(invariantNumberString, NumberFormatInfo.InvariantInfo);
                            locNum = f.ToString(NumberFormatInfo.CurrentInfo);
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                locNum = "0";
            }

            return locNum;
        }

        /// <summary>
        /// Used by the command handler as the text box converter: text in the user's culture is
        /// written back in invariant format, so "2,5" becomes "2.5" in a comma culture. Nothing is
        /// caught here, so an unparsable entry throws to the caller.
        /// </summary>
        private String FromLocalizedString(String localeNumberString)
        {
            String invNum = "0";

            switch (_parameterInfo.Type)
            {
                case "double":
                {
                    double d = Double.Parse(localeNumberString, NumberFormatInfo.CurrentInfo);
                    invNum = d.ToString(NumberFormatInfo.InvariantInfo);
                    break;
                }

                case "integer":
                {
                    int i = Int32.Parse(localeNumberString, NumberFormatInfo.CurrentInfo);
                    invNum = i.ToString(NumberFormatInfo.InvariantInfo);
                    break;
                }

                default:
                {
                    float f = Single.Parse(localeNumberString, NumberFormatInfo.CurrentInfo);
                    invNum = f.ToString(NumberFormatInfo.InvariantInfo);
                    break;
                }
            }

            return invNum;
        }
        
        /// <summary>
        /// If no CommandHandler is found for this control, the text box is left unbound; the widget
        /// subscription is made either way.
        /// </summary>
        private void RegisterControls()
        {
           ((ApplicationDefinitionObject)_widget).PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(widget_PropertyChanged);

            CommandHandler cHandler = CommandHandler.FindCommandHandler(this);
            if (cHandler != null)
            {
                cHandler.RegisterTextBoxControl(
                    textBox,
                    new ApplicationDefinitionCommands.SetWidgetCustomParameterCommand(_parameterInfo.Name, _widget.CustomContent as ApplicationDefinitionWidgetCustomContent, LocalizedStrings.GetString("ApplicationDefinition.ChangeParameter") + label.Text),
                    new CommandHandler.TextBoxConverter(this.FromLocalizedString)
                    );
            }
        }

        private void widget_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            // Only changes to this parameter's Name update the box; NewValue is cast to string and
            // localized, so an unparsable value shows "0".
            if (_parameterInfo != null && _parameterInfo.Name == e.Property)
            {
                textBox.Text = this.ToLocalizedString((string) e.NewValue);
            }
        }

        private void ApplicationDefinitionNumberParamEditor_Resize(object sender, System.EventArgs e)
        {
            // With Width 300, textBox.Left 100 and a margin of 10, the box gets 190, or the
            // maximum width if that is smaller.
            int w = Width - textBox.Left - MisaLorStudio.TextFieldRightMargin;

            if (w > MisaLorStudio.MaxTextFieldWidth)
            {
                w = MisaLorStudio.MaxTextFieldWidth;
            }
            textBox.Width = w;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// A new delegate for the same method and instance equals the one added in
				// RegisterControls, so this removal detaches it and the widget no longer
				// references this editor.
				if(_widget != null)
				{
					((ApplicationDefinitionObject)_widget).PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(widget_PropertyChanged);
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionNumberParamEditor));
         this.label = new System.Windows.Forms.Label();
         this.textBox = new System.Windows.Forms.TextBox();
         this.toolTip = new System.Windows.Forms.ToolTip(this.components);
         this.SuspendLayout();
         // 
         // label
         // 
         resources.ApplyResources(this.label, "label");
         this.label.Name = "label";
         // 
         // textBox
         // 
         resources.ApplyResources(this.textBox, "textBox");
         this.textBox.Name = "textBox";
         // 
         // ApplicationDefinitionNumberParamEditor
         // 
         resources.ApplyResources(this, "$this");
         this.Controls.Add(this.label);
         this.Controls.Add(this.textBox);
         this.Name = "ApplicationDefinitionNumberParamEditor";
         this.Resize += new System.EventHandler(this.ApplicationDefinitionNumberParamEditor_Resize);
         this.ResumeLayout(false);
         this.PerformLayout();
		}
		#endregion
    }
}
