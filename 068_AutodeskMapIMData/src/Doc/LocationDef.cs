/*
 * Exposes one location definition record whose columns are declared by the Field attributes and
 * read or written through the MetaDataEntry indexer and typed getters, keyed by the ATTR_
 * constants. ID is read-only; the four feature class IDs (line, point, polygon, collection) and
 * the name are editable and carry validation rules for TB_LOCATION_DEF. ToString, a name comparer
 * and an Updated event raised from the base OnUpdated hook support showing and sorting
 * definitions. SchemaPlanLocationDef adds a fixed schema plan reference.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Properties;

namespace Autodesk.Map.IM.Data.Doc
{
    /// <summary>
    /// MetaData for TB_LOCATION_DEF
    /// </summary>
    [DebuggerDisplay("ID = {ID}, Name = {Name}")]
    [Field("ID", typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field("F_CLASS_ID_LINE", typeof(long))]
    [Field("F_CLASS_ID_POINT", typeof(long))]
    [Field("F_CLASS_ID_POLYGON", typeof(long))]
    [Field("F_CLASS_ID_COLLECTION", typeof(long))]
    [Field("NAME", typeof(string))]
    public class LocationDef : MetaDataEntry
    {
        /// <summary>
        /// Each getter and setter looks its value up by these strings, so they must match the names
        /// in the Field attributes above.
        /// </summary>
        public const string ATTR_ID = "ID";
        public const string ATTR_F_CLASS_ID_LINE = "F_CLASS_ID_LINE";
        public const string ATTR_F_CLASS_ID_POINT = "F_CLASS_ID_POINT";
        public const string ATTR_F_CLASS_ID_POLYGON = "F_CLASS_ID_POLYGON";
        public const string ATTR_F_CLASS_ID_COLLECTION = "F_CLASS_ID_COLLECTION";
        public const string ATTR_NAME = "NAME";

        public LocationDef()
        {
        }

        /// <summary>
        /// Only the name and the point and line class IDs are set, so PolygonFeatureClassID and
        /// CollectionFeatureClassID read the -1 fallback.
        /// </summary>
        public LocationDef(string name, long pointFeatureClassID, long lineFeatureClassID)
        {
            Name = name;
            PointFeatureClassID = pointFeatureClassID;
            LineFeatureClassID = lineFeatureClassID;
        }


        public long ID
        {
            // -1 is the fallback passed to GetValueType when no ID value is held.
            get { return GetValueType(ATTR_ID, -1L); }
        }


        [AttributeValidationRule("TB_LOCATION_DEF", ATTR_F_CLASS_ID_LINE)]
        public long LineFeatureClassID
        {
            get { return GetValueType(ATTR_F_CLASS_ID_LINE, -1L); }
            // Writes go through the base indexer under the same column name the getter reads.
            set { this[ATTR_F_CLASS_ID_LINE] = value; }
        }


        [AttributeValidationRule("TB_LOCATION_DEF", ATTR_F_CLASS_ID_POINT)]
        public long PointFeatureClassID
        {
            get { return GetValueType(ATTR_F_CLASS_ID_POINT, -1L); }
            set { this[ATTR_F_CLASS_ID_POINT] = value; }
        }


        [AttributeValidationRule("TB_LOCATION_DEF", ATTR_F_CLASS_ID_POLYGON)]
        public long PolygonFeatureClassID
        {
            get { return GetValueType(ATTR_F_CLASS_ID_POLYGON, -1L); }
            set { this[ATTR_F_CLASS_ID_POLYGON] = value; }
        }


        [AttributeValidationRule("TB_LOCATION_DEF", ATTR_F_CLASS_ID_COLLECTION)]
        public long CollectionFeatureClassID
        {
            get { return GetValueType(ATTR_F_CLASS_ID_COLLECTION, -1L); }
            set { this[ATTR_F_CLASS_ID_COLLECTION] = value; }
        }


        [AttributeValidationRule("TB_LOCATION_DEF", ATTR_NAME)]
        public string Name
        {
            get { return GetObject<string>(ATTR_NAME); }
            set { this[ATTR_NAME] = value; }
        }

        public override string ToString()
        {
            // A null or empty name falls back to the localized resource text, so a label is always
            // returned.
            return !string.IsNullOrEmpty(Name) ? Name : Resources.UnnamedLocationDefinition;
        }


        public event EventHandler Updated;

        /// <summary>
        /// Overrides the base hook to raise Updated with empty args; the null check skips raising
        /// when nothing is subscribed.
        /// </summary>
        protected internal override void OnUpdated()
        {
            if (Updated != null)
                Updated(this, EventArgs.Empty);
        }


        /// <summary>
        /// Orders by Name, ignoring case under the current culture, so "pipe" and "Pipe" compare as
        /// 0; a null definition on either side throws instead of being ordered.
        /// </summary>
        public class DefaultNameComparer : IComparer<LocationDef>
        {
            public int Compare(LocationDef locationDef1, LocationDef locationDef2)
            {
                if (locationDef1 == null || locationDef2 == null)
                    throw new ArgumentNullException();
                return String.Compare(locationDef1.Name, locationDef2.Name, true, CultureInfo.CurrentCulture);
            }
        }
    }

    /// <summary>
    /// Uses the parameterless base constructor, so every column starts unset; the plan is kept and
    /// cannot be replaced because the setter is private.
    /// </summary>
    public class SchemaPlanLocationDef : LocationDef
    {
        public SchemaPlanLocationDef(Schematics.SchemaPlan schemaPlan)
        {
            SchemaPlan = schemaPlan;
        }

        public Schematics.SchemaPlan SchemaPlan { get; private set; }
    }
}
