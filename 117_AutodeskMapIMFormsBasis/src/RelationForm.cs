/*
 * A dialog that lists the foreign-key relations that touch the dialog's table and lets the user
 * pick one to build a filter for an AddNamedProjection form. Init stores the calling form, fills
 * the list and shows the dialog, in that order, because OK writes back through the stored form.
 * Each list key has the form "table|column in (select column from table ...)" and comes with a
 * lowercase caption. On OK the key is split at "|" into a table name and filter text, which are
 * written into the calling form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Forms.Basis.My.Resources;


namespace Autodesk.Map.IM.Forms.Basis
{
	internal class RelationForm : Autodesk.Map.IM.Forms.DialogForm
	{
		internal virtual ListBox ListRel
		{
			get
			{
				return _ListRel;
			}
		
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ListRel = value;
			}
		}
		private ListBox _ListRel;
		
		internal virtual Button ButtonOK
		{
			get
			{
				return _ButtonOK;
			}
		
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = ButtonOK_Click;
				if (_ButtonOK != null)
				{
					_ButtonOK.Click -= eventHandler;
				}
				_ButtonOK = value;
				if (_ButtonOK != null)
				{
					_ButtonOK.Click += eventHandler;
				}
			}
		}
		private Button _ButtonOK;
		
		internal virtual Button ButtonHelp
		{
			get
			{
				return _ButtonHelp;
			}
		
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = ButtonHelp_Click;
				if (_ButtonHelp != null)
				{
					_ButtonHelp.Click -= eventHandler;
				}
				_ButtonHelp = value;
				if (_ButtonHelp != null)
				{
					_ButtonHelp.Click += eventHandler;
				}
			}
		}
		private Button _ButtonHelp;
		
		internal virtual Button ButtonCancel
		{
			get
			{
				return _ButtonCancel;
			}
		
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = ButtonCancel_Click;
				if (_ButtonCancel != null)
				{
					_ButtonCancel.Click -= eventHandler;
				}
				_ButtonCancel = value;
				if (_ButtonCancel != null)
				{
					_ButtonCancel.Click += eventHandler;
				}
			}
		}
		private Button _ButtonCancel;
		
		
		/// <summary>
		/// Set only by Init and dereferenced by ButtonOK_Click, so Init must run before OK can be
		/// clicked.
		/// </summary>
		AddNamedProjection mPForm;

		// NOTE: The following procedure is required by the Windows Form Designer
		// It can be modified using the Windows Form Designer.
		// Do not modify it using the code editor.
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RelationForm));
			this.ListRel = new ListBox();
			this.ButtonOK = new Button();
			this.ButtonCancel = new Button();
			this.ButtonHelp = new Button();
			resources.ApplyResources(this.ListRel, "ListRel");
			resources.ApplyResources(this.ButtonOK, "ButtonOK");
			this.ButtonOK.TabIndex = 1;
			resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
			this.ButtonCancel.TabIndex = 2;
			resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
			this.ClientSize = new Size(552, 368);
			this.ContainerName = "ButtonHelp";
			this.Controls.Add(this.ButtonCancel);
			this.Controls.Add(this.ButtonOK);
			this.Controls.Add(this.ListRel);
			this.Controls.Add(this.ButtonHelp);
			resources.ApplyResources(this, "$this");
		}

		public RelationForm(Autodesk.Map.IM.Forms.Dialog dialog) : base(dialog)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			base.ReLayoutUnderHiPPI();
		}

		
		public void Init(AddNamedProjection pForm)
		{
			mPForm = pForm;
			FillAllProjections();
			this.Show();
		}

		private void FillAllProjections()
		{
			string key;
			// The subquery source becomes " from T", or " from T where {Filter}" when Filter is
			// non-empty. Operators.CompareString treats a null Filter as "", so null also gets no
			// where clause. The {Filter} placeholder is written literally into the key.
			string fromClause = " from " + this.Dialog.TableName;
			if (Operators.CompareString(this.Dialog.Filter, "", false) > 0)
			{
				fromClause = fromClause + " where {Filter}";
			}
			this.ListRel.Items.Clear();
			Autodesk.Map.IM.Data.Relation relation = null;
			IEnumerator<Autodesk.Map.IM.Data.Relation> enumerator = default(IEnumerator<Autodesk.Map.IM.Data.Relation>);
			try
			{
				// Enumerated by hand inside try/finally, so the enumerator is disposed even if
				// building a key throws.
				enumerator = this.Dialog.Connection.Relations.GetEnumerator();
				while (enumerator.MoveNext())
				{
					relation = enumerator.Current;
					// Only the relation's table name is upper-cased, and the comparison is binary,
					// so matches occur only when Dialog.TableName is itself upper case. Example:
					// relation ORDERS.ID -> ITEMS.ORDER_ID, dialog table ORDERS, no filter gives
					// the key "ITEMS|ORDER_ID in (select ID  from ORDERS)" and the caption
					// "orders.id -> items.order_id".
					if (Operators.CompareString(relation.ParentTableName.ToUpper(), this.Dialog.TableName, false) == 0)
					{
						key = relation.ChildTableName + "|" + relation.ChildColumnName + " in (select " + relation.ParentColumnName + " " + fromClause + ")";
						string caption = relation.ParentTableName + "." + relation.ParentColumnName + " -> " + relation.ChildTableName + "." + relation.ChildColumnName;
						this.ListRel.Items.Add(key, caption.ToLower());
					}
				}
			}
			finally
			{
				if (enumerator != null)
				    enumerator.Dispose();
			}
			// The second pass covers the reverse direction: relations where the dialog table is
			// the child. It selects parent rows whose key appears in the child table. These
			// entries are listed after all the parent-side entries.
			IEnumerator<Autodesk.Map.IM.Data.Relation> enumerator2 = default(IEnumerator<Autodesk.Map.IM.Data.Relation>);
			try
			{
				enumerator2 = this.Dialog.Connection.Relations.GetEnumerator();
				while (enumerator2.MoveNext())
				{
					relation = enumerator2.Current;
					if (Operators.CompareString(relation.ChildTableName.ToUpper(), this.Dialog.TableName, false) == 0)
					{
						key = relation.ParentTableName + "|" + relation.ParentColumnName + " in (select " + relation.ChildColumnName + " " + fromClause + ")";
						string caption = relation.ChildTableName + "." + relation.ChildColumnName + " -> " + relation.ParentTableName + "." + relation.ParentColumnName;
						this.ListRel.Items.Add(key, caption.ToLower());
					}
				}
			}
			finally
			{
				if (enumerator2 != null)
				    enumerator2.Dispose();
			}
			// Preselecting the first entry gives OK a key even if the user never clicks the list.
			if (this.ListRel.Items.Count > 0)
			{
				this.ListRel.Items.SelectedIndex = 0;
			}
		}

		private void ButtonCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void ButtonOK_Click(object sender, EventArgs e)
		{
			// With no selection the key is empty, so OK does nothing and the dialog stays open.
			if (Operators.CompareString(this.ListRel.SelectedKey, "", false) != 0)
			{
				// Element 0 is the target table name and element 1 is the "column in (select ...)"
				// filter text.
				string[] strArray = Strings.Split(this.ListRel.SelectedKey, "|", -1, CompareMethod.Binary);
				this.mPForm.ListTable.Text = strArray[0];
				this.mPForm.TextFilter.Text = strArray[1];
				this.Close();
			}
		}

		private void ButtonHelp_Click(object sender, EventArgs e)
		{
			base.Application.ShowHelp(Resources.help_RelationForm);
		}

	}
}
