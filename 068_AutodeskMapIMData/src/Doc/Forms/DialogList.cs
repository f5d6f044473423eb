using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Doc.Forms
{
    /// <summary>
    /// The generic form dialogs of a document (TB_GN_DIALOG), with their dialog bars.
    /// </summary>
    public class DialogList : MetaDataList<Dialog>
    {
        public const string TABLE_NAME = "TB_GN_DIALOG";

        private readonly TBConnection connection;
        private DBTable table;
        private DialogBarList dialogBars;

        public DialogList([NotNull] TBConnection connection)
            : base(() => new Dialog(connection))
        {
            if (connection == null) throw new ArgumentNullException("connection");
            this.connection = connection;
        }

        [NotNull]
        public TBConnection Connection
        {
            get { return connection; }
        }

        protected override Table Table
        {
            get { return table ?? (table = new DBTable(connection, TABLE_NAME)); }
        }

        /// <summary>The dialog bars (tool bars) the dialogs use.</summary>
        [NotNull]
        public DialogBarList DialogBars
        {
            get { return dialogBars ?? (dialogBars = new DialogBarList(this)); }
        }

        public Dialog this[long id]
        {
            get
            {
                Dialog result;
                return TryGetWithIndex("ID", id, out result) ? result : null;
            }
        }

        /// <summary>The dialogs of that name (several layouts may share a name).</summary>
        [NotNull]
        public ICollection<Dialog> this[[NotNull] string dialogName]
        {
            get
            {
                ICollection<Dialog> result;
                return TryGetWithIndex("DIALOGNAME", dialogName, out result) ? result : new List<Dialog>();
            }
        }

        /// <summary>
        /// Removes the dialog of that id from the list and its table. With resetList false a
        /// caller batches several removals and resets the list once.
        /// </summary>
        public void Remove(long id, bool resetList)
        {
            Dialog dialog = this[id];
            if (dialog is not null)
            {
                Remove(dialog);
            }
            if (resetList)
            {
                Reset();
            }
        }

        /// <summary>
        /// Creates a dialog with its default parts and adds it to the list.
        /// </summary>
        /// <exception cref="ArgumentException">A dialog of that name exists.</exception>
        public Dialog CreateDialog([NotNull] string dialogName, [CanBeNull] string dialogLayoutName)
        {
            return Dialog.CreateDialog(dialogName, dialogLayoutName, connection, this);
        }

        internal void AddDialog([NotNull] Dialog dialog)
        {
            Add(dialog);
        }

        /// <summary>
        /// True if the document has a dialog of that name.
        /// </summary>
        public static bool DialogExists([NotNull] string dialogName, [NotNull] TBConnection connection)
        {
            if (dialogName == null) throw new ArgumentNullException("dialogName");
            if (connection == null) throw new ArgumentNullException("connection");
            var dialogs = new QTable(TABLE_NAME);
            var query = new Query().Select(Expression.Count).From(dialogs).Where(new QField(dialogs, "DIALOGNAME") == (object)dialogName);
            return query.Execute(connection).First().GetInt64(0, 0L) > 0;
        }
    }
}
