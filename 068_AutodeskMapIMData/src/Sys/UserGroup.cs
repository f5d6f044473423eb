using System;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Util;

namespace Autodesk.Map.IM.Data.Sys
{
	/// <summary>
  /// Instances of this class are User Groups that are saved in <see cref="SysConnection"/>.
	/// </summary>
	public class UserGroup : SysMetaTableRow
	{
		private Users		      _users;
		private UserGroupWorkspaces	_ugws;



    internal UserGroup( SysConnection connection, Row row ) :
			base( connection, row )
		{}



    /// <summary>
    /// Creates a new user group and connects it 
    /// to the asssociated <see cref="SysConnection"/>.
    /// </summary>
    /// <param name="connection">The connection this user is add to.</param>
    /// <param name="name">The name of the user group.</param>
    /// <param name="description">A description for the user group.</param>
    public UserGroup( 
			SysConnection connection, 
			string name, 
			string description ) :
			base( connection, connection.UserGroups.Table )
		{
			Name			= name;
			Description		= description;
		}






    /// <summary>
    /// The name of this user group.
    /// </summary>
    [AttributeValidationRule(UserGroups.TABLE_NAME, "NAME")]
		public string Name
		{
			get
            {
                return myRow.Attributes.Get("NAME").ValueString;
            }
			set 
            {
                myRow.Attributes.Get("NAME").Value = value;
            }
		}


    /// <summary>
    /// The description of this user group.
    /// </summary>
    [AttributeValidationRule(UserGroups.TABLE_NAME, "DESCRIPTION")]
		public string Description
		{
			get
            {
                if (myRow.Attributes.Contains("DESCRIPTION"))
                    return myRow.Attributes.Get("DESCRIPTION").ValueString;
                return null;
            }
			set 
            {
                myRow.Attributes.Get("DESCRIPTION").Value = value;
            }
		}


    /// <summary>
    /// A collection of <see cref="User"/>s
    /// associated with this instance.
    /// </summary>
    public Users Users
    {
      get
      {
        if (_users == null)
          _users = new Users(this);
        return _users;
      }
    }



		/// <summary>
		/// A collection of <see cref="Workspace"/>s, access to which is granted by this group.
		/// </summary>
		public UserGroupWorkspaces Workspaces
		{
			get
			{
				if (_ugws == null)
				{
					_ugws = new UserGroupWorkspaces(this);
					_ugws.Load();
				}
				return _ugws;
			}
		}


		internal override void Reset( Row row )
		{
			base.Reset( row );
			_users = null;
			_ugws = null;
		}


    public override string ToString()
    {
      return this.Name;
    }
}
}
