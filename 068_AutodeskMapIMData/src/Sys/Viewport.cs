/*
 * Wraps one TB_VIEWPORT row as a viewport with a name, geometry, owning user and four
 * position-finder keys, each property reading or writing the row attribute directly. A user ID of
 * Guid.Empty marks a public viewport, which drives IsPrivate, ToString and MakePublic. The
 * associated document-view entries load lazily on first access to DocumentViews. Both constructors
 * subscribe to the connection's document-view-viewport Added and Removed events so that an already
 * loaded list is reloaded when an entry for this viewport changes. MakePublic clears the owner on
 * the viewport and on each of its document-view entries and saves every one.
 */
using System;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Graphic;
using Row = Autodesk.Map.IM.Data.Row;

namespace Autodesk.Map.IM.Data.Sys
{
    /// <summary>
    /// The true flag makes any use of this type a compile error rather than a warning.
    /// </summary>
    [Obsolete("Use Autodesk.Map.IM.Data.Doc.Viewport", true)]
    public class Viewport : SysMetaTableRow
    {
        // lazy loading stuff
        private DocumentViewViewports _dvvps;

        public Viewport(SysConnection connection, Row row)
            : base(connection, row)
        {
            // need to update DocumentViews when one of them changes
            Connection.DocumentViewViewports.Added += DocumentViewViewports_Changed;
            Connection.DocumentViewViewports.Removed += DocumentViewViewports_Changed;
        }

        /// <summary>
        /// Builds a viewport on a new row of the connection's viewport table; it is not stored
        /// until inserted through the viewport collection.
        /// </summary>
        public Viewport(SysConnection connection, String name, Geometry geometry, Guid userID)
            : base(connection, connection.Viewports.Table)
        {
            Name = name;
            Geometry = geometry;
            UserID = userID;

            // need to update DocumentViews when one of them changes
            Connection.DocumentViewViewports.Added += DocumentViewViewports_Changed;
            Connection.DocumentViewViewports.Removed += DocumentViewViewports_Changed;
        }

        [AttributeValidationRule("TB_VIEWPORT", "NAME")]
        public String Name
        {
            get
            {
                return myRow.Attributes.Get("NAME").ValueString;
            }

            set
            {
                myRow.Attributes.Get("NAME").Value = value;
            }
        }

        /// <summary>
        /// The getter reads the row's Geometry, while the setter writes the GEOM attribute.
        /// </summary>
        public Geometry Geometry
        {
            get
            {
                return myRow.Geometry;
            }

            set
            {
                myRow.Attributes.Get("GEOM").Value = value;
                // The row is flagged as having its geometry read together with the new value.
                myRow.GeometryRead = true;
            }
        }

        [AttributeValidationRule("TB_VIEWPORT", "USER_ID")]
        public Guid UserID
        {
            get
            {
                // A database NULL owner maps to Guid.Empty, which IsPrivate treats as public.
                if (myRow.Attributes.IsDBNull("USER_ID"))
                {
                    return Guid.Empty;
                }

                return myRow.Attributes.Get("USER_ID").ValueGuid;
            }

            set
            {
                myRow.Attributes.Get("USER_ID").Value = value;
            }
        }

        [AttributeValidationRule("TB_VIEWPORT", "POSITION_FINDER_ID")]
        public Int64 PositionFinderID
        {
            get
            {
                if (myRow.Attributes.IsDBNull("POSITION_FINDER_ID"))
                {
                    // A NULL finder ID is reported as -1.
                    return -1;
                }

                return myRow.Attributes.Get("POSITION_FINDER_ID").ValueLong;
            }

            set
            {
                myRow.Attributes.Get("POSITION_FINDER_ID").Value = value;
            }
        }

        [AttributeValidationRule("TB_VIEWPORT", "POSITION_FINDER_KEY_1")]
        public String PositionFinderKey1
        {
            get
            {
                // A NULL key is returned as null rather than as a string read from the attribute.
                if (myRow.Attributes.IsDBNull("POSITION_FINDER_KEY_1"))
                {
                    return null;
                }

                return myRow.Attributes.Get("POSITION_FINDER_KEY_1").ValueString;
            }

            set
            {
                myRow.Attributes.Get("POSITION_FINDER_KEY_1").Value = value;
            }
        }

