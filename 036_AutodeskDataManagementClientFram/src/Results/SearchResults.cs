using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Interfaces;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Restrictions;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;
using static Autodesk.DataManagement.Client.Framework.Vault.Settings.AcquireFilesSettings;
using static Autodesk.DataManagement.Client.Framework.Vault.Settings.UploadFilesSettings;

namespace Autodesk.DataManagement.Client.Framework.Vault.Results
{
    /// <summary>Structure containing the acquisition result for 1 file</summary>
    public class FileAcquisitionResult
    {
        #region Enums

        /// <summary>Indicates the status of the file acquisition</summary>
        public enum AcquisitionStatus
        {
            /// <summary>Default value, is an error is encountered then this will be returned</summary>
            NotExecuted,

            /// <summary>Indicates the acquisition by the framework was successful</summary>
            Success,

            /// <summary>Indicates the acquisition was skipped by a <see cref="FileAcquisitionEvents"/> extension</summary>
            Skipped,

            /// <summary>Indicates the file is either a remote site file or a sync in place job must be performed. The acquisition of the file should be skipped until the job is corrected</summary>
            FileNeedsSyncOnRemoteSite,

            /// <summary>There was an exception during acquisition</summary>
            Exception,

            /// <summary>There was a restriction during acquisition</summary>
            Restriction
        }

        #endregion Enums

        #region Properties

        /// <summary>Gets the file on the Vault server that is being acquired</summary>
        /// <remarks>This property is always set.</remarks>
        public FileIteration File
        {
            get { return m_file; }
        }

        /// <summary>
        /// Gets the absolute local path where the acquired file will reside on the local file system at the end of execution.
        /// </summary>
        /// <remarks>This property is always set (even if the result is not <see cref="AcquisitionStatus.Success"/> because the acquisition request was validated prior file acquisition)</remarks>
        public FilePathAbsolute LocalPath
        {
            get { return m_localPath; }
        }

        /// <summary>
        /// Gets the AcquisitionOption selected by the user or forced through the call of <see cref="IAcquireSettings.OverwriteOption"/>
        /// </summary>
        /// <remarks><para>In the context of a Design Collaboration acquisition, the <see cref="OverwriteOption.OnlyMissingFiles"/> and <see cref="OverwriteOption.OverwriteActiveFiles"/> has no role to play because those are more important: 
        /// If the DC setting of the file is <see cref="OverwriteOption.OverwriteOutofDateFiles"/> then the file will overwritten only if the checkout is done on a more recent version.</para>
        /// <para>Whatever the value, not <see cref="AcquisitionOption.NotExecuted"/> if the acquisition was done(successfully or not).</para>
        ///  <para>One of the exception can be that the file acquired has been invalidated by a Design Coollaboration setting.</para></remarks>
        public Vault.Settings.AcquireFilesSettings.AcquisitionOption AcquisitionOption
        {
            get { return m_acquisitionOption; }
        }

        /// <summary>Gets the new file iteration.</summary>
        ///<remarks>This property is always set if the status is set to <see cref="AcquisitionStatus.Success"/>.</remarks>
        public FileIteration NewFileIteration
        {
            get { return m_newFileIteration; }
        }

        /// <summary>Gets the acquisition status</summary>
        /// <remarks>When result is not successful (exception or restriction), the value <see cref="NewFileIteration"/> is null, the file was not transferred to the local file system. If the acquisition was done in a batch <see cref="AcquireFilesResults"/> NewFileVersion has other FileIterations in it. If you initiated the acquisition from IAcquireSettings then only this one was acquired.</remarks>
        public AcquisitionStatus Status { get; private set; }

        /// <summary>Gets the exception if there is one</summary>
        /// <remarks>This property could be set only if the result is <see cref="AcquisitionStatus.Exception"/></remarks>
        public Exception Exception { get; private set; }

        /// <summary>Gets the restrinctions if there are some.</summary>
        ///<remarks>This property could be set only if the result is <see cref="AcquisitionStatus.Restriction"/></remarks>
        public IEnumerable<FileAcquisitionRestriction> Restrictions { get; private set; }

