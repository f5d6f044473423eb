using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Data.ImportExport;

/// <summary>
/// Provides event arguments for the event PlotBaseExporting.
/// </summary>
public class PlotBaseExportingEventArgs : CancelEventArgs
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PlotBaseExportingEventArgs"/> class.
    /// </summary>
    /// <param name="plotBase">The PlotBase which is going to be exported.</param>
    /// <exception cref="ArgumentNullException">gets thrown when plotBase is null</exception>
    public PlotBaseExportingEventArgs(IPlotBase plotBase) : base(false)
    {
        if (plotBase == null)
        {
            throw new ArgumentNullException(nameof(plotBase));
        }
        PlotBase = plotBase;
    }

    /// <summary>
    /// Gets the PlotBase which is going to be exported.
    /// </summary>
    public IPlotBase PlotBase { get; private set; }
}

/// <summary>
/// Provides event arguments for the event InvalidPlotBase.
/// </summary>
public class InvalidPlotBaseEventArgs : CancelEventArgs
{
    /// <summary>
    /// Initializes a new instance of the <see cref="InvalidPlotBaseEventArgs"/> class.
    /// </summary>
    /// <param name="xmlPlotBaseId">The id of the PlotBase in the xml file which failed validation.</param>
    /// <param name="xmlPlotBaseName">The name of the PlotBase in the xml file which failed validation.</param>
    /// <param name="validationErrors">The list of the validation errors of the PlotBase.</param>
    public InvalidPlotBaseEventArgs(long xmlPlotBaseId, string xmlPlotBaseName, ICollection<string> validationErrors)
        : base(true)
    {
        XmlPlotBaseId = xmlPlotBaseId;
        XmlPlotBaseName = xmlPlotBaseName;
        ValidationErrors = validationErrors;
    }

    /// <summary>
    /// Gets the id of the PlotBase in the xml file which failed validation.
    /// </summary>
    public long XmlPlotBaseId { get; private set; }

    /// <summary>
    /// Gets the name of the PlotBase in the xml file which failed validation.
    /// </summary>
    public string XmlPlotBaseName { get; private set; }

    /// <summary>
    /// Gets the validation errors of the PlotBase.
    /// The event will only be raised when this list has at least one element.
    /// </summary>
    public ICollection<string> ValidationErrors { get; private set; }
}

/// <summary>
/// Provides event arguments for the event PlotBaseImporting.
/// </summary>
public class PlotBaseImportingEventArgs : CancelEventArgs
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PlotBaseImportingEventArgs"/> class.
    /// </summary>
    /// <param name="xmlPlotBaseId">The id of the PlotBase in the xml file which gets imported.</param>
    /// <param name="xmlPlotBaseName">The name of the PlotBase in the xml file which gets imported.</param>
    public PlotBaseImportingEventArgs(long xmlPlotBaseId, string xmlPlotBaseName) : base(false)
    {
        XmlPlotBaseId = xmlPlotBaseId;
        XmlPlotBaseName = xmlPlotBaseName;
    }

    /// <summary>
    /// Gets the id of the PlotBase in the xml file which gets imported.
    /// </summary>
    public long XmlPlotBaseId { get; private set; }

    /// <summary>
    /// Gets the name of the PlotBase in the xml file which gets imported.
    /// </summary>
    public string XmlPlotBaseName { get; private set; }
}

/// <summary>
/// Provides event arguments for the event PlotBaseImported.
/// </summary>
public class PlotBaseImportedEventArgs : CancelEventArgs
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PlotBaseImportedEventArgs"/> class.
    /// </summary>
    /// <param name="xmlPlotBaseId">The id of the PlotBase in the xml file which got imported.</param>
    /// <param name="xmlPlotBaseName">The name of the PlotBase in the xml file which got imported.</param>
    /// <param name="importedPlotBase">The imported PlotBase.</param>
    public PlotBaseImportedEventArgs(long xmlPlotBaseId, string xmlPlotBaseName, IPlotBase importedPlotBase) : base(false)
    {
        XmlPlotBaseId = xmlPlotBaseId;
        XmlPlotBaseName = xmlPlotBaseName;
        ImportedPlotBase = importedPlotBase;
    }

    /// <summary>
    /// Gets the id of the PlotBase in the xml file which got imported.
    /// </summary>
    public long XmlPlotBaseId { get; private set; }

    /// <summary>
    /// Gets the name of the PlotBase in the xml file which got imported.
    /// </summary>
    public string XmlPlotBaseName { get; private set; }

    /// <summary>
    /// Gets the imported PlotBase.
    /// </summary>
    public IPlotBase ImportedPlotBase { get; private set; }
}

