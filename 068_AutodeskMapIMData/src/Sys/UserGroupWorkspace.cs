using System;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Sys
{
	/// <summary>
	/// Represents a user group workspace record and is used to connect user groups to workspaces in the
	/// database.
	/// </summary>
	public class UserGroupWorkspace: SysMetaTableRow
	{
    internal UserGroupWorkspace( SysConnection connection, Row row ) :
			base( connection, row )
		{}

    public UserGroupWorkspace( 
			SysConnection connection,
			Guid userGroupID,
			Guid workspaceID ) :
			base( connection, connection.UserGroupWorkspaces.Table )
		{
			UserGroupID = userGroupID;
			WorkspaceID = workspaceID;
		}





		/// <summary>
		/// ID of the UserGroup for this UserGroupWorkspace.
		/// </summary>
    [AttributeValidationRule(UserGroupWorkspaces.TABLE_NAME, "USERGROUP_ID")]
		public Guid UserGroupID
		{
            get
            {
                return (Guid)myRow.Attributes.Get("USERGROUP_ID").ValueGuid;
            }
            set
            {
                myRow.Attributes.Get("USERGROUP_ID").Value = value; ;
            }


		}


		/// <summary>
		/// ID of the Workspace for this UserGroupWorkspace.
		/// </summary>
    [AttributeValidationRule(UserGroupWorkspaces.TABLE_NAME, "WORKSPACE_ID")]
		public Guid WorkspaceID
		{
			get
            {
                return (Guid)myRow.Attributes.Get("WORKSPACE_ID").ValueGuid;
            }
            set
            {
                myRow.Attributes.Get("WORKSPACE_ID").Value = value;
            }

		}


    /// <summary>
    /// The <see cref="UserGroup"/> this record is an instance of.
    /// </summary>
    public UserGroup UserGroup
    {
      get
      {
        return Connection.UserGroups[UserGroupID];
      }
    }



    /// <summary>
    /// The <see cref="Workspace"/> this record is an instance of.
    /// </summary>
    public Workspace Workspace
    {
      get
      {
        return Connection.Workspaces[WorkspaceID];
      }
    }

}
}
