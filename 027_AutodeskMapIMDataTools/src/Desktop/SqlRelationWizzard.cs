/*
 * Public entry point for the relation SQL wizard. The constructor creates the wizard dialog, keeps
 * the connection and source table name, and registers itself as the dialog's Host. ShowDialog
 * passes the stored values to the dialog, which rebuilds its relation tree and runs modally.
 * Afterwards Sql reads the dialog's text box. The dialog calls OnRelationWizzardHelpRequested back
 * when the user asks for help.
 */
using System;
using System.Data;
using System.Threading;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Data.Tools.Desktop
{
	[System.Obsolete("Use class Autodesk.Map.IM.Forms.Desktop.SqlDialogs.SqlRelationWizzard instead")]
	public class SqlRelationWizzard
	{

		private SqlRelationWizzardDialog wizzardForm;
		private String mSourceTable;
		private IDbConnection mConnection;

		private EventHandler RelationWizzardHelpRequestedEvent;
		public event EventHandler RelationWizzardHelpRequested
		{
			add
			{
				// Lock-free subscription: the combined delegate is stored only if the field still
				// holds the value read, otherwise the loop retries with the newer value.
				EventHandler evt1 = this.RelationWizzardHelpRequestedEvent;
				EventHandler evt2;
				do
				{
					evt2 = evt1;
					EventHandler evt3 = (EventHandler)System.Delegate.Combine(evt2, value);
					evt1 = Interlocked.CompareExchange(ref this.RelationWizzardHelpRequestedEvent, evt3, evt2);
				} while (evt1 != evt2);
			}
			remove
			{
				EventHandler evt1 = this.RelationWizzardHelpRequestedEvent;
				EventHandler evt2;
				do
				{
					evt2 = evt1;
					EventHandler evt3 = (EventHandler)System.Delegate.Remove(evt2, value);
					evt1 = Interlocked.CompareExchange(ref this.RelationWizzardHelpRequestedEvent, evt3, evt2);
				} while (evt1 != evt2);
			}
		}
		virtual public void OnRelationWizzardHelpRequested()
		{
			// Copying the field first keeps a concurrent unsubscribe from nulling it between the
			// check and the call.
			EventHandler evt = this.RelationWizzardHelpRequestedEvent;
			if ((evt != null))
			{
				// Raised with null EventArgs, so handlers must not read e.
				evt(this, null);
			}
		}

		public SqlRelationWizzard(IDbConnection connection, string sourceTableName)
		{
			wizzardForm = new SqlRelationWizzardDialog();
			mConnection = connection;
			mSourceTable = sourceTableName;
			wizzardForm.Host = this;
		}

		public System.Windows.Forms.DialogResult ShowDialog()
		{
			System.Windows.Forms.DialogResult returnResult;
			returnResult = wizzardForm.Show(mSourceTable, mConnection);
			return returnResult;
		}

		public string Sql
		{
			get
			{
				string returnSql;
				// Returns the text currently in the dialog's box, which the user may have edited,
				// not necessarily the generated query.
				returnSql = wizzardForm.Sql;
				return returnSql;
			}
		}
	}
}
