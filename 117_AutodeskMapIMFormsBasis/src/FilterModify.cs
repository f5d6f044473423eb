/*
 * A dialog for creating or editing a saved filter, which is a SQL where-clause over the dialog's
 * table with a title and a public flag. Init must run first: it stores the FilterManager and the
 * filter item, shows the form and fills the fields. OK checks the title, then either adds the item
 * to the dialog definition's filters or updates it, and refreshes the manager. Check runs a test
 * query on the typed clause. If the clause has input parameters, it first collects their values in
 * a MultiInputBox, whose Executed handler writes them into mFilterValue, the state shared with the
 * Check click.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Interaction;
using Autodesk.Map.IM.Forms.Interfaces;
using Microsoft.VisualBasic.CompilerServices;
using Resources = Autodesk.Map.IM.Forms.Basis.My.Resources.Resources;

namespace Autodesk.Map.IM.Forms.Basis
{
	internal class FilterModify : DialogForm
	{
		/// <summary>
		/// Replaced on each Check click that finds parameters; the property below moves the
		/// Executed subscription to the new box.
		/// </summary>
		private MultiInputBox _mMultiInputBox;

		private FilterManager mFilterManager;

		private Button _Button1;

		/// <summary>
		/// Clause captured when Check is clicked; the Executed handler substitutes parameter values
		/// into this copy, leaving TextSql unchanged.
		/// </summary>
		private string mFilterValue;

		/// <summary>
		/// Filter being edited; an ID below 1 marks one not yet stored, which decides both Init's
		/// prefill and OK's add-or-update path.
		/// </summary>
		private DialogFilter mFilterItem;

		private Button _ButtonCancel;

		private Button _ButtonOK;

		private CheckBox _CheckBoxPublic;

		private Label _LabelSql;

		private Label _LabelTitle;

		private TextBox _TextSql;

		private TextBox _TextTitle;

		private Button _ButtonCheck;

		private MultiInputBox mMultiInputBox
		{
			get
			{
				return _mMultiInputBox;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Detaching from the old box before attaching to the new one keeps an earlier box
				// from still firing substitution.
				CancelEventHandler handler = mMultiInputBox_Executed;
				MultiInputBox mMultiInputBox = _mMultiInputBox;
				if (mMultiInputBox != null)
				{
					mMultiInputBox.Executed -= handler;
				}
				_mMultiInputBox = value;
				mMultiInputBox = _mMultiInputBox;
				if (mMultiInputBox != null)
				{
					mMultiInputBox.Executed += handler;
				}
			}
		}

		internal virtual Button Button1
		{
			get
			{
				return _Button1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = Button1_Click;
				Button button = _Button1;
				if (button != null)
				{
					button.Click -= handler;
				}
				_Button1 = value;
				button = _Button1;
				if (button != null)
				{
					button.Click += handler;
				}
			}
		}

		public FilterModify(Dialog dialog)
			: base(dialog)
		{
			mFilterValue = "";
			InitializeComponent();
			ReLayoutUnderHiPPI();
		}

		internal virtual Button ButtonCancel
		{
			get
			{
				return _ButtonCancel;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = ButtonCancel_Click;
				Button button = _ButtonCancel;
				if (button != null)
				{
					button.Click -= handler;
				}
				_ButtonCancel = value;
				button = _ButtonCancel;
				if (button != null)
				{
					button.Click += handler;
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
				Button button = _ButtonOK;
				if (button != null)
				{
					button.Click -= handler;
				}
				_ButtonOK = value;
				button = _ButtonOK;
				if (button != null)
				{
					button.Click += handler;
				}
			}
		}

		internal virtual CheckBox CheckBoxPublic
		{
			get
			{
				return _CheckBoxPublic;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_CheckBoxPublic = value;
			}
		}

		internal virtual Label LabelSql
		{
			get
			{
				return _LabelSql;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LabelSql = value;
			}
		}

		internal virtual Label LabelTitle
		{
			get
			{
				return _LabelTitle;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LabelTitle = value;
			}
		}

		internal virtual TextBox TextSql
		{
			get
			{
				return _TextSql;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_TextSql = value;
			}
		}

		internal virtual TextBox TextTitle
		{
			get
			{
				return _TextTitle;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_TextTitle = value;
			}
		}

		internal virtual Button ButtonCheck
		{
			get
			{
				return _ButtonCheck;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = ButtonCheck_Click;
				Button button = _ButtonCheck;
				if (button != null)
				{
					button.Click -= handler;
				}
				_ButtonCheck = value;
				button = _ButtonCheck;
				if (button != null)
				{
					button.Click += handler;
				}
			}
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterModify));
			ButtonCancel = new Button();
			ButtonOK = new Button();
			CheckBoxPublic = new CheckBox();
			LabelSql = new Label();
			LabelTitle = new Label();
			TextSql = new TextBox();
			TextTitle = new TextBox();
			ButtonCheck = new Button();
			Button1 = new Button();
			resources.ApplyResources(ButtonCancel, "ButtonCancel");
			resources.ApplyResources(ButtonOK, "ButtonOK");
			resources.ApplyResources(CheckBoxPublic, "CheckBoxPublic");
			resources.ApplyResources(LabelSql, "LabelSql");
			resources.ApplyResources(LabelTitle, "LabelTitle");
			resources.ApplyResources(TextSql, "TextSql");
			TextSql.MultiLine = true;
			TextSql.AutomationID = "TextSql";
			resources.ApplyResources(TextTitle, "TextTitle");
			TextTitle.AutomationID = "TextTitle";
			resources.ApplyResources(ButtonCheck, "ButtonCheck");
			resources.ApplyResources(Button1, "Button1");
			ClientSize = new System.Drawing.Size(792, 352);
			ContainerName = "ButtonCheck";
			Controls.Add(ButtonCancel);
			Controls.Add(ButtonOK);
			Controls.Add(CheckBoxPublic);
			Controls.Add(LabelSql);
			Controls.Add(LabelTitle);
			Controls.Add(TextSql);
			Controls.Add(TextTitle);
			Controls.Add(ButtonCheck);
			Controls.Add(Button1);
			resources.ApplyResources(this, "$this");
		}

		public void Init(FilterManager filterManager, DialogFilter filterItem)
		{
			mFilterManager = filterManager;
			mFilterItem = filterItem;
			// The label shows the fixed query prefix, so TextSql holds only the where part;
			// TestSql builds the same prefix.
			LabelSql.Text = "Sql: Select * from " + Dialog.TableName + " a where ";
			Show();
			// A new filter starts from the dialog's current filter text, with an empty title and
			// the public box left as designed.
			if (mFilterItem.ID < 1)
			{
				TextSql.Text = Dialog.Filter;
				return;
			}
			TextSql.Text = mFilterItem.Filter;
			TextTitle.Text = mFilterItem.Name;
			CheckBoxPublic.Checked = mFilterItem.IsPublic;
		}

		private void ButtonOK_Click(object sender, EventArgs e)
		{
			// A title that is empty or only whitespace is rejected before anything is written.
			if (Operators.CompareString(TextTitle.Text.Trim(), "", false) == 0)
			{
				Application.MessageBox(Resources.msgGiveFilterTitle);
				return;
			}
			string text = TextTitle.Text.Trim();
			// Duplicate titles are only checked for new filters, so renaming an existing filter
			// skips this test.
			if (mFilterItem.ID < 1 && Dialog.Definition.DialogFilters.Contains(text))
			{
				Application.MessageBox(Resources.NameAlreadyExists);
				return;
			}
			try
			{
				mFilterItem.Name = text;
				mFilterItem.Filter = TextSql.Text;
				mFilterItem.IsPublic = CheckBoxPublic.Checked;
				if (mFilterItem.ID < 1)
				{
					// Only new filters get the current user as owner before being added; existing
					// ones are updated in place.
					mFilterItem.UserId = Dialog.ApplicationObject.UserId;
					Dialog.Definition.DialogFilters.Add(mFilterItem);
				}
				else
				{
					mFilterItem.Update();
				}
			}
			catch (ValueTooLargeException)
			{
				// On a title too long for storage, the title is cleared and the dialog stays open
				// for another try.
				System.Windows.Forms.MessageBox.Show(Resources.TitleIsTooLong, Resources.ErrorDialogTitel, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
				TextTitle.Text = "";
				return;
			}
			catch (UnspecificDbException ex2)
			{
				System.Windows.Forms.MessageBox.Show(ex2.Message, Resources.ErrorDialogTitel, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
				return;
			}
			// Reached only when the save succeeded, so the manager's list is refreshed and the
			// form closes.
			mFilterManager.RefreshList();
			((FormBase)mFilterManager).Refresh();
			Close();
		}

		private void ButtonCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void ButtonCheck_Click(object sender, EventArgs e)
		{
			mFilterValue = TextSql.Text;
			ArrayList arrayList = new ArrayList();
			// With no parameters found, the clause is tested as typed.
			Tools.GetInputParameters(mFilterValue, arrayList);
			if (arrayList.Count == 0)
			{
				TestSql();
				return;
			}
			mMultiInputBox = new MultiInputBox();
			foreach (object item in arrayList)
			{
				string text = Conversions.ToString(item);
				// The prompt drops the first character of the name, e.g. "$Name" is prompted as
				// "Name:".
				mMultiInputBox.Add(text, text.Substring(1) + ":");
			}
			mMultiInputBox.Show("Parameter Input");
		}

		private void mMultiInputBox_Executed(object sender, CancelEventArgs e)
		{
			ArrayList parameterNames = new ArrayList();
			// Names are parsed again from the captured clause, so they match those shown in the
			// box.
			Tools.GetInputParameters(mFilterValue, parameterNames);
			foreach (object item in parameterNames)
			{
				string parameterName = Conversions.ToString(item);
				string value = mMultiInputBox.Item(parameterName);
				// The first character picks the formatting: for "#" an empty value becomes "0" and
				// commas become dots ("3,5" gives "3.5"); for "$" the value goes through
				// Tools.ToSQLValue; any other value is inserted as typed.
				switch (parameterName.Substring(0, 1))
				{
				case "#":
					if (Operators.CompareString(value, "", false) == 0)
					{
						value = "0";
					}
					else
					{
						value = value.Replace(",", ".");
					}
					break;
				case "$":
					value = Tools.ToSQLValue(value);
					break;
				}
				// Each parameter appears in braces, e.g. "{#Size}" is replaced by the formatted
				// value.
				mFilterValue = mFilterValue.Replace("{" + parameterName + "}", value);
			}
			TestSql();
		}

		private void TestSql()
		{
			try
			{
				// The full query is run through the connection; any IMException it raises counts
				// as a failed syntax check and its message is shown.
				Document.ConnectionTools.StrValue("Select * from " + Dialog.TableName + " a where " + mFilterValue);
				Application.MsgBox(Resources.msgSyntaxCheckOk);
			}
			catch (IMException ex)
			{
				Application.MessageBox(ex.Message, Resources.msgSyntaxCheckFailed, true);
			}
		}

		private void Button1_Click(object sender, EventArgs e)
		{
			// Opens the help topic for this dialog.
			Application.ShowHelp(Resources.help_FilterModify);
		}
	}
}
