using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    ///     A collection of <see cref="LabelDef">LabelDef</see> objects.
    /// </summary>
    public class LabelDefs : MetaDataList<LabelDef>
    {
        #region Constants

        public const String TABLE_NAME = "TB_LABEL_DEF";

        #endregion Constants

        #region Fields

        private Table _table;
        private TBConnection _tbConnection;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="tbConnection"></param>
        public LabelDefs([NotNull]TBConnection tbConnection) : base(() => new LabelDef(tbConnection))
        {
            // The base class factory lambda already captured tbConnection. This check still throws
            // before any field is set.
            if (tbConnection == null)
            {
                throw new ArgumentNullException("tbConnection");
            }
            _tbConnection = tbConnection;
        }

        #endregion Constructors

        #region Properties

        [NotNull]
        protected override Table Table
        {
            get
            {
                // The table is created on first access and the same instance is reused after that.
                if (_table == null)
                {
                    _table = new DBTable(_tbConnection, TABLE_NAME);
                }
                return _table;
            }
        }

        #endregion

        #region Local Methods

        protected override void InsertInDatabase(LabelDef entry)
        {
            // Each database operation builds a fresh provider object around the entry rather than
            // using the entry's own.
            var ild = Factory.GetInstance(_tbConnection).CreateLabelDef(_tbConnection, entry);
            ild.Create();
        }

        protected override void UpdateInDatabase(LabelDef entry)
        {
            var ild = Factory.GetInstance(_tbConnection).CreateLabelDef(_tbConnection, entry);
            ild.Update();
        }

        protected override void DeleteFromDatabase(LabelDef entry)
        {
            var ild = Factory.GetInstance(_tbConnection).CreateLabelDef(_tbConnection, entry);
            ild.Drop();
            // The connection's label definition list is reset after the row is dropped, so its
            // cache does not keep the removed entry.
            _tbConnection.LabelDefs.Reset();
        }

        #endregion Local Methods

        #region Public Methods

        /// <summary>
        ///     Remove the given LabelDef from the database and the indexes.
        /// </summary>
        /// <param name="ldID">The LabelDef to remove.</param>
        public new void Remove(long ldID)
        {
            // this[ldID] returns null for an unknown ID, and that null is what gets passed to
            // Remove.
            Remove(this[ldID]);
        }

        /// <summary>
        ///     Determines if a LabelDef with the given ID exists.
        /// </summary>
        /// <param name="ldID">The ID of the LabelDef to check for.</param>
        /// <returns>True if a LabelDef with the given ID is found, false otherwise.</returns>
        public bool Contains(long ldID)
        {
            LabelDef ld = null;
            return TryGetWithIndex("ID", ldID, out ld);
        }

        public LabelDef Add(long labelID, String name, String selectStatement)
        {
            var ld = new LabelDef(_tbConnection, labelID, name, selectStatement);
            Add(ld);
            // Returns the entry looked up again by its new ID in the collection, not the ld
            // variable itself.
            return this[ld.ID];
        }

        public LabelDef Add(long labelID, String name, String selectStatement, bool useIDGreaterThan10000)
        {
            var ld = new LabelDef(_tbConnection, labelID, name, selectStatement, useIDGreaterThan10000);
            Add(ld);
            return this[ld.ID];
        }

        #endregion Public Methods

        #region Indexers

        public LabelDef this[int index]
        {
            get
            {
                LabelDef label;
                TryGetItemByIndex(index, out label);
                return label;
            }
        }

        /// <summary>
        ///     Indexer for accessing a LabelDef object by ID.
        /// </summary>
        /// <returns>
        ///     The LabelDef instance for the given id, or null if not found.
        /// </returns>
        public LabelDef this[long ldID]
        {
            get
            {
                LabelDef ld;
                TryGetWithIndex("ID", ldID, out ld);
                return ld;
            }
        }

        /// <summary>
        ///     Indexer for accessing a LabelDef object by name.
        /// </summary>
        /// <returns>
        ///     The LabelDef instance for the given name, or null if not found.
        ///     The result is a collection, because the LabelDef.Name does not have to be UNIQUE.
        /// </returns>
        public ICollection<LabelDef> this[String name]
        {
            get
            {
                ICollection<LabelDef> defs;
                // The NAME index is not unique, so the lookup yields a collection. It is null when
                // nothing matches.
                TryGetWithIndex("NAME", name, out defs);
                return defs;
            }
        }

        public ICollection<LabelDef> GetAll(long labelID)
        {
            ICollection<LabelDef> labeldefs = null;
            // Returns an empty list rather than null when the label has no definitions.
            if (!TryGetWithIndex("LABEL_ID", labelID, out labeldefs))
            {
                labeldefs = new List<LabelDef>();
            }
            return labeldefs;
        }

        #endregion Indexers

        #region Misc

        public long GetNextID()
        {
            // Uses the two-argument GetNextID, without the UseIDGreaterThan10000 mode that the
            // constructors pass.
            return _tbConnection.GetNextID(TABLE_NAME, LabelDef.ATTR_ID);
        }

        #endregion Misc
    }
}
