using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Properties;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Export
{
    /// <summary>
    /// Base of the exporters that write features into a coordinate file. What an exporter
    /// supports is read from its <see cref="CoordinateExporterDescriptionAttribute"/>.
    /// </summary>
    public abstract class CoordinateExporter
    {
        private CoordinateExporterDescriptionAttribute Info =>
            (CoordinateExporterDescriptionAttribute)System.Attribute.GetCustomAttribute(GetType(), typeof(CoordinateExporterDescriptionAttribute))
            ?? new CoordinateExporterDescriptionAttribute(null, null);

        /// <summary>The file the export writes.</summary>
        public FileInfo ExportFile { get; set; }

        /// <summary>Whether an existing file is extended rather than replaced.</summary>
        public bool AppendExistingFile { get; set; }

        /// <summary>Whether the field codes are written with the points.</summary>
        public bool ExportFieldCodes { get; set; }

        /// <summary>The overview of the export settings that the log keeps.</summary>
        public string SettingsOverwiew { get; set; }

        public string Name => Resources.ResourceManager.GetString(Info.NameResource ?? string.Empty) ?? Info.NameResource ?? GetType().Name;

        public string Description => Resources.ResourceManager.GetString(Info.DescriptionResource ?? string.Empty) ?? Info.DescriptionResource;

        public bool IsConfigurable => Info.IsConfigurable;

        public bool SupportsFileExpanding => Info.SupportsFileExpanding;

        public string DefaultFileExtension => Info.DefaultFileExtension;

        public Dependency SupportsFieldCodes => Info.SupportsFieldCodes;

        /// <summary>Whether the exporter has all it needs; a configurable one says so itself.</summary>
        public virtual bool DataComplete => true;

        public virtual bool HasPropertiesControl => false;

        public virtual Control CreatePropertiesControl(object data, bool isThemeSupportable) => null;

        public abstract bool Export(IList<KeyValuePair<Feature, string>> features, IList<KeyValuePair<UtilityFeature, string>> utilityFeatures, IStatusDisplay statusForm, out ErrorLog log);

        public override string ToString() => Name;
    }
}
