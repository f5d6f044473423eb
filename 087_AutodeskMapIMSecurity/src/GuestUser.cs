/*
 * Represents a guest database user of a role and rebuilds its spatial metadata rows.
 * UpdateSdoGeomMetaData first deletes every mdsys.sdo_geom_metadata_table row owned by the guest.
 * It then inserts one row per geometry column reachable through the guest's synonyms, under the
 * synonym's name, copying the column, dimension info and SRID from the target table's metadata.
 */
using System;

namespace Autodesk.Map.IM.Security
{
	/// <summary>
	/// Description of a Guest user
	/// </summary>
  public class GuestUser
	{
		private GuestUsers _GuestUsers;
		private string _Name;

		internal GuestUser(GuestUsers guestUsers, string name)
		{
			this._GuestUsers = guestUsers;
			this._Name = name;
		}
		internal GuestUsers GetGuestUsers()
		{
			return _GuestUsers;
		}

		/// <summary>
		/// Database user name
		/// </summary>
		public string Name
		{
			get { return _Name; }
		}

		/// <summary>
		/// Return string representation for <see cref="GuestUser" /> - Name
		/// </summary>
		public override string ToString()
		{
			return Name;
		}

    public void UpdateSdoGeomMetaData()
    {
      Security security = GetGuestUsers().GetRole().GetRoles().GetSecurity();

      string ownerName = Name.Replace("'", "''");
      // Deleting first keeps repeated runs from duplicating rows.
      security.ExecuteSql("delete from mdsys.sdo_geom_metadata_table where sdo_OWNER='" + ownerName + "'");
      string sqlstring = "insert into mdsys.sdo_geom_metadata_table(sdo_OWNER, sdo_table_name, sdo_column_name, sdo_DIMINFO, sdo_SRID)" +
        " select '" + ownerName + "', s.synonym_name, m.column_name, m.DIMINFO, m.SRID" +
        " from all_sdo_geom_metadata m, all_synonyms s" +
        " where m.owner=s.table_owner and m.TABLE_NAME = s.TABLE_NAME and s.owner='" + ownerName + "'";
      security.ExecuteSql (sqlstring);
    }

  }
}
