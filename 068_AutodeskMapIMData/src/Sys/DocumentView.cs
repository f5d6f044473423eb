using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Data.Sys
{
	/// <summary>
	/// NOT SUPPORTED IN MAP3D 2013
	/// <p>
	/// This class represents the row of the DOCUMENT_VIEWS 
	/// table in the industry model data dictionary :
	/// </p>
	/// </summary>
	[Obsolete("Document views are not supported in Map3D 2013 anymore.",false)]
	public class DocumentView : SysMetaTableRow
	{
		#region Facility

		private WorkspaceDocumentViews _workspaceDocumentViews;

		private bool _suspendReloadOfDMGs = false;
		private bool _suspendReloadOfEGs = false;
		private bool _suspendReloadOfVPs = false;
		private DocumentViewViewports _dvViewports;
		private DocumentViewViewports _dvViewportsNP;
		private DocumentViewExplorerGroups _dvExplorerGroups;
		private DocumentViewExplorerGroups _dvExplorerGroupsNP;

		/// <summary>
		/// This method initializes a new instance of the DocumentView class 
		/// with the given connection and the given existing row.
		/// </summary>
		public DocumentView(SysConnection connection, Row row)
			: base(connection, row)
		{
			// Each row subscribes to the connection-wide workspace events, so every live
			// DocumentView hears every add and remove; the handlers filter by this view's ID.
			Connection.WorkspaceDocumentViews.Added += new WorkspaceDocumentViewEventHandler(WorkspaceDocumentViewAdded);
			Connection.WorkspaceDocumentViews.Removed += new WorkspaceDocumentViewEventHandler(WorkspaceDocumentViewRemoved);
		}

		/// <summary>
		/// This method initializes a new instance of the DocumentView class 
		/// with the given interchange connection and the given document ID.
		/// </summary>
		/// <param name="connection">must be of interchange model type</param>
		/// <param name="documentID">
		/// Please use :
		/// Autodesk.Map.IM.Data.Doc.DocumentViewCollection.DefaultDocumentID
		/// </param>
		public DocumentView(SysConnection connection, Guid documentID)
			: base(connection, connection.DocumentViews.Table)
		{
			// The interchange constructor starts from an empty table row, so the document ID is
			// the only attribute set here; Update writes it out later.
			DocumentID = documentID;

			Connection.WorkspaceDocumentViews.Added += new WorkspaceDocumentViewEventHandler(WorkspaceDocumentViewAdded);
			Connection.WorkspaceDocumentViews.Removed += new WorkspaceDocumentViewEventHandler(WorkspaceDocumentViewRemoved);
		}

		#region Delegates

		#endregion Delegates

		#endregion

		#region Properties

		/// <summary>
		/// The Document ID of this row.
		/// </summary>
		[AttributeValidationRule("TB_DOCUMENT_VIEW", "DOCUMENT_ID")]
		public Guid DocumentID
		{
			get
			{
				return myRow.Attributes.Get("DOCUMENT_ID").ValueGuid;
			}
			set
			{
				myRow.Attributes.Get("DOCUMENT_ID").Value = value;
			}
		}

		/// <summary>
		/// The document
		/// </summary>
		public Document Document
		{
			get
			{
				// The document is looked up on every access; a missing document throws
				// DocumentNotFoundException instead of returning null.
				Document d = myConnection.Documents[DocumentID];

				if (d != null)
					return d;
				else
					throw new DocumentNotFoundException(DocumentID.ToString());
			}

		}

		/// <summary>
		/// The <see cref="WorkspaceDocumentView">WorkspaceDocumentViews</see> for this DocumentView.
		/// </summary>
		public WorkspaceDocumentViews Workspaces
		{
			get
			{
				// Workspaces are loaded lazily on first access; the add and remove handlers reload
				// them only after this has happened.
				if (_workspaceDocumentViews == null)
				{
					_workspaceDocumentViews = new WorkspaceDocumentViews(this);
					_workspaceDocumentViews.Load();
				}
				return _workspaceDocumentViews;
			}
		}
        
        /// <summary>
        /// The FeatureClasses that are visible in the current DocumentView (Selected TreeGroup from <see cref="Autodesk.Map.IM.Data.Explorer.TreeGroupView"/>) 
        /// </summary>
        public IList<FeatureClass> VisibleFeatureClasses
        {
            get
            {
                // Visibility follows the user-relevant selected explorer group. With no selection,
                // every feature class of the connection counts as visible.
                TreeGroup selectedGroup = Document.TBConnection.TreeExplorer.GroupViewList.GetSelectedExplorerGroup(true);
                if (selectedGroup != null)
                {
                    return selectedGroup.VisibleFeatureClasses;
                }
                else
                {
                    // A new list is returned so callers can change it without touching the
                    // connection's collection.
                    return new List<FeatureClass>(this.Document.TBConnection.FeatureClasses);
                }
            }

        }

		/// <summary>
		/// Informs if the row has been modified.
		/// </summary>
		public override bool Modified
		{
			get
			{
				// A row counts as modified as soon as any one attribute is; setting the flag
				// clears or marks all attributes at once.
				foreach (Attribute attribute in myRow.Attributes)
					if (attribute.Modified) return true;

				return false;
			}
			set
			{
				foreach (Attribute attribute in myRow.Attributes)
					attribute.Modified = value;
			}
		}

		public bool SuspendReloadOfDMGs
		{
			get
			{
				return _suspendReloadOfDMGs;
			}
			set
			{
				_suspendReloadOfDMGs = value;
			}
		}

		public bool SuspendReloadOfEGs
		{
			get
			{
				return _suspendReloadOfEGs;
			}
			set
			{
                
			}
		}

		public bool SuspendReloadOfVPs
		{
			get
			{
                return _suspendReloadOfVPs;
			}
			set
			{
				
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// This method duplicates the actual document view to create a new one.
		/// </summary>
		public DocumentView Duplicate(bool copyEntriesInRelationTables)
		{
			// The copy gets a fresh GUID as its key and takes its other values from this row.
			Row newRow = myConnection.DocumentViews.Table.CreateRow(Guid.NewGuid(), myRow);
			// The copy is not written to the table here; callers must call Update on it to persist
			// it.
			DocumentView dv = new DocumentView(myConnection, newRow);

			return dv;
		}

		/// <summary>
		/// This method updates the row.
		/// </summary>
		/// <returns>true if succes</returns>
		public override bool Update()
		{

			// An unmodified row is reported as saved without touching the table.
			if (!Modified) return true;

			if (myConnection.DocumentViews.Table.UpdateRow(ref myRow))
			{
				// The modified flags are cleared only after a successful write, so a failed write
				// can be retried.
				Modified = false;
				return true;
			}

			return false;
		}

		private void WorkspaceDocumentViewAdded(object sender, WorkspaceDocumentViewEventArgs e)
		{
			// Events for other document views are ignored; a workspace list that was never loaded
			// is left unloaded.
			if (e.WorkspaceDocumentView.DocumentViewID.Equals(ID))
				if (_workspaceDocumentViews != null)
					_workspaceDocumentViews.Load();
		}

		private void WorkspaceDocumentViewRemoved(object sender, WorkspaceDocumentViewEventArgs e)
		{
			if (e.WorkspaceDocumentView.DocumentViewID.Equals(ID))
			{
				if (_workspaceDocumentViews != null)
					_workspaceDocumentViews.Load();

				// Once a workspace link to this view is removed, this instance unsubscribes from
				// both connection events, so later adds for the same view no longer reload its
				// list.
				Connection.WorkspaceDocumentViews.Added -= new WorkspaceDocumentViewEventHandler(WorkspaceDocumentViewAdded);
				Connection.WorkspaceDocumentViews.Removed -= new WorkspaceDocumentViewEventHandler(WorkspaceDocumentViewRemoved);
			}
		}

		#endregion

		#region Notification Events

		/// <summary>
		/// Subscribe this event the be notified when explorer group is changed uing the 
		/// property "SelectedExplorerGroup".
		/// </summary>
		public event DocumentViewEventHandler ExplorerGroupChanged;

		/// <summary>
		/// NOT SUPPORTED IN MAP3D 2013
		/// <p>
		/// This method informs the DocumentViewEventHandler that the explorer group has changed.
		/// </p>
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnExplorerGroupChanged(DocumentViewEventArgs e)
		{
			// Handlers are read from the field and then invoked; a handler removed between the
			// check and the call may still be called.
			if (ExplorerGroupChanged != null)
				ExplorerGroupChanged(this, e);
		}

		#endregion Notification Events
		
		#region MOVED TO TreeGroup

		#region Selected Explorer Group related

		/// <summary>
		/// This property gets/sets the active explorer group for this document view.
		/// </summary>
		[Obsolete("Use Autodesk.Map.IM.Data.Explorer.TreeGroupView.SelectedExplorerGroup", true)]
		public TreeGroup SelectedExplorerGroup
		{

			get
			{
				return GetSelectedExplorerGroup(true);
			}
			set
			{
				SetSelectedExplorerGroup(value, true);
			}
		}

		#endregion Selected Explorer Group related

		#region Selected Viewport related

		/// <summary>
		/// This method gets the active viewport for this document view.
		/// </summary>
		[Obsolete("Use Autodesk.Map.IM.Data.Doc.ViewportList.SelectedViewport",true)]
		public Viewport SelectedViewport
		{
			get
			{
				return GetSelectedViewport(true);
			}
			set
			{
				SetSelectedViewport(value, true);
			}
		}

		#endregion Selected Viewport related
		
		#region Available Viewports related

		/// <summary>
		/// This method retreive available private viewports for this document view.
		/// </summary>
		[Obsolete("Use Autodesk.Map.IM.Data.Doc.ViewportList.GetPrivateViewports",true)]
		public DocumentViewViewports AvailableViewports
		{
			get
			{
				if (_dvViewports == null)
				{
					_dvViewports = new DocumentViewViewports(this, true);
					_dvViewports.Load();
				}
				return _dvViewports;
			}
		}
		
		/// <summary>
		/// This method retreive available not private viewports for this document view.
		/// </summary>
		[Obsolete("Use Autodesk.Map.IM.Data.Doc.ViewportList.GetNonPrivateViewports",true)]
		public DocumentViewViewports AvailableNotPrivateViewports
		{
			get
			{
				if (_dvViewportsNP == null)
				{
					_dvViewportsNP = new DocumentViewViewports(this, false);
					_dvViewportsNP.Load();
				}
				return _dvViewportsNP;
			}
		}
		#endregion Available Viewports related

		#region Available Explorer Groups related

		/// <summary>
		/// This method retreive available private explorer groups for this document view.
		/// </summary>
		[Obsolete("Use Autodesk.Map.IM.Data.Explorer.TreeGroupViewList.GetPrivateExplorerGroups",true)]
		public DocumentViewExplorerGroups AvailableExplorerGroups
		{
			get
			{
				if (_dvExplorerGroups == null)
				{
					_dvExplorerGroups = new DocumentViewExplorerGroups(this, true);
					_dvExplorerGroups.Load();
				}
				return _dvExplorerGroups;
			}
		}

		/// <summary>
		/// This method retreive available not private explorer groups for this document view.
		/// </summary>
		[Obsolete("Use Autodesk.Map.IM.Data.Explorer.TreeGroupViewList.GetNonPrivateExplorerGroups",true)]
		public DocumentViewExplorerGroups AvailableNotPrivateExplorerGroups
		{
			get
			{
				if (_dvExplorerGroupsNP == null)
				{
					_dvExplorerGroupsNP = new DocumentViewExplorerGroups(this, false);
					_dvExplorerGroupsNP.Load();
				}
				return _dvExplorerGroupsNP;
			}
		}

		#endregion Available Explorer Groups related

		#region Internal Methodes

		/// <summary>
		/// This method sets the active explorer group for this document view.
		/// </summary>
		[Obsolete("Use TBConnection.TreeExplorer.GroupViewList.GetSelectedExplorerGroup()",true)]
		public void SetSelectedExplorerGroup(TreeGroup explorerGroup, bool userRelevant)
		{
			if (userRelevant)
			{
				// The loop runs backwards because Remove shrinks the list being iterated. Every
				// private link of this view is dropped before the new selection is written.
				for (int i = AvailableExplorerGroups.Count - 1; i >= 0; i--)
				{
					DocumentViewExplorerGroup availableExplorerGroup = AvailableExplorerGroups[i];
					if (availableExplorerGroup.IsPrivate)
						Connection.DocumentViewExplorerGroups.Remove(availableExplorerGroup);
				}
				// Selecting the group that is already selected returns early without raising
				// ExplorerGroupChanged.
				if (SelectedExplorerGroup != null && explorerGroup != null)
				{
					if (explorerGroup.ID.Equals(SelectedExplorerGroup.ID))
						return;
				}
				else if (SelectedExplorerGroup == null && explorerGroup == null)
				{
					DocumentViewEventArgs e = new DocumentViewEventArgs(this);
					OnExplorerGroupChanged(e);
					return;
				}
				if (SelectedExplorerGroup != null)
					AvailableExplorerGroups.Add(SelectedExplorerGroup.ID, Connection.SelectedUser.ID, false);
				if (explorerGroup != null)
				{
					DocumentViewExplorerGroup available = AvailableExplorerGroups[explorerGroup];
					// An existing row is reused only if it belongs to the current user. A shared
					// row is left untouched, and a private selected row is added next to it.
					if (available != null && available.UserID.Equals(Connection.SelectedUser.ID))
					{
						available.Selected = true;
						available.Update();
					}
					else
						AvailableExplorerGroups.Add(explorerGroup.ID, Connection.SelectedUser.ID, true);
				}
				// The list is reloaded so that indexes and the Selected flags match the table
				// before listeners run.
				AvailableExplorerGroups.Load();
				DocumentViewEventArgs e1 = new DocumentViewEventArgs(this);
				OnExplorerGroupChanged(e1);
			}
			else
			{
				// Shared mode walks all links on the connection backwards because private links of
				// this view are removed during the walk.
				for (int i = Connection.DocumentViewExplorerGroups.Count - 1; i >= 0; i--)
				{
					DocumentViewExplorerGroup link = Connection.DocumentViewExplorerGroups[i];
					if (link.DocumentViewID.Equals(ID))
					{
						if (!link.IsPrivate)
						{
							if (link.Selected)
							{
								if (explorerGroup != null)
								{
									if (explorerGroup != null)
									{
										// The shared link already marked selected for the target
										// group is kept as it is. Every other selected shared link
										// of this view is cleared.
										if (explorerGroup.ID.Equals(link.ExplorerGroupID))
											continue;
									}
								}
								link.Selected = false;
								link.Update();
							}
							else
							{
								if (explorerGroup != null)
								{
									if (explorerGroup.ID.Equals(link.ExplorerGroupID))
									{
										// Only a shared link that already exists can become
										// selected; this mode never creates a new link.
										link.Selected = true;
										link.Update();
									}
								}
							}
						}
						else
						{
							// A private link is removed only when its explorer group still
							// resolves.
							if (link.ExplorerGroup != null)
								Connection.DocumentViewExplorerGroups.Remove(link);
						}
					}
				}
			}
		}

		/// <summary>
		/// This method gets the active explorer group for this document view.
		/// </summary>
		[Obsolete("Use Autodesk.Map.IM.Data.Explorer.TreeGroupViewList.GetSelectedExplorerGroup",true)]
		public TreeGroup GetSelectedExplorerGroup(bool userRelevant)
		{
			if (!userRelevant)
			{
				// The first selected link in list order wins. No selected link, or an explorer
				// group that does not resolve, gives null.
				for (int i = 0; i < AvailableNotPrivateExplorerGroups.Count; i++)
				{
					DocumentViewExplorerGroup dveg = AvailableNotPrivateExplorerGroups[i];
					if (dveg.Selected)
						return dveg.ExplorerGroup;
				}
			}
			else
			{
				for (int i = 0; i < AvailableExplorerGroups.Count; i++)
				{
					DocumentViewExplorerGroup dveg = AvailableExplorerGroups[i];
					if (dveg.Selected)
						return dveg.ExplorerGroup;
				}
			}
			return null;
		}

		/// <summary>
		/// This method sets the active viewport for this document view.
		/// </summary>
		[Obsolete("Use Autodesk.Map.IM.Data.Doc.ViewportList.SetSelectedViewport",true)]
		public void SetSelectedViewport(Viewport viewport, bool userRelevant)
		{
			if (userRelevant)
				SetUserRelevantViewport(viewport);
			else
				SetNonUserRelevantViewport(viewport);
		}

		/// <summary>
		/// This method sets the active viewport for this document view.
		/// </summary>
		[Obsolete("Use Autodesk.Map.IM.Data.Doc.ViewportList.SetSelectedViewport",true)]
		private void SetUserRelevantViewport(Viewport viewport)
		{
			// Private links that point to a shared or missing viewport are removed. Links to
			// private viewports are kept but unselected, so at most the new choice stays selected.
			for (int i = AvailableViewports.Count - 1; i >= 0; i--)
			{
				DocumentViewViewport dvvp = AvailableViewports[i];
				if (dvvp.IsPrivate)
				{
					if (dvvp.Viewport != null)
					{
						if (!dvvp.Viewport.IsPrivate)
							Connection.DocumentViewViewports.Remove(dvvp);
						else
						{
							dvvp.Selected = false;
							dvvp.Update();
						}
					}
					else
					{
						Connection.DocumentViewViewports.Remove(dvvp);
					}
				}
			}
			// As with explorer groups, reselecting the current viewport or clearing an empty
			// selection changes nothing; viewports raise no change event.
			if (SelectedViewport != null && viewport != null)
			{
				if (viewport.ID.Equals(SelectedViewport.ID))
					return;
			}
			else if (SelectedViewport == null && viewport == null)
				return;
			if (SelectedViewport != null)
				AvailableViewports.Add(SelectedViewport.ID, Connection.SelectedUser.ID, false);

			if (viewport != null)
			{
				DocumentViewViewport available = AvailableViewports[viewport];
				// A shared link is never changed by a user-relevant selection; a private selected
				// link for the current user is added instead.
				if (available != null && available.UserID.Equals(Connection.SelectedUser.ID))
				{
					available.Selected = true;
					available.Update();
				}
				else
					AvailableViewports.Add(viewport.ID, Connection.SelectedUser.ID, true);
			}
			// The reload makes the next GetSelectedViewport call see the rows written above.
			AvailableViewports.Load();
		}

		/// <summary>
		/// This method sets the active viewport for this document view.
		/// </summary>
		[Obsolete("Use Autodesk.Map.IM.Data.Doc.ViewportList.SetSelectedViewport",true)]
		private void SetNonUserRelevantViewport(Viewport viewport)
		{
			for (int i = Connection.DocumentViewViewports.Count - 1; i >= 0; i--)
			{
				DocumentViewViewport dvvp = Connection.DocumentViewViewports[i];
				if (dvvp.DocumentViewID.Equals(ID))
				{

					if (!dvvp.IsPrivate)
					{
						if (dvvp.Selected)
						{
							if (viewport != null)
							{
								if (viewport != null)
								{
									// In shared mode only the selected shared link for the target
									// viewport survives; other selected shared links of this view
									// are cleared.
									if (viewport.ID.Equals(dvvp.ViewportID))
										continue;
								}
							}
							dvvp.Selected = false;
							dvvp.Update();
						}
						else
						{
							if (viewport != null)
							{
								if (viewport.ID.Equals(dvvp.ViewportID))
								{
									dvvp.Selected = true;
									dvvp.Update();
								}
							}
						}
					}
					else
					{
						// Private links whose viewport does not resolve are left in place here,
						// unlike in the user-relevant path.
						if (dvvp.Viewport != null)
						{
							if (!dvvp.Viewport.IsPrivate)
								Connection.DocumentViewViewports.Remove(dvvp);
							else
							{
								dvvp.Selected = false;
								dvvp.Update();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// This method gets the active viewport for this document view.
		/// </summary>
		[Obsolete("Use Autodesk.Map.IM.Data.Doc.ViewportList.GetSelectedViewport",true)]
		public Viewport GetSelectedViewport(bool userRelevant)
		{

			// Unlike explorer groups, viewports need exactly one selected link. For example, two
			// selected links throw DocumentViewSelectionException instead of picking one.
			ArrayList selected = new ArrayList();

			if (!userRelevant)
			{
				for (int i = 0; i < AvailableNotPrivateViewports.Count; i++)
				{
					DocumentViewViewport dvvp = AvailableNotPrivateViewports[i];
					AddViewport(selected, dvvp);
				}
			}
			else
			{
				for (int i = 0; i < AvailableViewports.Count; i++)
				{
					DocumentViewViewport dvvp = AvailableViewports[i];
					AddViewport(selected, dvvp);
				}
			}
			if (selected.Count > 0)
			{
				if (selected.Count == 1)
				{
					DocumentViewViewport dvvp = selected[0] as DocumentViewViewport;
					return dvvp.Viewport;
				}
				// The exception carries the conflicting links so that its ResetSelection can clear
				// them.
				throw new DocumentViewSelectionException(this, selected, userRelevant);
			}

			return null;
		}

		/// <summary>
		/// This method adds a viewport to an existing collection.
		/// </summary>
		[Obsolete("Use Autodesk.Map.IM.Data.Doc.ViewportList.GetSelectedViewport",true)]
		private void AddViewport(ArrayList list, DocumentViewViewport dvvp)
		{
			// Links whose viewport does not resolve are ignored, so they never count as a
			// selection conflict.
			if (dvvp.Selected && dvvp.Viewport != null)
				if (!list.Contains(dvvp)) list.Add(dvvp);
		}

		/// <summary>
		/// This method resets the selecstion flag of the viewports in the collection.
		/// </summary>
		[Obsolete("Use Autodesk.Map.IM.Data.Doc.ViewportList.ResetSelection",true)]
		internal void ResetSelection(ArrayList list)
		{
			foreach (DocumentViewViewport dvvp in list)
			{
				dvvp.Selected = false;
				dvvp.Update();
			}
			// Both cached lists are reloaded because the cleared links can belong to either the
			// private or the shared set.
			AvailableViewports.Load();
			AvailableNotPrivateViewports.Load();
		}

		#endregion Internal Methods
		#endregion Facilities
	}

	/// <summary>
	/// NOT SUPPORTED IN MAP3D 2013
	/// <p>
	/// Exception class is used when the activation model count for viewports is not valid.
	/// </p>
	/// </summary>
	[Obsolete("Document views are not supported in Map3D 2013 anymore.",false)]
	[Serializable]
	public class DocumentViewSelectionException : IndustryModelException
	{
		private bool userRelevant = false;
		private DocumentView v;
		private ArrayList selectedDocumentViewViewports = new ArrayList();

		internal DocumentViewSelectionException(DocumentView v, ArrayList selectedDocumentViewViewports, bool userRelevant)
			: base("Selection count for viewports is not valid")
		{
			this.v = v;
			// The entries are copied into the exception's own list, so later changes to the
			// caller's list do not affect it.
			this.selectedDocumentViewViewports.AddRange(selectedDocumentViewViewports);
			this.userRelevant = userRelevant;
		}
		/// <summary>
		/// Returns the list of selected viewports.
		/// </summary>
		public ArrayList SelectedDocumentViewViewports
		{
			get { return this.selectedDocumentViewViewports; }
		}

		/// <summary>
		/// Tells if viewports are user relevant (private).
		/// </summary>
		public bool UserRelevant
		{
			get { return this.userRelevant; }
		}

		/// <summary>
		/// This method resets the selecstion flag of the concerned viewports.
		/// </summary>
		[Obsolete("Use Autodesk.Map.IM.Data.Doc.ViewportList.ResetSelection",true)]
		public void ResetSelection()
		{
			// Clears every conflicting link at once, which leaves no viewport selected in either
			// list.
			v.ResetSelection(this.selectedDocumentViewViewports);
		}
	}
}
