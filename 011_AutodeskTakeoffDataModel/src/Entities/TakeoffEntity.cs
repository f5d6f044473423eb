using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using System.Runtime.Serialization;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.DataModel.Entities
{
    /// <summary>
    /// Abstract base class of entities defined in DataModel
    /// </summary>
    [Serializable]
    public abstract class TakeoffEntity : Observable, ITakeoffEntity, IInternalTakeoffEntity, ISerializable
    {
        #region Constants

        /// <summary>
        /// Each of these strings is the key a value is stored under in serialized data.
        /// GetObjectData and the deserialization constructor must use the same key for each value.
        /// Renaming a key, including the spelling of the subcontractor key, stops existing
        /// serialized entities from loading.
        /// </summary>
        private const string IdentifyWBS = "WBS";
        private const string IdentifyName = "Name";
        private const string IdentifyDescription = "Description";
        private const string IdentifyLastModifiedTime = "LastModifiedTime";
        private const string IdentifyQuantity1 = "Quantity1";
        private const string IdentifyQuantity2 = "Quantity2";
        private const string IdentifyMaterialTotalCost = "MaterialTotalCost";
        private const string IdentifyLaborTotalCost = "LaborTotalCost";
        private const string IdentifySubconstractorTotalCost = "SubconstractorTotalCost";
        private const string IdentifyEquipmentTotalCost = "EquipmentTotalCost";
        private const string IdentifyTotalCost = "TotalCost";
        private const string IdentifyUserDefinedList = "UserDefinedList";
        private const string IdentifyCatalogParameters = "CatalogParameters";
        private const string IdentifyRemarks = "Remarks";
        private const string IdentifyType = "Type";
        private const string IdentifyLocked = "Locked";
        private const string IdentifyVisible = "Visible";
        private const string IdentifySource = "Source";
        private const string IdentifyParent = "Parent";
        private const string IdentifyChildren = "Children";
        private const string IdentifyTemplatePath = "TemplatePath";
        private const string IdentifyEntityHelper = "EntityHelper";
        private const string IdentifyAutotakeoffPath = "AutoTakeoffPath";
        #endregion

        /// <summary>
        /// Separator placed between the names or WBS codes of path labels, e.g.
        /// "Walls\Interior\Drywall".
        /// </summary>
        private const string mNamePathSeparator = @"\";

        #region Protected Attributes

        protected string mWBS;
        protected string mName;
        protected string mDescription;
        protected LastModifiedTime mLastModifiedTime;
        protected IQuantity mQuantity1;
        protected IQuantity mQuantity2;
        protected double mMaterialTotalCost;
        protected double mLaborTotalCost;
        protected double mSubcontractorTotalCost;
        protected double mEquipmentTotalCost;
        protected double mTotalTime;
        protected double mTotalCost;
        protected IList<UserDefinedField> mUserDefinedList;
        protected IList<CatalogParameter> mCatalogParameters;
        [NonSerialized]
        protected int mDatabaseID;
        protected string mRemarks;
        protected TakeoffEntityType mType;
        [NonSerialized]
        protected bool mSelected;
        protected bool mLocked;
        protected bool mVisible;
        [NonSerialized]
        protected bool mExpand;
        [NonSerialized]
        protected bool mFiltered;
        protected EntitySource mEntitySource;
        protected ITakeoffEntity mParent;
        protected IList<ITakeoffEntity> mChildren;
        protected IEntityHelperPrivate mEntityHelper;
        private string mTemplatePath;
        private string mAutoTakeoffPath;
        private string mID;
        #endregion

        /// <summary>
        /// Creates a copy of this entity.
        /// </summary>
        public abstract ITakeoffEntity Clone(bool bCloneObjects);

        #region constructor
        /// <summary>
        /// Creates an entity with an empty name.
        /// </summary>
        public TakeoffEntity() : this(String.Empty) { }
        
        /// <summary>
        /// Constructor
        /// </summary>
        public TakeoffEntity(string name)
            : base()
        {
            // The type starts as Invalid and the database ID as -1, which marks an entity not yet
            // stored. Each new instance gets its own GUID string as ID.
            mWBS = string.Empty;
            mDatabaseID = -1;
            mName = name;
            mDescription = string.Empty;
            mRemarks = string.Empty;
            mType = TakeoffEntityType.None;
            mSelected = false;           
            mLocked = false;
            mVisible = true;
            mFiltered = true;
            mParent = null;
            mChildren = new List<ITakeoffEntity>();
            // Quantities, user fields and catalog parameters are left null here. Members that read
            // them must handle null.
            mLastModifiedTime = new LastModifiedTime(DateTime.Now);
            mTemplatePath = String.Empty;
            mID = Guid.NewGuid().ToString();
        }
        #endregion
        /// <summary>
        /// TakeoffEntity Deserialization Constructor
        /// </summary>
        protected TakeoffEntity(SerializationInfo info, StreamingContext context)
        {
            // Reads back every value GetObjectData writes, under the same keys. The selected,
            // expanded and total time values are never written, so they come back as defaults.
            mWBS = (string)info.GetValue(IdentifyWBS, typeof(string));
            mName = (string)info.GetValue(IdentifyName, typeof(string));
            mDescription = (string)info.GetValue(IdentifyDescription, typeof(string));
            mLastModifiedTime = (LastModifiedTime)info.GetValue(IdentifyLastModifiedTime, typeof(LastModifiedTime));
            mQuantity1 = (IQuantity)info.GetValue(IdentifyQuantity1, typeof(IQuantity));
            mQuantity2 = (IQuantity)info.GetValue(IdentifyQuantity2, typeof(IQuantity));
            mMaterialTotalCost = (double)info.GetValue(IdentifyMaterialTotalCost, typeof(double));
            mLaborTotalCost = (double)info.GetValue(IdentifyLaborTotalCost, typeof(double));
            mSubcontractorTotalCost = (double)info.GetValue(IdentifySubconstractorTotalCost, typeof(double));
            mEquipmentTotalCost = (double)info.GetValue(IdentifyEquipmentTotalCost, typeof(double));
            mTotalCost = (double)info.GetValue(IdentifyTotalCost, typeof(double));
            mUserDefinedList = (IList<UserDefinedField>)info.GetValue(IdentifyUserDefinedList, typeof(IList<UserDefinedField>));
            mCatalogParameters = (IList<CatalogParameter>)info.GetValue(IdentifyCatalogParameters, typeof(IList<CatalogParameter>));
            mRemarks = (string)info.GetValue(IdentifyRemarks, typeof(string));
            mType = (TakeoffEntityType)info.GetValue(IdentifyType, typeof(TakeoffEntityType));
            mLocked = (bool)info.GetValue(IdentifyLocked, typeof(bool));
            mVisible = (bool)info.GetValue(IdentifyVisible, typeof(bool));
            mEntitySource = (EntitySource)info.GetValue(IdentifySource, typeof(EntitySource));
            // The parent and children come back as part of the same serialized graph, so a
            // serialized entity brings its whole connected tree with it.
            mParent = (ITakeoffEntity)info.GetValue(IdentifyParent, typeof(ITakeoffEntity));
            mChildren = (IList<ITakeoffEntity>)info.GetValue(IdentifyChildren, typeof(IList<ITakeoffEntity>));
            mTemplatePath = (string)info.GetValue(IdentifyTemplatePath, typeof(string));
            mEntityHelper = (IEntityHelperPrivate)info.GetValue(IdentifyEntityHelper, typeof(IEntityHelperPrivate));
            mAutoTakeoffPath = (string)info.GetValue(IdentifyAutotakeoffPath, typeof(string));
            
            // These values are never serialized. The filtered flag is reset to its default, and
            // the entity gets a new GUID and is marked as not stored (-1), so a loaded copy never
            // shares identity with the entity it was saved from.
            mFiltered = true;
            mID = Guid.NewGuid().ToString();
            mDatabaseID = -1;
        }
        #region public methods

        public string ID
        {
            get { return mID; }
            // A null or empty ID is ignored, so the entity always keeps a non-empty ID.
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    return;
                }
                mID = value;
            }
        
        }
        /// <summary>
        /// Property. Wbs string of this ITakeoffEntity.
        /// </summary>
        public string WBS
        {
            set
            {
                mWBS = value;
            }
            get
            {
                return mWBS;
            }
            
        } // string property

        /// <summary>
        /// Property. Name of this ITakeoffEntity.
        /// </summary>
        public string Name
        {
            set
            {
                mName = value;
            }
            get
            {
                return mName;
            }
        } // string property

        /// <summary>
        /// Property. Description of this ITakeoffEntity.
        /// </summary>
        public string Description
        {
            set
            {
                mDescription = value;
            }
            get
            {
                return mDescription;
            }
        } // string property

        /// <summary>
        /// Property. Database ID of TakeoffEntity. Mainly used in database operations. User developers should avoid using this.
        /// </summary>
        public int DatabaseID
        {
            set
            {
                mDatabaseID = value;
            }
            get
            {
                return mDatabaseID;
            }
        } // int property

        /// <summary>
        /// Property. Type of this ITakeoffEntity.
        /// </summary>
        public virtual TakeoffEntityType Type
        {
            set
            {
                mType = value;
            }
            get
            {
                return mType;
            }
        } // TakeoffEntityType Property

        /// <summary>
        /// Property. Selected status of this ITakeoffEntity. 
        /// </summary>
        public bool Selected
        {
            set
            {
                mSelected = value;
            }
            get
            {
                return mSelected;
            }
        } //bool property

        /// <summary>
        /// Property. Locked status of this ITakeoffEntity.  
        /// </summary>
        public bool Locked
        {
            set
            {
                mLocked = value;
            }
            get
            {
                return mLocked;
            }
        } //bool property

        /// <summary>
        /// Get or set the Visibility flag of this ITakeoffEntity. 
        /// </summary>
        public bool Visible
        {
            set
            {
                mVisible = value;
            }
            get
            {
                return mVisible;
            }
        } //bool property

        /// <summary>
        /// Property. Expanded status of this ITakeoffEntity. 
        /// </summary>
        public bool Expanded
        {
            set
            {
                mExpand = value;
            }
            get
            {
                return mExpand;
            }
        } //bool property

        /// <summary>
        /// Property. Filtered status of this ITakeoffEntity. 
        /// </summary>
        public bool Filtered
        {
            get { return mFiltered; }
            set { mFiltered = value; }
        }

        /// <summary>
        /// Property. Type name. If EntityHelper is set, returns EntityHelper.GetNameOfEntityType(), else returns an empty string.
        /// </summary>
        public string NameOfType
        {
            get
            {
                if (mEntityHelper != null)
                {
                    return mEntityHelper.GetNameOfEntityType();
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Property. Path of the template the entity was created from.
        /// </summary>
        public string TemplatePath
        {
            get
            {
                return mTemplatePath;
            }
            set
            {
               mTemplatePath = value;
            }
        }

        /// <summary>
        /// Property. Determines whether the entity was created from a template or not.
        /// </summary>
        public bool FromTemplate
        {
            // True for any non-empty path. The path itself is not checked.
            get
            {
                return !string.IsNullOrEmpty(mTemplatePath);
            }
        }
        /// <summary>
        /// Path from the root to this entity
        /// </summary>
        public string PathFromRoot
        {
            get
            {
               return GetEntityWithWholePathLabel();
            }
        }
        /// <summary>
        /// WBS path from the root to this entity
        /// </summary>
        public string PathFromRootWithWBS
        {
            get
            {
                return GetEntityWithWholePathLabelWithWBS();
            }
        }
        /// <summary>
        /// Property. parent entity of this ITakeoffEntity. 
        /// </summary>
        public virtual ITakeoffEntity Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }
    
        /// <summary>
        /// Gets the children of the entity
        /// </summary>
        public virtual IEnumerable<ITakeoffEntity> Children
        {
            get { return mChildren; }
        }

        /// <summary>
        /// Property. Last modified time of this ITakeoffEntity. 
        /// </summary>
        public LastModifiedTime LastModifiedTime{ get { return mLastModifiedTime;} set { mLastModifiedTime = value;}}

        /// <summary>
        /// Property. Material cost for this ITakeoffEntity. 
        /// </summary>
        public virtual double MaterialTotalCost 
        {
            set
            {
                // NaN and infinity are stored as 0, so summed costs never become NaN or infinite.
                // The same rule applies to the labor, subcontractor and equipment setters.
                // TotalCost and TotalTime store any value as given.
                if (Double.IsNaN(value) || Double.IsInfinity(value))
                {
                    mMaterialTotalCost = 0.0;
                }
                else
                {
                    mMaterialTotalCost = value;
                }
            } // set
            get
            {
                return mMaterialTotalCost;
            }
        }

        /// <summary>
        /// Property. Labor cost for this ITakeoffEntity. 
        /// </summary>
        public virtual double LaborTotalCost
        {
            set
            {
                if (Double.IsNaN(value) || Double.IsInfinity(value))
                {
                    mLaborTotalCost = 0.0;
                }
                else
                {
                    mLaborTotalCost = value;
                }
            } // set
            get
            {
                return mLaborTotalCost;
            }
        }

        /// <summary>
        /// Property. SubContractor cost for this ITakeoffEntity. 
        /// </summary>
        public virtual double SubcontractorTotalCost
        {
            set
            {
                if (Double.IsNaN(value) || Double.IsInfinity(value))
                {
                    mSubcontractorTotalCost = 0.0;
                }
                else
                {
                    mSubcontractorTotalCost = value;
                }
            } // set
            get
            {
                return mSubcontractorTotalCost;
            }
        }

        /// <summary>
        /// Property. Equipment cost for this ITakeoffEntity. 
        /// </summary>
        public virtual double EquipmentTotalCost
        {
            set
            {
                if (Double.IsNaN(value) || Double.IsInfinity(value))
                {
                    mEquipmentTotalCost = 0.0;
                }
                else
                {
                    mEquipmentTotalCost = value;
                }
            } // set
            get
            {
                return mEquipmentTotalCost;
            }
        }

        /// <summary>
        /// Property. Total time for this ITakeoffEntity. 
        /// </summary>
        public virtual double TotalTime
        {
            set
            {
                mTotalTime = value;
            } // set
            get
            {
                return mTotalTime;
            }
        }

        /// <summary>
        /// Property. Total cost for this ITakeoffEntity. 
        /// </summary>
        public double TotalCost
        {
            set
            {
                mTotalCost = value;
            } // set
            get
            {
                return mTotalCost;
            }
        }

        /// <summary>
        /// Property. User defined fields. 
        /// </summary>
        public IList<UserDefinedField> UserDefinedList
        {
            set
            {
                mUserDefinedList = value;
            } // set
            get
            {
                return mUserDefinedList;
            }
        }
        public IList<CatalogParameter> CatalogParameters
        {
            set
            {
                mCatalogParameters = value;
            } // set
            get
            {
                return mCatalogParameters;
            }
        }
        /// <summary>
        /// Property. Access to the first quantity object. 
        /// </summary>
        public virtual IQuantity Quantity1
        {
            get
            {
                return mQuantity1;
            }
        }

        /// <summary>
        /// Property. Access to the second quantity object. 
        /// </summary>
        public virtual IQuantity Quantity2
        {
            get
            {
                return mQuantity2;
            }
        }

        /// <summary>
        /// Whether the entity is an auto takeoff item, including auto takeoff item
        /// and auto takeoff assembly.
        /// </summary>
        public bool IsAutoTakeoff
        {
            get
            {
                // Source is tested as a bit flag: any value with the Autodetect bit set counts as
                // auto takeoff. IsModelTakeoff below instead needs an exact match with Model.
                return (((int)mEntitySource) & (int)EntitySource.Auto) == (int)EntitySource.Auto;
            }
        }

        /// <summary>
        /// Whether the entity was from a marked object
        /// </summary>
        public bool IsModelTakeoff
        {
            get
            {
                return mEntitySource == EntitySource.Model;
            }
        }


        /// <summary>
        /// Property. Source of the entity. It indicates whether the entity is manually measured.
        /// </summary>
        public EntitySource Source
        {
            set
            {
                mEntitySource = value;
            }
            get
            {
                return mEntitySource;
            }
        }

        /// <summary>
        ///  Property whose value defines whether the entity is an Assembly or not.
        /// </summary>
        public virtual bool IsAssembly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Property. get previous sibling of this ITakeoffEntity
        /// </summary>
        public ITakeoffEntity PreviousSibling
        {
            get
            {
                // Returns null when there is no parent, when this entity is first, or when it is
                // not found in its parent's children (IndexOf gives -1).
                if (mParent == null)
                    return null;

                int index = mParent.IndexOf(this);

                if (index > 0)
                {
                    return mParent.GetChild(index - 1);
                }

                return null;
            }
        }

        /// <summary>
        /// Property. get next sibling of this ITakeoffEntity
        /// </summary>
        public ITakeoffEntity NextSibling
        {
            get
            {
                if ( mParent == null )
                    return null;

                int index = mParent.IndexOf(this);
                // The index >= 0 test covers an entity whose parent is set but which is not in
                // that parent's child list. Without it, index -1 would return the parent's first
                // child.
                if(  index >= 0 && mParent.Count-1 > index )
                {
                    return mParent.GetChild(index + 1);
                }

                return null;
            }
        }

        /// <summary>
        /// Property. Get previous visible sibling of this ITakeoffEntity
        /// </summary>
        public ITakeoffEntity PreviousVisibleSibling
        {
            get
            {
                if (mParent == null)
                    return null;

                // Walks backward and skips children that are null or hidden. Returns null if none
                // before this one is visible.
                int index = mParent.IndexOf(this);
                if (index > 0)
                {
                    for (int idx = index - 1; idx >= 0; idx--)
                    {
                        ITakeoffEntity entity = mParent.GetChild(idx);
                        if (entity != null && entity.Visible)
                        {
                            return entity;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Property. Get next visible sibling of this ITakeoffEntity
        /// </summary>
        public ITakeoffEntity NextVisibleSibling
        {
            get
            {
                if (mParent == null)
                    return null;

                int index = mParent.IndexOf(this);
                // Walks forward to the first visible child after this one. Returns null when this
                // entity is last, is not in the list, or only hidden children follow.
                if ( index >= 0 && mParent.Count-1 > index )
                {
                    for (int idx = index + 1; idx < mParent.Count; idx++)
                    {
                        ITakeoffEntity entity = mParent.GetChild(idx);
                        if (entity != null && entity.Visible)
                        {
                            return entity;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Get count of children which are part of the entity.
        /// </summary>
        public int Count
        {
            get
            {
                // Gives 0 when the child list is null. This can happen after loading serialized
                // data that held a null list.
                if ( mChildren != null )
                    return mChildren.Count;

                return 0;
            }
        }

        /// <summary>
        /// Get index of ITakeoffEntity
        /// </summary>
        public int IndexOf(ITakeoffEntity te)
        {
            if( mChildren != null )
                return mChildren.IndexOf(te);

            return -1;
        }

        /// <summary>
        /// Get child of this ITakeoffEntity with specified index.
        /// </summary>
        public ITakeoffEntity GetChild (int index)
        {
            // An index out of range gives null rather than throwing.
            if( mChildren != null && index < mChildren.Count && index >= 0 )
                return mChildren[index];

            return null;
        }

        /// <summary>
        /// Set a new parent. If the entity already has a parent, calling this function
        /// will replace it. If "parent" is null, it removes itself from current parent.
        /// </summary>
        public virtual bool SetParent(ITakeoffEntity parent)
        {
            // Clearing the parent always succeeds.
            if (parent == null)
            {
                mParent = null;
                return true;
            }

            // The parent's CanAddChild decides whether it accepts this entity. On refusal the
            // current parent stays unchanged.
            if (parent != null && parent.CanAddChild(this))
            {
                mParent = parent;
                return true;
            }
           
            return false;
        }

        /// <summary>
        /// Remove the specified entity from child list
        /// </summary>
        public virtual void RemoveChild(ITakeoffEntity te)
        {
            // Removes only the first occurrence. The removed child keeps its Parent reference.
            if (mChildren.Contains(te))
            {
                mChildren.Remove(te);
            }
        }


        
        /// <summary>
        /// Remove all entities from children list.
        /// </summary>
        public virtual void RemoveAll()
        {
           // Cleared children keep their Parent references.
           mChildren.Clear();
        }
        
        /// <summary>
        /// Adds a prior created takeoff entity to the child list of this entity. 
        /// Returns false if the entity cannot be added as a child of this entity.
        /// </summary>
        public virtual bool AppendChild(ITakeoffEntity te)
        {
            // The child is added to the list first, and its parent is set afterward. The parent is
            // set only when the child implements IInternalTakeoffEntity; otherwise its Parent is
            // not changed. A child already in the list is added again, because no duplicate check
            // is made.
            if(CanAddChild(te) == false)
                return false;

            mChildren.Add(te);
            IInternalTakeoffEntity p = te as IInternalTakeoffEntity;
            if (p != null)
            {
                p.SetParent(this);
            }
            return true;
        }

        /// <summary>
        /// Checks for existence of a child in this entity.
        /// Only checks the leaf node, does not search parents.
        /// </summary>
        public bool ContainsChild(ITakeoffEntity te)
        {
            if (mChildren.Contains(te))
                return true;
            return false;
        }
        /// <summary>
        /// Returns true if it's allowed to add the entity as a child of this.
        /// </summary>
        public virtual bool CanAddChild(ITakeoffEntity child)
        {
            // Rejects a child that is this entity itself or one of its ancestors, because adding
            // it would make a cycle in the tree. A null child passes this check.
            if (child != null)
            {
                if (child.IsAncestorOf(this))
                {
                    return false;
                }
            
            }
            return true;

        }
        /// <summary>
        /// Returns true if it's allowed to add the entity as a child of this.
        /// </summary>
        public virtual bool CanAddChild(TakeoffEntityLevel childLevel, TakeoffEntityType childType, bool isAutoTakeoff)
        {
            return false;
        }

        /// <summary>
        /// Returns true if "this" entity is ancestor of the given entity.
        /// </summary>
        public bool IsAncestorOf(ITakeoffEntity entity)
        {
            // Counts null and the entity itself as "descended". This is what makes CanAddChild
            // reject adding an entity to itself. The search walks the whole subtree by recursion.
            if (entity == null || entity == this || mChildren.Contains(entity))
                return true;
            foreach (ITakeoffEntity child in mChildren)
            {
                if (child.IsAncestorOf(entity))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Property. string remarks of this ITakeoffEntity. 
        /// </summary>
        public string Remarks
        {
            set
            {
                mRemarks = value;
            }
            get
            {
                return mRemarks;
            }
        } // string property

        /// <summary>
        /// Property. AutoTakeoffPath of this ITakeoffEntity. 
        /// </summary>
        public string AutoTakeoffPath
        {
            set
            {
                mAutoTakeoffPath = value;
            }
            get
            {
                return mAutoTakeoffPath;
            }
        } // string property

        /// <summary>
        /// Get visible children from children list. The children may be assignments if they
        /// are not marked invisible.
        /// </summary>
        public IEnumerable<ITakeoffEntity> GetVisibleChildren()
        {
            // Returns a new list, so changing it leaves the children unchanged.
            IList<ITakeoffEntity> visibleChildren = new List<ITakeoffEntity>();

            foreach (ITakeoffEntity entity in mChildren)
            {
                if (entity.Visible)
                    visibleChildren.Add(entity);
            } 
            
            return visibleChildren;
        }

        /// <summary>
        /// Get a specified value of the takeoff entity.
        /// </summary>
        public virtual IOverridableValue GetValue(TakeoffValueType type)
        {
            return null;
        }

        /// <summary>
        /// Set a specified value to the takeoff entity.
        /// </summary>
        public virtual void SetValue(TakeoffValueType type, IOverridableValue value)
        {
            
        }

        // IEntityHelper set/get property
        public IEntityHelper EntityHelper 
        {
            set 
            { 
                // A helper that does not implement IEntityHelperPrivate is stored as null, and
                // storing, loading and property lookups then act as if there were no helper.
                mEntityHelper = value as IEntityHelperPrivate; 
            }
            get 
            { 
                return mEntityHelper; 
            }
        }
        /// <summary>
        /// COPY the properties of other entity. It does not modify references.
        /// </summary>
        /// <param name="sourceEntity"></param>
        public virtual void CopyPropertyFrom(ITakeoffEntity sourceEntity)
        {
            // Copies values only. Parent, children, type, quantities and the helper stay as they
            // are. A null source leaves this entity unchanged.
            if (sourceEntity != null)
            {
                Remarks = sourceEntity.Remarks;
                Description = sourceEntity.Description;
                // Copying goes through the setters, so NaN or infinite costs from the source are
                // stored here as 0.
                EquipmentTotalCost = sourceEntity.EquipmentTotalCost;
                Expanded = sourceEntity.Expanded;
                Filtered = sourceEntity.Filtered;
                Source = sourceEntity.Source;                
                LaborTotalCost = sourceEntity.LaborTotalCost;                
                // The source's last-modified object is assigned first, and its time is then set to
                // now. This marks the copy as just modified.
                LastModifiedTime = sourceEntity.LastModifiedTime;
                LastModifiedTime.DateTime = DateTime.Now;                
                Locked = sourceEntity.Locked;
                MaterialTotalCost = sourceEntity.MaterialTotalCost;                
                SubcontractorTotalCost = sourceEntity.SubcontractorTotalCost;
                WBS = sourceEntity.WBS;
                Name = sourceEntity.Name;
                TotalCost = sourceEntity.TotalCost;
                Visible = sourceEntity.Visible;
                AutoTakeoffPath = sourceEntity.AutoTakeoffPath;
                TemplatePath = sourceEntity.TemplatePath;

                // User fields and catalog parameters are copied into new lists of clones, so the
                // two entities do not share list entries. If the source list is null, this entity
                // keeps its own list.
                if (sourceEntity.UserDefinedList != null)
                {
                    UserDefinedList = new List<UserDefinedField>();
                    CloneUserDefinedFieldList(sourceEntity.UserDefinedList, UserDefinedList);
                }

                if (sourceEntity.CatalogParameters != null)
                {
                    CatalogParameters = new List<CatalogParameter>();
                    CloneCatalogParametersList(sourceEntity.CatalogParameters, ref mCatalogParameters);
                }
            }
        }
    
        /// <summary>
        /// Returns the Name of the entity.
        /// As to entity like item/assembly/group. It is normally comprised with "Name" 
        /// (a general name of a object), "Description" (the human-readable description), and
        /// "WBS" (to identify a location of a item/assembly/group in a hierarchy).
        /// Override this function for different string creation logic.
        /// </summary>
        public override string ToString()
        {
            // The default label is the plain name. Use the overload to include parent or path.
            return ToString(EntityNameStyle.EntityName);
        }

        /// <summary>
        /// Change the string representation with a given string style.
        /// </summary>
        public string ToString(EntityNameStyle labelStyle)
        {
            // Unknown styles fall back to the plain name.
            switch (labelStyle)
            {
                case EntityNameStyle.EntityName:
                    return Name;
                case EntityNameStyle.EntityNameWithParentName:
                    return GetEntityWithParentLabel();
                case EntityNameStyle.EntityNameWithRootEntityName:
                    return GetEntityWithRootLabel();
                case EntityNameStyle.EntityNameWithWholePath:
                    return PathFromRoot;
                default:
                    return Name;
            }
        }

        /// <summary>
        /// For entitys added through model takeoff, this function returns properties of all 
        /// objects it is linked with. In all other cases, it returns an empty list.
        /// </summary>
        public virtual ICollection<InstanceDwfProperty> GetAllObjectProperties()
        {
            // Entities without a helper have no linked objects, so they get an empty collection
            // instead of null. The other property lookups below follow the same rule.
            if (mEntityHelper == null)
                return new List<InstanceDwfProperty>();
            
            return mEntityHelper.GetAllObjectProperties(this);
        }

        /// <summary>
        /// Returns all the object properties for the given entity
        /// </summary>
        public virtual IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> GetAllMappedObjectProperties()
        {
            if (mEntityHelper == null)
                return new Dictionary<ITakeoffObject, IList<InstanceDwfProperty>>();

            return mEntityHelper.GetAllMappedObjectProperties(this);
        }

        /// <summary>
        /// Returns list of all properties for each object in the same sequence as GetAllObjectProperties().
        /// If entity is not added through model takeoff, it returns an empty list.
        /// </summary>
        public virtual IList<string> GetAllObjectPropertyNames()
        {
            // Names keep the order and duplicates of GetAllObjectProperties().
            List<string> propertyNames = new List<string>();            
            foreach (InstanceDwfProperty instanceProperty in GetAllObjectProperties())
            {
                propertyNames.Add(instanceProperty.Name);
            }
            return propertyNames;
        }

        public virtual ICollection<InstanceDwfProperty> GetAllObjectProperties(string href)
        {
            if (mEntityHelper == null)
                return new List<InstanceDwfProperty>();

            return mEntityHelper.GetAllObjectProperties(this, href);
        }

        public virtual IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> GetAllMappedObjectProperties(string href)
        {
            if (mEntityHelper == null)
                return new Dictionary<ITakeoffObject, IList<InstanceDwfProperty>>();

            return mEntityHelper.GetAllMappedObjectProperties(this,href);
        }

        public virtual IList<string> GetAllObjectPropertyNames(string href)
        {
            List<string> propertyNames = new List<string>();
            foreach (InstanceDwfProperty instanceProperty in GetAllObjectProperties(href))
            {
                propertyNames.Add(instanceProperty.Name);
            }
            return propertyNames;
        }

        /// <summary>
        /// Stores the current entity object in database.
        /// </summary>
        public virtual bool StoreInDatabase()
        {
            // Without a helper nothing is stored, and false is returned. Modify and Delete follow
            // the same rule.
            if (mEntityHelper == null)
            {
                return false;
            }
            
            return mEntityHelper.Store(this);
        }

        /// <summary>
        /// Updates the database value for this entity.
        /// </summary>
        public virtual bool ModifyInDatabase()
        {
            if (mEntityHelper == null)
            {
                return false;
            }
            return mEntityHelper.Modify(this);
        } 

        public virtual bool DeleteFromDatabase()
        {
            if (mEntityHelper == null)
            {
                return false;
            }
            
            return mEntityHelper.Delete(this);
        }
        
        #endregion
        #region protected methods
        /// <summary>
        /// Every key written here must be read back in the deserialization constructor. The helper
        /// and parent are written as well, so they must be serializable too.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(IdentifyWBS, mWBS);
            info.AddValue(IdentifyName, mName);
            info.AddValue(IdentifyDescription, mDescription);
            info.AddValue(IdentifyLastModifiedTime, mLastModifiedTime);
            info.AddValue(IdentifyQuantity1, mQuantity1);
            info.AddValue(IdentifyQuantity2, mQuantity2);
            info.AddValue(IdentifyMaterialTotalCost, mMaterialTotalCost);
            info.AddValue(IdentifyLaborTotalCost, mLaborTotalCost);
            info.AddValue(IdentifySubconstractorTotalCost, mSubcontractorTotalCost);
            info.AddValue(IdentifyEquipmentTotalCost, mEquipmentTotalCost);
            info.AddValue(IdentifyTotalCost, mTotalCost);
            info.AddValue(IdentifyUserDefinedList, mUserDefinedList);
            info.AddValue(IdentifyCatalogParameters, mCatalogParameters);            
            info.AddValue(IdentifyRemarks, mRemarks);
            info.AddValue(IdentifyType, mType);
            info.AddValue(IdentifyLocked, mLocked);
            info.AddValue(IdentifyVisible, mVisible);
            info.AddValue(IdentifySource, mEntitySource);
            info.AddValue(IdentifyParent, mParent);
            
            // Groups and the root leave out child items that are empty by assignment. Other
            // entities write their child list as it is. CloneData and
            // GetChilrenWithoutAssignedItem apply the same filter.
            if ((this is ITakeoffGroup || this is ITakeoffRoot))
            {
                IList<ITakeoffEntity> children = new List<ITakeoffEntity>();
                foreach (ITakeoffEntity entity in mChildren)
                {
                    ITakeoffItem item = entity as ITakeoffItem;
                    if (item == null || !item.EmptyByAssignment)
                    {
                        children.Add(entity);
                    }
                }
                info.AddValue(IdentifyChildren, children);
            }
            else
            {
                info.AddValue(IdentifyChildren, mChildren);
            }
            info.AddValue(IdentifyTemplatePath, mTemplatePath);
            info.AddValue(IdentifyEntityHelper, mEntityHelper);
            info.AddValue(IdentifyAutotakeoffPath, mAutoTakeoffPath);
        }

        /// <summary>
        /// Gets the label of the entity prefixed with its top level ancestor below the root.
        /// </summary>
        private string GetEntityWithRootLabel()
        {
            string entityLabel = String.Empty;
            // The root has no label. Every other entity needs a chain of parents ending at an
            // ITakeoffRoot, or the walk below fails on a null parent.
            if (this is ITakeoffRoot)
                return entityLabel;
            
            ITakeoffEntity parent = Parent;
            // A direct child of the root is labeled with its own name only. Deeper entities get
            // the name of their ancestor just below the root in front, e.g. root > "Walls" >
            // "Interior" > "Drywall" gives "Walls\Drywall".
            if(parent is ITakeoffRoot)
            {
                entityLabel = Name;
            }
            else
            {
                while (!(parent.Parent is ITakeoffRoot))
                {
                    parent = parent.Parent;
                }
                entityLabel = parent.Name + mNamePathSeparator + Name;
            }

            return entityLabel;
        }

        /// <summary>
        /// Gets the whole path of the entity from the root node (Label of this format).
        /// </summary>
        protected string GetEntityWithWholePathLabel()
        {
            string entityLabel = String.Empty;
            // The root gives an empty path. Every other entity needs a root ancestor, because the
            // walk stops only at an ITakeoffRoot.
            if (this is ITakeoffRoot)
                return entityLabel;

            ITakeoffEntity parent = Parent;
            entityLabel = Name;
            // Names are put in front one level at a time, e.g. root > "Walls" > "Interior" >
            // "Drywall" gives "Walls\Interior\Drywall". The root's own name is left out.
            while (!(parent is ITakeoffRoot))
            {
                entityLabel = parent.Name + mNamePathSeparator + entityLabel;
                parent = parent.Parent;
            }
            return entityLabel;
        }

        /// <summary>
        /// Gets the whole WBS path of the entity from the root node (Label of this format).
        /// </summary>
        protected string GetEntityWithWholePathLabelWithWBS()
        {
            string entityLabel = String.Empty;
            if (this is ITakeoffRoot)
                return entityLabel;

            ITakeoffEntity parent = Parent;
            entityLabel = WBS;
            // Same walk as the name path, but with WBS codes, e.g. "1\1.2\1.2.3". An empty WBS
            // still adds its separator.
            while (!(parent is ITakeoffRoot))
            {
                entityLabel = parent.WBS + mNamePathSeparator + entityLabel;
                parent = parent.Parent;
            }
           
            return entityLabel;
        }

        /// <summary>
        /// Gets only the one level down name
        /// </summary>
        private string GetEntityWithParentLabel()
        {
            string entityLabel;
            // Only the direct parent is put in front, e.g. "Interior\Drywall". Below the root the
            // name stands alone. A null Parent fails here.
            ITakeoffEntity parent = Parent;
            if (parent is ITakeoffRoot)
            {
                entityLabel = Name;
            }
            else
            {
                entityLabel = parent.Name + mNamePathSeparator + Name;
            }
            return entityLabel;
        }

        private void CloneUserDefinedFieldList(IList<UserDefinedField> sourceList, IList<UserDefinedField> targetList)
        {
            // Null entries, and clones that are not UserDefinedField, are skipped, so the target
            // can have fewer entries than the source.
            foreach (UserDefinedField source in sourceList)
            {
                if (source != null)
                {
                    UserDefinedField udf = source.Clone() as UserDefinedField;

                    if (udf != null)
                    {
                        targetList.Add(udf);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the data of this entity, including clones of its children, into the given entity.
        /// </summary>
        protected virtual void CloneData(TakeoffEntity entity, bool bCloneObjects = true)
        {
            // Copying into itself or into null does nothing. Copying into itself would otherwise
            // replace its own children with clones.
            if (entity == null || entity == this)
                return;

            // A null name or WBS is copied as an empty string.
            if (mName == null)
            {
                entity.mName = String.Empty;
            }
            else
            {
                entity.mName = mName;
            }

            if (mWBS == null)
            {
                entity.mWBS = String.Empty;
            }
            else
            {
                entity.mWBS = mWBS;
            }

            IList<ITakeoffEntity> clonedChildren = new List<ITakeoffEntity>();
            ITakeoffEntity clonedEntity;

            foreach (ITakeoffEntity child in mChildren)
            {
                // Items that are empty by assignment are not cloned. When bCloneObjects is false,
                // takeoff objects are left out as well. Each kept child is cloned with the same
                // flag, so the rule applies at every depth.
                ITakeoffItem item = child as ITakeoffItem;
                if (item == null || !item.EmptyByAssignment)
                {
                    clonedEntity = null;

                    if (bCloneObjects || !(child is ITakeoffObject))
                    {
                        clonedEntity = child.Clone(bCloneObjects);
                    }

                    if (clonedEntity != null)
                    {
                        clonedChildren.Add(clonedEntity);
                        IInternalTakeoffEntity p = clonedEntity as IInternalTakeoffEntity;
                        if (p != null)
                        {
                            // Each cloned child is pointed at the new entity, not at this one.
                            p.SetParent(entity);
                        }
                    }
                }
            }

            // The target's old children are replaced, not merged.
            entity.mChildren = clonedChildren;
            entity.mWBS = mWBS;
            entity.mDescription = mDescription;
            entity.mEquipmentTotalCost = mEquipmentTotalCost;
            entity.mSubcontractorTotalCost = mSubcontractorTotalCost;
            entity.mExpand = mExpand;
            entity.mEntitySource = mEntitySource;
            entity.mLaborTotalCost = mLaborTotalCost;
            entity.mLastModifiedTime = mLastModifiedTime;
            entity.mLocked = mLocked;
            entity.mMaterialTotalCost = mMaterialTotalCost;
            // The clone gets the same parent reference, but it is not added to that parent's child
            // list. The caller must append it.
            entity.mParent = mParent;
            entity.mRemarks = mRemarks;
            entity.mSelected = mSelected;
            entity.mTotalCost = mTotalCost;
            entity.mType = mType;
            entity.mVisible = mVisible;
            // The helper is shared, not cloned.
            entity.mEntityHelper = mEntityHelper;
            entity.mAutoTakeoffPath = mAutoTakeoffPath;
            entity.mTemplatePath = mTemplatePath;

            // Quantities are copied into the target's existing quantity objects. If either side
            // has none, the target's quantity stays as it is.
            if (mQuantity1 != null && entity.mQuantity1 != null)
            {
                mQuantity1.AssignTo(entity.mQuantity1);
            }

            if (mQuantity2 != null && entity.mQuantity2 != null)
            {
                mQuantity2.AssignTo(entity.mQuantity2);
            }
            
            // User fields and catalog parameters get new lists of clones. A null source list
            // leaves the target's list unchanged.
            if (mUserDefinedList != null)
            {
                //clone the UserDefinedList.
                entity.mUserDefinedList = new List<UserDefinedField>();

                CloneUserDefinedFieldList(mUserDefinedList, ref entity.mUserDefinedList);
            }

            if (mCatalogParameters != null)
            {
                entity.mCatalogParameters = new List<CatalogParameter>();
                CloneCatalogParametersList(mCatalogParameters, ref entity.mCatalogParameters);
            }


        }

        /// <summary>
        /// Every markup is cloned and added. The target list must not be null, and a null markup in
        /// the source throws.
        /// </summary>
        protected void CloneMarkups(IList<Markup> sourceList, ref IList<Markup> targetList)
        {
            foreach (Markup markup in sourceList)
            {
                targetList.Add(markup.Clone());
            }
        }

        protected void CloneDimensionValues(IDictionary<TakeoffValueType, IOverridableValue> sourceValues, ref IDictionary<TakeoffValueType, IOverridableValue> targetValues)
        {
            foreach (KeyValuePair<TakeoffValueType, IOverridableValue> item in sourceValues)
            {
                if (item.Value != null)
                {
                    IOverridableValue ov = item.Value.Clone() as IOverridableValue;
                    if (ov != null)
                    {
                        // Keys already in the target are kept, not overwritten. Null values, and
                        // clones that are not IOverridableValue, are skipped.
                        if (!targetValues.ContainsKey(item.Key))
                        {
                            targetValues.Add(item.Key, ov);
                        }
                    }
                }
            }
        }

        protected void CloneTakeoffValueList(IList<IOverridableValue> sourceList, ref IList<IOverridableValue> targetList)
        {
            // Null entries, and clones that are not IOverridableValue, are skipped. The target is
            // added to, not cleared.
            foreach (IOverridableValue source in sourceList)
            {
                if (source != null)
                {
                    IOverridableValue ov = source.Clone() as IOverridableValue;

                    if (ov != null)
                    {
                        targetList.Add(ov);
                    }
                }
            }
        }

        protected void CloneUserDefinedFieldList(IList<UserDefinedField> sourceList, ref IList<UserDefinedField> targetList)
        {
            foreach (UserDefinedField source in sourceList)
            {
                if (source != null)
                {
                    UserDefinedField udf = source.Clone() as UserDefinedField;

                    if (udf != null)
                    {
                        targetList.Add(udf);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new collection of the children, leaving out items that are empty by
        /// assignment. This is the same filter used when serializing groups and the root.
        /// </summary>
        protected IEnumerable<ITakeoffEntity> GetChilrenWithoutAssignedItem()
        {
            Collection<ITakeoffEntity> list = new Collection<ITakeoffEntity>();
            foreach (ITakeoffEntity entity in mChildren)
            {
                ITakeoffItem item = entity as ITakeoffItem;
                if (item == null || !item.EmptyByAssignment) list.Add(entity);
            }
            return list;
        }

        protected void CloneCatalogParametersList(IList<CatalogParameter> sourceList, ref IList<CatalogParameter> targetList)
        {
            // Null entries, and clones that are not CatalogParameter, are skipped. The target list
            // is added to, not replaced.
            foreach (CatalogParameter source in sourceList)
            {
                if (source != null)
                {
                    CatalogParameter cP = source.Clone() as CatalogParameter;

                    if (cP != null)
                    {
                        targetList.Add(cP);
                    }
                }
            }
        }        
        #endregion
    }
}
