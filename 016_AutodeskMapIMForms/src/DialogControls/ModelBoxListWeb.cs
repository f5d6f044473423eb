/*
 * Offers a search dialog for picking a model record from a plain list. Init loads up to 1000
 * records ordered by display text and shows the form, and Find reloads the list with the typed
 * text as a case-insensitive prefix filter. OK hands the selected list key, the record's FID, to
 * the ModelBox through the dialog's Synchronize call and then closes the form; Cancel only closes
 * it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Data.Tools;

namespace Autodesk.Map.IM.Forms.DialogControls
{ 
	internal class ModelBoxListWeb : ApplicationForm
	{
		
		/// <summary>
		/// Marked obsolete with the error flag set, so code that calls it does not compile; it
		/// forwards to the active application.
		/// </summary>
		[Obsolete("Use Constructor New(application)! This Constructor is only for Designtime behavior.", true)]
		public ModelBoxListWeb() : this(Forms.Application.Active)
		{
		}

		public ModelBoxListWeb(Forms.Application application) : base(application)
		{
			this.InitializeComponent();
		}

		private ModelBox mCombobox;
        private Button _ButtonFind;

        internal virtual Button ButtonFind
        {
            get
            {
                return _ButtonFind;
            }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler handler = new System.EventHandler(ButtonFind_Click);
                Button buttonFind = _ButtonFind;
                if (buttonFind != null)
                {
                    buttonFind.Click -= handler;
                }
                _ButtonFind = value;
                buttonFind = _ButtonFind;
                if (buttonFind != null)
                {
                    buttonFind.Click += handler;
                }
            }
        }

        private Autodesk.Map.IM.Forms.TextBox _TextSelection;

        internal virtual Autodesk.Map.IM.Forms.TextBox TextSelection
        {
            get
            {
                return _TextSelection;
            }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _TextSelection = value;
            }
        }

        private Button _ButtonCancel;

        internal virtual Button ButtonCancel
        {
            get
            {
                return _ButtonCancel;
            }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler handler = new System.EventHandler(ButtonCancel_Click);
                Button buttonCancel = _ButtonCancel;
                if (buttonCancel != null)
                {
                    buttonCancel.Click -= handler;
                }
                _ButtonCancel = value;
                buttonCancel = _ButtonCancel;
                if (buttonCancel != null)
                {
                    buttonCancel.Click += handler;
                }
            }
        }

        private Button _ButtonOK;

        internal virtual Button ButtonOK
        {
            get
            {
                return _ButtonOK;
            }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler handler = new System.EventHandler(ButtonOK_Click);
                Button buttonOK = _ButtonOK;
                if (buttonOK != null)
                {
                    buttonOK.Click -= handler;
                }
                _ButtonOK = value;
                buttonOK = _ButtonOK;
                if (buttonOK != null)
                {
                    buttonOK.Click += handler;
                }
            }
        }

        private ListBox _ListData;

        internal virtual ListBox ListData
        {
            get
            {
                return _ListData;
            }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _ListData = value;
            }
        }

        private Autodesk.Map.IM.Forms.Label _LabelInfo;

        internal virtual Autodesk.Map.IM.Forms.Label LabelInfo
        {
            get
            {
                return _LabelInfo;
            }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _LabelInfo = value;
            }
        }

		/// <summary>
		/// Places each control at a fixed location; on desktop, Dock is set to None on the form and
		/// on each control's desktop part.
		/// </summary>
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
            ButtonFind.Visible = true;

            TextSelection.Name = "TextSelection";
            TextSelection.Location = new Point(8, 8);
            TextSelection.Size = new Size(264, 22);
            TextSelection.Text = "";
            TextSelection.Visible = true;
            TextSelection.MultiLine = false;

            ButtonCancel.Name = "ButtonCancel";
            ButtonCancel.Location = new Point(184, 384);
            ButtonCancel.Size = new Size(168, 24);
            ButtonCancel.Text = "Cancel";
            ButtonCancel.Visible = true;

            ButtonOK.Name = "ButtonOK";
            ButtonOK.Location = new Point(8, 384);
            ButtonOK.Size = new Size(168, 24);
            ButtonOK.Text = "OK";
            ButtonOK.Visible = true;

            ListData.Name = "ListData";
            ListData.Location = new Point(8, 40);
            ListData.Size = new Size(336, 308);
            ListData.Text = "";
            ListData.Visible = true;

            LabelInfo.Name = "LabelInfo";
            LabelInfo.Location = new Point(8, 344);
            LabelInfo.Size = new Size(336, 32);
            LabelInfo.Text = "...";
            LabelInfo.Visible = true;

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
        /// The ModelBox must be stored before LoadData, which reads the table and column names
        /// through it; the empty filter loads all records.
        /// </summary>
        public void Init(ModelBox combobox)
        {
            mCombobox = combobox;
            LoadData("");
            Show();
        }

		private ConnectionTools ConnectionTools
		{
			get
			{

                ConnectionTools tools = mCombobox.Dialog.ConnectionTools;
				return tools;
			}
		}

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            mCombobox.Dialog.Synchronize(SyncHandler);
        }

        /// <summary>
        /// Passes the selected list key straight to ModelBox.Value, then closes the form.
        /// </summary>
        private void SyncHandler()
        {
            mCombobox.Value = ListData.SelectedKey;
            Close();
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

		/// <summary>
		/// Queries FID and the display column ordered by display text. A non-empty filter is
		/// upper-cased and trimmed, with quotes doubled, and becomes a prefix match, so ab yields
		/// UPPER(column) like 'AB%'. The list and the info label are emptied before reading.
		/// </summary>
		private void LoadData(string filter)
		{
            var reader = new RecordReader(ConnectionTools.Connection);
			string qry;

			qry = "select FID as XXXX1," + mCombobox.ModelDisplayColumnName + " from " + mCombobox.ModelTableName;
			if (string.IsNullOrEmpty(filter))
			{
				qry += " WHERE (1=1)";
			}
			else
			{
				qry = qry + " WHERE (UPPER(" + mCombobox.ModelDisplayColumnName + ") like '" + filter.ToUpper().Trim().Replace("'", "''") + "%')";
			}

			qry = qry + " ORDER BY " + mCombobox.ModelDisplayColumnName;

			ListData.Items.Clear();
			LabelInfo.Text = "";

			reader.Open(qry);
			var i = 0;
			while (reader.Read())
			{
				i += 1;
				// The 1001st record is not added; the label is set to the msgOnly1000RecordsShown
				// resource text instead.
				if (i > 1000)
				{
					LabelInfo.Text = My.Resources.Resources.msgOnly1000RecordsShown;
					break;
				}

				// Each item pairs the FID, as the key that SyncHandler later reads through
				// SelectedKey, with the display text.
				ListData.Items.Add(reader.StrValue(0), reader.StrValue(1));
			}

			reader.Close();
		}

		/// <summary>
		/// Reloads the list, using the current text box content as the filter.
		/// </summary>
		private void ButtonFind_Click(object sender, EventArgs e)
		{
			LoadData(TextSelection.Text);
		}
	}
}
