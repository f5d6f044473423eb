/*
 * Shows a web dialog that lists the active label definitions of the selection provider's label
 * feature class and lets the user pick one, together with one of the provider's filter options if
 * it has any. The constructor validates its arguments, adds the grid columns and lays out the
 * option area. With options, it builds one radio button per option below a hidden placeholder;
 * without options, it hides that area and enlarges the grid. It then fills the grid. Reading
 * LabelDefChosen shows the form and blocks in an Interaction loop until the OK or Cancel handler
 * stores the result, closes the form and breaks that loop, after which SelectedOption holds the
 * chosen option.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.Map.Properties;
using Autodesk.Map.IM.Util;
using Application = Autodesk.Map.IM.Forms.Application;
using Button = Autodesk.Map.IM.Forms.Button;
using Control = Autodesk.Map.IM.Forms.Control;
using GroupBox = Autodesk.Map.IM.Forms.GroupBox;
using Label = Autodesk.Map.IM.Forms.Label;
using RadioButton = Autodesk.Map.IM.Forms.RadioButton;

namespace Autodesk.Map.IM.Map 
{
    /// <summary>
    /// ChooseLabelDefWebForm. 
    /// The constructor of the Dialog is called with an IDynamicSelectionProvider
    /// </summary>
    internal class ChooseLabelDefWebForm : ApplicationForm, IChooseLabelDefForm
    {
        #region Private Variables
        /// <summary>
        /// Read once in the constructor from the label feature class; both FillAllLabelDefs and
        /// ButtonOK_Click look definitions up here.
        /// </summary>
        private ICollection<LabelDef> labelDefs;
        /// <summary>
        /// Set by the OK handler to the definition whose ID matches the selected row; null after
        /// Cancel, after an empty grid, or when no option button is checked.
        /// </summary>
        private LabelDef labelDefChosen;
        private IDynamicSelectionProvider selectionProvider;
        internal Grid listRel;
        internal Button buttonOK;
        internal Button buttonHelp;
        internal Button buttonCancel;
        private GridColumn gcID;
        private GridColumn gcName;
        private GridColumn gcSelect;
        private GridColumn gcAuto;
        private GridColumn gcUserPositioned;
        private GroupBox gbDirectCall;
        private Label lblDirectCall;
        private GroupBox gbGenericFormCall;
        private Label lblFormCallCaption;
        private RadioButton rbPlaceHolder;

        /// <summary>
        /// Maps each filter option key to its radio button; the constructor rejects duplicate keys,
        /// so every key has exactly one button.
        /// </summary>
        private IDictionary<long, RadioButton> selectionButtons = new Dictionary<long, RadioButton>();
        /// <summary>
        /// long.MinValue stands for no option; the constructor and OK handler leave or reset it to
        /// that when the provider has no filter options.
        /// </summary>
        private long selectedOption = long.MinValue;
        private Application application;
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            GridColumns gridColumns = new GridColumns();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseLabelDefWebForm));
            this.listRel = new Grid();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.buttonHelp = new Button();
            this.gbDirectCall = new GroupBox();
            this.lblDirectCall = new Label();
            this.gbGenericFormCall = new GroupBox();
            this.lblFormCallCaption = new Label();
            this.rbPlaceHolder = new RadioButton();
            // 
            // listRel
            // 
            this.listRel.AllowColumnDoubleClickEvent = false;
            this.listRel.AllowColumnHeadClickEvent = false;
            this.listRel.AllowDelete = false;
            this.listRel.AllowInsert = false;
            this.listRel.AllowUpdate = false;
            this.listRel.Columns = gridColumns;
            resources.ApplyResources(this.listRel, "listRel");
            this.listRel.SelectedRowIndex = 0;
            this.listRel.TabIndex = 1;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Click += new System.EventHandler(this.ButtonHelp_Click);
            // 
            // gbDirectCall
            // 
            this.gbDirectCall.Controls.Add(this.lblDirectCall);
            resources.ApplyResources(this.gbDirectCall, "gbDirectCall");
            // 
            // lblDirectCall
            // 
            resources.ApplyResources(this.lblDirectCall, "lblDirectCall");
            // 
            // gbGenericFormCall
            // 
            this.gbGenericFormCall.Controls.Add(this.lblFormCallCaption);
            this.gbGenericFormCall.Controls.Add(this.rbPlaceHolder);
            resources.ApplyResources(this.gbGenericFormCall, "gbGenericFormCall");
            // 
            // lblFormCallCaption
            // 
            resources.ApplyResources(this.lblFormCallCaption, "lblFormCallCaption");
            // 
            // rbPlaceHolder
            // 
            resources.ApplyResources(this.rbPlaceHolder, "rbPlaceHolder");
            this.rbPlaceHolder.TabStop = true;
            // 
            // ChooseLabelDefWebForm
            // 
            this.ClientSize = new System.Drawing.Size(552, 368);
            this.ContainerName = "lblDirectCall";
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.listRel);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.gbDirectCall);
            this.Controls.Add(this.gbGenericFormCall);
            resources.ApplyResources(this, "$this");
            this.Closed += new System.EventHandler(this.ChooseLabelDefWebForm_Closed);
            this.Load += new System.EventHandler(this.FormLoad);
        }
        #endregion

        #region Constructors
        /// <summary>
        /// selectionProvider must not be null
        /// </summary>
        public ChooseLabelDefWebForm(Application application, IDynamicSelectionProvider selectionProvider)
            : base(application)
        {
            // Assignment and check happen in one step; selectionProvider is checked first, so with
            // both arguments null the exception names selectionProvider.
            if((this.selectionProvider=selectionProvider)==null)
            {
                throw new ArgumentNullException("selectionProvider");
            }

            if((this.application = application)==null)
            {
                throw new ArgumentNullException("application");
            }

            // Both the feature class and its label feature class must exist, because the label
            // definitions are taken from the latter.
            var fc = selectionProvider.FeatureClass;
            if (fc == null)
            {
                throw new ArgumentException("The property IDynamicSelectionProvider.FeatureClass must not be null","selectionProvider");
            }
            var labelFC = fc.LabelFeatureClass;

            if (labelFC == null)
            {
                throw new ArgumentException(String.Format("No label feature class is defined for the feature class {0}",fc.Caption),"selectionProvider");
            }

            labelDefs =labelFC.LabelDefinitions;

            // Read before the layout code; its Count later decides which group box stays visible.
            var filterOptions = this.selectionProvider.FilterOptions;
			
			//Initializes all labelForm-controls
			InitializeComponent();
            
            // Create the standard GridColumns ...
            gcName = new GridColumn();
            gcSelect = new GridColumn();
            gcAuto = new GridColumn();
            gcUserPositioned = new GridColumn();
            gcID = new GridColumn();
            
            // ... and set them up
            this.gcName.Name = "gcName";
            this.gcName.Caption = Resources.GridHeadName;
            this.gcName.Width = 168;

            this.gcSelect.Name = "gcSelect";
            this.gcSelect.Caption = Resources.GridHeadSelect;
            this.gcSelect.Width = 298;

            this.gcAuto.Name = "gcAuto";
            this.gcAuto.Caption = Resources.GridHeadAuto;
            this.gcAuto.Width = 67;

            this.gcUserPositioned.Name = "gcUserPositioned";
            this.gcUserPositioned.Caption = Resources.GridHeadUserPos;
            this.gcUserPositioned.Width = 67;

            this.gcID.Name = "gcID";
            this.gcID.Caption = Resources.GridHeadID;
            this.gcID.Width = 50;

            //Adds the standard columns
            this.listRel.Columns.Add(this.gcID);
            // This order must match the order of values in each row built by FillAllLabelDefs: ID,
            // name, auto label, user positioned, select statement.
            this.listRel.Columns.Add(this.gcName);
            this.listRel.Columns.Add(this.gcAuto);
            this.listRel.Columns.Add(this.gcUserPositioned);
            this.listRel.Columns.Add(this.gcSelect);

            // Hide first radio button, it is only used as placeholder, set the location according to the amount of selection options
            this.rbPlaceHolder.Visible = false;
            // The placeholder never shows; it only supplies anchor, location, size and tab index
            // to the generated buttons.
            this.rbPlaceHolder.TabStop = false;
            int numberOfOptions=filterOptions.Count;

            // With options, the direct-call group is hidden and the option group moves into its
            // place; without options, the option group is hidden and the grid takes its space.
            if (numberOfOptions>0) // Create the selection options
            {
                this.gbDirectCall.Visible = false;
                int i = 0;

                RadioButton rb;
                Point location = this.rbPlaceHolder.Location;
                // Each button sits one placeholder height below the previous one; with height 20
                // and the placeholder at Y=30, the third option (i=2) lands at Y=70.
                int height = this.rbPlaceHolder.Height;

                long selectionOption;
                bool tabStopSet = false;

                foreach (KeyValuePair<long, string> pair in filterOptions)
                {
                    selectionOption = pair.Key;
                    // Negative keys are rejected, which keeps every valid option distinct from
                    // long.MinValue.
                    if (selectionOption<0)
                    {
                        throw new ArgumentException("A selection option provided by an IDynamicSelectionProvider must not be less than 0",
                                                    "selectionProvider");
                    }

                    rb = new RadioButton();
                    rb.Anchor = this.rbPlaceHolder.Anchor;
                    rb.Location = new Point(location.X, location.Y + i * height);
                    rb.Size = this.rbPlaceHolder.Size;
                    rb.TabIndex = this.rbPlaceHolder.TabIndex;
                    rb.Name = "rbSelectionOption"+i;

                    this.gbGenericFormCall.Controls.Add(rb);
                    
                   
                    // The key is stored in Tag so the OK handler can read back the option of
                    // whichever button is checked.
                    rb.Tag = selectionOption;
                    rb.Text = pair.Value;

                    // Only the first generated button gets a tab stop, so tabbing enters the group
                    // once.
                    if (!tabStopSet)
                    {
                        rb.TabStop = true;
                        tabStopSet = true;
                    }

                    // A second button for the same key makes the constructor throw rather than
                    // overwrite the first.
                    if (!this.selectionButtons.ContainsKey(selectionOption))
                    {
                        this.selectionButtons.Add(selectionOption,rb);
                    }
                    else
                    {
                        throw new ArgumentException(string.Format("The IDynamicSelectionProvider defines the non-unique option {0} ",selectionOption),"selectionProvider");
                    }

                    ++i;
                }
                
                // Check the current filter value
                selectionButtons[this.selectionProvider.Filter].Checked = true;
                // The provider's current Filter must be one of its option keys; otherwise the
                // dictionary indexer throws KeyNotFoundException. That option starts checked and
                // becomes the initial selectedOption.
                this.selectedOption =(long)selectionButtons[this.selectionProvider.Filter].Tag;

                // Move the gbGenericFormCall to the place of the gbDirectCall
                this.gbGenericFormCall.Location = this.gbDirectCall.Location;
                // The group grows one button height for each option beyond the first; 4 options
                // with height 20 add 60.
                this.gbGenericFormCall.Height += (numberOfOptions-1) *height;
            }
            else // Hide them completely
            {
                this.gbGenericFormCall.Visible = false;

                // Move the list to the place of the gbGenericFormCall
                this.listRel.Location = new Point(this.gbGenericFormCall.Location.X, this.gbGenericFormCall.Location.Y);
                // The grid takes the hidden group's position and adds its height to its own.
                this.listRel.Height += this.gbGenericFormCall.Height;

                // Set the caption text
                this.lblDirectCall.Text = String.Format(Resources.sCreateLabelsForDirectMode,this.selectionProvider.Count,this.selectionProvider.FeatureClass.Caption);
            }
            
            
            //Inserts all label-definition entries into the listcontrol 
            FillAllLabelDefs();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Fills the label-def list with all label-definitions.
        /// </summary>
        private void FillAllLabelDefs()
        {
            // A null collection leaves the grid empty.
            if (labelDefs == null)
                return;

            foreach (LabelDef label in labelDefs)
            {
                // Inactive definitions are skipped, so the grid can have fewer rows than labelDefs
                // has entries.
                if (!label.Active) continue;

                string autoZoom = (label.AutoLabel) ? Resources.Yes : Resources.No;
                string userSelects = (label.UserSelectsPosition) ? Resources.Yes : Resources.No;
                
                // The values must follow the column order set in the constructor; the ID cell is
                // later read back by gcID's name.
                listRel.Rows.Add(new object[] { label.ID, label.Name, autoZoom, userSelects, label.SelectStatement });
            }
            // Tests the count of all definitions, inactive ones included, not the number of rows
            // added.
            if (labelDefs.Count > 0)
            {
                listRel.SelectedRowIndex = 0;
            }
        }
        #endregion

        #region Button Methods
        /// <summary>
        /// Button Cancel_Click method
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">EventArgs e</param>
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // Clearing the choice makes LabelDefChosen return null after Cancel.
            labelDefChosen = null;
            this.Close();
            // Breaking the interaction ends the Run call that LabelDefChosen is blocked in, when
            // an interaction is available.
            var wi = new Interaction();
            if(wi.IsAvailable())
                wi.Break("");
        }

        /// <summary>
        /// Button OK_Click method
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">EventArgs e</param>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // Reset first so that an empty grid or a failed lookup ends with no choice.
            labelDefChosen = null;
            if (labelDefs != null && listRel.Rows != null && listRel.Rows.Count > 0)
            {
                long labelID = 0;
                // The ID cell is parsed with invariant culture; if it does not parse as an
                // integer, the first definition is taken instead.
                if (long.TryParse(listRel.SelectedRow[gcID.Name], NumberStyles.Integer, CultureInfo.InvariantCulture, out labelID))
                {
                    // FirstOrDefault yields null if no definition has that ID.
                    labelDefChosen = labelDefs.FirstOrDefault(lDef => lDef.ID == labelID);
                }
                else if (labelDefs.Count() > 0)
                {
                    labelDefChosen = labelDefs.First();
                }

                // Without options, selectedOption goes back to long.MinValue.
                if (this.selectionProvider.FilterOptions.Count==0) // No option have been provided, take the number or records of the selection set as criterion
                {
                    this.selectedOption = long.MinValue;
                }
                else
                {
                    // The first checked button in the dictionary supplies the option from its Tag.
                    bool found = false;
                    foreach (RadioButton rb in this.selectionButtons.Values)
                    {
                        if (rb.Checked)
                        {
                            found = true;
                            this.selectedOption = (long) rb.Tag;
                            break;
                        }
                    }

                    // If no button is checked, the user gets a message and the choice is cleared,
                    // so the caller receives null.
                    if (!found) // Should never occur
                    {
                        application.MessageBox(Resources.MsgUnableToDetermineLabelDefSelection, ProductInfo.CurrentProductName);
                        labelDefChosen = null;
                    }
                }
            }
            // The form is closed and the interaction broken on every path, including an empty
            // grid.
            this.Close();
            var wi = new Interaction();
            if(wi.IsAvailable())
                wi.Break("");
        }

        /// <summary>
        /// Buton Help_Click method
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">EventArgs e</param>
        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            application.ShowHelp(Resources.Help_ChooseLabelDefForm);
        }
        #endregion

        #region Eventhandler Definition
        /// <summary>
        /// MEthod needed to eliminate the nesting when running the form as dialog window
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">EventArgs e</param>
        private void ChooseLabelDefWebForm_Closed(object sender, System.EventArgs e)
        {
        }
        #endregion

        private void FormLoad(object sender, EventArgs e)
        {
        }

        #region Properties
        /// <summary>
        /// The Dialog must be called to select the label definition
        /// prior to use this property.
        /// </summary>
        public LabelDef LabelDefChosen
        {
            // Each read shows the form and waits in Interaction.Run for a button handler to break
            // it; if Run returns false the result is null whatever was stored.
            get
            {
                this.Visible = true;
                this.Show();
                var wi = new Interaction();
                if(!wi.Run())
                    return null;
                return labelDefChosen;
            }
        }

        /// <summary>
        /// The option chosen by the user or long.MinValue if none have been chosen (in particular if IDynamicSelectionProvider.FilterOptions.Count==0 )
        /// </summary>
        public long SelectedOption 
        {
            // Holds long.MinValue or the option captured by the last OK, so it is meaningful only
            // after LabelDefChosen has been read.
            get
            {
                return this.selectedOption;
            }
        }

        /// <summary>
        /// This property is for internal use only
        /// </summary>
        public bool IsAutoZoom
        { 
            get 
            {
                // Always false.
                return false;
            }
        }
        

        #region Not Supported Properties
        /// <summary>
        /// This property is not supported in this object
        /// </summary>
        public ICollection<LabelDef> LabelDefsChosen
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// This property is not supported in this object
        /// </summary>
        public bool MultiSelect
        {
            // Both accessors throw; the form keeps only one chosen definition.
            get
            {
                throw new NotSupportedException();               
            }

            set
            {
                throw new NotSupportedException();
            }
        }
        #endregion
        #endregion
    }
}
