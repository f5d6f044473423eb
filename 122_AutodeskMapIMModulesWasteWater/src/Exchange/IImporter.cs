using System.Collections.Generic;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Tools.Threading;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange
{
    /// <summary>
    /// A file format that waste-water features are imported from. Importers are registered by
    /// name in the <see cref="ExchangeRegistry"/>, which creates a new instance for each import.
    /// </summary>
    public interface IImporter
    {
        /// <summary>
        /// The name under which the importer is registered and offered for selection.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The filter of the file open dialog.
        /// </summary>
        string FileOpenDialogFilter { get; }

        /// <summary>
        /// How many files one import may read.
        /// </summary>
        int MaxNumberOfFiles { get; }

        /// <summary>
        /// The files to import.
        /// </summary>
        IList<FileInfo> Files { get; }

        /// <summary>
        /// The media files of the import, with the server path each is stored under.
        /// </summary>
        IDictionary<FileInfo, string> MediaFiles { get; }

        /// <summary>
        /// Creates the features in the import document.
        /// </summary>
        FeatureFactory FeatureFactory { get; set; }

        /// <summary>
        /// The connection of the main document that the features are imported into.
        /// </summary>
        TBConnection MainConnection { get; set; }

        /// <summary>
        /// Checks the files.
        /// </summary>
        ValidateResult Validate();

        /// <summary>
        /// Fills the import record from the files. The FID must stay as it is.
        /// </summary>
        bool FillImportData(Import import);

        /// <summary>
        /// Reads the files and hands each feature to the callback. False if the import failed.
        /// </summary>
        bool Import(ProducerCallback<FeatureItem> callback, Import import, IStatusDisplay statusDisplay, ExchangeResult result);

        /// <summary>
        /// Changes the imported features inside the import transaction.
        /// </summary>
        void AfterImportModifications(Import import, TBConnection connection, IStatusDisplay statusDisplay);
    }
}
