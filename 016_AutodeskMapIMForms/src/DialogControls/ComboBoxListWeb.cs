/*
 * Lets a web user choose a value for a combo box from its detail table. Init stores the combo box,
 * loads the list and shows the form. Find reloads the list with the typed text, and OK passes
 * SyncHandler to the combo box dialog's Synchronize. SyncHandler copies the selected key into the
 * combo box and closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Tools;

namespace Autodesk.Map.IM.Forms.DialogControls
{
	/// <summary>
	/// The web pick form of a ComboBox ("...more..."): a search box and the combo box's detail
	/// list (at most 1000 entries); OK writes the chosen key to the combo box. The web twin of
	/// ComboBoxList, laid out like ModelBoxListWeb.
	/// </summary>
	internal class ComboBoxListWeb : ApplicationForm
	{
		/// <summary>
		/// Set by Init. LoadData and SyncHandler dereference it, so Init must run before Find or OK
		/// is used.
		/// </summary>
		private ComboBox mCombobox;
		private Button ButtonFind;
		private Autodesk.Map.IM.Forms.TextBox TextSelection;
		private Button ButtonCancel;
		private Button ButtonOK;
		private ListBox ListData;
		private Autodesk.Map.IM.Forms.Label LabelInfo;

		public ComboBoxListWeb(Forms.Application application) : base(application)
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			ButtonFind = new Button();
			TextSelection = new Autodesk.Map.IM.Forms.TextBox();
			ButtonCancel = new Button();
			ButtonOK = new Button();
			ListData = new ListBox();
			LabelInfo = new Autodesk.Map.IM.Forms.Label();
			Name = "ComboBoxListWebGui";
			Location = new Point(13, 13);
			Size = new Size(368, 448);
			ClientSize = new Size(360, 416);
			Text = "List";

			ButtonFind.Name = "ButtonFind";
			ButtonFind.Location = new Point(280, 8);
			ButtonFind.Size = new Size(64, 24);
			ButtonFind.Text = "Find";
			ButtonFind.Click += (s, e) => LoadData(TextSelection.Text);

			TextSelection.Name = "TextSelection";
			TextSelection.Location = new Point(8, 8);
			TextSelection.Size = new Size(264, 22);
			TextSelection.Text = "";
			TextSelection.MultiLine = false;

			ButtonCancel.Name = "ButtonCancel";
			ButtonCancel.Location = new Point(184, 384);
			ButtonCancel.Size = new Size(168, 24);
			ButtonCancel.Text = "Cancel";
			ButtonCancel.Click += (s, e) => Close();

			ButtonOK.Name = "ButtonOK";
			ButtonOK.Location = new Point(8, 384);
			ButtonOK.Size = new Size(168, 24);
			ButtonOK.Text = "OK";
			ButtonOK.Click += (s, e) => mCombobox.Dialog.Synchronize(SyncHandler);

			ListData.Name = "ListData";
			ListData.Location = new Point(8, 40);
			ListData.Size = new Size(336, 308);
			ListData.Text = "";

			LabelInfo.Name = "LabelInfo";
			LabelInfo.Location = new Point(8, 344);
			LabelInfo.Size = new Size(336, 32);
			LabelInfo.Text = "...";

			if (IsDesktop)
			{
				Desktop.Dock = DockStyle.None;
				ButtonFind.Desktop.Dock = DockStyle.None;
				TextSelection.Desktop.Dock = DockStyle.None;
				ButtonCancel.Desktop.Dock = DockStyle.None;
				ButtonOK.Desktop.Dock = DockStyle.None;
				ListData.Desktop.Dock = DockStyle.None;
				LabelInfo.Desktop.Dock = DockStyle.None;
			}

			Controls.Add(ButtonFind);
			Controls.Add(TextSelection);
			Controls.Add(ButtonCancel);
			Controls.Add(ButtonOK);
			Controls.Add(ListData);
			Controls.Add(LabelInfo);
		}

		/// <summary>
		/// Loads the unfiltered list of the combo box, then shows the form.
		/// </summary>
		public void Init(ComboBox combobox)
		{
			mCombobox = combobox;
			LoadData("");
			Show();
		}

		private void SyncHandler()
		{
			mCombobox.Value = ListData.SelectedKey;
			Close();
		}

		private bool IsMultiTable => Helper.SqlHelper.IsMultiTable(mCombobox.DetailTable);

		/// <summary>
		/// The combo box's detail list as ComboBoxList selects it (key first, display second), the
		/// typed text matched as an upper-cased prefix of the display column.
		/// </summary>
		private void LoadData(string filter)
		{
			ConnectionTools connectionTools = mCombobox.ComboBoxConnectionTools;
			if (connectionTools == null)
			{
				Application.MsgBox(My.Resources.Resources.msgInvalidConnectionCombobox);
				return;
			}
			// A multi-table detail already uses the mangled name; otherwise the plain column is
			// aliased to it. Either way, column 0 carries the key.
			string keyColumn = IsMultiTable ? Helper.SqlHelper.MangleKeyColumn(mCombobox.DetailFieldName) : mCombobox.DetailFieldName + " as " + Helper.SqlHelper.MangleKeyColumn(mCombobox.DetailFieldName);
			string displayColumn = IsMultiTable ? Helper.SqlHelper.MangleDisplayColumn(mCombobox.DetailList) : mCombobox.DetailList;
			// "(1=1)" lets each optional condition below start with " AND".
			string sql = "select " + keyColumn + "," + displayColumn + " from " + mCombobox.DetailTableSql + " f WHERE (1=1)";
			if (!string.IsNullOrEmpty(mCombobox.DetailFilter))
			{
				sql += " AND (" + Helper.SqlHelper.MangleWhere(mCombobox.DetailFilter, mCombobox.DetailTable, mCombobox.DetailFieldName, mCombobox.DetailList) + ")";
			}
			if (!string.IsNullOrEmpty(filter))
			{
				// Typed quotes are doubled, so "o'b " becomes like 'O''B%' after upper-casing and
				// trimming.
				sql += " AND UPPER(" + displayColumn + ") like '" + filter.ToUpper().Trim().Replace("'", "''") + "%'";
			}
			if (!string.IsNullOrEmpty(mCombobox.DetailOrderBy))
			{
				sql += " ORDER BY " + (IsMultiTable ? Helper.SqlHelper.MangleOrderBy(mCombobox.DetailOrderBy) : mCombobox.DetailOrderBy);
			}

			ListData.Items.Clear();
			LabelInfo.Text = "";
			var reader = new RecordReader(connectionTools.Connection);
			reader.Open(sql);
			int i = 0;
			while (reader.Read())
			{
				i += 1;
				// The 1001st row is read only to detect the overflow and is never added, so
				// exactly 1000 entries show with the notice.
				if (i > 1000)
				{
					LabelInfo.Text = My.Resources.Resources.msgOnly1000RecordsShown;
					break;
				}
				// Column 0 is the key, column 1 the display text.
				ListData.Items.Add(reader.StrValue(0), reader.StrValue(1));
			}
			reader.Close();
		}
	}
}
