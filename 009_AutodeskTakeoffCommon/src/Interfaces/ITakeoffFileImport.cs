/*
 * Declares the result enum for file imports and the importer contract: initialisation, project and
 * database file creation, adding files, closing the database, and checks for file validity,
 * encryption, upgrades and passwords.
 */
namespace Autodesk.Takeoff.Common.Interfaces
{
    public enum FileImportResult
    {
        OK,
        Cancelled,
        Error,
        Unknown
    }

    public interface ITakeoffFileImport
    {
        bool Init();
        /// <summary>
        /// AddFile returns an int rather than a bool or FileImportResult.
        /// </summary>
        int AddFile(string FileName, string Password, bool useMetric);
        bool CreateProjectFile(string projectFile, string password, string dbFile, bool useMetric);
        bool CreateDataBaseFile(string zDbFile);
        void CloseDbFile();

        string ProjectFile { get; }

        /// <summary>
        /// The password can be rewritten through ref, and newPath and fileVersion are always
        /// returned as out values; the overall outcome is a FileImportResult.
        /// </summary>
        FileImportResult VerifyFileValidity(string ImportFile, ref string Password, bool IsATOFile, bool quiet, out string newPath, out double fileVersion);

        string OpenSupportedFile(string inFile, ref string filePassword);

        int ImportObjectsCount { get; }
        
        bool IsPackageEncrypted(string inFilePath, string password);

        bool IsUpgradeNeeded(string inFilePath, string inFilePassword);

        bool HandlePassword(string inFilePath, ref string password);
    }
}
