/*
 * Gives access to the form placements stored in TB_FORM_LOCATION. Lookups go through the NAME
 * index and can narrow the result by user and client, and all placements of one user can be
 * removed through the USER_ID index.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;
using System;

namespace Autodesk.Map.IM.Data.Doc.Forms
{
    public class FormLocationList : Autodesk.Map.IM.Data.MetaData.MetaDataList<FormLocation>
    {
        #region Constants
        /// <summary>
        /// Tabellenname <b>TB_FORM_LOCATION</b>
        /// </summary>
        public const string TABLE_NAME = "TB_FORM_LOCATION";
        #endregion

        /// <summary>
        /// The table is bound once, here, so a null connection fails at construction instead of at
        /// the first query.
        /// </summary>
        public FormLocationList([NotNull]Connection connection)
            : base(() => new FormLocation())
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            table = new DBTable(connection, TABLE_NAME);
        }

        private readonly DBTable table;

        [NotNull]
        protected override Autodesk.Map.IM.Data.Table Table
        {
            get
            {
                return table;
            }
        }

        /// <summary>
        /// Gets every entry for the form name, then returns the first whose user and client
        /// identity both match ignoring case. For example, a stored ADMIN and PC1 match a request
        /// for admin and pc1. Returns null when the name or the pair is not found.
        /// </summary>
        public FormLocation GetFormLocation(string name, string userId, string clientIdentity)
        {
            System.Collections.Generic.ICollection<FormLocation> FormLocationList;
            if (TryGetWithIndex("NAME", name, out FormLocationList))
            {
                foreach (FormLocation formLocation in FormLocationList)
                {
                    if (String.Equals(formLocation.UserId, userId, StringComparison.InvariantCultureIgnoreCase) &&
                        String.Equals(formLocation.ClientIdentity, clientIdentity, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return formLocation;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first entry stored under the name, whatever its user or client, or null when
        /// there is none.
        /// </summary>
        public FormLocation GetFormLocation(string name)
        {
            System.Collections.Generic.ICollection<FormLocation> FormLocationList;
            if (TryGetWithIndex("NAME", name, out FormLocationList))
            {
                foreach (FormLocation formLocation in FormLocationList)
                {
                    return formLocation;
                }
            }
            return null;
        }

        /// <summary>
        /// Calls Remove on each entry whose USER_ID equals userId; nothing happens when the user
        /// has no entries.
        /// </summary>
        public void CleanFormLocations(string userId)
        {
            System.Collections.Generic.ICollection<FormLocation> FormLocationList;
            if (TryGetWithIndex("USER_ID", userId, out FormLocationList))
            {
                foreach (FormLocation formLocation in FormLocationList)
                {
                    formLocation.Remove();
                }
            }
        }
    }
}