/// <summary>
/// Provides event arguments for the event PlotFolderRenamed.
/// </summary>
public class PlotFolderRenamedEventArgs : EventArgs
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PlotFolderRenamedEventArgs"/> class.
    /// </summary>
    /// <param name="xmlGroupName">The name of the group in the xml file.</param>
    /// <param name="newGroupName">The new name of the group.</param>
    public PlotFolderRenamedEventArgs(string xmlGroupName, string newGroupName)
    {
        XmlGroupName = xmlGroupName;
        NewGroupName = newGroupName;
    }

    /// <summary>
    /// Gets the name of the group in the xml file.
    /// </summary>
    public string XmlGroupName { get; private set; }

    /// <summary>
    /// Gets the new name of the group.
    /// </summary>
    public string NewGroupName { get; private set; }
}

/// <summary>
/// Provides event arguments for the RowNodeImporting event.
/// </summary>
public class RowNodeImportingEventArgs : EventArgs
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RowNodeImportingEventArgs"/> class.
    /// </summary>
    /// <param name="sourceRowNodeId">The id of the GEOLINE, GEOPOINT, APPENDIXPAGE or APPENDIXPAGEELEMENT in the source database we want to import.</param>
    /// <param name="sourceRowNode">The GEOLINE, GEOPOINT, APPENDIXPAGE or APPENDIXPAGEELEMENT from xml file which gets imported.</param>
    /// <param name="targetFeatureClass">The target feature class for the row.</param>
    public RowNodeImportingEventArgs(long sourceRowNodeId, [NotNull] RowNode sourceRowNode, [NotNull] FeatureClass targetFeatureClass)
    {
        // Both the row node and target feature class are required; the id is a plain value and
        // needs no check.
        if (sourceRowNode == null)
        {
            throw new ArgumentNullException(nameof(sourceRowNode));
        }

        if (targetFeatureClass == null)
        {
            throw new ArgumentNullException(nameof(targetFeatureClass));
        }
        SourceRowNode = sourceRowNode;
        SourceRowNodeId = sourceRowNodeId;
        TargetFeatureClass = targetFeatureClass;
    }

    /// <summary>
    /// Gets the id of the GEOLINE, GEOPOINT, APPENDIXPAGE or APPENDIXPAGEELEMENT in the source database we want to import.
    /// </summary>
    public long SourceRowNodeId { get; private set; }

    /// <summary>
    /// Gets the GEOLINE, GEOPOINT, APPENDIXPAGE or APPENDIXPAGEELEMENT from xml file which gets imported.
    /// </summary>
    [NotNull]
    public RowNode SourceRowNode { get; private set; }

    /// <summary>
    /// Gets the target feature class for the new row.
    /// </summary>
    [NotNull]
    public FeatureClass TargetFeatureClass { get; private set; }
}

/// <summary>
/// Provides event arguments for the event FeatureInserting.
/// </summary>
public class FeatureInsertingEventArgs : EventArgs
{
    /// <summary>
    /// The parent feature.
    /// </summary>
    [CanBeNull]
    public Feature ParentFeature;

    /// <summary>
    /// The feature which is going to be inserted.
    /// </summary>
    [NotNull]
    public Feature InsertingFeature;

    /// <summary>
    /// Initializes a new instance of the <see cref="FeatureInsertingEventArgs"/> class.
    /// </summary>
    /// <param name="parentFeature">The parent feature.</param>
    /// <param name="insertingFeature">The feature which is going to be inserted.</param>
    public FeatureInsertingEventArgs([CanBeNull] Feature parentFeature, [NotNull] Feature insertingFeature)
    {
        // ParentFeature may be null for a top-level feature, but the feature being inserted must
        // be given.
        if (insertingFeature == null)
        {
            throw new ArgumentNullException(nameof(insertingFeature));
        }

        ParentFeature = parentFeature;
        InsertingFeature = insertingFeature;
    }
}
