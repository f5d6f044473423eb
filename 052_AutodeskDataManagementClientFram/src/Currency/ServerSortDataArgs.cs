/*
 * Event arguments that carry an ordered list of column sort entries, each pairing a property
 * definition with a direction.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    public class ServerSortDataArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sortData"></param>
        public ServerSortDataArgs(List<ColumnSortData> sortData)
        {
            // The caller's list reference is kept as given.
            this.SortData = sortData;
        }

        public List<ColumnSortData> SortData { get; private set; }
    }
}
