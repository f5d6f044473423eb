/*
 * Edits one sequential position search item: its title, its select statement, its geometry
 * statement and its input type, shown in three text boxes and a drop-down list. The host must set
 * Document before PositionFinderItem, because the item setter reads column lengths through the
 * document's connection and builds the validation wrapper that the text boxes and error provider
 * bind to. Text edits and input type changes set the shared mChanged flag. Leaving a text box or
 * changing the input type calls Save, which updates the PositionFinderEntry only when that flag is
 * set and the wrapper reports the item valid, then reloads the controls through RefreshData.
 * Buttons prompt for {n} placeholder values, then run the statements against the connection or
 * open them in the SQL assistant.
 */
namespace Autodesk.Map.IM.GroupAdmin {
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    internal class SequentialSearchEditor : global::System.Windows.Forms.UserControl, IPositionFinderClosed {
        //UserControl overrides dispose to clean up the component list.
        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing) {
            // The components container is disposed only on an explicit Dispose call (disposing
            // true). During finalization only the base class cleans up.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
        public SequentialSearchEditor() : base() {
            // mChanged starts false, so Save does nothing until an edit or an input type change
            // sets it.
            this.mChanged = false;
            // The error provider is created before InitializeComponent and rescaled at the end of
            // the constructor, so it exists before the item setter binds it to the validation
            // wrapper.
            this.errorProvider = new System.Windows.Forms.ErrorProvider();
            this.IsClosed = false;
            InitializeComponent();
            // The order of these three items fixes the index mapping used by RefreshData and
            // ComboBoxInputType_SelectionChanged: 0 is ComboBox, 1 is TextBox and 2 is ACTextBox.
            // Reordering them would store the wrong input type.
            ComboBoxInputType.Items.Add(My.Resources.Resources.InputTypeComboBox);
            ComboBoxInputType.Items.Add(My.Resources.Resources.InputTypeTextBox);
            ComboBoxInputType.Items.Add(My.Resources.Resources.InputTypeTextBoxWithAC);
            // Only the three text boxes save on Leave; the drop-down list saves from its own
            // selection handler instead.
            TextBoxTitle.Leave += this.Any_Leave;
            TextBoxSelectStatement.Leave += this.Any_Leave;
            TextBoxGeometrySelectStatement.Leave += this.Any_Leave;
            // Rescales the provider's default error icon once for the current DPI, before any
            // error is shown.
            this.ResizeErrorIconUnderHiPPI(this.errorProvider);
        }
        #region IPositionFinderClosed Implementation
        /// <summary>
        /// Backing field for IsClosed; it stays false until the owner sets the property.
        /// </summary>
        bool _IsClosed;
        /// <summary>
        /// While true, Any_Leave neither saves nor validates, so leaving a text box after the
        /// editor is marked closed calls no Update on the entry.
        /// </summary>
        public bool IsClosed {
            get { return this._IsClosed; }
            set { this._IsClosed = value; }
        }
        #endregion
        #region "Member Fields"
        /// <summary>
        /// The item being edited. The select and geometry TextChanged handlers and
        /// ComboBoxInputType_SelectionChanged write into it directly; the title reaches it only
        /// through the binding.
        /// </summary>
        private global::Autodesk.Map.IM.Data.PositionFinderItem mPositionFinderItem;
        /// <summary>
        /// Owner of the item. Save persists changes by calling its Update method, so it must be set
        /// before any save can happen.
        /// </summary>
        private global::Autodesk.Map.IM.Data.PositionFinderEntry mPositionFinderEntry;
        private global::Autodesk.Map.IM.Forms.Document mDocument;
        /// <summary>
        /// Dirty flag. Text and input type changes set it, and RefreshData clears it. Save checks
        /// it, together with the wrapper's validity, before it writes.
        /// </summary>
        private bool mChanged;
        private global::System.Windows.Forms.ErrorProvider errorProvider;
        /// <summary>
        /// Built anew for each item. It is the data source of the three text box bindings and of
        /// the error provider, and its IsValid value gates Save and the title error.
        /// </summary>
        private global::Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper.DynamicValidationBaseNotifyWrapper<global::Autodesk.Map.IM.Data.PositionFinderItem> validationWrapper;
        #endregion
        /// <summary>
        /// Gets or sets the positionfinder entry.
        /// </summary>
        /// <value>The positionfinder entry.</value>
        public global::Autodesk.Map.IM.Data.PositionFinderEntry PositionFinderEntry {
            // Plain accessor; no check is made that the entry matches the item.
            get => this.mPositionFinderEntry;
            set => this.mPositionFinderEntry = value;
        }
        /// <summary>
        /// Gets or sets the positionfinder item.
        /// </summary>
        /// <value>The positionfinder item.</value>
        public global::Autodesk.Map.IM.Data.PositionFinderItem PositionFinderItem {
            get => this.mPositionFinderItem;
            set {
                // The field is assigned first, but everything below reads value, so the order does
                // not change the result. Document must already be set because its Connection is
                // used for the lookups and for the wrapper.
                this.mPositionFinderItem = value;
                // Column names are built from the item's index. An item with Index 3 reads the
                // limits of STMT_TITLE_3, SELECT_STMT_3 and GEOM_STMT_3 in TB_POSITION_FINDER.
                int? maxLength = global::Autodesk.Map.IM.Data.Extensions.GetMaxLength(global::Autodesk.Map.IM.Data.DataValidation.AttributeCache.GetAttribute(this.Document.Connection, "TB_POSITION_FINDER", "STMT_TITLE_" + value.Index.ToString()));
                // When the attribute reports no maximum length, 0 is used, which a TextBox treats
                // as no explicit limit. Otherwise the column length caps what can be typed.
                this.TextBoxTitle.MaxLength = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(Microsoft.VisualBasic.Interaction.IIf(maxLength == null, 0, maxLength));
                maxLength = global::Autodesk.Map.IM.Data.Extensions.GetMaxLength(global::Autodesk.Map.IM.Data.DataValidation.AttributeCache.GetAttribute(this.Document.Connection, "TB_POSITION_FINDER", "SELECT_STMT_" + value.Index.ToString()));
                this.TextBoxSelectStatement.MaxLength = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(Microsoft.VisualBasic.Interaction.IIf(maxLength == null, 0, maxLength));
                maxLength = global::Autodesk.Map.IM.Data.Extensions.GetMaxLength(global::Autodesk.Map.IM.Data.DataValidation.AttributeCache.GetAttribute(this.Document.Connection, "TB_POSITION_FINDER", "GEOM_STMT_" + value.Index.ToString()));
                this.TextBoxGeometrySelectStatement.MaxLength = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(Microsoft.VisualBasic.Interaction.IIf(maxLength == null, 0, maxLength));
                // A fresh wrapper per assignment keeps the bindings, the error provider and the
                // IsValid checks in Save and ValidateTitle tied to the current item and not to a
                // previous one.
                this.validationWrapper = new global::Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper.DynamicValidationBaseNotifyWrapper<global::Autodesk.Map.IM.Data.PositionFinderItem>(value, this.Document.Connection);
                // remove current databindings
                this.TextBoxTitle.DataBindings.Clear();
                // Clearing before adding avoids a second Text binding on the same box when a new
                // item is assigned, which WinForms would reject.
                this.TextBoxSelectStatement.DataBindings.Clear();
                this.TextBoxGeometrySelectStatement.DataBindings.Clear();

                // OnPropertyChanged pushes every keystroke into the wrapper, with formatting
                // turned off. The property names come from lambda expressions, so renaming
                // StatementTitle, SelectStatement or GeometryStatement keeps these bindings in
                // step.
                this.TextBoxTitle.DataBindings.Add(
                    new global::System.Windows.Forms.Binding("Text", this.validationWrapper, Tools.ReflectionUtilities.GetPropertyName<global::Autodesk.Map.IM.Data.PositionFinderItem, string>(posFinderItem => posFinderItem.StatementTitle), false,
                                                             global::System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
                this.TextBoxSelectStatement.DataBindings.Add(
                    new global::System.Windows.Forms.Binding("Text", this.validationWrapper, Tools.ReflectionUtilities.GetPropertyName<global::Autodesk.Map.IM.Data.PositionFinderItem, string>(posFinderItem => posFinderItem.SelectStatement), false,
                                                             global::System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
                this.TextBoxGeometrySelectStatement.DataBindings.Add(
                    new global::System.Windows.Forms.Binding("Text", this.validationWrapper, Tools.ReflectionUtilities.GetPropertyName<global::Autodesk.Map.IM.Data.PositionFinderItem, string>(posFinderItem => posFinderItem.GeometryStatement), false,
                                                             global::System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));

                // ContainerControl tells the provider which form surface hosts the icons.
                // DataSource makes it show errors that the wrapper reports for the bound
                // properties next to the bound text boxes.
                this.errorProvider.ContainerControl = this;
                this.errorProvider.DataSource = this.validationWrapper;
            }
        }
        /// <summary>
        /// Gets or sets the mDocument.
        /// </summary>
        /// <value>The mDocument.</value>
        public global::Autodesk.Map.IM.Forms.Document Document {
            // Plain accessor. Besides the item setter, Save's exception handling, Any_Leave's
            // guard, the test buttons and the SQL assistant all use this document or its
            // Connection.
            get => this.mDocument;
            set => this.mDocument = value;
        }
        /// <summary>
        /// Refresh Data - used for localization
        /// </summary>
        /// <remarks></remarks>
        public void RefreshData() {
            // Setting Text raises each box's TextChanged handler. That handler turns the text red
            // and sets mChanged, and for the select and geometry boxes it also writes the same
            // text back into the item.
            this.TextBoxTitle.Text = this.mPositionFinderItem.StatementTitle;
            this.TextBoxSelectStatement.Text = this.mPositionFinderItem.SelectStatement;
            this.TextBoxGeometrySelectStatement.Text = this.mPositionFinderItem.GeometryStatement;

            // Selecting the index of the stored type raises SelectionChanged. That handler finds
            // the type unchanged and does not save. A type other than these three leaves the
            // current selection as it is.
            switch (this.mPositionFinderItem.InputType)
            {
                case global::Autodesk.Map.IM.Data.PositionFinderEntry.InputType.ComboBox:
                    this.ComboBoxInputType.SelectedIndex = 0;
                    break;
                case global::Autodesk.Map.IM.Data.PositionFinderEntry.InputType.TextBox:
                    this.ComboBoxInputType.SelectedIndex = 1;
                    break;
                case global::Autodesk.Map.IM.Data.PositionFinderEntry.InputType.ACTextBox:
                    this.ComboBoxInputType.SelectedIndex = 2;
                    break;
            }
            // Colours and mChanged are reset only after the assignments above, because those
            // assignments ran the TextChanged handlers. Reversing the order would leave freshly
            // loaded text marked red and dirty.
            this.TextBoxTitle.ForeColor = global::System.Drawing.Color.Black;
            this.TextBoxSelectStatement.ForeColor = global::System.Drawing.Color.Black;
            this.TextBoxGeometrySelectStatement.ForeColor = global::System.Drawing.Color.Black;
            // Load-time mode asks for a title only when a select statement exists. An item with
            // both fields empty therefore shows no error when it is first loaded.
            this.ValidateTitle(true);
            this.mChanged = false;
        }
        #region "Eventhandler"
        /// <summary>
        /// Red text marks an unsaved edit until a successful Save runs RefreshData and turns it
        /// black again. The new title reaches the item through the OnPropertyChanged binding, not
        /// through this handler.
        /// </summary>
        private void TextBoxTitle_TextChanged(object sender, global::System.EventArgs e) {
            this.TextBoxTitle.ForeColor = global::System.Drawing.Color.Red;
            this.mChanged = true;
            this.ValidateTitle(false);
        }
        private void TextBoxSelectStatement_TextChanged(object sender, global::System.EventArgs e) {
            // The LIKE check reads the box text, so it runs before the text is copied into the
            // item. The title is then revalidated because its error may depend on the wrapper's
            // validity.
            this.ValidateSqlStatement();
            this.mPositionFinderItem.SelectStatement = this.TextBoxSelectStatement.Text;
            this.TextBoxSelectStatement.ForeColor = global::System.Drawing.Color.Red;
            this.mChanged = true;
            this.ValidateTitle(false);
        }
        private void TextBoxGeometrySelectStatement_TextChanged(object sender, global::System.EventArgs e) {
            // Same pattern as the select handler, without a LIKE check. The geometry statement is
            // tested only by its own button.
            this.mPositionFinderItem.GeometryStatement = this.TextBoxGeometrySelectStatement.Text;
            this.TextBoxGeometrySelectStatement.ForeColor = global::System.Drawing.Color.Red;
            this.mChanged = true;
            this.ValidateTitle(false);
        }
        private void ComboBoxInputType_SelectionChanged(object sender, global::System.EventArgs e) {
            // If nothing is selected (index -1), no case matches and the value stays the enum's
            // default.
            global::Autodesk.Map.IM.Data.PositionFinderEntry.InputType mInputType = default;

            switch (this.ComboBoxInputType.SelectedIndex)
            {
                case 0:
                    mInputType = global::Autodesk.Map.IM.Data.PositionFinderEntry.InputType.ComboBox;
                    break;
                case 1:
                    mInputType = global::Autodesk.Map.IM.Data.PositionFinderEntry.InputType.TextBox;
                    break;
                case 2:
                    mInputType = global::Autodesk.Map.IM.Data.PositionFinderEntry.InputType.ACTextBox;
                    break;
            }
            // Saving only on a real change stops RefreshData, which Save itself calls, from
            // starting another save when it sets the index to the stored type.
            if (this.mPositionFinderItem.InputType != mInputType) {
                this.mPositionFinderItem.InputType = mInputType;
                this.mChanged = true;
                this.Save();
            }
        }
        private void Any_Leave(object sender, global::System.EventArgs e) {
            // Saving is skipped when the editor is closed, has no document or connection, or the
            // connection is disposed. Title validation runs after Save because Save ends with
            // ValidateSqlStatement, whose Clear call removes every error on the provider,
            // including the title's.
            if (!this.IsClosed && this.Document != null && this.Document.Connection != null && !this.Document.Connection.IsDisposed) {
                this.Save();
                this.ValidateTitle(false);
            }
        }
        #endregion
        #region "Methods"
        /// <summary>
        /// Validates the title && make sure if SQL select statement is not empty then Title is required
        /// </summary>
        /// <remarks></remarks>
        private void ValidateTitle(bool validateFirstTime) {
            // true is used only by RefreshData at load time; every edit and Leave passes false and
            // applies the stricter rules below.
            if (validateFirstTime) {
                // first validation - means load time
                if ((this.TextBoxTitle.Text == "") & (this.TextBoxSelectStatement.Text != "")) {
                    this.errorProvider.SetError(this.TextBoxTitle, My.Resources.Resources.TitleNotDefined);
                } else {
                    this.errorProvider.SetError(this.TextBoxTitle, null);
                }
            } else {
                // After an edit an empty title is always an error, whatever the select statement
                // holds, and this message takes precedence over the wrapper's own error.
                if (this.TextBoxTitle.Text == "") {
                    this.errorProvider.SetError(this.TextBoxTitle, My.Resources.Resources.TitleNotDefined);
                } else {
                    // A non-empty title still shows the wrapper's combined error text whenever the
                    // wrapper reports the item as invalid, even if that error comes from another
                    // field.
                    if (!this.validationWrapper.IsValid) {
                        this.errorProvider.SetError(this.TextBoxTitle, this.validationWrapper.Error);
                    } else {
                        this.errorProvider.SetError(this.TextBoxTitle, null);
                    }
                }
            }
        }
        /// <summary>
        /// Applies only to the TextBox and ACTextBox input types. For ComboBox the provider is
        /// cleared without any check.
        /// </summary>
        private void ValidateSqlStatement() {
            // validate that there is a LIKE statement!
            if (this.mPositionFinderItem.InputType == global::Autodesk.Map.IM.Data.PositionFinderEntry.InputType.ACTextBox | this.mPositionFinderItem.InputType == global::Autodesk.Map.IM.Data.PositionFinderEntry.InputType.TextBox) {
                // An empty statement passes. Otherwise the lower-cased text must contain "like"
                // somewhere: "SELECT id FROM t WHERE name = '{0}'" fails, while "... WHERE name
                // LIKE '{0}'" passes.
                if (!string.IsNullOrEmpty(this.TextBoxSelectStatement.Text) & !this.TextBoxSelectStatement.Text.ToLower().Contains("like")) {
                    if (this.mPositionFinderItem.InputType == global::Autodesk.Map.IM.Data.PositionFinderEntry.InputType.ACTextBox) {
                        this.errorProvider.SetError(this.TextBoxSelectStatement, My.Resources.Resources.NoLikeKeywordFound);
                    } else {
                        // The TextBox variant formats its message with the localized name of the
                        // TextBox input type. The ACTextBox variant uses a fixed message.
                        this.errorProvider.SetError(this.TextBoxSelectStatement, string.Format(My.Resources.Resources.NoLikeKeywordFoundTextBox, My.Resources.Resources.InputTypeTextBox));
                    }
                    // Top-right alignment keeps the icon clear of the multi-line statement text.
                    this.errorProvider.SetIconAlignment(this.TextBoxSelectStatement, global::System.Windows.Forms.ErrorIconAlignment.TopRight);
                } else {
                    // Clear removes the errors of all controls on this provider, not just this
                    // box's. Callers that need the title error run ValidateTitle afterwards.
                    this.errorProvider.Clear();
                }
            } else {
                this.errorProvider.Clear();
            }
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <remarks></remarks>
        internal void Save() {
            // Both conditions are required: an edit since the last load and a valid wrapper.
            // Invalid input stays in the controls unsaved and keeps its red colour.
            if (this.mChanged && this.validationWrapper.IsValid) {
                try {
                    // Update persists through the entry, not the item. RefreshData then reloads
                    // the controls from the item, turns the text black and clears mChanged.
                    this.mPositionFinderEntry.Update();
                    this.RefreshData();
                } catch (global::System.Exception ex) {
                    // HandleException decides whether the failure was dealt with for this
                    // document. When it returns false, the original exception is rethrown with its
                    // stack trace intact.
                    if (!global::Autodesk.Map.IM.Forms.Extensions.HandleException(ex, this.Document, global::Autodesk.Map.IM.Config.ProductInfo.CurrentProductName)) {
                        throw;
                    }
                }
            }
            // Runs whether or not anything was saved, so the LIKE warning also reflects an input
            // type that has just changed.
            this.ValidateSqlStatement();
        }

        /// <summary>
        /// Gets the SQL for test. If in the sql there are placeholders like {0} or {1} then the user will be asked to specify a value
        /// </summary>
        /// <param name="sourceSQL">The source SQL.</param>
        /// <returns>string</returns>
        /// <remarks></remarks>
        private string GetSqlForTest(string sourceSQL, bool autoCompletion) {
            // A null or empty statement is returned unchanged. Placeholders {0} to {10} are
            // checked in order, and the user is asked once for each distinct one that appears.
            string sql = sourceSQL;
            if (!string.IsNullOrEmpty(sourceSQL)) {
                for (int i = 0; i <= 10; i++) {
                    string ph = "{" + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(i) + "}";
                    if (sql.Contains(ph)) {
                        // Each prompt names the placeholder being filled, for example {1}.
                        string Value = new global::Autodesk.Map.IM.Forms.Interaction.InputBox().ShowSynchronous(string.Format(My.Resources.Resources.SpecifyValueForPlaceholder, ph), My.Resources.Resources.MissingValue, -1);
                        // An empty answer or a cancel aborts the whole test by returning null.
                        // Callers check for null or empty and then do nothing.
                        if (string.IsNullOrEmpty(Value)) {
                            return null;
                        }
                        // Replace swaps every occurrence of the placeholder. For auto completion a
                        // trailing % is added, so "name LIKE '{0}'" with input "Ber" becomes "name
                        // LIKE 'Ber%'"; otherwise it becomes "name LIKE 'Ber'".
                        if (autoCompletion) {
                            sql = sql.Replace(ph, Value + "%");
                        } else {
                            sql = sql.Replace(ph, Value);
                        }
                    }
                }
            }
            return sql;
        }

        /// <summary>
        /// Handles the Click event of the btnExecuteStmt control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        /// <remarks></remarks>
        private void btnExecuteStmt_Click(object sender, global::System.EventArgs e) {
            // Works on the item's stored select statement, which the select box's TextChanged
            // handler keeps equal to the box text. Auto completion is chosen only for the
            // ACTextBox input type.
            string sql = this.GetSqlForTest(this.mPositionFinderItem.SelectStatement, this.mPositionFinderItem.InputType == global::Autodesk.Map.IM.Data.PositionFinderEntry.InputType.ACTextBox);
            if (!string.IsNullOrEmpty(sql)) {
                // The resolved statement is executed in the assistant at once and is not written
                // back (saveSqlBack false), so the placeholders in the stored statement survive.
                this.OpenSqlAssistent(sql, false, true);
            }
        }

        /// <summary>
        /// Handles the Click event of the btnValidateStmt control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        /// <remarks></remarks>
        private void btnValidateStmt_Click(object sender, global::System.EventArgs e) {
            try {
                // Same placeholder resolution as the execute button; a null result skips both the
                // query and the message.
                string sql = this.GetSqlForTest(this.mPositionFinderItem.SelectStatement, this.mPositionFinderItem.InputType == global::Autodesk.Map.IM.Data.PositionFinderEntry.InputType.ACTextBox);
                if (!string.IsNullOrEmpty(sql)) {
                    using (global::Autodesk.Map.IM.Data.Provider.Command cmd = new global::Autodesk.Map.IM.Data.Provider.Command(sql, this.mDocument.Connection)) {
                        // Reading a single row is enough to show that the statement runs on this
                        // connection. Whether any row is returned does not affect the success
                        // message.
                        cmd.ExecuteReader().Read();
                    }
                    global::System.Windows.Forms.MessageBox.Show(My.Resources.Resources.SQLStatementSuccessfullyExecuted, My.Resources.Resources.Information, global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Information);
                }
            } catch (global::System.Exception ex) {
                // Any failure, including one from the placeholder prompt, is reported with the
                // exception message instead of being thrown to the caller.
                global::System.Windows.Forms.MessageBox.Show(this, string.Format(My.Resources.Resources.FeatureSearchSQLExecutionFailed, ex.Message), My.Resources.Resources.ValidationTitle, global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles the Click event of the btnValidateGeomStmt control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        /// <remarks></remarks>
        private void btnValidateGeomStmt_Click(object sender, global::System.EventArgs e) {
            try {
                // Identical to the select test, but it runs the geometry statement. Auto
                // completion still follows the ACTextBox input type.
                string sql = this.GetSqlForTest(this.mPositionFinderItem.GeometryStatement, this.mPositionFinderItem.InputType == global::Autodesk.Map.IM.Data.PositionFinderEntry.InputType.ACTextBox);
                if (!string.IsNullOrEmpty(sql)) {
                    using (global::Autodesk.Map.IM.Data.Provider.Command cmd = new global::Autodesk.Map.IM.Data.Provider.Command(sql, this.mDocument.Connection)) {
                        cmd.ExecuteReader().Read();
                    }
                    global::System.Windows.Forms.MessageBox.Show(My.Resources.Resources.SQLStatementSuccessfullyExecuted, My.Resources.Resources.Information, global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Information);
                }
            } catch (global::System.Exception ex) {
                global::System.Windows.Forms.MessageBox.Show(this, string.Format(My.Resources.Resources.FeatureSearchSQLExecutionFailed, ex.Message), My.Resources.Resources.ValidationTitle, global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles the Click event of the ButtonAssistentSelect control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        /// <remarks></remarks>
        private void ButtonAssistentSelect_Click(object sender, global::System.EventArgs e) {
            // Opens the assistant on the raw box text with its placeholders intact; OK writes the
            // edited SQL back into the select box, without running it first.
            this.OpenSqlAssistent(this.TextBoxSelectStatement.Text, true, false);
        }

        /// <summary>
        /// Opens the SQL assistent.
        /// </summary>
        /// <param name="sql">The SQL.</param>
        /// <param name="saveSqlBack">Optional parameter to control if the SQL should be written back to the textbox.</param>
        /// <param name="executeSQL">Optional parameter to control if the SQL statement should be executed right away.</param>
        /// <remarks></remarks>
        private void OpenSqlAssistent(string sql, bool saveSqlBack, bool executeSQL) {
            // Placeholders {0} to {5} are registered with the value "0" so that a statement still
            // holding them can be executed in the assistant. {6} and above get no value here.
            var sqlAssistent = new global::Autodesk.Map.IM.SqlSheet.SqlAssistent(this.Document.Connection);
            sqlAssistent.SqlStatement = sql;
            for (int i = 0; i <= 5; i++) {
                sqlAssistent.Parameters.Add("{" + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(i) + "}", "0");
            }
            if (executeSQL) {
                // Runs the statement before the dialog appears, so the user sees the results as
                // soon as it opens.
                sqlAssistent.SqlSheetControl.Execute();
            }
            if (sqlAssistent.ShowDialog() == global::System.Windows.Forms.DialogResult.OK && saveSqlBack) {
                // Writing Text raises the select box's TextChanged handler, which updates the
                // item, marks the editor dirty and reruns the LIKE check. The save itself happens
                // on a later Leave or input type change.
                this.TextBoxSelectStatement.Text = sqlAssistent.SqlStatement;
            }
            // Disposed only on the normal path; an exception from the dialog would skip this call.
            sqlAssistent.Dispose();
        }

        /// <summary>
        /// Handles the Click event of the ButtonAssitentGeomSelect control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        /// <remarks></remarks>
        private void ButtonAssitentGeomSelect_Click(object sender, global::System.EventArgs e) {
            // A variant of OpenSqlAssistent for the geometry box: it has the same {0} to {5}
            // parameters, never executes first, and always writes back on OK.
            var sqlAssistent = new global::Autodesk.Map.IM.SqlSheet.SqlAssistent(this.Document.Connection);
            sqlAssistent.SqlStatement = this.TextBoxGeometrySelectStatement.Text;
            for (int i = 0; i <= 5; i++) {
                sqlAssistent.Parameters.Add("{" + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(i) + "}", "0");
            }
            if (sqlAssistent.ShowDialog() == global::System.Windows.Forms.DialogResult.OK) {
                // Assigning the geometry box raises its TextChanged handler, which stores the text
                // in the item's GeometryStatement and sets mChanged.
                this.TextBoxGeometrySelectStatement.Text = sqlAssistent.SqlStatement;
            }
            sqlAssistent.Dispose();
        }

        /// <summary>
        /// Scales the error icon of the given error provider to the current DPI.
        /// </summary>
        /// <param name="ep">The error provider.</param>
        private void ResizeErrorIconUnderHiPPI(global::System.Windows.Forms.ErrorProvider ep) {
            // The base size of 16 pixels is scaled by the helper for the current DPI. The existing
            // icon is redrawn into a square bitmap of that size and becomes the provider's new
            // icon.
            int iconSize = global::Autodesk.Map.IM.Forms.ControlHiPPIHelper.ReCalcIconSizeUnderHiPPI(16);
            global::System.Drawing.Bitmap bitmap = new global::System.Drawing.Bitmap(iconSize, iconSize);
            global::System.Drawing.Graphics graphics = global::System.Drawing.Graphics.FromImage(bitmap);
            graphics.DrawImage(ep.Icon.ToBitmap(), new global::System.Drawing.Rectangle(global::System.Drawing.Point.Empty, new global::System.Drawing.Size(iconSize, iconSize)));
            // The icon is made from a handle of the new bitmap, so the bitmap and the handle are
            // not released here; only the Graphics object is disposed.
            ep.Icon = global::System.Drawing.Icon.FromHandle(bitmap.GetHicon());
            graphics.Dispose();
        }
        #endregion

        #region "Generated Code"
        /// <summary>
        /// Container for components that the designer creates; Dispose releases it when it is not
        /// null.
        /// </summary>
        private global::System.ComponentModel.IContainer components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent() {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(SequentialSearchEditor));
            this.Label1 = new global::System.Windows.Forms.Label();
            this.TextBoxTitle = new global::System.Windows.Forms.TextBox();
            this.Label2 = new global::System.Windows.Forms.Label();
            this.TextBoxSelectStatement = new global::System.Windows.Forms.TextBox();
            this.Label3 = new global::System.Windows.Forms.Label();
            this.TextBoxGeometrySelectStatement = new global::System.Windows.Forms.TextBox();
            this.Label4 = new global::System.Windows.Forms.Label();
            this.ComboBoxInputType = new global::System.Windows.Forms.ComboBox();
            this.btnValidateStmt = new global::System.Windows.Forms.Button();
            this.btnValidateGeomStmt = new global::System.Windows.Forms.Button();
            this.btnExecuteStmt = new global::System.Windows.Forms.Button();
            this.ButtonAssistentSelect = new global::System.Windows.Forms.Button();
            this.ButtonAssitentGeomSelect = new global::System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // Label1
            //
            resources.ApplyResources(this.Label1, "Label1");
            this.Label1.Name = "Label1";
            //
            // TextBoxTitle
            //
            resources.ApplyResources(this.TextBoxTitle, "TextBoxTitle");
            this.TextBoxTitle.Name = "TextBoxTitle";
            //
            // Label2
            //
            resources.ApplyResources(this.Label2, "Label2");
            this.Label2.Name = "Label2";
            //
            // TextBoxSelectStatement
            //
            resources.ApplyResources(this.TextBoxSelectStatement, "TextBoxSelectStatement");
            this.TextBoxSelectStatement.Name = "TextBoxSelectStatement";
            //
            // Label3
            //
            resources.ApplyResources(this.Label3, "Label3");
            this.Label3.Name = "Label3";
            //
            // TextBoxGeometrySelectStatement
            //
            resources.ApplyResources(this.TextBoxGeometrySelectStatement, "TextBoxGeometrySelectStatement");
            this.TextBoxGeometrySelectStatement.Name = "TextBoxGeometrySelectStatement";
            //
            // Label4
            //
            resources.ApplyResources(this.Label4, "Label4");
            this.Label4.Name = "Label4";
            //
            // ComboBoxInputType
            //
            this.ComboBoxInputType.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxInputType.FormattingEnabled = true;
            resources.ApplyResources(this.ComboBoxInputType, "ComboBoxInputType");
            this.ComboBoxInputType.Name = "ComboBoxInputType";
            //
            // btnValidateStmt
            //
            resources.ApplyResources(this.btnValidateStmt, "btnValidateStmt");
            this.btnValidateStmt.Name = "btnValidateStmt";
            this.btnValidateStmt.UseVisualStyleBackColor = true;
            //
            // btnValidateGeomStmt
            //
            resources.ApplyResources(this.btnValidateGeomStmt, "btnValidateGeomStmt");
            this.btnValidateGeomStmt.Name = "btnValidateGeomStmt";
            this.btnValidateGeomStmt.UseVisualStyleBackColor = true;
            //
            // btnExecuteStmt
            //
            resources.ApplyResources(this.btnExecuteStmt, "btnExecuteStmt");
            this.btnExecuteStmt.Name = "btnExecuteStmt";
            this.btnExecuteStmt.UseVisualStyleBackColor = true;
            //
            // ButtonAssistentSelect
            //
            resources.ApplyResources(this.ButtonAssistentSelect, "ButtonAssistentSelect");
            this.ButtonAssistentSelect.Name = "ButtonAssistentSelect";
            this.ButtonAssistentSelect.UseVisualStyleBackColor = true;
            //
            // ButtonAssitentGeomSelect
            //
            resources.ApplyResources(this.ButtonAssitentGeomSelect, "ButtonAssitentGeomSelect");
            this.ButtonAssitentGeomSelect.Name = "ButtonAssitentGeomSelect";
            this.ButtonAssitentGeomSelect.UseVisualStyleBackColor = true;
            //
            // SequentialSearchEditor
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(96f, 96f);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.ButtonAssitentGeomSelect);
            this.Controls.Add(this.ButtonAssistentSelect);
            this.Controls.Add(this.btnExecuteStmt);
            this.Controls.Add(this.btnValidateGeomStmt);
            this.Controls.Add(this.btnValidateStmt);
            this.Controls.Add(this.ComboBoxInputType);
            this.Controls.Add(this.Label4);
            this.Controls.Add(this.TextBoxGeometrySelectStatement);
            this.Controls.Add(this.Label3);
            this.Controls.Add(this.TextBoxSelectStatement);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.TextBoxTitle);
            this.Controls.Add(this.Label1);
            this.Name = "SequentialSearchEditor";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The control properties below wrap their backing fields with synchronized accessors.
        /// Plain labels only store the value, while controls with handlers move their event
        /// subscription when replaced.
        /// </summary>
        private global::System.Windows.Forms.Label _Label1;
        internal virtual global::System.Windows.Forms.Label Label1 {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            get => this._Label1;
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set => this._Label1 = value;
        }

        private global::System.Windows.Forms.TextBox _TextBoxTitle;
        internal virtual global::System.Windows.Forms.TextBox TextBoxTitle {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            get => this._TextBoxTitle;
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                // Detaching from the old box before attaching to the new one keeps
                // TextBoxTitle_TextChanged subscribed to exactly one control, including when
                // InitializeComponent assigns the first box.
                global::System.EventHandler handler = this.TextBoxTitle_TextChanged;
                global::System.Windows.Forms.TextBox control = this._TextBoxTitle;
                if (control != null) {
                    control.TextChanged -= handler;
                }
                this._TextBoxTitle = value;
                control = this._TextBoxTitle;
                if (control != null) {
                    control.TextChanged += handler;
                }
            }
        }

        private global::System.Windows.Forms.Label _Label2;
        internal virtual global::System.Windows.Forms.Label Label2 {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            get => this._Label2;
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set => this._Label2 = value;
        }

        private global::System.Windows.Forms.TextBox _TextBoxSelectStatement;
        internal virtual global::System.Windows.Forms.TextBox TextBoxSelectStatement {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            get => this._TextBoxSelectStatement;
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                // Same swap pattern; TextBoxSelectStatement_TextChanged follows whichever box is
                // assigned, so the item's SelectStatement stays in step with that box.
                global::System.EventHandler handler = this.TextBoxSelectStatement_TextChanged;
                global::System.Windows.Forms.TextBox control = this._TextBoxSelectStatement;
                if (control != null) {
                    control.TextChanged -= handler;
                }
                this._TextBoxSelectStatement = value;
                control = this._TextBoxSelectStatement;
                if (control != null) {
                    control.TextChanged += handler;
                }
            }
        }

        private global::System.Windows.Forms.Label _Label3;
        internal virtual global::System.Windows.Forms.Label Label3 {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            get => this._Label3;
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set => this._Label3 = value;
        }

        private global::System.Windows.Forms.TextBox _TextBoxGeometrySelectStatement;
        internal virtual global::System.Windows.Forms.TextBox TextBoxGeometrySelectStatement {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            get => this._TextBoxGeometrySelectStatement;
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                // Same swap pattern for the geometry box; replacing it moves
                // TextBoxGeometrySelectStatement_TextChanged to the new control.
                global::System.EventHandler handler = this.TextBoxGeometrySelectStatement_TextChanged;
                global::System.Windows.Forms.TextBox control = this._TextBoxGeometrySelectStatement;
                if (control != null) {
                    control.TextChanged -= handler;
                }
                this._TextBoxGeometrySelectStatement = value;
                control = this._TextBoxGeometrySelectStatement;
                if (control != null) {
                    control.TextChanged += handler;
                }
            }
        }

        private global::System.Windows.Forms.Label _Label4;
        internal virtual global::System.Windows.Forms.Label Label4 {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            get => this._Label4;
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set => this._Label4 = value;
        }

        private global::System.Windows.Forms.ComboBox _ComboBoxInputType;
        internal virtual global::System.Windows.Forms.ComboBox ComboBoxInputType {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            get => this._ComboBoxInputType;
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                // Subscribes to SelectedIndexChanged, which also fires when code sets
                // SelectedIndex, as RefreshData does.
                global::System.EventHandler handler = this.ComboBoxInputType_SelectionChanged;
                global::System.Windows.Forms.ComboBox control = this._ComboBoxInputType;
                if (control != null) {
                    control.SelectedIndexChanged -= handler;
                }
                this._ComboBoxInputType = value;
                control = this._ComboBoxInputType;
                if (control != null) {
                    control.SelectedIndexChanged += handler;
                }
            }
        }

        private global::System.Windows.Forms.Button _btnValidateStmt;
        internal virtual global::System.Windows.Forms.Button btnValidateStmt {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            get => this._btnValidateStmt;
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                // The handler follows the button assigned here. Clicking it runs the select
                // statement once with the user's placeholder values.
                global::System.EventHandler handler = this.btnValidateStmt_Click;
                global::System.Windows.Forms.Button control = this._btnValidateStmt;
                if (control != null) {
                    control.Click -= handler;
                }
                this._btnValidateStmt = value;
                control = this._btnValidateStmt;
                if (control != null) {
                    control.Click += handler;
                }
            }
        }

        private global::System.Windows.Forms.Button _btnValidateGeomStmt;
        internal virtual global::System.Windows.Forms.Button btnValidateGeomStmt {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            get => this._btnValidateGeomStmt;
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                // Same pattern, wiring the geometry statement test to whichever button is
                // assigned.
                global::System.EventHandler handler = this.btnValidateGeomStmt_Click;
                global::System.Windows.Forms.Button control = this._btnValidateGeomStmt;
                if (control != null) {
                    control.Click -= handler;
                }
                this._btnValidateGeomStmt = value;
                control = this._btnValidateGeomStmt;
                if (control != null) {
                    control.Click += handler;
                }
            }
        }

        private global::System.Windows.Forms.Button _btnExecuteStmt;
        internal virtual global::System.Windows.Forms.Button btnExecuteStmt {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            get => this._btnExecuteStmt;
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                // Same pattern; the handler opens the assistant and executes the resolved select
                // statement there.
                global::System.EventHandler handler = this.btnExecuteStmt_Click;
                global::System.Windows.Forms.Button control = this._btnExecuteStmt;
                if (control != null) {
                    control.Click -= handler;
                }
                this._btnExecuteStmt = value;
                control = this._btnExecuteStmt;
                if (control != null) {
                    control.Click += handler;
                }
            }
        }

        private global::System.Windows.Forms.Button _ButtonAssistentSelect;
        internal virtual global::System.Windows.Forms.Button ButtonAssistentSelect {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            get => this._ButtonAssistentSelect;
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                // Same pattern; the handler opens the assistant on the select box's text and
                // writes the result back on OK.
                global::System.EventHandler handler = this.ButtonAssistentSelect_Click;
                global::System.Windows.Forms.Button control = this._ButtonAssistentSelect;
                if (control != null) {
                    control.Click -= handler;
                }
                this._ButtonAssistentSelect = value;
                control = this._ButtonAssistentSelect;
                if (control != null) {
                    control.Click += handler;
                }
            }
        }

        private global::System.Windows.Forms.Button _ButtonAssitentGeomSelect;
        internal virtual global::System.Windows.Forms.Button ButtonAssitentGeomSelect {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            get => this._ButtonAssitentGeomSelect;
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                // Same pattern; the handler opens the assistant on the geometry box's text and
                // writes the result back on OK.
                global::System.EventHandler handler = this.ButtonAssitentGeomSelect_Click;
                global::System.Windows.Forms.Button control = this._ButtonAssitentGeomSelect;
                if (control != null) {
                    control.Click -= handler;
                }
                this._ButtonAssitentGeomSelect = value;
                control = this._ButtonAssitentGeomSelect;
                if (control != null) {
                    control.Click += handler;
                }
            }
        }
        #endregion
    }
}
