using System;
using Autodesk.Map.IM.Data.DAL;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Base functionality for all meta tables.
    /// </summary>
    public abstract class MetaTable
    {
        #region Fields

        [NotNull]
        private readonly TBConnection mConnection;

        #endregion

        #region Constructors

        internal MetaTable([NotNull] TBConnection tbConnection)
        {
            if (tbConnection == null)
            {
                throw new ArgumentNullException("tbConnection");
            }

            // The connection must be open when the table is constructed. Whether it stays open
            // later is not checked.
            if (!tbConnection.IsOpen)
            {
                throw new ArgumentException("The connection must be open.", "tbConnection");
            }
            mConnection = tbConnection;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Load the schema from the persistent storage.
        /// </summary>
        public void Load()
        {
            // The order matters: Loading fires before the cache is cleared, Cleared fires while it
            // is empty, and Loaded fires once it is refilled.
            mConnection.OnMetaTablesLoading(EventArgs.Empty);
            ClearSimple();
            mConnection.OnMetaTablesCleared(EventArgs.Empty);
            // false marks a load of this table on its own, not part of loading all metadata.
            LoadSimple(false);
            mConnection.OnMetaTablesLoaded(EventArgs.Empty);
        }

        #endregion

        #region Abstract Methods

        /// <summary>
        /// Load the schema from the persistent storage.
        /// </summary>
        /// <param name="allMetaDataLoading"></param>
        internal abstract void LoadSimple(bool allMetaDataLoading);

        /// <summary>
        /// Remove all registered schemata from the cache.
        /// </summary>
        internal abstract void ClearSimple();

        #endregion

        #region Protected Properties

        /// <summary>
        /// Gets the tbconnection
        /// </summary>
        [NotNull]
        protected internal TBConnection TBConnection
        {
            get { return mConnection; }
        }

        #endregion
    }
}
