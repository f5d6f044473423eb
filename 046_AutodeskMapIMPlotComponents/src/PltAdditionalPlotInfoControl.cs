using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// WindowsControl for usage in the plot dialog GUI to capture addtional plot information.
    /// </summary>
    /// <remarks>
    /// This control can be activated by calling <c>.AddTextEntryField</c>. This operation creates a fixed layout structure:
    /// the control consists of a TableLayoutManager with a single cell containing a panel. On that panel there are two controls, a
    /// label control serving as display text and the text box control for capturing user input.
    /// As the dialog's complete unit of measurement will be changed when invoking API methods it is necessary to override the
    /// <c>ScaleControl</c> method in order to take these modification into account for each instance of this UserControl.
    /// </remarks>
    public class PltAdditionalPlotInfoControl : UserControl
    {
        /// <summary>
        /// Unscaled size for generated text boxes. It is scaled by currentScaleFactor whenever it
        /// is applied to a field.
        /// </summary>
        private Size logicalControlSize;
        private Point defaultLabelLocation;
        private Point defaultTextBoxLocation;
        /// <summary>
        /// Maps each column name to its layout column index. Indices are handed out as 0, 1, 2 in
        /// the order the names are registered, and IsEmpty depends only on this map's count.
        /// </summary>
        private IDictionary<string, int> columNames = new Dictionary<string,int>();
        /// <summary>
        /// Starts at 1:1, so fields created before any scaling get logicalControlSize unchanged.
        /// </summary>
        SizeF currentScaleFactor = new SizeF(1.0f, 1.0f);

        /// <summary>
        /// The standard constructor - no arguments
        /// </summary>
        public PltAdditionalPlotInfoControl()
        {
            InitializeComponent();

            // Read after InitializeComponent so the resource-applied size of the designer text box
            // becomes the default field size.
            this.logicalControlSize = this.textBox1.Size;
            // The designer label and text box act as position templates for every generated field.
            defaultLabelLocation = label1.Location;
            defaultTextBoxLocation = textBox1.Location;
        }

        /// <remarks>
        /// <para>
        /// A scaled control or form temporarily resizes all the controls it contains into proportion with the scale.
        /// The difference here is that <code>ScaleControl</code> is only called when the parent control is scaled.
        /// Also, this method is only called on the scaled control and not its descendant controls unless they are also
        /// scaled controls.
        /// </para>
        /// </remarks>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            // Base scaling runs first, so label1 and textBox1 already hold their scaled locations
            // when they are captured below.
            base.ScaleControl(factor, specified);

            // Save new location data for UI components to be generated
            this.defaultLabelLocation = label1.Location;
            // Locations are refreshed on every call, but the factor below is only replaced by a
            // non-identity factor, so a later 1:1 pass keeps the earlier scale.
            this.defaultTextBoxLocation = textBox1.Location;

            // Control has been scaled automatically nothing more to do
            if (factor.Height == 1.0f && factor.Width == 1.0f)
                return;

            // Save scale factor
            this.currentScaleFactor = factor;
        }

        /// <summary>
        /// Called to define colum names for columns in the TableLayoutManager used when user input
        /// fields ar defined via the <c>AddTextEntryField</c> method.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This operation must be called before calling <c>AddTextEntryField</c> and serves as a mechanism
        /// for assigning more than one user input field to rows being in the same column and to suppress creation of
        /// new columns inside TableLayoutManager that might happen when the postion while calling <c>AddTextEntryField</c> is allowed
        /// to be choosen by the implementation. Instead all columns are created when calling this routine implicitly adding
        /// new rows during creation of the user input controls.
        /// </para>
        /// <para>
        /// Must be called on the GUI thread and that thread must host a message pump.
        /// </para>
        /// </remarks>
        /// <exception cref="ArgumentException">Thrown if <see paramref="columnName"/> is <c>null</c> or equals the empty string.</exception>
        public int AddNamedColumn(string columnName)
        {
            // Checked before the dictionary lookup, which cannot take a null key.
            if (string.IsNullOrEmpty(columnName))
            {
                const string ERROR_MESSAGE = "Parameter must neither be null nor an empty string";
                throw new ArgumentException(ERROR_MESSAGE,"columnName");
            }

            // Someone been here before - there already is an entry for the requested column name
            int columnIndex;
            // A repeated name returns its existing index without touching the layout, so
            // registering the same name twice is harmless.
            if (columNames.TryGetValue(columnName, out columnIndex))
            {
                return columnIndex;
            }

            // State modifying part

            // No columns defined so far - just use the layout panel's topmost column then
            if (IsEmpty)
            {
                // The first name reuses the column the table already has. No column is added.
                columNames.Add(columnName, 0);
                return 0;
            }

            // NamedColumns have been defined so there already is a column in the layout panel. Create a new column on demand then
            var columnCount = columNames.Count;
            // Each further name adds one column. With "A", "B", "C" registered in that order, they
            // receive 0, 1 and 2.
            this.mainLayoutPanel.ColumnCount = this.mainLayoutPanel.ColumnCount + 1;
            // AutoSize lets the new column take the width of its widest field.
            this.mainLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            columNames.Add(columnName, columnCount);

            // Return new colum index as the plot dialog code might call AddTextEntryField with that column index by intenion
            // RowCount and this will lead to the associated input control being located below previously added input controls.
            return columnCount;
        }

        /// <summary>
        /// Calling <c>AddTextEntryField</c> with an expicit argument for the target's column index should also take
        /// the extended logic (that is to emulate multiple columns) into account.
        /// </summary>
        /// <exception cref="ArgumentException">Thrown if <see paramref="title"/> is <c>null</c> or equals the empty string.</exception>
        public int AddTextEntryField([NotNull] object key, [NotNull] string title, [CanBeNull]string toolTip, [CanBeNull]string initialValue)
        {
            // This overload always targets column 0.
            return AddTextEntryField(key, 0, title, toolTip, initialValue);
        }

        /// <exception cref="ArgumentException">Thrown if <see paramref="title"/> is <c>null</c> or equals the empty string.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if <see paramref="columnIndex"/> is outside
        /// the admissible range, that is it was (a) not yet created or (b) is smaller than zero.</exception> 
        public int AddTextEntryField([NotNull] object key, int columnIndex, [NotNull] string title, [CanBeNull] string toolTip, [CanBeNull] string initialValue)
        {
            // Validation happens before any layout change, so a rejected call leaves the table as
            // it was.
            if (string.IsNullOrEmpty(title))
            {
                const string ERROR_MESSAGE = "Parameter must neither be null nor an empty string";
                throw new ArgumentException(ERROR_MESSAGE, "title");
            }

            // We do not accept columns that do not (yet) exist
            if (columnIndex < 0 || columnIndex >= this.mainLayoutPanel.ColumnCount)
            {
                const string ERROR_MESSAGE_FORMAT = "Expected the parameter's value to be greater than 0 and less than {0}";
                // The reported upper bound is ColumnCount-1, the highest index that is accepted.
                throw new ArgumentOutOfRangeException("columnIndex", columnIndex, string.Format(ERROR_MESSAGE_FORMAT, this.mainLayoutPanel.ColumnCount-1));
            }

            // Determine next free vacant table cell to use in this column - 
            // the order of iteration enforces that this routine will call this method as stable as possible
            var currentRowCount = this.mainLayoutPanel.RowCount;
            // By default the field goes to a new row at the bottom. With RowCount 3 and rows 0..2
            // occupied in this column, it lands in row 3.
            var currentRowIndex = currentRowCount;
            // The first empty cell in the column wins, so gaps in this column are filled before
            // the table grows.
            for(int rowIndex = 0; rowIndex < currentRowCount; rowIndex++)
            {
                var control = this.mainLayoutPanel.GetControlFromPosition(columnIndex, rowIndex);
                if (control == null)
                {
                    currentRowIndex = rowIndex;
                    break;
                }
            }

            // Check if row count has to be increased
            if (currentRowCount == currentRowIndex)
            {
                // The designer sets GrowStyle to FixedSize, so the extra row is added explicitly
                // here and only when no gap was found.
                this.mainLayoutPanel.RowCount = currentRowCount + 1;
            }

            // Make sure there are at least one row more than the enumerated index is as the number of defined row styles
            // determines the layovers height.
            while(this.mainLayoutPanel.RowStyles.Count < this.mainLayoutPanel.RowCount)
            {
                // RowStyles is kept apart from RowCount. Without this padding, indexing
                // RowStyles[currentRowIndex] below would throw.
                this.mainLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            }

            // Check if row type has to be set
            var rowStyles = this.mainLayoutPanel.RowStyles[currentRowIndex];
            // Rows from the designer may carry another size type. They are forced to AutoSize so
            // each row fits its panel.
            if (rowStyles.SizeType != SizeType.AutoSize)
            {
                this.mainLayoutPanel.RowStyles[currentRowIndex] = new RowStyle(SizeType.AutoSize);
            }

            try
            {
                // Both levels are suspended so the many property changes below do not each trigger
                // a layout. The finally block resumes both even if a step throws.
                this.mainLayoutPanel.SuspendLayout();
                SuspendLayout();

                var targetPanel = new Panel();
                this.mainLayoutPanel.Controls.Add(targetPanel, columnIndex, currentRowIndex);

                var label = new Label();
                targetPanel.Controls.Add(label);

                var textBoxField = new TextBox();
                targetPanel.Controls.Add(textBoxField);

                targetPanel.Location = new Point(0, 0);
                targetPanel.Margin = Padding.Empty;
                // This is only a starting size. Dock Fill and AutoSize with GrowAndShrink fit the
                // panel to its cell and children.
                targetPanel.Size = new Size(200, 100);
                targetPanel.Dock = DockStyle.Fill;
                targetPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                targetPanel.AutoSize = true;

                label.AutoSize = true;
                // These positions come from construction or the last ScaleControl call, so new
                // fields follow the current scale.
                label.Location = this.defaultLabelLocation;
                label.TabIndex = 0;
                label.TabStop = false; // The label does not receive any user input
                label.Text = title;
                label.SendToBack(); // As the text box shallpass the label at designer time.

                textBoxField.BringToFront(); // As the text box shall pass the label at designer time.
                textBoxField.Location = this.defaultTextBoxLocation;
                // For a null or empty initial value, Text is left at its default.
                if (!string.IsNullOrEmpty(initialValue))
                {
                    textBoxField.Text = initialValue;
                }

                // Scale input controls according to the user's preference
                SetInputControlWidth(textBoxField);

                // Tool Tip
                bool hastoolTip = !string.IsNullOrEmpty(toolTip);
                if (hastoolTip)
                {
                    // Only non-empty tooltips are registered. ClearContent removes them all again.
                    toolTipTextBoxInfo.SetToolTip(textBoxField, toolTip);
                }

                // Store identifier
                targetPanel.Tag = textBoxField;
                // The two Tags form the marker that IsFieldValuePanel tests: the panel's Tag is
                // its text box, and the text box's Tag is a non-null key. A null key keeps the
                // field out of GetFieldValues and out of named-column scaling.
                textBoxField.Tag = key; //Keep the key very specific to this input control
            }
            finally
            {
                // Always resume layout
                this.mainLayoutPanel.ResumeLayout(false);
                // Both resumes defer layout, so the single PerformLayout below lays out the whole
                // control once.
                ResumeLayout(false);
                PerformLayout();
            }

            // This is the row index within the chosen column, not a count of all fields.
            return currentRowIndex;
        }

        /// <summary>
        /// Clears the user defined fields - that is remove the controls generated from the TableLayoutManager used internally
        /// to layout the controls composing the dialog content.
        /// </summary>
        public void ClearContent()
        {
            // Every occupied cell is removed and disposed, including the designer panels on the
            // first call. Disposing a panel also disposes its label and text box.
            for (int columnIndex = 0; columnIndex < this.mainLayoutPanel.ColumnCount; columnIndex++)
            {
                for (int rowIndex = 0; rowIndex < this.mainLayoutPanel.RowCount; rowIndex++)
                {
                    // Cells are queried by position on each pass and no collection is enumerated,
                    // so removing controls inside the loop is allowed.
                    var ctrl = this.mainLayoutPanel.GetControlFromPosition(columnIndex, rowIndex);
                    if (ctrl != null)
                    {
                        this.mainLayoutPanel.Controls.Remove(ctrl);
                        ctrl.Dispose();
                    }
                }
            }

            // Reset table layout panel
            this.mainLayoutPanel.RowCount = 1;
            // Only the counts are reset. RowStyles and ColumnStyles keep their entries, and
            // AddTextEntryField pads and re-forces the row style it uses.
            this.mainLayoutPanel.ColumnCount = 1;
            // IsEmpty becomes true again, so the next AddNamedColumn reuses column 0.
            columNames.Clear();

            // toolTip
            toolTipTextBoxInfo.RemoveAll();
        }

        /// <summary>
        /// Enumerates all user input controls' (text input type) current value.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Returns key-value pairs. The key is the id as specidied when creating the user interface structure via calls
        /// to <c>(Named)AddColumn</c> and <c>AddTextEntryField</c>.
        /// For each column the enumeration contains a sequence of associations derived from <c>GetFieldStringValue</c>.
        /// </para>
        /// <para>
        /// Being called when there is no defined input user interface (column structure) or no user input fields
        /// it will return an empty enumeration rather than throwing an exception.
        /// </para>
        /// </remarks>
        public IEnumerable<KeyValuePair<string, KeyValuePair<object, object>>> GetFieldValues()
        {
            // No input fields defined
            if (this.columNames.Count == 0)
            {
                // This is an iterator, so nothing runs until the result is enumerated, and every
                // enumeration reads the current text.
                yield break; // Must still be a legal IEnumerable
            }

            // It is not assumed that all rows are filled entirely with column controls
            foreach (var pair in this.columNames)
            {
                // Columns follow the dictionary's enumeration order, which Dictionary does not
                // guarantee. Within a column, rows come top to bottom.
                var columnName = pair.Key;
                var columnIndex = pair.Value;

                // until column count argument is valid
                if (columnIndex >= this.mainLayoutPanel.ColumnCount)
                    break;

                // Empty cells and controls that are not panels are skipped, so sparse columns are
                // fine.
                for (int rowIndex = 0; rowIndex < this.mainLayoutPanel.RowCount; rowIndex++)
                {
                    var ctrl = this.mainLayoutPanel.GetControlFromPosition(columnIndex, rowIndex);
                    if (ctrl == null)
                        continue;

                    var panel = ctrl as Panel;
                    if (panel == null)
                    {
                        continue;
                    }
                    object fieldKey;
                    string stringValue;
                    // Panels without the tag marker, such as the designer panels, yield nothing.
                    // An example result is ("Title", (key, "entered text")).
                    if (panel.GetFieldStringValue(out fieldKey, out stringValue))
                    {
                        yield return new KeyValuePair<string, KeyValuePair<object, object>>(columnName, new KeyValuePair<object, object>(fieldKey, stringValue));
                    }
                }
            }
        }

        /// <summary>
        /// Indicates whether this plot dialog fragment contains UI Elements.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsEmpty { get { return this.columNames.Count == 0; } }

        /// <summary>
        /// The table layout panel hosting the input fields.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public TableLayoutPanel MainLayoutPanel { get { return this.mainLayoutPanel; } }

        /// <summary>
        /// Manages the InputControl's size. Initially set to the control size of a default TextBox control.
        /// Setting the value rescales all input controls currently defined.
        /// </summary>
        public Size InputControlsWidth 
        { 
            get { return this.logicalControlSize; } 
            set 
            { 
                // Assigning Size.Empty makes the fallback in SetInputControlWidth use the standard
                // TextBox size.
                this.logicalControlSize = value;
                // Passing null rescales every existing field to the new size.
                SetInputControlWidth(null);
            } 
        }

        /// <summary>
        /// Called for scaling the default width of input fields (text boxes) as given by <c>logicalControlSize</c> to the current scale factor.
        /// </summary>
        /// <remarks>
        /// If <c>targetControl</c> is null all text box controls currently defined in the TableLayoutManager are scaled.
        /// </remarks>
        private void SetInputControlWidth([CanBeNull] Control targetControl)
        {
            var targetSize = this.logicalControlSize;
            // A (0,0) size would hide fields, so the size of a fresh TextBox is used instead. That
            // box is disposed right after.
            if (targetSize.IsEmpty)
            {
                using (var inputTextBox = new TextBox())
                {
                    // Actually the size of the standard text box field
                    targetSize = inputTextBox.Size;
                }
            }

            // A single target is the path AddTextEntryField uses. Null walks the whole table.
            if (targetControl != null)
            {
                targetControl.SetControlSizeScaled(targetSize, this.currentScaleFactor);
                return;
            }

            // Walk through all rows and all columns to look for controls hosting an instance of TextBox
            foreach (var textBox in GetInputControls())
            {
                textBox.SetControlSizeScaled(targetSize, this.currentScaleFactor);
            }
        }

        /// <remarks>
        /// <para>
        /// Scans the TableLayoutManager for input controls - the term <emphasis>Input control</emphasis> here refers to 
        /// eintries in <c>columNames</c> and associations ot text box instances typically located in the TableLayoutManager's
        /// upper left corner.
        /// </para>
        /// <para>
        /// The enumeration returns <c>TextBox</c> instances directly as opponent to scan to the TableLayoutManagere in order to
        /// search for Panels and dive through those. The argument here is that scanning tables specifically for text box instances
        /// saves the need of parent-swell evaluation.
        /// </para>
        /// </remarks>
        private IEnumerable<Control> GetInputControls()
        {
            // With no named columns, any TextBox inside a panel counts, including the designer
            // ones. Once names exist, only tagged panels count.
            var noColumnNames = columNames.Count == 0;

            // Walk through all the rows plus columns
            for (int rowIndex = 0; rowIndex < this.mainLayoutPanel.RowCount; rowIndex++)
            {
                // Row-major order: all columns of row 0 first, then row 1.
                for (int columnIndex = 0; columnIndex < this.mainLayoutPanel.ColumnCount; columnIndex++)
                {
                    var uiElement = this.mainLayoutPanel.GetControlFromPosition(columnIndex, rowIndex);
                    if (uiElement == null)
                        continue;

                    var panel = uiElement as Panel;
                    if (panel != null)
                    {
                        // GUI still in good shape - TableLayoutManager neatly filled no empty cells
                        if (noColumnNames)
                        {
                            foreach (Control ctrl in panel.Controls)
                            {
                                if (ctrl is TextBox)
                                {
                                    yield return ctrl;
                                }
                            }

                            continue;
                        }

                        TextBox targetTextBox;
                        // Only panels built by AddTextEntryField pass this test.
                        if (panel.IsFieldValuePanel(out targetTextBox))
                        {
                            yield return targetTextBox;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the ToolTip. Child controls are disposed by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel mainLayoutPanel;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// textBox1 and label1 supply the default size and positions for generated fields.
        /// </summary>
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolTip toolTipTextBoxInfo;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PltAdditionalPlotInfoControl));
            this.mainLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.toolTipTextBoxInfo = new System.Windows.Forms.ToolTip(this.components);
            this.mainLayoutPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainLayoutPanel
            // 
            resources.ApplyResources(this.mainLayoutPanel, "mainLayoutPanel");
            this.mainLayoutPanel.Controls.Add(this.panel1, 0, 0);
            this.mainLayoutPanel.Controls.Add(this.panel2, 0, 1);
            this.mainLayoutPanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.mainLayoutPanel.Name = "mainLayoutPanel";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.textBox1);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Name = "panel1";
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.textBox2);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Name = "panel2";
            // 
            // textBox2
            // 
            resources.ApplyResources(this.textBox2, "textBox2");
            this.textBox2.Name = "textBox2";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // toolTipTextBoxInfo
            // 
            this.toolTipTextBoxInfo.AutoPopDelay = 5000;
            this.toolTipTextBoxInfo.InitialDelay = 250;
            this.toolTipTextBoxInfo.ReshowDelay = 100;
            // 
            // this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.mainLayoutPanel);
            this.Name = "PltAdditionalPlotInfoControl";
            this.mainLayoutPanel.ResumeLayout(false);
            this.mainLayoutPanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
