using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.SqlSheet.Properties;


namespace Autodesk.Map.IM.SqlSheet.DbDependent
{
    /// <summary>
    /// Callers receive both identifiers through ref parameters and open and keep the connections
    /// themselves.
    /// </summary>
    public interface ILoginControl
    {
        /// <summary>
        /// Called before GetConnectionIdentifiers with the command line, user name and engine.
        /// </summary>
        void Init(String commandLine, String username, SqlEngine sqlEngine);

        /// <summary>
        /// This method returns the connection identifiers used to connect.
        /// The caller is responsible for opening and maintaining the connections.
        /// </summary>
        /// <param name="connectionIdentifier">The connection identifier used for connecting to the database.</param>
        /// <param name="sysConnectionIdentifier">The connection identifier used for connecting to the database with sys privileges.</param>
        void GetConnectionIdentifiers(ref ConnectionIdentifier connectionIdentifier, ref ConnectionIdentifier sysConnectionIdentifier);
    }

    /// <summary>
    /// whether imp, row count or whatever is supported or not in this database
    /// </summary>
    public enum SupportedType
    {
        /// <summary>
        /// Members have implicit values in declaration order, e.g. Users is 0 and SqlSpy is 15, so
        /// inserting a member renumbers every one after it.
        /// </summary>
        Users,
        Tablespaces,
        Triggers,
        Views,
        Synonyms,
        Sequences,
        Indexes,
        Sessions,
        Userspaces,
        ExplainPlan,
        GatherTableStats,
        CompareDatabases,
        ImportDump,
        ExportDump,
        CreateUser,
        SqlSpy,
        SqlErrorSpy,
        RecordAmountPerTable,
        DropUser,
        DropColumn,
        Fake,
        RenameColumn,
        CreateTablespace,
        Def
    }
}
