using Autodesk.Map.IM.Data.MetaData;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data.Sys;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Doc
{
    /// <summary>
    /// Defines the list of viewports.
    /// </summary>
    public class ViewportList : MetaDataList<Viewport>
    {
        #region Constants

        /// <summary>
        /// The name of the TB_VIEWPORT table.
        /// </summary>
        public const string TABLE_NAME = "TB_VIEWPORT";

        #endregion

        #region Fields

        /// <summary>
        /// The tb connection.
        /// </summary>
        private readonly TBConnection connection;

        /// <summary>
        /// The table.
        /// </summary>
        private DBTable table;

        /// <summary>
        /// The viewport view list.
        /// </summary>
        private ViewportViewList viewportViewList;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of <see cref="ViewportList"/>.
        /// </summary>
        /// <param name="connection">The tb connection.</param>
        public ViewportList([NotNull] TBConnection connection)
            : base(() => new Viewport())
        {
            // The connection supplies both the table and the selected user used by the filters
            // below.
            if (connection == null) throw new ArgumentNullException("connection");
            this.connection = connection;
        }

        #endregion

        #region Implementation (MetaDataList<Viewport>)

        /// <summary>
        /// Gets the table.
        /// </summary>
        protected override Table Table
        {
            // The table is created on first access and then reused for the life of this list.
            get { return table ?? (this.table = new DBTable(connection, TABLE_NAME)); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Get user relevant viewports.
        /// </summary>
        /// <returns>
        /// All viewports to a list.
        /// </returns>
        /// <remarks>
        /// All public viewports are relevant.
        /// All private viewports are relevant for the current user.
        /// If no user is selected just public viewports will be returned.
        /// </remarks>
        [NotNull]
        public ICollection<Viewport> GetPrivateViewports()
        {
            // Without a selected user, the result is the same as GetNonPrivateViewports.
            User user = this.connection.TBSysConnection.SelectedUser;
            if (null == user)
            {
                // No user selected => deliver all public viewports.
                return this.GetNonPrivateViewports();
            }
            ICollection<Viewport> userRelevantViewports = new List<Viewport>();
            foreach (Viewport viewport in this)
            {
                // Private viewports that belong to other users are left out. Each call scans every
                // row and returns a new list.
                if (viewport.UserId == Guid.Empty ||
                    viewport.UserId == user.ID)
                {
                    userRelevantViewports.Add(viewport);
                }
            }
            return userRelevantViewports;
        }

        /// <summary>
        /// Get public viewports.
        /// </summary>
        /// <returns>
        /// All public viewports to a list.
        /// </returns>
        [NotNull]
        public ICollection<Viewport> GetNonPrivateViewports()
        {
            ICollection<Viewport> publicViewports = new List<Viewport>();
            foreach (Viewport viewport in this)
            {
                if (viewport.UserId == Guid.Empty)
                {
                    publicViewports.Add(viewport);
                }
            }
            return publicViewports;
        }

        /// <summary>
        /// Gets the selected viewport.
        /// </summary>
        /// <param name="userRelevant">
        /// <c>true</c> to get the selected user relevant viewport,
        /// <c>false</c> to get the selected public viewport.
        /// </param>
        /// <returns>
        /// The selected viewport, <c>null</c> if no selected viewport is found.
        /// </returns>
        /// <remarks>
        /// The hair in here: Due to the fact, that public viewports can be selected by
        /// one administrator and get a private one for it by a other administrator,
        /// there could be the situation where two viewports are selected.
        /// Because of this situation, there is an additional ordering in the index for
        /// the view: <c>selected, user_id, viewport_id</c>. This order causes sorting
        /// the selected view's by user_id (with "empty" user_id's at the begin).
        /// By this, the last view in the cursor is
        /// the most concrete one: the private one. If there is just the public view selected,
        /// it will be retured too as there is just a single view.
        /// </remarks>
        [CanBeNull]
        public Viewport GetSelectedViewport(bool userRelevant)
        {
            // Get all viewports:
            ICollection<ViewportView> selectedViewportViews =
                userRelevant ?
                    this.ViewportViews.GetPrivateViewportViews() :
                    this.ViewportViews.GetNonPrivateViewportViews();
            // Without a private hit the loop keeps overwriting result, so the last selected public
            // view wins. For example, with selected public views for A and then B, the result is
            // B.
            Viewport result = null;

            // Get the last viewport of all is selected
            // (The for each loop makes this automatically by the sorting of the rowset)
            foreach (ViewportView viewportView in selectedViewportViews)
            {
                if (viewportView.Selected)
                {
                    // The viewport indexer returns null for an unknown id, so result can be null
                    // even when a view is selected.
                    result = this[viewportView.ViewportId];
                    // A selected private view ends the search at once, ahead of any public
                    // selection.
                    if (viewportView.IsPrivate)
                    {
                        // This is the most concrete thing anyway, so quit..
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Sets the selected viewport.
        /// </summary>
        /// <param name="viewport">The viewport. Can be null.</param>
        /// <param name="userRelevant">
        /// <c>true</c> to set the selected user relevant viewport,
        /// <c>false</c> to set the selected public viewport.
        /// </param>
        public void SetSelectedViewport([CanBeNull] Viewport viewport, bool userRelevant)
        {
            // The SelectedViewport property always takes the user-relevant path.
            if (userRelevant)
            {
                this.SetUserRelevantViewport(viewport);
            }
            else
            {
                this.SetNonUserRelevantViewport(viewport);
            }
        }

        /// <summary>
        /// Sets the user relevant viewport.
        /// </summary>
        /// <param name="viewport">The viewport.</param>
        private void SetUserRelevantViewport([CanBeNull] Viewport viewport)
        {
            // Remove the most concrete one:
            foreach (ViewportView viewportView in this.ViewportViews.GetPrivateViewportViews().ToList())
            {
                if (viewportView.IsPrivate)
                {
                    this.ViewportViews.Remove(viewportView);
                }
            }

            // With the private views gone, SelectedViewport now reflects only the public
            // selection. It is queried again on each access here.
            if (this.SelectedViewport != null &&
                viewport != null)
            {
                // When the requested viewport already is the public selection, no private view is
                // needed.
                if (viewport.ID.Equals(this.SelectedViewport.ID))
                {
                    // Selected viewport already there.
                    return;
                }
            }
            else
            {
                // When there is no public selection and none is requested, nothing is added
                // either.
                if (this.SelectedViewport == null &&
                    viewport == null)
                {
                    // Selected viewport already there.
                    return;
                }
            }

            // These adds need a selected user on the connection, since the user id comes from
            // SelectedUser.
            if (this.SelectedViewport != null)
            {
                // Unselect the selected view:
                this.ViewportViews.Add(new ViewportView(this.SelectedViewport.ID, false,
                                                        this.connection.TBSysConnection.SelectedUser.ID));
            }
            // A selected private view takes precedence in GetSelectedViewport, which stops at the
            // first selected private view.
            if (viewport != null)
            {
                // Set a new viewport:
                this.ViewportViews.Add(new ViewportView(viewport.ID, true, connection.TBSysConnection.SelectedUser.ID));
            }
        }

        /// <summary>
        /// Sets the non user relevant viewport.
        /// </summary>
        /// <param name="viewport">The viewport.</param>
        private void SetNonUserRelevantViewport([CanBeNull] Viewport viewport)
        {
            // Loop all public views:
            // Be aware to cast the data to an array as the invalidation also NEEDS
            // to iterate over all items. Otherwise an exception is thrown that the table has been modified
            // during enumeration.
            foreach (ViewportView viewportView in this.ViewportViews.GetNonPrivateViewportViews().ToList())
            {
                if (viewportView.IsPrivate == false) // Just to be sure:
                {
                    // Check if actual selected viewport is the wanted one:
                    if (viewportView.Selected)
                    {
                        // With a null viewport every selected public view is deselected, leaving
                        // no public selection.
                        if (viewport != null)
                        {
                            if (viewport != null && viewport.ID.Equals(viewportView.ViewportId))
                            {
                                // Okay, be on with it..
                                continue;
                            }
                        }
                        // Actual selected viewport is not the wanted, so switch the selected flag
                        // to false:
                        viewportView.Selected = false;
                        // Each change is saved immediately, row by row. Afterwards at most the
                        // target viewport stays selected among public views.
                        viewportView.Update();
                    }
                    else
                    {
                        // Check if the actual viewport is the selected one:
                        if (viewport != null && viewport.ID.Equals(viewportView.ViewportId))
                        {
                            // Set the flag:
                            viewportView.Selected = true;
                            // Only an existing public view is flagged. If the target has no public
                            // view row, none is created and no public viewport ends up selected.
                            viewportView.Update();
                        }
                    }
                }
                else
                {
                    // Get viewport:
                    Viewport currentViewport = this[viewportView.ViewportId];
                    if (currentViewport.IsPrivate == false)
                    {
                        // The viewport is not a private one, so delete the view:
                        ViewportViews.Remove(viewportView);
                    }
                    else if (viewportView.Selected)
                    {
                        // Disable selection.
                        viewportView.Selected = false;
                        viewportView.Update();
                    }
                }
            }
        }

        /// <summary>
        /// Sets all "selected" fields within the view table to <c>false</c>.
        /// </summary>
        public void ResetSelection()
        {
            // Iterate over the result:
            foreach (ViewportView viewportView in ViewportViews.ToList())
            {
                // Check the selection state of the current result:
                if (viewportView.Selected)
                {
                    // Disable the state.
                    viewportView.Selected = false;
                    // This covers every view row, public and private, of every user, not only
                    // those of the selected user.
                    viewportView.Update();
                }
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the selected viewport.
        /// </summary>
        /// <value>The selected viewport.</value>
        [CanBeNull]
        public Viewport SelectedViewport
        {
            get
            {
                // Each read runs a new query; the result is not cached.
                return GetSelectedViewport(true);
            }
            set
            {
                SetSelectedViewport(value, true);
            }
        }

        /// <summary>
        /// Gets the viewport views.
        /// </summary>
        /// <value>The viewport views.</value>
        [NotNull]
        public ViewportViewList ViewportViews
        {
            get
            {
                // Created on first access, sharing this list's connection.
                if (null == this.viewportViewList)
                {
                    this.viewportViewList =
                        new ViewportViewList(this.connection);
                }
                return viewportViewList;
            }
        }

        #endregion

        #region Public Indexer

        /// <summary>
        /// Gets the viewport with the specified identification value.
        /// </summary>
        /// <value>The viewport.</value>
        public Viewport this[Guid Id]
        {
            get
            {
                Viewport result;
                // The lookup uses the unique ID index. An unknown id gives null instead of
                // throwing.
                if (TryGetWithIndex("ID", Id, out result))
                {
                    return result;
                }
                return null;
            }
        }

        #endregion
    }
}
