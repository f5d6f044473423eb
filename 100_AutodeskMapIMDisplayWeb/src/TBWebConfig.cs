using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Xml.Linq;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Display.Web.Properties;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Display.Web
{

    /// <summary>
    /// Fetch resources from the assigned MG Site
    /// </summary>
    public class TBWebConfig
    {
        #region construction method
        /// <summary>
        /// init the instance
        /// </summary>
        /// <param name="application">application</param>
        public TBWebConfig(Application application)
        {
            if (application == null)
                throw new ArgumentNullException("application");
            mApplication = application;
            LoadSiteInfo();
        }
        #endregion

        #region props
        private const string SETTING_THEMA = "Web";
        /// <summary>
        /// Site position about misalor server
        /// </summary>
        private const string MG_SITE = "MGSite";
        /// <summary>
        ///  tbWeb site host like: http://hostname:8080
        /// </summary>
        private const string TB_SITE = "TBSite";
        //{1} bottom level for the context of MG and web is appext

        /// <summary>
        /// MG login username
        /// </summary>
        private const string MG_USERNAME = "MGUsername";
        /// <summary>
        /// MG login password
        /// </summary>
        private const string MG_PASSWORD = "MGPassword";

        private const string DEFAULT_ADMIN = "Administrator";

        private const string DEFAULT_ADMIN_PWD = "admin";

        private const string TBWEB_SITE_NAME = "appext";

        private string mSitePosition;
        /// <summary>
        /// Site position about tbweb server
        /// </summary>
        public string SitePosition
        {
            get { return mSitePosition; }
            private set { mSitePosition = value.TrimEnd('/'); }
        }
        /// <summary>
        /// mg login username
        /// </summary>
        public string Username { get; private set; }
        /// <summary>
        /// mg login password
        /// </summary>
        public string Password { get; private set; }



        private readonly Application mApplication;

        private readonly Dictionary<string, KeyValuePair<string, DateTime>> mTokenCache =
            new Dictionary<string, KeyValuePair<string, DateTime>>();


        private const string ADMIN_PAGE = "AdminService.ashx";

        private const string EXCEPTION_TAG = "Exception";

        private const string RESULT_TAG = "Result";

        private const string MESSAGE_TAG = "Message";

        private const string RESOURCE_TAG = "Resource";

        private const string TOKEN_TAG = "Token";

        /// <summary>
        /// key--resource type, value--resource names
        /// </summary>
        private readonly Dictionary<string, List<string>> resourceCache =
            new Dictionary<string, List<string>>();
        #endregion

        /// <summary>
        /// Load site information
        /// </summary>
        public void LoadSiteInfo()
        {
            string lSite = mApplication.Settings.ReadString(SETTING_THEMA, TB_SITE, Dependency.AllUsers, string.Empty).TrimEnd('/');
            if (string.IsNullOrEmpty(lSite))
                lSite = mApplication.Settings.ReadString(SETTING_THEMA, MG_SITE, Dependency.AllUsers, string.Empty).
                    TrimEnd('/') + "/" + TBWEB_SITE_NAME;

            var lUsername = mApplication.Settings.ReadString(SETTING_THEMA, MG_USERNAME, Dependency.AllUsers, DEFAULT_ADMIN);
            var lPassword = mApplication.Settings.ReadString(SETTING_THEMA, MG_PASSWORD, Dependency.AllUsers, DEFAULT_ADMIN_PWD);
            if (IsSameInfo(lSite, lUsername, lPassword))
                return;

            SitePosition = lSite;
            Username = lUsername;
            Password = lPassword;
            EmptyResourceCache();
        }

        private string GetToken(string siteInfo)
        {
            KeyValuePair<String, DateTime> rOldItem;
            if (mTokenCache.TryGetValue(siteInfo, out rOldItem))
            {
                DateTime now = DateTime.Now;
                if ((now - rOldItem.Value) <= AdminPrivilegeUtil.HALF_TOLERANCE_TIME_OUT)
                {
                    return rOldItem.Key;
                }
            }

            var rtRes = FetchResult(siteInfo, "gettoken", string.Empty, string.Empty);
            var result = rtRes.Descendants(TOKEN_TAG).FirstOrDefault();
            var token = result.Value;
            mTokenCache[siteInfo] = new KeyValuePair<string, DateTime>(token, DateTime.Now);
            return token;
        }

        private bool IsSameInfo(string siteInfo, string username, string password)
        {
            return String.Equals(SitePosition, siteInfo, StringComparison.InvariantCultureIgnoreCase) &&
                   String.Equals(Username, username) && string.Equals(Password, password);
        }

        public void TestSiteInfo(string siteInfo, string username, string password)
        {
            FetchResult(siteInfo, "testmglogin", GetToken(siteInfo), string.Format("mgusername={0}&mgpassword={1}",
                                                                                   HttpUtility.UrlEncode(username),
                                                                                   HttpUtility.UrlEncode(Cryptography.Encrypt(password))));
        }

        /// <summary>
        /// Test the current site info, return true if it is ok. Return false if something wrong. It won't throw any exceptions
        /// This method won't sync with the files on disk.
        /// </summary>
        /// <returns></returns>
        public bool TestCurrentSiteInfo()
        {
            try
            {
                TestSiteInfo(SitePosition, Username, Password);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Save site information
        /// </summary>
        /// <param name="siteInfo">site information</param>
        /// <param name="username">misalor login username</param>
        /// <param name="password">misalor login password</param>
        ///@desp<String,3>1:SaveSiteInfo sends the login info to tbWeb first if tbWeb's login info differs from the given one
        ///@desp<String,3>2:After keeping tbWeb in sync, the changed login information is saved to the settings
        public void SaveSiteInfo(string siteInfo, string username, string password)
        {
            siteInfo = siteInfo.TrimEnd('/');

            if (!IsSameLoginInfoWithTBWeb(siteInfo, username, password))
            {
                //Test login info for parameters to avoid it's completely wrong when connecting the server 
                TestSiteInfo(siteInfo, username, password);
                FetchResult(siteInfo, "setmglogin", GetToken(siteInfo), string.Format("mgusername={0}&mgpassword={1}",
                                                                                      HttpUtility.UrlEncode(username),
                                                                                      HttpUtility.UrlEncode(Cryptography.Encrypt(password))));
            }

            LoadSiteInfo();

            bool hasSaved = false;
            if (!String.Equals(SitePosition, siteInfo, StringComparison.InvariantCultureIgnoreCase))
            {
                mApplication.Settings.Write(SETTING_THEMA, TB_SITE, Dependency.AllUsers, siteInfo);
                hasSaved = true;
            }
            if (!String.Equals(Username, username, StringComparison.InvariantCulture))
            {
                mApplication.Settings.Write(SETTING_THEMA, MG_USERNAME, Dependency.AllUsers, username);
                hasSaved = true;
            }
            if (!String.Equals(Password, password, StringComparison.InvariantCulture))
            {
                mApplication.Settings.Write(SETTING_THEMA, MG_PASSWORD, Dependency.AllUsers, password);
                hasSaved = true;
            }
            if (hasSaved)
            {
                SitePosition = siteInfo;
                Username = username;
                Password = password;
                //user config file may be changed, so flush up the cache
                EmptyResourceCache();
            }
        }

        private bool IsSameLoginInfoWithTBWeb(string siteInfo, string username, string password)
        {
            var rtRes = FetchResult(siteInfo, "checkmglogin", GetToken(siteInfo), string.Format("mgusername={0}&mgpassword={1}",
                                                                                               HttpUtility.UrlEncode(
                                                                                                   username),
                                                                                               HttpUtility.UrlEncode(Cryptography.Encrypt(password))));

            XElement result = rtRes.Descendants(RESULT_TAG).FirstOrDefault();
            return String.Equals(result.Value, bool.TrueString, StringComparison.InvariantCultureIgnoreCase);
        }


        /// <summary>
        /// Get symbols collection from site
        /// </summary>
        /// <param name="symbolList">sym's List parm</param>
        /// <returns>symbols collection</returns>
        public IEnumerable<string> GetSymbols(string symbolList)
        {
            try
            {
                var rtRes = FetchResult(SitePosition, "getsymbols", GetToken(SitePosition), string.Format("symbolLibrary={0}",
                                                                                                          HttpUtility.UrlEncode(
                                                                                                              symbolList)));
                return rtRes.Descendants(RESOURCE_TAG).Select(element => element.Value);
            }
            catch (ArgumentException)
            {
                return new string[0];
            }
        }

        /// <summary>
        /// Fetch result
        /// </summary>
        /// <param name="actionName">url action assign</param>
        /// <param name="paramsString">params path after ?， the value had to be UrlEncode</param>
        /// <param name="token">token for validation</param>
        /// <returns>result element</returns>
        private XDocument FetchResult(string actionName, string token, string paramsString)
        {
            return FetchResult(SitePosition, actionName, token, paramsString);
        }

        /// <summary>
        /// Fetch result
        /// </summary>
        /// <param name="sitePosition">site position like:http://hostname:8080 </param>
        /// <param name="actionName">url action assign</param>
        /// <param name="paramsString">params path after ?， the value had to be UrlEncode</param>
        /// <param name="token">token for validation</param>
        /// <returns>document of xml</returns>
        private XDocument FetchResult(string sitePosition, string actionName, string token, string paramsString)
        {
            if (!sitePosition.StartsWith("http://", StringComparison.Ordinal) &&
                !sitePosition.StartsWith("https://", StringComparison.Ordinal))
                throw new AdminServiceException(Resources.Error_URINotHTTP);

            //{0} site position
            //{1} admin page
            //{2} action
            //{3} admin privilege key
            var rUrl = string.Format("{0}/{1}?ACTION={2}&KEY={3}", sitePosition,
                ADMIN_PAGE, actionName, HttpUtility.UrlEncode(
                    AdminPrivilegeUtil.GenerateAdminPrivilegeKey(token, mApplication.Connection)));
            if (!string.IsNullOrEmpty(paramsString))
                rUrl += "&" + paramsString;

            try
            {
                var request = WebRequest.Create(rUrl);
                request.Credentials = CredentialCache.DefaultCredentials;
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    using (var stream = response.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            var xmlResult = reader.ReadToEnd();
                            XDocument rtRes = XDocument.Parse(xmlResult);
                            XElement root = rtRes.Root;
                            if (root != null && String.Equals(root.Name.LocalName, EXCEPTION_TAG, StringComparison.InvariantCulture))
                            {
                                var messageElement = root.Element(MESSAGE_TAG);
                                throw new AdminServiceException(
                                    messageElement == null ? string.Empty : messageElement.Value);
                            }
                            return rtRes;
                        }
                    }
                }
            }
            catch (UriFormatException ex)
            {
                throw new AdminServiceException(Resources.Error_NotURI, ex);
            }
            catch (NotSupportedException ex)
            {
                throw new AdminServiceException(Resources.Error_NotSupportURIPrefix, ex);
            }
            catch (WebException ex)
            {
                throw new AdminServiceException(Resources.Error_CanNotConnectToTBWeb, ex);
            }
            catch (System.Xml.XmlException ex)
            {
                throw new AdminServiceException(Resources.Error_NotXMLInvalid, ex);
            }
            catch (System.Exception ex)
            {
                throw new AdminServiceException(Resources.Error_ErrorWhenCallingAdminService, ex);
            }
        }

        /// <summary>
        /// Get resource list.Allowed type: spatialcontext, featuresource, layerdefinitions
        /// </summary>
        /// <param name="resourceType">the type of the resource</param>
        /// <returns>resource list</returns>
        /// @desp<String,3>1:TBWebConfig's GetResourceList method's resourceType allowed type: spatialcontext, featuresource, layerdefinitions
        public IEnumerable<string> GetResourceList(string resourceType)
        {
            return GetResourceList(resourceType, false);
        }

        /// <summary>
        /// get resource list
        /// </summary>
        /// <param name="resourceType">the type of the resource</param>
        /// <param name="refresh">force refresh or not</param>
        /// <returns>resource names list</returns>

        public IEnumerable<string> GetResourceList(string resourceType, bool refresh)
        {
            List<string> rList;
            if (resourceCache.TryGetValue(resourceType, out rList) && !refresh)
                return rList;

            var rtRes = FetchResult("getresources", GetToken(SitePosition),
                                    string.Format("typelist={0}", HttpUtility.UrlEncode(resourceType)));
            rList = rtRes.Descendants(RESOURCE_TAG).Select(element => element.Value).ToList();
            resourceCache[resourceType] = rList;

            FireListRefreshed(new[] { resourceType });

            return rList;
        }


        public event EventHandler<ResourceListRefreshedEventArgs> ListRefreshed;

        /// <summary>
        /// Invoke listRefreshed for outter objects
        /// </summary>
        /// <param name="types">refrehed resources</param>
        private void FireListRefreshed(string[] types)
        {
            if (ListRefreshed != null)
                ListRefreshed(this, new ResourceListRefreshedEventArgs(types));
        }

        private void EmptyResourceCache()
        {
            resourceCache.Clear();
            FireListRefreshed(new string[0]);
        }
    }
}
