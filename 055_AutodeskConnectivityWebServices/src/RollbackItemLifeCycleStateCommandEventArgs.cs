/*
 * Command event arguments that carry item master IDs, set once in the constructor from
 * Util.DeepCopy of the caller's array.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
namespace Autodesk.Connectivity.WebServices
{
    #region RollbackItemLifeCycleStateCommandEventArgs
    [XmlType()]
    [Serializable]
    public class RollbackItemLifeCycleStateCommandEventArgs : WebServiceCommandEventArgs
    {

        /// <summary>
        /// Readonly fixes only the array reference; its elements can still be changed.
        /// </summary>
        public readonly Int64[] ItemMasterIds;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RollbackItemLifeCycleStateCommandEventArgs(Int64[] itemMasterIds) : base() { ItemMasterIds = Util.DeepCopy<Int64[]>(itemMasterIds); }
    }
    #endregion
}
