/*
 * Edits the detail-list settings of a ComboBox control. Init copies the control's document, table,
 * key column, display column, sort column and filter into the dialog's fields, and OK writes them
 * back before closing with DialogResult.OK. The table and column combos fill on drop-down from the
 * connection that CurrentConnectionTools picks for the chosen document. A braced table entry
 * stands for several parent tables found in tb_relations, and SqlHelper then rewrites the preview
 * query's parts. Preview runs the built query and shows the first row in the text box and the rest
 * in the list.
 */
using System;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Forms.DialogControls.Editors;
using Autodesk.Map.IM.Forms.DialogControls.Helper;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Tools;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors
{
    internal partial class ComboBoxDialog : global::System.Windows.Forms.Form
	{
		/// <summary>
		/// Set by Init, which must run before any handler, since every handler and ShowHelp
		/// dereference it.
		/// </summary>
		private ComboBox mCtrlItem;

		public ComboBoxDialog()
		{
            // Subscribed before InitializeComponent; F1 and the help button both end in ShowHelp.
            HelpRequested += ComboBoxDialog_HelpRequested;
			InitializeComponent();
		}		
	
		public void Init(ComboBox value)
		{
			mCtrlItem = value;
			_ = mCtrlItem.Dialog.ApplicationObject;
			mCtrlItem.Dialog.Document.LocateForm(this, false);

			cmb_OK.Text = Autodesk.Map.IM.Forms.My.Resources.Resources.sOK;
			cmb_Cancel.Text = Autodesk.Map.IM.Forms.My.Resources.Resources.sCancel;
			this.Text = Autodesk.Map.IM.Forms.My.Resources.Resources.sDetailTable;
			this.LabelDocument.Text = Autodesk.Map.IM.Forms.My.Resources.Resources.msgDetailDocument;
			this.Lbl_BoundTable.Text = Autodesk.Map.IM.Forms.My.Resources.Resources.msgDetailTable;
			this.Lbl_BoundDisplayColumn.Text = Autodesk.Map.IM.Forms.My.Resources.Resources.msgDetailListfield;
			this.Lbl_BoundFilter.Text = Autodesk.Map.IM.Forms.My.Resources.Resources.msgDetailListfilter;
			this.Lbl_BoundOrderBy.Text = Autodesk.Map.IM.Forms.My.Resources.Resources.msgDetailSortOrder;

			// An empty DetailDocument means the control's own document, so that name is shown
			// instead.
			if (string.IsNullOrEmpty(mCtrlItem.DetailDocument))
			{
				this.cbb_Document.Text = mCtrlItem.Dialog.Document.Name;
			}
			else
			{
				this.cbb_Document.Text = mCtrlItem.DetailDocument;
			}
			this.cbb_BoundTable.Text = mCtrlItem.DetailTable;
			this.cbb_BoundKeyColumn.Text = mCtrlItem.DetailFieldName;
			this.cbb_BoundDisplayColumn.Text = mCtrlItem.DetailList;
			this.cbb_BoundOrderBy.Text = mCtrlItem.DetailOrderBy;
			this.Txt_BoundFilter.Text = mCtrlItem.DetailFilter;	
		}		

		private void cmb_OK_Click(object sender, System.EventArgs e)
		{
			mCtrlItem.DetailTable = cbb_BoundTable.Text.Trim();
			mCtrlItem.DetailFieldName = cbb_BoundKeyColumn.Text.Trim();
			mCtrlItem.DetailList = cbb_BoundDisplayColumn.Text.Trim();
			mCtrlItem.DetailFilter = Txt_BoundFilter.Text.Trim();
			mCtrlItem.DetailOrderBy = cbb_BoundOrderBy.Text.Trim();

			// Compared ignoring case and outer spaces; picking the own document stores an empty
			// string, which Init reads back as that document. Any other name is stored as typed,
			// without trimming.
			if (cbb_Document.Text.ToUpper().Trim() == mCtrlItem.Dialog.Document.Name.ToUpper().Trim())
			{
				mCtrlItem.DetailDocument = "";
			}
			else
			{
				mCtrlItem.DetailDocument = cbb_Document.Text;
			}

			this.DialogResult = global::System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		private void cmb_Cancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = global::System.Windows.Forms.DialogResult.Cancel; 
			this.Close();
		}

		private ConnectionTools CurrentConnectionTools
		{
			get
			{
				// The combo text is upper-cased but not trimmed; any other name gets a helper
				// connection for that document from the application object.
				if (cbb_Document.Text.ToUpper() == mCtrlItem.Dialog.Document.Name.Trim().ToUpper())
				{
					return mCtrlItem.Dialog.ConnectionTools;
				}
				else
				{
					return mCtrlItem.Dialog.ApplicationObject.GetHelperConnection(cbb_Document.Text);
				}
			}
		}

		private void cbb_BoundTable_DropDown(object sender, System.EventArgs e)
		{
			// The table list fills only once, on the first drop-down, so a later change of
			// document does not refresh it.
			if (cbb_BoundTable.Items.Count == 0)
			{
				CurrentConnectionTools.FillList(cbb_BoundTable, FillStyleSimple.DBTables);
				// When two or more parent tables relate to this column, their braced list is added
				// as one extra entry.
				string detailTable = GetMultiRelations();
				if (detailTable != "")
				{
					cbb_BoundTable.Items.Add(detailTable);
				}
			}
		}

		private void cbb_BoundKeyColumn_DropDown(object sender, System.EventArgs e)
		{
			FillFieldCombo(cbb_BoundKeyColumn);			
		}

		private void cbb_BoundDisplayColumn_DropDown(object sender, System.EventArgs e)
		{
			FillFieldCombo(cbb_BoundDisplayColumn);
		}

		private void cbb_BoundOrderBy_DropDown(object sender, System.EventArgs e)
		{
			FillFieldCombo(cbb_BoundOrderBy);
		}

		private void FillFieldCombo(global::System.Windows.Forms.ComboBox Combo)
		{
			string detailTable;

			detailTable = cbb_BoundTable.Text;
			if (detailTable != "")
			{
				// A braced entry has no columns of its own, so the combo is emptied instead of
				// filled; empty table text leaves the combo untouched.
				if (Microsoft.VisualBasic.Strings.Left(detailTable, 1) == "{")
				{
					Combo.Items.Clear();
					return;
				}
				try
				{	
					CurrentConnectionTools.FillList(Combo, cbb_BoundTable.Text, FillStyle.DBColumns);
				}
				catch (System.Exception ex)
				{
					// Any error from FillList is shown in a modal message box and the drop-down
					// still opens.
					Microsoft.VisualBasic.Interaction.MsgBox(ex.Message, global::Microsoft.VisualBasic.MsgBoxStyle.ApplicationModal, null);
				}
			}
		}

		private string GetMultiRelations()
		{
			RecordReader rr = new RecordReader(CurrentConnectionTools.Connection);
			int nTables = 0;
			string s = "";

			// Matches case-insensitively on this dialog's table and this control's column.
			// Example: rows A and B build ",A,B", Mid drops the leading comma and the result is
			// "{A,B}"; zero or one row returns "".
			rr.Open("select PARENT_TABLE_NAME from tb_relations where upper(CHILD_TABLE_NAME)=:p1 and upper(CHILD_COLUMN_NAME)=:p2", mCtrlItem.Dialog.TableName.ToUpper(), mCtrlItem.ColumnName.ToUpper());
			while (rr.Read())
			{
				nTables++;
				s += "," + rr.StrValue("PARENT_TABLE_NAME");
			}
			rr.Close();
			if (nTables < 2)
			{
				return "";
			}
			else
			{
				s = Microsoft.VisualBasic.Strings.Mid(s, 2);
				return "{" + s + "}";
			}
		}

		private void cbb_BoundTable_SelectedIndexChanged(object sender, System.EventArgs e)
		{

			// Picking a braced multi-table entry clears the filter.
			if ((this.cbb_BoundTable.Text ?? "").IndexOf("{", StringComparison.Ordinal) >= 0)
			{
				Txt_BoundFilter.Text = "";
			}
		}

		private void ButtonPreview_Click(object sender, System.EventArgs e)
		{
			string sPreviewTable;
			string sql;
			RecordReader rr;
			string displayColumn;

			displayColumn = cbb_BoundDisplayColumn.Text.Trim();
			string keyColumn = cbb_BoundKeyColumn.Text.Trim();

			if (IsMultiTable)
			{
				sPreviewTable = DetailTableSql();
			}
			else
			{
				sPreviewTable = cbb_BoundTable.Text.Trim();
			}
			sql = "select " + MangleKeyColumn(keyColumn) + "," + MangleDisplayColumn(displayColumn) + " from " + sPreviewTable + " f ";

			if (Txt_BoundFilter.Text.Trim() != "")
			{
				sql = sql + " WHERE (" + MangleWhere(Txt_BoundFilter.Text.Trim()) + ")";
			}

			if (cbb_BoundOrderBy.Text.Trim() != "")
			{
				sql = sql + " ORDER BY " + MangleOrderBy(cbb_BoundOrderBy.Text.Trim());
			}

			rr = new RecordReader(CurrentConnectionTools.Connection);
			ListPreView.Items.Clear();
			TextPreview.Text = "";
			int count = 0;
			try
			{
				rr.Open(sql);
			}
			catch (System.Exception exc)
			{
				mCtrlItem.Dialog.ApplicationObject.MessageBox(exc.Message);
				return;
			}
			while (rr.Read())
			{
				count++;
				// At most 2000 rows are shown; a 2001st row is replaced by "..." and reading
				// stops.
				if (count > 2000)
				{
					ListPreView.Items.Add("...");
					break;
				}
				// The first row's value at index 1 fills the text box; rows 2 to 2000 go to the
				// list.
				if (count == 1)
				{
					TextPreview.Text = rr.StrValue(1);
				}
				else
				{
					ListPreView.Items.Add(rr.StrValue(1));
				}
			}
			rr.Close();
		}

		private void cbb_Document_DropDown(object sender, System.EventArgs e)
		{
			global::Autodesk.Map.IM.Data.Sys.Document theDocument = null;

			if (cbb_Document.Items.Count == 0)
			{
				// Sorted is set before adding so the document names come out alphabetically.
				cbb_Document.Sorted = true;
				foreach (object currentTheDocument in mCtrlItem.Dialog.ApplicationObject.Connection.Documents)
				{
					theDocument = (Autodesk.Map.IM.Data.Sys.Document)currentTheDocument;
					cbb_Document.Items.Add(theDocument.Name);
				}
			}
		}

		private string MangleKeyColumn(string column)
		{
			string s;

			s = SqlHelper.MangleKeyColumn(column);
			// For a single table the raw column is selected and aliased with SqlHelper's key name;
			// in multi-table mode only SqlHelper's name is used.
			if (IsMultiTable == false)
			{
				s = column + " as " + SqlHelper.MangleKeyColumn(column);
			}
			return s;
		}

		private string MangleDisplayColumn(string column)
		{
			string s;

			// Display and order-by columns pass through unchanged for a single table and go
			// through SqlHelper only in multi-table mode.
			if (IsMultiTable == false)
			{
				s = column;
			}
			else
			{
				s = SqlHelper.MangleDisplayColumn(column);
			}
			return s;
		}

		private string MangleWhere(string whereClause)
		{
			// Unlike the column helpers, the filter is rewritten by SqlHelper in both modes.
			return SqlHelper.MangleWhere(whereClause, cbb_BoundTable.Text.Trim(), cbb_BoundKeyColumn.Text.Trim(), cbb_BoundDisplayColumn.Text.Trim());
		}

		private string MangleOrderBy(string orderbyCol)
        {
			if (!IsMultiTable)
				return orderbyCol;

			return SqlHelper.MangleOrderBy(orderbyCol);
		}

		private string DetailTableSql()
		{
			// Builds the FROM source for a braced entry from all four combo texts.
			return SqlHelper.DetailTableSql(cbb_BoundTable.Text.Trim(), cbb_BoundKeyColumn.Text.Trim(), cbb_BoundDisplayColumn.Text.Trim(), cbb_BoundOrderBy.Text.Trim());
		}

		private bool IsMultiTable
		{
			get 
			{
				// Worked out from the current table text on each read, so it follows the user's
				// latest edit.
				return SqlHelper.IsMultiTable(cbb_BoundTable.Text.Trim());
			}
		}

		private void cbb_BoundKeyColumn_SelectedIndexChanged(object sender, System.EventArgs e)
		{

		}

		private void ButtonHelp_Click(object sender, System.EventArgs e)
		{
			this.ShowHelp();
		}

        private void ComboBoxDialog_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            this.ShowHelp();
        }

        private void ShowHelp()
        {
            // Uses mCtrlItem.Application, not Dialog.ApplicationObject, to show the resource-named
            // topic.
            mCtrlItem.Application.ShowHelp(Autodesk.Map.IM.Forms.My.Resources.Resources.Help_ComboBoxDialog);
        }
    }
}
