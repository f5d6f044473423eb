/*
 * Reads a server site address and login from per-user settings under the "Web" theme. It queries
 * that server over HTTP for its map definitions, web layouts, application definitions and symbol
 * libraries. It can also filter those lists down to resources whose layers use a feature source of
 * the expected provider whose data store is a document in the current workspace. Load compares the
 * stored settings with the cached ones and refetches only when something changed or a reload is
 * forced; each refetch resets the filtered lists and the test caches. Every server call goes
 * through GetXMLForMisaLor, which returns null on failure and records ErrorMessage only for list
 * requests. Filtering walks web layout or application definition to map definition, then layer
 * definition, then feature source, caching the result at each level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml;
using Autodesk.Map.IM.Display.Web.Properties;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Display.Web
{
   [Obsolete("Please use TBWebConfig instead.")]
   public class WebConfig
   {
      /// <summary>
      /// Settings theme and keys for the site address, username and password; they are always read
      /// and written for Dependency.CurrentUser.
      /// </summary>
      private const String SETTING_THEMA = "Web";
      private const String MG_SITE = "MGSite";
      private const String MG_USERNAME = "MGUsername";
      private const String MG_PASSWORD = "MGPassword";

      /// <summary>
      /// Fallbacks that ReadString returns when no username or password is stored.
      /// </summary>
      private const String DEFAULT_ADMIN = "Administrator";
      private const String DEFAULT_ADMIN_PWD = "admin";

      /// <summary>
      /// Values for the OPERATION query parameter, chosen in GetXMLForMisaLor from the WebOperation
      /// value.
      /// </summary>
      private const string OPERATION_LIST_RESOURCE = "ENUMERATERESOURCES";
      private const string OPERATION_GET_CONTENT = "GETRESOURCECONTENT";

      /// <summary>
      /// Thrown only by MainMapDefinition; the private constructor serves serialization.
      /// </summary>
      [Serializable]
      private class MainMapDefinitionException : IndustryModelException
      {
         private MainMapDefinitionException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
         {
         }

         public MainMapDefinitionException(string message) : base(message)
         {
         }
      }

      /// <summary>
      /// Set once in the constructor; when mIsFiltered is false, every Filtered* property returns
      /// the full list instead.
      /// </summary>
      private readonly Application mApplication;
      private readonly bool mIsFiltered;
      
      /// <summary>
      /// Workspace name captured by the last effective Load; together with the site and credentials
      /// it decides whether Load refetches.
      /// </summary>
      private String mWorkspace;

      /// <summary>
      /// A full list is null until a list request succeeds and stays null if that request fails. A
      /// filtered list is null until its filter runs after a successful request.
      /// </summary>
      private List<String> mMapDefinitionList;
      private List<String> mFilteredMapDefinitionList;
      private List<String> mWebLayoutList;
      private List<String> mFilteredWebLayoutList;
      private List<String> mApplicationDefinitionList;
      private List<String> mFilteredApplicationDefinitionList;
      private List<String> mSymbolLibraries;

      /// <summary>
      /// Memo caches keyed by resource id, shared by all three filters and replaced by new empty
      /// dictionaries on every effective Load.
      /// </summary>
      private Dictionary<String, Boolean> mMapDefinitionTestResult;
      private Dictionary<String, TestResult> mWebLayerTestResult;
      private Dictionary<String, TestResult> mFeatureSourceTestResult;

      private String mSitePosition;
      public String SitePosition 
      {
         get { return mSitePosition; }
         // Trailing slashes are stripped so that the "{0}/{1}" request format yields one slash,
         // e.g. "site//" becomes "site".
         private set { mSitePosition = value.TrimEnd('/'); }
      }
      public String Username { get; private set; }
      public String Password { get; private set; }
      public bool IsConnected { get; private set; }
      public String ErrorMessage { get; private set; }

      /// <summary>
      /// Returns a copy of the list, or null when no successful list request has been made.
      /// </summary>
      public String[] MapDefinitionList
      {
         get
         {
           if (mMapDefinitionList == null)
             return null;
            return mMapDefinitionList.ToArray();
         }
      }

      /// <summary>
      /// When filtering is on but never ran, for example because the site is empty or the request
      /// failed, this is null rather than the full list.
      /// </summary>
      public String[] FilteredMapDefinitionList
      {
         get
         {
            if(!mIsFiltered)
               return MapDefinitionList;
            if (mFilteredMapDefinitionList == null)
               return null;
            return mFilteredMapDefinitionList.ToArray();
         }
      }

      /// <summary>
      /// Web layouts come first, then application definitions; the result is never null, only
      /// empty.
      /// </summary>
      public String[] WebLayoutAndApplicationDefinitionList
      {
         get
         {
            List<String> result = new List<String>();
            if (mWebLayoutList != null)
               result.AddRange(mWebLayoutList);
            if (mApplicationDefinitionList != null)
               result.AddRange(mApplicationDefinitionList);
            return result.ToArray();
         }
      }

      /// <summary>
      /// Unlike FilteredMapDefinitionList, this returns an empty array rather than null when
      /// filtering is on but produced nothing.
      /// </summary>
      public String[] FilteredWebLayoutAndApplicationDefinitionList
      {
         get
         {
            if(mIsFiltered)
            {
               List<String> result = new List<string>();
               if (mFilteredWebLayoutList != null)
                  result.AddRange(mFilteredWebLayoutList);
               if (mFilteredApplicationDefinitionList != null)
                  result.AddRange(mFilteredApplicationDefinitionList);
               return result.ToArray();
            }
            return WebLayoutAndApplicationDefinitionList;
         }
      }

      public String[] SymbolLibraryList
      {
         get
         {
           if (mSymbolLibraries == null)
             return null;
           return mSymbolLibraries.ToArray();
         }
      }

      /// <summary>
      /// Resolves the workspace's WebLayout value to a map definition. A value ending in
      /// "weblayout" (in any case) takes the first ResourceId of its content, which must end in
      /// "MapDefinition". Any other value is treated as an application definition and yields its
      /// first linked map definition in document order. Each failure throws
      /// MainMapDefinitionException.
      /// </summary>
      public String MainMapDefinition
      {
         get
         {
            if (mApplication.Workspace == null)
               throw new MainMapDefinitionException(Resources.Exception_NoWorkspaceForWebLayout);
            String webLayout = mApplication.Workspace.WebLayout;
            if (Regex.IsMatch(webLayout, "weblayout$", RegexOptions.IgnoreCase))
            {
               String result = GetItemFromMisaLor(WebOperation.GetResourceContent, webLayout, "WebLayout", "ResourceId", "MapDefinition");
               if (String.IsNullOrEmpty(result))
                  throw new MainMapDefinitionException(String.Format(Resources.Exception_CanNotGetMapDefinitionFromWebLayout, webLayout));
               return result;
            }
            List<String> mapDefinitions = GetMapDefinitionsForApplicationDefinition(webLayout);
            if (mapDefinitions == null || mapDefinitions.Count == 0)
               throw new MainMapDefinitionException(String.Format(Resources.Exception_CanNotGetMapDefinitionFromWebLayout, webLayout));
            return mapDefinitions[0];
         }
      }

      /// <summary>
      /// With load false, only the stored settings are read, so the lists stay null and IsConnected
      /// stays false. With load true, the fields start empty, so Load sees a change unless every
      /// stored value and the workspace name are empty as well.
      /// </summary>
      public WebConfig(Application application, bool load, bool isFiltered)
      {
        SitePosition = String.Empty;
        Username = String.Empty;
        Password = String.Empty;
        mWorkspace = String.Empty;
        ErrorMessage = String.Empty;
        mApplication = application;
        mIsFiltered = isFiltered;
        if (load)
          Load();
        else
          LoadSiteInformation();
      }
      /// <summary>
      /// Stores the new values without reloading, so the cached lists and properties stay as they
      /// were until the next Load.
      /// </summary>
      public void SetLoginInformation(String sitePosition, String username, String password)
      {
         SetLoginInformation(sitePosition, username, password, false);
      }

      /// <summary>
      /// Writes the settings; the properties themselves only change when Load runs. With load true,
      /// a refetch still happens only if the new values differ from the cached ones.
      /// </summary>
      public void SetLoginInformation(String sitePosition, String username, String password, bool load)
      {
         mApplication.Settings.Write(SETTING_THEMA, MG_SITE, Dependency.CurrentUser, sitePosition);
         mApplication.Settings.Write(SETTING_THEMA, MG_USERNAME, Dependency.CurrentUser, username);
         mApplication.Settings.Write(SETTING_THEMA, MG_PASSWORD, Dependency.CurrentUser, password); 
         
         if (load)
            Load();
      }

      public bool Load()
      {
         return Load(false);
      }

      /// <summary>
      /// Returns true when the state was reset, even if the server could not be reached, so check
      /// IsConnected and ErrorMessage. Returns false when nothing changed and no reload was forced.
      /// </summary>
      public bool Load(bool isMandantory)
      {
         // Trimmed the same way as the SitePosition setter, so an unchanged setting compares equal
         // to the cached value.
         String sitePosition = mApplication.Settings.ReadString(SETTING_THEMA, MG_SITE, Dependency.CurrentUser, String.Empty).TrimEnd('/');
         String username = mApplication.Settings.ReadString(SETTING_THEMA, MG_USERNAME, Dependency.CurrentUser, DEFAULT_ADMIN);
         String password = mApplication.Settings.ReadString(SETTING_THEMA, MG_PASSWORD, Dependency.CurrentUser, DEFAULT_ADMIN_PWD);
         String workspace = String.Empty;
         if (mApplication.Workspace != null)
            workspace = mApplication.Workspace.Name;

         // The site is compared ignoring case and surrounding whitespace. Username, password and
         // workspace name must match exactly.
         bool sameSettings = String.Equals(SitePosition.ToUpper().Trim(), sitePosition.ToUpper().Trim())
               && String.Equals(Username, username) && String.Equals(Password, password) && String.Equals(mWorkspace, workspace);
         
         if (!sameSettings || isMandantory)
         {
            SitePosition = sitePosition;
            Username = username;
            Password = password;
            mWorkspace = workspace;
            // IsConnected starts as true; it is cleared below for an empty site or when any list
            // request records an error.
            IsConnected = true;
            ErrorMessage = String.Empty;
            mFilteredMapDefinitionList = null;
            mFilteredWebLayoutList = null;
            mFilteredApplicationDefinitionList = null;
            mMapDefinitionTestResult = new Dictionary<string, bool>();
            mWebLayerTestResult = new Dictionary<string, TestResult>();
            mFeatureSourceTestResult = new Dictionary<string, TestResult>();

            // With no site configured, no request is sent and the reset still counts as a load.
            if (String.IsNullOrEmpty(SitePosition))
            {
               IsConnected = false;
               return true;
            }

            mMapDefinitionList = GetListFromMisaLor(WebOperation.ListResource, "Library://", "MapDefinition", "ResourceId", "MapDefinition");
            mWebLayoutList = GetListFromMisaLor(WebOperation.ListResource, "Library://", "WebLayout", "ResourceId", "WebLayout");
            mApplicationDefinitionList = GetListFromMisaLor(WebOperation.ListResource, "Library://", "ApplicationDefinition", "ResourceId", "ApplicationDefinition");
            mSymbolLibraries = GetListFromMisaLor(WebOperation.ListResource, "Library://", "SymbolLibrary", "ResourceId", "SymbolLibrary");

            // Only list requests write ErrorMessage, so filtering failures below never mark the
            // connection as lost.
            if (!String.IsNullOrEmpty(ErrorMessage))
            {
               IsConnected = false;
            }

            // Map definitions are filtered first, so the shared cache answers most lookups the
            // layout and application filters make for the same map definitions.
            if (mIsFiltered)
            {
               FilterMapDefinitionList();
               FilterWebLayoutList();
               FilterApplicationDefinitionList();
            }

            return true;
         }
         return false;
      }

      /// <summary>
      /// Uses the current SitePosition without reloading. Returns the text of every Resource
      /// element in the library's content, or an empty array when no site is set or the request
      /// fails.
      /// </summary>
      public String[] SymbolList(string symbolLibrary)
      {
         List<String> symbolList = new List<string>();
         if (!String.IsNullOrEmpty(SitePosition))
         {
            XmlDocument xmlList = GetXMLForMisaLor(WebOperation.GetResourceContent, symbolLibrary, "SymbolLibrary");
            if (xmlList == null)
               return new string[] { };
            XmlNodeList nodeList = xmlList.GetElementsByTagName("Resource");
            foreach (XmlNode node in nodeList)
            {
               symbolList.Add(node.InnerText);
            }
         }
         return symbolList.ToArray();
      }


      /// <summary>
      /// Reads the settings only, leaving the lists, test caches and mWorkspace untouched.
      /// </summary>
      private void LoadSiteInformation()
      {
        SitePosition = mApplication.Settings.ReadString(SETTING_THEMA, MG_SITE, Dependency.CurrentUser, String.Empty);
        Username = mApplication.Settings.ReadString(SETTING_THEMA, MG_USERNAME, Dependency.CurrentUser, DEFAULT_ADMIN);
        Password = mApplication.Settings.ReadString(SETTING_THEMA, MG_PASSWORD, Dependency.CurrentUser, DEFAULT_ADMIN_PWD);
      }

      /// <summary>
      /// If the full list is null, the filtered list keeps the null that Load set.
      /// </summary>
      private void FilterMapDefinitionList()
      {
         List<String> filteredList = new List<string>();
         
         if (mMapDefinitionList == null)
           return;
         foreach (string mapDefinition in mMapDefinitionList)
         {
            if (TestMapDefinition(mapDefinition))
               filteredList.Add(mapDefinition);
         }
         mFilteredMapDefinitionList = filteredList;
      }

      private void FilterWebLayoutList()
      {
         List<String> filteredList = new List<string>();

         if (mWebLayoutList == null)
           return;
         foreach (string webLayout in mWebLayoutList)
         {
            if (TestWebLayout(webLayout))
               filteredList.Add(webLayout);
         }
         mFilteredWebLayoutList = filteredList;
      }

      private void FilterApplicationDefinitionList()
      {
         List<String> filteredList = new List<string>();

         if (mApplicationDefinitionList == null)
           return;
         foreach (string applicationDefinition in mApplicationDefinitionList)
         {
            if (TestApplicationDefinition(applicationDefinition))
               filteredList.Add(applicationDefinition);
         }
         mFilteredApplicationDefinitionList = filteredList;
      }

      /// <summary>
      /// Valid as soon as any non-empty linked map definition passes. A failed content request
      /// gives false, and so does an application definition with no map widgets.
      /// </summary>
      private bool TestApplicationDefinition(string applicationDefinition)
      {
         List<string> mapDefinitions = GetMapDefinitionsForApplicationDefinition(applicationDefinition);
         if (mapDefinitions == null)
            return false;
         foreach (string mapDefinition in mapDefinitions)
         {
            if (!String.IsNullOrEmpty(mapDefinition) && TestMapDefinition(mapDefinition))
               return true;
         }
         return false;
      }

      /// <summary>
      /// Only the first ResourceId in the web layout's content is checked; if it doesn't end in
      /// "MapDefinition", the layout fails.
      /// </summary>
      private bool TestWebLayout(string webLayout)
      {
         String mapDefinition = GetItemFromMisaLor(WebOperation.GetResourceContent, webLayout, "WebLayout", "ResourceId", "MapDefinition");
         return !String.IsNullOrEmpty(mapDefinition) && TestMapDefinition(mapDefinition);
      }

      /// <summary>
      /// A map definition passes if at least one of its layers is VALID; NOT_TOPOBASE and INVALID
      /// layers are skipped. The loop stops at the first VALID layer, and the outcome is cached
      /// whether true or false.
      /// </summary>
      private bool TestMapDefinition(string mapDefinition)
      {
         if (mMapDefinitionTestResult.ContainsKey(mapDefinition))
            return mMapDefinitionTestResult[mapDefinition];
         // Null means the content request failed, which is cached as false; an empty list yields
         // false through the loop below.
         List<String> layers = GetListFromMisaLor(WebOperation.GetResourceContent, mapDefinition, "MapDefinition", "ResourceId", "LayerDefinition");
         if (layers == null)
         {
            mMapDefinitionTestResult.Add(mapDefinition, false);
            return false;
         }
         bool isValid = false;
         foreach (string layer in layers)
         {
            if (TestWebLayer(layer) == TestResult.VALID)
            {
               isValid = true;
               break;
            }
         }
         mMapDefinitionTestResult.Add(mapDefinition, isValid);
         return isValid;
      }

      /// <summary>
      /// A layer with no ResourceId ending in "FeatureSource" counts as NOT_TOPOBASE, not INVALID.
      /// </summary>
      private TestResult TestWebLayer(string layer)
      {
         if (mWebLayerTestResult.ContainsKey(layer))
            return mWebLayerTestResult[layer];
         String featureSource = GetItemFromMisaLor(WebOperation.GetResourceContent, layer, "LayerDefinition", "ResourceId", "FeatureSource");
         if (String.IsNullOrEmpty(featureSource))
         {
            mWebLayerTestResult.Add(layer, TestResult.NOT_TOPOBASE);
            return TestResult.NOT_TOPOBASE;
         }
         TestResult result = TestFeatureSource(featureSource);
         mWebLayerTestResult.Add(layer, result);
         return result;
      }

      /// <summary>
      /// Returns INVALID when the content can't be read or has no DataStore parameter. Returns
      /// NOT_TOPOBASE when the first Provider differs from the expected one. Returns VALID only
      /// when the workspace's documents contain the data store name.
      /// </summary>
      private TestResult TestFeatureSource(string featureSource)
      {
         if (mFeatureSourceTestResult.ContainsKey(featureSource))
            return mFeatureSourceTestResult[featureSource];
         FeatureSourceInfo info = GetFeatureSourceInfo(featureSource);
         if (info == null)
         {
            mFeatureSourceTestResult.Add(featureSource, TestResult.INVALID);
            return TestResult.INVALID;
         }
         if (!info.isTopobaseFeatureSource)
         {
             mFeatureSourceTestResult.Add(featureSource, TestResult.NOT_TOPOBASE);
             return TestResult.NOT_TOPOBASE;
         }
         if (mApplication.Workspace == null)
            return TestResult.INVALID;
         bool isValid = mApplication.Workspace.Documents.Contains(info.documentName);
         // Assigns through the indexer rather than Add; the ContainsKey check above already showed
         // the key is absent.
         mFeatureSourceTestResult[featureSource] = isValid ? TestResult.VALID : TestResult.INVALID;
         if (!isValid)
            return TestResult.INVALID;
         return TestResult.VALID;
      }

   /// <summary>
   /// Works in two passes. First it collects the MapId text of every MapWidget. Then it keeps each
   /// ResourceId whose great-grandparent carries an id attribute equal to one of those values, in
   /// document order. Example: an element with id "M" wrapping two levels around a ResourceId, plus
   /// a MapWidget whose MapId is "M", yields that ResourceId. Returns null only when the request
   /// fails.
   /// </summary>
   private List<String> GetMapDefinitionsForApplicationDefinition(string applicationDefinition)
      {
         XmlDocument xml = GetXMLForMisaLor(WebOperation.GetResourceContent, applicationDefinition, "ApplicationDefinition");
         if (xml == null)
            return null;
         //get the map widget id
         List<String> mapId = new List<string>();
         XmlNodeList list = xml.GetElementsByTagName("MapWidget");
         foreach(XmlNode node in list)
         {
            XmlElement mapIdNode = node["MapId"];
            if (mapIdNode != null && !String.IsNullOrEmpty(mapIdNode.InnerText))
               mapId.Add(mapIdNode.InnerText);
         }
         //check if it is corresponding to a map definition
         List<String> mapDefinitions = new List<string>();
         XmlNodeList widgetNode = xml.GetElementsByTagName("ResourceId");
         foreach (XmlNode node in widgetNode)
         {
            XmlNode parent = node.ParentNode;
            if (parent == null)
               continue;
            XmlNode grandparent = parent.ParentNode;
            if (grandparent == null)
               continue;
            XmlNode greatGrandparent = grandparent.ParentNode;
            if (greatGrandparent == null)
               continue;
            // The ResourceId text is not checked for a suffix here, so MainMapDefinition returns
            // whatever sits first.
            if ((greatGrandparent.Attributes["id"] != null) && mapId.Contains(greatGrandparent.Attributes["id"].Value))
               mapDefinitions.Add(node.InnerText);
         }
         return mapDefinitions;
      }

      /// <summary>
      /// Only the first Provider element is examined: on a mismatch the result is a non-provider
      /// info with an empty document name. On a match, or when there is no Provider element, the
      /// first Parameter whose first child's text is exactly "DataStore" supplies the document name
      /// from its last child. Returns null on request failure or when there is no such parameter.
      /// </summary>
      private FeatureSourceInfo GetFeatureSourceInfo(string featureSource)
      {
         XmlDocument xml = GetXMLForMisaLor(WebOperation.GetResourceContent, featureSource, "FeatureSource");
         if (xml == null)
            return null;
         XmlNodeList list = xml.GetElementsByTagName("Provider");
         foreach (XmlNode node in list)
         {
            if (String.Compare("Autodesk.Topobase", node.InnerText, StringComparison.OrdinalIgnoreCase) == 0)
               break;
            return new FeatureSourceInfo(false, String.Empty);
         }
         XmlNodeList paraNodeList = xml.GetElementsByTagName("Parameter");
         foreach (XmlNode node in paraNodeList)
         {
            if ("DataStore".Equals(node.FirstChild.InnerText))
               return new FeatureSourceInfo(true, node.LastChild.InnerText);
         }
         return null;
      }

      private List<String> GetListFromMisaLor(WebOperation operation, string resourceId, string resourceType, string filterTag, string suffixFilter)
      {
         XmlDocument xml = GetXMLForMisaLor(operation, resourceId, resourceType);
         if (xml == null)
            return null;
         List<String> result = new List<String>();
         XmlNodeList list = xml.GetElementsByTagName(filterTag);
         foreach (XmlNode node in list)
         {
            if (node.InnerText.EndsWith(suffixFilter, StringComparison.Ordinal))
               result.Add(node.InnerText);
         }
         return result;
      }

      /// <summary>
      /// Looks only at the first filterTag element. Returns an empty string when the request fails,
      /// no such element exists, or its text lacks the suffix.
      /// </summary>
      private String GetItemFromMisaLor(WebOperation operation, string resourceId, string resourceType, string filterTag, string suffixFilter)
      {
         XmlDocument xml = GetXMLForMisaLor(operation, resourceId, resourceType);
         if (xml == null)
            return String.Empty;
         XmlNodeList list = xml.GetElementsByTagName(filterTag);
         if (list.Count > 0 && list.Item(0).InnerText.EndsWith(suffixFilter, StringComparison.Ordinal))
            return list.Item(0).InnerText;
         return String.Empty;
      }

      private XmlDocument GetXMLForMisaLor(WebOperation operation, string resourceId, string resourceType)
      {
         bool isInvalidPath = !SitePosition.StartsWith("http://", StringComparison.Ordinal)
            && !SitePosition.StartsWith("https://", StringComparison.Ordinal);
         if (isInvalidPath)
         {
            if (operation == WebOperation.ListResource)
            {
               IsConnected = false;
               ErrorMessage = Resources.Error_URINotHTTP;
            }
            return null;
         }
         
         string operationName = (operation == WebOperation.GetResourceContent) ? OPERATION_GET_CONTENT : OPERATION_LIST_RESOURCE;
         // The resource id and type are inserted as given; only the username and password are
         // escaped. DEPTH=-1 and FORMAT=text/xml are fixed for both operations.
         string requestUri = String.Format("{0}/{1}?OPERATION={2}&VERSION=1.0.0&RESOURCEID={3}&TYPE={4}&DEPTH=-1&FORMAT=text/xml&USERNAME={5}&PASSWORD={6}", 
            SitePosition, Resources.URL_MisaLorAgentPage, operationName, resourceId, resourceType, Uri.EscapeDataString(Username), Uri.EscapeDataString(Password)); 
         try
         {
            WebRequest request = WebRequest.Create(requestUri);
            // The process's default network credentials are sent as well as the query-string
            // login.
            request.Credentials = CredentialCache.DefaultCredentials;
            // The using blocks dispose the response, stream and reader even when LoadXml throws.
            using (HttpWebResponse httpResponse = ((HttpWebResponse)request.GetResponse()))
            {
               using (Stream responseStream = httpResponse.GetResponseStream())
               {
                  using (StreamReader stream = new StreamReader(responseStream))
                  {
                     String xmlContent = stream.ReadToEnd();
                     XmlDocument resultXml = new XmlDocument();
                     resultXml.LoadXml(xmlContent);
                     return resultXml;
                  }
               }
            }
         }
         catch (UriFormatException)
         {
            if (operation == WebOperation.ListResource)
               ErrorMessage = Resources.Error_NotURI;
         }
         catch (NotSupportedException)
         {
            if (operation == WebOperation.ListResource)
               ErrorMessage = Resources.Error_NotSupportURIPrefix;
         }
         catch (WebException)
         {
            if (operation == WebOperation.ListResource)
               ErrorMessage = Resources.Error_CanNotConnectToMisaLor;
         }
         catch (XmlException)
         {
            if (operation == WebOperation.ListResource)
               ErrorMessage = Resources.Error_UnknownFormatInformation;
         }
         catch (global::System.Exception e)
         {
            if (operation == WebOperation.ListResource)
               ErrorMessage = String.Format(Resources.Error_CanNotListResource, resourceType, e.Message);
         }
         return null;
      }

      /// <summary>
      /// documentName is the DataStore value and is empty when isTopobaseFeatureSource is false.
      /// </summary>
      private class FeatureSourceInfo
      {
         public readonly bool isTopobaseFeatureSource;
         public readonly string documentName;
         public FeatureSourceInfo(bool isTopobaseFeatureSource, string documentName) {
            this.isTopobaseFeatureSource = isTopobaseFeatureSource;
            this.documentName = documentName;
         }
      };

      /// <summary>
      /// Only VALID lets a layer make its map definition pass. NOT_TOPOBASE marks a layer without a
      /// matching feature source or with another provider; INVALID marks an unreadable source or a
      /// document missing from the workspace.
      /// </summary>
      private enum TestResult
      {
         VALID, NOT_TOPOBASE, INVALID
      }

      /// <summary>
      /// Selects the OPERATION value and whether a failed request writes ErrorMessage.
      /// </summary>
      private enum WebOperation
      {
         ListResource, 
         GetResourceContent 
      }
   }
}
