using System;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data
{
	/// <summary>
	/// List of <see cref="FunctionalItem">FunctionalItems</see>.
	/// </summary>
	public class FunctionalItemList : MetaDataList<FunctionalItem>
	{
		#region Class Constants

		/// <summary>
		/// Name of the table it stores FunctionalItems.
		/// </summary>
		public const string TABLE_NAME = "TB_FUNCTIONALITEM";

		#endregion Class Constants


		#region Constructor

		/// <summary>
		/// A new instance of FunctionalItemList.
		/// </summary>
		public FunctionalItemList([NotNull] Autodesk.Map.IM.Data.Provider.Connection connection) : base(() => new FunctionalItem())
		{
			if(connection == null)
			{
				throw new ArgumentNullException("connection");
			}
            this.connection = connection;
            table = new DBTable(connection, TABLE_NAME);            
		}

		#endregion Constructor

        #region public members

        public new Autodesk.Map.IM.Data.Provider.Connection Connection
        {
            get { return connection; }
        }

        /// <summary>
        /// Gets <see cref="FunctionalItem"/> at specific index.
        /// </summary>
        public new FunctionalItem this[int index] { [DelegationMethod] get { return GetItemByIndex(index); } }

        #endregion public members

        #region MetaDataList<FunctionalItem> members


		#region Table

		/// <summary>
		/// Gets associated table.
		/// </summary>
		protected override Table Table { get { return table; } }

		#endregion Table

		#endregion MetaDataList<FunctionalItem> members


		#region Add

		/// <summary>
		/// Skips the add when an item with the same ID is already in the list, since equality
		/// compares ID only.
		/// </summary>
		public override void Add([NotNull] FunctionalItem item)
		{
		    if(item == null)
		    {
		        throw new ArgumentNullException("item");
		    }
			if(IndexOf(item) < 0)
			{
				base.Add(item);
			}
		}

        /// <summary>
        /// Creates new <see cref="FunctionalItem"/> with <param name="functionalItemGUID">this</param> ID, <param name="commandGlobalName">this</param> CommandGlobalName 
        /// and <param name="commandLocalName"/> this is CommandLocalName and adds it to the list.
        /// </summary>
        public void Add(System.Guid functionalItemGUID, string commandGlobalName, string commandLocalName)
        {
            Add(new FunctionalItem(functionalItemGUID,commandGlobalName, commandLocalName));
        }

		#endregion Add


        #region TryGet

        /// <summary>
        /// Linear search by ID. Returns false and a null item when nothing matches.
        /// </summary>
        public bool TryGet(System.Guid id, out FunctionalItem item)
        {
            foreach(FunctionalItem e in this)
            {
                if(e.ID == id)
                {
                    item = e;
                    return true;
                }
            }
            item = null;
            return false;
        }

        /// <summary>
        /// Command names are compared with invariant culture and case ignored. The first match in
        /// list order wins.
        /// </summary>
        public bool TryGet([NotNull] string commandGlobalName, out FunctionalItem item)
        {
            if(commandGlobalName == null)
            {
                throw new ArgumentNullException("commandGlobalName");
            }
            foreach(FunctionalItem e in this)
            {
                if(string.Equals(e.CommandGlobalName, commandGlobalName,StringComparison.InvariantCultureIgnoreCase))
                {
                    item = e;
                    return true;
                }
            }
            item = null;
            return false;
        }

        #endregion TryGet


		#region Remove

		/// <summary>
		/// Creates new <see cref="FunctionalItem"/> with <param name="functionalItemGUID">this</param> ID, <param name="commandGlobalName">this</param> CommandGlobalName 
		/// and <param name="commandLocalName"/> this is CommandLocalName and removes it from the list.
		/// </summary>
		public bool Remove(System.Guid functionalItemGUID, string commandGlobalName, string commandLocalName)
		{
			return Remove(new FunctionalItem(functionalItemGUID, commandGlobalName, commandLocalName));
		}

		#endregion Remove


		#region private fields

		private readonly Autodesk.Map.IM.Data.Provider.Connection connection;
        private readonly DBTable table;
        #endregion private fields
	}
}
