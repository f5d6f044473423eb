using System;

namespace Autodesk.Map.IM.Forms.Manager
{
    // The failures of the Oracle dump import (OracleImportExportHandler.ImportDump), each caught there and
    // shown with its own message.

    /// <summary>The schema user that the dump would be imported into exists already.</summary>
    public class DatabaseUserAlreadyExistsException : System.Exception
    {
        public DatabaseUserAlreadyExistsException(string databaseUser)
            : base(databaseUser)
        {
            DatabaseUser = databaseUser;
        }

        public string DatabaseUser { get; }
    }

    /// <summary>The Oracle import executable (imp) was not found.</summary>
    public class OracleImportExecutableNotFoundException : System.Exception
    {
        public OracleImportExecutableNotFoundException(string impExeFilename)
            : base(impExeFilename)
        {
            ImpExeFilename = impExeFilename;
        }

        public string ImpExeFilename { get; }
    }

    /// <summary>The import executable ended with a failure code.</summary>
    public class OracleImportFailed : System.Exception
    {
        public OracleImportFailed(string importStatement)
            : base(importStatement)
        {
        }
    }

    /// <summary>Running the import executable failed; carries the whole command line.</summary>
    public class OracleImportExecutableException : System.Exception
    {
        public OracleImportExecutableException(string importStatement, System.Exception innerException)
            : base(importStatement, innerException)
        {
            ImportStatement = importStatement;
        }

        public string ImportStatement { get; }
    }

    /// <summary>The import left the new schema without tables.</summary>
    public class ImportException : System.Exception
    {
    }

    /// <summary>The imported schema holds no industry model (TB_VERSION and TB_DICTIONARY).</summary>
    public class IsNotIndustryModelException : System.Exception
    {
    }
}
