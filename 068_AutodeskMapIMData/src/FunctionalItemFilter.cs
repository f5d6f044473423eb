using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Represents entry in the TB_FUNCTIONALITEM_FILTER table.
    /// <para>Connects user groups with FunctionalItems.</para>
    /// </summary>
    [Field(ATTR_ID, typeof(System.Guid), IsReadOnly = true)]
    [Field(ATTR_FUNCTION_ID, typeof(System.Guid))]
    [Field(ATTR_USERGROUP_ID, typeof(System.Guid), HasIndex = true, IndexIsUnique = false)]
    [DebuggerDisplay("FunctionID = {FunctionID}, UserGroupID = {UserGroupID}")]
    public class FunctionalItemFilter : MetaDataEntry
    {
        #region Class Constants

        public const string ATTR_ID = "ID";
        public const string ATTR_FUNCTION_ID = "FUNCTION_ID";
        public const string ATTR_USERGROUP_ID = "USERGROUP_ID";

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an empty FunctionalItemFilter.
        /// </summary>
        public FunctionalItemFilter() { }

        /// <summary>
        /// Creates a new FunctionalItemFilter by calling its constructor.
        /// </summary>
        public FunctionalItemFilter(System.Guid functionID, System.Guid usergroupID)
        {
            // ID is never set here, so an unsaved filter reports Guid.Empty.
            FunctionID = functionID; UserGroupID = usergroupID;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the unique ID of FunctionalItemFilter. It is read only.
        /// </summary>
        public System.Guid ID { get { return GetValueType(ATTR_ID, System.Guid.Empty); } }

        [AttributeValidationRule("TB_FUNCTIONALITEM_FILTER", ATTR_FUNCTION_ID)]

        /// <summary>
        /// Gets or sets the function id.
        /// </summary>
        public System.Guid FunctionID
        {
            get { return GetValueType<System.Guid>(ATTR_FUNCTION_ID, System.Guid.Empty); }
            set { this[ATTR_FUNCTION_ID] = value; }
        }

        [AttributeValidationRule("TB_FUNCTIONALITEM_FILTER", ATTR_USERGROUP_ID)]

        /// <summary>
        /// Gets or sets the usergroup id.
        /// </summary>
        public System.Guid UserGroupID
        {
            get { return GetValueType<System.Guid>(ATTR_USERGROUP_ID, System.Guid.Empty); }
            set { this[ATTR_USERGROUP_ID] = value; }
        }

        #endregion properties

        #region object override

        /// <summary>
        /// Customize the ToString method for FunctionalItem Filter class.
        /// </summary>
        public override string ToString()
        {
            return "Function ID = " + FunctionID.ToString() +
                ", UserGroup ID = " + UserGroupID.ToString();
        }

        /// <summary>
        /// A override method to check whether two objects are same or not .
        /// </summary>
        public override bool Equals(object obj)
        {
            if((obj == null) || !(obj is FunctionalItemFilter))
            {
                return false;
            }

            FunctionalItemFilter filter = (FunctionalItemFilter) obj;
            return filter.FunctionID == FunctionID && filter.UserGroupID == UserGroupID;
        }

        /// <summary>
        /// A method to calculate hash code for an object.
        /// </summary>
        public override int GetHashCode() { return FunctionID.GetHashCode() ^ UserGroupID.GetHashCode(); }

        #endregion


        #region operators

        /// <summary>
        /// Compares the two functional items.
        /// </summary>
        /// <param name="f1">Functional item 1.</param>
        /// <param name="f2">Functional item 2.</param>
        /// <returns>True if functional items are the same, else returns false.</returns>
        public static bool operator ==(FunctionalItemFilter f1, FunctionalItemFilter f2)
        {
            if((object)f1 == null)
            {
                return ((object)f2 == null);
            }

            return f1.Equals(f2);

        }

        /// <summary>
        /// Returns true if functional items doesn't match else returns false.
        /// </summary>
        public static bool operator !=(FunctionalItemFilter f1, FunctionalItemFilter f2) { return !(f1 == f2); }

        #endregion operators
    }

    /// <summary>
    /// A collection class for Functional Item Filters.
    /// </summary>
    public class FunctionalItemFilterList : MetaDataList<FunctionalItemFilter>
    {
        #region Class Constants
        /// <summary>
        /// Name of the table it stores FunctionalItemFilter's.
        /// </summary>
        public const string TABLE_NAME = "TB_FUNCTIONALITEM_FILTER";
        #endregion

        #region private fields
        Autodesk.Map.IM.Data.Provider.Connection connection = null;
        DBTable table = null;
        #endregion

        #region Constructor

        /// <summary>
        /// A new instance of FunctionalItemFilterList.
        /// </summary>
        public FunctionalItemFilterList(Autodesk.Map.IM.Data.Provider.Connection connection)
            : base(() => new FunctionalItemFilter())
        {
            if(connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            this.connection = connection;
            this.table = new DBTable(connection, TABLE_NAME);
        }
        #endregion

        #region public properties

        public new Autodesk.Map.IM.Data.Provider.Connection Connection
        {
            get { return connection; }
        }

        /// <summary>
        /// Gets FunctionalItemFilter at specific index.
        /// </summary>
        public new FunctionalItemFilter this[int index] { [DelegationMethod] get{ return this.GetItemByIndex(index); } }

        /// <summary>
        /// Gets the filters of a specific UserGroup.
        /// </summary>
        private ICollection<FunctionalItemFilter> this[System.Guid userGroupID]
        {
            get
            {
                ICollection<FunctionalItemFilter> lookupResult;
                if(TryGetWithIndex(FunctionalItemFilter.ATTR_USERGROUP_ID, userGroupID, out lookupResult))
                {
                    return lookupResult;
                }
                return new FunctionalItemFilter[] { };
            }
        }
        #endregion

        #region CheckPermisssion
        /// <summary>
        /// Checks the permission for the Usergroups.
        /// </summary>
        public bool CheckPermission(System.Guid functionalItemGUID, System.Guid userGroupID)
        {
            bool isPermitted = true;

            foreach(FunctionalItemFilter f in this[userGroupID])
            {
                if(f.FunctionID == functionalItemGUID)
                {
                    isPermitted =  false;
                    break;
                }
            }

            return isPermitted;
        }
        #endregion

        #region Add
        /// <summary>
        /// Adds the FunctionalItemFilter to the list if it is not already there.
        /// </summary>
        public override void Add(FunctionalItemFilter item)
        {
            if(this.IndexOf(item) < 0)
            {
                base.Add(item);
            }
        }

        /// <summary>
        /// Creates new FunctionalItemFilter keeping <param name="functionalItemGUID">this</param> FunctionID
        /// and this <param name="userGroupID"/> UserGroupID and adds it to the list.
        /// </summary>
        public void Add(System.Guid functionalItemGUID, System.Guid userGroupID)
        {
            Add(new FunctionalItemFilter(functionalItemGUID, userGroupID));
        }
        #endregion

        #region Remove
        /// <summary>
        /// Removes FunctionalItemFilter with <param name="functionalItemGUID">this</param> FunctionID
        /// and <param name="userGroupID"/> UserGroupID from the list.
        /// </summary>
        public bool Remove(System.Guid functionalItemGUID, System.Guid userGroupID)
        {
            return Remove(new FunctionalItemFilter(functionalItemGUID, userGroupID));
        }       
        #endregion

        #region MetaDataList<FunctionalItemFilter> members

        #region Table

        protected override Table Table
        {
            get { return this.table; }
        }

        #endregion

        #endregion

    }
}
