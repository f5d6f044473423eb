using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Principal;
using System.Reflection;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms.WebClient
{
    /// <summary>
    /// Web application class used for IIS connections.
    /// </summary>
    public class WebApp : ApplicationImpl, IClient
    {
        /// <summary>
        /// Only written through WebLastAction; WebClientInfo reports it as the user's last action.
        /// </summary>
        private DateTime mLastAction;
        private string mInfo;
        /// <summary>
        /// Logic instances keyed by the id given to WebGetLogic, so each id keeps one instance for
        /// the life of this application.
        /// </summary>
        private Hashtable mLogicList;

        /// <summary>
        /// Create a new web application instance
        /// </summary>
        public WebApp()
        {
            mLogicList = new Hashtable();
            Activate();
        }

        /// <summary>
        /// Called by the web framework when a user logs in.
        /// </summary>
        /// <param name="sessionId">Current sessionId</param>
        /// <param name="connectionIdentifier">Connection Idenifitier</param>
        /// <param name="username">Username</param>
        /// <param name="password">Password</param>
        /// <param name="Info">User info message</param>
        /// <returns>Error message, empty string if OK</returns>
        public string WebLogin(string sessionId, ConnectionIdentifier connectionIdentifier, string username, string password, string Info, string IpAddress,
                                IPrincipal loginPrincipal, string browserType, string webmapName, string webApplicationKey, bool showSource, bool externalLogin)
        {
            Web.SetLoginUrl(Web.Page.RawUrl);
            Web.SetExternalMode = externalLogin;
            SetSessionId = sessionId;
            mInfo = Info;
            mLoginPrincipal = loginPrincipal;
            // Errors raised while Init runs are collected here instead of being shown. Collection
            // is enabled only around Init, so only login errors decide the result.
            InitErrors.Clear();
            InitErrors.Enabled = true;
            Init(connectionIdentifier, username, password, webmapName, webApplicationKey, IpAddress);
            InitErrors.Enabled = false;
            string retval;
            // On success the session id is stored in the page session under TBSID and the
            // activation handlers run. On failure the collected error description is returned and
            // neither happens.
            if (InitErrors.Count == 0)
            {
                retval = "";
                Page["TBSID"] = SessionId;
                OnApplicationActivated();
            }
            else
                retval = InitErrors.Description;
            // browserType must not be null. Browser detection runs whether or not Init succeeded,
            // and an unsupported browser replaces any Init error message.
            browserType = browserType.ToUpper();
            BrowserType browser;
            // The substring tests run in this order and the first match wins, so any agent text
            // containing "IE" counts as Internet Explorer even if it also names another browser.
            if (browserType.IndexOf("IE") >= 0)
                browser = BrowserType.InternetExplorer;
            else if (browserType.IndexOf("FIREFOX") >= 0 || browserType.IndexOf("MOZILLA") >= 0 || browserType.IndexOf("INTERNETEXPLORER") >= 0)
                browser = BrowserType.FireFox;
            else if (browserType.IndexOf("SAFARI") >= 0 || browserType.IndexOf("CHROME") >= 0)
                browser = BrowserType.Safari;
            else
                browser = BrowserType.NotSupported;
            Web.Browser = browser;
            Web.ShowSource = showSource;
            if (Web.Browser == BrowserType.NotSupported)
                retval = "This Browser is not supported. Use Internet Explorer or other supported Browsers";
            return retval;
        }

        /// <summary>
        /// Called by the webframework when a page formn the web application is requested
        /// </summary>
        public void WebExecute()
        {
            Page page = null;
            Response writer = null;
            string target = null;
            // Resets the Visual Basic Err state so the catch block below reports only this
            // request's exception.
            ProjectData.ClearProjectError();
            try
            {
                page = Page;
                // Interaction names are cleared at the start of every request, so the check after
                // rendering sees only an interaction started by this request.
                ApplicationObject.SharedValues.SetValue("InteractionAssemblyName", "");
                ApplicationObject.SharedValues.SetValue("InteractionClassName", "");
                writer = new Response(Page);

                Debug.WriteRequest(page);

                // Target is taken from the query string, then the posted form, then the page
                // session. The first non-empty value wins, and null becomes empty.
                target = page.get_QueryString("Target") ?? "";
                if (target == "")
                {
                    target = page.get_Form("Target") ?? "";
                    if (target == "")
                        target = page["Target"] ?? "";
                }
                // This test ignores case, but both switches below compare Target case-sensitively.
                if (target.ToUpper().Contains("FUSION"))
                    WebSetMGSessionAndMapName(page);
                // These targets write their own response and return without the HTML wrapper.
                // "Empty" writes nothing at all.
                switch (target)
                {
                    case "Execute":
                    case "Data":
                        Web.CreateExecuteEvent(page);
                        return;
                    case "Feedback":
                        Web.CreateFeedback(page);
                        return;
                    case "Customize":
                        Web.CreateCustomContentEvent(page);
                        return;
                    case "FusionToolBar":
                        Web.CreateFusionToolBar(page);
                        return;
                    case "FusionAppMenus":
                        Web.CreateFusionAppMenus(page);
                        return;
                    case "FusionCurrentDocumentName":
                        Web.GetDocumentName(page);
                        return;
                    case "Empty":
                        return;
                }

                writer.Write(
                    @"<html xmlns='http://www.w3.org/1999/xhtml' >
");

                writer.Write(@"<head>
");
                writer.Write("<title>" + System.Net.WebUtility.HtmlEncode(page.RawUrl) + @"</title>
");

                writer.Write(@"<meta http-equiv=""Pragma"" content=""no-cache""/>
");
                // The progress bar page gets no stylesheet and no context-menu script.
                if (target != "ProgressBar")
                {
                    if (Web.Browser == BrowserType.InternetExplorer)
                        writer.Write(@"<link rel='stylesheet' type='text/css' href='Styles/ie.css'/>
");
                    else
                    {
                        writer.Write(@"<link rel='stylesheet' type='text/css' href='Styles/nonie.css'/>
");
                        writer.Write(@"<script type='text/javascript' src='jsFiles/ContexMenu.js'></script>
");
                    }
                }
                writer.Write(@"</head>
");

                switch (target)
                {
                    case "BinaryStream":
                        Web.CreateCustomContentEvent(page);
                        break;
                    case "Form":
                        Web.CreateForm(page);
                        break;
                    case "Dialog":
                        Web.CreateDialog(page);
                        break;
                    case "Application":
                        Web.Create(page);
                        break;
                    case "Document":
                        Web.CreateDocument(page);
                        break;
                    case "DocumentFlyIn":
                        Web.CreateDocumentFlyIn(page);
                        break;
                    case "DocumentToolBar":
                        Web.CreateDocumentToolBar(page);
                        break;
                    case "Main":
                        Web.CreateMainPage(page);
                        // Clears the session fallback so a later request without an explicit
                        // Target does not render the main page again.
                        page["Target"] = "";
                        break;
                    case "ProgressBar":
                        Web.CreateProgressBar(page);
                        break;
                    default:
                        writer.Write("Error in WebExecute, Target unknown. ");
                        break;
                }
                // A non-empty interaction assembly name after rendering means an interaction began
                // during this request. In that case the closing html tag is not written.
                if (ApplicationObject.SharedValues.GetValue("InteractionAssemblyName") != "")
                    return;

                writer.WriteLine("</html>");
            }
            catch (System.Exception ex)
            {
                // The error is written twice: as HTML text in the page and as a JavaScript alert.
                // Tools.ToJava converts the message before it goes inside the single-quoted alert
                // string.
                ProjectData.SetProjectError(ex);
                writer.Write("Error in WebApp.WebExecute" + "<br/>");
                writer.Write("Description:" + "<br/>" + Information.Err().Description + "<br/>");
                writer.Write("Line:" + Conversions.ToString(Information.Err().Erl) + "<br/>");
                writer.Write("Source:" + Information.Err().Source + "<br/>");
                writer.Write("Stack:" + Information.Err().GetException().StackTrace);

                string _ErrMsg = "Error in WebApp.WebExecute\r\n" + Information.Err().Description + "\r\n" +
                                                "Line:" + Conversions.ToString(Information.Err().Erl) + "\r\n" +
                                                "Source:" + Information.Err().Source + "\r\n" + 
                                                "Stack:" + Information.Err().GetException().StackTrace;

                writer.Write(@"<script type='text/javascript' language='JavaScript'>
");
                writer.Write(@"<!--
");
                writer.Write("alert('" + Tools.ToJava(_ErrMsg) + "');" + Microsoft.VisualBasic.ControlChars.NewLine);
                writer.Write(@"//-->
");
                writer.Write(@"</script>
");
                // Resets Err so the error state does not carry into the next call on this
                // application.
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Called by the webframework when it requests the map
        /// </summary>
        public void WebMap()
        {
            Web.CreateMap(Page);
        }

        /// <summary>
        /// Returns the page session at the specified index.
        /// </summary>
        /// <param name="index">Zero based index</param>
        /// <param name="key">Key value</param>
        /// <param name="value">Session value</param>
        public void WebGetPageSession(int index, ref string key, ref string value)
        {
            DictionaryEntry entry;

            int i = 0;
            // Walks the session data from the start on every call, so reading all n entries by
            // index costs O(n²). An index outside the range leaves key and value unchanged.
            foreach (var curEntry in Page.GetSessionData())
            {
                // A null entry is read as an empty DictionaryEntry, so its key and value are null.
                entry = curEntry != null ? (DictionaryEntry)curEntry : default(DictionaryEntry);
                if (i == index)
                {
                    key = Conversions.ToString(entry.Key);
                    value = Conversions.ToString(entry.Value);
                    break;
                }
                i = checked(i + 1);
            }
        }

        /// <summary>
        /// Returns the number of page sessions.
        /// </summary>
        /// <returns></returns>
        public int WebPageSessionCount()
        {
            int count = Page.GetSessionData().Count;
            return count;
        }

        /// <summary>
        /// Returns the response text written during script execution.
        /// </summary>
        /// <returns></returns>
        public string WebGetPageResponse()
        {
            string response = Page.GetResponseData();
            return response;
        }

        /// <summary>
        /// Returns the binary response send over io page session.
        /// </summary>
        /// <returns></returns>
        public byte[] WebGetPageBinaryResponse()
        {
            byte[] response = Page.GetBinaryResponseData();
            return response;
        }

        /// <summary>
        /// Returns the response content type.
        /// </summary>
        /// <returns></returns>
        public string WebGetPageResponseContentType()
        {
            string responseName = Page.ResponseContentType;
            return responseName;
        }

        /// <summary>
        /// Clears the page object.
        /// </summary>
        public void WebClearPageData()
        {
            Page.Clear();
        }

        /// <summary>
        /// Sets the page form.
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="value">Value</param>
        public void WebSetPageForm(string key, string value)
        {
            Page.set_Form(key, value);
        }

        /// <summary>
        /// Stes the page query string.
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="value">Value</param>
        public void WebSetPageQueryString(string key, string value)
        {
            Page.set_QueryString(key, value);
        }

        /// <summary>
        /// Sets the page session.
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="value">Value</param>
        public void WebSetPageSession(string key, string value)
        {
            Page[key] = value;
        }

        /// <summary>
        /// Checks the query string only, so a Fusion target that came from the posted form or the
        /// page session updates nothing here.
        /// </summary>
        private void WebSetMGSessionAndMapName(Page page)
        {
            string target = page.get_QueryString("target") != null ? page.get_QueryString("target") : "";
            string MGSessionId = page.get_QueryString("SESSION") != null ? page.get_QueryString("SESSION") : "";
            string MapName = page.get_QueryString("MAPNAME") != null ? page.get_QueryString("MAPNAME") : "";
            if (target.ToUpper().Contains("FUSION"))
            {
                if (!string.IsNullOrEmpty(MGSessionId))
                    WebMgSessionId = MGSessionId;
                // Empty values and the literal text "undefined" leave the stored map name as it
                // is.
                if (!string.IsNullOrEmpty(MapName) && MapName != "undefined")
                    WebMgMapName = MapName;
            }
        }

        /// <summary>
        /// Sets the raw url of the page request
        /// </summary>
        /// <param name="value">raw url</param>
        public void WebSetPageRawUrl(string value)
        {
            Page.RawUrl = value;
        }
        #region Session info

        /// <summary>
        /// Gets or sets the last action.
        /// </summary>
        /// <value>The last action.</value>
        public DateTime WebLastAction
        {
            get
            {
                return mLastAction;
            }
            set
            {
                mLastAction = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the map.
        /// </summary>
        /// <value>The name of the map.</value>
        public string WebMgMapName
        {
            get
            {
                return ApplicationObject.SharedValues.GetValue("MgMapName");
            }
            set
            {
                // Null or empty values are ignored, so the stored map name can never be cleared
                // through this property. An unchanged value is not written again.
                if(!string.IsNullOrEmpty(value))
                {
                    string curValue = ApplicationObject.SharedValues.GetValue("MgMapName");
                    if (value != curValue)
                    {
                        ApplicationObject.SharedValues.SetValue("MgMapName", value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the Misalor Session Id.
        /// </summary>
        /// <value>The Misalor session id.</value>
        public string WebMgSessionId
        {
            get
            {
                return ApplicationObject.SharedValues.GetValue("MgSessionId");
            }
            set
            {
                // Same rule as WebMgMapName: empty values are ignored and an unchanged id is not
                // rewritten.
                if(!string.IsNullOrEmpty(value))
                {
                    string curValue = ApplicationObject.SharedValues.GetValue("MgSessionId");
                    if (value != curValue)
                        ApplicationObject.SharedValues.SetValue("MgSessionId", value);
                }
            }
        }

        /// <summary>
        /// Returns information about user and open documents and dialogs.
        /// </summary>
        /// <returns></returns>
        public string WebClientInfo()
        {
            string str;
            string str2 = string.Format(My.Resources.Resources.UserNameLabelText, Username) + "<br/>";
            str2 = str2 + mInfo + "<br/>";
            str2 = str2 + string.Format(My.Resources.Resources.LastActionLabelText, mLastAction) + "<br/>";

            foreach(Document doc in Documents)
            {
                str2 = str2 + string.Format(My.Resources.Resources.DocumentLabelText, doc.Name, doc.Dialogs.Count) + " <br/>";
                foreach(Dialog dlg in doc.Dialogs)
                {
                    str2 = str2 + string.Format(My.Resources.Resources.DialogLabelText, dlg.Caption, dlg.Record.Count, dlg.Filter) + "<br/>";
                }
            }
            str = str2;
            return str;
        }

        /// <summary>
        /// Returns the session id.
        /// </summary>
        /// <returns></returns>
        public string WebGetSessionId()
        {
            string sessionId = SessionId;
            return sessionId;
        }

        #endregion



        /// <summary>
        /// Called by the webframework when a file is uploaded
        /// </summary>
        public void WebFileUploaded()
        {
            // Guid names the control or interaction that started the upload. The server file name
            // comes from the query string and the client file name from the page session.
            string guid = Page.get_QueryString("Guid");
            string serverFileName = Page.get_QueryString("ServerFileName");
            string clientFileName = Page["ClientFileName"];
            var obj = Server.GetEventSender(guid);
            // A sender of any other type, or no sender, gets no notification, but the closing
            // script is still written.
            if (obj is FileUploadBox)
            {
                var fub = (FileUploadBox)obj;
                fub.ClientFileName = clientFileName;
                fub.ServerFileName = serverFileName;
                fub.PerformFileSelected();
                // Late-bound call of refresh on the box's root, with its return value ignored.
                NewLateBinding.LateCall(fub.Root, null, "refresh", new object[]
                    {
                    }, null, null, null, true);
            }
            else if (obj is Autodesk.Map.IM.Forms.Interaction.FileUpload)
                ((Autodesk.Map.IM.Forms.Interaction.FileUpload)obj).Execute(clientFileName, serverFileName);
            // The script emits Web.JavaScriptCode and then closes the window it runs in.
            Page.WriteLine(@"<script type='text/javascript' language='javascript'>");
            Page.WriteLine(@"<!--");
            string jsCode = Web.JavaScriptCode;
            Page.WriteLine(jsCode);
            Page.WriteLine(@"self.close();");
            Page.WriteLine(@"//-->");
            Page.WriteLine(@"</script>");
        }

        /// <summary>
        /// Returns the username.
        /// </summary>
        /// <returns></returns>
        public string WebGetClientName()
        {
            string username = Username;
            return username;
        }

        /// <summary>
        /// Show a message box on the client
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="message"></param>
        public void WebSetMessage(string sender, string message)
        {
            MessageBox(string.Format(My.Resources.Resources.msgMessageFromUser1, sender) + "\r\n" + message);
        }

        /// <summary>
        /// Returns the message body from a client message call.
        /// </summary>
        /// <returns></returns>
        public string WebGetMessageBody()
        {
            string body = Web.GetMessageBody();
            return body;
        }

        /// <summary>
        /// Returns the message target from a client message call.
        /// </summary>
        /// <returns></returns>
        public string WebGetMessageTarget()
        {
            string target = Web.GetMessageTarget();
            return target;
        }

        /// <summary>
        /// Tells the framework to terminate the session and hide the application.
        /// </summary>
        public void WebLogOut()
        {
            Web.DoLogOut();
        }

        /// <summary>
        /// Creates a logic instance using activator createinstance function
        /// </summary>
        /// <param name="assemblyName">Name of assembly where the class resided</param>
        /// <param name="typeName">Type name, including namespace</param>
        /// <returns></returns>
        public object WebCreateInstance(string assemblyName, string typeName)
        {
            // The type is looked up ignoring case, and a missing type throws. It must have a
            // public constructor that accepts this WebApp as its only argument.
            object obj = Activator.CreateInstance(Assembly.LoadFrom(assemblyName).GetType(typeName, true, true), new object[]
                    {
                        this
                    });
            return obj;
        }

        /// <summary>
        /// Put javascript in the page that allow the java client to communicate with the server
        /// event model.
        /// </summary>
        public void WebExternalWriteCode()
        {
            // Nothing is written when Web has no JavaScript code pending.
            if (Web.JavaScriptCodeAvailable())
            {
                Autodesk.Map.IM.Forms.Application app = Autodesk.Map.IM.Forms.Application.Active;
                
                Page.WriteLine(@"<script type='text/javascript' language='javascript'>");

                Page.WriteLine(@"<!--");

                // The generated script makes one request to the execute page and evaluates the
                // response as JavaScript. If that fails, it posts the response text to the
                // error-log page and then shows the error.
                Page.WriteLine("var actualDate = new Date();");
                Page.WriteLine("var request;");

                Page.WriteLine("var agent = navigator.userAgent.toLowerCase();");
                Page.WriteLine("var msie = agent.indexOf('msie') != -1;");
                Page.WriteLine("if (msie) ");
                Page.WriteLine("  request=new ActiveXObject('Microsoft.XMLHTTP');");
                Page.WriteLine("else");
                Page.WriteLine("  request= new XMLHttpRequest();");

                // Under Fusion the request URL is made absolute with Fusion's base URL; otherwise
                // it stays relative to the current page.
                Page.WriteLine("var baseURL=(typeof(Fusion)!='undefined' && Fusion!=null)?Fusion.getFusionURL() : '';");

                // TripId carries the current time in milliseconds, so each request URL differs and
                // no cached response is reused. The session id comes from Application.Active, not
                // from this instance.
                Page.WriteLine("var reqURL=baseURL+'" + My.Resources.Resources.ExecutePageURL + "?Target=Execute&TBSID=" +
                               app.SessionId +
                               "&TripId='+actualDate.getTime()+'&EventGuid=&Value=';");
                Page.WriteLine("request.open('GET', reqURL);");
                
                Page.WriteLine("request.send(null);");
                Page.WriteLine("  request.onreadystatechange = function ()");
                Page.WriteLine("  {");
                Page.WriteLine("   if(request.readyState==4 && request.status == 200)");
                Page.WriteLine("     {");
                Page.WriteLine("       var responseText=request.responseText;");
                Page.WriteLine("       try{");
                Page.WriteLine("           eval(responseText);");
                Page.WriteLine("         }");
                Page.WriteLine("       catch(e)");
                Page.WriteLine("         {");

                Page.WriteLine("           request.open('Post',baseURL+'" + My.Resources.Resources.TBWebErrorLogPageURL +
                               "?Time='+(new Date()).toString());");

                Page.WriteLine("           request.send(responseText);");
                Page.WriteLine("           alert(e.message);");
                Page.WriteLine("         }");
                Page.WriteLine("     }");
                Page.WriteLine("   }");

                Page.WriteLine(@"//-->");

                Page.WriteLine(@"</script>");
            }
        }

        /// <summary>
        /// Get the shared value with the speciified key or empty string if the key does not exits.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string WebGetSharedValue(string key)
        {
            string value;
            value = ApplicationObject.SharedValues.GetValue(key);
            return value;
        }

        /// <summary>
        /// Set a shared value
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>

        public void WebSetSharedValue(string key, string value)
        {
            ApplicationObject.SharedValues.SetValue(key, value);
        }

        /// <summary>
        /// Called from JavaScript after an interaction is activated
        /// </summary>
        /// <param name="value">Javascript code</param>
        /// 
        public void WebReturnToInteraction(string value)
        {
            Web.CreateInteractionEvent(Page, value);
        }

        /// <summary>
        /// Looks in the logic list for the logic instance and create a new if it does not exits.
        /// </summary>
        /// <param name="assemblyName">Name of assembly if new instance is created</param>
        /// <param name="typeName">Name of type in assembly, including namespace</param>
        /// <param name="id">Id of logic</param>
        /// <returns></returns>
        public Logic.ApplicationLogic WebGetLogic(string assemblyName, string typeName, string id)
        {
            Logic.ApplicationLogic logic;
            // assemblyName and typeName are used only the first time an id is seen; later calls
            // return the cached instance even if they name another type. A created object that is
            // not an ApplicationLogic throws here and is not cached.
            if (mLogicList.ContainsKey(id))
                logic = (Logic.ApplicationLogic)mLogicList[id];
            else
            {
                logic = (Logic.ApplicationLogic)WebCreateInstance(assemblyName, typeName);
                mLogicList.Add(id, logic);
            }
            return logic;
        }

        /// <summary>
        /// Removes the logic instance from the logic list.
        /// </summary>
        /// <param name="id">Logic id</param>
        public void WebUnloadLogic(string id)
        {
            // An unknown id is ignored. The instance is only dropped from the list; nothing here
            // disposes it.
            if (mLogicList.ContainsKey(id))
                mLogicList.Remove(id);
        }

        /// <summary>
        /// Sets the login info from a web page posting.
        /// </summary>
        /// <param name="loginInfo">Login info string</param>
        public void WebSetLoginInfo(LoginInfo loginInfo)
        {
            ApplicationObject.LoginInfo = loginInfo;
        }

        /// <summary>
        /// Close the sysconnection
        /// </summary>
        /// <param name="ignoreErrors"></param>
        protected internal override void LogOutSysConnection(bool ignoreErrors)
        {
            if (Connection != null)
            {
                try
                {
                    ((Connection)Connection).Close();
                }
                catch (System.Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    // With ignoreErrors set, a failure to close is swallowed and Err is reset;
                    // otherwise the original exception is rethrown.
                    if (!ignoreErrors)
                        throw;
                    ProjectData.ClearProjectError();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The connection is disposed after the base class, whether or not disposing is true.
            base.Dispose(disposing);
            if (Connection != null)
                ((Connection)Connection).Dispose();
        }
    }
}
