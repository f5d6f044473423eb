using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;
using Autodesk.DataManagement.Client.Framework.Vault.Models;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection
{
    using Folder = Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.Folder;
    /// <summary>
    /// File lookups return dictionaries keyed by the long ids passed in, and each add or checkin
    /// returns the resulting FileIteration. Every add and checkin comes as a pair, one reading
    /// content from a local path and one from a Stream, so a change to one member of a pair usually
    /// needs matching in the other.
    /// </summary>
    public interface IFileManager
    {


        /// <summary>
        /// This will load and create the parent folders all the way to root for each file iteration passed in.
        /// </summary>
        /// <param name="files">A <see cref="FileIteration"/>.</param>
        void LoadParentFolders(IEnumerable<FileIteration> files);

        /// <summary>
        /// Gets a collection of <see cref="FileIteration"/>.
        /// Each <see cref="FileIteration"/> is identified using the file master id 
        /// and the Version string associated with it.
        /// </summary>
        /// <param name="fileIds">A collection of file ids.</param>
        IDictionary<long, FileIteration> GetFilesByIterationIds(IEnumerable<long> fileIds);

        /// <summary>
        /// Similar to GetFilesByIterationIds API, only latest files are fetched.
        /// In other words, this API will return latest iteration of each file given consumer provides file master id.
        /// </summary>
        IDictionary<long, FileIteration> GetLatestFilesByIterationIds(IEnumerable<long> fileIds);

        /// <summary>
        /// This method acquires files. Gets them from the Vault the server.
        /// </summary>
        /// <param name="settings">Contains the <see cref="FileIteration"/>, desired local path, destination locations etc.</param>
        /// <returns><see cref="AcquireFilesResults"/> information about the operation.</returns>
        AcquireFilesResults AcquireFiles(AcquireFilesSettings settings);

        /// <summary>
        /// This method asynchronously acquires files. Gets them from the Vault the server.
        /// </summary>
        /// <param name="settings">Contains the <see cref="FileIteration"/>, desired local path, destination locations etc.</param>
        /// <returns><see cref="AcquireFilesResults"/> information about the operation.</returns>
        System.Threading.Tasks.Task<AcquireFilesResults> AcquireFilesAsync(AcquireFilesSettings settings);

        /// <summary>
        /// Method to upload a file and associate.
        /// </summary>
        /// <param name="settings">Contains the <see cref="FileIteration"/> and association information.</param>
        /// <returns><see cref="UploadFilesResults"/> information about the operation.</returns>
        UploadFilesResults UploadFiles(UploadFilesSettings settings);

        /// <summary>
        /// This method updates a files' references based on the inputted referential settings and file locations.
        /// </summary>
        /// <param name="updateRefModel">The container for the files references and referential settings.</param>
        IDictionary<FileIteration, IEnumerable<FileReferenceUpdateStatus>> UpdateFileReferences(
            UpdateFileReferencesModel updateRefModel,
            IDictionary<FileIteration, FilePathAbsolute> filesAndLocalPaths);

        /// <summary>
        /// Gets a collection of <see cref="FileAssocLite"/>s which represents the links 
        /// between files and files or folders and files.
        /// </summary>
        /// <param name="fileIterationIds">A collection file Ids.</param>
        /// <param name="settings">settings that specify optional parameters and the relationship types to fetch.</param>
        IEnumerable<FileAssocLite> GetFileAssociationLites(IEnumerable<long> fileIterationIds, IFileRelationshipGatheringSettingsReadOnly settings);

        /// <summary>
        /// There is no separate file name parameter; the name travels inside localPathWithFileName,
        /// so that path must end in a file name and not a folder.
        /// </summary>
        FileIteration AddFile(Folder parent, string comment,
                              FileAssocParam[] associations, BOM bom,
                              FileClassification classification, bool hidden, 
                              FilePathAbsolute localPathWithFileName);

        /// <summary>
        /// A Stream has neither a name nor a timestamp, so this overload takes filename and
        /// lastWrite explicitly. The path overload above has no such parameters.
        /// </summary>
        FileIteration AddFile(Folder parent, string filename, string comment,
                              DateTime lastWrite, FileAssocParam[] associations,
                              BOM bom, FileClassification fileClassification, bool hidden, Stream contents);


        /// <summary>
        /// This has the same parameters as the path-based AddFile plus copyBehaviorsFromFile, an
        /// existing iteration given as the source whose behaviors are copied to the new file.
        /// </summary>
        FileIteration AddFileWithBehaviors(Folder parent, string comment, 
                                           FileAssocParam[] associations, BOM bom, 
                                           FileClassification classification, bool hidden, 
                                           FileIteration copyBehaviorsFromFile, 
                                           FilePathAbsolute localPathWithFileName);

        /// <summary>
        /// This is the Stream form of AddFileWithBehaviors, needing filename and lastWrite for the
        /// same reason as the Stream form of AddFile. Note the argument order:
        /// copyBehaviorsFromFile comes just before contents, which is last.
        /// </summary>
        FileIteration AddFileWithBehaviors(Folder parent, string filename, string comment, 
                                           DateTime lastWrite, FileAssocParam[] associations,
                                           BOM bom, FileClassification fileClassification, 
                                           bool hidden, FileIteration copyBehaviorsFromFile, Stream contents);


        /// <summary>
        /// filePath is the only optional parameter here and defaults to null, so a call with just
        /// the first nine arguments binds to this overload. The Stream overload below has no
        /// defaults and takes an extra lastWrite in fourth position, so its arguments cannot be
        /// confused with these.
        /// </summary>
        FileIteration CheckinFile(FileIteration file, string comment,
                    bool keepCheckedOut, 
                    FileAssocParam[] associations, BOM bom, bool copyBom, string newFileName,
                                  FileClassification classification, bool hidden, FilePathAbsolute filePath = null);

        /// <summary>
        /// Checkin a uploaded file
        /// </summary>
        /// <param name="file">legacy file that is checkouted</param>
        /// <param name="comment">comment for checkin operation</param>
        /// <param name="keepCheckedOut">whether keep the file checked out after checkin</param>
        /// <param name="associations">the linkage info between files and other entities</param>
        /// <param name="bom">bom of file</param>
        /// <param name="copyBom">whether inherit the BOM from previous iteration</param>
        /// <param name="newFileName">new file name</param>
        /// <param name="classification">whether an assembly or not</param>
        /// <param name="hidden">master file exposure characteristic</param>
        /// <param name="contents">file stream</param>
        FileIteration CheckinFile(FileIteration file, string comment,
                    bool keepCheckedOut, DateTime lastWrite,
                    FileAssocParam[] associations, BOM bom, bool copyBom, string newFileName,
                                  FileClassification classification, bool hidden, Stream contents);

        /// <summary>
        /// Undo the checkout operation. 
        /// Only working for latest file iteration, released file iteration doesn't have checkin comment.
        /// </summary>
        /// <param name="file">a legacy file that is checkouted</param>
        /// <param name="outputStream">where to download the file to</param>
        FileIteration UndoCheckoutFile(FileIteration file, Stream outputStream = null);

        /// <summary>
        /// Undo the checkout operation. 
        /// Only working for latest file iteration, released file iteration doesn't have checkin comment.
        /// </summary>
        /// <param name="file">a legacy file that is checkouted</param>
        /// <param name="localFilePath">where to download the file to</param>
        FileIteration UndoCheckoutFile(FileIteration file, FilePathAbsolute localFilePath);
    }
}
