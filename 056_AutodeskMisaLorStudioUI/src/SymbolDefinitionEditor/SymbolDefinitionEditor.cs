/*
 * Windows Forms editor that holds a symbol definition's XML as plain text in one text box. Open
 * loads the text from the resource or, for a new resource, from a template file next to the
 * executable. Each edit marks the control as needing a save and hides the "valid" indicator.
 * Saving and exporting write out the text box content unchanged. Validate runs a schema-validating
 * reader over the text, adding each message to the list box and its zero-based line to a parallel
 * list, and selecting a message uses that list to highlight the line.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Text;
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.UI.SymbolDefinitionEditor
{
    /// <summary>
    /// Editor for the XML content of a symbol definition resource.
    /// </summary>
    public class SymbolDefinitionEditor : ResourceControl
    {
        private StudioCaptionBar captionBar;
        private Button buttonValidate;
        private TextBox textBoxXML;
        private ListBox listBoxMessages;
        private PictureBox pictureBoxOK;
        private Label labelValid;
        private HelpProvider helpProvider;
        private System.ComponentModel.Container components = null;

        public override ResourceType ResourceType
        {
            get { return ResourceType.SymbolDefinition; }
        }

        /// <summary>
        /// Zero-based line numbers kept in step with listBoxMessages items, so index i of both
        /// refers to the same validation message; both are cleared together before each validation.
        /// </summary>
        private ArrayList lineNumbers = new ArrayList();

        public SymbolDefinitionEditor()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The same help page is set on the caption bar in InitializeComponent, so F1 and the
            // help button open the same topic.
            this.helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
            this.helpProvider.SetHelpKeyword(this, "help_creating_symbols.htm");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolDefinitionEditor));
            this.captionBar = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.buttonValidate = new System.Windows.Forms.Button();
            this.textBoxXML = new System.Windows.Forms.TextBox();
            this.listBoxMessages = new System.Windows.Forms.ListBox();
            this.pictureBoxOK = new System.Windows.Forms.PictureBox();
            this.labelValid = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOK)).BeginInit();
            this.SuspendLayout();
            // 
            // captionBar
            // 
            resources.ApplyResources(this.captionBar, "captionBar");
            this.captionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBar.HelpButtonVisible = true;
            this.captionBar.HelpKeyword = "help_creating_symbols.htm";
            this.captionBar.HelpNamespace = MisaLorStudio.HelpNamespace;
            this.captionBar.Name = "captionBar";
            this.helpProvider.SetShowHelp(this.captionBar, ((bool)(resources.GetObject("captionBar.ShowHelp"))));
            // 
            // buttonValidate
            // 
            resources.ApplyResources(this.buttonValidate, "buttonValidate");
            this.buttonValidate.Name = "buttonValidate";
            this.helpProvider.SetShowHelp(this.buttonValidate, ((bool)(resources.GetObject("buttonValidate.ShowHelp"))));
            this.buttonValidate.Click += new System.EventHandler(this.buttonValidate_Click);
            // 
            // textBoxXML
            // 
            this.textBoxXML.AcceptsTab = true;
            resources.ApplyResources(this.textBoxXML, "textBoxXML");
            this.textBoxXML.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textBoxXML.HideSelection = false;
            this.textBoxXML.Name = "textBoxXML";
            this.helpProvider.SetShowHelp(this.textBoxXML, ((bool)(resources.GetObject("textBoxXML.ShowHelp"))));
            this.textBoxXML.TextChanged += new System.EventHandler(this.textBoxXML_TextChanged);
            // 
            // listBoxMessages
            // 
            resources.ApplyResources(this.listBoxMessages, "listBoxMessages");
            this.listBoxMessages.Name = "listBoxMessages";
            this.helpProvider.SetShowHelp(this.listBoxMessages, ((bool)(resources.GetObject("listBoxMessages.ShowHelp"))));
            this.listBoxMessages.SelectedIndexChanged += new System.EventHandler(this.listBoxMessages_SelectedIndexChanged);
            // 
            // pictureBoxOK
            // 
            resources.ApplyResources(this.pictureBoxOK, "pictureBoxOK");
            this.pictureBoxOK.Name = "pictureBoxOK";
            this.helpProvider.SetShowHelp(this.pictureBoxOK, ((bool)(resources.GetObject("pictureBoxOK.ShowHelp"))));
            this.pictureBoxOK.TabStop = false;
            // 
            // labelValid
            // 
            resources.ApplyResources(this.labelValid, "labelValid");
            this.labelValid.Name = "labelValid";
            this.helpProvider.SetShowHelp(this.labelValid, ((bool)(resources.GetObject("labelValid.ShowHelp"))));
            // 
            // SymbolDefinitionEditor
            // 
            this.Controls.Add(this.labelValid);
            this.Controls.Add(this.pictureBoxOK);
            this.Controls.Add(this.listBoxMessages);
            this.Controls.Add(this.textBoxXML);
            this.Controls.Add(this.buttonValidate);
            this.Controls.Add(this.captionBar);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "SymbolDefinitionEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOK)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #region Public Methods

        public override void Open()
        {
            string xmlContent;
            // A null ResourceInfo means a new, unsaved resource, so the text comes from a template
            // instead.
            if (this.ResourceInfo != null)
            {
                MemoryStream stream = new MemoryStream();
                this.ResourceInfo.Open(stream);
                xmlContent = new StreamReader(stream).ReadToEnd();
                stream.Close();
            }
            else
            {
                string basedir = Path.GetDirectoryName(Application.ExecutablePath);
                string fname = string.Empty;
                // FontSymbol picks the font template, RasterSymbol the raster one, and any other
                // type the default; a missing file makes File.OpenText throw out of Open.
                if (this.ResourceTemplateType == TemplateType.FontSymbol)
                {
                    fname = "Font.SymbolDefinition.xml";
                }
                else if (this.ResourceTemplateType == TemplateType.RasterSymbol)
                {
                    fname = "Raster.SymbolDefinition.xml";
                }
                else
                {
                    fname = "Default.SymbolDefinition.xml";
                }
                
                string file = Path.Combine(basedir, fname);
                StreamReader reader = File.OpenText(file);
                xmlContent = reader.ReadToEnd();
                reader.Close();
            }

            this.textBoxXML.Text = xmlContent;
            // Assigning Text raises TextChanged, which sets NeedsSave to true, so it is reset here
            // to keep a freshly opened resource from counting as modified.
            this.NeedsSave = false;
        }

        protected override void UploadChangesHook(ResourceInfo destination)
        {
            SymbolDefinitionInfo info = destination as SymbolDefinitionInfo;
            if (info != null)
            {
                // The text is encoded as UTF-8 bytes; a destination of any other type is skipped
                // without error.
                info.Save(new MemoryStream(Encoding.UTF8.GetBytes(this.textBoxXML.Text)));
            }
        }

        public override void WriteXmlToFile(string filePath)
        {
            // Deleting first is harmless when the file is absent, and FileMode.Create would
            // truncate an existing file anyway.
            File.Delete(filePath);
            StreamWriter writer = new StreamWriter(new FileStream(filePath, FileMode.Create));
            writer.Write(this.textBoxXML.Text);
            writer.Flush();
            writer.Close();
        }

        #endregion
        #region Event Handlers

        private void textBoxXML_TextChanged(object sender, System.EventArgs e)
        {
            // Any edit makes the last validation result stale, so the OK image and label are
            // hidden, while old messages stay listed.
            this.NeedsSave = true;
            pictureBoxOK.Visible = false;
            labelValid.Visible = false;
            this.FireResourceChanged();
        }

        #endregion
        #region Undo/Redo

        public override bool Undoable
        {
            // Undo relies on the TextBox's own single-level undo, which is why redo is never
            // offered.
            get { return textBoxXML.CanUndo; }
        }

        public override bool Redoable
        {
            get { return false; }
        }

        public override string UndoableDescription
        {
            get 
            {
                return null;
            }
        }

        public override string RedoableDescription
        {
            get 
            {
                return null; 
            }
        }

        public override void Undo()
        {
            this.textBoxXML.Undo();
        }

        public override void Redo()
        {
        }
        #endregion

        /// <summary>
        /// URI resolver that resolves relative URIs against the application's executable location
        /// </summary>
        public class CustomXmlUrlResolver : XmlUrlResolver
        {
            public override Uri ResolveUri(Uri baseUri, string relativeUri)
            {
                Uri uri = new Uri(string.Format("file:///{0}", Application.ExecutablePath));
                return base.ResolveUri(uri, relativeUri);
            }
        }

        /// <summary>
        /// Validate the input against the schema.
        /// </summary>
        private void buttonValidate_Click(object sender, System.EventArgs e)
        {
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                // The document's own schemaLocation attributes choose the schema, which is then
                // fetched through CustomXmlUrlResolver.
                settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessSchemaLocation;
                settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
                settings.ValidationEventHandler += new ValidationEventHandler( validatingReader_ValidationEventHandler );
                settings.XmlResolver = new CustomXmlUrlResolver();

                XmlReader validatingReader = XmlReader.Create(new StringReader(this.textBoxXML.Text), settings);
    
                listBoxMessages.Items.Clear();
                lineNumbers.Clear();

                // Reading to the end drives validation, and schema problems go to the handler
                // instead of throwing. Text that is not well-formed throws instead, which lands in
                // the catch below, leaving any messages gathered so far in the list.
                while (validatingReader.Read()) { }

                // Warnings count too, so any message at all hides the valid indicator.
                if (this.listBoxMessages.Items.Count > 0)
                {
                    this.listBoxMessages.Visible = true;
                    this.pictureBoxOK.Visible = false;
                    this.labelValid.Visible = false;
                }
                else
                {
                    this.listBoxMessages.Visible = false;
                    this.pictureBoxOK.Visible = true;
                    this.labelValid.Visible = true;
                }

                validatingReader = null;
            }
            catch (Exception ex)
            {
                FormsUtilities.AssertDialogOwner(this);

                // The localized format string receives the exception message as its only argument.
                string msg = string.Format(LocalizedStrings.GetString("SymbolDefinitionEditor.CannotValidateMsg"), ex.Message);
                MessageBox.Show(this, msg, LocalizedStrings.GetString("SymbolDefinitionEditor.CannotValidate"), MessageBoxButtons.OK);
            }
        }

        
        /// <summary>
        /// Validation event
        /// </summary>
        private void validatingReader_ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            string errMsg = string.Format(LocalizedStrings.GetString("SymbolDefinitionEditor.ErrorMsgFormat"), e.Severity.ToString(), e.Message);
            IXmlLineInfo lineInfo = sender as IXmlLineInfo;
            // Messages without line info are dropped entirely, so the list box and lineNumbers
            // never differ in length.
            if (lineInfo != null)
            {
                listBoxMessages.Items.Add(errMsg);
                lineNumbers.Add(Math.Max(0, lineInfo.LineNumber - 1));
            }
        }

        /// <summary>
        /// Selection of an item in the listBox - display the relevant line and hightlight it for the user.
        /// </summary>
        private void listBoxMessages_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int index = listBoxMessages.SelectedIndex;
            if (index >= 0)
            {
                int lineNumber = (int)lineNumbers[index];
                // The text may have been edited since validating, so a line past the current end
                // is ignored.
                if (lineNumber >= textBoxXML.Lines.Length) return;

                int start = 0;
                for (int i = 0; i < lineNumber; i++)
                {
                    start += textBoxXML.Lines[i].Length + 2; // add 2 for \r\n
                }

                textBoxXML.Select(start, textBoxXML.Lines[lineNumber].Length);

                // do to a .NET bug with textbox highlighting, we need to force the scroll
                this.textBoxXML.ScrollToCaret();
            }
        }
    }
}