        /// <summary>Gets a list of file reference update statuses, indicating any Reference paths to be updated.</summary>
        /// <remarks>This list is only set if NewFileIteration is successfully downloaded</remarks>
        public IEnumerable<FileReferenceUpdateStatus> FileReferenceUpdates { get; private set; }

        #endregion Properties

        #region Constructors

        private FileAcquisitionResult(FileIteration file, FilePathAbsolute localPath,
            Vault.Settings.AcquireFilesSettings.AcquisitionOption acquisitionOption)
        {
            m_file = file;
            m_localPath = localPath;
            m_acquisitionOption = acquisitionOption;
            // FileReferenceUpdates is never null for non-success results; the success constructor
            // below may replace it with whatever it is given.
            if (FileReferenceUpdates == null)
                FileReferenceUpdates = Enumerable.Empty<FileReferenceUpdateStatus>();
        }

        /// <summary>
        /// This is the success path: Status is Success, and NewFileIteration and the reference
        /// updates come from the caller.
        /// </summary>
        internal FileAcquisitionResult(FileIteration file, FilePathAbsolute localPath,
            Vault.Settings.AcquireFilesSettings.AcquisitionOption acquisitionOption, FileIteration newFileIteration,
            IEnumerable<FileReferenceUpdateStatus> fileReferenceUpdates) :
                this(file, localPath, acquisitionOption, AcquisitionStatus.Success)
        {
            m_newFileIteration = newFileIteration;
            FileReferenceUpdates = fileReferenceUpdates;
        }

        internal FileAcquisitionResult(FileIteration file, FilePathAbsolute localPath,
            Vault.Settings.AcquireFilesSettings.AcquisitionOption acquisitionOption,
            IEnumerable<FileAcquisitionRestriction> restrictions)
            : this(file, localPath, acquisitionOption, AcquisitionStatus.Restriction)
        {
            // The restrictions are copied into a new list, so later changes to the caller's
            // sequence do not show up here; a null argument throws.
            Restrictions = new List<FileAcquisitionRestriction>(restrictions);
        }

        internal FileAcquisitionResult(FileIteration file, FilePathAbsolute localPath,
            Vault.Settings.AcquireFilesSettings.AcquisitionOption acquisitionOption, Exception exception)
            : this(file, localPath, acquisitionOption, AcquisitionStatus.Exception)
        {
            Exception = exception;
        }

        /// <summary>
        /// All the other constructors chain through this one, which sets the status after the
        /// private one has stored the file, path and option.
        /// </summary>
        internal FileAcquisitionResult(FileIteration file, FilePathAbsolute localPath,
            Vault.Settings.AcquireFilesSettings.AcquisitionOption acquisitionOption, AcquisitionStatus status) : this(
                file, localPath, acquisitionOption)
        {
            Status = status;
        }

        #endregion Constructors

        private readonly FileIteration m_file;
        private readonly FilePathAbsolute m_localPath;
        private readonly Vault.Settings.AcquireFilesSettings.AcquisitionOption m_acquisitionOption;
        private readonly FileIteration m_newFileIteration;
    }

    /// <summary>
    /// Either the shared CancelledResult instance, with no file results, or a non-null set of
    /// per-file results.
    /// </summary>
    public class AcquireFilesResults
    {
        #region Static fields

        /// <summary>Static value to indicate cancelation result</summary>
        public static readonly AcquireFilesResults CancelledResult = new AcquireFilesResults();

        #endregion Static fields

        #region Properties

        /// <summary>Gets whether the file acquisition operation has been cancelled</summary>
        public bool IsCancelled
        {
            get { return m_bCancelled; }
        }

