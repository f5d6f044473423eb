/*
 * Keeps a project's forms as files under the active design project's DesignDataPath in
 * "iLogic\UI", one "<name>.xml" per form. State and customization files are named by
 * AuxiliaryFileName. Without write access to the project data path, writes and most auxiliary
 * files go instead to the per-user Inventor application-data folder. The write-access answer is
 * cached in static fields for three seconds and shared by all instances. Changes to the form list
 * raise GlobalFormsEvents notifications.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using Autodesk.iLogic.Common.InventorUtils;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.UiBuilder;
using Autodesk.iLogic.UiBuilderCore.Data;
using Autodesk.iLogic.UiBuilderCore.Storage;

using Inventor;

namespace Autodesk.iLogic.Core.UiBuilderStorage
{
	/// <summary>
	/// Stores the form specification in a file.
	/// </summary>
	public class UiFileStorage : iLogic.UiBuilder.UiStorage
	{
		public UiFileStorage( Application app )
		{
			string iLogicSubDirName = @"iLogic" + @"\" + @"UI";
			baseDirectoryName = app.DesignProjectManager.ActiveDesignProject.DesignDataPath;
			directoryName = Path.Combine( baseDirectoryName, iLogicSubDirName );
			profileDirectoryName = GetProfileDirectory( app, iLogicSubDirName );
		}

		public bool IsGlobal
		{
			get
			{
				return true;
			}
		}

		public bool HaveWriteAccess
		{
			get
			{
				DateTime now = DateTime.Now;
				var ellapsed = now - haveWriteAccess_checkTime;
				// The check is repeated only after more than three seconds. For example, a check
				// at time t is reused at t+2s and refreshed at t+4s. Because the cache is static,
				// the answer is reused by every instance regardless of its base directory.
				if(!haveWriteAccess_cache.HasValue || ellapsed.TotalSeconds > checkWriteAccessInterval)
				{
					haveWriteAccess_cache = FileUtility.HaveWriteAccessToFolder( baseDirectoryName );
					haveWriteAccess_checkTime = now;
				}
				return haveWriteAccess_cache.Value;
			}
		}

		public bool ContainsForms
		{
			get
			{
				if(!Directory.Exists( directoryName ))
					return false;

				DirectoryInfo dirInfo = new DirectoryInfo( directoryName );
				// Any .xml file counts, including state and customization files.
				return dirInfo.GetFiles( "*.xml" ).Length != 0;
			}
		}
		#region Storage interface

		public void DeleteFormSpecification( string formName )
		{
			// The spec is loaded before its file is deleted because the auxiliary file names need
			// its GUID.
			FormSpecification spec = null;
			if(FormSpecificationExists( formName ))
			{
				spec = LoadFormSpecification( formName );
			}

			// An access error stops the remaining deletes, but the removal event is still raised.
			// File.Delete does not throw for a missing file.
			try
			{
				File.Delete( FullPathName( formName ) );
				if(spec != null)
				{
					// Only the write-side names are deleted. Without write access these are the
					// per-user files, and the shared state and customization files stay.
					var fileName = new AuxiliaryFileName( AuxiliaryFileType.State, this, spec );
					File.Delete( fileName.FileNameForWrite );

					fileName.FileType = AuxiliaryFileType.Customization;
					File.Delete( fileName.FileNameForWrite );
				}
			}
			catch(UnauthorizedAccessException)
			{ }

			GlobalFormsEvents.OnFormRemoved( formName );
		}

		public void DeleteOldFormSpecification( UiBuilder.NameChange nameChange )
		{
			// The comparison ignores case because Windows file names do. Deleting after a
			// case-only rename would remove the file that was just saved.
			if(!string.Equals( nameChange.OldName, nameChange.NewName, StringComparison.OrdinalIgnoreCase ))
			{
				DeleteFormSpecification( nameChange.OldName );
			}
		}

		public void DeleteAll()
		{
			if(!Directory.Exists( directoryName ))
				return;

			DirectoryInfo dirInfo = new DirectoryInfo( directoryName );

			// This deletes every .xml file in the shared directory, including state and
			// customization files. The per-user profile directory is not touched.
			FileInfo[] files = dirInfo.GetFiles( "*.xml" );
			try
			{
				foreach(FileInfo file in files)
				{
					file.Delete();
				}
			}
			catch(UnauthorizedAccessException)
			{
			}
			GlobalFormsEvents.OnFormsListChanged( false );
		}


		public bool FormSpecificationExists( string formName )
		{
			return File.Exists( FullPathName( formName ) );
		}

		public bool IsReadOnly( string formName )
		{
			if(!FormSpecificationExists( formName ))
				return false;

			// Only the ReadOnly attribute bit of the form file is tested.
			return (File.GetAttributes( FullPathName( formName ) ) &
				FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
		} // IsReadOnly

		public FormSpecification LoadFormSpecification( string formName )
		{
			if(!FormSpecificationExists( formName ))
				return new FormSpecification( formName );

			return FormSpecification.RestoreFromFile<FormSpecification>( FullPathName( formName ) );
		}



		public void SaveFormSpecification( FormSpecification formSpec )
		{
			formSpec.EnsureGuids();

			EnsureDirectory();
			formSpec.SaveToFile( FullPathName( formSpec.Name ) );
			if(!formSpec.AllowCustomization)
				DeleteCustomization( formSpec );

			GlobalFormsEvents.OnFormsListChanged( false );
		}


		public ICollection<string> UsedNames( string nameToExclude )
		{
			HashSet<string> combined = new HashSet<string>( StringComparer.Create( CultureInfo.InvariantCulture, true ) );
			if(!Directory.Exists( directoryName ))
				return combined;

			DirectoryInfo dirInfo = new DirectoryInfo( directoryName );
			foreach(FileInfo fi in dirInfo.GetFiles( "*.xml" ))
			{
				string formName = Path.GetFileNameWithoutExtension( fi.Name );
				// Exclusion is checked before the suffix filter, against the name with only ".xml"
				// removed.
				if(nameToExclude != null && formName.Equals( nameToExclude, StringComparison.OrdinalIgnoreCase ))
				{
					continue;
				}

				// GetFileNameWithoutExtension strips only ".xml", so "Main.state.xml" shows up
				// here as "Main.state".
				if(formName.EndsWith( ".state", StringComparison.OrdinalIgnoreCase ) ||
					formName.EndsWith( ".customize", StringComparison.OrdinalIgnoreCase ))
				{
					// Files with state and customize extensions do not constitute forms.
					continue;
				}

				combined.Add( Path.GetFileName( formName ) );
			}

			return combined;
		}

		public ICollection<string> FormNames
		{
			get
			{
				return UsedNames( FormSpecification.LauncherUiName );
			}
		} // FormNames


		public void Rename( string oldFormName, string newFormName )
		{
			UiStorageCommon.RenameForm( this, oldFormName, newFormName );

			// This is case-insensitive for the same file-name reason as
			// DeleteOldFormSpecification.
			if(!string.Equals( oldFormName, newFormName, StringComparison.OrdinalIgnoreCase ))
				DeleteFormSpecification( oldFormName );
		}

		public void SaveFormState( FormSpecification formSpec, FormStatePersist formSize )
		{
			EnsureDirectory();
			var fileName = new AuxiliaryFileName( AuxiliaryFileType.State, this, formSpec );
			// The file is written to the shared or profile location according to the current write
			// access.
			formSize.SaveToFile( fileName.FileNameForWrite );
		}

		public FormStatePersist LoadFormState( FormSpecification formSpec )
		{
			var fileName = new AuxiliaryFileName( AuxiliaryFileType.State, this, formSpec );
			string stateFileName = fileName.FileNameForRead;

			// A state file left behind for a form that no longer exists is ignored.
			if(!FormSpecificationExists( formSpec.Name ) || !File.Exists( stateFileName ))
				return new FormStatePersist();

			return FormStatePersist.RestoreFromFile( stateFileName );
		}


		public void SaveCustomization( FormSpecification formSpec,
		CustomizationStorage customizationStorage )
		{
			EnsureDirectory();
			var fileName = new AuxiliaryFileName( AuxiliaryFileType.Customization, this, formSpec );
			customizationStorage.SaveToFile( fileName.FileNameForWrite );
		}

		public void SaveCustomization( FormSpecification formSpec, byte[] bytes )
		{
			EnsureDirectory();
			var fileName = new AuxiliaryFileName( AuxiliaryFileType.Customization, this, formSpec );
			// FileMode.CreateNew fails if the file exists, so the delete that follows is also
			// needed for the write to succeed.
			string outFileName = fileName.FileNameForWrite;
			try
			{
				// As on error the new file is not written, the old file should
				// be deleted.
				File.Delete( outFileName );
				using(var fs = new FileStream( outFileName, FileMode.CreateNew, FileAccess.Write ))
				{
					fs.Write( bytes, 0, bytes.Length );
				}
			}
			catch(UnauthorizedAccessException)
			{ }
		}

		public bool LoadCustomization( FormSpecification formSpec,
		CustomizationStorage customizationStorage )
		{
			var fileName = new AuxiliaryFileName( AuxiliaryFileType.Customization, this, formSpec );
			string stateFileName = fileName.FileNameForRead;
			FileInfo info = new FileInfo( stateFileName );

			// An empty customization file is treated as none.
			if(!FormSpecificationExists( formSpec.Name ) || !info.Exists || info.Length == 0)
				return false;

			return customizationStorage.RestoreFromFile( stateFileName );
		}

		public byte[] LoadCustomization( FormSpecification formSpec )
		{
			var fileName = new AuxiliaryFileName( AuxiliaryFileType.Customization, this, formSpec );
			string stateFileName = fileName.FileNameForRead;

			// Unlike the overload above, this does not check that the form itself exists.
			if(!File.Exists( stateFileName ))
				return new byte[0];

			return FileStreamUtility.ReadFileBytes( stateFileName );
		}

		public void DeleteCustomization( FormSpecification formSpec )
		{
			try
			{
				var fileName = new AuxiliaryFileName( AuxiliaryFileType.Customization, this, formSpec );
				File.Delete( fileName.FileNameForWrite );
			}
			catch(UnauthorizedAccessException)
			{ }
		}


		public void ResetFormState( FormSpecification formSpec )
		{
			UiStorageCommon.ResetFormState( this, formSpec );
		}

		public void ResetStateAndCustomization( FormSpecification formSpec )
		{
			UiStorageCommon.ResetStateAndCustomization( this, formSpec );
		}

		#endregion Storage interface


		#region UiFileStorage-specific

		internal string FullPathName( string formName )
		{
			return Path.Combine( directoryName, formName + ".xml" );
		}

		public void EnsureDirectory()
		{
			if(HaveWriteAccess)
				Directory.CreateDirectory( directoryName ); // The return value is ignored, see the documentation.
			else
				Directory.CreateDirectory( profileDirectoryName );
		}

		public string DirectoryName
		{
			get
			{
				return directoryName;
			}
		}

		internal string ProfileDirectoryName
		{
			get
			{
				return profileDirectoryName;
			}
		}

		/// <summary>
		/// Opens the shared directory, and also the profile directory when there is no write
		/// access. If the directory cannot be created because of access rights, nothing is opened.
		/// </summary>
		public void LaunchDirectories()
		{
			try
			{
				EnsureDirectory();
			}
			catch(UnauthorizedAccessException)
			{
				return;
			}

			ProcessUtility.StartProcess( DirectoryName );

			if(!HaveWriteAccess)
				ProcessUtility.StartProcess( ProfileDirectoryName );
		} // LaunchDirectories

		#endregion UiFileStorage-specific


		private static string GetProfileDirectory( Inventor.Application app, string iLogicSubDirName )
		{
			// The year text from VersionYear.GetYear is appended straight after "Inventor ". If it
			// were "2024", the result would be "...\Autodesk\Inventor 2024\iLogic\UI".
			string userAppData = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ), "Autodesk" + @"\" + "Inventor " );
			var version = app.SoftwareVersion;
			string digits = VersionYear.GetYear( version.DisplayVersion );
			return Path.Combine( userAppData + digits, iLogicSubDirName );
		}

		private readonly string directoryName;
		private readonly string baseDirectoryName;
		private readonly string profileDirectoryName;

		/// <summary>
		/// This is in seconds and is compared with TimeSpan.TotalSeconds.
		/// </summary>
		private const double checkWriteAccessInterval = 3;
		private static bool? haveWriteAccess_cache;
		/// <summary>
		/// The check time starts in the past, but the first call refreshes anyway because the cache
		/// has no value yet.
		/// </summary>
		private static DateTime haveWriteAccess_checkTime = new DateTime( 2000, 1, 1 );

	} // class UiFileStorage
} // namespace Autodesk.iLogic.Core.UiBuilderStorage
