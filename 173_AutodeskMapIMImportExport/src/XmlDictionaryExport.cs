using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.ImportExport
{
    /// <summary>
    /// Dictionary export class. Will export records from TB_DICTIONARY
    /// </summary>
    public class XmlDictionaryExport : XmlTableExport
    {
        /// <summary>The dictionary table name.</summary>
        public const string DictionaryTableName = "TB_DICTIONARY";
        /// <summary>The f class ID attribute name.</summary>
        public const string FClassIdAttributeName = "F_CLASS_ID";
        /// <summary>The name of the f class name attribute.</summary>
        public const string FClassNameAttributeName = "F_CLASS_NAME";

        /// <summary>
        /// Returns null for null input so the base class treats it as "all rows"; duplicate classes
        /// collapse in the set.
        /// </summary>
        private static IEnumerable<long> GetFeatureClassIds(IEnumerable<FeatureClass> featureClasses)
        {
            if (null == featureClasses)
                return null;

            Autodesk.Map.IM.Collections.Generic.HashSet<Int64> featureClassIds = new Autodesk.Map.IM.Collections.Generic.HashSet<Int64>();
            foreach (FeatureClass fClass in featureClasses)
                featureClassIds.Put(fClass.ID);

            return featureClassIds;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Autodesk.Map.IM.ImportExport.XmlDictionaryExport"/> class.
        /// </summary>
        /// <param name="tbConnection">
        /// Connection to the source database.
        /// </param>
        /// <param name="featureClassIds">
        /// List of IDs of TB_CLASS rows for the feature classes to export dictionary information for.
        /// </param>
        public XmlDictionaryExport(TBConnection tbConnection, IEnumerable<Int64> featureClassIds) : base(tbConnection, GetDBTable(tbConnection, DictionaryTableName), featureClassIds)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Autodesk.Map.IM.ImportExport.XmlDictionaryExport"/> class.
        /// </summary>
        /// <param name="tbConnection">
        /// Connection to the source database.
        /// </param>
        /// <param name="featureClasses">
        /// Feature classes to export the dictionary entries for.
        /// </param>
        public XmlDictionaryExport(TBConnection tbConnection, IEnumerable<FeatureClass> featureClasses) : base(tbConnection, GetDBTable(tbConnection, DictionaryTableName), GetFeatureClassIds(featureClasses))
        {
        }
    }
}
