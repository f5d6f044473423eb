/*
 * Keeps a list of saved logins, each a username, an encrypted password, a service and a
 * system-user flag, and persists it as XML. Username and service are upper-cased and trimmed on
 * each Add and lookup, so the pair acts as a case-insensitive key. GetPassword falls back to the
 * engine's default password when no stored one exists. Load replaces the whole list from a file
 * and Save writes it back.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data.Util;

namespace Autodesk.Map.IM.SqlSheet
{
	/// <summary>
	/// Summary description for LoginUser.
	/// </summary>
	public class LoginUser
	{
		private string _Username = "";
		private string _Password = "";
		private string _Service ="";
		private bool _IsSystemUser = false;

		public string Username
		{
			get
			{
				return _Username;
			}
			set
			{
				_Username = value;
			}
		}
		/// <summary>
		/// This public property is what XmlSerializer writes, so files hold only the encrypted
		/// form; GetPassword and SetPassword are methods and are not serialized.
		/// </summary>
		public string EncryptedPassword
		{
			get
			{
				return _Password;
			}
			set
			{
				_Password = value;
			}
		}
		public string GetPassword()
		{
			// An empty stored value is returned as empty without calling Decrypt.
			if (string.IsNullOrEmpty(EncryptedPassword))
            {
                return string.Empty;
            }
			return Cryptography.Decrypt(EncryptedPassword);
		}
		public void SetPassword(string password)
		{
			// Null or empty passwords are stored as empty instead of being encrypted, so
			// GetPassword later returns empty too.
			if (string.IsNullOrEmpty(password))
            {
                EncryptedPassword = string.Empty;
                return;
            }
			EncryptedPassword = Cryptography.Encrypt(password);
		}
		public string Service
		{
			get { return _Service; }
			set { _Service = value; }
		}
		public bool IsSystemUser
		{
			get { return _IsSystemUser; }
			set { _IsSystemUser = value; }
		}
		
		public override string ToString()
		{
			return Username;
		}
    }

	/// <summary>
	/// Summary description for LoginUser.
	/// </summary>
	public class LoginUsers
	{
		private List<LoginUser> _Items = new List<LoginUser>(); 
		private SqlEngine _SqlEngine;

		public LoginUsers(SqlEngine sqlEngine)
		{
			_SqlEngine = sqlEngine;
		}

        public void Load(string filename)
        {
            // A missing file leaves the current list untouched; otherwise the file's list replaces
            // it completely.
            if (File.Exists(filename))
            {
                var xs = new XmlSerializer(typeof(List<LoginUser>));
                var fs = new FileStream(filename, FileMode.Open);
			    _Items = (List<LoginUser>)xs.Deserialize(fs);
                fs.Close();
            }
        }

        public void Save(string filename)
        {
            var xs = new XmlSerializer(typeof(List<LoginUser>));
            var w = new StreamWriter(filename);
			xs.Serialize(w, _Items);
			w.Close();
        }


        public LoginUser Add(string username, string password, string service, bool isSystemUser)
        {
			// Normalising makes " scott " and "SCOTT" the same entry. A null username or service
			// throws here.
			username = username.ToUpper().Trim();
			service = service.ToUpper().Trim();

            LoginUser item = GetItem(username, service);
            // An existing entry is returned unchanged; its password and system flag are not
            // updated.
            if (item == null)
            {
                item = new LoginUser();
                item.Username = username;
                item.SetPassword(password);
				item.Service = service;
				item.IsSystemUser = isSystemUser;
                _Items.Add(item);
            }
			return item;
        }

        public List<LoginUser> GetItems(string service)
        {
			service = service.ToUpper().Trim();
			List<LoginUser> items = new List<LoginUser>();
			foreach (LoginUser item in _Items)
                if (item.Service == service)
				    items.Add(item);
			return items;
        }
		public LoginUser GetItem(string username, string service)
		{
			username = username.ToUpper().Trim();
			service = service.ToUpper().Trim();
			foreach(LoginUser item in _Items)
				if (item.Username == username & item.Service == service)
					return item;
			return null;
		}
		public string GetPassword(string username, string service)
		{
			string password = "";
			LoginUser item = GetItem(username,service);
			if (item != null)
				password = item.GetPassword();
			// Covers both a missing entry and one whose stored password is empty.
			if (password=="")
				password = _SqlEngine.Options.DefaultPassword;
			return password;
		}
		
		public LoginUser SetPassword(string username, string service, string password)
		{
			LoginUser item = GetItem(username,service);
			// A new entry created here gets its password from Add and is never a system user.
			if (item == null)
				item = Add(username,password,service,false);
			item.SetPassword(password);
			return item;
		}
		/// <summary>
		/// Returns the live list, so changes made through it are what Save writes.
		/// </summary>
		public List<LoginUser> Items
		{
			get
			{
				return _Items; 
			}
		}
    }
}
