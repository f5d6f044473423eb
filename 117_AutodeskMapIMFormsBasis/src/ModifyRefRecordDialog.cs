/*
 * Shows the names of the dialog's owner reference records. OK or a double-click selects the
 * highlighted name in the dialog's reference records, switches to View mode, refreshes and closes.
 * The control properties attach their click handlers when InitializeComponent assigns them.
 */
using System;
using System.ComponentModel;
using Microsoft.VisualBasic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Forms.Basis
{
	/// <summary>
	/// Lists the owner reference records. Choosing one selects it, switches the dialog to View
	/// mode and refreshes it.
	/// </summary>
	internal class ModifyRefRecordDialog : DialogForm
	{
		private Button _ButtonClose;

		private Label _LabelRef;

		private Button _ButtonHelp;

		private Button _ButtonOK;

		private ListBox _ListRef;

		public ModifyRefRecordDialog(Dialog dialog) : base(dialog)
		{
			Load += ReferenceDialog_Load;
			InitializeComponent();
			this.ReLayoutUnderHiPPI();
		}

		/// <summary>
		/// The setter detaches the Close handler from the old button and attaches it to the new
		/// one, so clicks are wired by the assignment in InitializeComponent.
		/// </summary>
		internal virtual Button ButtonClose
		{
			get
			{
				return _ButtonClose;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = ButtonClose_Click;
				if (_ButtonClose != null)
				{
					_ButtonClose.Click -= handler;
				}

				_ButtonClose = value;
				if (_ButtonClose != null)
				{
					_ButtonClose.Click += handler;
				}
			}
		}

		internal virtual Label LabelRef
		{
			get
			{
				return _LabelRef;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LabelRef = value;
			}
		}

		internal virtual Button ButtonHelp
		{
			get
			{
				return _ButtonHelp;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = ButtonHelp_Click;
				if (_ButtonHelp != null)
				{
					_ButtonHelp.Click -= handler;
				}

				_ButtonHelp = value;
				if (_ButtonHelp != null)
				{
					_ButtonHelp.Click += handler;
				}
			}
		}

		internal virtual Button ButtonOK
		{
			get
			{
				return _ButtonOK;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = ButtonOK_Click;
				if (_ButtonOK != null)
				{
					_ButtonOK.Click -= handler;
				}

				_ButtonOK = value;
				if (_ButtonOK != null)
				{
					_ButtonOK.Click += handler;
				}
			}
		}

		/// <summary>
		/// Passing true makes any compiled call an error; it passes a null dialog and skips the
		/// HiPPI relayout.
		/// </summary>
		[Obsolete("Use Constructor New(dialog) ! This Constructor is only for Designtime behaviors.", true)]
		public ModifyRefRecordDialog() : base(null)
		{
			Load += ReferenceDialog_Load;
			InitializeComponent();
		}

		internal virtual ListBox ListRef
		{
			get
			{
				return _ListRef;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = ListRef_DoubleClick;
				if (_ListRef != null)
				{
					_ListRef.DoubleClick -= handler;
				}

				_ListRef = value;
				if (_ListRef != null)
				{
					_ListRef.DoubleClick += handler;
				}
			}
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModifyRefRecordDialog));
			this.ButtonClose = new Button();
			this.LabelRef = new Label();
			this.ButtonOK = new Button();
			this.ListRef = new ListBox();
			this.ButtonHelp = new Button();
			resources.ApplyResources(this.ButtonClose, "ButtonClose");
			resources.ApplyResources(this.LabelRef, "LabelRef");
			resources.ApplyResources(this.ButtonOK, "ButtonOK");
			this.ListRef.AllowDoubleClickEvent = true;
			resources.ApplyResources(this.ListRef, "ListRef");
			resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
			this.AutoSize = true;
			this.ContainerName = "ButtonHelp";
			this.Controls.Add(this.ButtonClose);
			this.Controls.Add(this.LabelRef);
			this.Controls.Add(this.ButtonOK);
			this.Controls.Add(this.ListRef);
			this.Controls.Add(this.ButtonHelp);
			resources.ApplyResources(this, "$this");
		}

		private void ReferenceDialog_Load(object sender, EventArgs e)
		{
			// With no reference rows, OK is disabled; with rows but no owners, the list stays
			// empty and OK stays enabled.
			if (Dialog.ReferenceRecords.Rows().Count > 0)
			{
				foreach (ReferenceRow r in Dialog.ReferenceRecords.Rows())
				{
					if (r.IsOwner)
					{
						ListRef.Items.Add(r.Name);
					}
				}
			}
			else
			{
				ButtonOK.Enabled = false;
			}
		}

		private void ButtonClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void ButtonOK_Click(object sender, EventArgs e)
		{
			ChooseAndClose();
		}

		private void ListRef_DoubleClick(object sender, EventArgs e)
		{
			ChooseAndClose();
		}

		private void ChooseAndClose()
		{
			// The row is selected before the mode change and refresh, so the refreshed View mode
			// shows the chosen reference.
			string name = ListRef.SelectedKey;
			Dialog.ReferenceRecords.SelectRow(name);
			Dialog.Mode = DialogMode.View;
			Dialog.Refresh();
			Close();
		}

		private void ButtonHelp_Click(object sender, EventArgs e)
		{
			Application.ShowHelp(My.Resources.Resources.help_ModifyRefRecordDialog);
		}

	}
}
