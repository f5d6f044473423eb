/*
 * Maps the TB_COMPOUND table, where each row pairs a parent feature class with a child feature
 * class by their IDs. Compound is one row: its ID, parent and child class IDs are stored as named
 * values, and its feature class properties resolve those IDs through the connection's
 * FeatureClasses. Compounds is the list over that table, creating a Compound for each entry
 * through the factory handed to its base and opening the table lazily. Its lookups scan every
 * entry in order and return the first match or null, and Add uses the child lookup to skip parents
 * that already have a compound.
 */
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// a compound feature consists out of a combination of a feature from the parent featureclass and one from the child featureclass.
    /// </summary>
    [Field("ID", typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field("PARENT_F_CLASS_ID", typeof(long))]
    [Field("CHILD_F_CLASS_ID", typeof(long))]
    public class Compound : MetaDataEntry
    {
        /// <summary>
        /// Used only to resolve the stored class IDs into FeatureClass objects.
        /// </summary>
        private readonly TBConnection _tbConnection;

        internal const string ATTR_ID = "ID";
        internal const string ATTR_PARENT_F_CLASS_ID = "PARENT_F_CLASS_ID";
        internal const string ATTR_CHILD_F_CLASS_ID = "CHILD_F_CLASS_ID";

        public Compound([NotNull] TBConnection tbConnection)
        {           
            if (tbConnection == null)
                throw new System.ArgumentNullException(nameof(tbConnection));

            _tbConnection = tbConnection;
        }

        /// <summary>
        /// Takes the child ID before the parent ID; Compounds.Add passes them in this order.
        /// </summary>
        public Compound(TBConnection tbConnection, long childFeatureClassID, long parentFeatureClassID) : this(tbConnection)
        {
            ChildFeatureClassID = childFeatureClassID;
            ParentFeatureClassID = parentFeatureClassID;
        }

        public Compound(TBConnection tbConnection, long id, long childFeatureClassID, long parentFeatureClassID)
            : this(tbConnection, childFeatureClassID, parentFeatureClassID)
        {
            // ID is a read-only field, so it is written through SetReadOnlyValue rather than
            // through the indexer that the other properties use.
            SetReadOnlyValue(ATTR_ID, id);
        }

        public long ID
        {
            get
            {
                // Returns -1 when no ID value is stored.
                return GetValueType(ATTR_ID, -1L);
            }
        }

        public long ChildFeatureClassID
        {
            get
            {
                // Returns long.MinValue when no child ID is stored, and ChildFeatureClass would
                // then look up that value.
                return GetValueType(ATTR_CHILD_F_CLASS_ID, long.MinValue);
            }
            set
            {
                this[ATTR_CHILD_F_CLASS_ID] = value;
            }
        }

        public long ParentFeatureClassID
        {
            get
            {
                return GetValueType(ATTR_PARENT_F_CLASS_ID, long.MinValue);
            }
            set
            {
                this[ATTR_PARENT_F_CLASS_ID] = value;
            }
        }

        public FeatureClass ChildFeatureClass
        {
            get
            {
                // Resolved on every access rather than cached, so it follows the current content
                // of the connection's FeatureClasses.
                return _tbConnection.FeatureClasses[ChildFeatureClassID];
            }
        }

        public FeatureClass ParentFeatureClass
        {
            get
            {
                return _tbConnection.FeatureClasses[ParentFeatureClassID];
            }
        }
    }

    /// <summary>
    /// This class defines all compound features that are stored in this database.
    /// </summary>
    public class Compounds : MetaDataList<Compound>
    {
        internal const string TABLE_NAME = "TB_COMPOUND";
        private readonly TBConnection _tbConnection;
        private DBTable _table;

        public Compounds([NotNull] TBConnection tbConnection) : base(() => new Compound(tbConnection))
        {
            if (tbConnection == null)
                throw new System.ArgumentNullException(nameof(tbConnection));

            _tbConnection = tbConnection;
        }

        [NotNull]
        protected override Table Table
        {
            get
            {
                // Created on first use and reused afterwards.
                if (_table == null)
                {
                    _table = new DBTable(_tbConnection, TABLE_NAME);
                }
                return _table;
            }
        }

        /// <summary>
        /// Gets the definition of the compound.
        /// </summary>
        /// <value>
        /// The compound.
        /// </value>
        [CanBeNull]
        public Compound this[FeatureClass featureClass]
        {
            get
            {
                // Matches the class on either side, so for a class that is a parent in one
                // compound and a child in another, whichever entry the enumeration yields first is
                // returned.
                foreach (Compound compound in this)
                {
                    if (compound.ParentFeatureClassID == featureClass.ID || compound.ChildFeatureClassID == featureClass.ID)
                    {
                        return compound;
                    }
                }
                return null;
            }
        }

        [CanBeNull]
        public FeatureClass GetParentFeatureClass(FeatureClass compoundFeatureClass)
        {
            foreach (Compound compound in this)
            {
                if (compound.ChildFeatureClassID == compoundFeatureClass.ID)
                {
                    return compound.ParentFeatureClass;
                }
            }

            return null;
        }

        [CanBeNull]
        public FeatureClass GetChildFeatureClass(FeatureClass parentFeatureClass)
        {
            foreach (Compound compound in this)
            {
                if (compound.ParentFeatureClassID == parentFeatureClass.ID)
                {
                    return compound.ChildFeatureClass;
                }
            }
            
            return null;
        }

        /// <summary>
        /// Adds the new compound definition.
        /// </summary>
        /// <param name="parentFeatureClass">The parent feature class.</param>
        /// <param name="compoundFeatureClass">The child feature class.</param>
        public void Add(FeatureClass parentFeatureClass, FeatureClass compoundFeatureClass)
        {
            // Only the parent side is checked: if the parent already has any child, the call
            // returns without adding anything, even when the given child is a different class.
            if (GetChildFeatureClass(parentFeatureClass) != null)
            {
                return;
            }

            var compound = new Compound(_tbConnection, compoundFeatureClass.ID, parentFeatureClass.ID);
            Add(compound);
        }
    }
}
