using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Autodesk.Connectivity.WebServices;

using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Implementation
{
    /// <summary>
    /// Utility class used to get user information from Active Directory.
    /// </summary>
    class ActiveDirectoryManager
    {
        #region  Constant

        /// <summary>
        /// These names serve both to request attributes and to pick them out of the result.
        /// </summary>
        public const string MAIL = "mail";
        public const string USER_GIVEN_NAME = "givenname";
        public const string USER_LAST_NAME = "sn";

        #endregion

        /// <summary>
        /// Retrieve the user email and name from Active Directory.
        /// </summary>
        /// <param name="adUserName">The user name for account in Active Directory.</param>
        /// <param name="userPassword">The password for account in Active Directory.</param>
        /// <returns>Return ADUserInfo.</returns>
        public static ADUserInfo GetADUserInformation(string adUserName, string userPassword)
        {
            // check and get the user name
            string[] adUserSplit = adUserName.Split('\\');
            // The name must look like "DOMAIN\account". Without a backslash the result is null,
            // and a null adUserName throws here. With more than one backslash, only the part
            // between the first two is used.
            if(adUserSplit.Length < 2)
                return null;

            string accountName = adUserSplit[1];
            if(string.IsNullOrEmpty(accountName))
                return null;

            // get the domain object and host.
            System.DirectoryServices.ActiveDirectory.Domain activeDomain = null;

            // Only null selects the current domain and the process's own credentials. An empty
            // password still goes to GetDomain with explicit credentials.
            if (userPassword == null)
            {
                activeDomain = System.DirectoryServices.ActiveDirectory.Domain.GetCurrentDomain();
            }
            else
            {
                // The domain part of the name picks the domain, and the looked-up account's own
                // name and password are used to bind.
                activeDomain = System.DirectoryServices.ActiveDirectory.Domain.GetDomain(
                    new System.DirectoryServices.ActiveDirectory.DirectoryContext(DirectoryContextType.Domain,
                    adUserSplit[0], accountName, userPassword));
            }

            //Search the user data in Active Directory

            string firstName = string.Empty;
            string lastName = string.Empty;
            string email = string.Empty;

            using (DirectorySearcher ds = new DirectorySearcher())
            {
                if (activeDomain != null)
                {
                    ds.SearchRoot = activeDomain.GetDirectoryEntry();
                }
                // The account name comes from the caller, so it is escaped before going into the
                // filter. Otherwise a '*' or ')' would change the query, for example "a*" matching
                // every account starting with "a". With escaping, "a*" becomes "a\2a".
                ds.Filter = string.Format("(&(objectCategory=person)(sAMAccountName={0}))", EscapeLdapFilterValue(accountName));

                ds.PropertiesToLoad.AddRange(new string[] { USER_GIVEN_NAME, USER_LAST_NAME, MAIL });

                // Only the first matching entry is used. No match gives a null result.
                SearchResult searchResult = ds.FindOne();

                if (searchResult == null)
                    return null;

                // got it out from the search result
                foreach (string property in searchResult.Properties.PropertyNames)
                {//only one name exists for one given property

                    ResultPropertyValueCollection resultValues = searchResult.Properties[property];
                    if (resultValues == null)
                        break;

                    // An attribute with no value is skipped, so a missing name or mail stays
                    // string.Empty rather than null.
                    if (resultValues.Count <= 0)
                        continue;

                    // Returned property names are compared ignoring case, so "givenName" and
                    // "givenname" both match.
                    if (string.Compare(property, USER_GIVEN_NAME, true) == 0)
                        firstName = resultValues[0].ToString();
                    else if (string.Compare(property, USER_LAST_NAME, true) == 0)
                        lastName = resultValues[0].ToString();
                    else if (string.Compare(property, MAIL, true) == 0)
                        email = resultValues[0].ToString();
                }
            }

            //create the object of ADUserInfo
            return new ADUserInfo(adUserName, firstName, lastName, email);
        }

        /// <summary>
        /// Escapes the characters that have a special meaning in an LDAP search filter.
        /// </summary>
        /// <param name="value">The value to place into the filter.</param>
        /// <returns>The escaped value.</returns>
        private static string EscapeLdapFilterValue(string value)
        {
            // The length is only a starting capacity. Each special character grows to three, so
            // "a(b" becomes "a\28b".
            StringBuilder escaped = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    // Each special character becomes a backslash followed by its two-digit hex
                    // code.
                    case '\\':
                        escaped.Append("\\5c");
                        break;
                    case '*':
                        escaped.Append("\\2a");
                        break;
                    case '(':
                        escaped.Append("\\28");
                        break;
                    case ')':
                        escaped.Append("\\29");
                        break;
                    case '\0':
                        escaped.Append("\\00");
                        break;
                    default:
                        escaped.Append(c);
                        break;
                }
            }
            return escaped.ToString();
        }
    }

    /// <summary>
    /// Class used to contain mail and real name of user information
    /// </summary>
    class ADUserInfo
    {
        private string m_adUserName = string.Empty;
        private string m_firstName = string.Empty;
        private string m_lastName = string.Empty;
        private string m_email = string.Empty;

        /// <summary>
        /// Constructor or ADUserInfo
        /// </summary>
        /// <param name="adUserName">The user's account name in domain.</param>
        /// <param name="firstName">The first name of user.</param>
        /// <param name="lastName">The last name of user.</param>
        /// <param name="email">The email of user.</param>
        public ADUserInfo(string adUserName, string firstName, string lastName, string email)
        {
            // ADUserName keeps the full "DOMAIN\account" form, not just the account part.
            m_adUserName = adUserName;
            m_firstName = firstName;
            m_lastName = lastName;
            m_email = email;
        }

        /// <summary>
        /// The user account name in domain
        /// </summary>
        public string ADUserName
        {
            get { return m_adUserName; }
        }
        /// <summary>
        /// The first name of user
        /// </summary>
        public string FirstName
        {
            get { return m_firstName; }
        }
        /// <summary>
        /// The last name of user
        /// </summary>
        public string LastName
        {
            get { return m_lastName; }
        }
        /// <summary>
        /// The email of user
        /// </summary>
        public string Email
        {
            get { return m_email; }
        }
    }
}
