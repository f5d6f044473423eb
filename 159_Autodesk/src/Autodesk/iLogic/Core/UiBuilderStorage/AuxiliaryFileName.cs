/*
 * Works out where a form's state file or customization file lives for a UiFileStorage. When the
 * storage can write to its directory, the file sits next to the form file as "<name>.state.xml" or
 * "<name>.customize.xml". Otherwise it goes in the per-user profile directory, and the form's GUID
 * is added to the name. Reads compare timestamps with FileUtility.GetNewerFileName so that a newer
 * shared copy can still win.
 */
using System.IO;

using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.UiBuilder;
using Autodesk.iLogic.UiBuilderCore.Data;

namespace Autodesk.iLogic.Core.UiBuilderStorage
{
	/// <summary>
	/// Computes the names of the state and customization files of a form.
	/// </summary>
	internal class AuxiliaryFileName
	{
		/// <summary>
		/// Write access, directories and the form's path are copied once here, so a change in the
		/// storage's access after construction does not affect this instance.
		/// </summary>
		internal AuxiliaryFileName( AuxiliaryFileType fileType, UiFileStorage storage, FormSpecification formSpec )
		{
			this.fileType = fileType;
			haveWriteAccess = storage.HaveWriteAccess;
			directoryName = storage.DirectoryName;
			profileDirectoryName = storage.ProfileDirectoryName;
			this.formSpec = formSpec;
			formFileName = storage.FullPathName( formSpec.Name );
		}

		/// <summary>
		/// Lets one instance switch between the state and customization names, as
		/// UiFileStorage.DeleteFormSpecification does.
		/// </summary>
		internal AuxiliaryFileType FileType
		{
			set
			{
				fileType = value;
			}
		}

		private string Extension
		{
			get
			{
				// Any type other than State maps to the customization extension.
				if(fileType != AuxiliaryFileType.State)
					return ".customize.xml";

				return ".state.xml";
			}
		}

		internal string FileNameForRead
		{
			get
			{
				// Without write access, the shared auxiliary file is chosen if GetNewerFileName
				// picks the form file over the local one. Otherwise it picks between the shared
				// and local auxiliary files.
				if(haveWriteAccess)
					return FileName;

				string localFileName = LocalUserFileName;
				if(FileUtility.GetNewerFileName( formFileName, localFileName ) == formFileName)
					return FileName;

				return FileUtility.GetNewerFileName( FileName, LocalUserFileName );
			}
		}

		internal string FileNameForWrite
		{
			get
			{
				if(haveWriteAccess)
					return FileName;

				return LocalUserFileName;
			}
		}

		private string FileName
		{
			get
			{
				return Path.Combine( directoryName, formSpec.Name + Extension );
			}
		}

		private string LocalUserFileName
		{
			get
			{
				// For form "Main" this gives "Main_<guid in D format>.state.xml". The GUID keeps
				// per-user files of same-named forms apart.
				return Path.Combine( profileDirectoryName, formSpec.Name + "_" + formSpec.Guid.ToString( "D" ) + Extension );
			}
		}

		private AuxiliaryFileType fileType;
		private readonly bool haveWriteAccess;
		private readonly string directoryName;
		private readonly string profileDirectoryName;
		private readonly string formFileName;
		private FormSpecification formSpec;
	} // class AuxiliaryFileName
} // namespace Autodesk.iLogic.Core.UiBuilderStorage
