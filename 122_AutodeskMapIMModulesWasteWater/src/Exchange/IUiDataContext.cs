/*
 * Declares the state and operations that a user interface binds to: it picks an importer and
 * files, runs and cancels the import, collects its errors, and then matches or reloads features
 * against the main document. It extends INotifyPropertyChanged so bound views can refresh when a
 * value changes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange
{
	public interface IUiDataContext : INotifyPropertyChanged
	{
		//
		// Import results
		//

		ICollection<Import> OpenImports { get; }

		Import Import { get; set; }

		Document ImportDocument { get; }

		Document MainDocument { get; }

		//
		// Import files
		//

		ICollection<string> RegisteredImporterNames { get; }

		string SelectedImporterName { get; set; }

		IImporter SelectedImporter { get; }

		ObservableCollection<FileInfo> SelectedFiles { get; }

		bool SelectedFilesValid { get; set; }


		/// <summary>
		/// errorMessage is an out parameter, so an implementation must assign it on every return
		/// path.
		/// </summary>
		bool CheckJobConfigurationForModifcation(Document document, out string errorMessage);

		bool ImportFiles(IStatusDisplay status);

		bool HasImportErrors { get; }

		ObservableCollection<string> ImportErrors { get; }

		bool ImportRunning { get; }
		void CancelRunningImport();

		//
		// Data matching 
		//

		DataMatching.DataMatching MatchImportFeaturesToMainFeatures(IStatusDisplay status);

		DataMatching.DataMatching LoadStateOfFeatures(IStatusDisplay status);
	}
}
