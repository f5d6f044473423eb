namespace Autodesk.Map.IM.Display.Settings
{
  using System;
  using Autodesk.Map.IM.Display.Settings.Properties;

  public static class Constants
  {
    public const string FeatureSourceResourceType = "FeatureSource";
    public const string FeatureSourceExtension = ".FeatureSource";
    public const string LayerDefinitionExtension = ".LayerDefinition";

    public const string SymbolDefinitionResourceType = "SymbolDefinition";
    public const string SymbolDefinitionExtension = ".SymbolDefinition";

    public const string LibraryPrefix = "Library://";
    public const string TopobaseDefaultFeatureSourceNamePrefix = "Topobase_";
    public const string FeatureSourcePrefix = "fsd://";

    public const string TopobaseDisplayModelExtension = ".tbdm";
    public const string TopobaseDisplayModelMapExtension = ".tbdmmap";
    public const string LayerFileExtension = ".layer";
    public const string DwgFileExtension = ".dwg";
    public const string SymbolLibraryExtension = ".symbollibrary";

    public const string TopobaseDisplayModelBackupExtension = ".tbdm.zip";

    /// <summary>
    /// Same directory name as the one used by the settings service for the default repository under
    /// the roaming root.
    /// </summary>
    public const string DefaultRepositoryPath = "Display Model Repository";

    /// <summary>
    /// Constant key for writing/reading display model names (used in XML serialization of DisplayModel) 
    /// </summary>
    public const string DisplayModelNameKey = "DisplayModelName";
    /// <summary>
    /// Constant key for writing/reading display model map names (used in XML serialization of DisplayModelMap) 
    /// </summary>
    public const string DisplayModelMapNameKey = "DisplayModelMapName";
    /// <summary>
    /// Constant key for reading/writing display model map layer mapping (used in XML serialization of DisplayModelMap) 
    /// </summary>
    public const string DisplayModelMapLayerMappingKey = "DisplayModelMapLayerMapping";

    /// <summary>
    /// Marked as an error, so any use fails to compile. The value remains only for binary
    /// compatibility.
    /// </summary>
    [Obsolete("Use Autodesk.Map.IM.Display.Settings.Properties.Resources.DefaultDisplayModelName instead.", true)]
    public static readonly string newDMName = "New Display Model";

    [Obsolete("Use Autodesk.Map.IM.Display.Settings.Properties.Resources.DefaultDisplayModelMapName instead.",true)]
    public static readonly string newDMMapName = "New Display Model Map";

    /// <summary>
    /// File dialog filter for display model files, built from the .tbdm extension.
    /// </summary>
    public static readonly string DMFileFilter = "(*" + Constants.TopobaseDisplayModelExtension + ")|*" +
                                                  Constants.TopobaseDisplayModelExtension;
    /// <summary>
    /// Name of Spatial Advanced Conditions.
    /// </summary>
    public const string TBAdvancedSpatialConditionString = "TB_ADVANCED_SPATIAL_CONDITION";

    /// <summary>
    /// These provider names are mutable static fields rather than constants, so they can be
    /// reassigned at run time.
    /// </summary>
    public static string TBProviderName = "Autodesk.Topobase.3.2";
    public static string SQLiteProviderName = "OSGeo.SQLite";
    public static string TKIPostgreSQLProviderName = "TKI.PostgreSQL";
  }
}
