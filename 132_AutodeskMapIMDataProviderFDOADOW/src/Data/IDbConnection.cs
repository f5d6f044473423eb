using System.Collections.Generic;
using System.Data;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Data
{
    /// <summary>
    /// A connection of the wrapper: an ADO.NET connection to one feature source that makes the
    /// wrapper's commands.
    /// </summary>
    public interface IDbConnection : System.Data.IDbConnection, IConnectionFeatureSource
    {
        new IDbCommand CreateCommand();
    }

    /// <summary>
    /// A command of the wrapper: an ADO.NET command whose readers also give geometries.
    /// </summary>
    public interface IDbCommand : System.Data.IDbCommand
    {
        new IDataReader ExecuteReader();

        new IDataReader ExecuteReader(CommandBehavior behavior);

        /// <summary>Reads the codes of the data models stored in the document.</summary>
        List<string> ReadDocumentModelCodes();
    }

    /// <summary>
    /// A reader of the wrapper: an ADO.NET reader that tells geometry columns and reads their
    /// values.
    /// </summary>
    public interface IDataReader : System.Data.IDataReader
    {
        bool IsGeometryType(int i);

        DatabaseValues GetDatabaseValues(int i);
    }
}
