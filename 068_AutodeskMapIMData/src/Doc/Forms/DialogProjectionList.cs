using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;
using System;

namespace Autodesk.Map.IM.Data.Doc.Forms
{

    /// <summary>
    /// Meta data list for DialogProjection's
    /// </summary>
    public class DialogProjectionList : MetaDataList<DialogProjection>
    {
        /// <summary>
        /// Name of DB table
        /// </summary>
        public const string TABLE_NAME = "TB_GN_DIALOG_PROJECTION";

        /// <summary>
        ///Supplies a reference to the parent dialog
        /// </summary>
        private readonly Dialog dialog;

        /// <summary>
        /// Created lazily by the Table getter and kept for the list's lifetime.
        /// </summary>
        private DBTable table;

        /// <summary>
        /// Every item the base list creates is bound to this list's dialog.
        /// </summary>
        internal DialogProjectionList(Dialog dialog)
            : base(() => new DialogProjection(dialog))
        {
            // The lambda passed to the base only captures the dialog, so this check still runs
            // before any item is built.
            if (dialog == null) throw new ArgumentNullException("dialog");
            this.dialog = dialog;
        }

        public TBConnection Connection
        {
            get { return dialog.Connection; }
        }

        protected override Table Table
        {
            get
            {
                // Builds the table on first access and returns the same instance afterwards.
                if (table == null)
                {
                    table = new DBTable(Connection, TABLE_NAME);
                    return table;
                }
                else
                {
                    return table;
                }
            }
        }

        /// <summary>
        /// Loads only projections whose DIALOG_ID matches the parent dialog's ID.
        /// </summary>
        protected override Condition GetFilterCondition(QTable table, params QTable[] joinTables)
        {
            QField f_dialogID = new QField(table, DialogProjection.ATTR_DIALOG_ID);
            return (f_dialogID == dialog.ID);
        }

        /// <summary>
        /// Gets the DialogProjection at the specified index. WARNING: DialogProjection are not guaranteed to be in a specific order
        /// when requested in this way!
        /// </summary>
        /// <param name="index">The index of DialogProjection to retrieve</param>
        public DialogProjection this[int index]
        {
            [DelegationMethod]
            get { return GetItemByIndex(index); }
        }

        /// <summary>
        /// Gets the DialogProjection with a specific ID, if the given ID is in the list
        /// </summary>
        /// <param name="ID">The ID of the DialogProjection to retrieve</param>
        /// <returns>The DialogProjection with a given ID, or null if not found</returns>
        public DialogProjection this[long ID]
        {
            get
            {
                DialogProjection field;
                // Uses the unique ID index; an absent ID gives null.
                if (TryGetWithIndex(DialogProjection.ATTR_ID, ID, out field))
                    return field;
                else
                    return null;
            }
        }

        /// <summary>
        /// Gets the DialogProjection with a specific projection name, if the given name is in the list
        /// </summary>
        /// <param name="projectionName">The name of the projection to retrieve</param>
        /// <returns>The projection with a given name, or null if not found</returns>
        public DialogProjection this[string projectionName]
        {
            get
            {
                // Names are compared in upper case on both sides, so the lookup ignores case. A
                // null argument throws here.
                projectionName = projectionName.ToUpper();
                // Linear scan in list order; when several names match, the first one found wins,
                // and the list order is not fixed.
                foreach (DialogProjection field in this)
                    if (field.ProjectionName != null && field.ProjectionName.ToUpper() == projectionName)
                        return field;
                return null;
            }
        }
  
    }
}
