using System.Diagnostics.CodeAnalysis;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
    /// <summary>
    /// Wraps a server Item record; setters write straight into that shared record.
    /// </summary>
    public class ItemRevision : IEntity, System.ICloneable
    {
        Autodesk.Connectivity.WebServices.Item m_serverState;
        Link m_linkInfo;
        EntityCategory m_cat;
        Connection m_vltConn;
        EntityClass m_eclass;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemRevision"/> class.
        /// </summary>
        /// <param name="vltConn"></param>
        /// <param name="webServiceItem"></param>
        public ItemRevision(Connection vltConn, Autodesk.Connectivity.WebServices.Item webServiceItem)
        {
            this.m_vltConn = vltConn;
            this.resetServerState(webServiceItem);
        }

        /// <summary>
        /// Used for cast operations from ItemRevision to WebServices Item
        /// </summary>
        /// <param name="itemRev"></param>
        /// <returns></returns>
        public static implicit operator Autodesk.Connectivity.WebServices.Item(ItemRevision itemRev)
        {
            // Returns the wrapped record, not a copy.
            return itemRev.m_serverState;
        }

        private void resetServerState(Autodesk.Connectivity.WebServices.Item serverState)
        {
            this.m_serverState = serverState;
            //Grab the Category only if we have something to grab with.
            if (this.m_vltConn != null)
            {
                // Unlike files and folders there is no null check on Cat, so an item without a
                // category throws when a connection is present.
                this.m_cat = this.m_vltConn.CategoryManager.FindCategory(this.m_serverState.Cat.CatId);
            }
        }

        public Connection VaultConnection
        {
            get
            {
                return this.m_vltConn;
            }
        }

        #region System.Object overrides

        public override bool Equals(object obj)
        {
            if (obj == null
                || obj.GetType() != this.GetType())
                return false;
            // Needs both master and iteration ids to match, unless both are linked.
            bool retVal = ((ItemRevision)obj).EntityMasterId == this.EntityMasterId &&
                    ((ItemRevision)obj).EntityIterationId == this.EntityIterationId;
            if (retVal == true)
            {
                //Check to see if the link info is equal too.
                if ((this.LinkInfo == null && ((ItemRevision)obj).LinkInfo != null) ||
                    (this.LinkInfo != null && ((ItemRevision)obj).LinkInfo == null))
                {
                    retVal = false;
                }
            }
            // When both are linked only LinkId decides, overriding the id result.
            if (this.LinkInfo != null && ((ItemRevision)obj).LinkInfo != null)
            {
                retVal = this.LinkInfo.LinkId == ((ItemRevision)obj).LinkInfo.LinkId;
            }
            return retVal;
        }
        public override int GetHashCode()
        {
            // Type hash plus RevisionID or LinkId; items equal by ids share RevisionID only if the
            // server records do.
            int hashCode = this.GetType().GetHashCode();
            if (this.LinkInfo == null)
            {
                return hashCode + this.RevisionID.GetHashCode();
            }
            else
            {
                return hashCode + this.LinkInfo.LinkId.GetHashCode();
            }
        }
        public override string ToString()
        {
            // Display and EntityName both use the item number.
            return this.ItemNumber;
        }
        #endregion

        #region IEntity Members

       
        /// <summary>
        /// Gets the EntityClass this object represents
        /// </summary>
        public EntityClass EntityClass
        {
            get
            {
                if (this.m_eclass == null)
                {
                    // Cached per instance; a null connection throws.
                    this.m_eclass = this.m_vltConn.ConfigurationManager.GetEntityClass("ITEM");
                }
                return this.m_eclass;
            }
        }

        
        /// <summary>
        /// Gets the unique id of this itemRevision.
        /// </summary>
        public long EntityIterationId
        {
            get
            {
                return this.m_serverState.Id;
            }
        }

        
        /// <summary>
        /// Gets the master id of this itemRevision.
        /// </summary>
        public long EntityMasterId
        {
            get
            {
                return this.m_serverState.MasterId;
            }
        }

        
        /// <summary>
        /// Gets the name of the entity.
        /// </summary>
        public string EntityName
        {
            get { return this.ItemNumber; }
        }

        /// <summary>
        /// Gets a boolean vaule indicating whether this file has been cloaked.  Cloaked entites will not provide access to
        /// certain properties.
        /// </summary>
        public bool IsCloaked { get { return this.m_serverState.IsCloaked; } }

        /// <summary>
        /// If link info is available, the value will not be null.  Depending on the
        /// context in which this IEntity is used, this value may or may not be available.
        /// Check for null.
        /// </summary>
        public Link LinkInfo
        {
            get { return this.m_linkInfo; }
            set { this.m_linkInfo = value; }
        }

        #endregion

        /// <summary>
        /// Gets the category for this ItemRevision.
        /// </summary>
        public EntityCategory Category { get { return this.m_cat; } }


        /// <summary>
        /// _Number item property
        /// </summary>
        public string ItemNumber 
        {
            get { return this.m_serverState.ItemNum; }
            set { this.m_serverState.ItemNum = value; }
        }


        /// <summary>
        /// Version number item property
        /// </summary>
        public long Version
        {
            get { return this.m_serverState.VerNum; }
        }


        /// <summary>
        /// _Comment item property
        /// </summary>
        public string Comment 
        {
            get { return this.m_serverState.Comm; }
        }

        public bool ControlledByCO
        {
            get { return this.m_serverState.ControlledByChangeOrder; }
        }

        /// <summary>
        /// _Numbering_Schema item property
        /// This should be the NumberingSchema Id
        /// </summary>
        public long NumberingSchemeId 
        {
            get { return this.m_serverState.NumSchmId; }
            set { this.m_serverState.NumSchmId = value; }
        }


        /// <summary>
        /// Title item property
        /// </summary>
        public string Title
        {
            get { return this.m_serverState.Title; }
            set { this.m_serverState.Title = value; }
        }


        /// <summary>
        /// _Units item property, front end translates
        /// This should be the id of the unit of measure
        /// </summary>
        public string Unit 
        {
            get { return this.m_serverState.Units; }
            set { this.m_serverState.Units = value; }
        }


        /// <summary>
        /// _Units item property, front end translates	
        /// This should be the id of the unit of measure
        /// </summary>
        public long UnitOfMeasureId 
        {
            get { return this.m_serverState.UnitId; }
            set { this.m_serverState.UnitId = value; }
        }

        /// <summary>
        /// Description item property
        /// </summary>
        public string Description
        {
            get { return this.m_serverState.Detail; }
            set { this.m_serverState.Detail = value; }
        }

        /// <summary>
        /// Last modified date item property
        /// </summary>
        public System.DateTime LastModDate
        {
            get { return this.m_serverState.LastModDate; }
        }

        /// <summary>
        /// Last modified user id item property
        /// </summary>
        public long LastModUserId
        {
            get { return this.m_serverState.LastModUserId; }
        }


        /// <summary>
        /// Last modified user name item property
        /// </summary>
        public string LastModUserName
        {
            get { return this.m_serverState.LastModUserName; }
        }

        /// <summary>
        /// _Revision ID item property
        /// This is the owning item master's id
        /// </summary>
        public long RevisionID
        {
            get { return this.m_serverState.RevId; }
        }

        /// <summary>
        /// _Revision item property
        /// </summary>
        public string Revision
        {
            get { return this.m_serverState.RevNum; }
            set { this.m_serverState.RevNum = value; }
        }

        /// <summary>
        /// _Life_Cycle_State_ID item property
        /// </summary>
        public long LifecycleID
        {
            get { return this.m_serverState.LfCycStateId; }
        }

        /// <summary>
        /// Locked item property
        /// </summary>
        public bool Locked
        {
            get { return this.m_serverState.Locked; }
        }

        #region ICloneable Members
        public object Clone()
        {
            // Shares the server record, so edits through either copy's setters reach both.
            ItemRevision itemClone = new ItemRevision(this.m_vltConn, this.m_serverState);
            if(this.LinkInfo != null)
            {
                itemClone.LinkInfo = new Link(this.LinkInfo);
            }
            if(this.Category != null)
            {
                itemClone.m_cat = new EntityCategory(this.Category);
            }
            return itemClone;
        }
        #endregion
    }
}
