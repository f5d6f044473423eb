using System.Collections.Generic;
using System.IO;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange
{
    /// <summary>
    /// A file format that waste-water features are exported to. Exporters are registered by name
    /// in the <see cref="ExchangeRegistry"/>, which creates a new instance for each export.
    /// </summary>
    public interface IExporter
    {
        /// <summary>
        /// The name under which the exporter is registered and offered for selection.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// True if the exported metadata needs a property name and number.
        /// </summary>
        bool RequiresPropertyNameNumber { get; }

        /// <summary>
        /// The connection of the document whose features are exported.
        /// </summary>
        TBConnection Connection { get; set; }

        /// <summary>
        /// The metadata record (WW_EXPORT) of this export, or null.
        /// </summary>
        Export Metadata { get; set; }

        /// <summary>
        /// The output directory.
        /// </summary>
        DirectoryInfo Directory { get; set; }

        /// <summary>
        /// The output file name.
        /// </summary>
        string FileName { get; set; }

        /// <summary>
        /// The data that is exported.
        /// </summary>
        ExchangeScope Scope { get; set; }

        /// <summary>
        /// Checks the features before the export starts. False refuses them, with the reason in
        /// <paramref name="message"/>.
        /// </summary>
        bool ReviewFeaturesToExport(MultiHashMap<FeatureClass, FeatureItem, List<FeatureItem>> features, out string message);

        /// <summary>
        /// Writes the features. False if the export was cancelled.
        /// </summary>
        bool Export(MultiHashMap<FeatureClass, FeatureItem, List<FeatureItem>> features, IStatusDisplay statusDisplay, ExchangeResult result);
    }
}
