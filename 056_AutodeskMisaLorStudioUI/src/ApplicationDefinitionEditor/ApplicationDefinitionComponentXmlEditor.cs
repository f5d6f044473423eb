/*
 * Shows one component as editable XML in a dialog and builds a new component from the edited text.
 * Setting Control serializes the component's XML object with an XmlSerializer for its runtime type
 * and remembers that type. OK deserializes the text with the same type and converts the result
 * back through CreateFromXmlObject. On success the new component replaces Control and the dialog
 * closes with DialogResult.OK, so the caller reads Control afterwards; the cancel button closes
 * with DialogResult.Cancel and leaves Control as it was.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using System.IO;
using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    public class ApplicationDefinitionComponentXmlEditor : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelEditXml;
        private System.Windows.Forms.TextBox textBoxXml;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button button1;

        /// <summary>
        /// Runtime type of the last serialized XML object; buttonOk_Click parses with it, so
        /// Control should be set to a component before OK is pressed.
        /// </summary>
        private Type _xmlControlType;
        private ApplicationDefinitionComponent _control;

        public ApplicationDefinitionComponentXmlEditor()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionComponentXmlEditor));
            this.labelEditXml = new System.Windows.Forms.Label();
            this.textBoxXml = new System.Windows.Forms.TextBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelEditXml
            // 
            resources.ApplyResources(this.labelEditXml, "labelEditXml");
            this.labelEditXml.Name = "labelEditXml";
            // 
            // textBoxXml
            // 
            resources.ApplyResources(this.textBoxXml, "textBoxXml");
            this.textBoxXml.Name = "textBoxXml";
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // ApplicationDefinitionComponentXmlEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.textBoxXml);
            this.Controls.Add(this.labelEditXml);
            this.Name = "ApplicationDefinitionComponentXmlEditor";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        public ApplicationDefinitionComponent Control
        {
            get { return _control; }
            set { _control = value; UpdateControls(); }
        }

        private void UpdateControls()
        {
            if (_control == null)
            {
                textBoxXml.Text = "";
                return;
            }

            // An error while serializing is shown in a message box and leaves the text box as it
            // was.
            try
            {
                Object xmlControl = _control.GetAsXmlObject();
                
                _xmlControlType = xmlControl.GetType();

                XmlSerializer ser = new XmlSerializer(_xmlControlType);

                StringWriter sw = new StringWriter();

                ser.Serialize(sw, xmlControl);

                string xml = sw.ToString();
                // A StringWriter names utf-16 in the XML declaration; the text box shows utf-8
                // instead, and buttonOk_Click swaps it back before parsing. Replace changes every
                // occurrence in the text, not only the declaration.
                xml = xml.Replace("utf-16", "utf-8");
                textBoxXml.Text = xml;
                textBoxXml.SelectedText = "";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            try
            {
                string xml = textBoxXml.Text;
                xml = xml.Replace("utf-8", "utf-16");
                XmlSerializer deSerializer = new XmlSerializer(_xmlControlType);
                StringReader xmlReader = new StringReader(xml);
                Object xmlControl = deSerializer.Deserialize(xmlReader);

                ApplicationDefinitionComponent control = ApplicationDefinitionComponent.CreateFromXmlObject(xmlControl);

                // A null result keeps the dialog open with no message; an exception from parsing
                // or conversion is shown and also keeps it open.
                if (control != null)
                {
                    _control = control;
                    this.DialogResult = DialogResult.OK;
                    Close();
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
