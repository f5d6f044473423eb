/*
 * Lets each user choose which dimension feature classes are used for orthogonal calculation and
 * arc intersection, set a constant dimensioning offset, and clear all construction features. On
 * load, both combo boxes are filled with every dimension feature class on the document's
 * connection, and the stored per-user choices and offset are restored from the settings database.
 * On unload, unless cancelled, they are written back. The delete button runs a callback through
 * the application's interaction mechanism that asks for confirmation, empties up to four CONSTRUCT
 * feature classes, regenerates the removed features on a connected map and then shows a reopen
 * hint.
 */
namespace Autodesk.Map.IM.Construct
{
    using System;

    using Autodesk.Map.IM.Config;
    using Autodesk.Map.IM.Construct.Properties;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Forms;
    using Autodesk.Map.IM.Forms.Events;
    using Autodesk.Map.IM.Forms.OptionPages;
    using Autodesk.Map.IM.Settings;
    using System.Windows.Forms;

    /// <summary>
    /// Requires DocumentOptionPage
    /// </summary>
    public partial class CoGoDocumentOptionsForm : DocumentOptionPage
    {
        private Autodesk.Map.IM.Forms.Button buttonDeleteCoGoFeatures;
        private Autodesk.Map.IM.Forms.GroupBox groupBoxMain;
        private Autodesk.Map.IM.Forms.Label labelDescription;
        private Autodesk.Map.IM.Forms.ComboBox comboBoxOrthogonalCalculate;
        private Autodesk.Map.IM.Forms.Label labelOrthogonal;
        private Autodesk.Map.IM.Forms.ComboBox comboBoxArcIntersection;
        private Autodesk.Map.IM.Forms.Label labelArcIntersection;
        private Autodesk.Map.IM.Forms.Label labelDimension;
        /// <summary>
        /// Holds the offset as free text; it is only parsed and checked in SaveSettings.
        /// </summary>
        private Autodesk.Map.IM.Forms.TextBox textBoxConstOffset;
        private Autodesk.Map.IM.Forms.Label labelConstOffset;
        private Autodesk.Map.IM.Forms.GroupBox groupBoxDimension;

        /// <summary>
        /// Constructor
        /// </summary>
        public CoGoDocumentOptionsForm()
        {
            this.InitializeComponent();
        }

        private void CoGoDocumentOptionsForm_Unload(object sender, CancelEventArgs e)
        {
            // Saving is skipped when the unload was cancelled, so the stored settings stay as they
            // were.
            if (!e.Cancel)
            {
                this.SaveSettings();
            }
        }

        private void buttonDeleteCoGoFeatures_Click(object sender, EventArgs e)
        {
            // The deletion runs as the callback of Application.Interaction rather than directly in
            // the click handler.
            this.Application.Interaction(this.DeleteCoGoFeatures);
        }

