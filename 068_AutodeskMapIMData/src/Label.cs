using System;
using System.Diagnostics;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Representation of a label.
    /// </summary>
    /// <includesecurity>
    /// <capability identifier="Database table" name="TB_LABEL">
    /// <modifier name="Insert" />
    /// <modifier name="Update" />
    /// <modifier name="Delete" />
    /// <modifier name="Execute" />
    /// <modifier name="Select" />
    /// </capability>
    /// </includesecurity>
    /// <seealso cref="Autodesk.Map.IM.Data.MetaData.MetaDataEntry" />
    [DebuggerDisplay("ID: {ID}, FC: {LabelFeatureClass.Name}, Parent: {ParentFeatureClass.Name}")]
    [MetaData.Field(ATTR_ID, typeof(long), HasIndex = true, IsReadOnly = true, IndexIsUnique = true)]
    [MetaData.Field(ATTR_PARENT_F_CLASS_ID, typeof(long))]
    [MetaData.Field(ATTR_TBL_F_CLASS_ID, typeof(long))]
    public class Label : MetaData.MetaDataEntry
    {
        /// <summary>
        /// The database connection.
        /// </summary>
        private readonly TBConnection _tbConnection;
        /// <summary>
        /// The parent feature class of the label.
        /// </summary>
        private FeatureClass _parentFC;
        /// <summary>
        /// The label feature class of the label.
        /// </summary>
        private FeatureClass _labelFC;

        internal const string ATTR_ID = "ID";
        internal const string ATTR_PARENT_F_CLASS_ID = "PARENT_F_CLASS_ID";
        internal const string ATTR_TBL_F_CLASS_ID = "TBL_F_CLASS_ID";

        /// <summary>
        /// Initializes a new instance of the Label class.
        /// </summary>
        /// <param name="tbConnection">The database connection.</param>
        public Label([NotNull] TBConnection tbConnection)
        {
            // The connection is required because both feature-class properties resolve their IDs
            // through it.
            if (tbConnection == null)
            {
                throw new ArgumentNullException("tbConnection");
            }

            this._tbConnection = tbConnection;
        }

        /// <summary>
        /// Initializes a new instance of the Label class.
        /// </summary>
        /// <param name="tbConnection">The database connection.</param>
        /// <param name="id">The ID of the label.</param>
        /// <param name="labelFeatureClassID">The ID of the feature class that is supposed to contain the labels.</param>
        /// <param name="parentFeatureClassID">The ID of the parent feature class.</param>
        public Label([NotNull] TBConnection tbConnection, long id, long labelFeatureClassID, long parentFeatureClassID) : this(tbConnection)
        {
            // SetReadOnlyValue is used because ID is marked IsReadOnly. Assigning it through the
            // indexer like the other fields does not fit that setup.
            this.SetReadOnlyValue(ATTR_ID , id);
            this.LabelFeatureClassID = labelFeatureClassID;
            this.ParentFeatureClassID = parentFeatureClassID;
        }

        /// <summary>
        /// ID of the label.
        /// </summary>
        public long ID
        {
            // -1 is returned while no ID has been stored, for example on a label made with only a
            // connection.
            get { return this.GetValueType(ATTR_ID, -1L); }
        }

        /// <summary>
        /// ID of the feature class holding the labels.
        /// </summary>
        [AttributeValidationRule("TB_LABEL", "TBL_F_CLASS_ID")]
        public long LabelFeatureClassID
        {
            // long.MinValue is returned while the field is unset, so it can be told apart from any
            // real class ID.
            get { return this.GetValueType(ATTR_TBL_F_CLASS_ID, long.MinValue); }
            set { this[ATTR_TBL_F_CLASS_ID] = value; }
        }

        /// <summary>
        /// ID of the parent feature class.
        /// </summary>
        [AttributeValidationRule("TB_LABEL", "PARENT_F_CLASS_ID")]
        public long ParentFeatureClassID
        {
            get { return this.GetValueType(ATTR_PARENT_F_CLASS_ID, long.MinValue); }
            set { this[ATTR_PARENT_F_CLASS_ID] = value; }
        }

        /// <summary>
        /// Returns the FeatureClass containing the labels.
        /// </summary>
        public FeatureClass LabelFeatureClass
        {
            get
            {
                // The class is resolved once and then kept. Setting LabelFeatureClassID afterwards
                // does not clear this cached value. A null lookup result is not cached, so it is
                // looked up again on the next read.
                if(this._labelFC == null)
                {
                    this._labelFC = this._tbConnection.FeatureClasses[this.LabelFeatureClassID];
                }
                return this._labelFC;
            }
        }

        /// <summary>
        /// Returns the parent FeatureClass.
        /// </summary>
        public FeatureClass ParentFeatureClass
        {
            get
            {
                // This is cached the same way as LabelFeatureClass. The first non-null class is
                // kept even if ParentFeatureClassID changes later.
                if (this._parentFC == null)
                {
                    this._parentFC = this._tbConnection.FeatureClasses[this.ParentFeatureClassID];
                }
                return this._parentFC;
            }
        }
    }
}
