/*
 * Edits a print layout as raw XML in a text box and checks it against an XSD schema. Open loads
 * the text from the attached resource, or from a local file named by a localized string when no
 * resource is attached, and then clears the save flag; each later edit sets the flag again and
 * hides the "valid" indicator. Validation adds every schema warning or error to the message list
 * and records a zero-based line for each one; selecting a message highlights that line. Saving
 * writes the text as UTF-8 to a print layout resource or straight to a file.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;

using System.Resources;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Site;
namespace Autodesk.MisaLor.Studio.UI.PrintLayoutEditor
{
	public partial class PrintLayoutEditor : ResourceControl
    {
        /// <summary>
        /// Shared between buttonValidate_Click and the validation handler, which reads its
        /// LineNumber; it is only assigned while a validation is running.
        /// </summary>
        private XmlTextReader reader;

        public override ResourceType ResourceType
        {
            get { return ResourceType.PrintLayout; }
        }

        /// <summary>
        /// Parallel to listBoxMessages.Items: entry i holds the zero-based text-box line for
        /// message i, so both are cleared together and filled together.
        /// </summary>
        ArrayList lineNumbers = new ArrayList();

        public PrintLayoutEditor()
        {
            InitializeComponent();
            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
        }

        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
          

		#region Opening and saving

        public override void Open()
		{   
            string xamlString;
            // With no resource attached, the editor starts from the local template file instead.
            if (ResourceInfo != null)
            {
                MemoryStream ms = new MemoryStream();
                ResourceInfo.Open(ms);

                StreamReader reader = new StreamReader(ms);
                xamlString = reader.ReadToEnd();
                ms.Close();
            }
            else
            {
                // Open the file in the local directory for new templates
                string executablePath = Path.GetDirectoryName(Application.ExecutablePath);
                string xmlFileName = LocalizedStrings.GetString("PrintLayoutEditor.XmlFileName");

                string pathToXml = Path.Combine(executablePath, xmlFileName);

                StreamReader sr = File.OpenText(pathToXml);
                xamlString = sr.ReadToEnd();
                sr.Close();
            }

            textBoxXML.Text = xamlString;

            // Assigning Text raises TextChanged, which marks the editor dirty, so the flag has to
            // be cleared after the assignment and not before it.
            NeedsSave = false;
        }

        protected override void UploadChangesHook(ResourceInfo destination)
        {
            PrintLayoutInfo template = destination as PrintLayoutInfo;
            // Only a PrintLayoutInfo destination receives the text; for any other destination type
            // nothing is written.
            if (null != template)
            {
                Stream stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(textBoxXML.Text));
                template.Save(stream);
            }
        }

        public override void WriteXmlToFile(string filePath)
        {
            File.Delete(filePath);

            StreamWriter sw = new StreamWriter(new FileStream(filePath, FileMode.Create));
		    sw.Write(textBoxXML.Text);
		    sw.Flush();
            sw.Close();
        }
		#endregion

        
		/// <summary>
		/// Any edit makes the last validation result stale, so the OK picture and label are hidden
		/// until the next validation.
		/// </summary>
		private void textBoxXML_TextChanged(object sender, System.EventArgs e)
		{
            NeedsSave = true;
            pictureBoxOK.Visible = false;
            labelValid.Visible = false;
            FireResourceChanged();
		}

        public override bool Undoable
        {
            // Undo is handed to the text box's own undo buffer, and redo is reported as
            // unavailable.
            get { return textBoxXML.CanUndo; }
        }

        public override bool Redoable
        {
            get { return false; }
        }

        public override string UndoableDescription
        {
            get { return null; }
        }

        public override string RedoableDescription
        {
            get { return null; }
        }

        public override void Undo()
        {
            textBoxXML.Undo();
        }

        public override void Redo()
        {
            return;
        }

		private void buttonValidate_Click(object sender, System.EventArgs e)
        {
            try
            {
                reader = new XmlTextReader(new StringReader(textBoxXML.Text));
                // With no resolver set, external DTDs and entities referenced by the text are not
                // fetched.
                reader.XmlResolver = null;
                string xSDPath = Path.GetDirectoryName(Application.ExecutablePath) + Path.DirectorySeparatorChar +
                    Preference.PrintLayoutSchemaName.Value;
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                settings.Schemas.Add(null, xSDPath);
                settings.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(validatingReader_ValidationEventHandler);
                XmlReader validatingReader = XmlReader.Create(reader, settings);
                // Both lists are cleared together so that message indexes and stored line numbers
                // stay aligned.
                listBoxMessages.Items.Clear();
                lineNumbers.Clear();

                while (validatingReader.Read());
                // An empty message list means the read reached the end with no warnings or errors,
                // so only then is the OK indicator shown.
                if (listBoxMessages.Items.Count > 0)    
                {
                    listBoxMessages.Visible = true;
                    pictureBoxOK.Visible = false;
                    labelValid.Visible = false;
                }
                else
                {
                    listBoxMessages.Visible = false;
                    pictureBoxOK.Visible = true;
                    labelValid.Visible = true;
                }
                reader = null;
                
            }
            
            catch (Exception ex)
            {
                FormsUtilities.AssertDialogOwner(this);

                // Don't actually throw validation exceptions out of the Xml validation.
                // It will blow out the whole process.  If the xml document cannot be loaded, the exception goes here.

                string message = string.Format(LocalizedStrings.GetString("PrintLayoutEditor.CannotValidateMsg"), ex.Message);
                System.Windows.Forms.MessageBox.Show(this, message, LocalizedStrings.GetString("PrintLayoutEditor.CannotValidate"), MessageBoxButtons.OK);
            }
        }
        private void validatingReader_ValidationEventHandler(object sender, System.Xml.Schema.ValidationEventArgs e)
        {
            //ValidationEventArgs is a Warning or an Error
            string errMsg = String.Format(LocalizedStrings.GetString("PrintLayoutEditor.ErrorMsgFormat"), e.Severity.ToString(), e.Message);
            listBoxMessages.Items.Add(errMsg);
            lineNumbers.Add(Math.Max(0, reader.LineNumber - 1));
        }

        private void listBoxMessages_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int idx = listBoxMessages.SelectedIndex;
            if (idx >= 0) {
                int lineNum = (int)lineNumbers[idx];
                int charIdx = 0;
                for (int i = 0; i < lineNum; i++ ) {
                    charIdx += textBoxXML.Lines[i].Length + 2;
                }
                // Select line and display it
                textBoxXML.Select(charIdx, textBoxXML.Lines[lineNum].Length);
                textBoxXML.ScrollToCaret();

            }
        }
    }
}