        /// <summary>Gets the file acquisition results</summary>
        public IEnumerable<FileAcquisitionResult> FileResults
        {
            get { return m_results; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Used only for the shared CancelledResult, whose FileResults is an empty sequence rather
        /// than null.
        /// </summary>
        private AcquireFilesResults()
        {
            m_bCancelled = true;
            m_results = Enumerable.Empty<FileAcquisitionResult>();
        }

        internal AcquireFilesResults(IEnumerable<FileAcquisitionResult> results)
        {
            if (results == null)
            {
                throw new ArgumentNullException("results");
            }
            // The sequence is stored as given, not copied, so a lazy sequence is enumerated each
            // time FileResults is read.
            m_results = results;
        }

        #endregion Constructors

        private readonly IEnumerable<FileAcquisitionResult> m_results;
        private readonly bool m_bCancelled;
    }

    /// <summary>
    /// The results of the function: <see cref="Vault.Currency.CopyDesign.CopyDesignGetRelationshipsSettings.GetRelationships(Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection,Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign.ICopyDesignReferenceSettings,System.Collections.Generic.IEnumerable{Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.FileIteration})"/>
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    public sealed class CopyDesignGetRelationshipsResult
    {
        /// <summary>
        /// The map between definition id and definition-info (may or may not have been customized)
        /// </summary>
        private readonly IDictionaryReadonly<IEntity, Vault.Currency.CopyDesign.CopyDesignEntityDefinition.IDefinitionInfo>
            m_entityToDefinitionInfo;

        /// <summary>
        /// The map between reference id and reference-info (may or may not have been customized)
        /// </summary>
        private readonly IDictionaryReadonly<IEntityRelationship, Vault.Currency.CopyDesign.CopyDesignReference.IReferenceInfo>
            m_entityRelationshipToReferenceInfo;

        /// <summary>
        /// Whether we discovered that at least one of the dependencies of the original files is cloaked.
        /// </summary>
        private readonly bool m_hasCloakedEntity;

        /// <summary>
        /// Both maps are required and are copied into read-only dictionaries, so the caller may
        /// reuse its dictionaries afterwards.
        /// </summary>
        internal CopyDesignGetRelationshipsResult(
            Dictionary<IEntity, Vault.Currency.CopyDesign.CopyDesignEntityDefinition.IDefinitionInfo>
                entityToDefinitionInfo,
            Dictionary<IEntityRelationship, Vault.Currency.CopyDesign.CopyDesignReference.IReferenceInfo>
                entityRelationshipToReferenceInfo,
            bool hasCloakedEntity = false)
        {
            if (entityToDefinitionInfo == null)
                throw new ArgumentNullException("entityToDefinitionInfo");
            if (entityRelationshipToReferenceInfo == null)
                throw new ArgumentNullException("entityRelationshipToReferenceInfo");
            m_entityToDefinitionInfo = entityToDefinitionInfo.ToDictionaryReadonly();
            m_entityRelationshipToReferenceInfo = entityRelationshipToReferenceInfo.ToDictionaryReadonly();
            m_hasCloakedEntity = hasCloakedEntity;
        }

        /// <summary>
        /// The map between file-ver-id and file-iteration definition info (may or may not have been customized)
        /// </summary>
        public IDictionaryReadonly<IEntity, Vault.Currency.CopyDesign.CopyDesignEntityDefinition.IDefinitionInfo>
            EntityToDefinitionInfo
        {
            get { return m_entityToDefinitionInfo; }
        }

        /// <summary>
        /// The map between parent-child-ref-id and reference info (may or may not have been customized)
        /// </summary>
        public IDictionaryReadonly<IEntityRelationship, Vault.Currency.CopyDesign.CopyDesignReference.IReferenceInfo>
            EntityRelationshipToReferenceInfo
        {
            get { return m_entityRelationshipToReferenceInfo; }
        }

        /// <summary>
        /// Whether we discovered that at least one of the dependencies of the original files is cloaked.
        /// </summary>
        /// <remarks>This will only be discovered if both <see cref="Vault.Currency.CopyDesign.CopyDesignGetRelationshipsSettings.FollowReferenceRecursion"/> and  <see cref="Vault.Currency.CopyDesign.CopyDesignGetRelationshipsSettings.IncludeCloakedEntitiesWhenDiscoveringReferences"/> are true</remarks>
        public bool HasCloakedEntity
        {
            get
            {
                return m_hasCloakedEntity;
            }
        }
    }

    /// <summary>Structure containing the upload result for 1 file</summary>
    public class FileUploadResult
    {
        #region Enums

        /// <summary>Indicates the status of the file upload</summary>
        public enum UploadStatus
        {
            /// <summary>Default value, if an error is encountered then this will be returned</summary>
            NotExecuted,

            /// <summary>Indicates the upload by the framework was successful</summary>
            Success,

            /// <summary>Indicates the upload was skipped by a <see cref="FileUploadEvents"/> extension, the file is already checked in by <see cref="IUploadSettings.CheckInKnownFiles"/> or <see cref="ICreateFilesSettings.Iterate"/> .</summary>
            Skipped,

            /// <summary>There was an exception during the upload</summary>
            Exception,

            /// <summary>There was a restriction during the upload</summary>
            Restriction
        }

        #endregion Enums

        #region Properties

        /// <summary>Gets the file that is being updated on Vault server</summary>
        /// <remarks>This property is always set.(ie. If the file has not be uploaded due to validation error the file will exist on the Vault server) </remarks>
        public FileIteration File
        {
            get { return m_file; }
        }

        /// <summary>Gets the local file path on the local file system being uploaded</summary>
        /// <remarks>This property is always set.</remarks>
        public FilePathAbsolute LocalPath
        {
            get { return m_localPath; }
        }

        /// <summary>Gets the upload status</summary>
        /// <remarks>When result is not successful (Exception or Restriction), the value <see cref="File"/> is not null, because the uploading step was after the filetransfert.
        /// You are able to have a valid File FileIteration object but the file upload was only done partially (the transfer was not finished). See the remarks on <see cref="UploadStatus.Restriction"/> and <see cref="UploadStatus.Restriction"/></remarks>
        public UploadStatus Status { get; private set; }

        /// <summary>Gets the exception if there is one</summary>
        /// <remarks>This property could be set only if the result is <see cref="UploadStatus.Exception"/></remarks>
        public Exception Exception { get; private set; }

        /// <summary>Gets the restrinctions if there are some.</summary>
        /// <remarks>This property could be set only if the result is <see cref="UploadStatus.Restriction"/></remarks>
        public IEnumerable<FileUploadRestriction> Restrictions { get; private set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Restriction and exception results carry no FileIteration, so File is null for them.
        /// </summary>
        internal FileUploadResult(FilePathAbsolute localPath, List<FileUploadRestriction> restrictions)
        {
            m_file = null;
            m_localPath = localPath;
            Status = UploadStatus.Restriction;
            Restrictions = restrictions;
        }

        internal FileUploadResult(FilePathAbsolute localPath, FileUploadRestriction restriction)
        {
            m_file = null;
            m_localPath = localPath;
            Status = UploadStatus.Restriction;
            // A single restriction is wrapped in a one-item list, so Restrictions is always
            // enumerable on this path.
            Restrictions = new List<FileUploadRestriction>() { restriction };
        }

        internal FileUploadResult(FilePathAbsolute localPath, Exception exception)
        {
            m_file = null;
            m_localPath = localPath;
            Status = UploadStatus.Exception;
            Exception = exception;
        }

        /// <summary>
        /// Only this constructor sets File; it also covers Success and Skipped.
        /// </summary>
        internal FileUploadResult(FilePathAbsolute localPath, UploadStatus status, FileIteration file)
        {
            m_file = file;
            m_localPath = localPath;
            Status = status;
        }

        #endregion Constructors

        private readonly FileIteration m_file;
        private readonly FilePathAbsolute m_localPath;
    }

    /// <summary>The upload file results</summary>
    public class UploadFilesResults
    {
        #region Static fields

        /// <summary>Static value to indicate cancelation result</summary>
        public static readonly UploadFilesResults CancelledResult = new UploadFilesResults();

        #endregion Static fields

        #region Properties

        /// <summary>Gets whether the file upload operation has been cancelled</summary>
        public bool IsCancelled { get { return m_bCancelled; } }

        /// <summary>Gets the results for each file uploaded.</summary>
        public IEnumerable<FileUploadResult> FileResults { get { return m_results; } }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Used only for the shared CancelledResult, whose FileResults is an empty sequence.
        /// </summary>
        private UploadFilesResults()
        {
            m_bCancelled = true;
            m_results = Enumerable.Empty<FileUploadResult>();
        }

        internal UploadFilesResults(IEnumerable<FileUploadResult> results)
        {
            if (results == null)
            {
                throw new ArgumentNullException("results");
            }
            // The sequence is kept by reference and is not copied.
            m_results = results;
        }

        #endregion Constructors

        private readonly IEnumerable<FileUploadResult> m_results;
        private readonly bool m_bCancelled;
    }
}
