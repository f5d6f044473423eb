/*
 * Builds a fixed-size dialog in code, without a designer file, and lists the job state transitions
 * of Document.Connection, one row each. Each row's Tag holds its JobStateTransition object, and
 * SelectedTransition reads it back from there. The Set button is enabled only while a row is
 * selected. A click on it passes the three text boxes to SetPassword, which checks the
 * confirmation, calls the transition and then refills the list. The text boxes are cleared only
 * after a change succeeds.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.TopologyJobsChecker.Properties;

using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;

namespace Autodesk.Map.IM.TopologyJobsChecker
{
	/// <summary>
	/// Lists the connection's job state transitions with whether each is password protected, and
	/// sets, changes or clears the password of the selected one (JobStateTransition.SetPassword,
	/// which needs the old password and writes the change at once).
	/// </summary>
	internal class AdminFormJobSelectPwd : DocumentForm
	{
		private readonly Label lblSelect = new Label();
		private readonly ListView lvTransitions = new ListView();
		private readonly Label lblOld = new Label();
		private readonly Label lblNew = new Label();
		private readonly Label lblConfirm = new Label();
		private readonly TextBox txtOld = new TextBox();
		private readonly TextBox txtNew = new TextBox();
		private readonly TextBox txtConfirm = new TextBox();
		private readonly Button btnSet = new Button();
		private readonly Button btnClose = new Button();

		/// <summary>
		/// base(doc) runs before the null check, so a null document reaches the base constructor
		/// before the ArgumentNullException is thrown.
		/// </summary>
		internal AdminFormJobSelectPwd(Autodesk.Map.IM.Forms.Document doc)
			: base(doc)
		{
			if (doc == null)
				throw new ArgumentNullException("doc");

			Text = Resources.adminPwdPwd;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(460, 330);

			lblSelect.SetBounds(10, 8, 440, 20);
			lblSelect.Text = Resources.adminPwdSelectJobState;
			lvTransitions.SetBounds(10, 30, 440, 180);
			lvTransitions.View = View.Details;
			lvTransitions.FullRowSelect = true;
			lvTransitions.MultiSelect = false;
			lvTransitions.HideSelection = false;
			// There are six columns at 70 pixels each, 420 in all, which fits inside the
			// 440-pixel-wide list.
			foreach (string header in new[] { Resources.adminPwdID, Resources.adminPwdPre, Resources.adminPwdSuc, Resources.adminPwdDir, Resources.adminPwdType, Resources.adminPwdPwd })
				lvTransitions.Columns.Add(header, 70);
			// MultiSelect is off, so the selection count is 0 or 1, and the button follows it.
			lvTransitions.SelectedIndexChanged += (sender, e) => btnSet.Enabled = SelectedTransition != null;

			lblOld.SetBounds(10, 222, 140, 20);
			lblOld.Text = Resources.adminPwdOld;
			txtOld.SetBounds(150, 220, 300, 20);
			lblNew.SetBounds(10, 248, 140, 20);
			lblNew.Text = Resources.adminPwdNew;
			txtNew.SetBounds(150, 246, 300, 20);
			lblConfirm.SetBounds(10, 274, 140, 20);
			lblConfirm.Text = Resources.adminPwdConfirm;
			txtConfirm.SetBounds(150, 272, 300, 20);
			txtOld.UseSystemPasswordChar = txtNew.UseSystemPasswordChar = txtConfirm.UseSystemPasswordChar = true;

			btnSet.SetBounds(294, 300, 75, 23);
			btnSet.Text = Resources.adminPwdSet;
			btnSet.Enabled = false;
			btnSet.Click += btnSet_Click;
			btnClose.SetBounds(375, 300, 75, 23);
			btnClose.Text = Resources.adminPwdClose;
			// A button with a DialogResult closes a modal form without a click handler. Being the
			// CancelButton, it also answers the Escape key.
			btnClose.DialogResult = DialogResult.Cancel;

			Controls.AddRange(new Control[] { lblSelect, lvTransitions, lblOld, txtOld, lblNew, txtNew, lblConfirm, txtConfirm, btnSet, btnClose });
			CancelButton = btnClose;

			// The list is filled last, once every control is set up.
			FillTransitions();
		}

		private JobStateTransition SelectedTransition
		{
			get { return lvTransitions.SelectedItems.Count == 1 ? (JobStateTransition)lvTransitions.SelectedItems[0].Tag : null; }
		}

		private void FillTransitions()
		{
			// The list is cleared before refilling so that a refresh after a password change does
			// not leave duplicate rows.
			lvTransitions.Items.Clear();
			foreach (JobStateTransition transition in Document.Connection.JobStateTransitions)
			{
				// If a state object cannot be resolved, its numeric ID is shown in place of the
				// name. For example, an unresolved predecessor 3 appears as "3".
				JobState predecessor = transition.PredecessorState, successor = transition.SuccessorState;
				var item = new ListViewItem(new[]
					{
						transition.ID.ToString(CultureInfo.CurrentCulture),
						predecessor == null ? transition.PredecessorStateID.ToString(CultureInfo.CurrentCulture) : predecessor.Name,
						successor == null ? transition.SuccessorStateID.ToString(CultureInfo.CurrentCulture) : successor.Name,
						transition.Direction.ToString(),
						transition.Type.ToString(),
						transition.PasswordProtected ? Resources.adminPwdYes : Resources.adminPwdNo
					}) { Tag = transition };
				lvTransitions.Items.Add(item);
			}
		}

		/// <summary>
		/// An empty new password clears the protection. The old password must match the stored
		/// one; with none stored it is left empty.
		/// </summary>
		internal bool SetPassword(JobStateTransition transition, string oldPassword, string newPassword, string confirmation)
		{
			// The comparison is ordinal and case-sensitive. It runs before the transition is
			// touched, so a mismatch never reaches storage.
			if (!string.Equals(newPassword, confirmation))
			{
				MessageBox.Show(this, Resources.adminPwdNotConfirmed, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			// If this call returns false, the list is left unchanged.
			if (!transition.SetPassword(oldPassword, newPassword))
			{
				MessageBox.Show(this, Resources.adminPwdInvalid, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			// The list is refilled so that the password column shows the new Yes or No.
			FillTransitions();
			return true;
		}

		private void btnSet_Click(object sender, EventArgs e)
		{
			JobStateTransition transition = SelectedTransition;
			if (transition == null)
				return;
			// On failure the text is kept so the user can correct it after the warning.
			if (SetPassword(transition, txtOld.Text, txtNew.Text, txtConfirm.Text))
				txtOld.Text = txtNew.Text = txtConfirm.Text = string.Empty;
		}
	}
}