        [AttributeValidationRule("TB_VIEWPORT", "POSITION_FINDER_KEY_2")]
        public String PositionFinderKey2
        {
            get
            {
                if (myRow.Attributes.IsDBNull("POSITION_FINDER_KEY_2"))
                {
                    return null;
                }

                return myRow.Attributes.Get("POSITION_FINDER_KEY_2").ValueString;
            }

            set
            {
                myRow.Attributes.Get("POSITION_FINDER_KEY_2").Value = value;
            }
        }

        [AttributeValidationRule("TB_VIEWPORT", "POSITION_FINDER_KEY_3")]
        public String PositionFinderKey3
        {
            get
            {
                if (myRow.Attributes.IsDBNull("POSITION_FINDER_KEY_3"))
                {
                    return null;
                }

                return myRow.Attributes.Get("POSITION_FINDER_KEY_3").ValueString;
            }

            set
            {
                myRow.Attributes.Get("POSITION_FINDER_KEY_3").Value = value;
            }
        }

        [AttributeValidationRule("TB_VIEWPORT", "POSITION_FINDER_KEY_4")]
        public String PositionFinderKey4
        {
            get
            {
                if (myRow.Attributes.IsDBNull("POSITION_FINDER_KEY_4"))
                {
                    return null;
                }

                return myRow.Attributes.Get("POSITION_FINDER_KEY_4").ValueString;
            }

            set
            {
                myRow.Attributes.Get("POSITION_FINDER_KEY_4").Value = value;
            }
        }

        /// <summary>
        /// Property retrieving true if Viewport is owned by a particular user and false if it is
        /// a public Viewport.
        /// </summary>
        public Boolean IsPrivate
        {
            get
            {
                return !UserID.Equals(Guid.Empty);
            }
        }

        /// <summary>
        /// List with associated DocumentViews. Data won't be loaded until this
        /// method is called for the first time.
        /// </summary>
        public DocumentViewViewports DocumentViews
        {
            get
            {
                // The first access creates and loads the list; later accesses reuse it until the
                // change handler reloads it.
                if (_dvvps == null)
                {
                    _dvvps = new DocumentViewViewports(this);
                    _dvvps.Load();
                }
                return _dvvps;
            }
        }

        /// <summary>
        /// ToString implementation
        /// </summary>
        /// <returns>The name including a mark '*' for PrivateViewports</returns>
        public override String ToString()
        {
            // Private viewports show with a trailing asterisk, e.g. "North*".
            if (IsPrivate)
            {
                return Name + "*";
            }
            else
            {
                return Name;
            }
        }

        /// <summary>
        /// Gives this viewport back to public access.
        /// If this viewport is actually a public one, nothing happens.
        /// If this viewport is shown in the user's current workspace and is
        /// not selected, it will be removed from DocumentViews.
        /// Considering that viewport is deleted, this will only work for administrative users
        /// </summary>
        public void MakePublic()
        {
            if (IsPrivate)
            {
                // The owner is cleared and saved on the viewport before its document-view entries
                // are touched.
                UserID = Guid.Empty;
                Update();

                // Reading DocumentViews here loads the entries if they were not yet loaded.
                foreach (DocumentViewViewport dvvp in DocumentViews)
                {
                    if (dvvp.Selected)
                    {
                        dvvp.Selected = false;
                    }

                    // Each entry is deselected if selected, made public and saved individually.
                    dvvp.UserID = Guid.Empty;
                    dvvp.Update();
                }
            }
        }

        /// <summary>
        /// Updates the list of associated document views.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DocumentViewViewports_Changed(object sender, DocumentViewViewportEventArgs e)
        {
            // Events for other viewports are ignored.
            if (e.DocumentViewViewport.ViewportID.Equals(ID))
            {
                // An unloaded list is left alone, so the event does not trigger the first load.
                if (_dvvps != null)
                {
                    DocumentViews.Load();
                }
            }
        }
    }
}
