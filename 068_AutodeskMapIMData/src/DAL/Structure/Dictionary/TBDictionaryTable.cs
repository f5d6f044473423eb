/*
 * Writes new feature class entries into the TB_DICTIONARY table, which this class wraps as a
 * DBTable. Insert draws an ID from the dictionary sequence, builds a row, and copies the feature
 * class's properties into the named columns. Before copying, it checks the schema for an object
 * named like the feature class and sets the class's TableDoesNotExist flag from whether that
 * object is a view. It returns the F_CLASS_ID read back after insertion, or -1 when the row cannot
 * be created or inserted.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.Schema;

namespace Autodesk.Map.IM.Data.DAL.Structure.Dictionary
{
    /// <summary>
    /// Represents the TB_Dictionary table.
    /// </summary>
    internal class TBDictionaryTable : DBTable
    {
        #region Constants

        /// <summary>
        /// Table and sequence names; Insert takes each new row's ID from the sequence.
        /// </summary>
        public static readonly string DICTIONARY_TABLE_NAME = "TB_DICTIONARY";
        public static readonly string DICTIONARY_SEQUENCE_NAME = "TB_DICTIONARY_S";

        /// <summary>
        /// One-letter codes, one per feature class kind named by the field; each letter is
        /// distinct.
        /// </summary>
        public readonly char TYPE_POINT = 'P', 
                             TYPE_LINE = 'L', 
                             TYPE_POLYGON = 'O', 
                             TYPE_LABEL = 'A', 
                             TYPE_COLLECTION = 'C', 
                             TYPE_ATTRIBUTE = 'T', 
                             TYPE_RASTER = 'R',
                             TYPE_XREF = 'X',
                             TYPE_CENTROID = 'E',
                             TYPE_COMPOUND_SURFACE = 'S',
                             TYPE_COMPOUND_LINESTRING = 'I',
                             TYPE_ACAD_COLLECTION = 'D',
                             TYPE_WMS_MAP = 'W',
                             TYPE_DIMENSION = 'M';

        /// <summary>
        /// Column names of TB_DICTIONARY, used by Insert to address the row's attributes by name.
        /// </summary>
        internal readonly string DEFAULT_F_CLASS_ID          = "F_CLASS_ID";
        internal readonly string DEFAULT_F_CLASS_NAME        = "F_CLASS_NAME";
        internal readonly string DEFAULT_CAPTION             = "CAPTION";
        internal readonly string DEFAULT_F_CLASS_TYPE        = "F_CLASS_TYPE";
        internal readonly string DEFAULT_READ_ONLY           = "READ_ONLY";
        internal readonly string DEFAULT_ACTIVE              = "ACTIVE";
        internal readonly string DEFAULT_TABLE_DOES_NOT_EXIST= "TABLE_DOES_NOT_EXIST";
        internal readonly string DEFAULT_TOPIC_ID            = "TOPIC_ID";
        internal readonly string DEFAULT_PARENT_F_CLASS_ID   = "PARENT_F_CLASS_ID";
        internal readonly string DEFAULT_SPATIAL_RELATE      = "SPATIAL_RELATE";
        internal readonly string DEFAULT_MIN_X               = "MIN_X";
        internal readonly string DEFAULT_MIN_Y               = "MIN_Y";
        internal readonly string DEFAULT_MAX_X               = "MAX_X";
        internal readonly string DEFAULT_MAX_Y               = "MAX_Y";
        internal readonly string DEFAULT_MIN_Z               = "MIN_Z";
        internal readonly string DEFAULT_MAX_Z               = "MAX_Z";
        internal readonly string DEFAULT_TOLERANCE           = "TOLERANCE";
        internal readonly string DEFAULT_DIMENSION           = "DIMENSION";
        internal readonly string DEFAULT_SRID                = "SRID";
        internal readonly string DEFAULT_USER_DEFINED_ORIENTATION = "USER_DEFINED_ORIENTATION";
        internal readonly string DEFAULT_VERSION_ENABLED          = "VERSION_ENABLED";
        internal readonly string DEFAULT_FEATURE_REPRESENTATION   = "FEATURE_REPRESENTATION";
        internal readonly string DEFAULT_USER_DEFINED_ELEVATION   = "USER_DEFINED_ELEVATION";
        internal readonly string DEFAULT_MODEL_F_CLASS_ID         = "MODEL_F_CLASS_ID";

        #endregion
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TBDictionaryTable"/> class.
        /// </summary>
        /// <param name="connection">The DataAccess connection.</param>
        internal TBDictionaryTable(Map.IM.Data.Provider.Connection connection)
            : base(connection, DICTIONARY_TABLE_NAME)
        {
        }

        /// <summary>
        /// Inserts into the Structure.
        /// </summary>
        /// <param name="featureClass">The name of the feature class featureClass to be inserted.</param>
        /// <returns>The ID of the newly created feature class.</returns>
        internal long Insert(FeatureClass featureClass)
        {
            // The next value is drawn from TB_DICTIONARY_S through the provider's structure
            // support and handed to CreateRow.
            object nextID = Factory.GetInstance(this.Connection).CreateStructureSupport(this.Connection).GetSequenceValueAndIncrement(DICTIONARY_SEQUENCE_NAME);
            Row row = CreateRow(nextID);
            // A missing row gives the same -1 failure value as a failed insert.
            if (row == null) return -1L;

            ITable schemaTable;
            // If the schema knows an object with this name, the flag is overwritten on the
            // caller's feature class: true for a view, false for a table. If the name is not
            // found, the caller's value stays.
            if (this.Connection.GetSchemaInfo().TryGetTable(featureClass.Name, out schemaTable))
            {
                featureClass.TableDoesNotExist = (schemaTable.IsView);
            }

            row.Attributes.Get(DEFAULT_F_CLASS_NAME).Value          = featureClass.Name;
            // A null or empty caption falls back to the name, so caption "" with name "PIPE"
            // stores "PIPE".
            row.Attributes.Get(DEFAULT_CAPTION).Value               = string.IsNullOrEmpty(featureClass.Caption) ? featureClass.Name : featureClass.Caption;
            row.Attributes.Get(DEFAULT_F_CLASS_TYPE).Value          = FeatureClass.GetFeatureClassType(featureClass.Type);
            // Boolean properties are stored as 1 or 0 here and in the lines below.
            row.Attributes.Get(DEFAULT_READ_ONLY).Value             = featureClass.ReadOnly ? 1 : 0;
            row.Attributes.Get(DEFAULT_TABLE_DOES_NOT_EXIST).Value  = featureClass.TableDoesNotExist ? 1 : 0;
            row.Attributes.Get(DEFAULT_TOPIC_ID).Value              = featureClass.ParentTopicID;
            // An ID of 0 or below means no parent and is stored as DBNull, so 0 becomes NULL while
            // 42 stays 42.
            row.Attributes.Get(DEFAULT_PARENT_F_CLASS_ID).Value     = (featureClass.ParentFeatureClassID > 0) ? featureClass.ParentFeatureClassID : DBNull.Value;
            row.Attributes.Get(DEFAULT_SPATIAL_RELATE).Value        = featureClass.SpatialMask;
            row.Attributes.Get(DEFAULT_MIN_X).Value                 = featureClass.MinX;
            row.Attributes.Get(DEFAULT_MIN_Y).Value                 = featureClass.MinY;
            row.Attributes.Get(DEFAULT_MIN_Z).Value                 = featureClass.MinZ;
            row.Attributes.Get(DEFAULT_MAX_X).Value                 = featureClass.MaxX;
            row.Attributes.Get(DEFAULT_MAX_Y).Value                 = featureClass.MaxY;
            row.Attributes.Get(DEFAULT_MAX_Z).Value                 = featureClass.MaxZ;
            row.Attributes.Get(DEFAULT_TOLERANCE).Value             = featureClass.Tolerance;
            row.Attributes.Get(DEFAULT_DIMENSION).Value             = featureClass.Dimensions;
            // A feature class without a coordinate system stores SRID 0.
            row.Attributes.Get(DEFAULT_SRID).Value                  = (featureClass.CoordinateSystem == null) ? 0 : featureClass.CoordinateSystem.Id;
            row.Attributes.Get(DEFAULT_USER_DEFINED_ORIENTATION).Value = (featureClass.UserDefinedOrientation) ? 1 : 0;
            row.Attributes.Get(DEFAULT_FEATURE_REPRESENTATION).Value   = featureClass.Representation;
            row.Attributes.Get(DEFAULT_USER_DEFINED_ELEVATION).Value   = featureClass.UserDefinedElevation;
            // As with the parent ID, a model ID of 0 or below is stored as DBNull.
            row.Attributes.Get(DEFAULT_MODEL_F_CLASS_ID).Value         = (featureClass.ModelFeatureClassID > 0) ? featureClass.ModelFeatureClassID : DBNull.Value;

            // Callers must treat -1 as failure, since IDs come from the sequence.
            if (InsertRow(ref row) == false) 
                return -1L;

            // The ID is read from the row that InsertRow hands back by ref, not from nextID.
            long insertedFClassID = row.Attributes.Get(DEFAULT_F_CLASS_ID).ValueLong;
            return insertedFClassID;
        }
    }
}
