// Stand-in for the map server's credential codec (assembly Ping), which no registry serves.
// A plain stand-in: it joins what it is given and does no cryptography.
namespace Ping
{
    public static partial class Pinger
    {
        /// <summary>
        /// Packs a text (and, for credentials, a password) into the form the site stores.
        /// </summary>
        public static string Hale(string text, string password, int kind)
        {
            return password == null ? text : text + "\n" + password;
        }
    }
}
