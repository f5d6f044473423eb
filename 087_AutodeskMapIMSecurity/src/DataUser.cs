/*
 * Represents one schema owner on whose objects a role holds privileges, and moves those privileges
 * between the database and line-based settings text. DbObjects loads the owner's objects on first
 * access. In settings text, lines starting with * are comments. Every other line holds a code, a
 * space and an object name or a pattern containing *. The code has one position per PrivilegeType
 * value (the value's initial or -), followed by G or - for direct grant. Loading sets privileges
 * on the DbObject entries. UpdatePrivileges then calls Update on each object's privileges and
 * refreshes the guest users' spatial metadata.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Autodesk.Map.IM.Security.Properties;

namespace Autodesk.Map.IM.Security
{
	/// <summary>
	/// A <see cref="DataUser" /> table owner
	/// </summary>
	public class DataUser
	{
		private DataUsers _DataUsers;
		private string _Name;
		/// <summary>
		/// Null until DbObjects is first read; the DbObjects constructor then queries the database.
		/// </summary>
		private DbObjects _UserObjects;

		internal DataUser(DataUsers dataUsers, string name)
		{
			this._DataUsers = dataUsers;
			this._Name = name;
		}
		internal DataUsers GetDataUsers()
		{
			return _DataUsers;
		}
		/// <summary>
		/// Database user name
		/// </summary>
		public string Name
		{
			get { return _Name; }
		}

		/// <summary>
		/// Return string representation for <see cref="T:DataUser" /> - Name
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
		/// <summary>
		/// Return all objects for <see cref="T:DataUser" />
		/// </summary>
		public DbObjects DbObjects
		{
			get
			{
				if (_UserObjects == null)
				{
					_UserObjects = new DbObjects(this);
				}
				return _UserObjects;
			}
		}

    public void UpdatePrivileges()
    {
      // The Security object is reached through the data users, role and roles chain, and is used
      // here only for the status bar.
      Security security = this.GetDataUsers().GetRole().GetRoles().GetSecurity();
      int t = 0;
      int count = DbObjects.Count;

      foreach (DbObject userObject in this.DbObjects)
      {
        t++;
        // The counter runs from 1 to count, so three objects report 1/3, 2/3 and 3/3; the bar is
        // then cleared with 0/0.
        security.UpdateStatusBar(string.Format(Resources.UpdateXY, userObject.Name), t, count);
        userObject.Privileges.Update();
      }
      security.UpdateStatusBar("", 0, 0);
      // Guest-user metadata is refreshed once, after all objects are updated, rather than once per
      // object.
      this.GetDataUsers().GetRole().GuestUsers.UpdateSdoGeomMetaData();
    }

    public void SaveSettings(StreamWriter writer)
    {
      Role role = this.GetDataUsers().GetRole();
      writer.WriteLine("* " + Resources.Role + ":" + role.Name);
      writer.WriteLine("* " + Resources.DataUser + ":" + this.Name);
      // All header lines begin with *, so LoadSettings skips them when the file is read back.
      writer.WriteLine("* " + Resources.Date + ":" + DateTime.Now.ToString());
      writer.WriteLine("");

      foreach (DbObject userObject in this.DbObjects)
      {
        string privilegeString = "";
        // Enum.GetValues returns the values in a fixed order, so save and load agree on the
        // meaning of each letter as long as PrivilegeType is unchanged.
        foreach (PrivilegeType privilege in Enum.GetValues(typeof(PrivilegeType)))
        {
          if (userObject.Privileges.Contains(privilege))
          {
            privilegeString += privilege.ToString().Substring(0, 1).ToUpper();
          }
          else
          {
            privilegeString += "-";
          }
        }
        // The direct-grant flag is always the last character of the code, after the per-privilege
        // positions.
        if (userObject.Privileges.DirectGrant)
        {
          privilegeString += "G";
        }
        else
        {
          privilegeString += "-";
        }

        privilegeString += " " + userObject.Name;
        writer.WriteLine(privilegeString);
      }
      // The closing line also starts with *, so reading ignores it.
      writer.WriteLine("* End");
      writer.Flush();
    }

    public void SaveSettings(string filename)
    {
      // The file is overwritten (append is false) and written as UTF-8.
      StreamWriter writer = new StreamWriter(filename, false, Encoding.UTF8);
      SaveSettings(writer);
      writer.Close();
    }

    public void LoadSettings(string filename)
    {
      StreamReader reader = new StreamReader(filename, Encoding.UTF8);
      LoadSettings(reader);
      reader.Close();
    }

    internal void LoadSettings(TemplateType templateType)
    {
      // The template name plus this namespace prefix forms the embedded resource name; a missing
      // resource raises an exception that names it.
      string resourceName = "Autodesk.Map.IM.Security.TemplateFiles." + templateType + ".SecDef";
      Stream manifestResourceStream = this.GetType().Assembly.GetManifestResourceStream(resourceName);
      if (manifestResourceStream == null)
      {
        throw new System.Exception("define " + resourceName + " as embedded resource.");
      }
      StreamReader reader = new StreamReader(manifestResourceStream, Encoding.UTF8);
      LoadSettings(reader);
      reader.Close();
    }

    public void LoadSettings(StreamReader reader)
    {
      List<string> updatedObjects = new List<string>();

      while (reader.Peek() >= 0)
      {
        // Upper-casing the whole line makes codes and names case-insensitive, and trimming lets
        // indented lines parse.
        string line = reader.ReadLine().Trim().ToUpper();
        if (!line.StartsWith("*", StringComparison.Ordinal) & line.Length > 0)
        {
          // Lines without a space are ignored; everything after the first space is the object name
          // or pattern.
          int espacePosition = line.IndexOf(" ", StringComparison.Ordinal);
          if (espacePosition > 0)
          {
            string objectPattern = line.Substring(espacePosition + 1);
            line = line.Substring(0, espacePosition);
            // Pattern lines use VB Like matching with text comparison. They skip objects already
            // set by an exact-name line, and a later exact line overwrites anyway, so an exact
            // line wins wherever it appears.
            if (objectPattern.Contains("*"))
            {
              foreach (DbObject userObject in this.DbObjects)
              {
                // The condition reads: not already set by name, and the name matches the pattern.
                if (!(updatedObjects.Contains(userObject.Name) || !Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(userObject.Name, objectPattern, Microsoft.VisualBasic.CompareMethod.Text)))
                {
                  SetPrivilegesByPattern(userObject, line);
                }
              }
            }
            else
            {
              // Exact names are looked up case-insensitively, and the name is recorded even when
              // no object is found.
              DbObject userObject = DbObjects[objectPattern];
              if (userObject != null)
              {
                SetPrivilegesByPattern(userObject, line);
              }
              updatedObjects.Add(objectPattern);
            }
          }
        }
      }
      reader.Close();
    }

    private void SetPrivilegesByPattern(DbObject dbObject, string pattern)
    {
      // Privileges are cleared first, so each line replaces an object's privileges instead of
      // adding to them.
      dbObject.Privileges.Clear();
      foreach (PrivilegeType privilege in Enum.GetValues(typeof(PrivilegeType)))
      {
        // The code's layout is not checked, so 'S--D' and 'DS' grant the same. A privilege is
        // added only if its initial appears in the code, it is valid for the object type, and no
        // other data user in the collection holds privileges on an object of that name.
        if (pattern.Contains(privilege.ToString().Substring(0, 1).ToUpper()) && Privileges.IsValidPrivilege(dbObject.ObjectType, privilege) && !IsObjectInUse(dbObject.Name))
        {
          dbObject.Privileges.Add(privilege);
        }
      }
      // Direct grant follows the presence of G even when no privilege letters were granted.
      dbObject.Privileges.DirectGrant = pattern.Contains("G");
    }

    /// <summary>
    /// Compares by reference to skip this user. Reading another user's DbObjects loads that user's
    /// objects from the database if they are not loaded yet.
    /// </summary>
    internal bool IsObjectInUse(string objectName)
    {
      foreach (DataUser item in GetDataUsers())
      {
        if ((object)item != (object)this)
        {
          foreach (DbObject userObject in item.DbObjects)
          {
            if (userObject.Name == objectName && userObject.Privileges.Count > 0)
            {
              return true;
            }
          }
        }
      }
      return false;
    }


    /// <summary>
    /// Copies each object's privileges to the same-named object of another data user, then clears
    /// them here. The new user is added without a template or default privileges, and an existing
    /// user of that name is returned as is. Objects missing from the new user are reported in
    /// security.Errors and still cleared here. Both users are updated before this one is removed
    /// from the collection, and that removal issues the revokes and synonym drops.
    /// </summary>
    public void Replace(string newDataUserName)
		{
			Security security = this.GetDataUsers().GetRole().GetRoles().GetSecurity();

			DataUser newDataUser = _DataUsers.Add(newDataUserName, "", false);

			foreach (DbObject userObject in DbObjects)
			{
				DbObject newUserObject = newDataUser.DbObjects[userObject.Name];
				if (newUserObject != null)
				{
					foreach (PrivilegeType privilege in userObject.Privileges)
					{
						newUserObject.Privileges.Add(privilege);
					}
					newUserObject.Privileges.DirectGrant = userObject.Privileges.DirectGrant;
				}
				else
				{
					security.Errors.Add(string.Format(Resources.ObjectNotExistsInNewDataUser, userObject.Name));
				}

				// Clearing happens for every object, whether or not a match was found in the new
				// user.
				userObject.Privileges.Clear();
				userObject.Privileges.DirectGrant = false;
				
			}
			// This user's cleared privileges are written first, then the new user's copied ones.
			UpdatePrivileges();
			newDataUser.UpdatePrivileges();

			_DataUsers.Remove(this);
		}
	}
}
