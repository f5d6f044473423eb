/*
 * Maps a feature group row onto a metadata entry whose fields are declared by the Field attributes
 * and read or written through the base class accessors by the string keys below. Member features
 * live in a FeatureGroupFeatureList that is created on first access. Insertion runs in two steps:
 * the group's creation date is stamped before the insert, and its collected features are inserted
 * afterwards, once the group has an ID they can point to. Deleting the group empties that list
 * first. The template link drives the lookup of template features that the group does not yet
 * reference.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Templates.Data
{
    /// <summary>
    /// Represents a FeatureGroup.
    /// </summary>
    [DebuggerDisplay("ID = {ID}, TemplateID = {TemplateID}")]
    [Field(ATTR_ID, typeof(Int64), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_TEMPLATE_ID, typeof(Int64), HasIndex = true)]
    [Field(ATTR_CREATION_DATE, typeof(DateTime), IsLazy = true, IsReadOnly = true)]
    [Field(ATTR_USER_FLAG, typeof(String), IsLazy = true)]
    [Field(ATTR_SCALE_FACTOR, typeof(Double), IsLazy = true)]
    [Field(ATTR_GEOM, typeof(Geometry), IsLazy = true)]
    [Field(ATTR_ORIENTATION, typeof(Double), IsLazy = true)]
    [Field(ATTR_ISMIRROR, typeof(Boolean), IsLazy = true)]
    public partial class FeatureGroup : MetaDataEntry
    {
        internal const string ATTR_ID = "FID";
        internal const string ATTR_TEMPLATE_ID = "FID_TEMPLATE";
        internal const string ATTR_CREATION_DATE = "DATE_CREATION";
        internal const string ATTR_USER_FLAG = "USER_FLAG";
        internal const string ATTR_SCALE_FACTOR = "SCALE_FACTOR";
        internal const string ATTR_GEOM = "GEOM";
        internal const string ATTR_ORIENTATION = "ORIENTATION";
        internal const string ATTR_QUALITY = "QUALITY";
        internal const string ATTR_Z = "Z";
        internal const string ATTR_ISMIRROR = "IS_MIRROR";
        #region Topics
        public const string TOPIC_NAME = "Templates";
        #endregion
        /// <summary>
        /// Created lazily by Features and stays null if nothing ever read Features, which
        /// OnInserted uses to skip feature insertion.
        /// </summary>
        private FeatureGroupFeatureList featureList;

        public FeatureGroup()
        {
        }

        /// <summary>
        /// Returns the ID of this FeatureGroup.
        /// </summary>
        public long? ID
        {
            get
            {
                return GetNullable<long>(ATTR_ID);
            }
        }

        public long? TemplateID
        {
            get
            {
                return GetNullable<long>(ATTR_TEMPLATE_ID);
            }
            internal set
            {
                SetNullable<long>(ATTR_TEMPLATE_ID, value);
            }
        }

        public DateTime? CreationDate
        {
            get
            {
                // Passes DateTime.MinValue as the lookup default; the field is read-only and is
                // written only in OnInserting.
                return GetValueType<DateTime>(ATTR_CREATION_DATE, DateTime.MinValue);
            }
        }

        public String UserFlag
        {
            get
            {
                return GetObject<string>(ATTR_USER_FLAG);
            }
            set
            {
                this[ATTR_USER_FLAG] = value;
            }
        }

        public double? ScaleFactor
        {
            get
            {
                return GetNullable<Double>(ATTR_SCALE_FACTOR);
            }
            set
            {
                SetNullable(ATTR_SCALE_FACTOR, value);
            }
        }

        public Point Geom
        {
            get
            {
                Geometry geom = GetObject<Geometry>(ATTR_GEOM);
                // Stored as a general Geometry; the as cast gives null when the stored shape is
                // not a Point, as well as when nothing is stored.
                return geom as Point;
            }
            set
            {
                this[ATTR_GEOM] = value;
            }
        }

        public double? Orientation
        {
            get
            {
                return GetNullable<double>(ATTR_ORIENTATION);
            }
            set
            {
                SetNullable(ATTR_ORIENTATION, value);
            }
        }

        public bool? IsMirrored
        {
            get
            {
                return GetNullable<bool>(ATTR_ISMIRROR);
            }
            set
            {
                SetNullable<bool>(ATTR_ISMIRROR, value);
            }
        }

        public FeatureGroupFeatureList Features
        {
            get
            {
                // Built on first access and then reused, so items added before the group is
                // inserted stay in the same list instance for OnInserted.
                if (featureList == null)
                    featureList = new FeatureGroupFeatureList(this);
                return featureList;
            }
        }

        protected override void OnInserting()
        {
            // Uses SetReadOnlyValue because the creation date field is declared read-only; the
            // value is local time from DateTime.Now.
            SetReadOnlyValue(ATTR_CREATION_DATE, DateTime.Now);
        }

        /// <summary>
        /// Runs after the group row is stored, so the group now has an ID; each feature already in
        /// the list is then inserted, and FeatureGroupFeature.OnInserting copies that ID into the
        /// feature's group reference. Before this point the list reports WorkDisconnected, because
        /// the group ID was null.
        /// </summary>
        protected override void OnInserted()
        {
            // No list means Features was never read, so there are no pending features.
            if (featureList == null)
                return;
            foreach (var item in featureList)
                featureList.Insert(item);
        }

        protected override void OnDeleting()
        {
            // Going through Features rather than the field creates the list when needed, so the
            // clear runs even if Features was never read before the delete.
            this.Features.Clear();
        }

        /// <summary>
        /// Returns the features of the group's template that no member of this group references
        /// through TemplateFeatureId. Example: template features with IDs 10, 11 and 12, and
        /// members pointing at 10 and 12 plus one member with no template feature ID, give a list
        /// holding only 11. A template that cannot be found yields an empty list.
        /// </summary>
        public IList<TemplateFeature> FindUnistantiatedTemplateFeatures()
        {
            // Both are needed: the template ID to look the template up, and the collection, which
            // must be a FeatureGroupList, to reach the connection.
            if (!this.TemplateID.HasValue || this.Collection == null)
            {
                throw new InvalidOperationException();
            }
            List<TemplateFeature> u = new List<TemplateFeature>();
            FeatureGroupList d = (FeatureGroupList)this.Collection;
            var t = d.Connection.Templates[this.TemplateID.Value];
            if (t != null)
            {
                // Sized to the member count; members without a template feature ID are left out of
                // the set.
                Autodesk.Map.IM.Collections.Generic.HashSet<long> eg = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(this.Features.Count);
                foreach (var item in this.Features)
                {
                    if (item.TemplateFeatureId.HasValue)
                        eg.Add(item.TemplateFeatureId.Value);
                }
                foreach (var item in t.Features)
                {
                    if (!eg.Contains(item.ID))
                        u.Add(item);
                }
            }
            return u;
        }

        /// <summary>
        /// Same check as the overload below, with the error text discarded.
        /// </summary>
        public static bool CheckDataModel(TBConnection connection)
        {
            string localizedError;
            return CheckDataModel(connection, out localizedError);
        }

        /// <summary>
        /// Checks the data model of the given connection.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="localizedError">contains a localized error string or null if the check was successful.</param>
        /// <returns>false if the check failed.</returns>
        public static bool CheckDataModel(TBConnection connection, out string localizedError)
        {
            // The retry flag from the wider overload is ignored; on success the error text is
            // reset to null, whatever the wider overload returned.
            var res = CheckDataModel(connection, out var needsRetry, out localizedError);
            if (res)
            {
                localizedError = null;
                return true;
            }
            return false;
        }
    }
}
