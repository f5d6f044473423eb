/*
 * VaultInfo takes a file's server records, which the caller assigns after construction (latest
 * version, local version, folder and committed tip), and derives status flags and effective ids
 * from them: existence, cloaking, checkout ownership, move or rename, and how the local copy
 * relates to the latest version and revision. FileBackup renames an existing file to a random name
 * in its own directory, first clearing the read-only flag. Restore then moves it back, while
 * Cleanup deletes it. The server classes form one inheritance chain in which each level overrides
 * its registry name, localized name and type, and constructors add features cumulatively.
 * FileState holds an id, themed icons, an order and a description.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Autodesk.Connectivity.WebServices;
using Microsoft.Win32;
using File = Autodesk.Connectivity.WebServices.File;

namespace Autodesk.DataManagement.Addin.Vault
{
	public class VaultInfo
	{
		#region Constructors

		/// <summary>
		/// Only the login user and the expected name are set here. Most properties read
		/// LatestVersion or Folder directly, so those must be assigned before they are queried,
		/// except MasterId, Exists, LocalVersionId and LocalIsUnknown.
		/// </summary>
		public VaultInfo(String expectedName, long loginUserId)
		{
			this.LoginUserId = loginUserId;
			this.ExpectedName = expectedName;
			this.ExpectedPath = null;
			this.Folder = null;
			this.LocalVersion = null;
			this.LatestVersion = null;
			this.RevisionAssociations = null;
			this.CommittedTip = null;
			this.VersionAssociations = null;
		}

		#endregion

		#region Properties

		public long LoginUserId
		{
			get;
			private set;
		}

		public String ExpectedName
		{
			get;
			private set;
		}

		public String ExpectedPath
		{
			get;
			set;
		}

		public Folder Folder
		{
			get;
			set;
		}

		public File LocalVersion
		{
			get;
			set;
		}

		public File LatestVersion
		{
			get;
			set;
		}

		public FileAssocArray RevisionAssociations
		{
			get;
			set;
		}

		public File CommittedTip
		{
			get;
			set;
		}

		public VaultAssociations VersionAssociations
		{
			get;
			set;
		}

		public String Name
		{
			get
			{
				return LatestVersion.Name;
			}
		}

		/// <summary>
		/// Prefers the latest version's master id, falls back to the local version's, and returns
		/// -1 when neither record is present. Exists depends on that -1.
		/// </summary>
		public long MasterId
		{
			get
			{
				if (LatestVersion != null)
				{
					return LatestVersion.MasterId;
				}

				if (LocalVersion != null)
				{
					return LocalVersion.MasterId;
				}

				return -1;
			}
		}

		public bool Exists
		{
			get
			{
				return (MasterId != -1);
			}
		}

		public String FullPathName
		{
			get
			{
				return Folder.FullName + '/' + Name;
			}
		}

		/// <summary>
		/// A file that exists but whose latest version is cloaked counts as not accessible, and
		/// that blocks nearly every other derived flag.
		/// </summary>
		public bool Assessible
		{
			get
			{
				return Exists && (!LatestVersion.Cloaked);
			}
		}

		public bool Locked
		{
            get
            {
                return LatestVersion.Locked;
            }
		}

		public bool IsLibraryFile
		{
			get
			{
				return Folder.IsLib;
			}
		}

		public bool CheckedOut
		{
			get
			{
				return Assessible && (LatestVersion.CheckedOut);
			}
		}

		public String CheckedOutUserName
		{
			get
			{
				return LatestVersion.CreateUserName;
			}
		}

		public long CheckedOutUserId
		{
			get
			{
				return LatestVersion.CkOutUserId;
			}
		}

		public String CheckOutSpec
		{
			get
			{
				return LatestVersion.CkOutSpec;
			}
		}

		public String CheckOutMachine
		{
			get
			{
				return LatestVersion.CkOutMach;
			}
		}

		/// <summary>
		/// Returns an empty string rather than a stale comment whenever the file is not checked
		/// out.
		/// </summary>
		public String CheckOutComment
		{
			get
			{
				if (!CheckedOut)
				{
					return string.Empty;
				}

				return LatestVersion.Comm;
			}
		}

		/// <summary>
		/// This and CheckedOutByOtherUser are both false when the file is not checked out, so they
		/// are not simple opposites.
		/// </summary>
		public bool CheckedOutByLoginUser
		{
			get
			{
				return CheckedOut && (CheckedOutUserId == LoginUserId);
			}
		}

		public bool CheckedOutByOtherUser
		{
			get
			{
				return CheckedOut && (CheckedOutUserId != LoginUserId);
			}
		}

		public bool IsMovedOrRenamed
		{
			get
			{
				// Folder path and name are compared with ExpectedPath and ExpectedName ignoring
				// case, so a folder "$/A" against an expected "$/a" is not a move. A null
				// ExpectedPath with a real folder counts as moved.
				return Assessible && (
					!String.Equals
					(
						Folder.FullName,
						ExpectedPath,
						StringComparison.InvariantCultureIgnoreCase
					) || !String.Equals
					(
						Name,
						ExpectedName,
						StringComparison.InvariantCultureIgnoreCase
					));
			}
		}

		// local properties

		public bool LocalIsUnknown
		{
			// True when the file exists on the server but there is no local record, or the local
			// record carries id -1.
			get
			{
				return Exists && (LocalVersion == null || LocalVersion.Id == -1);
			}
		}

		public bool LocalIsLatestVersion
		{
			get
			{
				// Compares version numbers, not ids. Local VerNum 5 against MaxCkInVerNum 5 is
				// latest, while 4 is not.
				return Assessible && !LocalIsUnknown && (LocalVersion.VerNum >= LatestVersion.MaxCkInVerNum);
			}
		}

		public bool LocalIsLatestRevision
		{
			get
			{
				return Assessible && !LocalIsUnknown && (LocalVersion.FileRev.RevId == LatestVersion.FileRev.MaxRevId);
			}
		}

		public bool LocalIsConsumable
		{
			get
			{
				// An inaccessible, unknown or moved local copy is never consumable, and the latest
				// version always is. Otherwise the local id must match the revision's
				// MaxConsumeFileId, or MaxFileId when that is -1. For example, MaxConsumeFileId -1
				// with MaxFileId 42 and local id 42 gives true.
				if (!Assessible || LocalIsUnknown || IsMovedOrRenamed)
				{
					return false;
				}

				if (LocalIsLatestVersion)
				{
					return true;
				}

				FileRev localFileRev = EffectiveLocalRevision;

				if (localFileRev.MaxConsumeFileId == -1)
				{
					return LocalVersion.Id == localFileRev.MaxFileId;
				}

				return LocalVersion.Id == localFileRev.MaxConsumeFileId;
			}
		}

		public bool LocalHasNonNullRevision
		{
			get
			{
				FileRev localFileRev = EffectiveLocalRevision;

				// A revision counts only when its id is not -1 and its label is non-empty.
				return Exists && !LocalIsUnknown && (localFileRev.RevId != -1) && !String.IsNullOrEmpty(localFileRev.Label);
			}
		}

		public long LocalVersionId
		{
			get
			{
				if (LocalVersion == null)
				{
					// Returns -1 when there is no local record, matching the id convention used
					// elsewhere.
					return -1;
				}

				return LocalVersion.Id;
			}
		}

		public bool IsLocalVersionUncommittedTip
		{
			get
			{
				// The local copy is treated as the uncommitted tip when it is unknown or at the
				// latest version while the file is checked out.
				return (LocalIsUnknown || LocalIsLatestVersion) && CheckedOut;
			}
		}

		public long EffectiveLocalCommittedVersionId
		{
			get
			{
				if (!IsLocalVersionUncommittedTip)
				{
					return EffectiveLocalVersion.Id;
				}

				// In the uncommitted-tip case the id comes from CommittedTip, which must have been
				// assigned.
				return CommittedTip.Id;
			}
		}

		public long EffectiveLocalCommittedVersionNumber
		{
			get
			{
				if (LocalIsUnknown)
				{
					return LatestVersion.MaxCkInVerNum;
				}

				// Takes the smaller of the two numbers. VerNum 7 with MaxCkInVerNum 6 yields 6,
				// the last checked-in version.
				return Math.Min(LocalVersion.MaxCkInVerNum, LocalVersion.VerNum);
			}
		}

		public long EffectiveLocalRevisionId
		{
			get
			{
				return EffectiveLocalRevision.RevId;
			}
		}

		public String LocalRevisionLabel
		{
			get
			{
				if (!Assessible || LocalIsUnknown)
				{
					return String.Empty;
				}

				return EffectiveLocalRevision.Label;
			}
		}

		public bool LocalHasState
		{
			get
			{
				return Assessible && !LocalIsUnknown && LocalVersion.FileLfCyc.LfCycStateId != -1;
			}
		}

		public String LocalStateName
		{
			get
			{
				if (!LocalHasState)
				{
					return String.Empty;
				}

				return LocalVersion.FileLfCyc.LfCycStateName;
			}
		}

		public bool LocalHasCategory
		{
			get
			{
				return Assessible && !LocalIsUnknown && LocalVersion.Cat.CatId != -1;
			}
		}

		public String LocalCategoryName
		{
			get
			{
				if (!LocalHasCategory)
				{
					return String.Empty;
				}

				return LocalVersion.Cat.CatName;
			}
		}

		public File EffectiveLocalVersion
		{
			get
			{
				// Falls back to the latest version when the local copy is unknown.
				if (!LocalIsUnknown)
				{
					return LocalVersion;
				}

				return LatestVersion;
			}
		}

		public FileRev EffectiveLocalRevision
		{
			get
			{
				// Uses the local revision only when it is known and not the latest. In every other
				// case the latest version's revision stands in, which is equivalent when the local
				// copy is already at the latest revision.
				if (!LocalIsLatestRevision && !LocalIsUnknown)
				{
					return LocalVersion.FileRev;
				}

				return LatestVersion.FileRev;
			}
		}

		#endregion

        #region Public methods

        /// <summary>
        /// Returns MaxConsumeFileId only when it exists and the effective revision is older than
        /// MaxRevId, and otherwise MaxFileId. For example, RevId 3, MaxRevId 5 and MaxConsumeFileId
        /// 20 give 20, while RevId 5 gives MaxFileId.
        /// </summary>
        public long GetEffectiveConsumableId()
        {
            FileRev localFileRev = EffectiveLocalRevision;

            bool hasConsumeFileId = localFileRev.MaxConsumeFileId != -1;
            bool isNotLatestRevision = localFileRev.RevId != localFileRev.MaxRevId;

            if (!hasConsumeFileId || !isNotLatestRevision)
            {
                return localFileRev.MaxFileId;
            }

            return localFileRev.MaxConsumeFileId;
        }

		public override String ToString()
		{
			var sb = new StringBuilder();

			// Non-existent files produce an empty string. Each field is prefixed with the platform
			// path-list separator.
			if (Exists)
			{
				sb.Append(Path.PathSeparator).Append(MasterId);
				sb.Append(Path.PathSeparator).Append(LatestVersion.Id);
				sb.Append(Path.PathSeparator).Append(LocalVersion != null ? LocalVersion.Id : -1);
				sb.Append(Path.PathSeparator).Append(IsMovedOrRenamed);
				sb.Append(Path.PathSeparator).Append(ExpectedPath);
				sb.Append(Path.PathSeparator).Append(Folder.FullName);
				sb.Append(Path.PathSeparator).Append(ExpectedName);
				sb.Append(Path.PathSeparator).Append(Name);
				sb.Append(Path.PathSeparator).Append(LocalRevisionLabel);
				sb.Append(Path.PathSeparator).Append(LocalStateName);
				sb.Append(Path.PathSeparator).Append(LocalCategoryName);
			}

			return sb.ToString();
		}

		#endregion
	}

	class FileBackup
	{
		#region Constructors

		/// <summary>
		/// When the file is absent nothing is recorded, so TempFilename stays null and Restore does
		/// nothing.
		/// </summary>
		public FileBackup(string filename)
		{
			if (System.IO.File.Exists(filename))
			{
				// save original filename
				OriginalFilename = filename;

				// make a copy of it
				FileAttributes attributes = System.IO.File.GetAttributes(filename);
				if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				{
					WasOriginalFileReadOnly = true;
					// The read-only flag is cleared before the move and remembered so that Restore
					// can put it back.
					attributes &= ~(FileAttributes.ReadOnly);
					System.IO.File.SetAttributes(filename, attributes);
				}
				else
				{
					WasOriginalFileReadOnly = false;
				}
				Backup();
			}
		}

		#endregion		

		#region Properties

		string TempFilename
		{
			get;
			set;
		}

		string OriginalFilename
		{
			get;
			set;
		}

		bool WasOriginalFileReadOnly
		{
			get;
			set;
		}

		#endregion

		#region Private methods

		private void Backup()
		{
			// create a random filename
			string temp = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(OriginalFilename)), Path.GetRandomFileName());

			// move/rename the file
			System.IO.File.Move(OriginalFilename, temp);

			// save the temporary filename for restore
			TempFilename = temp;
		}

        #endregion

        #region Public methods

        /// <summary>
        /// Deletes whatever now occupies the original path, moves the temporary file back, and
        /// reapplies read-only if the original had it.
        /// </summary>
        public void Restore()
		{
			if (string.IsNullOrEmpty(TempFilename))
			{
				return;
			}

			try
			{
				// delete the original file (if present) and restore the temporary file to its original name
				System.IO.File.Delete(OriginalFilename);
				System.IO.File.Move(TempFilename, OriginalFilename);
				if (WasOriginalFileReadOnly)
				{
					FileAttributes attributes = System.IO.File.GetAttributes(OriginalFilename);
					attributes |= FileAttributes.ReadOnly;
					System.IO.File.SetAttributes(OriginalFilename, attributes);
				}
			}
			finally
			{
				// must reset these regardless of whether the restore operation succeeds so that
				// Cleanup will not assume there are still outstanding temporaries to take care of
				// (which could result in a much more serious failure later!)
				TempFilename = null;
				OriginalFilename = null;
			}
		}

		/// <summary>
		/// Deletes the temporary file and ignores any error. After a Restore, TempFilename is
		/// already null, so the original is not touched.
		/// </summary>
		public void Cleanup()
		{
			if (TempFilename != null)
			{
				try
				{
					System.IO.File.Delete(TempFilename);
				}
				catch
				{
					// ignoring any failure conditions
				}

				TempFilename = null;
			}

			OriginalFilename = null;
			WasOriginalFileReadOnly = false;
		}

        #endregion
    }

	class VaultServer : Server
	{
		/// <summary>
		/// Root of the server chain. It adds no features of its own.
		/// </summary>
		public VaultServer()
		{
		}

		public override string RegistryName
		{
			get
			{
				return "Autodesk Vault Basic";
			}
		}

		public override string LocalizedName
		{
			get
			{
                return Resource.StrProductNameVault;
			}
		}

		public override ServerType Type
		{
			get
			{
				return ServerType.Vault;
			}
		}
	}

	class WorkgroupServer : VaultServer
	{
		public WorkgroupServer()
		{
			// These features go into the base collection. Derived constructors run after this one,
			// so Collaboration and Professional servers also receive these three features.
			SupportedFeatures.Add(Feature.DocumentManagement);
			SupportedFeatures.Add(Feature.AutoFileNaming);
			SupportedFeatures.Add(Feature.JobServer);
		}

		public override string RegistryName
		{
			get
			{
				return "Autodesk Vault Workgroup";
			}
		}

		public override string LocalizedName
		{
			get
			{
                return Resource.StrProductNameWorkgroup;
			}
		}

		public override ServerType Type
		{
			get
			{
				return ServerType.Workgroup;
			}
		}
	}

	class CollaborationServer : WorkgroupServer
	{
		public CollaborationServer()
		{
		}

		public override string RegistryName
		{
			get
			{
				return "Vault Collaboration";
			}
		}

		public override string LocalizedName
		{
			get
			{
                return Resource.StrProductNameCollaboration;
			}
		}

		public override ServerType Type
		{
			get
			{
				return ServerType.Collaboration;
			}
		}
	}

	class ProfessionalServer : CollaborationServer
	{
		public ProfessionalServer()
		{
			// Adds Item on top of the three features already added by the WorkgroupServer
			// constructor.
			SupportedFeatures.Add(Feature.Item);
		}

		public override string RegistryName
		{
			get
			{
				return "Autodesk Vault Professional";
			}
		}

		public override string LocalizedName
		{
			get
			{
                return Resource.StrProductNameProfressional;
			}
		}

		public override ServerType Type
		{
			get
			{
				return ServerType.Professional;
			}
		}
	}

	class FileState
	{
		public string Id
		{
			get;
			set;
		}

		/// <summary>
		/// Icons are keyed by UI theme, one dictionary for each icon size.
		/// </summary>
		public Dictionary<Configuration.UITheme, System.Drawing.Icon> SmallIcons
		{
			get;
			set;
		}

		public Dictionary<Configuration.UITheme, System.Drawing.Icon> LargeIcons
		{
			get;
			set;
		}

		public int Order
		{
			get;
			set;
		}

		public string Description
		{
			get;
			set;
		}
	}
}
