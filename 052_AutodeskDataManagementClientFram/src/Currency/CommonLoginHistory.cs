using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    /// <summary>
    /// The servers and vaults signed in to before, most recent first, and the last sign-in's
    /// choices, kept in the application preferences so the login dialog can offer them again.
    /// No password is kept.
    /// </summary>
    internal class CommonLoginHistory
    {
        internal const string Category = "CommonLoginHistory";
        private const string ServersPref = "Servers";
        private const string LastServerPref = "LastServer";
        private const string LastVaultPref = "LastVault";
        private const string LastUserPref = "LastUserName";
        private const string LastAuthTypePref = "LastAuthenticationType";
        private const string AutoLoginPref = "AutoLogin";
        private const string ExpandedPref = "Expanded";

        /// <summary>A server signed in to before, and its vaults signed in to.</summary>
        public class Server
        {
            public Server(string name)
            {
                Name = name;
                Vaults = new List<string>();
            }

            public string Name { get; private set; }

            public List<string> Vaults { get; private set; }

            /// <summary>The server combo box shows the name.</summary>
            public override string ToString()
            {
                return Name;
            }
        }

        private readonly List<Server> m_servers = new List<Server>();

        public IList<Server> Servers { get { return m_servers; } }

        public string LastServer { get; set; }
        public string LastVault { get; set; }
        public string LastUserName { get; set; }
        public string LastAuthenticationType { get; set; }
        public bool AutoLogin { get; set; }
        public bool Expanded { get; set; }

        /// <summary>
        /// Reads the history; servers are stored one a line, the name and then its vaults,
        /// separated by tabs.
        /// </summary>
        public static CommonLoginHistory Load()
        {
            var prefs = Framework.Forms.Library.ApplicationPreferences;
            var history = new CommonLoginHistory();
            string servers = prefs.Get(Category, ServersPref, string.Empty);
            foreach (string line in servers.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = line.Split('\t');
                var server = new Server(parts[0]);
                server.Vaults.AddRange(parts.Skip(1).Where(v => v.Length > 0));
                history.m_servers.Add(server);
            }
            history.LastServer = prefs.Get(Category, LastServerPref, string.Empty);
            history.LastVault = prefs.Get(Category, LastVaultPref, string.Empty);
            history.LastUserName = prefs.Get(Category, LastUserPref, string.Empty);
            history.LastAuthenticationType = prefs.Get(Category, LastAuthTypePref, string.Empty);
            history.AutoLogin = prefs.Get(Category, AutoLoginPref, false);
            history.Expanded = prefs.Get(Category, ExpandedPref, true);
            return history;
        }

        /// <summary>
        /// Puts a successful sign-in first: its server moves to the top, its vault to the top of
        /// that server's vaults (names compared without case), and it becomes the last sign-in.
        /// </summary>
        public void Add(string serverName, string vaultName, string userName, string authenticationType)
        {
            Server server = m_servers.FirstOrDefault(s => string.Equals(s.Name, serverName, StringComparison.InvariantCultureIgnoreCase));
            if (server == null)
                server = new Server(serverName);
            m_servers.Remove(server);
            m_servers.Insert(0, server);
            if (!string.IsNullOrEmpty(vaultName))
            {
                server.Vaults.RemoveAll(v => string.Equals(v, vaultName, StringComparison.InvariantCultureIgnoreCase));
                server.Vaults.Insert(0, vaultName);
            }
            LastServer = serverName;
            LastVault = vaultName;
            LastUserName = userName;
            LastAuthenticationType = authenticationType;
        }

        public void Save()
        {
            var prefs = Framework.Forms.Library.ApplicationPreferences;
            prefs.Set(Category, ServersPref, string.Join("\n",
                m_servers.Select(s => string.Join("\t", new[] { s.Name }.Concat(s.Vaults)))));
            prefs.Set(Category, LastServerPref, LastServer ?? string.Empty);
            prefs.Set(Category, LastVaultPref, LastVault ?? string.Empty);
            prefs.Set(Category, LastUserPref, LastUserName ?? string.Empty);
            prefs.Set(Category, LastAuthTypePref, LastAuthenticationType ?? string.Empty);
            prefs.Set(Category, AutoLoginPref, AutoLogin);
            prefs.Set(Category, ExpandedPref, Expanded);
            prefs.Save();
        }
    }
}
