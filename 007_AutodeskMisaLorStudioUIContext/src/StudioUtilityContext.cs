/*
 * Answers the style editor's lookups through the one site connection given at construction. Each
 * resource method asks the connection for resource info by id, narrows it to the expected kind
 * with as, and then reads or writes it. A resource of another kind gives null or false.
 * GetRepositoryRoot does not use the connection.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Autodesk.Gis.Utility;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.UIContext
{
    /// <summary>
    /// The style editor's lookups of feature classes, symbol definitions and folders, answered by
    /// the studio's site connection.
    /// </summary>
    public class StudioUtilityContext : IUtilityContext
    {
        /// <summary>
        /// Set once by the constructor and shared by every lookup.
        /// </summary>
        private SiteConnection m_connection;

        public StudioUtilityContext(SiteConnection connection)
        {
            m_connection = connection;
        }

        /// <summary>
        /// The classes of a feature source, by schema and name; null when the source is missing.
        /// </summary>
        public virtual List<FeatureClass> GetFeatureClasses(string resourceId)
        {
            // as gives null when the id names another kind of resource, so a wrong kind is treated
            // like a missing source.
            FeatureSourceInfo featureSource = m_connection.NewResourceInfo(resourceId) as FeatureSourceInfo;
            if (featureSource == null || !featureSource.Exists)
            {
                return null;
            }

            List<FeatureClass> featureClasses = new List<FeatureClass>();
            // FeatureClass's helpers split each returned name into schema and class. A null array
            // gives an empty list, unlike a missing source, which gives null.
            string[] classNames = featureSource.GetClassNames(null);
            if (classNames != null)
            {
                foreach (string className in classNames)
                {
                    FeatureClass featureClass = new FeatureClass();
                    featureClass.SchemaName = FeatureClass.GetSchema(className);
                    featureClass.Name = FeatureClass.GetName(className);
                    featureClasses.Add(featureClass);
                }
            }
            return featureClasses;
        }

        public virtual MemoryStream GetSymbolDefinition(string resourceId)
        {
            // Stays null, and is returned as null, unless the id is an existing symbol definition.
            MemoryStream stream = null;
            SymbolDefinitionInfo symbolDefinition = m_connection.NewResourceInfo(resourceId) as SymbolDefinitionInfo;
            if (symbolDefinition != null && symbolDefinition.Exists)
            {
                stream = new MemoryStream();
                // Open fills the new stream, and the caller owns the stream that is returned.
                symbolDefinition.Open(stream);
            }
            return stream;
        }

        public virtual bool SetSymbolDefinition(string resourceId, Stream stream)
        {
            SymbolDefinitionInfo symbolDefinition = m_connection.NewResourceInfo(resourceId) as SymbolDefinitionInfo;
            // Exists is not checked here, unlike in GetSymbolDefinition, so false means only that
            // the id did not give a symbol definition.
            if (symbolDefinition == null)
            {
                return false;
            }
            symbolDefinition.Save(stream);
            return true;
        }

        public virtual FolderInfo CreateFolderInfo(string resourceId)
        {
            return m_connection.NewFolderInfo(resourceId);
        }

        public virtual string GetRepositoryRoot()
        {
            // Fixed library root path; the connection is not consulted.
            return ResourcePath.LibraryRoot;
        }
    }
}
