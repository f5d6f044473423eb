/*
 * Dialog that lets the user pick the scope and the geometric checks of a validation run, then
 * reads those choices back. The constructor fills the topic combo from the document's connection.
 * Choosing a topic refills the feature class combo, and choosing a point feature class turns off
 * the short-line and vertex-count checks. Each threshold check box enables its default/custom
 * radio pair, and the custom radio enables a text box whose keys are filtered. SelectedObject and
 * IsCanceled change only in the FormClosed handler, so callers read them after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Validators.Properties;

namespace Autodesk.Map.IM.Validators
{
    /// <summary>
    /// Geometric Validation Dialogue Form
    /// </summary>
    public partial class GeometricValidationForm : Form
    {
        #region Fields

        /// <summary>
        /// Source of the topics and feature classes for both combos. It is also the scope used when
        /// neither a topic nor a feature class is chosen.
        /// </summary>
        private readonly TBConnection connection;
        /// <summary>
        /// Scope for validation. It starts as the connection and is replaced only when the dialog
        /// closes with OK.
        /// </summary>
        private object selectObject;

        /// <summary>
        /// Set only by the FormClosed handler, when the dialog result is anything other than OK.
        /// </summary>
        private bool isCanceled = false;
        /// <summary>
        /// Kept so the Help button can reach the application's help viewer.
        /// </summary>
        private readonly Autodesk.Map.IM.Forms.Document doc;

        #endregion

        #region Classes and Methods

        #region ComboboxItem Class

        /// <summary>
        /// Container for Comboboxitems
        /// </summary>
        protected class ComboboxItem
        {
            private readonly string text;
            private readonly object obj;

            /// <summary>
            /// Default constructor
            /// </summary>
            /// <param name="obj">Object to add</param>
            /// <param name="text">The text to show</param>
            public ComboboxItem(object obj, string text)
            {
                this.text = text;
                this.obj = obj;
            }

            /// <summary>
            /// Gets the Text of the Item
            /// </summary>
            public string Text
            {
                // Never returns null, so an item built with no text still yields a string.
                get { return text ?? string.Empty; }
            }

            /// <summary>
            /// Gets the Object of the Item
            /// </summary>
            public object Object
            {
                get { return obj; }
            }

            /// <summary>
            /// Override of method ToString
            /// </summary>
            /// <returns>text of the item</returns>
            public override string ToString()
            {
                // A feature class shows its caption and its localized type through a format
                // resource. Any other object shows its own ToString, and object-less entries such
                // as the "all" rows show Text.
                if (obj is FeatureClass featureclass)
                {
                    FeatureClass tempFc = featureclass;
                    return string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.ComoboxItemFeatureClass, tempFc.Caption, Tools.Localization.EnumLocalize.GetEnumDescription(tempFc.Type));
                }
                
                return Object != null ? obj.ToString() : Text;
            }

        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="doc">The document of which the database belongs to </param>
        public GeometricValidationForm(Forms.Document doc)
        {
            // Checked first because the constructor reads the connection, the name and the feature
            // classes from the document.
            if (doc == null) throw new ArgumentNullException(nameof(doc));

            this.doc = doc;
            // Creates the controls and wires their handlers, so it has to run before any combo or
            // label is touched.
            InitializeComponent();
            connection = doc.Connection;
            selectObject = doc.Connection;
            // Selecting the first topic entry raises the topic change handler, which already loads
            // the connection's feature classes. The connection field must therefore be set before
            // this call.
            SetTopicCombo();
            // Appends the document name to the label text loaded from resources.
            lblDocument.Text = lblDocument.Text + " " + doc.Name;

            // Loads the whole connection's feature classes again. Its selection change runs the
            // point handling, which enables and checks the short-line and vertex boxes.
            SetFeatureClassCombo(doc.Connection.FeatureClasses);

        }
        #endregion


        /// <summary>
        /// Gets or sets the arguments that are checked
        /// </summary>
        public List<ValidatorType> Arguments
        {
            get
            {
                // The list is built in a fixed order: spatial errors, redundant geometries, short
                // line sections, too many vertices, null geometry. With no box checked it is
                // empty, never null.
                List<ValidatorType> list = new List<ValidatorType>();

                if (ckbSpatialErrors.Checked)
                {
                    list.Add(ValidatorType.SpatialErrors);
                }
                
                if (ckbRedunantGeom.Checked)
                {
                    list.Add(ValidatorType.RedundantGeometries);
                }
                
                if (ckbShortLineSect.Checked)
                {
                    list.Add(ValidatorType.ShortLineSections);
                }
                
                if (ckbTooManyVert.Checked)
                {
                    list.Add(ValidatorType.TooManyVertices);
                }
               
                if (ckbNoGeom.Checked)
                {
                    list.Add(ValidatorType.NullGeometry);
                }

                return list;
            }
            set
            {

                // All five boxes are cleared first so the list fully describes the new state. An
                // empty list unchecks everything, repeated entries are harmless, and other values
                // are ignored. Unchecking the short-line or vertex box raises its change handler,
                // which disables its radio pair.
                ckbRedunantGeom.Checked = false;
                ckbShortLineSect.Checked = false;
                ckbNoGeom.Checked = false;
                ckbSpatialErrors.Checked = false;
                ckbTooManyVert.Checked = false;

                foreach (ValidatorType argument in value)
                {
                    if (argument.Equals(ValidatorType.RedundantGeometries))
                    {
                        ckbRedunantGeom.Checked = true;
                    }

                    if (argument.Equals(ValidatorType.SpatialErrors))
                    {
                        ckbSpatialErrors.Checked = true;
                    }

                    if (argument.Equals(ValidatorType.TooManyVertices))
                    {
                        ckbTooManyVert.Checked = true;
                    }

                    if (argument.Equals(ValidatorType.ShortLineSections))
                    {
                        ckbShortLineSect.Checked = true;
                    }

                    if (argument.Equals(ValidatorType.NullGeometry))
                    {
                        ckbNoGeom.Checked = true;
                    }

                }
            }
        }

        /// <summary>
        /// Sets or gets the tolerance value. 
        /// </summary>
        /// <remarks>if return value smaller than 0 not valid</remarks>
        public double SpatialTolerance
        {
            get
            {
                // Returns -1 when the text cannot be parsed, e.g. when it is empty or just ".".
                // The key filter allows no minus sign, so a negative result only means invalid
                // input. Parsing uses the invariant culture, matching the '.' the key filter allows.
                try
                {
                    return Convert.ToDouble(txtTresholdTolerance.Text, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (InvalidCastException)
                {

                    return -1;
                }
                catch (FormatException)
                {
                    return -1;
                }
            }
            // Written with the invariant culture so the separator is '.', the only one the key
            // filter and the getter accept. For example, 0.5 becomes "0.5" in any locale.
            set { txtTresholdTolerance.Text = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Gets the selected object
        /// </summary>
        public object SelectedObject
        {
            get { return selectObject; }
        }

        /// <summary>
        /// Gets or Sets the Number of Vertices limit
        /// </summary>
        /// <remarks>if return value smaller than 0 not valid</remarks>
        public long NumberOfVertices
        {
            get
            {
                try
                {
                    // Empty text raises FormatException and yields -1. The key filter admits no
                    // sign, so a negative result only means there is no usable number.
                    return Convert.ToInt64(txtTreshold.Text);
                }
                catch (InvalidCastException)
                {
                    
                    return -1;
                }
                catch (FormatException)
                {
                    return -1;
                }
            }
            set
            {
                // Formatted with the current culture, the same culture the getter parses with.
                txtTreshold.Text = Convert.ToString(value);
            }
        }

        /// <summary>
        /// Gets or Sets if default value is used
        /// </summary>
        /// <remarks>if custom it will return false</remarks>
        public bool DefaultTolerance
        {
            // Reflects the radio pair for the short-line tolerance, the one next to
            // txtTresholdTolerance.
            get { return rdbDefaultTreshold.Checked; }
            set
            {
                // Both buttons are set explicitly. When the custom button's state changes, its
                // handler enables or disables the tolerance text box and label.
                rdbDefaultTreshold.Checked = value;
                rdbCustomTreshold.Checked = !value;
            }
        }

        /// <summary>
        /// Gets or Sets if default value is used
        /// </summary>
        /// <remarks>if custom it will return false</remarks>
        public bool DefaultTreshold
        {
            // Reflects the radio pair for the vertex count limit, the one next to txtTreshold.
            get { return rdbDefaultNbrOfVertices.Checked; }
            set
            {
                // When the custom button's state changes, its handler enables or disables the
                // vertex text box and label.
                rdbDefaultNbrOfVertices.Checked = value;
                rdbCustomNbrOfVertices.Checked = !value;
            }
        }

        /// <summary>
        /// Gets if form was closed with Cancel or with OK
        /// </summary>
        public bool IsCanceled
        {
            get { return isCanceled; }
        }

        private void SetTopicCombo()
        {
            // The first entry has no object and stands for all topics. The topics follow, ordered
            // by the key "Caption Name" under the default string comparer.
            comboTopic.Items.Clear();
            ComboboxItem cbItem = new ComboboxItem(null, Properties.Resources.allTopicsInTheDocument);
            // Items.Add returns the new index, 0, and selecting it raises
            // comboTopic_SelectedIndexChanged, which loads the connection's feature classes.
            comboTopic.SelectedIndex = comboTopic.Items.Add(cbItem);

            System.Collections.Generic.SortedList<string, Topic> topics = new System.Collections.Generic.SortedList<string, Topic>();            

            // sort topics by caption and name
            foreach (Topic topic in connection.Topics)
            {
                string key = string.Format("{0} {1}", topic.Caption, topic.Name);
                // SortedList.Add throws ArgumentException for a key already present, so
                // caption-plus-name pairs have to be unique among the topics.
                topics.Add(key, topic);
            }
           
            // add each item to combobox
            foreach (Topic topic in topics.Values)
            {
                // No text is given, so the entry displays the topic's own ToString.
                cbItem = new ComboboxItem(topic, null);
                comboTopic.Items.Add(cbItem);
            }
        }

        private void SetFeatureClassCombo(System.Collections.Generic.IList<FeatureClass> featureClasses)
        {
            // Sorting uses the same "Caption Name" key as the topics, so duplicate pairs throw
            // here as well. Classes without a geometry attribute are keyed too, but only classes
            // with one are listed.
            comboFeatureClass.Items.Clear();
            ComboboxItem cbItem = new ComboboxItem(null, Properties.Resources.allFeatureClassesInTheTopics);
            // After Clear the selection moves to 0, which raises
            // comboFeature_SelectedIndexChanged. Because the first entry carries no feature class,
            // the short-line and vertex boxes are re-enabled and re-checked.
            comboFeatureClass.SelectedIndex = comboFeatureClass.Items.Add(cbItem); 
            System.Collections.Generic.SortedList<string, FeatureClass> featClass = new System.Collections.Generic.SortedList<string, FeatureClass>();
            
            // sort features by caption and name
            foreach (FeatureClass feature in featureClasses)
            {
                string key = string.Format("{0} {1}", feature.Caption, feature.Name);
                 featClass.Add(key, feature);
            }
            
            // add each item to combobox
            foreach (FeatureClass feature in featClass.Values)
            {
                if (null != feature.Attributes.Geometry)
                {
                    cbItem = new ComboboxItem(feature, feature.ToString());
                    comboFeatureClass.Items.Add(cbItem);
                }
            }
        }

        private void comboFeature_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ComboboxItem item = comboFeatureClass.SelectedItem as ComboboxItem;
            // A point class turns the short-line and vertex checks off. Any other class, or the
            // "all" entry, enables and checks them again, overwriting the user's earlier choice
            // for those two boxes.
            if (item.Object is FeatureClass featureClass)
            {
                if (featureClass.Type == FeatureClassType.Point)
                {
                    disableForPoint(false);
                }
                else
                {
                    disableForPoint(true);
                }
            }
            else
            {
                disableForPoint(true);
            }
        }

        /// <summary>
        /// The parameter means enable: false disables and unchecks both boxes, and true enables and
        /// checks them. A change in Checked raises each box's own handler, which updates its radio
        /// pair and text box.
        /// </summary>
        private void disableForPoint(bool enable)
        {
            ckbShortLineSect.Enabled = enable;
            ckbShortLineSect.Checked = enable;
            ckbTooManyVert.Enabled = enable;
            ckbTooManyVert.Checked = enable;
        }

        private void comboTopic_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ComboboxItem item = comboTopic.SelectedItem as ComboboxItem;
            // Without a topic object, as with the "all topics" entry, the feature class list
            // covers the whole connection. Each refill resets the feature class choice to its
            // "all" entry.
            if (item.Object is Topic topic)
                SetFeatureClassCombo(topic.FeatureClasses);
            else
                SetFeatureClassCombo(connection.FeatureClasses);
        }

        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            // Opens the help topic named by the resource through the document's application
            // object.
            doc.ApplicationObject.ShowHelp(Validators.Properties.Resources.Help_GeometricValidationForm);
        }

        private void GeometricValidationForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Every result other than OK takes the else branch.
            if (DialogResult == DialogResult.OK)
            {
                ComboboxItem itemFeatureClass = comboFeatureClass.SelectedItem as ComboboxItem;
                ComboboxItem itemTopic = comboTopic.SelectedItem as ComboboxItem;

                FeatureClass tempFeatureClass = itemFeatureClass.Object as FeatureClass;
                Topic tempTopic = itemTopic.Object as Topic;
                // Precedence is feature class, then topic, then the whole connection. For example,
                // topic T with "all feature classes" selects T.
                if (tempFeatureClass != null)
                    selectObject = tempFeatureClass;
                else if (tempTopic != null)
                    selectObject = tempTopic;
                else
                    selectObject = connection;
            }
            else
            {
                // Callers that read the dialog after a cancel get an empty check list as well as
                // IsCanceled.
                Arguments = new List<ValidatorType>();
                isCanceled = true;
            }
        }
        #endregion
        #region double/long Textbox validation
        private void txtTresholdTolerance_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Suppresses every key except digits, backspace and one '.'. Setting Handled drops the
            // character before the text box shows it.
            char pressedKey = e.KeyChar;
            List<char> allowedKeys = new List<char>();
            allowedKeys.Add('0');
            allowedKeys.Add('1');
            allowedKeys.Add('2');
            allowedKeys.Add('3');
            allowedKeys.Add('4');
            allowedKeys.Add('5');
            allowedKeys.Add('6');
            allowedKeys.Add('7');
            allowedKeys.Add('8');
            allowedKeys.Add('9');
            // Tests the whole current text, so once a '.' is present a second one is refused
            // wherever the caret is.
            if (txtTresholdTolerance.Text.IndexOf('.') < 0)
                allowedKeys.Add('.');
            allowedKeys.Add((char)8); //used for backspace

            if (!allowedKeys.Contains(pressedKey))
            {
                e.Handled = true;
            }
        }

        private void txtTreshold_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Same filter without the dot, so only non-negative whole numbers can be typed.
            char pressedKey = e.KeyChar;
            List<char> allowedKeys = new List<char>();
            allowedKeys.Add('0');
            allowedKeys.Add('1');
            allowedKeys.Add('2');
            allowedKeys.Add('3');
            allowedKeys.Add('4');
            allowedKeys.Add('5');
            allowedKeys.Add('6');
            allowedKeys.Add('7');
            allowedKeys.Add('8');
            allowedKeys.Add('9');
            allowedKeys.Add((char)8); //used for backspace
            if (!allowedKeys.Contains(pressedKey))
            {
                e.Handled = true;
            }
        }
        #endregion
        #region enable/disable custom textfields
        private void rdbCustomTreshold_CheckedChanged(object sender, EventArgs e)
        {
            // Hooked only to the custom radio. Checking the default radio in the same panel
            // unchecks this one and raises this event, so both directions pass through here.
            RadioButton temp = (sender as RadioButton);
            txtTresholdTolerance.Enabled = temp.Checked;
            lblCustomShortLineTreshold.Enabled = txtTresholdTolerance.Enabled;
        }
        private void rdbCustomNbrOfVertices_CheckedChanged(object sender, EventArgs e)
        {
            // Same arrangement for the vertex pair: choosing the default radio unchecks this one
            // and disables the text box.
            RadioButton temp = (sender as RadioButton);
            txtTreshold.Enabled = temp.Checked;
            lblCustomVerticesTreshold.Enabled = txtTreshold.Enabled;
        }
        #region Checked
        /// <summary>
        /// sets the default/custom radio button active or inactive
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ckbShortLineSect_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox temp = (sender as CheckBox);
            // The radio pair follows the check box. The text box and label need the box checked
            // and custom chosen, so a checked box with default chosen leaves the text box
            // disabled.
            rdbDefaultTreshold.Enabled = temp.Checked;
            rdbCustomTreshold.Enabled = temp.Checked;
            txtTresholdTolerance.Enabled = temp.Checked && rdbCustomTreshold.Checked;
            lblCustomShortLineTreshold.Enabled = (temp.Checked && rdbCustomTreshold.Checked);
        }
        /// <summary>
        /// sets the default/custom radio button active or inactive
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ckbTooManyVert_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox temp = (sender as CheckBox);
            // Same rule for the vertex limit: the text box is usable only when this box is checked
            // and the custom vertex radio is selected.
            rdbDefaultNbrOfVertices.Enabled = temp.Checked;
            rdbCustomNbrOfVertices.Enabled = temp.Checked;
            txtTreshold.Enabled = temp.Checked && rdbCustomNbrOfVertices.Checked;
            lblCustomVerticesTreshold.Enabled = (temp.Checked && rdbCustomNbrOfVertices.Checked);

        }
        #endregion
        #endregion
    }
}