        private void DeleteCoGoFeatures(object sender, InteractionEventArgs e)
        {
            // Returns without doing anything when there is no document or application object,
            // because the confirmation box below needs the application object.
            if (this.Document == null || this.Document.ApplicationObject == null)
            {
                return;
            }

            if (!this.Document.ApplicationObject.ConfirmBox(Resources.WarningDeleteCogoFeatures, Resources.Construct))
            {
                return;
            }

            try
            {
                // The wait cursor is set and reset only when not running as Product.Web, and the
                // check is repeated in the finally block so both sides stay matched.
                if (ProductInfo.CurrentlyRunning != Product.Web)
                {
                    Cursor.Current = Cursors.WaitCursor;
                }

                // Features are collected from each class before that class is emptied, so the
                // combined list can be passed to RegenerateFeatures afterwards.
                var features = new FeatureList();

                // A class that is not found on the connection comes back null and is skipped; the
                // same collect-then-empty step repeats for the lines, points and markers classes.
                var cogoFC = this.Document.Connection.FeatureClasses["CONSTRUCT"];
                if (cogoFC != null)
                {
                    features.AddRange(cogoFC.GetFeatures());
                    cogoFC.Empty();
                }

                var cogoLineFC = this.Document.Connection.FeatureClasses["CONSTRUCT_LINES"];
                if (cogoLineFC != null)
                {
                    features.AddRange(cogoLineFC.GetFeatures());
                    cogoLineFC.Empty();
                }

                var cogoPointFC = this.Document.Connection.FeatureClasses["CONSTRUCT_POINTS"];
                if (cogoPointFC != null)
                {
                    features.AddRange(cogoPointFC.GetFeatures());
                    cogoPointFC.Empty();
                }

                var cogoMarkersFC = this.Document.Connection.FeatureClasses["CONSTRUCT_MARKERS"];
                if (cogoMarkersFC != null)
                {
                    features.AddRange(cogoMarkersFC.GetFeatures());
                    cogoMarkersFC.Empty();
                }

                // Regeneration happens only when the map is connected; the feature classes are
                // emptied either way.
                if (this.Document.Map.IsConnected(false))
                {
                    this.Document.Map.RegenerateFeatures(true, features);
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions that HandleException does not handle are rethrown with their original
                // stack, and the finally block still restores the cursor.
                if (!ex.HandleException(this.Document, Resources.Construct))
                {
                    throw;
                }
            }
            finally
            {
                if (ProductInfo.CurrentlyRunning != Product.Web)
                {
                    Cursor.Current = Cursors.Default;
                }
            }

            // hint action that the document needs to be reopened
            this.ActivateReopenHint();
        }

        private void CoGoDocumentOptionsForm_Load(object sender, EventArgs e)
        {
            this.ReLayoutUnderHiPPI();

            this.buttonDeleteCoGoFeatures.Text = Resources.DeleteCogoFeatures;

            // Main group box has same title like dialog
            this.Text = Resources.CoGosAndDimensioning;
            // The group box title is copied from Text after Text is set, so both show the same
            // string.
            this.groupBoxMain.Text = this.Text;

            this.HelpContext = Resources.help_CoGoDocumentOptionsForm;
            this.HelpUrl = Resources.help_CoGoDocumentOptionsForm;

            // Dimensioning 
            this.groupBoxDimension.Text = Resources.TitleDimension;
            this.labelConstOffset.Text = Resources.LabelConstOffset;
            this.labelDimension.Text = Resources.LabelDimensionFeatureClass;
            this.labelOrthogonal.Text = Resources.TitleOrthogonalCalculation;

            this.labelArcIntersection.Text = Resources.TitleArcIntersection;

            // Settings are read with Dependency.CurrentUser, so each user has their own stored selections
            // and offset.
            var db = new Database(this.Document.Connection, this.Application.UserId);

            this.FillDimensionFeatureClass(db);

            // With no stored value the offset defaults to 0.0. ToString and the double.TryParse
            // call in SaveSettings both use the current culture, so a displayed value parses back
            // unchanged.
            double constOffset = db.ReadDouble("DIMENSIONING", "CONST_OFFSET", Dependency.CurrentUser, 0.0);
            this.textBoxConstOffset.Text = constOffset.ToString();
        }

        private void FillDimensionFeatureClass(Database db)
        {
            // Both lists are cleared first so that loading the page again does not duplicate the
            // entries.
            this.comboBoxOrthogonalCalculate.Items.Clear();
            this.comboBoxArcIntersection.Items.Clear();

            foreach (FeatureClass fc in this.Document.Connection.FeatureClasses)
            {
                // Only Dimension feature classes are offered, and both combo boxes receive the
                // same list in the same order.
                if (fc.Type == FeatureClassType.Dimension)
                {
                    this.comboBoxOrthogonalCalculate.Items.Add(fc);
                    this.comboBoxArcIntersection.Items.Add(fc);
                }
            }

            if (this.comboBoxOrthogonalCalculate.Items.Count > 0)
            {
                // The stored value is a feature class name that is looked up again on the
                // connection. If it is empty or no longer matches a class, the first entry is
                // selected instead.
                string strOrthFC = db.ReadString("CoGoDimensionSettings", "Orthogonal_Calculation_Dimension", Dependency.CurrentUser);
                if (!string.IsNullOrEmpty(strOrthFC))
                {
                    FeatureClass fc = this.Document.Connection.FeatureClasses[strOrthFC];
                    if (fc != null)
                    {
                        this.comboBoxOrthogonalCalculate.Items.SelectedItem = fc;
                    }
                    else
                    {
                        this.comboBoxOrthogonalCalculate.Items.SelectedIndex = 0;
                    }
                }
                else
                {
                    this.comboBoxOrthogonalCalculate.Items.SelectedIndex = 0;
                }
            }
            else
            {
                // With no dimension classes the box is disabled and has no selection, so
                // SaveSettings writes nothing for this key and the earlier stored name is kept.
                this.comboBoxOrthogonalCalculate.Enabled = false;
            }

            // Mirrors the orthogonal block above, using the ArcIntersection_Dimension key.
            if (this.comboBoxArcIntersection.Items.Count > 0)
            {
                string strArcInterFC = db.ReadString("CoGoDimensionSettings", "ArcIntersection_Dimension", Dependency.CurrentUser);
                if (!string.IsNullOrEmpty(strArcInterFC))
                {
                    FeatureClass fc = this.Document.Connection.FeatureClasses[strArcInterFC];
                    if (fc != null)
                    {
                        this.comboBoxArcIntersection.Items.SelectedItem = fc;
                    }
                    else
                    {
                        this.comboBoxArcIntersection.Items.SelectedIndex = 0;
                    }
                }
                else
                {
                    this.comboBoxArcIntersection.Items.SelectedIndex = 0;
                }
            }
            else
            {
                this.comboBoxArcIntersection.Enabled = false;
            }
        }

        private void SaveSettings()
        {
            var db = new Database(this.Document.Connection, this.Application.UserId);

            // The selection is stored by Name, matching the lookup by name in
            // FillDimensionFeatureClass.
            if (this.comboBoxOrthogonalCalculate.Items.SelectedItem != null)
            {
                db.Write("CoGoDimensionSettings", "Orthogonal_Calculation_Dimension", Dependency.CurrentUser, (this.comboBoxOrthogonalCalculate.Items.SelectedItem as FeatureClass).Name);
            }

            if (this.comboBoxArcIntersection.Items.SelectedItem != null)
            {
                db.Write("CoGoDimensionSettings", "ArcIntersection_Dimension", Dependency.CurrentUser, (this.comboBoxArcIntersection.Items.SelectedItem as FeatureClass).Name);
            }

            double constOffset;
            // The offset is written only if it parses and the text is at most 10 characters long.
            // For example, "12.5" is saved as 12.5, while "0.123456789" is 11 characters long and
            // is rejected.
            if (double.TryParse(this.textBoxConstOffset.Text, out constOffset) && this.textBoxConstOffset.Text.Length <= 10)
            {
                db.Write("DIMENSIONING", "CONST_OFFSET", Dependency.CurrentUser, constOffset);
            }
            else
            {
                // The message names the field by its label text. It does not cancel the unload, so
                // the page still closes with the old offset kept, while the combo selections above
                // have already been written.
                this.Application.MessageBox(
                    string.Format(
                        Resources.fieldValueNotAValidNumber,
                        this.labelConstOffset.Text));
            }
        }
    }
}
