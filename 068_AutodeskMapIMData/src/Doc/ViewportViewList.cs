using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Doc
{
    /// <summary>
    /// Defines the list of viewport views.
    /// </summary>
    public class ViewportViewList : MetaDataList<ViewportView>
    {
        #region Constants

        /// <summary>
        /// The name of the TB_VIEWPORT_VIEW table.
        /// </summary>
        public const string TABLE_NAME = "TB_VIEWPORT_VIEW";

        #endregion

        #region Fields

        /// <summary>
        /// The connection.
        /// </summary>
        private readonly TBConnection connection;

        /// <summary>
        /// The table.
        /// </summary>
        private DBTable table;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of <see cref="ViewportViewList"/>.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public ViewportViewList([NotNull] TBConnection connection)
            : base(() => new ViewportView())
        {
            // The connection is needed for the table and for SelectedUser in
            // GetPrivateViewportViews.
            if (connection == null) throw new ArgumentNullException("connection");
            this.connection = connection;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the table.
        /// </summary>
        [NotNull]
        protected override Table Table
        {
            // Created on first access and reused afterwards.
            get { return table ?? (this.table = new DBTable(connection, TABLE_NAME)); }
        }

        /// <summary>
        /// Gets the viewport view with the specified viewport id.
        /// </summary>
        /// <value>The viewport view.</value>
        [NotNull]
        public ICollection<ViewportView> this[Guid viewportId]
        {
            get
            {
                ICollection<ViewportView> viewportViews;
                // The non-unique index yields every view of the viewport. On a miss a fresh empty
                // list is returned, never null; adding to it does not change the table.
                if (!this.TryGetWithIndex("VIEWPORT_ID", viewportId, out viewportViews))
                {
                    viewportViews = new List<ViewportView>();
                }

                return viewportViews;
            }
        }

        #endregion

        /// <summary>
        /// Get user relevant viewports.
        /// </summary>
        /// <returns>All viewports to a list.</returns>
        /// <remarks>
        /// All public viewports are relevant.
        /// All private viewports are relevant for the current user.
        /// If no user is selected only all public viewports will be returned.
        /// </remarks>
        [NotNull]
        public ICollection<ViewportView> GetPrivateViewportViews()
        {
            // Without a selected user only public views are returned.
            Sys.User user = this.connection.TBSysConnection.SelectedUser;
            if (null == user)
            {
                // No user selected => deliver all public viewports.
                return this.GetNonPrivateViewportViews();
            }
            ICollection<ViewportView> userRelevantViewports = new List<ViewportView>();
            // Each call scans every row and returns a new list, so callers may remove rows while
            // iterating the result.
            foreach (ViewportView viewport in this)
            {
                // Public viewports (UserID = empty) and viewports for the current user will be delivered.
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
        /// <returns>All public viewports to a list.</returns>
        [NotNull]
        public ICollection<ViewportView> GetNonPrivateViewportViews()
        {
            ICollection<ViewportView> publicViewports = new List<ViewportView>();
            foreach (ViewportView viewport in this)
            {
                if (viewport.UserId == Guid.Empty)
                {
                    publicViewports.Add(viewport);
                }
            }
            return publicViewports;
        }
    }
}
