/*
 * Declares the repository access contract the utility code calls through: listing feature classes,
 * reading and writing a symbol definition as a stream by resource id, building folder info and
 * returning the repository root, plus an enumeration of schema property types numbered 0 to 12.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.Gis.Utility
{
    public interface IUtilityContext
    {
        List<FeatureClass> GetFeatureClasses(string resourceId);
        MemoryStream GetSymbolDefinition(string resourceId);
        bool SetSymbolDefinition(string resourceId, Stream stream);


        FolderInfo CreateFolderInfo(string resourceId);

        string GetRepositoryRoot();
    }

    /// <summary> PropertyDefinitionType Enumerated Type values for FeatureSource schema.
    ///</summary>
    public enum PropertyDefinitionTypeType
    {
        boolean = 0,
        @byte = 1,
        datetime = 2,
        @decimal = 3,
        @double = 4,
        int16 = 5,
        int32 = 6,
        int64 = 7,
        single = 8,
        @string = 9,
        blob = 10,
        clob = 11,
        geometry = 12,
    }
}
