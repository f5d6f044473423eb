using System;
using System.Data;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Sys
{
	/// <summary>
	/// NOT SUPPORTED IN MAP3D 2013
	/// <p>
	/// This class represents the row of the DOCUMENT_VIEW_EXPL_GROUP 
	/// table in the industry model data dictionary :
	/// This class is a bridge between a DocumentView and an ExplorerGroup.
	/// </p>
	/// </summary>
	[Obsolete("Use Autodesk.Map.IM.Data.Explorer.TreeGroupView",true)]
	public class DocumentViewExplorerGroup : SysMetaTableRow
	{
		#region Delegates

		#endregion Delegates

		/// <summary>
		/// Wraps an existing table row; the public constructors create a new row.
		/// </summary>
		internal DocumentViewExplorerGroup(SysConnection connection, Row row) : base(connection, row) { }

		/// <summary>
		/// This constructor initializes a new instance of the DocumentViewExplorerGroup class that is associated
		/// with the given connection with the document view id, explorer group id and optional user id.
		/// </summary>
		public DocumentViewExplorerGroup(SysConnection connection, Guid documentViewID, long explorerGroupID, Guid userID)
			: this(connection, documentViewID, explorerGroupID, userID, false)
		{ }

		/// <summary>
		/// This constructor initializes a new instance of the DocumentViewExplorerGroup class that is associated
		/// with the given connection with the document view id, explorer group id, selected flag
		/// and optional user id.
		/// </summary>
		public DocumentViewExplorerGroup(SysConnection connection, Guid documentViewID, long explorerGroupID, Guid userID, bool selected)
			: base(connection, connection.DocumentViewExplorerGroups.Table)
		{
			DocumentViewID = documentViewID;
			ExplorerGroupID = explorerGroupID;
			// The four-argument constructor passes false, so new links start unselected unless
			// selected is given.
			Selected = selected;
			// Guid.Empty marks a shared link; IsPrivate is derived from this value.
			UserID = userID;
		}

		/// <summary>
		/// The explorer group ID of this row.
		/// </summary>
		[AttributeValidationRule("TB_DOCUMENT_VIEW_EXPL_GROUP", "EXPLORER_GROUP_ID")]
		public long ExplorerGroupID
		{
			get
			{
				return myRow.Attributes.Get("EXPLORER_GROUP_ID").ValueLong;
			}
			set
			{
				myRow.Attributes.Get("EXPLORER_GROUP_ID").Value = value;
			}
		}

		/// <summary>
		/// The document view ID of this row.
		/// </summary>
		[AttributeValidationRule("TB_DOCUMENT_VIEW_EXPL_GROUP", "DOCUMENT_VIEW_ID")]
		public Guid DocumentViewID
		{
			get
			{
				return myRow.Attributes.Get("DOCUMENT_VIEW_ID").ValueGuid;
			}
			set
			{
				myRow.Attributes.Get("DOCUMENT_VIEW_ID").Value = value;
			}
		}

		/// <summary>
		/// The Selected flag of this row.
		/// </summary>
		[AttributeValidationRule("TB_DOCUMENT_VIEW_EXPL_GROUP", "SELECTED")]
		internal bool Selected
		{
			get
			{
				return myRow.Attributes.Get("SELECTED").ValueBool;
			}
			set
			{
				myRow.Attributes.Get("SELECTED").Value = value;
			}
		}

		/// <summary>
		/// The User ID of this row.
		/// It is null if this row is not private to a user.
		/// </summary>
		[AttributeValidationRule("TB_DOCUMENT_VIEW_EXPL_GROUP", "USER_ID")]
		public Guid UserID
		{
			get
			{
				// A database null in USER_ID is read as Guid.Empty, so null and an empty GUID both
				// mean a shared link.
				if (myRow.Attributes.IsDBNull("USER_ID"))
					return Guid.Empty;			
				else
					return myRow.Attributes.Get("USER_ID").ValueGuid;
			}
			set
			{
				// The setter writes Guid.Empty as a value, not as a database null.
				myRow.Attributes.Get("USER_ID").Value = value;
			}
		}

		/// <summary>
		/// Informs is the Selected flag is private
		/// </summary>
		public bool IsPrivate
		{
			get
			{
				// Private means the row belongs to one user; a selection on it does not affect
				// other users.
				return !UserID.Equals(Guid.Empty);
			}
		}

		/// <summary>
		/// The document view 
		/// </summary>
		public DocumentView DocumentView
		{
			get
			{
				return Connection.DocumentViews[DocumentViewID];
			}
		}

		/// <summary>
		/// The explorer group 
		/// </summary>
        public TreeGroup ExplorerGroup
		{
            // Any missing step in the chain from view to document to connection gives null instead
            // of throwing. Note that Document itself throws when its document cannot be found.
            get { return (this.DocumentView != null && 
                          this.DocumentView.Document != null &&
                          this.DocumentView.Document.TBConnection != null) ? 
                          this.DocumentView.Document.TBConnection.TreeExplorer.Groups[ExplorerGroupID] : null; }
		}

		/// <summary>
		/// This method updates the row.
		/// </summary>
		/// <returns>true if success</returns>
		public override bool Update()
		{
			if (!Modified) return true;

			DocumentViewExplorerGroupCancelEventArgs e = new DocumentViewExplorerGroupCancelEventArgs(this);

			// Listeners may cancel the write through e.Cancel before the row reaches the table.
			Connection.DocumentViewExplorerGroups.OnUpdating(e);

			if (!e.Cancel)
			{

				if (Connection.DocumentViewExplorerGroups.Table.UpdateRow(ref myRow))
				{
					// Updated fires only after a successful write. A failed write returns false
					// and raises neither Updated nor UpdatingCanceled.
					Modified = false;
					Connection.DocumentViewExplorerGroups.OnUpdated(new DocumentViewExplorerGroupEventArgs(this));
					return true;
				}
			}
			else
				Connection.DocumentViewExplorerGroups.OnUpdatingCanceled(new DocumentViewExplorerGroupEventArgs(this));

			return false;
		}
	}
}
