/*
 * Provides a modal dialog that edits one LabelDef in place: its text, scale and geometry SELECT
 * statements, prefix, suffix, offsets, orientation, position along the object, alignment and
 * labelling flags. The constructor fills the controls while the _init flag is set, so the change
 * handlers that copy control values into _labelDef do nothing until the user starts editing. Text
 * boxes are bound to a validator wrapper, and the OK button checks that wrapper first and then
 * test-runs the SQL statements against the connection before it returns DialogResult.OK. A small
 * panel draws a compass that previews the label orientation against an azimuth the user picks by
 * clicking.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Label = System.Windows.Forms.Label;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Math;
using Autodesk.Map.IM.SqlSheet;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Util.Help;
using Button = System.Windows.Forms.Button;
using CheckBox = System.Windows.Forms.CheckBox;
using ComboBox = System.Windows.Forms.ComboBox;
using GroupBox = System.Windows.Forms.GroupBox;
using Panel = System.Windows.Forms.Panel;
using PictureBox = System.Windows.Forms.PictureBox;
using RadioButton = System.Windows.Forms.RadioButton;
using TextBox = System.Windows.Forms.TextBox;
using Record = Autodesk.Map.IM.Data.DAL.Queries.Record;

namespace Autodesk.Map.IM.Administrator
{
    /// <summary> 
    /// This Form is used to edit the basic settings for the labelling.
    /// The edited LabelDef is available through the public property
    /// LabelDef after the dialog has been closed with OK button.
    /// </summary>
    public class EditLabelForm : Form
    {
        /// <summary>
        /// Connection used for rule-base lookup, units, attribute metadata, the SQL assistant and
        /// the test runs of the statements.
        /// </summary>
        private readonly TBConnection _tbConnection;
        /// <summary>
        /// The caller's instance, edited directly by every change handler, so it already holds
        /// edits before OK is pressed; nothing here restores earlier values when the dialog is
        /// cancelled.
        /// </summary>
        private readonly LabelDef _labelDef;

        /// <summary>
        /// Values stored in LabelDef.PositionAlongObject; InitializeValues treats anything outside
        /// 1..3 as unset.
        /// </summary>
        private const int POSITION_ALONG_OBJECT_BEG = 1;
        private const int POSITION_ALONG_OBJECT_MID = 2;
        private const int POSITION_ALONG_OBJECT_END = 3;

        /// <summary>
        /// True while InitializeValues pushes stored values into the controls; each handler that
        /// writes to _labelDef checks it, so filling the controls does not feed back into the
        /// definition.
        /// </summary>
        private bool _init;
        private Button button1;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private ComboBox cbVerticalAlignment;
        private ComboBox cbHorizontalAlignment;
        private Label label5;
        private Label label6;
        private GroupBox groupBox3;
        private Button buttonSqlAssiGeomSelectStatement;
        private Button buttonSQLAssiSelectStatement;
        private Button buttonSqlAssiScaleSelectStatement;
        /// <summary>
        /// Feature class that owns the label definition; supplies the feature type, the test
        /// feature ID and the default table for the SQL assistant.
        /// </summary>
        private readonly FeatureClass _parentFC;
        /// <summary>
        /// Validation wrapper the text boxes bind to; created in SetUpBindings and queried by
        /// btnOK_Click for IsValid and the error text.
        /// </summary>
        private DynamicValidationBaseNotifyWrapper<LabelDefValidator> _labelDefValidatorWrapper;

        /// <summary>
        /// Same object that was passed to the constructor, holding whatever the handlers wrote into
        /// it.
        /// </summary>
        public LabelDef LabelDef
        {
            get { return this._labelDef; }
        }

        /// <summary>
        /// Compass centre in panel pixels, recomputed on every paint and used by the mouse handler
        /// as the origin for the clicked azimuth.
        /// </summary>
        private Point3D _oriCenter;
        /// <summary>
        /// Clicked sample azimuth in clockwise radians, drawn as the black arrow; relative
        /// orientations are added to it. Starts at 1.0 until the user clicks the panel.
        /// </summary>
        private double _oriAzimuth = 1.0;


        /// <summary>
        /// All three arguments are required and checked before any control is built. Order matters:
        /// the controls must exist before the bindings, and the bindings before InitializeValues,
        /// which writes through the wrapper.
        /// </summary>
        public EditLabelForm([NotNull] FeatureClass parentFC, [NotNull] LabelDef labelDef, [NotNull] TBConnection tbConnection)
        {

            if (parentFC == null)
            {
                throw new ArgumentNullException("parentFC");
            }
            if (labelDef == null)
            {
                throw new ArgumentNullException("labelDef");
            }
            if (tbConnection == null)
            {
                throw new ArgumentNullException("tbConnection");
            }

            _parentFC = parentFC;
            _labelDef = labelDef;
            _tbConnection = tbConnection;

            // Creates the designer controls and wires the event handlers; _init is still false
            // here, but no values have been set yet.
            InitializeComponent();

            ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider1);
            // Must run before InitializeValues, which dereferences _labelDefValidatorWrapper.
            this.SetUpBindings();

            this.Icon = Icons.GetWindowIcon(Resources.TopobaseAdminIconName);

            pbxRight.Image = (Image)IconAsImage.ArrowHorizontal;
            pbxUp.Image = (Image)IconAsImage.ArrowVertical;

            InitializeValues();

            // Appends the definition ID to the caption taken from resources.
            this.Text += (Resources.LabelDefinitionID + _labelDef.ID.ToString());
            tipOrientationInfo.SetToolTip(pnlOrientationInfo, String.Format(Resources.SamplePointOrientation, Environment.NewLine));
        }

        /// <summary>
        /// Copies the LabelDef into the controls. _init stays true throughout, so the events raised
        /// by these assignments leave _labelDef untouched; for example, setting tbxOffsetX before
        /// rbnAbsOffset is checked would otherwise move an absolute offset into the relative field.
        /// </summary>
        private void InitializeValues()
        {
            _init = true;

            // Set through the wrapper, not the text boxes; the OnPropertyChanged bindings carry
            // the values into tbxName and tbxSelectStatement.
            this._labelDefValidatorWrapper.WrappedObject.Name                     = this._labelDef.Name;
            this._labelDefValidatorWrapper.WrappedObject.SelectStatement          = this._labelDef.SelectStatement;

            // Rule bases registered for the label feature class. Each client-side rule whose class
            // implements ILabelTextFeatureRule marks the select-statement box orange and gives it
            // a balloon tooltip.
            RuleBaseList rbs = this._tbConnection.RuleBases[this._parentFC.LabelFeatureClass.ID];
            if (rbs.Count > 0)
            {
                // Rule assemblies are looked up by file name in the directory this assembly was
                // loaded from.
                string startPath = System.IO.Path.GetDirectoryName(this.GetType().Assembly.Location);
                foreach (RuleBase rb in rbs)
                {
                    RuleDef rDef = rb.RuleDef;
                    if (rDef.ClientSide)
                    {
                        // Any failure while resolving a rule (file not found, load error, bad
                        // name) is swallowed and the box keeps its normal look. If GetType finds
                        // no class it returns null, and IsAssignableFrom(null) returns false.
                        try
                        {
                            if (!string.IsNullOrEmpty(rDef.Assembly) && !string.IsNullOrEmpty(rDef.ClassName))
                            {
                                AssemblyName asmn = AssemblyName.GetAssemblyName(startPath + System.IO.Path.DirectorySeparatorChar + rDef.Assembly);
                                Assembly asm = Assembly.Load(asmn);
                                Type type = asm.GetType(rDef.ClassName);

                                // The tooltip is created on this.components, so Dispose releases
                                // it together with the designer components.
                                if (typeof(Autodesk.Map.IM.BaseFeatureRules.ILabelTextFeatureRule).IsAssignableFrom(type))
                                {
                                    var toolTip = new ToolTip(this.components);
                                    toolTip.IsBalloon = true;
                                    toolTip.ToolTipIcon = ToolTipIcon.Info;
                                    toolTip.ToolTipTitle = Resources.LabelTextFeatureRuleTitle;
                                    toolTip.SetToolTip(tbxSelectStatement, Resources.LabelTextFeatureRule);
                                    tbxSelectStatement.BackColor = System.Drawing.Color.Orange;
                                }
                            }
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                }
            }

            // Null properties are shown as empty text, so the bound boxes never receive null.
            this._labelDefValidatorWrapper.WrappedObject.Suffix                   = this._labelDef.Suffix        ?? string.Empty;
            this._labelDefValidatorWrapper.WrappedObject.Prefix                   = this._labelDef.Prefix        ?? string.Empty;
            this._labelDefValidatorWrapper.WrappedObject.ScaleSelectStatement     = this._labelDef.ScaleSelectStatement ?? string.Empty;
            this._labelDefValidatorWrapper.WrappedObject.GeomSelectStatement      = this._labelDef.GeomSelectStatement ?? string.Empty;
            this._labelDefValidatorWrapper.WrappedObject.Example                  = this._labelDef.Example       ?? string.Empty;
            

            // Absolute mode is chosen when either absolute offset is non-zero; otherwise the
            // relative offsets are shown. Example: absolute 0/0 with relative 2/0 opens in
            // relative mode showing 2 and 0. Absolute 0/0 with relative 0/0 also opens in relative
            // mode.
            if (_labelDef.AbsoluteOffsetX != 0 || _labelDef.AbsoluteOffsetY != 0)
            {
                tbxOffsetX.Text = _labelDef.AbsoluteOffsetX.ToString();
                tbxOffsetY.Text = _labelDef.AbsoluteOffsetY.ToString();
                rbnAbsOffset.Checked = true;
            }
            else
            {
                tbxOffsetX.Text = _labelDef.RelativeOffsetX.ToString();
                tbxOffsetY.Text = _labelDef.RelativeOffsetY.ToString();
                rbnRelOffset.Checked = true;
            }

            tbxOrientation.Text = _labelDef.Orientation.ToString();
            rbnRelOrientation.Checked = _labelDef.IsRelativeOrientation;
            rbnAbsOrientation.Checked = !_labelDef.IsRelativeOrientation;

            // For point and label classes only the centre position can be picked.
            if (_parentFC.Type == FeatureClassType.Point || _parentFC.Type == FeatureClassType.Label)
            {
                rbnPosAlongObjectBeginning.Enabled = false;
                rbnPosAlongObjectEnd.Enabled = false;
            }
            else
            {
                rbnPosAlongObjectBeginning.Enabled = true;
                rbnPosAlongObjectEnd.Enabled = true;
            }

            // In range, exactly one of the three buttons is checked to match the stored value.
            if (_labelDef.PositionAlongObject >= POSITION_ALONG_OBJECT_BEG && _labelDef.PositionAlongObject <= POSITION_ALONG_OBJECT_END)
            {
                rbnPosAlongObjectBeginning.Checked = _labelDef.PositionAlongObject == POSITION_ALONG_OBJECT_BEG;
                rbnPosAlongObjectCenter.Checked    = _labelDef.PositionAlongObject == POSITION_ALONG_OBJECT_MID;
                rbnPosAlongObjectEnd.Checked       = _labelDef.PositionAlongObject == POSITION_ALONG_OBJECT_END;
            }
            else
            {
                // Values outside 1..3, such as 0, select Beginning even when that button is
                // disabled. Because _init is set, PositionAlongObject stays unchanged until the
                // user clicks a position button.
                rbnPosAlongObjectBeginning.Checked = true;
            }
            
            // user may decide wether this labeldef should be labelled automatically!
            cbxActive.Checked = _labelDef.Active;
            // Because _init is set, none of these assignments triggers the cascade in
            // cbxAutoLabel_CheckedChanged.
            cbxTextReadable.Checked = _labelDef.TextReadable;
            cbxAutoLabel.Checked = _labelDef.AutoLabel;
            cbxCreateLabelIfTextNull.Checked = _labelDef.OverwriteLabelTextWithNull;
            cbxUserSelectsPosition.Checked = _labelDef.UserSelectsPosition;
            
            // Fill alignment combo boxes
            fillAlignmentBoxes();

            // Caption for the orientation value: the connection's angle unit, the same unit the
            // paint handler converts from.
            unit.Text = UnitDefinitions.UnitDef(_tbConnection.GetUnit(MeasuringUnitType.Angle)).DefaultCaption;

            // From here on, every control change is written into _labelDef.
            _init = false;
        }

        /// <summary>
        /// Updates the name of the label definition.
        /// </summary>
        /// <param name="sender">sender: the name text box</param>
        /// <param name="e">eventArgs: Unused argument</param>
        private void tbxName_TextChanged(object sender, EventArgs e)
        {
            // Wired to the Leave event, so Name is copied when focus leaves the box, not on every
            // keystroke.
            if (!_init)
            {
                this._labelDef.Name = this.tbxName.Text;
            }
        }

        /// <summary>
        /// Copies the raw text. SQLStmtsAreValid later trims and upper-cases a copy for checking
        /// but leaves this stored text as typed.
        /// </summary>
        private void tbxSelectStatement_TextChanged(object sender, EventArgs e)
        {
            if (!_init)
            {
                this._labelDef.SelectStatement = this.tbxSelectStatement.Text;
            }
        }

        private void tbxScaleSelectStatement_TextChanged(object sender, EventArgs e)
        {
            if (!_init)
            {
                this._labelDef.ScaleSelectStatement = this.tbxScaleSelectStatement.Text;
            }
        }

        private void tbxGeomSelectStatement_TextChanged(object sender, EventArgs e)
        {
            if (!_init)
            {
                this._labelDef.GeomSelectStatement = this.tbxGeomSelectStatement.Text;
            }
        }

        /// <summary>
        /// Copies the enum member names of the selected items into the definition. Both combo boxes
        /// need a selection, which fillAlignmentBoxes sets when the stored value matches an item.
        /// </summary>
        private void SetInternalAlignment()
        {
            _labelDef.HorizontalAlignment = ((cbxHorAlign)cbHorizontalAlignment.Items[cbHorizontalAlignment.SelectedIndex]).HORIZONTAL_ALIGNMENT;
            _labelDef.VerticalAlignment = ((cbxVertAlign)cbVerticalAlignment.Items[cbVerticalAlignment.SelectedIndex]).VERTICAL_ALIGNMENT;
        }

        /// <summary>
        /// Checks the three statements on trimmed, upper-cased copies and collects every problem
        /// into one message box. The text statement is required; the scale and geometry statements
        /// may be empty. Returns false if any error was found. As a side effect it sets
        /// _labelDef.Scale.
        /// </summary>
        private bool SQLStmtsAreValid()
        {
            // Test ID for the placeholders: the first ID GetFeatureIDs returns, or "0" when the
            // class has no features.
            Int64[] fIDs = _parentFC.GetFeatureIDs(null);
            String fID = "0";

            if (fIDs.Length > 0)
            {
                fID = fIDs[0].ToString();
            }

            // Upper-casing is what makes the ordinal "SELECT" test and the "$ID" replacement below
            // work for lower-case input.
            String nullSafeTextStmt = (this._labelDef.SelectStatement == null) ? string.Empty : this._labelDef.SelectStatement.Trim().ToUpper();
            String nullSafeScaleStmt = (this._labelDef.ScaleSelectStatement == null) ? string.Empty : this._labelDef.ScaleSelectStatement.Trim().ToUpper();
            String nullSafeGeomStmt = (this._labelDef.GeomSelectStatement == null) ? string.Empty : this._labelDef.GeomSelectStatement.Trim().ToUpper();
            String errorMsg = "";

            if (nullSafeTextStmt.Length > 0)
            {
                if (!IsSelectStmt(nullSafeTextStmt))
                {
                    errorMsg += Resources.TextStmtNoSelectStmt + ".\n\n";
                }
                else
                {
                    String oraErrorMsg;
                    // Example: "select name from t where id = $id" becomes "SELECT NAME FROM T
                    // WHERE ID = $ID", then "... WHERE ID = 42" when the first feature ID is 42.
                    // The substituted statement is then run on the database.
                    if (!IsSelectStmtSyntacticalValid(nullSafeTextStmt.Replace("$ID", fID), out oraErrorMsg))
                    {
                        errorMsg += Resources.SelectStmtInvalid + ":\n" + oraErrorMsg + "\n\n";
                    }
                }
            }
            else
            {
                // An empty or whitespace-only text statement is always an error.
                errorMsg += Resources.SelectStmtInvalid + ":\n" + Resources.NotEmpty + "\n\n";
            }

            // Scale is true whenever the scale statement is non-empty and starts with SELECT,
            // whether or not the test run succeeds.
            _labelDef.Scale = false;
            if (nullSafeScaleStmt.Length > 0)
            {
                if (!IsSelectStmt(nullSafeScaleStmt))
                {
                    errorMsg += Resources.ScaleStmtNoSelectStmt + ".\n\n";
                }
                else
                {
                    _labelDef.Scale = true;
                    String oraErrorMsg;
                    // Scale and geometry statements use "?" instead of "$ID"; every "?" is
                    // replaced with the test ID.
                    if (!IsSelectStmtSyntacticalValid(nullSafeScaleStmt.Replace("?", fID), out oraErrorMsg))
                    {
                        errorMsg += Resources.ScaleStmtInvalid + ":\n" + oraErrorMsg + "\n\n";
                    }
                }
            }

            if (nullSafeGeomStmt.Length > 0)
            {
                if (!IsSelectStmt(nullSafeGeomStmt))
                {
                    errorMsg += Resources.GeomStmtNoSelectStmt + ".\n\n";
                }
                else
                {
                    String oraErrorMsg;
                    if (!IsSelectStmtSyntacticalValid(nullSafeGeomStmt.Replace("?", fID), out oraErrorMsg))
                    {
                        errorMsg += Resources.GeomStmtInvalid + ":\n" + oraErrorMsg + "\n\n";
                    }
                
                    // Counted on the statement before substitution. Example: "... WHERE ID = ? AND
                    // P = ?" gives 2 and is rejected, and a "?" not preceded by "=" counts 0.
                    if (1 != ParameterCount(nullSafeGeomStmt))
                    {
                        errorMsg += Resources.GeomStmtInvalid + ":\n" + Resources.error_OnlyOneParameterAllowed + "\n\n"; 
                    }
                }
            }

            // Errors from all three statements are shown together, each followed by a blank line.
            if (errorMsg.Length > 0)
            {
                MessageBox.Show(this, errorMsg, Resources.InvalidSQLStmt, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Ordinal and case-sensitive, so callers must pass trimmed, upper-cased text. A statement
        /// starting with WITH or a comment returns false.
        /// </summary>
        private bool IsSelectStmt(String stmt)
        {
            return stmt.StartsWith("SELECT", StringComparison.Ordinal);
        }

        /// <summary>
        /// Runs the statement on the connection and reports only DatabaseException as invalid,
        /// returning its message. Any other exception reaches the caller.
        /// </summary>
        private bool IsSelectStmtSyntacticalValid(String stmt, out String oraErrorMsg)
        {
            try
            {
                using (Command cmd = new Command(stmt, _tbConnection))
                {
                  cmd.ExecuteNonQuery(); // Normally would be Execute(), but many selects have bound Catalog properties that are null at this stage of definition
                }
                 

                oraErrorMsg = "";
                return true;
            }
            catch (DatabaseException e)
            {
                // The database message is shown to the user under the statement's heading.
                oraErrorMsg = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Counts "= ?" occurrences, with any whitespace around "=", as the number of bound
        /// parameters.
        /// </summary>
        private int ParameterCount(String preparedStmt)
        {
            System.Text.RegularExpressions.Regex pattern = new System.Text.RegularExpressions.Regex(@"\s*=\s*\?"); // Getting matches for specifically '= ?'
            System.Text.RegularExpressions.MatchCollection matches = pattern.Matches(preparedStmt);
            
            return matches.Count;
        }

        private void tbxPrefix_TextChanged(object sender, EventArgs e)
        {
            if (!_init)
            {
                this._labelDef.Prefix = this.tbxPrefix.Text;
            }
        }

        private void tbxSuffix_TextChanged(object sender, EventArgs e)
        {
            if (!_init)
            {
                this._labelDef.Suffix = this.tbxSuffix.Text;
            }
        }

        private void tbxExample_TextChanged(object sender, EventArgs e)
        {
            if (!_init)
            {
                this._labelDef.Example = this.tbxExample.Text;
            }
        }

        /// <summary>
        /// Each position button writes its own constant when its CheckedChanged fires; the handler
        /// does not read Checked.
        /// </summary>
        private void rbnPosAlongObjectBeginning_CheckedChanged(object sender, EventArgs e)
        {
            if (!_init)
            {
                _labelDef.PositionAlongObject = POSITION_ALONG_OBJECT_BEG;
            }
        }

        private void rbnPosAlongObjectCenter_CheckedChanged(object sender, EventArgs e)
        {
            if (!_init)
            {
                _labelDef.PositionAlongObject = POSITION_ALONG_OBJECT_MID;
            }
        }

        private void rbnPosAlongObjectEnd_CheckedChanged(object sender, EventArgs e)
        {
            if (!_init)
            {
                _labelDef.PositionAlongObject = POSITION_ALONG_OBJECT_END;
            }
        }

        // advance autolabel CheckBox
        private void cbxAutoLabel_CheckedChanged(object sender, EventArgs e)
        {
            // Checking auto label also checks "create label if text is null". Since _init is
            // false, that raises cbxCreateLabelIfTextNull_CheckedChanged and sets
            // OverwriteLabelTextWithNull to true. Unchecking leaves the other box as it is.
            if (!_init)
            {
              _labelDef.AutoLabel = cbxAutoLabel.Checked;

              if (cbxAutoLabel.Checked)
              {
                cbxCreateLabelIfTextNull.Checked = true; // may retain using UserSelectedposition=false and OverwriteLabelWithNullText = false. Occasion also on unchecking of cbxAutoLabel.
              }
            }
        }

        // advance UserSelectsPosition CheckBox
        private void cbxUserSelectsPosition_CheckedChanged(object sender, EventArgs e)
        {
            if (!_init)
            {
              _labelDef.UserSelectsPosition = cbxUserSelectsPosition.Checked;
            }
        }

        // advance OverwriteLablelTextWithNull CheckBox
        private void cbxCreateLabelIfTextNull_CheckedChanged(object sender, EventArgs e)
        {
            if (!_init)
            {
              _labelDef.OverwriteLabelTextWithNull = cbxCreateLabelIfTextNull.Checked;
            }
        }

        private void cbxActive_CheckedChanged(object sender, EventArgs e)
        {
            if (!_init)
            {
                _labelDef.Active = cbxActive.Checked;
            }
        }

        private void cbxTextReadable_CheckedChanged(object sender, EventArgs e)
        {
            if (!_init)
            {
                _labelDef.TextReadable = cbxTextReadable.Checked;
            }
        }

        /// <summary>
        /// Switching mode raises CheckedChanged on both buttons, so both offsets are reparsed
        /// twice; both passes read rbnAbsOffset.Checked and give the same result.
        /// </summary>
        private void rbnAbsOffset_CheckedChanged(object sender, EventArgs e)
        {
            SetOffsetY();

            SetOffsetX();
        }

        private void rbnRelOffset_CheckedChanged(object sender, EventArgs e)
        {
            SetOffsetY();

            SetOffsetX();
        }

        /// <summary>
        /// Parses the Y box in the current culture and stores it in the absolute or relative field,
        /// zeroing the other. The two modes stay exclusive.
        /// </summary>
        private void SetOffsetY()
        {
            if (!_init)
            {

                try
                {
                    // Example: with a German culture "1,5" parses as 1.5. An empty box throws
                    // FormatException.
                    double iOffsetY = Convert.ToDouble(tbxOffsetY.Text, System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat);
                    if (rbnAbsOffset.Checked)
                    {
                        _labelDef.AbsoluteOffsetY = iOffsetY;
                        _labelDef.RelativeOffsetY = 0;
                    }
                    else
                    {
                        _labelDef.AbsoluteOffsetY = 0;
                        _labelDef.RelativeOffsetY = iOffsetY;
                    }

                }
                catch (FormatException)
                {
                    // Unparsable or empty text clears both Y offsets, not just the active one.
                    _labelDef.AbsoluteOffsetY = 0;
                    _labelDef.RelativeOffsetY = 0;
                }
            }
        }

        private void tbxOffsetY_TextChanged(object sender, EventArgs e)
        {
            SetOffsetY();
        }

        /// <summary>
        /// X counterpart of SetOffsetY with the same rules: the active field gets the value, the
        /// other is zeroed, and bad text zeroes both.
        /// </summary>
        private void SetOffsetX()
        {
            if (!_init)
            {
                try
                {
                    double iOffsetX = Convert.ToDouble(tbxOffsetX.Text, Thread.CurrentThread.CurrentCulture.NumberFormat);
                    if (rbnAbsOffset.Checked)
                    {
                        _labelDef.AbsoluteOffsetX = iOffsetX;
                        _labelDef.RelativeOffsetX = 0;
                    }
                    else
                    {
                        _labelDef.AbsoluteOffsetX = 0;
                        _labelDef.RelativeOffsetX = iOffsetX;
                    }
                }
                catch (FormatException)
                {
                    _labelDef.AbsoluteOffsetX = 0;
                    _labelDef.RelativeOffsetX = 0;
                }
            }
        }

        private void tbxOffsetX_TextChanged(object sender, EventArgs e)
        {
            SetOffsetX();
        }

        /// <summary>
        /// Stores the orientation value in the connection's angle unit and the relative flag, then
        /// repaints the compass. Unparsable text resets the definition to 0 and relative.
        /// </summary>
        private void SetOrientation()
        {
            if (!_init)
            {
                try
                {
                    double iOrientation = Convert.ToDouble(tbxOrientation.Text, Thread.CurrentThread.CurrentCulture.NumberFormat);
                    _labelDef.Orientation = iOrientation;
                    _labelDef.IsRelativeOrientation = rbnRelOrientation.Checked;
                    // Refresh repaints synchronously, so the red arrow follows each keystroke.
                    pnlOrientationInfo.Refresh();
                }
                catch (FormatException)
                {
                    // On failure the panel is not refreshed, and its paint handler skips drawing
                    // while the text stays unparsable.
                    _labelDef.Orientation = 0;
                    _labelDef.IsRelativeOrientation = true;
                }
            }
        }

        /// <summary>
        /// Keeps only digits, comma, period, plus and minus, in order. Example: "45.5 deg" becomes
        /// "45.5", and "-1,5x" becomes "-1,5". The result can still be unparsable, such as "1.2.3".
        /// </summary>
        private string ToNumeric(string value)
        {
            string result = string.Empty;

            foreach (var chr in value)
            {
                if ("0123456789,.+-".Contains(chr.ToString()))
                {
                    result += chr;
                }
            }

            return result;
        }

        private void tbxOrientation_TextChanged(object sender, EventArgs e)
        {
            // Filtering the box's own text raises TextChanged again; the second pass finds nothing
            // left to remove.
            tbxOrientation.Text = ToNumeric(tbxOrientation.Text);
            SetOrientation();
        }

        private void rbnAbsOrientation_CheckedChanged(object sender, EventArgs e)
        {
            SetOrientation();
        }

        private void rbnRelOrientation_CheckedChanged(object sender, EventArgs e)
        {
            SetOrientation();
        }

        /// <summary>
        /// Closes the dialog with OK only when the bound fields validate and all SQL statements
        /// pass. Alignment is copied only at that point, because the combo boxes have no change
        /// handlers.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!this._labelDefValidatorWrapper.IsValid)
            {
                // When NotifyInvalidProperties returns false, the wrapper's error text is shown in
                // a task dialog; either way the dialog stays open.
                if (!this._labelDefValidatorWrapper.NotifyInvalidProperties())
                {
                    TaskDialog.Show(this, Resources.ErrorLabelDefSettingsInvalid, ProductInfo.CurrentProductName, TaskDialogButtons.Ok, TaskDialogIcons.Error, this._labelDefValidatorWrapper.Error, false);
                }
                return;
            }

            // SQLStmtsAreValid shows its own message on failure, so nothing more is done here.
            if (SQLStmtsAreValid())
            {
                SetInternalAlignment();
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Draws a compass: a white disc with grey cross-hairs, a black arrow for the clicked
        /// azimuth, and a red arrow for the label orientation. Unparsable orientation text makes
        /// the handler draw nothing.
        /// </summary>
        private void pnlOrientationInfo_Paint(object sender, PaintEventArgs e)
        {
            var graph = pnlOrientationInfo;

            try
            {
                // The text is in the angle unit shown in the unit label and is converted to
                // clockwise radians on the next line.
                var relOrientation = Convert.ToDouble(tbxOrientation.Text, Thread.CurrentThread.CurrentCulture.NumberFormat);
                var unit = _tbConnection.GetUnit(MeasuringUnitType.Angle);
                // Clockwise radians, like the clicked azimuth it may be added to and the drawing
                // below.
                var orientation = Conversion.FromUnitToUnit(relOrientation, unit, MeasuringUnit.RadianClockwise);

                var itemAzimuth = _oriAzimuth;

                #region drawing

                Pen pen;
                Graphics g = e.Graphics;

                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                // Fits a circle in the smaller panel side. Example: 100x80 gives diameter 80,
                // radius 40 and startPos 35; the disc is drawn at (5,5) with size 70, so its
                // centre is (40,40), which radius is reset to. Small panels keep startPos at least
                // 5.
                var diameter = graph.Width < graph.Height ? graph.Width : graph.Height;
                var radius = (diameter / 2);
                var startPos = radius > 10 ? radius - 5 : 5;
                radius = 5 + startPos;

                pen = new Pen(graph.ForeColor);

                g.FillEllipse(new SolidBrush(Color.White), 5, 5, startPos * 2, startPos * 2);
                pen = new Pen(Brushes.LightGray);
                g.DrawLine(pen, radius, (radius - startPos), radius, (radius + startPos));
                g.DrawLine(pen, (radius - startPos), radius, (radius + startPos), radius);

                pen = new Pen(Color.Black);
                g.DrawEllipse(pen, 5, 5, startPos * 2, startPos * 2);

                // Stored for pnlOrientationInfo_MouseDown, which measures clicks from this point.
                _oriCenter = new Point3D(radius, radius, 0);
                // Arrow length is one pixel shorter than the disc radius, so the tips stay inside
                // the outline.
                startPos = startPos - 1;

                using (System.Drawing.Drawing2D.GraphicsPath fGP = new System.Drawing.Drawing2D.GraphicsPath())
                {
                    //north
                    var phi = itemAzimuth - (System.Math.PI / 2);
                    // Subtracting pi/2 makes azimuth 0 point up on screen and increase clockwise.
                    // Example: azimuth 0 gives (radius, radius - startPos), and pi/2 gives (radius
                    // + startPos, radius).
                    var x2 = (float)(radius + (System.Math.Cos(phi) * startPos));
                    var y2 = (float)(radius + (System.Math.Sin(phi) * startPos));

                    pen.Width = 2;

                    g.DrawLine(pen, (float)radius, (float)radius, x2, y2);

                    // Arrowhead: the tip plus two points half the arrow length back along
                    // directions rotated by plus and minus pi/8.
                    var phiEdge = System.Math.PI / 8;
                    var phiD = itemAzimuth + phiEdge;
                    var phiI = itemAzimuth - phiEdge;
                    var r = startPos * 0.50;

                    var x = new[] { x2, (float)(x2 - (System.Math.Sin(phiD) * r)), (float)(x2 - (System.Math.Sin(phiI) * r)) };
                    var y = new[] { y2, (float)(y2 + (System.Math.Cos(phiD) * r)), (float)(y2 + (System.Math.Cos(phiI) * r)) };

                    // Adds the two edges tip-to-side and side-to-side; FillPath closes the figure
                    // into a triangle.
                    for (var j = 0; j < x.Length - 1; j++)
                    {
                        fGP.AddLine(x[j], y[j], x[j + 1], y[j + 1]);
                    }

                    g.FillPath(new SolidBrush(Color.Black), fGP);
                }

                using (System.Drawing.Drawing2D.GraphicsPath fGP = new System.Drawing.Drawing2D.GraphicsPath())
                {
                    if (rbnRelOrientation.Checked)
                    {
                        // In relative mode the red arrow is the clicked azimuth plus the
                        // orientation; in absolute mode the orientation alone, measured from up.
                        orientation = orientation + itemAzimuth;
                    }

                    //azimuth
                    var phiRel = orientation - (System.Math.PI / 2);
                    // Same construction as the black arrow, using the resulting orientation.
                    var x2Rel = (float)(radius + (System.Math.Cos(phiRel) * startPos));
                    var y2Rel = (float)(radius + (System.Math.Sin(phiRel) * startPos));

                    pen.Width = 2;
                    pen.Color = Color.Red;
                    g.DrawLine(pen, (float)radius, (float)radius, x2Rel, y2Rel);

                    var phiEdgeRel = System.Math.PI / 8;
                    var phiDRel = orientation + phiEdgeRel;
                    var phiIRel = orientation - phiEdgeRel;
                    var rRel = startPos * 0.5;

                    var xRel = new[] { x2Rel, (float)(x2Rel - (System.Math.Sin(phiDRel) * rRel)), (float)(x2Rel - (System.Math.Sin(phiIRel) * rRel)) };
                    var yRel = new[] { y2Rel, (float)(y2Rel + (System.Math.Cos(phiDRel) * rRel)), (float)(y2Rel + (System.Math.Cos(phiIRel) * rRel)) };

                    for (var j = 0; j < xRel.Length - 1; j++)
                    {
                        fGP.AddLine(xRel[j], yRel[j], xRel[j + 1], yRel[j + 1]);
                    }

                    g.FillPath(new SolidBrush(Color.Red), fGP);
                }

                pen.Dispose();
                g.Dispose();

                #endregion
            }
            catch (FormatException)
            {
            }
        }

        /// <summary>
        /// Takes the clicked point as the new sample azimuth, measured from the compass centre, and
        /// repaints. An IMException from the calculation leaves the azimuth unchanged.
        /// </summary>
        private void pnlOrientationInfo_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (_oriCenter != null)
                {
                    // Flips Y so that up on screen is the positive direction for the azimuth
                    // calculation.
                    var y = (pnlOrientationInfo.Height - e.Y);
                    var mouseCoord = new Point3D(e.X, y, 0);

                    // A NaN result is replaced by 0, which draws the black arrow pointing up.
                    _oriAzimuth = Calculations.Azimuth(_oriCenter, mouseCoord);
                    if (double.IsNaN(_oriAzimuth))
                    {
                        _oriAzimuth = 0;
                    }
                }

                // The red arrow depends on _oriAzimuth in relative mode, so both arrows are
                // redrawn.
                pnlOrientationInfo.Refresh();
            }
            catch (IMException)
            {
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
          HelpUtility.ShowDesktopHelp(this, Resources.help_EditLabelForm);
        }

        /// <summary>
        /// Regeneration needs the definition to exist in the connection's LabelDefs; otherwise an
        /// info message is shown and nothing opens.
        /// </summary>
        private void btnRegenerates_Click(object sender, EventArgs e)
        {
            if (this._tbConnection.LabelDefs[this._labelDef.ID] == null) // The regenration is handled via events to the database
            {
                MessageBox.Show(Resources.regenerationPreCondition, Resources.Info, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Opened non-modally on the same LabelDef instance this dialog is editing.
            RegenerateLabelForm regenerateUserForm = new RegenerateLabelForm(this._labelDef);
            regenerateUserForm.Show(); 
        }

        /// <summary>
        /// Opens the SQL assistant on the feature class table with the current text. On OK the
        /// result is written into the text box, which updates both the binding and _labelDef.
        /// </summary>
        private void buttonSQLAssiSelectStatement_Click(object sender, EventArgs e)
        {
            Autodesk.Map.IM.SqlSheet.SqlAssistent sqlBuilder = new Autodesk.Map.IM.SqlSheet.SqlAssistent(this._tbConnection);

            sqlBuilder.DefaultTable = this._parentFC.Name;
            // The text statement uses "$id" as its placeholder, bound here to the lowest primary
            // key from GetTestFid.
            sqlBuilder.Parameters.Add("$id", this.GetTestFid());
            sqlBuilder.SqlStatement = this.tbxSelectStatement.Text;

            if (sqlBuilder.ShowDialog() == DialogResult.OK)
            {
                this.tbxSelectStatement.Text = sqlBuilder.SqlStatement;
            }

            sqlBuilder.Dispose();
        }

        private void buttonSqlAssiGeomSelectStatement_Click(object sender, EventArgs e)
        {
            Autodesk.Map.IM.SqlSheet.SqlAssistent sqlBuilder = new Autodesk.Map.IM.SqlSheet.SqlAssistent(this._tbConnection);

            sqlBuilder.DefaultTable = this._parentFC.Name;
            // The geometry and scale statements use "?" as their placeholder, matching the
            // replacement in SQLStmtsAreValid.
            sqlBuilder.Parameters.Add("?", this.GetTestFid());
            sqlBuilder.SqlStatement = this.tbxGeomSelectStatement.Text;

            if (sqlBuilder.ShowDialog() == DialogResult.OK)
            {
                this.tbxGeomSelectStatement.Text = sqlBuilder.SqlStatement;
            }

            sqlBuilder.Dispose();
        }

        private void buttonSqlAssiScaleSelectStatement_Click(object sender, EventArgs e)
        {
            Autodesk.Map.IM.SqlSheet.SqlAssistent sqlBuilder = new Autodesk.Map.IM.SqlSheet.SqlAssistent(this._tbConnection);

            sqlBuilder.DefaultTable = this._parentFC.Name;
            sqlBuilder.Parameters.Add("?", this.GetTestFid());
            sqlBuilder.SqlStatement = this.tbxScaleSelectStatement.Text;

            if (sqlBuilder.ShowDialog() == DialogResult.OK)
            {
                this.tbxScaleSelectStatement.Text = sqlBuilder.SqlStatement;
            }

            sqlBuilder.Dispose();
        }

        /// <summary>
        /// Fills the Alignments-ComboBoxes.
        /// </summary>
        private void fillAlignmentBoxes()
        {
            // Rebuilds both lists from the localized enum entries: each item holds the enum member
            // name and its display text. Then it selects the item whose name equals the stored
            // alignment. If nothing matches, no item is selected.
            cbHorizontalAlignment.BeginUpdate();
            cbHorizontalAlignment.Items.Clear();

            var list = EnumLocalize.GetList<LabelDefHorizontalAlignment>();

            foreach (var l in list)
            {
                cbHorizontalAlignment.Items.Add(new cbxHorAlign(l.Key.ToString(), l.Value));
            }

            cbHorizontalAlignment.EndUpdate();

            // Runs after EndUpdate, so the selection applies to the finished list.
            foreach (cbxHorAlign t in cbHorizontalAlignment.Items)
            {
                if (_labelDef.HorizontalAlignment == t.HORIZONTAL_ALIGNMENT)
                {
                    cbHorizontalAlignment.SelectedIndex = cbHorizontalAlignment.Items.IndexOf(t);
                    break;
                }
            }

            cbVerticalAlignment.BeginUpdate();
            cbVerticalAlignment.Items.Clear();

            var verticalAlignmentlist = EnumLocalize.GetList<LabelDefVerticalAlignment>();

            foreach (var l in verticalAlignmentlist)
            {
                cbVerticalAlignment.Items.Add(new cbxVertAlign(l.Key.ToString(), l.Value));
            }

            cbVerticalAlignment.EndUpdate();

            foreach (cbxVertAlign t in cbVerticalAlignment.Items)
            {
                if (_labelDef.VerticalAlignment == t.VERTICAL_ALIGNMENT)
                {
                    cbVerticalAlignment.SelectedIndex = cbVerticalAlignment.Items.IndexOf(t);
                    break;
                }
            }
        }

        /// <summary>
        /// Combo box item pairing a horizontal alignment enum name with its localized caption.
        /// </summary>
        private class cbxHorAlign
        {
            private string _internal;
            private string _text;

            public cbxHorAlign(string internalText, string text)
            {
                this._internal = internalText;
                this._text = text;
            }

            public string HORIZONTAL_ALIGNMENT
            {
                get { return _internal; }
            }

            /// <summary>
            /// The combo box displays the localized caption returned here.
            /// </summary>
            public override string ToString()
            {
                return _text;
            }
        }

        /// <summary>
        /// Vertical counterpart of cbxHorAlign.
        /// </summary>
        private class cbxVertAlign
        {
            private string _internal;
            private string _text;

            public cbxVertAlign(string internalText, string text)
            {
                this._internal = internalText;
                this._text = text;
            }

            public string VERTICAL_ALIGNMENT
            {
                get { return _internal; }
            }

            public override string ToString()
            {
                return _text;
            }
        }

        /// <summary>
        /// Returns the lowest primary key of the parent feature class as text, for the SQL
        /// assistant's parameter.
        /// </summary>
        private String GetTestFid()
        {
            String tmpFID = "0"; // Use a fallback that is affected - at all, but reserved in the database
            Query query = new Query();
            QTable qTable = new QTable(this._parentFC);
            QField qPK = new QField(this._parentFC.Attributes.PrimaryKey);

            // Ordered by the key and limited to one row, so at most one record is read; with an
            // empty table the fallback "0" is kept.
            foreach (Record rec in query.Select(qPK).From(qTable).OrderBy(qPK).LimitTo(1).Execute(this._tbConnection))
            {
                tmpFID = rec.GetInt64(0).ToString();
                break;
            }

            return tmpFID;
        }

        #region Data Binding

        /// <summary>
        /// Creates the validator wrapper, attaches it to the error provider, and binds each text
        /// box's Text to the matching wrapper property with immediate updates. Each box's MaxLength
        /// is taken from the LabelDef attribute metadata.
        /// </summary>
        private void SetUpBindings()
        {
            // Starts from an empty validator; InitializeValues fills it afterwards from the
            // LabelDef.
            this._labelDefValidatorWrapper = new DynamicValidationBaseNotifyWrapper<LabelDefValidator>(new LabelDefValidator(), this._tbConnection);

            // Lets the error provider show validation errors next to the bound boxes.
            this.errorProvider1.DataSource = this._labelDefValidatorWrapper;

            // When no maximum length is defined, GetValueOrDefault gives 0, which TextBox treats
            // as its default limit.
            this.tbxName.MaxLength = AttributeCache.GetAttribute(this._tbConnection, typeof(LabelDef), ReflectionUtilities.GetPropertyName((LabelDef def) => def.Name)).GetMaxLength().GetValueOrDefault();
            // OnPropertyChanged pushes each keystroke into the wrapper, so IsValid reflects the
            // current text when OK is pressed.
            this.tbxName.DataBindings.Add("Text", this._labelDefValidatorWrapper, "Name", false, DataSourceUpdateMode.OnPropertyChanged);

            this.tbxSelectStatement.MaxLength = AttributeCache.GetAttribute(this._tbConnection, typeof(LabelDef), ReflectionUtilities.GetPropertyName((LabelDef def) => def.SelectStatement)).GetMaxLength().GetValueOrDefault();
            this.tbxSelectStatement.DataBindings.Add("Text", this._labelDefValidatorWrapper, "SelectStatement", false, DataSourceUpdateMode.OnPropertyChanged);
            this.tbxPrefix.MaxLength = AttributeCache.GetAttribute(this._tbConnection, typeof(LabelDef), ReflectionUtilities.GetPropertyName((LabelDef def) => def.Prefix)).GetMaxLength().GetValueOrDefault();
            this.tbxPrefix.DataBindings.Add("Text", this._labelDefValidatorWrapper, "Prefix", false, DataSourceUpdateMode.OnPropertyChanged);

            this.tbxSuffix.MaxLength = AttributeCache.GetAttribute(this._tbConnection, typeof(LabelDef), ReflectionUtilities.GetPropertyName((LabelDef def) => def.Suffix)).GetMaxLength().GetValueOrDefault();
            this.tbxSuffix.DataBindings.Add("Text", this._labelDefValidatorWrapper, "Suffix", false, DataSourceUpdateMode.OnPropertyChanged);

            this.tbxGeomSelectStatement.MaxLength = AttributeCache.GetAttribute(this._tbConnection, typeof(LabelDef), ReflectionUtilities.GetPropertyName((LabelDef def) => def.GeomSelectStatement)).GetMaxLength().GetValueOrDefault();
            this.tbxGeomSelectStatement.DataBindings.Add("Text", this._labelDefValidatorWrapper, "GeomSelectStatement", false, DataSourceUpdateMode.OnPropertyChanged);

            this.tbxExample.MaxLength = AttributeCache.GetAttribute(this._tbConnection, typeof(LabelDef), ReflectionUtilities.GetPropertyName((LabelDef def) => def.Example)).GetMaxLength().GetValueOrDefault();
            this.tbxExample.DataBindings.Add("Text", this._labelDefValidatorWrapper, "Example", false, DataSourceUpdateMode.OnPropertyChanged);

            this.tbxScaleSelectStatement.MaxLength = AttributeCache.GetAttribute(this._tbConnection, typeof(LabelDef), ReflectionUtilities.GetPropertyName((LabelDef def) => def.ScaleSelectStatement)).GetMaxLength().GetValueOrDefault();
            this.tbxScaleSelectStatement.DataBindings.Add("Text", this._labelDefValidatorWrapper, "ScaleSelectStatement", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Designer controls; the values shown in them are set by InitializeValues, not here.
        /// </summary>
        private Label label1;
        private Label label3;
        private Label label4;
        private Label labelScaleStatement;
        private Label label7;
        private Panel panel2;
        private Panel panel3;
        private TextBox tbxName;
        private TextBox tbxSuffix;
        private TextBox tbxSelectStatement;
        private TextBox tbxScaleSelectStatement;
        private TextBox tbxExample;
        private RadioButton rbnRelOrientation;
        private RadioButton rbnAbsOrientation;
        private TextBox tbxPrefix;
        private Button btnOK;
        private Button btnCancel;
        private Button btnRegenerates;
        private RadioButton rbnPosAlongObjectCenter;
        private RadioButton rbnPosAlongObjectBeginning;
        private RadioButton rbnPosAlongObjectEnd;
        private CheckBox cbxAutoLabel;
        private CheckBox cbxCreateLabelIfTextNull;
        private CheckBox cbxUserSelectsPosition;
        private CheckBox cbxActive;
        private GroupBox gbxPositioning;
        private GroupBox gbxOrientation;
        private CheckBox cbxTextReadable;
        private Label lblSelectStatement;
        private TextBox tbxGeomSelectStatement;
        private Label lblGeomSelectStatement;
        private TextBox tbxOffsetY;
        private TextBox tbxOrientation;
        private Label unit;
        private TextBox tbxOffsetX;
        private Panel pnlOrientationInfo;
        private ToolTip tipOrientationInfo;
        private RadioButton rbnAbsOffset;
        private RadioButton rbnRelOffset;
        private Panel panel1;
        private PictureBox pbxRight;
        private PictureBox pbxUp;
        private ErrorProvider errorProvider1;

        /// <summary>
        /// Builds the controls from localized resources and wires the handlers. tbxName is wired to
        /// Leave rather than TextChanged, and btnCancel closes with DialogResult.Cancel without any
        /// handler of its own.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditLabelForm));
            this.label1 = new System.Windows.Forms.Label();
            this.tbxName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbxSuffix = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbxSelectStatement = new System.Windows.Forms.TextBox();
            this.lblSelectStatement = new System.Windows.Forms.Label();
            this.tbxScaleSelectStatement = new System.Windows.Forms.TextBox();
            this.labelScaleStatement = new System.Windows.Forms.Label();
            this.tbxExample = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.gbxPositioning = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbnAbsOffset = new System.Windows.Forms.RadioButton();
            this.rbnRelOffset = new System.Windows.Forms.RadioButton();
            this.rbnPosAlongObjectCenter = new System.Windows.Forms.RadioButton();
            this.rbnPosAlongObjectBeginning = new System.Windows.Forms.RadioButton();
            this.rbnPosAlongObjectEnd = new System.Windows.Forms.RadioButton();
            this.cbxUserSelectsPosition = new System.Windows.Forms.CheckBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.pbxRight = new System.Windows.Forms.PictureBox();
            this.tbxOffsetY = new System.Windows.Forms.TextBox();
            this.pbxUp = new System.Windows.Forms.PictureBox();
            this.tbxOffsetX = new System.Windows.Forms.TextBox();
            this.gbxOrientation = new System.Windows.Forms.GroupBox();
            this.pnlOrientationInfo = new System.Windows.Forms.Panel();
            this.unit = new System.Windows.Forms.Label();
            this.cbxTextReadable = new System.Windows.Forms.CheckBox();
            this.tbxOrientation = new System.Windows.Forms.TextBox();
            this.rbnRelOrientation = new System.Windows.Forms.RadioButton();
            this.rbnAbsOrientation = new System.Windows.Forms.RadioButton();
            this.tbxPrefix = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cbxAutoLabel = new System.Windows.Forms.CheckBox();
            this.cbxCreateLabelIfTextNull = new System.Windows.Forms.CheckBox();
            this.cbxActive = new System.Windows.Forms.CheckBox();
            this.tbxGeomSelectStatement = new System.Windows.Forms.TextBox();
            this.lblGeomSelectStatement = new System.Windows.Forms.Label();
            this.tipOrientationInfo = new System.Windows.Forms.ToolTip(this.components);
            this.button1 = new System.Windows.Forms.Button();
            this.btnRegenerates = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonSqlAssiGeomSelectStatement = new System.Windows.Forms.Button();
            this.buttonSQLAssiSelectStatement = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.buttonSqlAssiScaleSelectStatement = new System.Windows.Forms.Button();
            this.cbVerticalAlignment = new System.Windows.Forms.ComboBox();
            this.cbHorizontalAlignment = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.gbxPositioning.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxUp)).BeginInit();
            this.gbxOrientation.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbxName
            // 
            resources.ApplyResources(this.tbxName, "tbxName");
            this.tbxName.Name = "tbxName";
            this.tbxName.Leave += new System.EventHandler(this.tbxName_TextChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbxSuffix
            // 
            resources.ApplyResources(this.tbxSuffix, "tbxSuffix");
            this.tbxSuffix.Name = "tbxSuffix";
            this.tbxSuffix.TextChanged += new System.EventHandler(this.tbxSuffix_TextChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbxSelectStatement
            // 
            resources.ApplyResources(this.tbxSelectStatement, "tbxSelectStatement");
            this.tbxSelectStatement.Name = "tbxSelectStatement";
            this.tbxSelectStatement.TextChanged += new System.EventHandler(this.tbxSelectStatement_TextChanged);
            // 
            // lblSelectStatement
            // 
            resources.ApplyResources(this.lblSelectStatement, "lblSelectStatement");
            this.lblSelectStatement.Name = "lblSelectStatement";
            // 
            // tbxScaleSelectStatement
            // 
            resources.ApplyResources(this.tbxScaleSelectStatement, "tbxScaleSelectStatement");
            this.tbxScaleSelectStatement.Name = "tbxScaleSelectStatement";
            this.tbxScaleSelectStatement.TextChanged += new System.EventHandler(this.tbxScaleSelectStatement_TextChanged);
            // 
            // labelScaleStatement
            // 
            resources.ApplyResources(this.labelScaleStatement, "labelScaleStatement");
            this.labelScaleStatement.Name = "labelScaleStatement";
            // 
            // tbxExample
            // 
            resources.ApplyResources(this.tbxExample, "tbxExample");
            this.tbxExample.Name = "tbxExample";
            this.tbxExample.TextChanged += new System.EventHandler(this.tbxExample_TextChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // gbxPositioning
            // 
            this.gbxPositioning.Controls.Add(this.panel1);
            this.gbxPositioning.Controls.Add(this.rbnPosAlongObjectCenter);
            this.gbxPositioning.Controls.Add(this.rbnPosAlongObjectBeginning);
            this.gbxPositioning.Controls.Add(this.rbnPosAlongObjectEnd);
            this.gbxPositioning.Controls.Add(this.cbxUserSelectsPosition);
            this.gbxPositioning.Controls.Add(this.panel2);
            this.gbxPositioning.Controls.Add(this.panel3);
            this.gbxPositioning.Controls.Add(this.pbxRight);
            this.gbxPositioning.Controls.Add(this.tbxOffsetY);
            this.gbxPositioning.Controls.Add(this.pbxUp);
            this.gbxPositioning.Controls.Add(this.tbxOffsetX);
            this.gbxPositioning.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.gbxPositioning, "gbxPositioning");
            this.gbxPositioning.Name = "gbxPositioning";
            this.gbxPositioning.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rbnAbsOffset);
            this.panel1.Controls.Add(this.rbnRelOffset);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // rbnAbsOffset
            // 
            resources.ApplyResources(this.rbnAbsOffset, "rbnAbsOffset");
            this.rbnAbsOffset.Name = "rbnAbsOffset";
            this.rbnAbsOffset.CheckedChanged += new System.EventHandler(this.rbnAbsOffset_CheckedChanged);
            // 
            // rbnRelOffset
            // 
            resources.ApplyResources(this.rbnRelOffset, "rbnRelOffset");
            this.rbnRelOffset.Name = "rbnRelOffset";
            this.rbnRelOffset.CheckedChanged += new System.EventHandler(this.rbnRelOffset_CheckedChanged);
            // 
            // rbnPosAlongObjectCenter
            // 
            resources.ApplyResources(this.rbnPosAlongObjectCenter, "rbnPosAlongObjectCenter");
            this.rbnPosAlongObjectCenter.Name = "rbnPosAlongObjectCenter";
            this.rbnPosAlongObjectCenter.CheckedChanged += new System.EventHandler(this.rbnPosAlongObjectCenter_CheckedChanged);
            // 
            // rbnPosAlongObjectBeginning
            // 
            resources.ApplyResources(this.rbnPosAlongObjectBeginning, "rbnPosAlongObjectBeginning");
            this.rbnPosAlongObjectBeginning.Name = "rbnPosAlongObjectBeginning";
            this.rbnPosAlongObjectBeginning.CheckedChanged += new System.EventHandler(this.rbnPosAlongObjectBeginning_CheckedChanged);
            // 
            // rbnPosAlongObjectEnd
            // 
            resources.ApplyResources(this.rbnPosAlongObjectEnd, "rbnPosAlongObjectEnd");
            this.rbnPosAlongObjectEnd.Name = "rbnPosAlongObjectEnd";
            this.rbnPosAlongObjectEnd.CheckedChanged += new System.EventHandler(this.rbnPosAlongObjectEnd_CheckedChanged);
            // 
            // cbxUserSelectsPosition
            // 
            resources.ApplyResources(this.cbxUserSelectsPosition, "cbxUserSelectsPosition");
            this.cbxUserSelectsPosition.Name = "cbxUserSelectsPosition";
            this.cbxUserSelectsPosition.CheckedChanged += new System.EventHandler(this.cbxUserSelectsPosition_CheckedChanged);
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // pbxRight
            // 
            resources.ApplyResources(this.pbxRight, "pbxRight");
            this.pbxRight.Name = "pbxRight";
            this.pbxRight.TabStop = false;
            // 
            // tbxOffsetY
            // 
            resources.ApplyResources(this.tbxOffsetY, "tbxOffsetY");
            this.tbxOffsetY.Name = "tbxOffsetY";
            this.tbxOffsetY.TextChanged += new System.EventHandler(this.tbxOffsetY_TextChanged);
            // 
            // pbxUp
            // 
            resources.ApplyResources(this.pbxUp, "pbxUp");
            this.pbxUp.Name = "pbxUp";
            this.pbxUp.TabStop = false;
            // 
            // tbxOffsetX
            // 
            resources.ApplyResources(this.tbxOffsetX, "tbxOffsetX");
            this.tbxOffsetX.Name = "tbxOffsetX";
            this.tbxOffsetX.TextChanged += new System.EventHandler(this.tbxOffsetX_TextChanged);
            // 
            // gbxOrientation
            // 
            this.gbxOrientation.Controls.Add(this.pnlOrientationInfo);
            this.gbxOrientation.Controls.Add(this.unit);
            this.gbxOrientation.Controls.Add(this.cbxTextReadable);
            this.gbxOrientation.Controls.Add(this.tbxOrientation);
            this.gbxOrientation.Controls.Add(this.rbnRelOrientation);
            this.gbxOrientation.Controls.Add(this.rbnAbsOrientation);
            this.gbxOrientation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.gbxOrientation, "gbxOrientation");
            this.gbxOrientation.Name = "gbxOrientation";
            this.gbxOrientation.TabStop = false;
            // 
            // pnlOrientationInfo
            // 
            resources.ApplyResources(this.pnlOrientationInfo, "pnlOrientationInfo");
            this.pnlOrientationInfo.Name = "pnlOrientationInfo";
            this.pnlOrientationInfo.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlOrientationInfo_Paint);
            this.pnlOrientationInfo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlOrientationInfo_MouseDown);
            // 
            // unit
            // 
            resources.ApplyResources(this.unit, "unit");
            this.unit.Name = "unit";
            // 
            // cbxTextReadable
            // 
            resources.ApplyResources(this.cbxTextReadable, "cbxTextReadable");
            this.cbxTextReadable.Name = "cbxTextReadable";
            this.cbxTextReadable.CheckedChanged += new System.EventHandler(this.cbxTextReadable_CheckedChanged);
            // 
            // tbxOrientation
            // 
            resources.ApplyResources(this.tbxOrientation, "tbxOrientation");
            this.tbxOrientation.Name = "tbxOrientation";
            this.tbxOrientation.TextChanged += new System.EventHandler(this.tbxOrientation_TextChanged);
            // 
            // rbnRelOrientation
            // 
            resources.ApplyResources(this.rbnRelOrientation, "rbnRelOrientation");
            this.rbnRelOrientation.Name = "rbnRelOrientation";
            this.rbnRelOrientation.CheckedChanged += new System.EventHandler(this.rbnRelOrientation_CheckedChanged);
            // 
            // rbnAbsOrientation
            // 
            resources.ApplyResources(this.rbnAbsOrientation, "rbnAbsOrientation");
            this.rbnAbsOrientation.Name = "rbnAbsOrientation";
            this.rbnAbsOrientation.CheckedChanged += new System.EventHandler(this.rbnAbsOrientation_CheckedChanged);
            // 
            // tbxPrefix
            // 
            resources.ApplyResources(this.tbxPrefix, "tbxPrefix");
            this.tbxPrefix.Name = "tbxPrefix";
            this.tbxPrefix.TextChanged += new System.EventHandler(this.tbxPrefix_TextChanged);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            // 
            // cbxAutoLabel
            // 
            resources.ApplyResources(this.cbxAutoLabel, "cbxAutoLabel");
            this.cbxAutoLabel.Name = "cbxAutoLabel";
            this.cbxAutoLabel.CheckedChanged += new System.EventHandler(this.cbxAutoLabel_CheckedChanged);
            // 
            // cbxCreateLabelIfTextNull
            // 
            resources.ApplyResources(this.cbxCreateLabelIfTextNull, "cbxCreateLabelIfTextNull");
            this.cbxCreateLabelIfTextNull.Name = "cbxCreateLabelIfTextNull";
            this.cbxCreateLabelIfTextNull.CheckedChanged += new System.EventHandler(this.cbxCreateLabelIfTextNull_CheckedChanged);
            // 
            // cbxActive
            // 
            resources.ApplyResources(this.cbxActive, "cbxActive");
            this.cbxActive.Name = "cbxActive";
            this.cbxActive.CheckedChanged += new System.EventHandler(this.cbxActive_CheckedChanged);
            // 
            // tbxGeomSelectStatement
            // 
            resources.ApplyResources(this.tbxGeomSelectStatement, "tbxGeomSelectStatement");
            this.tbxGeomSelectStatement.Name = "tbxGeomSelectStatement";
            this.tbxGeomSelectStatement.TextChanged += new System.EventHandler(this.tbxGeomSelectStatement_TextChanged);
            // 
            // lblGeomSelectStatement
            // 
            resources.ApplyResources(this.lblGeomSelectStatement, "lblGeomSelectStatement");
            this.lblGeomSelectStatement.Name = "lblGeomSelectStatement";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnRegenerates
            // 
            resources.ApplyResources(this.btnRegenerates, "btnRegenerates");
            this.btnRegenerates.Name = "btnRegenerates";
            this.btnRegenerates.Click += new System.EventHandler(this.btnRegenerates_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.buttonSqlAssiGeomSelectStatement);
            this.groupBox1.Controls.Add(this.buttonSQLAssiSelectStatement);
            this.groupBox1.Controls.Add(this.tbxGeomSelectStatement);
            this.groupBox1.Controls.Add(this.tbxExample);
            this.groupBox1.Controls.Add(this.tbxSelectStatement);
            this.groupBox1.Controls.Add(this.btnRegenerates);
            this.groupBox1.Controls.Add(this.tbxSuffix);
            this.groupBox1.Controls.Add(this.tbxPrefix);
            this.groupBox1.Controls.Add(this.tbxName);
            this.groupBox1.Controls.Add(this.lblGeomSelectStatement);
            this.groupBox1.Controls.Add(this.cbxActive);
            this.groupBox1.Controls.Add(this.cbxCreateLabelIfTextNull);
            this.groupBox1.Controls.Add(this.cbxAutoLabel);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.lblSelectStatement);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonSqlAssiGeomSelectStatement
            // 
            resources.ApplyResources(this.buttonSqlAssiGeomSelectStatement, "buttonSqlAssiGeomSelectStatement");
            this.buttonSqlAssiGeomSelectStatement.Name = "buttonSqlAssiGeomSelectStatement";
            this.buttonSqlAssiGeomSelectStatement.UseVisualStyleBackColor = true;
            this.buttonSqlAssiGeomSelectStatement.Click += new System.EventHandler(this.buttonSqlAssiGeomSelectStatement_Click);
            // 
            // buttonSQLAssiSelectStatement
            // 
            resources.ApplyResources(this.buttonSQLAssiSelectStatement, "buttonSQLAssiSelectStatement");
            this.buttonSQLAssiSelectStatement.Name = "buttonSQLAssiSelectStatement";
            this.buttonSQLAssiSelectStatement.UseVisualStyleBackColor = true;
            this.buttonSQLAssiSelectStatement.Click += new System.EventHandler(this.buttonSQLAssiSelectStatement_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.buttonSqlAssiScaleSelectStatement);
            this.groupBox2.Controls.Add(this.tbxScaleSelectStatement);
            this.groupBox2.Controls.Add(this.labelScaleStatement);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // buttonSqlAssiScaleSelectStatement
            // 
            resources.ApplyResources(this.buttonSqlAssiScaleSelectStatement, "buttonSqlAssiScaleSelectStatement");
            this.buttonSqlAssiScaleSelectStatement.Name = "buttonSqlAssiScaleSelectStatement";
            this.buttonSqlAssiScaleSelectStatement.UseVisualStyleBackColor = true;
            this.buttonSqlAssiScaleSelectStatement.Click += new System.EventHandler(this.buttonSqlAssiScaleSelectStatement_Click);
            // 
            // cbVerticalAlignment
            // 
            this.cbVerticalAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbVerticalAlignment.FormattingEnabled = true;
            resources.ApplyResources(this.cbVerticalAlignment, "cbVerticalAlignment");
            this.cbVerticalAlignment.Name = "cbVerticalAlignment";
            // 
            // cbHorizontalAlignment
            // 
            this.cbHorizontalAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbHorizontalAlignment.FormattingEnabled = true;
            resources.ApplyResources(this.cbHorizontalAlignment, "cbHorizontalAlignment");
            this.cbHorizontalAlignment.Name = "cbHorizontalAlignment";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.cbHorizontalAlignment);
            this.groupBox3.Controls.Add(this.cbVerticalAlignment);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // EditLabelForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gbxOrientation);
            this.Controls.Add(this.gbxPositioning);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditLabelForm";
            this.gbxPositioning.ResumeLayout(false);
            this.gbxPositioning.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbxRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxUp)).EndInit();
            this.gbxOrientation.ResumeLayout(false);
            this.gbxOrientation.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components also owns the tooltips and error provider, including those created in
            // InitializeValues.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
