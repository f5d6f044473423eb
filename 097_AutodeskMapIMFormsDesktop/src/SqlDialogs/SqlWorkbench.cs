/*
 * Wraps a SQL editing dialog behind a host object bound to a database connection. It exposes the
 * dialog's SQL text, length limit and button visibility as properties, and re-raises the dialog's
 * test and wizard clicks as its own events. Parameters and data tables are gathered beforehand,
 * and ShowDialog refreshes the dialog with them before showing it modally.
 */
namespace Autodesk.Map.IM.Forms.Desktop.SqlDialogs
{
	using System;
	using System.Data;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Autodesk.Map.IM.Data.Tools;


	public class SqlWorkbench
	{
		SqlWorkbenchDialog _mForm =null;
		IDbConnection mConnection =null;
		ArrayList mParameters =null;
		Hashtable mDataTables =null;

		public event CancelEventHandler TestClick;
		public event CancelEventHandler WizzardClick;

		public event EventHandler WorkbenchHelpRequested;
		public event EventHandler RelationWizzardHelpRequested;

		public SqlWorkbench(IDbConnection connection)
		{
			// Assigning through the mForm property rather than the field is what subscribes to the
			// dialog's click events.
			mForm =new SqlWorkbenchDialog();
			mParameters =new ArrayList();
			mDataTables =new Hashtable();
			mConnection =connection;
			mForm.Host =this;
			// The cast throws InvalidCastException unless the connection is the provider's
			// Connection type.
			mForm.ConnectionTools =new ConnectionTools((Autodesk.Map.IM.Data.Provider.Connection)connection);
		}

		public virtual void OnWorkbenchHelpRequested()
		{
			if (WorkbenchHelpRequested !=null)
				WorkbenchHelpRequested(this,null);
		}

		public virtual void OnRelationWizzardHelpRequested()
		{
			if (RelationWizzardHelpRequested !=null)
				RelationWizzardHelpRequested(this,null);
		}

		#region public Methods

		public DialogResult ShowDialog()
		{
			// Refreshing just before showing means parameters added after construction still
			// appear.
			mForm.RefreshAll();
			mForm.RefreshParameters(mParameters);
			DialogResult result =mForm.ShowDialog();
			return result;
		}

		#endregion

		public string Sql
		{
			get 
			{
				string result =mForm.TextSql.Text;
				return result;
			}										
			set {mForm.TextSql.Text =value;}
		}

		
		public int SqlMaxLength
		{
			get 
			{
				int result =mForm.TextSql.MaxLength;
				return result;
			}										
			set {mForm.TextSql.MaxLength=value;}
		}

		public ArrayList Parameters
		{
			get 
			{
				return mParameters;	
			}													
		}

		public bool TestButton
		{
			get 
			{
				return mForm.ButtonTest.Visible;	
			}													
			set {mForm.ButtonTest.Visible =value;}
		}

		public bool WizzardButton
		{
			get 
			{
				return mForm.ButtonWizzard.Visible;	
			}													
			set {mForm.ButtonWizzard.Visible =value;}
		}

		private SqlWorkbenchDialog mForm
		{ 
			get { return _mForm; }
			// Unhooks the old dialog first so a replaced dialog's clicks no longer reach this
			// workbench.
			set
			{
				if (_mForm !=null)
				{
					_mForm.TestClick -=mForm_TestClick;
					_mForm.WizzardClick -=mForm_WizzardClick;
				}
				_mForm = value;
				if (_mForm !=null)
				{
					_mForm.TestClick +=mForm_TestClick;
					_mForm.WizzardClick +=mForm_WizzardClick;
				}
			}
		}
		
		internal Hashtable DataTables
		{
			get 
			{
				return mDataTables;
			}
		}
	
		public void AddDatasource(DataTable table)
		{
			// Tables are keyed by name, so adding a second table with the same name throws
			// ArgumentException.
			DataTables.Add(table.TableName,table);
		}

		private void mForm_TestClick(object sender, CancelEventArgs e)
		{
			if(TestClick != null)
				TestClick(this,e);
		}

		private void mForm_WizzardClick(object sender, CancelEventArgs e)
		{
			if(WizzardClick !=null)
				WizzardClick(this,e);
		}

	}
}
