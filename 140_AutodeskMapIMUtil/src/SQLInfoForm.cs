/*
 * An interactive SQL console bound to one TBConnection. The user types a statement and runs it
 * with the Execute button or F5 in either the text box or the grid. Execute copies the reader's
 * rows into a DataTable, binds it to the read-only grid and writes the elapsed time into the title
 * label. Every run also adds the statement to a history drop-down, and picking an entry there
 * loads it back into the text box. The _user flag keeps Execute's own history selection from doing
 * that. Clear, on the button or F4, empties only the statement box.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Util.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Util.Help;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.ImageResources.Desktop;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Map.IM.Util
{
	/// <summary>
	/// Topobase executive SQL form.
	/// </summary>
    [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Dispose method does not exist.")]
    public class SQLInfoForm : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Nothing to be disposed")]
        private System.ComponentModel.Container components = null;
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Nothing to be disposed")]
        private System.Windows.Forms.TextBox tbxStatement;
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Nothing to be disposed")]
        private System.Windows.Forms.DataGridView grid;
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Nothing to be disposed")]
        private System.Windows.Forms.Label title;
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Nothing to be disposed")]
        private System.Windows.Forms.Panel panel1;
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Nothing to be disposed")]
        private System.Windows.Forms.ComboBox cbxHistory;
        /// <summary>
        /// The caption and every Command built in Execute use this connection. The form keeps a
        /// reference to it and does not dispose it.
        /// </summary>
        private TBConnection _connection;
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Nothing to be disposed")]
        private System.Windows.Forms.Button btnExecute;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Button btnHelp;
		/// <summary>
		/// True except while Execute selects the history entry it has just added. This stops
		/// cbxHistory_SelectedIndexChanged from writing the statement back into the text box
		/// mid-run.
		/// </summary>
		private bool _user = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="SQLInfoForm" /> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
		public SQLInfoForm(TBConnection connection)
		{
			InitializeComponent();
			this._connection = connection;

			// Appends the document name to the caption, and the selected job's name when jobs are
			// enabled, giving for example " (DocName, Job: JobName)".
			if (connection.IsJobEnabled)
			{
				this.Text += " (" + connection.DocumentName + ", Job: " + _connection.Jobs.Selected.Name + ")";
			}
			else
			{
				this.Text += " (" + this._connection.DocumentName + ")";
			}		
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SQLInfoForm));
            this.tbxStatement = new System.Windows.Forms.TextBox();
            this.grid = new System.Windows.Forms.DataGridView();
            this.title = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbxHistory = new System.Windows.Forms.ComboBox();
            this.btnExecute = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbxStatement
            // 
            resources.ApplyResources(this.tbxStatement, "tbxStatement");
            this.tbxStatement.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbxStatement.Name = "tbxStatement";
            this.tbxStatement.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxStatement_KeyDown);
            // 
            // grid
            // 
            resources.ApplyResources(this.grid, "grid");
            this.grid.DataMember = "";
            this.grid.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.grid.RowHeadersDefaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.Name = "grid";
            this.grid.ReadOnly = true;
            this.grid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.grid_KeyDown);
            // 
            // title
            // 
            this.title.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.title.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.title.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.title.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.title.Dock = System.Windows.Forms.DockStyle.Top;
            this.title.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.grid);
            this.panel1.Controls.Add(this.title);      
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Location = new System.Drawing.Point(8, 120);
            this.panel1.Size = new System.Drawing.Size(760, 320);
            this.panel1.Name = "panel1";
            // 
            // cbxHistory
            // 
            resources.ApplyResources(this.cbxHistory, "cbxHistory");
            this.cbxHistory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxHistory.Name = "cbxHistory";
            this.cbxHistory.SelectedIndexChanged += new System.EventHandler(this.cbxHistory_SelectedIndexChanged);
            // 
            // btnExecute
            // 
            resources.ApplyResources(this.btnExecute, "btnExecute");
            this.btnExecute.Name = "btnExecute";
            this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// SQLInfoForm
			// 
            resources.ApplyResources(this, "$this");
            this.Icon = System.Drawing.Icon.FromHandle(ImageResources.Desktop.Images.GetDPIAwareImage(ImageNames.SQL5, true).GetHicon());
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnClear);
			this.Controls.Add(this.btnExecute);
			this.Controls.Add(this.cbxHistory);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.tbxStatement);
			this.Name = "SQLInfoForm";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Gets or sets the SQL statement.
		/// </summary>
		public string Statement
		{
			get
			{
				// TrimEnd(';') removes every trailing semicolon, so "SELECT 1;;" becomes "SELECT
				// 1". Whitespace is not trimmed, so in "SELECT 1; " the semicolon stays.
				string strStatement = this.tbxStatement.Text.TrimEnd(';');
				return strStatement;
			}
			set 
			{
				this.tbxStatement.Text = value;	
			}
		}

        /// <summary>
        /// Executes this instance.
        /// </summary>
		public void Execute()
		{
			// A statement made only of semicolons also trims to empty and is rejected here.
			if (string.IsNullOrEmpty(this.Statement))
			{
				MessageBox.Show(Autodesk.Map.IM.Util.Properties.Resources.SqlStatementCannotBeNull, 
					Autodesk.Map.IM.Util.Properties.Resources.Error, 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Warning);
				
				return;
			}

			// Restored in the finally block below.
			Cursor.Current = Cursors.WaitCursor;

			this._user = false;
			// Items.Add appends even when the same statement is already listed, so repeated runs
			// create repeated history entries. The entry is added before execution, so a failing
			// statement is recorded too.
			int index = this.cbxHistory.Items.Add(this.Statement);
			this.cbxHistory.SelectedIndex = index;
			this._user = true;

			// The measured span runs until after the using block ends. It therefore includes the
			// time the user spends on any message box shown below.
			DateTime dateBeginTime = DateTime.Now;
			
			using (Autodesk.Map.IM.Data.Provider.Command command = new Autodesk.Map.IM.Data.Provider.Command(this.Statement, this._connection))
			{
				try
				{
					using (Autodesk.Map.IM.Data.Provider.DataReader reader = command.ExecuteReader())
					{
						DataTable table = new DataTable("Result");

						int record = 0;
						while (reader.Read())
						{
							// Columns are created only when the first row arrives. A query that
							// returns no rows leaves a table with no columns, so the grid shows
							// nothing.
							if (record == 0)
							{
								for (int i = 0; i < reader.FieldCount; i ++)
								{
									table.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
								}
							}

							DataRow row = table.NewRow();
							for (int i = 0; i < reader.FieldCount; i ++)
							{
								// Values are copied by ordinal, and columns were added in the same
								// ordinal order, so positions line up.
								row[i] = reader[i];
							}
							table.Rows.Add(row);

							record ++;
						}

						// Rebinding replaces the previous run's result.
						this.grid.DataSource = table;

						int count = table.Rows.Count;
						if (count == 0)
						{
							MessageBox.Show(Autodesk.Map.IM.Util.Properties.Resources.NoDataSelect, 
								Autodesk.Map.IM.Util.Properties.Resources.TitleNoDataSelect, 
								MessageBoxButtons.OK, 
								MessageBoxIcon.Information);
						}

						this.grid.Refresh();
					}
				}
				catch (DatabaseException ex)
				{
					// Only DatabaseException is reported here. Any other exception propagates
					// after the finally resets the cursor.
					MessageBox.Show(string.Format(
                    System.Globalization.CultureInfo.CurrentCulture, Autodesk.Map.IM.Util.Properties.Resources.IllegalSqlCommands, ex.Message), 
						Autodesk.Map.IM.Util.Properties.Resources.Error, 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Stop);
				}
				finally
				{
					Cursor.Current = Cursors.Default;
				}
			}
			
			DateTime dateEndTime = DateTime.Now;
			// TimeSpan.ToString gives hh:mm:ss with seven fraction digits when non-zero, e.g. 1.25
			// seconds shows as "00:00:01.2500000". It is also written after a reported database
			// error.
			this.title.Text = (dateEndTime - dateBeginTime).ToString();
		}

        /// <summary>
        /// Clears this instance.
        /// </summary>
		private void Clear()
		{
			// Only the text box is cleared; the grid, the title and the history keep their
			// contents.
			this.tbxStatement.Text = "";
		}

        /// <summary>
        /// Handles the Click event of the btnExecute control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
		private void btnExecute_Click(object sender, EventArgs e)
		{
			this.Execute();
		}

        /// <summary>
        /// Handles the Click event of the btnClear control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
		private void btnClear_Click(object sender, EventArgs e)
		{
			this.Clear();
		}

        /// <summary>
        /// Handles the Click event of the btnHelp control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
		private void btnHelp_Click(object sender, EventArgs e)
		{
			HelpUtility.ShowDesktopHelp(this, Resources.Help_SQLInfoForm);
		}

        /// <summary>
        /// Handles the KeyDown event of the tbxStatement control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs" /> instance containing the event data.</param>
		private void tbxStatement_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// The grid's KeyDown handler repeats this mapping, so the shortcuts work from either
			// control.
			if (e.KeyCode == Keys.F5)
			{
                this.Execute();
			}
			else if (e.KeyCode == Keys.F4)
			{
				this.Clear();
			}
		}

        /// <summary>
        /// Handles the KeyDown event of the grid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs" /> instance containing the event data.</param>
		private void grid_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F5)
			{
				this.Execute();
			}
			else if (e.KeyCode == Keys.F4)
			{
				this.Clear();
			}
		}

        /// <summary>
        /// Handles the SelectedIndexChanged event of the cbxHistory control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
		private void cbxHistory_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            // The null check covers the combo box having no selection.
            if (this._user && this.cbxHistory.SelectedItem != null)
			{
				this.Statement = this.cbxHistory.SelectedItem.ToString();
			}
		}
	}
}
