/*
 * Edits one TreeStatement in a Windows Forms control. The Statement setter copies the statement's
 * fields into text boxes, check boxes, icon pictures and a category combo box while the init flag
 * is raised. After that, the change handlers write each user edit straight back onto the statement
 * and tint the edited control. MainForm must be assigned before the buttons, icon pictures and
 * priority box are used: it wires the category events, sets text length limits and supplies the
 * Application and Document they rely on. The recursive check box has no handler and only takes
 * effect in UpdateStatement, which adds or removes the statement's link to itself before asking
 * its owning collection to update it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Label = System.Windows.Forms.Label;
using TextBox = System.Windows.Forms.TextBox;
using PictureBox = System.Windows.Forms.PictureBox;
using CheckBox = System.Windows.Forms.CheckBox;
using Control = System.Windows.Forms.Control;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.ImageResources.Web;
using Images = Autodesk.Map.IM.ImageResources.Web.Images;
using Autodesk.Map.IM.Tools;
using log4net;

namespace Autodesk.Map.IM.Explorer.Administrator
{

    /// <summary>
    /// Tree statement control. Shows some infos about a tree statement object.
    /// </summary>
    public class TreeStatementControl : UserControl
    {
        /// <summary>
        /// The selected statement.
        /// </summary>
        private TreeStatement statement;

        /// <summary>
        /// The parent form.
        /// </summary>
        private MainForm parentForm;

        /// <summary>
        /// Flag for init statement or changing category.
        /// </summary>
        private bool init;

        /// <summary>
        /// The logger.
        /// </summary>
        private readonly ILog logger;

        #region Controls

        /// <summary>
        /// Controls created in InitializeComponent, which also sets their layout, texts from
        /// resources and event handlers.
        /// </summary>
        private TextBox tbxSelectStatement;
        private TextBox tbxID;
        private PictureBox pbxWebIcon;
        private Label lblWecIbon;
        private Label lblDesktopIcon;
        private PictureBox pbxDesktopIcon;
        private Label lblPriority;
        private TextBox tbxPriority;
        private CheckBox cbxExpanded;
        private CheckBox cbxActive;
        private Label lblName;
        private TextBox tbxName;
        private Label lblSelectStatement;
        private Label lblCategory;
        private ComboBox cbxCategories;
        private CheckBox cbxRecursive;
        private Button btnCategories;
        private Button btnTestSQLStatement;
        private Label lblID;
        private Label lblWebIconName;
        private Label lblDesktopIconName;
        private Label lblDesigner;
        private TextBox tbxDesigner;
        private CheckBox cbxDrawAllRecords;
        private Button btnSQLInfo;
        private Button buttonAssistent;
        private ToolTip tipColumns;
        private System.ComponentModel.IContainer components;

        #endregion // Controls

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeStatementControl" /> class.
        /// </summary>
        public TreeStatementControl()
        {
            // Creates every control and hooks the change handlers, so it must run before anything
            // touches the fields below.
            this.InitializeComponent();

            // The logger is keyed by the runtime type and is used only to report icon files that
            // cannot be loaded.
            this.logger = LogManager.GetLogger(this.GetType());
        }

        /// <summary>
        /// Rebuilds the category combo from the statement's explorer. Index 0 is a blank entry
        /// meaning "no category", and each category follows wrapped in a CategoryItem. With no
        /// statement the combo is simply left empty. Setting SelectedIndex raises
        /// SelectedIndexChanged, so callers raise init first to keep the handler from writing back.
        /// </summary>
        private void UpdateCategories()
        {
            // Suspends redrawing while the list is cleared and refilled item by item.
            this.cbxCategories.BeginUpdate();
            this.cbxCategories.Items.Clear();
            if (this.statement != null)
            {
                // The blank entry is what CbxCategoriesSelectedIndexChanged turns into
                // long.MinValue when the user picks it.
                this.cbxCategories.Items.Add(string.Empty);
                foreach (var category in this.statement.Explorer.Categories)
                {
                    // Items.Add returns the position of the new item, which is selected when its
                    // ID matches the statement's CategoryID.
                    var index = this.cbxCategories.Items.Add(new CategoryItem(category));
                    if (this.statement.CategoryID == category.ID)
                    {
                        this.cbxCategories.SelectedIndex = index;
                    }
                }

                // A CategoryID of -1 selects the blank entry. An ID that matches no category and
                // is not -1 is left unselected by both branches.
                if (this.statement.CategoryID == -1)
                {
                    this.cbxCategories.SelectedIndex = 0;
                }
            }

            this.cbxCategories.EndUpdate();
        }

        #region Property Accessors

        /// <summary>
        /// Gets or sets the tree statement.
        /// </summary>
        /// <value>
        /// The tree statement.
        /// </value>
        public TreeStatement Statement
        {
            get { return this.statement; }
            set
            {
                // Assigning null only clears the field. The controls keep showing the previous
                // statement's values.
                this.statement = value;

                if (this.statement != null)
                {
                    // While init is true, every change handler and SetControlChanged do nothing,
                    // so filling the controls below is not taken as user edits.
                    this.init = true;

                    // Set the default bg color of all intractal controls to SystemColors.Window (Is a preparation for
                    // the CA Control that will change the bg color of all interactal controles that have been changed)
                    this.tbxSelectStatement.BackColor = SystemColors.Window;
                    this.tbxName.BackColor = SystemColors.Window;
                    this.tbxPriority.BackColor = SystemColors.Window;
                    this.cbxCategories.BackColor = SystemColors.Window;
                    this.pbxDesktopIcon.BackColor = SystemColors.Window;
                    this.pbxWebIcon.BackColor = SystemColors.Window;
                    this.tbxDesigner.BackColor = SystemColors.Window;

                    // Hovering over the select statement box shows the text from the
                    // SelectStatementToolTip resource.
                    this.tipColumns.SetToolTip(this.tbxSelectStatement, Properties.Resources.SelectStatementToolTip);

                    // normal controls
                    this.tbxID.Text = this.statement.ID.ToString();
                    // These assignments raise TextChanged and CheckedChanged, which the init flag
                    // turns into no-ops.
                    this.tbxSelectStatement.Text = this.statement.SelectStatement;
                    this.tbxName.Text = this.statement.Name;
                    this.tbxPriority.Text = this.statement.Priority.ToString();
                    // A null designer is shown as an empty box.
                    this.tbxDesigner.Text = this.statement.Designer ?? string.Empty;
                    this.cbxActive.Checked = this.statement.Active;
                    this.cbxExpanded.Checked = this.statement.Expanded;
                    // The statement counts as recursive when one of its child links points back to
                    // its own ID. For example, statement 7 is recursive if it has a child link
                    // with ChildID 7.
                    this.cbxRecursive.Checked = this.statement.ChildStatements.Any(child => child.ChildID == this.statement.ID);
                    this.cbxDrawAllRecords.Checked = this.statement.DrawAllRecords;
                    #region SectionPictures

                    // Icons can only be resolved through the application object reached via
                    // MainForm. Without a parent form, the icon pictures and name labels keep
                    // whatever they showed before.
                    if (this.Application != null)
                    {
                        // Desktop icon controls
                        if (this.statement.DesktopIcon != null)
                        {
                            try
                            {
                                // The label is filled before the image is loaded, so the file name
                                // stays visible even when loading fails.
                                this.lblDesktopIconName.Text = this.statement.DesktopIcon;
                                // Files ending in .ico (any letter case) are loaded by name
                                // through IconAsImage. Other files are read from the pictures
                                // directory; for example, "node.png" is read as
                                // PicsDirectory\node.png.
                                this.pbxDesktopIcon.Image = Path.GetExtension(this.statement.DesktopIcon).Equals(".ico", StringComparison.OrdinalIgnoreCase)
                                                   ? IconAsImage.GetIconAsImage(this.statement.DesktopIcon)
                                                   : Image.FromFile(Path.Combine(this.Application.PicsDirectory, this.statement.DesktopIcon));
                            }
                            catch (OutOfMemoryException outOfMemoryException)
                            {
                                // Image.FromFile reports a file it cannot decode with
                                // OutOfMemoryException. The picture is cleared and the problem is
                                // only logged at info level, so the form still opens.
                                this.pbxDesktopIcon.Image = null;
                                this.logger.Info(
                                    string.Format(
                                        CultureInfo.InvariantCulture,
                                        "The client picture file '{1}' for the explorer statement {0} does not have a valid image format or GDI+ does not support the pixel format of the file.",
                                        this.statement.Name,
                                        this.statement.DesktopIcon),
                                    outOfMemoryException);
                            }
                            catch (FileNotFoundException fileNotFoundException)
                            {
                                // A missing file is handled the same way: empty picture, info log,
                                // name still shown in the label.
                                this.pbxDesktopIcon.Image = null;
                                this.logger.Info(
                                    string.Format(
                                        CultureInfo.InvariantCulture,
                                        "Could not find the client picture file '{1}' for explorer statement {0}.",
                                        this.statement.Name,
                                        this.statement.DesktopIcon),
                                    fileNotFoundException);
                            }
                        }
                        else
                        {
                            // With no desktop icon, both the picture and its name label are
                            // cleared so nothing is left over from the previous statement.
                            this.pbxDesktopIcon.Image = null;
                            this.lblDesktopIconName.Text = string.Empty;
                        }

                        // Web icon controls
                        if (this.statement.WebIcon != null)
                        {
                            try
                            {
                                this.lblWebIconName.Text = this.statement.WebIcon;
                                // Web icons are resolved by name through the web image resources,
                                // not through the pictures directory.
                                this.pbxWebIcon.Image = Images.GetImage(this.statement.WebIcon);
                            }
                            catch (OutOfMemoryException outOfMemoryException)
                            {
                                this.pbxWebIcon.Image = null;
                                this.logger.Info(
                                    string.Format(
                                        CultureInfo.InvariantCulture,
                                        "The web picture file '{1}' for the explorer statement {0} does not have a valid image format or GDI+ does not support the pixel format of the file.",
                                        this.statement.Name,
                                        this.statement.WebIcon),
                                    outOfMemoryException);
                            }
                            catch (FileNotFoundException fileNotFoundException)
                            {
                                this.pbxWebIcon.Image = null;
                                this.logger.Info(
                                    string.Format(
                                        CultureInfo.InvariantCulture,
                                        "Could not find the web picture file '{1}' for explorer statement {0}.",
                                        this.statement.Name,
                                        this.statement.WebIcon),
                                    fileNotFoundException);
                            }
                        }
                        else
                        {
                            this.pbxWebIcon.Image = null;
                            this.lblWebIconName.Text = string.Empty;
                        }
                    }

                    #endregion
                    // The categories are refreshed while init is still true, so selecting the
                    // statement's current category does not mark the combo as changed.
                    this.UpdateCategories();
                    // From here on, every control change is treated as a user edit.
                    this.init = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets the parent form.
        /// </summary>
        /// <value>
        /// The main form.
        /// </value>
        public MainForm MainForm
        {
            get { return this.parentForm; }
            set
            {
                // The parent form must be set before text limits, icons, message boxes, SQL
                // testing or the assistant can work, because they all reach the document and
                // application through it.
                this.parentForm = value;
                // Applies the database column lengths to the name, designer and select statement
                // boxes. This runs even when the form is null, in which case the method does
                // nothing.
                this.SetNameDesignerSelectStatementMaxLength();

                if (this.parentForm != null &&
                    this.parentForm.Explorer != null)
                {
                    // Keeps the category combo in step with categories added, removed or edited
                    // elsewhere in the main form. Each assignment of a form with an explorer
                    // subscribes these handlers again.
                    this.parentForm.Explorer.Categories.AfterAdd += this.CategoryChanged;
                    this.parentForm.Explorer.Categories.AfterRemove += this.CategoryChanged;
                    this.parentForm.CategoriesControl.OnCategoryUpdated += this.CategoryUpdated;
                }
            }
        }

        /// <summary>
        /// Gets the application object.
        /// </summary>
        /// <value>
        /// The application.
        /// </value>
        public Forms.Application Application
        {
            get
            {
                // Null when no parent form is set. The setter checks for this, while the picture
                // and priority handlers use the value directly.
                return (this.parentForm == null) ? null : this.parentForm.Document.ApplicationObject;
            }
        }

        /// <summary>
        /// Gets the document object.
        /// </summary>
        /// <value>
        /// The document.
        /// </value>
        private Forms.Document Document
        {
            get
            {
                return (this.parentForm == null) ? null : this.parentForm.Document;
            }
        }

        /// <summary>
        /// True when the statement itself reports changes, or when the recursive box no longer
        /// matches the statement's current self link. The box has no change handler, so this
        /// comparison is the only way its edits show up before UpdateStatement. For example,
        /// statement 7 with a child link to 7 and the box unchecked gives true.
        /// </summary>
        public bool StatementModified
        {
            get
            {
                if (this.Statement == null)
                {
                    return false;
                }

                return this.Statement.IsModified || (
                    (this.cbxRecursive.Checked) !=
                    this.Statement.ChildStatements.Any(child => child.ChildID == this.Statement.ID));
            }
        }

        #endregion // Property Accessors

        /// <summary>
        /// Sets the control changed.
        /// </summary>
        /// <param name="control">The control.</param>
        private void SetControlChanged(Control control)
        {
            // During loading no tint is applied. The Statement setter resets the backgrounds to
            // the window colour, which clears the tint for the next statement.
            if (!this.init)
            {
                control.BackColor = MainForm.ControlChangedColor;
            }
        }

        #region Handling of Picture Controls

        /// <summary>
        /// A left click lets the user choose a desktop icon, and a right click removes it.
        /// </summary>
        private void PbxDesktopIconMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Select new picture.
                var pictureFile = Picture.Select(this.Application, this.pbxDesktopIcon, true);
                // A null or empty result from Picture.Select leaves the icon and the statement
                // unchanged.
                if (!string.IsNullOrEmpty(pictureFile))
                {
                    // Resolves the file the same way as the Statement setter: .ico by name,
                    // anything else from the pictures directory.
                    this.pbxDesktopIcon.Image = Path.GetExtension(pictureFile).Equals(".ico", StringComparison.OrdinalIgnoreCase)
                            ? IconAsImage.GetIconAsImage(pictureFile)
                            : Image.FromFile(Path.Combine(this.Application.PicsDirectory, pictureFile));
                    // The chained assignment stores the same file name in both the label and the
                    // statement.
                    this.statement.DesktopIcon = this.lblDesktopIconName.Text = pictureFile;
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Clear picture.
                this.pbxDesktopIcon.Image = null;
                // Clearing stores an empty string on the statement, not null.
                this.statement.DesktopIcon = this.lblDesktopIconName.Text = string.Empty;
            }
        }

        /// <summary>
        /// Same scheme for the web icon: a left click picks a file, a right click removes it.
        /// </summary>
        private void PbxWebIconMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Select new picture.
                string pictureFile = Picture.Select(this.Application, this.pbxWebIcon, false);
                if (!string.IsNullOrEmpty(pictureFile))
                {
                    // The chosen web icon is looked up by name in the web image resources.
                    this.pbxWebIcon.Image = (Image)Images.GetImage(pictureFile);
                    statement.WebIcon = this.lblWebIconName.Text = pictureFile;
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Clear picture.
                this.pbxWebIcon.Image = null;
                // As with the desktop icon, clearing stores an empty string rather than null.
                this.statement.WebIcon = this.lblWebIconName.Text = string.Empty;
            }
        }

        #endregion // Handling of Picture Controls

        #region Handling of Changes


        /// <summary>
        /// The name is written to the statement on every keystroke, not when the box loses focus.
        /// </summary>
        private void TbxNameTextChanged(object sender, EventArgs e)
        {
            if (!this.init)
            {
                this.SetControlChanged(this.tbxName);
                this.statement.Name = this.tbxName.Text;
            }
        }

        /// <summary>
        /// Accepts only whole numbers from 0 to 99. A valid value is written and tinted only when
        /// it differs from the current priority. Any other input brings up a warning and puts the
        /// stored priority back into the box. For example, "150" warns about the range, and "ab" or
        /// an empty box warns about the format. Both then restore, say, "5".
        /// </summary>
        private void TbxPriorityTextChanged(object sender, EventArgs e)
        {
            if (!this.init)
            {
                try
                {
                    // Convert.ToInt32 throws for text that is empty, not a number or outside the
                    // Int32 range. The catch block below reports all of these as a format problem.
                    long newValue = Convert.ToInt32(this.tbxPriority.Text);
                    if (newValue >= 0 && newValue < 100)
                    {
                        if (this.statement.Priority != newValue)
                        {
                            this.statement.Priority = (int)newValue;
                            this.SetControlChanged(this.tbxPriority);
                        }
                    }
                    else
                    {
                        // The colour is captured before the warning and put back after the text is
                        // restored, so rejected input leaves the box's tint as it was. Restoring
                        // the text raises this handler again, but the stored value then matches
                        // and nothing changes.
                        var backColor = this.tbxPriority.BackColor;
                        this.Application.MessageBox(Properties.Resources.InvalidPriority, Properties.Resources.Warning);
                        this.tbxPriority.Text = this.statement.Priority.ToString();
                        this.tbxPriority.BackColor = backColor;
                    }
                }
                catch (System.Exception)
                {
                    var backColor = this.tbxPriority.BackColor;
                    this.Application.MessageBox(Properties.Resources.InvalidIntegerFormat, Properties.Resources.Warning);
                    this.tbxPriority.Text = this.statement.Priority.ToString();
                    this.tbxPriority.BackColor = backColor;
                }
            }
        }

        private void TbxDesignerTextChanged(object sender, EventArgs e)
        {
            if (!this.init)
            {
                this.SetControlChanged(this.tbxDesigner);
                this.statement.Designer = this.tbxDesigner.Text;
            }
        }

        /// <summary>
        /// A real category stores its ID. The blank entry stores long.MinValue.
        /// </summary>
        private void CbxCategoriesSelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.init)
            {
                this.SetControlChanged(this.cbxCategories);
                if (this.cbxCategories.SelectedItem is CategoryItem)
                {
                    this.statement.CategoryID = ((CategoryItem)this.cbxCategories.SelectedItem).Category.ID;
                }
                else
                {
                    this.statement.CategoryID = long.MinValue;
                }
            }
        }

        /// <summary>
        /// Active, Expanded and DrawAllRecords are written back immediately but get no changed
        /// tint.
        /// </summary>
        private void CbxActiveCheckedChanged(object sender, EventArgs e)
        {
            if (!this.init)
            {
                this.statement.Active = this.cbxActive.Checked;
            }
        }

        private void CbxExpandedCheckedChanged(object sender, EventArgs e)
        {
            if (!this.init)
            {
                this.statement.Expanded = this.cbxExpanded.Checked;
            }
        }

        private void CbxDrawAllRecordsCheckedChanged(object sender, EventArgs e)
        {
            if (!init)
            {
                statement.DrawAllRecords = cbxDrawAllRecords.Checked;
            }
        }

        private void TbxSelectStatementTextChanged(object sender, EventArgs e)
        {
            // Ordinal comparison skips the write and the tint when the text already equals the
            // stored statement, for example when the assistant returns unchanged SQL.
            if (!this.init && string.Compare(this.statement.SelectStatement, this.tbxSelectStatement.Text, StringComparison.Ordinal) != 0)
            {
                this.SetControlChanged(this.tbxSelectStatement);
                this.statement.SelectStatement = this.tbxSelectStatement.Text;
            }
        }

        #endregion // Handling of Changes

        /// <summary>
        /// Runs the statement, with placeholders filled in, on the document connection. An error is
        /// shown if the first row has fewer than two columns. If the query returns no row, the
        /// column count is not checked and success is reported.
        /// </summary>
        private void BtnTestSQLStatementClick(object sender, EventArgs e)
        {
            string sql = this.GetSqlForTest();

            //ignore when we don't have something
            //this happens when aborting the previous dialog
            if (string.IsNullOrEmpty(sql))
                return;

            try
            {
                // The command and reader are disposed before the success message is shown, so the
                // query is closed first.
                using (var command = new Command(sql, (Connection)this.Document.Connection))
                {
                    using (var reader = command.ExecuteReader())
                    {
                        // FieldCount is only checked after a first row has been read.
                        if (reader.Read() && reader.FieldCount < 2)
                        {
                            MessageBox.Show(
                                Properties.Resources.SQLStatementShouldReturnAtLeastTwoColumns,
                                Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }

                MessageBox.Show(
                    Properties.Resources.SQLStatementSuccessfullyExecuted,
                    Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (IMException ex)
            {
                // Only IMException is turned into an error box. Any other exception leaves this
                // handler.
                MessageBox.Show(ex.Message, Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void BtnSQLInfoClick(object sender, EventArgs e)
        {
            var sql = this.GetSqlForTest();

            //ignore when we don't have something
            //this happens when aborting the previous dialog
            if (string.IsNullOrEmpty(sql))
                return;

            // The info form gets the substituted SQL and runs it before it is shown modally.
            var sqlInfo = new Util.SQLInfoForm(this.Document.Connection);
            sqlInfo.Statement = sql;
            sqlInfo.Execute();
            sqlInfo.ShowDialog();
        }

        private void BtnCategoriesClick(object sender, EventArgs e)
        {
            if (this.MainForm != null)
            {
                // Switches the main form to its categories tab, where categories are edited.
                this.MainForm.SelectTabPage(this.MainForm.tpCategories);
            }
        }

        /// <summary>
        /// Sets the Maxlength of tbxName and tbxDesigner from Property Name and Designer of table TreeStatement
        /// </summary>
        private void SetNameDesignerSelectStatementMaxLength()
        {
            // Without a parent form there is no connection to read the attribute metadata from, so
            // the limits stay as the designer set them.
            if (this.MainForm != null)
            {
                // The property name comes from a lambda, so renaming the TreeStatement property
                // keeps this lookup in step. GetValueOrDefault gives 0 when the attribute has no
                // maximum length, and a MaxLength of 0 removes the box's own limit.
                this.tbxName.MaxLength = AttributeCache.GetAttribute(
                    (Connection)this.MainForm.Document.Connection,
                    typeof(TreeStatement),
                    ReflectionUtilities.GetPropertyName<TreeStatement, string>(
                        lengthTreeStatement => lengthTreeStatement.Name)).GetMaxLength().GetValueOrDefault();
                this.tbxDesigner.MaxLength = AttributeCache.GetAttribute(
                    (Connection)this.MainForm.Document.Connection,
                    typeof(TreeStatement),
                    ReflectionUtilities.GetPropertyName<TreeStatement, string>(
                        lengthTreeStatement => lengthTreeStatement.Designer)).GetMaxLength().GetValueOrDefault();
                this.tbxSelectStatement.MaxLength = AttributeCache.GetAttribute(
                    (Connection)this.MainForm.Document.Connection,
                    typeof(TreeStatement),
                    ReflectionUtilities.GetPropertyName<TreeStatement, string>(
                        lengthTreeStatement => lengthTreeStatement.SelectStatement)).GetMaxLength().GetValueOrDefault();
            }
        }

        /// <summary>
        /// Gets the sql for test.
        /// </summary>
        /// <returns>The statement with its placeholders replaced, or null if the user aborted.</returns>
        private string GetSqlForTest()
        {
            //we assume that whenever there are {<number>} then we need to replace
            //them with some string 
            var inputBox = new Forms.Interaction.InputBox();
            // Works on the stored statement, not on the text box. The two are the same once the
            // TextChanged handler has run.
            var retVal = statement.SelectStatement;
            // Only the placeholders {0} to {49} are replaced. A placeholder such as {50} reaches
            // the database unchanged.
            for (var i = 0; i < 50; i++)
            {
                // For i = 3 the identifier is "{3}".
                var identifier = "{" + i + "}";

                //this variable exist in sql, ask for a value
                if (retVal.IndexOf(identifier, StringComparison.Ordinal) >= 0)
                {
                    //fetch a value
                    var name = inputBox.ShowSynchronous(string.Format(Properties.Resources.MissingValue, identifier),
                        string.Format(Properties.Resources.SpecifyValueForPlaceholder, identifier), -1);

                    //check if we got a value or if the user just aborted
                    if (string.IsNullOrEmpty(name))
                        return null;

                    // For example, "WHERE id = {0} OR parent = {0}" with the answer 12 becomes
                    // "WHERE id = 12 OR parent = 12".
                    retVal = retVal.Replace(identifier, name);
                }
            }

            //return the sql we have
            return retVal;
        }

        #region Update of the Statement to the Database

        /// <summary>
        /// Updates the statements display options and statement text.
        /// </summary>
        public bool UpdateStatement()
        {
            // do we want to be recursive?
            if (this.cbxRecursive.Checked)
            {
                // If there is no relation between the statement and itself, so we have to add this link: 
                if (!this.statement.ChildStatements.Any(child => child.ChildID == this.statement.ID))
                {
                    // Links the statement to itself as both parent and child, which is what the
                    // recursive test in the Statement setter looks for.
                    this.statement.Explorer.StmtStmts.Add(this.statement, this.statement);
                }
            }
            else
            {
                // If there already is a relation between the statement and itself, so we have to remove this link: 
                if (this.statement.ChildStatements.Any(child => child.ChildID == this.statement.ID))
                {
                    // Removes the existing self link through the explorer's StmtStmts collection.
                    this.statement.Explorer.StmtStmts.Remove(this.statement);
                }
            }

            // check for modifications and perform an update
            var statementCollection = this.Statement.Collection as TreeStatements;
            // If the statement does not belong to a TreeStatements collection, nothing is written
            // and false is returned. Any self link added or removed above remains in StmtStmts.
            if (statementCollection == null)
            {
                return false;
            }
            // Writes the statement through its owning collection, and true is returned afterwards.
            statementCollection.Update(this.Statement);

            return true;
        }

        #endregion // Update of the statement to the database

        /// <summary>
        /// Handles the Click event of the buttonAssistent control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void buttonAssistent_Click(object sender, EventArgs e)
        {
            // Opens the SQL assistant on the current text of the box, using the statement's own
            // connection.
            var sqlForm = new SqlSheet.SqlAssistent((Connection)this.statement.Connection) { SqlStatement = this.tbxSelectStatement.Text };
            // The SelectStatement attribute is fetched once and used to check every result the
            // assistant returns.
            var imAttribute = AttributeCache.GetAttribute(
                (Connection)this.MainForm.Document.Connection,
                typeof(TreeStatement),
                ReflectionUtilities.GetPropertyName<TreeStatement, string>(
                    lengthTreeStatement => lengthTreeStatement.SelectStatement));
            // The assistant reopens after each rejected result. Cancelling ends the loop and
            // leaves the box unchanged.
            while (sqlForm.ShowDialog() == DialogResult.OK)
            {
                AttributeValidationResult isValid = imAttribute.IsValid(sqlForm.SqlStatement);
                // A statement that is too long for the column gets the ValLargerThanPrecision
                // message, and the assistant opens again.
                if (isValid == AttributeValidationResult.LengthError)
                {
                    MessageBox.Show(Properties.Resources.ValLargerThanPrecision, Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (isValid == AttributeValidationResult.Succeed)
                {
                    // Setting the text raises TbxSelectStatementTextChanged, which stores the SQL
                    // on the statement and tints the box.
                    this.tbxSelectStatement.Text = sqlForm.SqlStatement;
                    break;
                }
                else
                {
                    // Any other validation failure is described by the attribute's own message
                    // before the assistant reopens.
                    MessageBox.Show(imAttribute.GetValidationErrorMessage(isValid, true, true),
                                    Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            // Disposed only after the loop ends, whether the user accepted or cancelled.
            sqlForm.Dispose();
        }

        /// <summary>
        /// Update categories on category add or remove.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Data.MetaData.MetaDataList{TreeCategory}.MetaTableEventArgs"/> instance containing the event data.</param>
        private void CategoryChanged(object sender, Data.MetaData.MetaDataList<TreeCategory>.MetaTableEventArgs e)
        {
            // Raises init around the refresh so restoring the selection does not count as a user
            // edit. If the statement's own category was removed, no entry ends up selected.
            this.init = true;
            this.UpdateCategories();
            this.init = false;
        }

        /// <summary>
        /// Updates the categories on category change.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Data.Explorer.Events.CategoryEventArgs"/> instance containing the event data.</param>
        private void CategoryUpdated(object sender, Data.Explorer.Events.CategoryEventArgs e)
        {
            // Handles edits to a category, for example a new name, so the combo shows the new
            // text.
            this.init = true;
            this.UpdateCategories();
            this.init = false;
        }

        protected override void Dispose(bool disposing)
        {
            // The components container owns the tooltip, so disposing it releases the tooltip with
            // the control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeStatementControl));
            this.tbxSelectStatement = new System.Windows.Forms.TextBox();
            this.tbxID = new System.Windows.Forms.TextBox();
            this.pbxWebIcon = new System.Windows.Forms.PictureBox();
            this.lblWecIbon = new System.Windows.Forms.Label();
            this.lblDesktopIcon = new System.Windows.Forms.Label();
            this.pbxDesktopIcon = new System.Windows.Forms.PictureBox();
            this.lblPriority = new System.Windows.Forms.Label();
            this.tbxPriority = new System.Windows.Forms.TextBox();
            this.cbxExpanded = new System.Windows.Forms.CheckBox();
            this.cbxActive = new System.Windows.Forms.CheckBox();
            this.lblName = new System.Windows.Forms.Label();
            this.tbxName = new System.Windows.Forms.TextBox();
            this.lblSelectStatement = new System.Windows.Forms.Label();
            this.cbxCategories = new System.Windows.Forms.ComboBox();
            this.lblCategory = new System.Windows.Forms.Label();
            this.cbxRecursive = new System.Windows.Forms.CheckBox();
            this.btnCategories = new System.Windows.Forms.Button();
            this.btnTestSQLStatement = new System.Windows.Forms.Button();
            this.lblID = new System.Windows.Forms.Label();
            this.lblWebIconName = new System.Windows.Forms.Label();
            this.lblDesktopIconName = new System.Windows.Forms.Label();
            this.lblDesigner = new System.Windows.Forms.Label();
            this.tbxDesigner = new System.Windows.Forms.TextBox();
            this.cbxDrawAllRecords = new System.Windows.Forms.CheckBox();
            this.btnSQLInfo = new System.Windows.Forms.Button();
            this.buttonAssistent = new System.Windows.Forms.Button();
            this.tipColumns = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pbxWebIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxDesktopIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // tbxSelectStatement
            // 
            resources.ApplyResources(this.tbxSelectStatement, "tbxSelectStatement");
            this.tbxSelectStatement.Name = "tbxSelectStatement";
            this.tbxSelectStatement.TextChanged += new System.EventHandler(this.TbxSelectStatementTextChanged);
            // 
            // tbxID
            // 
            this.tbxID.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbxID, "tbxID");
            this.tbxID.Name = "tbxID";
            this.tbxID.ReadOnly = true;
            this.tbxID.TabStop = false;
            // 
            // pbxWebIcon
            // 
            this.pbxWebIcon.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.pbxWebIcon, "pbxWebIcon");
            this.pbxWebIcon.Name = "pbxWebIcon";
            this.pbxWebIcon.TabStop = false;
            this.pbxWebIcon.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PbxWebIconMouseDown);
            // 
            // lblWecIbon
            // 
            resources.ApplyResources(this.lblWecIbon, "lblWecIbon");
            this.lblWecIbon.Name = "lblWecIbon";
            // 
            // lblDesktopIcon
            // 
            resources.ApplyResources(this.lblDesktopIcon, "lblDesktopIcon");
            this.lblDesktopIcon.Name = "lblDesktopIcon";
            // 
            // pbxDesktopIcon
            // 
            this.pbxDesktopIcon.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.pbxDesktopIcon, "pbxDesktopIcon");
            this.pbxDesktopIcon.Name = "pbxDesktopIcon";
            this.pbxDesktopIcon.TabStop = false;
            this.pbxDesktopIcon.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PbxDesktopIconMouseDown);
            // 
            // lblPriority
            // 
            resources.ApplyResources(this.lblPriority, "lblPriority");
            this.lblPriority.Name = "lblPriority";
            // 
            // tbxPriority
            // 
            resources.ApplyResources(this.tbxPriority, "tbxPriority");
            this.tbxPriority.Name = "tbxPriority";
            this.tbxPriority.TextChanged += new System.EventHandler(this.TbxPriorityTextChanged);
            // 
            // cbxExpanded
            // 
            resources.ApplyResources(this.cbxExpanded, "cbxExpanded");
            this.cbxExpanded.Name = "cbxExpanded";
            this.cbxExpanded.CheckedChanged += new System.EventHandler(this.CbxExpandedCheckedChanged);
            // 
            // cbxActive
            // 
            resources.ApplyResources(this.cbxActive, "cbxActive");
            this.cbxActive.Name = "cbxActive";
            this.cbxActive.CheckedChanged += new System.EventHandler(this.CbxActiveCheckedChanged);
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // tbxName
            // 
            resources.ApplyResources(this.tbxName, "tbxName");
            this.tbxName.Name = "tbxName";
            this.tbxName.TextChanged += new System.EventHandler(this.TbxNameTextChanged);
            // 
            // lblSelectStatement
            // 
            resources.ApplyResources(this.lblSelectStatement, "lblSelectStatement");
            this.lblSelectStatement.Name = "lblSelectStatement";
            // 
            // cbxCategories
            // 
            resources.ApplyResources(this.cbxCategories, "cbxCategories");
            this.cbxCategories.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCategories.Name = "cbxCategories";
            this.cbxCategories.SelectedIndexChanged += new System.EventHandler(this.CbxCategoriesSelectedIndexChanged);
            // 
            // lblCategory
            // 
            resources.ApplyResources(this.lblCategory, "lblCategory");
            this.lblCategory.Name = "lblCategory";
            // 
            // cbxRecursive
            // 
            resources.ApplyResources(this.cbxRecursive, "cbxRecursive");
            this.cbxRecursive.Name = "cbxRecursive";
            // 
            // btnCategories
            // 
            resources.ApplyResources(this.btnCategories, "btnCategories");
            this.btnCategories.Name = "btnCategories";
            this.btnCategories.Click += new System.EventHandler(this.BtnCategoriesClick);
            // 
            // btnTestSQLStatement
            // 
            resources.ApplyResources(this.btnTestSQLStatement, "btnTestSQLStatement");
            this.btnTestSQLStatement.Name = "btnTestSQLStatement";
            this.btnTestSQLStatement.Click += new System.EventHandler(this.BtnTestSQLStatementClick);
            // 
            // lblID
            // 
            resources.ApplyResources(this.lblID, "lblID");
            this.lblID.Name = "lblID";
            // 
            // lblWebIconName
            // 
            resources.ApplyResources(this.lblWebIconName, "lblWebIconName");
            this.lblWebIconName.Name = "lblWebIconName";
            // 
            // lblDesktopIconName
            // 
            resources.ApplyResources(this.lblDesktopIconName, "lblDesktopIconName");
            this.lblDesktopIconName.Name = "lblDesktopIconName";
            // 
            // lblDesigner
            // 
            resources.ApplyResources(this.lblDesigner, "lblDesigner");
            this.lblDesigner.Name = "lblDesigner";
            // 
            // tbxDesigner
            // 
            resources.ApplyResources(this.tbxDesigner, "tbxDesigner");
            this.tbxDesigner.Name = "tbxDesigner";
            this.tbxDesigner.TextChanged += new System.EventHandler(this.TbxDesignerTextChanged);
            // 
            // cbxDrawAllRecords
            // 
            resources.ApplyResources(this.cbxDrawAllRecords, "cbxDrawAllRecords");
            this.cbxDrawAllRecords.Name = "cbxDrawAllRecords";
            this.cbxDrawAllRecords.CheckedChanged += new System.EventHandler(this.CbxDrawAllRecordsCheckedChanged);
            // 
            // btnSQLInfo
            // 
            resources.ApplyResources(this.btnSQLInfo, "btnSQLInfo");
            this.btnSQLInfo.Name = "btnSQLInfo";
            this.btnSQLInfo.Click += new System.EventHandler(this.BtnSQLInfoClick);
            // 
            // buttonAssistent
            // 
            resources.ApplyResources(this.buttonAssistent, "buttonAssistent");
            this.buttonAssistent.Name = "buttonAssistent";
            this.buttonAssistent.UseVisualStyleBackColor = true;
            this.buttonAssistent.Click += new System.EventHandler(this.buttonAssistent_Click);
            // 
            // TreeStatementControl
            // 
            this.Controls.Add(this.buttonAssistent);
            this.Controls.Add(this.btnSQLInfo);
            this.Controls.Add(this.cbxDrawAllRecords);
            this.Controls.Add(this.lblDesigner);
            this.Controls.Add(this.tbxDesigner);
            this.Controls.Add(this.lblWebIconName);
            this.Controls.Add(this.lblDesktopIconName);
            this.Controls.Add(this.lblID);
            this.Controls.Add(this.btnTestSQLStatement);
            this.Controls.Add(this.btnCategories);
            this.Controls.Add(this.cbxRecursive);
            this.Controls.Add(this.lblCategory);
            this.Controls.Add(this.cbxCategories);
            this.Controls.Add(this.lblSelectStatement);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.tbxName);
            this.Controls.Add(this.cbxExpanded);
            this.Controls.Add(this.lblPriority);
            this.Controls.Add(this.tbxPriority);
            this.Controls.Add(this.lblDesktopIcon);
            this.Controls.Add(this.pbxDesktopIcon);
            this.Controls.Add(this.lblWecIbon);
            this.Controls.Add(this.pbxWebIcon);
            this.Controls.Add(this.tbxSelectStatement);
            this.Controls.Add(this.tbxID);
            this.Controls.Add(this.cbxActive);
            this.Name = "TreeStatementControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.pbxWebIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxDesktopIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion // Component Designer generated code

        /// <summary>
        /// Combo box entry that keeps the TreeCategory so the selection handler can read its ID.
        /// ToString gives the text the combo displays.
        /// </summary>
        private class CategoryItem
        {
            /// <summary>
            /// The category.
            /// </summary>
            private readonly TreeCategory category;

            /// <summary>
            /// Initializes a new instance of the CategoryItem class.
            /// </summary>
            /// <param name="category">
            /// The category.
            /// </param>
            public CategoryItem(TreeCategory category)
            {
                this.category = category;
            }

            #region Property Accessors

            /// <summary>
            /// Gets the category.
            /// </summary>
            /// <value>
            /// The category.
            /// </value>
            public TreeCategory Category
            {
                get
                {
                    return this.category;
                }
            }

            #endregion // Property Accessors

            /// <summary>
            /// Returns a value that represents the category.
            /// </summary>
            /// <returns>
            /// A <see cref="string"/> that represents this object.
            /// </returns>
            public override string ToString()
            {
                // Shows the category name, followed by the parent category's name in parentheses
                // when it has one. For example, "Roads" under "Network" is shown as "Roads
                // (Network)".
                var retval = this.category.Name;
                if (this.category.HasParentCategory)
                {
                    retval += " (" + this.category.ParentCategory.Name + ")";
                }

                return retval;
            }
        }
    }
}
