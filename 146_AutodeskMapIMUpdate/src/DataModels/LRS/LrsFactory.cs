using System;

using JetBrains.Annotations;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Lrs;

namespace Autodesk.Map.IM.Update.DataModels.LRS
{
    /// <summary>
    /// This class serves as an entry point for manipulating an LRS definition. It allows manipulating LRS definitions stored within the given repository. 
    /// </summary>
    public class LrsFactory
    {
        #region Properties

        /// <summary>
        /// Gets the repository of the database this <see cref="LrsFactory"/> operates against.
        /// </summary>
        /// <value>
        /// The repository.
        /// </value>
        public TBConnection Connection { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LrsFactory"/> class. The shared instance is available through the <see cref="LrsFactory.GetInstance(Data.TBConnection)"/> method.
        /// </summary>
        /// <param name="connection">The connection to the database.</param>
        /// <exception cref="System.ArgumentNullException">connection</exception>
        public LrsFactory([NotNull] TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            Connection = connection;
        }

        #endregion

        /// <summary>
        /// Returns the <see cref="Connection"/> bound <see cref="LrsFactory"/>.
        /// </summary>
        /// <param name="connection">The connection to the database.</param>
        /// <returns>
        /// The <see cref="Connection"/> bound <see cref="LrsFactory" />.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">connection</exception>
        public static LrsFactory GetInstance([NotNull] TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            // The cache key is the LrsDefinition type, so each connection holds at most one
            // factory in its user tags and repeated calls return that same instance.
            var key = new UserTagKey(typeof(LrsDefinition));

            LrsFactory value;
            // A missing entry creates and stores a factory, so the first call on a connection sets
            // up the instance that later calls share.
            if (!connection.UserTags.TryGetValue(key, out value))
            {
                value = new LrsFactory(connection);
                connection.UserTags.Add(key, value);
            }

            return value;
        }

        /// <summary>
        /// Creates a <see cref="LrsDefinition"/> of given name within the given repository.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="prefix">A prefix.</param>
        /// <param name="offsetSystem">Defines how offsets are measured and stored. Cannot be changed once a new definition is created.</param>
        /// <returns>
        /// A newly created LRS definition.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// name
        /// or
        /// prefix
        /// </exception>
        /// <exception cref="LrsDefinitionAlreadyExistsException"></exception>
        public LrsDefinition CreateNew([NotNull] string name, [NotNull] string prefix, OffsetSystem offsetSystem)
        {
            // An empty string is rejected the same way as null, so both surface as
            // ArgumentNullException.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            if (string.IsNullOrEmpty(prefix))
            {
                throw new ArgumentNullException("prefix");
            }
            
            // Check if an LRS definition with the given prefix already exists, throw an exception if so.
            Lrs existingLrsDefinition;
            // Uniqueness is checked only by prefix, so a new definition may reuse an existing name
            // as long as its prefix differs.
            if (Connection.LrsDefinitions.TryGet(prefix, out existingLrsDefinition))
            {
                throw new LrsDefinitionAlreadyExistsException(prefix);
            }

            // The definition is only marked for insertion here; nothing is written until its
            // pending operation is applied.
            var result = new LrsDefinition(Connection, name, prefix, offsetSystem);
            result.Operation = SyncOperation.Insert;

            return result;
        }

        /// <summary>
        /// Tries to get an LRS definition based on its prefix.
        /// </summary>
        /// <param name="prefix">The prefix.</param>
        /// <param name="lrsDefinition">The LRS definition found with the given prefix. <c>null</c> if no Lrs existed with the given prefix.</param>
        /// <returns><c>true</c> if there was an LRS definition with the given prefix; otherwise <c>false</c>.</returns>
        public bool TryGet(string prefix, out LrsDefinition lrsDefinition)
        {
            Lrs lrs;
            if (!Connection.LrsDefinitions.TryGet(prefix, out lrs))
            {
                // The out value is null whenever the method returns false.
                lrsDefinition = null;
                return false;
            }

            // A stored Lrs is wrapped through LrsDefinition.Get rather than constructed, so
            // lookups go through that method and do not create a new pending insert.
            lrsDefinition = LrsDefinition.Get(lrs);
            return true;
        }
    }
}
