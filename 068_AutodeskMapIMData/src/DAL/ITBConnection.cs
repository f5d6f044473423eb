namespace Autodesk.Map.IM.Data.DAL
{
    using JetBrains.Annotations;

    using Autodesk.Map.IM.Data.DAL.Sys;
    using Autodesk.Map.IM.Data.Jobs3.JobLocking;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Graphic;
    using System.Collections.Generic;

    /// <summary>
    /// This interface contains the methods that must support a platform-specific Connection
    /// implementation to enable access to the TBConnection-abstraction.
    /// A Connection wrapped into a TBConnection must support this interface.
    /// </summary>
    public interface ITBConnection
    {
        /// <summary>
        /// Initialize connection. Run additional checks and initialization after connecting to remote database.
        /// </summary>
        void InitOpenConnection();

        /// <summary>
        /// Sets t-sql options and other options for connection. Can be overridden in cases of connection pooling, as these settings are not preserved when connection is reopened.
        /// </summary>
        /// <param name="databaseSettings">Settings for setting t-sql options for connection.</param>
        void SetEnvironment(IDatabaseSettings databaseSettings);

        /// <summary>
        /// Resets the FID generator to its starting position.
        /// </summary>
        void ResetFIDSequence();

        /// <summary>
        /// Sets the Context information for a session or a connection.
        /// </summary>
        /// <param name="key">
        /// The key (name) of the Context information.
        /// </param>
        /// <param name="value">
        /// The value of the Context information. If the specified key contains a semicolon, the value is split at the semicolon. The first part of the value is handled as a schema name and the second part as a string value.
        /// </param>
        void SetSessionContext(string key, string value);

        /// <summary>
        /// Gets the next internal feature id to be used. This ID is unique for all featureclasses in the database.
        /// This feature id is defined on the Topobase System database and is a global unique identifier for a data element (feature) of any kind (also relation, label, line, aso)
        /// in the Topobase database.
        /// </summary>
        long NextFID { get; }

        /// <summary>
        /// Implementation-specific connection parameters for FDO connections.
        /// </summary>
        IDictionary<string, string> FdoConnectionParameters { get; }

        /// <summary>
        /// Gets or sets the default coordinate system the user typically works with in the current connection.
        /// </summary>
        [CanBeNull]
        ICsDescription DefaultCoordinateSystem { get; set; }

        /// <summary>
        /// Provides access to the settings of the Document to which the current connection belongs to. This property is read-only.
        /// </summary>
        IDocumentSettings DocumentSettings { get; }

        /// <summary>
        /// When you call this method first time for the TBSYS database, it prepares the TBSYS database so that CS Map classes may be stored in system tables. After preparation it returns true and adds meta information about these classes in tables TB_FEATURE_TYPE and TB_ATTR_DEF. In any other TBSYS session, this method returns false until the preparation is undone by function IM::TbConnection::UndoSpatialDataForSystemTables. This method does not do anything if the current user is not connected to TBSYS.
        /// </summary>
        void SpatialDataForSystemTables();

        /// <summary>
        /// Drop and recreate virtual private database policies on TB_ATTR_GROUP, TB_ATTR_DEF, TB_FEATURE_TYPE, TB_ATTR_GROUP_MEMBER, TB_RELATION_TYPE tables. This method should drop and recreate same number of policies on same tables as in previous set.
        /// </summary>
        void RecreatePolicies();

        /// <summary>
        /// Returns true if server side feature rules, or either of its variants RowFeatureRulesSupported or StatementFeatureRulesSupported is supported with the current connection.
        /// </summary>
        bool ServerSideFeatureRulesSupported { get; }

        /// <summary>
        /// Returns true if row feature rules is supported with the current connection.
        /// </summary>
        bool ServerSideRowFeatureRulesSupported { get; }

        /// <summary>
        /// Returns true if statement feature rules is supported with the current connection.
        /// </summary>
        bool ServerSideStatementFeatureRulesSupported { get; }

        /// <summary>
        /// Returns the feature rule template in plsql.
        /// </summary>
        string ServerSideFeatureRuleTemplate { get; }

        /// <summary>
        /// Returns true if the current user is guest user of TB.
        /// </summary>
        bool IsGuestUser { get; }

        /// <summary>
        /// Job locking strategy used in the connection.
        /// </summary>
        ILock JobLockingStrategy { get; set; }
    }
}
