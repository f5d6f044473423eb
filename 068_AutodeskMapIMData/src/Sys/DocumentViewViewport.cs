/*
 * Wraps one row of TB_DOCUMENT_VIEW_VIEWPORT, which links a document view to a viewport with an
 * optional owning user and a selected flag. Each property reads or writes a named column of the
 * inherited row. DocumentView and Viewport resolve the linked objects through the connection's
 * lists. Update writes the row through the connection's DocumentViewViewports table and raises
 * that collection's update events around the write.
 */
using System;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Events;

#pragma warning disable CS0618

namespace Autodesk.Map.IM.Data.Sys
{
    /// <summary>
    /// The Obsolete attribute has its error flag set, so code that references this type does not
    /// compile.
    /// </summary>
    [Obsolete("Use Autodesk.Map.IM.Data.Doc.ViewportView", true)]
    public class DocumentViewViewport : SysMetaTableRow
	{
        /// <summary>
        /// Wraps a row that has already been read from the table.
        /// </summary>
        internal DocumentViewViewport(SysConnection connection, Row row) : base(connection, row)
        {
        }

        /// <summary>
        /// New entries default to not selected.
        /// </summary>
        public DocumentViewViewport(SysConnection connection, Guid documentViewID, Guid viewportID, Guid userID) : this(connection, documentViewID, viewportID, userID, false)
        {
        }

        /// <summary>
        /// The new row is created against connection.DocumentViewViewports.Table, so that
        /// collection must exist on the connection before this runs.
        /// </summary>
        public DocumentViewViewport(SysConnection connection, Guid documentViewID, Guid viewportID, Guid userID, Boolean selected) : base(connection, connection.DocumentViewViewports.Table)
        {
            this.DocumentViewID = documentViewID;
            this.ViewportID = viewportID;
            this.Selected = selected;
            this.UserID = userID;
        }

        #region Properties

        [AttributeValidationRule("TB_DOCUMENT_VIEW_VIEWPORT", "VIEWPORT_ID")]
        public Guid ViewportID
        {
            get
            {
                return myRow.Attributes.Get("VIEWPORT_ID").ValueGuid;
            }
            set
            {
                myRow.Attributes.Get("VIEWPORT_ID").Value = value;
            }
        }

        [AttributeValidationRule("TB_DOCUMENT_VIEW_VIEWPORT", "DOCUMENT_VIEW_ID")]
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

        [AttributeValidationRule("TB_DOCUMENT_VIEW_VIEWPORT", "SELECTED")]
        internal Boolean Selected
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

        [AttributeValidationRule("TB_DOCUMENT_VIEW_VIEWPORT", "USER_ID")]
        public Guid UserID
        {
            get
            {
                // A database null in USER_ID reads as Guid.Empty, which IsPrivate treats as
                // public.
                return myRow.Attributes.IsDBNull("USER_ID") ? System.Guid.Empty : myRow.Attributes.Get("USER_ID").ValueGuid;
            }
            set
            {
                myRow.Attributes.Get("USER_ID").Value = value;
            }
        }

        /// <summary>
        ///	Dit is een read-Only Property om te kijken of het een priv?DocumentViewViewport is.
        /// </summary>
        public Boolean IsPrivate
        {
            get
            {
                // An entry is private exactly when its user ID is not empty; assigning Guid.Empty
                // makes it public again.
                return !this.UserID.Equals(System.Guid.Empty);
            }
        }

        /// <summary>
        /// Get associated DocumentView.
        /// </summary>
        public DocumentView DocumentView
        {
            // Looked up by ID on every access; nothing is cached.
            get { return Connection.DocumentViews[DocumentViewID]; }
        }

        /// <summary>
        /// Get associated Viewport.
        /// </summary>
        public Viewport Viewport
        {
            get { return Connection.Viewports[ViewportID]; }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Update record in SysDB.
        /// </summary>
        public override Boolean Update()
        {
            // An unmodified entry reports success without touching the table or raising any event.
            if (!this.Modified) return true;

            DocumentViewViewportCancelEventArgs args = new DocumentViewViewportCancelEventArgs(this);
            // A handler can veto through Cancel; UpdatingCanceled is then raised and false is
            // returned.
            Connection.DocumentViewViewports.OnUpdating(args);
            if (!args.Cancel)
            {
                // Modified is cleared and Updated raised only after UpdateRow succeeds. A failed
                // write returns false and leaves Modified set.
                if (Connection.DocumentViewViewports.Table.UpdateRow(ref myRow))
                {
                    Modified = false;
                    Connection.DocumentViewViewports.OnUpdated(new DocumentViewViewportEventArgs(this));
                    return true;
                }
            }
            else
            {
                Connection.DocumentViewViewports.OnUpdatingCanceled(new DocumentViewViewportEventArgs(this));
            }
            return false;
        }
        #endregion
    }
}
