/*
 * Renders the server-side HTML and JavaScript for the application's browser pages: the main
 * frameset, the application frame (menu, map selector, toolbars, document tabs), the map, document
 * and toolbar frames, the progress bar, dialogs and forms. Other code queues script through
 * AddJavaScriptCode, and reading JavaScriptCode drains that queue into the current response and
 * resets it, so each snippet is delivered once. A post-back or query carries an event GUID, which
 * is passed to Server.FireEvent before anything is written, so handlers can change state or queue
 * script that the same response then shows. Load fills the main menu that Create later renders.
 */
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.FlyIns;
using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Settings;
using System.Drawing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms
{

	/// <summary>
	/// Holds the web-side state of one Application: the pending script queue, the main menu,
	/// browser and viewer type, visibility and logout flags, and one-shot feedback and message
	/// values that later requests read and clear.
	/// </summary>
	public class ApplicationWeb
	{
		#region Members

		/// <summary>
		/// The owning application; settings, documents, toolbars, dialogs and the session id used
		/// in window and frame names are all read through it.
		/// </summary>
		private Application mApplication;

		/// <summary>
		/// Numbers the wrapper functions tb__Auto__N created for protected snippets; it restarts at
		/// zero whenever JavaScriptCode is drained, so names are unique only within one response.
		/// </summary>
		private int mJavaScriptFunctionCount;
		/// <summary>
		/// Body of the queued script in the order it was added: function definitions for protected
		/// snippets and bare code for unprotected ones.
		/// </summary>
		private string mJavaScriptCode;
		/// <summary>
		/// Every snippet added since the last drain, protected or not, kept only so
		/// JavaScriptCodeAdded can detect a repeat; it is cleared together with the script buffers.
		/// </summary>
		private List<string> mJavaScriptCodeList;
		/// <summary>
		/// One call per protected snippet; the getter puts it before the function definitions,
		/// which works because JavaScript hoists function declarations within a script.
		/// </summary>
		private string mJavaScriptCodeHead;

		/// <summary>
		/// Top-level menu with three submenus; they stay empty until Load names them and copies the
		/// application's workspace, tools and help items into them.
		/// </summary>
		private Menu mMainMenu = new Menu();
		private MenuItem mnuProject = new MenuItem();
		private MenuItem mnuTools = new MenuItem();
		private MenuItem mnuHelp = new MenuItem();

		/// <summary>
		/// Set to true only by DoLogOut and never reset in this class; once set, Refresh stops
		/// queuing the script that reloads the application frame.
		/// </summary>
		private bool mNoRefresh = false;

		/// <summary>
		/// Written by SendMessage; GetMessageBody returns it without clearing it, while
		/// GetMessageTarget clears the target on each read.
		/// </summary>
		private string mMessageBody;
		private string mMessageTarget;

		/// <summary>
		/// Defaults to InternetExplorer; any other value makes Create attach the checkContextMenu
		/// click handler and emit its script.
		/// </summary>
		private BrowserType mBrowser = BrowserType.InternetExplorer;

		/// <summary>
		/// Starts as Unknown; the Fusion value sends Create to createFusionApp and changes the
		/// frameset height, document rendering and toolbar header elsewhere in this class.
		/// </summary>
		private WebViewerType mWebViewerType = WebViewerType.Unknown;
		/// <summary>
		/// True by default; while true, the document toolbar page disables the browser context
		/// menu. ShowSource reads and writes the inverse of this flag.
		/// </summary>
		private bool mIsSourceHidden = true;

		/// <summary>
		/// When true, Refresh queues nothing; it can be set only through the internal
		/// SetExternalMode setter.
		/// </summary>
		private bool mExternalMode = false;

		/// <summary>
		/// Becomes true only when CreateMainPage renders the frameset and is never set back here;
		/// until then Refresh queues nothing.
		/// </summary>
		private bool mIsVisible = false;
        /// <summary>
        /// Set at the start of DoLogOut so other code can tell a logout is under way while dialogs
        /// and documents are being closed.
        /// </summary>
        private bool mIsLogOutInProgress = false;

        /// <summary>
        /// Full response captured by CreateExecuteEvent for a Data request that produced script;
        /// CreateFeedback writes it out once and empties it.
        /// </summary>
        private string mFeedbackResponseData = "";

        private string mTempDirectory = "";

        /// <summary>
        /// Exposed read-only; only the internal SetLoginUrl changes it.
        /// </summary>
        private string mLoginUrl = "";

        /// <summary>
        /// Raised by CreateMap after the map interface's PageLoad has run, with the same argument
        /// object PageLoad received.
        /// </summary>
        public event WebPageLoadEventHandler MapLoad;
        /// <summary>
        /// Delegates raising to Server.RaiseEv rather than invoking the delegate directly.
        /// </summary>
        private void OnMapLoad(WebPageLoadEventArgs e)
        {
            Server.RaiseEv(MapLoad, this, e);
        }

        #endregion

        #region Properties

        public string LoginUrl
        {
            get
            {
                return mLoginUrl;
            }
        }

        /// <summary>
        /// Internal setter paired with the read-only LoginUrl property.
        /// </summary>
        internal void SetLoginUrl(string value)
        {
            mLoginUrl = value;
        }

        public bool IsVisible
		{
			get
			{
				return mIsVisible;
			}
		}

		public BrowserType Browser
		{
			get
			{
				return mBrowser;
			}
			set
			{
				mBrowser = value;
			}
		}

		public WebViewerType WebViewerType
		{
			get
			{
				return mWebViewerType;
			}
			set
			{
				mWebViewerType = value;
			}
		}
		#endregion

		/// <summary>
		/// Only stores the application and creates the snippet list; menus are not built until Load
		/// runs.
		/// </summary>
		internal ApplicationWeb(Application application)
		{
			mApplication = application;
			mJavaScriptCodeList = new List<string>();
		}

		/// <summary>
		/// Names the three submenus, adds them to the main menu with resource captions, then copies
		/// each item of the application's Workspace, Tools and Help menus into the matching submenu
		/// unless the menu filter hides it.
		/// </summary>
		internal void Load()
		{
			mnuProject._Internal.Name = "AUTODESK.MAP.IM.FORMS.APPLICATIONMENUTYPE.WORKSPACE";
			mnuTools._Internal.Name = "AUTODESK.MAP.IM.FORMS.APPLICATIONMENUTYPE.TOOLS";
			mnuHelp._Internal.Name = "AUTODESK.MAP.IM.FORMS.APPLICATIONMENUTYPE.HELP";

			mMainMenu.MenuItems.Add(mnuProject, My.Resources.Resources.Workspace);
			mMainMenu.MenuItems.Add(mnuTools, My.Resources.Resources.Setup);
			mMainMenu.MenuItems.Add(mnuHelp, My.Resources.Resources.MenuHelp);

            // The filter key pairs the submenu's Name with the item's Name, so an item is hidden
            // only under the parent it is listed for.
            foreach (MenuItem current in Application.Menus.Item(ApplicationMenuType.Workspace).MenuItems)
            {
                if (!IsMenuFiltered(mnuProject.Name,current.Name))
                {
                    mnuProject.MenuItems.Add(current);
                }
            }

            foreach (MenuItem current in Application.Menus.Item(ApplicationMenuType.Tools).MenuItems)
            {
                if (!IsMenuFiltered(mnuTools.Name, current.Name))
                {
                    mnuTools.MenuItems.Add(current);
                }
            }

            foreach (MenuItem current in Application.Menus.Item(ApplicationMenuType.Help).MenuItems)
            {
                if (!IsMenuFiltered(mnuHelp.Name, current.Name))
                {
                    mnuHelp.MenuItems.Add(current);
                }
            }
		}
        /// <summary>
        /// Returns true when the item must be hidden. An empty filter hides nothing; otherwise the
        /// key is the parent name, a bar, then the item name, so parent "P" and item "X" look up
        /// "P|X". Any exception, including a null filter, is swallowed and the item is shown.
        /// </summary>
        private bool IsMenuFiltered(string parentMnuItemName, string menuItemName)
        {
            try
            {
                Hashtable menuFilter = Application.MenuFilter;
                if (menuFilter.Count == 0)
                {
                    return false;
                }
                return menuFilter.ContainsKey(parentMnuItemName + "|" + menuItemName);
            }
            catch (System.Exception ex)
            {
                //Error in Filter: return False
                ProjectData.SetProjectError(ex);

                ProjectData.ClearProjectError();
            }
            return false;
        }
		public Application Application
		{
			get
			{
				return mApplication;
			}
		}
		/// <summary>
		/// True for any non-empty body, since CompareString with binary comparison orders a
		/// non-empty string after "" and treats null as empty. It only checks, without draining;
		/// protected snippets always add to the body as well as the head, so checking the body
		/// alone is enough.
		/// </summary>
		internal bool JavaScriptCodeAvailable()
		{
            return Operators.CompareString(mJavaScriptCode, "", false) > 0;
		}

        /// <summary>
        /// Exact, case-sensitive match against the snippets added since the last drain, letting
        /// callers avoid queuing the same code twice in one response.
        /// </summary>
        public bool JavaScriptCodeAdded(string code)
        {
            return mJavaScriptCodeList.Contains(code);
        }

		/// <summary>
		/// Queues the code as a protected block.
		/// </summary>
		public void AddJavaScriptCode(string Code)
		{
            this.AddJavaScriptCode(Code, true, false);
		}

		public void AddJavaScriptCode(string Code, bool protectedCodeBlock)
		{
            this.AddJavaScriptCode(Code, protectedCodeBlock, false);
		}
        /// <summary>
        /// A protected snippet gets its own function, so its var declarations stay local and cannot
        /// clash with other snippets. Example: with the counter at 0, adding "x=1;" sets it to 1,
        /// appends "tb__Auto__1();" to the head and "function tb__Auto__1(){ x=1; }" to the body.
        /// Unprotected code is appended bare at top level, so its variables are global to the
        /// emitted script.
        /// </summary>
        public void AddJavaScriptCode(string Code, bool protectedCodeBlock, bool notification)
        {
            mJavaScriptCodeList.Add(Code);

            if (protectedCodeBlock)
            {
                mJavaScriptFunctionCount = mJavaScriptFunctionCount + 1;
                this.mJavaScriptCodeHead = this.mJavaScriptCodeHead + "tb__Auto__" + Conversions.ToString(mJavaScriptFunctionCount) + "();\r\n";
                this.mJavaScriptCode = this.mJavaScriptCode + "function tb__Auto__" + Conversions.ToString(mJavaScriptFunctionCount) + "(){\r\n";
                this.mJavaScriptCode = this.mJavaScriptCode + Code + "\r\n";
                this.mJavaScriptCode += "}\r\n";
            }
            else
            {
                this.mJavaScriptCode = this.mJavaScriptCode + Code + "\r\n";
            }
        }
		/// <summary>
		/// Looks up the object registered under the GUID and queues the code on that object's own
		/// Web queue if it is a FormBase, Dialog or DocumentFlyIn; for an unknown GUID or any other
		/// type nothing happens.
		/// </summary>
		public void AddJavaScriptCodeEx(string Code, bool protectedCodeBlock, string guid)
		{
			object objectValue = RuntimeHelpers.GetObjectValue(Server.GetEventSender(guid));
			if (objectValue != null)
			{
				if (objectValue is FormBase)
				{
					((FormBase)objectValue).Web.AddJavaScriptCode(Code, protectedCodeBlock);
				}
				else if (objectValue is Dialog)
				{
					((Dialog)objectValue).Web.AddJavaScriptCode(Code, protectedCodeBlock);
				}
                else if (objectValue is DocumentFlyIn)
				{
					((DocumentFlyIn)objectValue).Web.AddJavaScriptCode(Code, protectedCodeBlock);
				}
			}
		}
		/// <summary>
		/// Reading this property drains the queue: it returns the head calls followed by the
		/// bodies, wrapped so any snippet can set window.TBWebPageVar.closeThisWindow to true and
		/// have the window close after all snippets ran. An empty queue yields "" with no wrapper.
		/// All four buffers are reset, so a second read returns "".
		/// </summary>
		internal string JavaScriptCode
		{
			get
			{
				string code = mJavaScriptCodeHead + mJavaScriptCode;
				if(!string.IsNullOrEmpty(code))
				{
                    code = "window.TBWebPageVar={};" +
                              "window.TBWebPageVar.closeThisWindow=false;\r\n" +
                              code + "if(window.TBWebPageVar.closeThisWindow){" +
                              "window.close();}" +
                              "window.TBWebPageVar={};";
				}

                string result = code;
                mJavaScriptCode = "";
                mJavaScriptCodeHead = "";
                mJavaScriptFunctionCount = 0;
                mJavaScriptCodeList.Clear();
                return result;
            }
		}

		/// <summary>
		/// Builds the application frame for the non-Fusion viewers. Any posted event is fired
		/// first, so its effects, such as a new active document or queued script, are already
		/// present when the menu, map selector, toolbars and document tabs are written.
		/// </summary>
		internal void Create(Autodesk.Map.IM.Forms.Web.Page page)
		{
			Debug.WriteLine(Strings.StrDup(80, "*"));
			Debug.WriteLine("Enter Autodesk.Map.IM.Forms.ApplicationWeb.Create");
			Debug.WriteLine(Strings.StrDup(80, "*"));

			if (this.Application.Web.WebViewerType == WebViewerType.Fusion)
			{
				createFusionApp(page);
				return;
			}

            Response response = new Response(page);

			//Event over Button (via Java script) raised ->onEventFire
			string eventGuid = page.get_Form("TBG_EventGuid");
			// CompareString returns a positive value only for a non-empty string, and a missing
			// form field counts as empty, so the event branch is skipped when nothing was posted.
			if (Operators.CompareString(eventGuid, "", false) > 0)
			{
				Server.FireEvent(eventGuid, "");

                // When the posted GUID belongs to a document, that document becomes active;
                // OpenDocument posts a document GUID through Fire, so clicking a tab ends up here.
                foreach (Document current in Application.Documents)
                {
                    if (string.Equals(eventGuid, current.Guid, StringComparison.InvariantCulture))
                    {
                        Application.Documents.Active = current;
                    }
                }
            }
            // Per-user setting with white as the fallback.
            string oBackColor = this.Application.Settings.ReadString("Web", "BackColor", Dependency.CurrentUser, "#ffffff");
			response.Write("<body style='background-color:" + oBackColor + "'");
			if (Browser != BrowserType.InternetExplorer)
			{
				response.Write(" onclick='javascript:checkContextMenu(event)'");
			}
			response.Write(" onkeypress='javascript:AppKeyPress(event)'");
			response.Write(">\r\n");
			// The hidden form carries the session id and TBG_EventGuid; Fire fills TBG_EventGuid
			// and submits, which brings the GUID back to the event branch at the top of Create.
			response.Write("<form name='_Generic' method='post' runat='server'>\r\n");
			response.Write("<input type='hidden' name='TBSID' value='" + this.Application.SessionId + "' />\r\n");
			response.Write("<input type='hidden' name='TBG_EventGuid' value='' />\r\n");

			response.Write("<div id='MainMenu'>\r\n");
			response.Write(this.mMainMenu.GetHtmlMenu(Application.MenuFilter));
			response.Write("</div>\r\n");

            // int.Parse throws a FormatException if the resource is not a plain integer.
            int intEmptyHeightBetweenMenuAndDocument = int.Parse(My.Resources.Resources.EmptyHeightBetweenMenuAndDocument);

			// Vertical layout: the map panel sits the resource gap plus 5 px from the top, and the
			// toolbars start 20 px lower (16 px panel height plus 4 px spacing). With a gap of 10
			// the panel is at 15 px and the toolbars at 35 px.
			int top = intEmptyHeightBetweenMenuAndDocument + 5;
			response.Write("<div id='ChangeMapPanel' style='font-family:Verdana; font-size:8pt; position:absolute; top:" + Conversions.ToString(top) + "px; left:0px; width:100%; height:16px; text-align:center;'>\r\n");
			top = top + 16 + 4;
            // The map selector is written only when no MapTemplateFile is configured; its options
            // are added in the browser by addOptionsForChangeMapSelect.
            string templateURL = this.Application.Settings.ReadString("Application", "MapTemplateFile", Dependency.AllUsers);
            if (string.IsNullOrEmpty(templateURL))
            {
                response.Write("    <b style='font-weight:normal; white-space: nowrap; top: -1px;'>" + My.Resources.Resources.Text_DisplayModel + "</b>&nbsp;&nbsp;<select id='ChangeMapSelect' onchange='return SwitchMap(this);' style='width:" + My.Resources.Resources.SwitchMapComboBoxWidth + "px; font-family:Verdana; font-size:8pt; top: -1px;'>\r\n");

                response.Write("    </select>\r\n");
            }
			response.Write("</div>\r\n");

			// CreateToolbars adds up the height of the toolbars it writes into toolbarHeights, and
			// the document tab strip is placed at top plus that total.
			int toolbarHeights = 0;
			this.CreateToolbars(response, top, ref toolbarHeights);

			response.Write("<br/>\r\n");
			response.Write("<div  style='font-family:Arial;font-size:xx-small; position: absolute; top:" + Conversions.ToString((top + toolbarHeights)) + "px; left:0px; width:280px;overflow:auto; white-space:nowrap;bottom:0px;height:40px'>\r\n");
			response.Write("<table style=' border-bottom: gray 1px solid;width:280px;'>\r\n");
			response.Write("<tr>\r\n");

            // One tab per document; the active one is bold with a 2 px black border, the others
            // have a 1 px gray border, and every tab calls OpenDocument with its GUID.
            foreach (Document current in Application.Documents)
                if (Application.Documents.Active == current)
                {
                    response.Write("<td><a style='text-decoration:none; font-family:Arial; font-size:8pt; font-weight: bold; height:10px; border-top: black 2px solid;border-left: black 2px solid;border-right: black 2px solid; cursor:hand;  text-decoration:none; color:Black;' href=\"javascript:OpenDocument('" + current.Guid + "');\"><b>&nbsp;" + current.Name + "&nbsp;</b></a></td>\r\n");
                }
                else
                {
                    response.Write("<td><a style='text-decoration:none; font-family:Arial; font-size:8pt; height:10px; border-top: gray 1px solid;border-left: gray 1px solid;border-right: gray 1px solid; cursor:hand;  text-decoration:none; color:Black;' href=\"javascript:OpenDocument('" + current.Guid + "');\">&nbsp;" + current.Name + "&nbsp;</a></td>\r\n");
                }

			response.Write("</tr>\r\n");
			response.Write("</table>\r\n");
			response.Write("</div>\r\n");

			response.Write("</form>\r\n");
			response.Write("<script type='text/javascript' language='javascript'>\r\n");
			response.Write("<!--\r\n");
			// Submits the generic form with the given GUID, which returns to this frame's event
			// branch.
			response.Write("function Fire(Guid)\r\n");
			response.Write("{\r\n");
			response.Write("    window.document._Generic.TBG_EventGuid.value=Guid;\r\n");
			response.Write("    window.document._Generic.submit();\r\n");
			response.Write("}\r\n");
            // Adds the FireIndirect helper that is called further down in this script.
            response.WriteLine(Tools.GetFireIndirectCode(Application));

            // Shows the wait page in the Document<sessionId> window, then asks the activation page
            // asynchronously to activate the document. A reply of exactly 'success' posts the GUID
            // through Fire so this frame redraws with the new active tab; any other reply is shown
            // in an alert. baseURL is the Fusion URL when a Fusion object exists, otherwise empty,
            // which keeps the URLs relative.
            response.Write("function OpenDocument(Guid){\r\n");
            response.Write("    var baseURL=(typeof(Fusion)!='undefined' && Fusion!=null)?Fusion.getFusionURL() : '';\r\n");
            response.Write("    void(window.open(baseURL + '" + My.Resources.Resources.WaitDocPageUrl + "','Document" + this.Application.SessionId + "'));\r\n");
			response.Write("    var documentGuid = Guid;\r\n");
			response.Write("    var request = CreateTBRequestHandler();\r\n");
			response.Write("    request.open('GET', baseURL+'" + My.Resources.Resources.ActivateDocPageUrl + "?DOC='+documentGuid, true);\r\n");
			response.Write("    request.send(null);\r\n");
			response.Write("    request.onreadystatechange = function (){\r\n");
			response.Write("        if(request.readyState==4 && request.status == 200){\r\n");
			response.Write("            var responseText=request.responseText;\r\n");
			response.Write("            if(responseText == 'success'){\r\n");
			response.Write("                Fire(documentGuid);\r\n");
			response.Write("            }\r\n");
			response.Write("            else{\r\n");
			response.Write("                alert(responseText);\r\n");
			response.Write("            }\r\n");
			response.Write("        }\r\n");
			response.Write("    }\r\n");
			response.Write("}\r\n");

            
            // Runs while the script loads; calling the function before its text is legal because
            // of hoisting, and the select already exists because the form is written above.
            response.Write("    addOptionsForChangeMapSelect();\r\n");
            response.Write("\r\n");
            // Fills the map selector from the server reply: an empty reply is ignored, a reply not
            // starting with '[' is shown as an error, otherwise it is evaluated as an array. Only
            // the first map flagged IsDefault is selected; for [A, B(default), C(default)] B is
            // selected and defaultSelectedIndex becomes 1. Maps with an empty MapDefinition are
            // grayed and disabled, and with no default the first option is selected.
            response.Write("    function addOptionsForChangeMapSelect(){\r\n");
            response.Write("        var select = document.getElementById('ChangeMapSelect');\r\n");
            response.Write("        var maps = null;\r\n");
            response.Write("\r\n");
            response.Write("        var request = CreateTBRequestHandler();\r\n");
            response.Write("        var baseURL=(typeof(Fusion)!='undefined' && Fusion!=null)?Fusion.getFusionURL() : '';\r\n");
            response.Write("        request.open('GET',baseURL + '" + My.Resources.Resources.GetInfoMapPageUrl + "', true);\r\n");
            response.Write("        request.send(null);\r\n");
            response.Write("        request.onreadystatechange = function (){\r\n");
            response.Write("            if(request.readyState==4 && request.status == 200){\r\n");
            response.Write("                var responseText=request.responseText;\r\n");
            response.Write("                if(responseText == '') return;\r\n");
            response.Write("                else if(responseText.charAt(0) != '['){\r\n");
            response.Write("                    alert(responseText);\r\n");
            response.Write("                }\r\n");
            response.Write("                else{\r\n");
            response.Write("                    eval('maps='+responseText+';');\r\n");
            response.Write("                    var hasDefault = false;\r\n");
            response.Write("                    var mapCount = maps.length;\r\n");
            response.Write("                    for(var index = 0; index < mapCount; index++){\r\n");
            response.Write("                        var map = maps[index];\r\n");
            response.Write("                        var option = document.createElement('option');\r\n");
            response.Write("                        option.id = map.MapButtonId;\r\n");
            response.Write("                        option.value = map.ComboItemValue;\r\n");
            response.Write("                        option.innerHTML = map.ComboItemText;\r\n");
            response.Write("                        option.selected = map.IsDefault && !hasDefault;\r\n");
            response.Write("                        if(option.selected){\r\n");
            response.Write("                            select.defaultSelectedIndex = index;\r\n");
            response.Write("                        }\r\n");
            response.Write("                        if(!hasDefault){\r\n");
            response.Write("                            hasDefault = map.IsDefault;\r\n");
            response.Write("                        }\r\n");
            response.Write("                        if(map.MapDefinition == ''){\r\n");
            response.Write("                            option.style.color = '#808080';\r\n");
            response.Write("                            option.disabled = true;\r\n");
            response.Write("                        }\r\n");
            response.Write("                        select.appendChild(option);\r\n");
            response.Write("                    }\r\n");
            response.Write("                    if(!hasDefault && select.options.length != 0){\r\n");
            response.Write("                        select.options[0].selected = true;\r\n");
            response.Write("                        select.defaultSelectedIndex = 0;\r\n");
            response.Write("                    }\r\n");
            response.Write("                }\r\n");
            response.Write("            }\r\n");
            response.Write("        }\r\n");
            response.Write("    }\r\n");
            response.Write("\r\n");
            // While a switch is pending, further changes return false at once; the success and
            // failure callbacks passed to the map frame clear the flag.
            response.Write("    var inSwitching = false;\r\n");
            // Remembers the committed index for rollback and records the new one as committed. A
            // disabled option is put back to the committed index; an empty value only raises the
            // warning; otherwise frame 1 of the Main<sessionId> window is asked to switch, and on
            // failure both indexes return to the original.
            response.Write("    function SwitchMap(select){\r\n");
            response.Write("        if(inSwitching){\r\n");
            response.Write("            if(select.defaultSelectedIndex != select.selectedIndex){\r\n");
            response.Write("                select.selectIndex = select.defaultSelectedIndex;\r\n");
            response.Write("                return false;\r\n");
            response.Write("            }\r\n");
            response.Write("            return false;\r\n");
            response.Write("        }\r\n");
            response.Write("        inSwitching = true;\r\n");
            response.Write("        var option = select.options[select.selectedIndex]\r\n");
            response.Write("        if(option.disabled){\r\n");
            response.Write("            select.selectedIndex = select.defaultSelectedIndex;\r\n");
            response.Write("            return false;\r\n");
            response.Write("        }\r\n");
            response.Write("        var originalSelectIndex = select.defaultSelectedIndex;\r\n");
            response.Write("        select.defaultSelectedIndex = select.selectedIndex;\r\n");
            response.Write("        if(option.value == ''){\r\n");
            response.Write("            alert('" + string.Format(My.Resources.Resources.Warning_NoMapDefinition) + "');\r\n");
            response.Write("        }\r\n");
            response.Write("        else{\r\n");
            response.Write("            var MainWindow=window.open('','Main" + this.Application.SessionId + "');\r\n");
            response.Write("            var MapWindow=MainWindow.frames[1];\r\n");
            response.Write("            MapWindow.SwitchMap(option.value,\r\n");
            response.Write("                    function(){\r\n");
            response.Write("                    inSwitching = false;\r\n");
            response.Write("                    },\r\n");
            response.Write("                    function(){\r\n");
            response.Write("                    select.selectedIndex = originalSelectIndex;\r\n");
            response.Write("                    select.defaultSelectedIndex = originalSelectIndex;\r\n");
            response.Write("                         inSwitching = false;\r\n");
            response.Write("                     });\r\n");
            response.Write("        }\r\n");
            response.Write("        return true;\r\n");
            response.Write("    }\r\n");


            // For non-IE browsers: the first click after a dropdown opens enlarges the top
            // frameset row so the menu fits, e.g. 60 px toolbars and a 200 px menu give rows of
            // 290px when the row was smaller than 230. A later left click (Safari: button 1 on the
            // body) shrinks it back to the toolbar height plus 45, clears the menu and resets the
            // flag.
            if (Browser != BrowserType.InternetExplorer)
			{
                //Keeps the Map popup open when clicking inside the popup for Netscape and Safari.
                response.WriteLine("var checkcontextMenuFlag='';");
				response.Write("function checkContextMenu(e)\r\n");
				response.Write("{\r\n");

                response.Write("    var mainFrame=self.parent.document .getElementById ('MainPage"+ Application.SessionId +"');\r\n" );
                response.Write("    var applicationHeight=parseInt(mainFrame.rows);\r\n");

                response.Write("    if(checkcontextMenuFlag=='') \r\n");
                response.Write("    {\r\n" );
                response.Write("        if (cssdropdown.dropmenuobj!=null)\r\n");
                response.Write("        {\r\n" );
                response.Write("            checkcontextMenuFlag='ContextMenuShowed';\r\n");
                response.Write("            var divHeight=parseInt(cssdropdown.dropmenuobj.style.height);\r\n" );
                response.Write("            if (applicationHeight<divHeight+30)\r\n");
                response.Write("                mainFrame.rows=" + Conversions.ToString((GetToolbarsHeight() )) + "+divHeight+30 +'px,*';\r\n");

                response.Write("        }\r\n" );
                response.Write("    }\r\n");
                response.Write("    else\r\n" );
                response.Write("    {\r\n" );

                // The two branches emit different tests for which click closes the menu; Safari
                // additionally requires the click target to be the body.
                if (Browser == BrowserType.Safari)
                {
                    response.Write("        if(e.button==1 && e.target.tagName=='BODY')\r\n");
                }
                else
                {
                    response.Write("        if(e.button==0 )\r\n");
                }
				
                response.Write("        {\r\n");
                response.Write("            if(cssdropdown.dropmenuobj!=null)\r\n" );
                response.Write("                {\r\n" );
                response.Write("                    var divHeight=parseInt(cssdropdown.dropmenuobj.style.height); \r\n" );
                response.Write("                    if(applicationHeight>=divHeight+30)\r\n" );

                response.Write("                        mainFrame.rows=" + Conversions.ToString((GetToolbarsHeight()+45)) + "+'px,*';\r\n" );


                response.Write("                        cssdropdown.clearmenu();\r\n" );
                response.Write("                        checkcontextMenuFlag='';\r\n");
                response.Write("                }\r\n" );
                response.Write("        }\r\n" );
                response.Write("    }\r\n" );
				 
                 response.Write("}\r\n");
			}
			// Forwards key presses to TB_OnKeyPress in frame 1 of the Main<sessionId> window, so
			// shortcuts work while this frame has focus.
			response.Write("function AppKeyPress(e)\r\n");
			response.Write("{\r\n");
            response.Write("    var MainWindow=window.open('','Main" + this.Application.SessionId + "');");
            response.Write("    var mapFrame=MainWindow.frames[1];");
			response.Write("    mapFrame.TB_OnKeyPress(e);\r\n");
			response.Write("}\r\n");

			// With no documents open, script is queued to send the document frame to the Document
			// target of Execute.aspx.
			if (Application.Documents.Count == 0)
			{
				string strJavaScriptCode = "var MainWin=window.open('','" + this.Application.SessionId + "');\r\n";
				strJavaScriptCode = strJavaScriptCode + "MainWin.Document" + this.Application.SessionId + ".location.href = 'Execute.aspx?Target=Document&TBSID=" + this.Application.SessionId + "';";
                this.Application.Web.AddJavaScriptCode(strJavaScriptCode);
			}

            // The queued script is not written into this page; only a FireIndirect call with an
            // empty GUID is emitted, and the script stays in the buffer until something drains
            // JavaScriptCode, such as CreateExecuteEvent, which fires nothing for an empty
            // EventGuid.
            if (this.Application.Web.JavaScriptCodeAvailable())
                response.Write("     FireIndirect('','');\r\n");

			response.Write("//-->\r\n");
			response.Write("</script>\r\n");

			response.Write("</body>\r\n");

			Debug.WriteLine("Exit Autodesk.Map.IM.Forms.ApplicationWeb.Create");
		}

		#region createFusionApp
		/// <summary>
		/// Fusion variant of Create: the same event handling, but a compact fixed layout with the
		/// map selector and a document drop-down stacked above the toolbars and no main menu.
		/// Create calls this only when the viewer type is Fusion.
		/// </summary>
		private void createFusionApp(Autodesk.Map.IM.Forms.Web.Page page)
		{
			Debug.WriteLine(Strings.StrDup(80, "*"));
			Debug.WriteLine("Enter Autodesk.Map.IM.Forms.ApplicationWeb.createFusion");
			Debug.WriteLine(Strings.StrDup(80, "*"));

			Response response = new Response(page);

			string eventGuid = page.get_Form("TBG_EventGuid");
			if (Operators.CompareString(eventGuid, "", false) > 0)
			{
				Server.FireEvent(eventGuid, "");

                foreach (Document current in Application.Documents)
                {
                    if (string.Equals(eventGuid, current.Guid, StringComparison.InvariantCulture))
                    {
                        Application.Documents.Active = current;
                    }
                }
            }

            // Rows start at 9 px and each adds 23 px (16 px height plus 7 px spacing): map panel
            // at 9, document row at 32, toolbars at 55.
            int top = 9;

            string oBackColor = this.Application.Settings.ReadString("Web", "BackColor", Dependency.CurrentUser, "#ffffff");
			response.Write("<body style='background-color:" + oBackColor + ";'>\r\n");
			response.Write("<form name='_Generic' method='post' runat='server'>\r\n");
			response.Write("<input type='hidden' name='TBSID' value='" + this.Application.SessionId + "' />\r\n");
			response.Write("<input type='hidden' name='TBG_EventGuid' value='' />\r\n");

			response.Write("<div id='ChangeMapPanel' style='font-family:Arial; font-size:xx-small; position:absolute; top:" + Conversions.ToString(top) + "px; left:8px; width:24px; height:16px;'>\r\n");
			top = top + 16 + 7;
			response.Write("    <b style='font-weight:normal; white-space: nowrap;'>" + My.Resources.Resources.Text_DisplayModel + "</b>&nbsp;&nbsp;<select id='ChangeMapSelect' onchange='return SwitchMap(this);' style='width:160px; position:absolute; left:120px; top:-2px; width:140px; height:21px; font-family:Arial; font-size:xx-small;'>\r\n");
            response.Write("    </select>\r\n");
			response.Write("</div>\r\n");

			response.Write("<div  style='vertical-align:top; position:absolute; left:8px; top:" + Conversions.ToString(top) + "px; width:24px; height:16px; font-family:Arial; font-size:xx-small;'>\r\n");
			top = top + 16 + 7;
            if (this.Application.Web.WebViewerType == WebViewerType.Fusion)
            {
                response.Write("<b style='font-weight:normal; white-space: nowrap;'>" + My.Resources.Resources.Document + ":</b>");
                // Choosing a document posts its GUID through Fire, and the event branch above
                // makes it active; names are HTML-escaped with Tools.ToHtml here.
                response.Write(" <select name='documentlist' size='1' style= 'position:absolute; left:120px; top:-2px; width:140px; height:21px; font-family:Arial; font-size:xx-small;' onchange='javascript:Fire(this.value);' >\r\n");
                foreach (Document current in Application.Documents)
                {
                    if (Application.Documents.Active == current)
                    {
                        response.Write("<option value='" + current.Guid + "' selected>" + Tools.ToHtml(current.Name) + "</option>\r\n");
                    }
                    else
                    {
                        response.Write("<option value='" + current.Guid + "' >" + Tools.ToHtml(current.Name) + "</option>\r\n");
                    }
                }
                response.Write("</select>\r\n");
            }
            else
            {
                foreach (Document document in Application.Documents)
                    if (Application.Documents.Active == document)
                    {
                        response.Write("<a style='text-decoration:none; font-family:Arial; font-size:8pt; font-weight: bold; height:10px; border-top: black 2px solid;border-left: black 2px solid;border-right: black 2px solid; cursor:hand;  text-decoration:none; color:Black;' href=\"javascript:OpenDocument('" + document.Guid + "');\"><b>&nbsp;" + document.Name + "&nbsp;</b></a>\r\n");
                    }
                    else
                    {
                        response.Write("<a style='text-decoration:none; font-family:Arial; font-size:8pt; height:10px; border-top: gray 1px solid;border-left: gray 1px solid;border-right: gray 1px solid; cursor:hand;  text-decoration:none; color:Black;' href=\"javascript:OpenDocument('" + document.Guid + "');\">&nbsp;" + document.Name + "&nbsp;</a>\r\n");
                    }
            }
			response.Write("</div>\r\n");

			int toolbarHeights = 0;
			this.CreateToolbars(response, top, ref toolbarHeights);

			response.Write("</form>\r\n");
			response.Write("<script type='text/javascript' language='javascript'>\r\n");
			response.Write("<!--\r\n");
			response.Write("function Fire(Guid)\r\n");
			response.Write("{\r\n");
			response.Write("    window.document._Generic.TBG_EventGuid.value=Guid;\r\n");
			response.Write("    window.document._Generic.submit();\r\n");
			response.Write("}\r\n");
            response.WriteLine(Tools.GetFireIndirectCode(Application));

			if (this.Application.Documents.Count == 0)
			{
                string strJavaScriptCode = "var MainWin=window.open('','" + this.Application.SessionId + "');\r\n";
				strJavaScriptCode = strJavaScriptCode + "MainWin.Document" + this.Application.SessionId + ".location.href = 'Execute.aspx?Target=Document&TBSID=" + this.Application.SessionId + "';";
                this.Application.Web.AddJavaScriptCode(strJavaScriptCode);
			}
            
            // When nothing is queued, the document list is refreshed; unlike Create, the
            // FireIndirect call below is written whether or not script is queued.
            if (! this.Application.Web.JavaScriptCodeAvailable())
                this.Application.Documents.Refresh();

            response.Write("     FireIndirect('','');\r\n");

            response.Write("function OpenDocument(Guid){\r\n");
			response.Write("    var baseURL=(typeof(Fusion)!='undefined' && Fusion!=null)?Fusion.getFusionURL() : '';\r\n");
			response.Write("    void(window.open(baseURL + '" + My.Resources.Resources.WaitDocPageUrl + "','Document" + this.Application.SessionId + "'));\r\n");
			response.Write("    var documentGuid = Guid;\r\n");
			response.Write("    var request = CreateTBRequestHandler();\r\n");
			response.Write("    request.open('GET', baseURL +'" + My.Resources.Resources.ActivateDocPageUrl + "?DOC='+documentGuid, true);\r\n");
			response.Write("    request.send(null);\r\n");
			response.Write("    request.onreadystatechange = function (){\r\n");
			response.Write("        if(request.readyState==4 && request.status == 200){\r\n");
			response.Write("            var responseText=request.responseText;\r\n");
			response.Write("            if(responseText == 'success'){\r\n");
			response.Write("                Fire(documentGuid);\r\n");
			response.Write("            }\r\n");
			response.Write("            else{\r\n");
			response.Write("                alert(responseText);\r\n");
			response.Write("            }\r\n");
			response.Write("        }\r\n");
			response.Write("    }\r\n");
			response.Write("}\r\n");


            response.Write("    addOptionsForChangeMapSelect();\r\n");
            response.Write("\r\n");
            response.Write("    function addOptionsForChangeMapSelect(){\r\n");
            response.Write("        var select = document.getElementById('ChangeMapSelect');\r\n");
            response.Write("        var maps = null;\r\n");
            response.Write("\r\n");
            response.Write("        var request = CreateTBRequestHandler();\r\n");
            response.Write("        var baseURL=(typeof(Fusion)!='undefined' && Fusion!=null)?Fusion.getFusionURL() : '';\r\n");
            // The map list comes from a fixed relative SwitchMap.aspx URL with ACTION=GETMAP
            // rather than from the resource URL used in Create.
            response.Write("        request.open('GET', baseURL + '../appext/SwitchMap.aspx?ACTION=GETMAP', true);\r\n");
            response.Write("        request.send(null);\r\n");
            response.Write("        request.onreadystatechange = function (){\r\n");
            response.Write("            if(request.readyState==4 && request.status == 200){\r\n");
            response.Write("                var responseText=request.responseText;\r\n");
            response.Write("                if(responseText == '') return;\r\n");
            response.Write("                else if(responseText.charAt(0) != '['){\r\n");
            response.Write("                    alert(responseText);\r\n");
            response.Write("                }\r\n");
            response.Write("                else{\r\n");
            response.Write("                    eval('maps='+responseText+';');\r\n");
            response.Write("                    var hasDefault = false;\r\n");
            response.Write("                    var mapCount = maps.length;\r\n");
            response.Write("                    for(var index = 0; index < mapCount; index++){\r\n");
            response.Write("                        var map = maps[index];\r\n");
            response.Write("                        var option = document.createElement('option');\r\n");
            response.Write("                        option.id = map.MapButtonId;\r\n");
            response.Write("                        option.value = map.ComboItemValue;\r\n");
            response.Write("                        option.innerHTML = map.ComboItemText;\r\n");
            response.Write("                        option.selected = map.IsDefault && !hasDefault;\r\n");
            response.Write("                        if(option.selected){\r\n");
            response.Write("                            select.defaultSelectedIndex = index;\r\n");
            response.Write("                        }\r\n");
            response.Write("                        if(!hasDefault){\r\n");
            response.Write("                            hasDefault = map.IsDefault;\r\n");
            response.Write("                        }\r\n");
            response.Write("                        if(map.MapDefinition == ''){\r\n");
            response.Write("                            option.style.color = '#808080';\r\n");
            response.Write("                            option.disabled = true;\r\n");
            response.Write("                        }\r\n");
            response.Write("                        select.appendChild(option);\r\n");
            response.Write("                    }\r\n");
            response.Write("                    if(!hasDefault && select.options.length != 0){\r\n");
            response.Write("                        select.options[0].selected = true;\r\n");
            response.Write("                        select.defaultSelectedIndex = 0;\r\n");
            response.Write("                    }\r\n");
            response.Write("                }\r\n");
            response.Write("            }\r\n");
            response.Write("        }\r\n");
            response.Write("    }\r\n");
            response.Write("\r\n");
            response.Write("    var inSwitching = false;\r\n");
            response.Write("    function SwitchMap(select){\r\n");
            response.Write("        if(inSwitching){\r\n");
            response.Write("            if(select.defaultSelectedIndex != select.selectedIndex){\r\n");
            response.Write("                select.selectIndex = select.defaultSelectedIndex;\r\n");
            response.Write("                return false;\r\n");
            response.Write("            }\r\n");
            response.Write("            return false;\r\n");
            response.Write("        }\r\n");
            response.Write("        inSwitching = true;\r\n");
            response.Write("        var option = select.options[select.selectedIndex]\r\n");
            response.Write("        if(option.disabled){\r\n");
            response.Write("            select.selectedIndex = select.defaultSelectedIndex;\r\n");
            response.Write("            return false;\r\n");
            response.Write("        }\r\n");
            response.Write("        var originalSelectIndex = select.defaultSelectedIndex;\r\n");
            response.Write("        select.defaultSelectedIndex = select.selectedIndex;\r\n");
            response.Write("        if(option.value == ''){\r\n");
            response.Write("            alert('" + string.Format(My.Resources.Resources.Warning_NoMapDefinition) + "');\r\n");
            response.Write("        }\r\n");
            response.Write("        else{\r\n");
            response.Write("            var MainWindow=window.open('','Main" + this.Application.SessionId + "');\r\n");
            response.Write("            var MapWindow=MainWindow.frames[1];\r\n");
            response.Write("            MapWindow.SwitchMap(option.value,\r\n");
            response.Write("                     function(){\r\n");
            response.Write("                         inSwitching = false;\r\n");
            response.Write("                     },\r\n");
            response.Write("                     function(){\r\n");
            response.Write("                    select.selectedIndex = originalSelectIndex;\r\n");
            response.Write("                    select.defaultSelectedIndex = originalSelectIndex;\r\n");
            response.Write("                         inSwitching = false;\r\n");
            response.Write("                     });\r\n");
            response.Write("        }\r\n");
            response.Write("        return true;\r\n");
            response.Write("    }\r\n");
            response.Write("//-->\r\n");
			response.Write("</script>\r\n");
			response.Write("</body>\r\n");

			Debug.WriteLine("Exit Autodesk.Map.IM.Forms.ApplicationWeb.createFusion");
		}
		#endregion

		/// <summary>
		/// Estimates toolbar height for frameset rows: each available toolbar other than MAINADMIN
		/// adds (floor(buttons/10)+1)*30 px, counting every button, visible or not, at 10 per row.
		/// Example: 12 buttons give 2 rows, 60 px; 0 buttons still give 30 px. This uses a
		/// different per-row count from CreateToolbars, so the two totals can differ.
		/// </summary>
		private int GetToolbarsHeight()
		{
			int result;
			int ToolbarHigh = 0;
			foreach (ToolBar txtToolbar in Application.ToolBars)
			{

				string toolbarName = txtToolbar.Name;
				if ((Operators.CompareString(toolbarName, "AUTODESK.MAP.IM.FORMS.APPLICATIONTOOLBARTYPE.MAINADMIN", false) != 0) && (txtToolbar.IsAvailable))
				{

					int hight = txtToolbar.Buttons.Count;
					hight = (int)Math.Round(Math.Floor((double)hight / 10.0) + 1.0);
					ToolbarHigh = ToolbarHigh + hight * 30;
				}
			}
			result = ToolbarHigh;
			return result;
		}

		#region Application Menus And Toolbars
		/// <summary>
		/// Writes each available toolbar except MAINADMIN as an absolutely positioned block at
		/// topPos and moves down by its row count times 30 px. topPos is passed by value, so the
		/// caller's position is untouched and the total height comes back only through
		/// toolbarHeights, which is reset to 0 first.
		/// </summary>
		private void CreateToolbars(Response response, int topPos, ref int toolbarHeights)
		{
			int buttonsPerRow = 12;

			toolbarHeights = 0;

            foreach (ToolBar current in Application.ToolBars)
            {
                ToolBarControl toolbar = new ToolBarControl(false);
                toolbar.Toolbar = current;
                toolbar.Size = new Size(1000, 100); //{ensure high enough, there is no way to limit}
                toolbar.Location = new Point(5, 25);
                toolbar.LargeButtons = true;

                string toolbarName = current.Name;
                if (Operators.CompareString(toolbarName, "AUTODESK.MAP.IM.FORMS.APPLICATIONTOOLBARTYPE.MAINADMIN", false) != 0 && toolbar.Toolbar.IsAvailable)
                {
                    response.Write("<div style='position:absolute; top:" + Conversions.ToString(topPos) + "px;left:5px;'>\r\n");
                    response.Write(toolbar.Web.GetHtmlSimple(0, 0) + "\r\n");
                    response.Write("</div>\r\n");

                    //base it to button count
                    int toolbarRowNum = 0;
                    foreach (ToolBarButton current2 in toolbar.Buttons)
                    {
                        if (current2.Visible)
                        {
                            toolbarRowNum++;
                        }
                    }
                    // Rows are floor((visible-1)/12)+1: 12 visible buttons give 1 row and 13 give
                    // 2. With 0 visible the result is floor(-1/12)+1 = 0, so the next step forces
                    // it to 1.
                    toolbarRowNum = (int)Math.Round(Math.Floor((double)(toolbarRowNum - 1) / (double)buttonsPerRow) + 1.0);
                    if (toolbarRowNum == 0)
                    {
                        toolbarRowNum = 1;
                    }

                    topPos = topPos + toolbarRowNum * 30;
                    toolbarHeights = toolbarHeights + toolbarRowNum * 30;
                }
            }
		}
		/// <summary>
		/// Chooses the Fusion toolbar from the "type" query value by case-insensitive substring:
		/// anything containing "com" gets the common toolbar, checked before "cogo", so a value
		/// containing both goes to the common toolbar. A missing value becomes "" and produces an
		/// error message with the HTML-encoded raw URL.
		/// </summary>
		internal void CreateFusionToolBar(Autodesk.Map.IM.Forms.Web.Page page)
		{
			string type = page.get_QueryString("type");
			if (string.Equals(type, null, StringComparison.InvariantCulture))
			{
				type = "";
			}

			if (Regex.IsMatch(type, "com", RegexOptions.IgnoreCase))
			{
				Application.Documents.Active.Web.CreateFusionCommonToolBar(page);
				return;
			}

			if (Regex.IsMatch(type, "cogo", RegexOptions.IgnoreCase))
			{
				Application.Documents.Active.Web.CreateFusionCogoToolBar(page);
				return;
			}

			string msg = string.Format("Error:can not find toolbar for url{0}", HtmlEncode(page.RawUrl));
			page.Write(msg);
		}
		#endregion
		#region Fusion Application Menus

		/// <summary>
		/// Writes the main menu as JSON to the application's current Page property, not to the page
		/// passed in.
		/// </summary>
		internal void CreateFusionAppMenus(Autodesk.Map.IM.Forms.Web.Page response)
		{
			this.Page.Write(this.mMainMenu.GetJsonMenu(Application.MenuFilter));
		}

		/// <summary>
		/// Writes the active document's name to the application's current Page property.
		/// </summary>
		internal void GetDocumentName(Autodesk.Map.IM.Forms.Web.Page response)
		{
			this.Page.Write(this.Application.Documents.Active.Name);
		}

		#endregion

		internal bool IsLogOutInProgress
		{
			get
			{
				return mIsLogOutInProgress;
			}
		}

        /// <summary>
        /// do log out here
        /// </summary>
        internal void DoLogOut()
        {
            // The order matters: the flag is set first, visible dialogs are closed, and mNoRefresh
            // is set before the documents close, so any Refresh called from then on queues
            // nothing. Unload and logout follow, and the server threads are stopped last.
            mIsLogOutInProgress = true;
            foreach (Dialog current in Application.Dialogs)
            {
                if (current.Web.IsVisible)
                {
                    current.Close();
				}
            }
            mNoRefresh = true;
            Application.Documents.CloseAll();
            this.Application.OnUnload();
            Application.LogOut(false);
            Server.StoppAllThreads();
        }

		/// <summary>
		/// Queues script that opens the Execute page for the Application target in the window named
		/// Application&lt;sessionId&gt;; because a window with that name already exists, the
		/// browser reloads it instead of opening a new one. Nothing is queued before the main page
		/// exists, after logout or in external mode.
		/// </summary>
		internal void Refresh()
		{
			if (IsVisible)
			{
				if ((!mNoRefresh) && (!ExternalMode))
				{
					string code = "var baseURL=(typeof(Fusion)!='undefined' && Fusion!=null)?Fusion.getFusionURL() : '';\r\n";
					code = code + "void(window.open(baseURL+'" + My.Resources.Resources.ExecutePageURL + "?Target=Application&TBSID=" + Application.SessionId + "','Application" + Application.SessionId + "'));";
					AddJavaScriptCode(code);
				}
			}
		}

		/// <summary>
		/// Completes a browser-side interaction: the GUID comes from the InteractionGuid shared
		/// value, the event is fired with the browser's value, and whatever script the handler
		/// queued is drained into the reply.
		/// </summary>
		internal void CreateInteractionEvent(Autodesk.Map.IM.Forms.Web.Page page, string eventValue)
		{
			Response response = new Response(page);

            string eventGuid = Application.SharedValues.GetValue("InteractionGuid");
			object objectValue = RuntimeHelpers.GetObjectValue(Server.GetEventSender(eventGuid));
			Server.FireEvent(eventGuid, eventValue);

			response.Write("<script type='text/javascript'language='javascript'>\r\n");
			response.Write("<!--\r\n");
			string content = JavaScriptCode;
			response.WriteLine(content);
			response.WriteLine("//-->");
            response.WriteLine("</script>");
        }

		/// <summary>
		/// Fires the EventGuid event with Value and writes the drained script. For any Target other
		/// than Data the script is the whole answer. For Data, a non-empty script means the full
		/// response is stored for CreateFeedback and replaced with "Feedback"; otherwise the reply
		/// is "NoFeedback". Any exception becomes an alert script carrying the error description.
		/// </summary>
		internal void CreateExecuteEvent(Autodesk.Map.IM.Forms.Web.Page page)
		{
			Debug.WriteLine(Strings.StrDup(80, "*"));
			Debug.WriteLine("Enter Autodesk.Map.IM.Forms.ServerWeb.ExecuteEvent");
			Debug.WriteLine(Strings.StrDup(80, "*"));
			Response response = new Response(page);
			try
			{
				ProjectData.ClearProjectError();

				string target = page.get_QueryString("Target");
				string eventGuid = page.get_QueryString("EventGuid");
				string value = page.get_QueryString("Value");
				string SelectedGuid = page.get_QueryString("SelectedGuid");

				if (Operators.CompareString(eventGuid, "", false) > 0)
				{
					object objectValue = RuntimeHelpers.GetObjectValue(Server.GetEventSender(eventGuid));
					Server.FireEvent(eventGuid, value);

				}
				string pageContent = JavaScriptCode;
				response.WriteLine(pageContent);

				Debug.WriteLine("Exit Autodesk.Map.IM.Forms.ServerWeb.ExecuteEvent");
				// Note that the debug exit line is written before this branch, so it also appears
				// for Data requests.
				if (Operators.CompareString(target, "Data", false) != 0)
				{
					return;
				}
                if (Operators.CompareString(pageContent, "", false) > 0)
				{
					this.mFeedbackResponseData = page.GetResponseData();
					page.ClearResponseData();
					page.Write("Feedback");
					return;
				}
				page.ClearResponseData();
				page.Write("NoFeedback");
			}
			catch (System.Exception exc)
			{
				ProjectData.SetProjectError(exc);
				string err = "Error !!\r\n" + Information.Err().Description;
				response.Write("alert('" + Tools.ToJava(err) + "');");
				Debug.WriteLine("Exit with Error Autodesk.Map.IM.Forms.ServerWeb.ExecuteEvent");
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// The handler named by EventGuid writes the page content itself through
		/// FireWebCustomContentEvent; the Target value is read but not used, and any exception is
		/// shown in full through the application's MessageBox.
		/// </summary>
		internal void CreateCustomContentEvent(Autodesk.Map.IM.Forms.Web.Page page)
		{
			try
			{
				string eventGuid = page.get_QueryString("EventGuid");
				string value = page.get_QueryString("Value");
				_ = page.get_QueryString("Target");

				Server.FireWebCustomContentEvent(eventGuid, value, page);
			}
			catch (System.Exception exc)
			{
				ProjectData.SetProjectError(exc);
                Application.MessageBox(exc.ToString());
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// One-shot: the stored Data response is written once and emptied, so a repeated request
		/// writes an empty string.
		/// </summary>
		internal void CreateFeedback(Autodesk.Map.IM.Forms.Web.Page page)
		{
			page.Write(this.mFeedbackResponseData);
			this.mFeedbackResponseData = "";
		}

		/// <summary>
		/// Web mode only. The Guid query value is looked up first among the application's forms,
		/// rendered through MainRender when it is a FormBase, then among dialogs, rendered through
		/// Create; when neither matches, a message box reports the failure with the current Err
		/// description if one exists.
		/// </summary>
		internal void CreateDialog(Autodesk.Map.IM.Forms.Web.Page page)
		{
			if (Server.IsWeb() == true)
			{
                string eventGuid = page.get_QueryString("Guid");
				if (this.Application.Forms.ContainsKey(eventGuid))
				{
					object objectValue = RuntimeHelpers.GetObjectValue(this.Application.Forms[eventGuid]);
					if (objectValue is FormBase)
					{
						((FormBase)objectValue).Web.MainRender(page);
					}
				}
				else
				{
                    Dialog diag = this.Application.Dialogs.ItemByGuid(eventGuid);
					if (diag != null)
					{
						diag.Web.Create(page);
					}
					else
					{
						if (Information.Err() == null)
						{
							this.Application.MsgBox("Error in ApplicationWeb.CreateDialog");
						}
						else
						{
							this.Application.MsgBox("Error in ApplicationWeb.CreateDialog\r\n" + Information.Err().Description);
						}
					}
				}
			}
		}

		/// <summary>
		/// The event sender for the Guid must be a FormBase: any other type throws
		/// InvalidCastException at the cast, and a null sender throws at form.Web.
		/// </summary>
		internal void CreateForm(Autodesk.Map.IM.Forms.Web.Page page)
		{
			if (Server.IsWeb() == true)
			{
                FormBase form = (Autodesk.Map.IM.Forms.Base.FormBase)Server.GetEventSender(page.get_QueryString("Guid"));
				form.Web.MainRender(page);
			}
		}

		#region Application Main pages/interaction

		/// <summary>
		/// Marks the application visible, names the window after the session id, and writes a
		/// two-row frameset: the application frame, sized to the toolbars plus 60 px (Fusion) or
		/// plus 65 px and the resource gap, above the document frame. Example: 60 px toolbars and a
		/// gap of 10 give a 135px row. The document list is refreshed after the markup is written.
		/// </summary>
		internal void CreateMainPage(Autodesk.Map.IM.Forms.Web.Page page)
		{
			mIsVisible = true;
			Debug.WriteLine(Strings.StrDup(80, "*"));
			Debug.WriteLine("Enter Autodesk.Map.IM.Forms.ServerWeb.MainPage");
			Debug.WriteLine(Strings.StrDup(80, "*"));
			Response response = new Response(page);
            response.Write("<script type='text/javascript' language='JavaScript'>\r\n");
            response.Write("<!--\r\n");
			response.Write("self.name='" + Application.SessionId + "';");
			response.Write("//-->\r\n");
            response.Write("</script>\r\n");
			response.Write("<title>Topobase Intranet " + Server.VersionString + "</title>\r\n");

			int Rows;
            if (this.Application.Web.WebViewerType == WebViewerType.Fusion)
            {
                Rows = GetToolbarsHeight();
                response.Write("     <frameset id='MainPage" + Application.SessionId + "' rows='" + Conversions.ToString((Rows + 60)) + "px,*' BORDER=0 \r\n");
            }
            else
            {
                Rows = GetToolbarsHeight();
                response.Write("     <frameset id='MainPage" + Application.SessionId + "' rows='" + Conversions.ToString((Rows + 65 + int.Parse(My.Resources.Resources.EmptyHeightBetweenMenuAndDocument))) + "px,*' BORDER=0 \r\n");
            }

			//onUnload for onClose
            if (this.Application.Keys.Contains("WEBFORMS"))
			{
				response.Write("      onunload=\"if ((window.event.clientY < 0) || (window.event.clientX < 0))" + "{javascript:void(window.open('" + "LogOut.aspx?TBSID=" + Application.SessionId + "&TripId=12345'," + "'LogOut" + Application.SessionId + "','toolbar=no,location=no,directories=no,status=no,menubar=no,scrollbars=no,resizable=yes,copyhistory=no, Left=20000,Top=100,Height=100,Width=200'))};\"\r\n");
			}
			response.Write("     >\r\n");
			response.Write("          <frame name='Application" + Application.SessionId + "' src='Execute.aspx?Target=Application' border=1 scrolling=no />\r\n");

			//document Frame
			response.Write("          <frame name='Document" + Application.SessionId + "' src='Execute.aspx?Target=Empty' border=1 scrolling=no />\r\n");

			response.Write("     </frameset>\r\n");
			Debug.WriteLine("Exit Autodesk.Map.IM.Forms.ServerWeb.MainPage");
			this.Application.Documents.Refresh();
		}

		/// <summary>
		/// Names the frame Map&lt;sessionId&gt;, exposes SessionId to its scripts, and calls
		/// PageLoad on the map interface by late binding with (null, args). If PageLoad throws, the
		/// exception is swallowed and MapLoad is not raised; otherwise MapLoad receives the
		/// arguments copied back from the call.
		/// </summary>
		internal void CreateMap(Autodesk.Map.IM.Forms.Web.Page page)
		{
			Debug.WriteLine(Strings.StrDup(80, "*"));
			Debug.WriteLine("Enter Autodesk.Map.IM.Forms.ServerWeb.Map");
			Debug.WriteLine(Strings.StrDup(80, "*"));

			Response response = new Response(page);
            response.Write("<script type='text/javascript' language='javascript'>\r\n");
            response.Write("<!--\r\n");
			response.Write("self.name='Map" + Application.SessionId + "';");
			response.Write("var SessionId='" + Application.SessionId + "';");
			response.Write("//-->\r\n");
            response.Write("</script>\r\n");

            try
            {
                MapInterface map = this.mApplication.MapInterface;
                WebPageLoadEventArgs pe = new WebPageLoadEventArgs();
                pe.Page = page;
                object[] args = new object[] { null, pe };
                // Only the second argument is copied back, so a PageLoad that replaces the
                // event-args object hands the new instance to MapLoad.
                bool[] copyBack = new bool[] { false, true };
                NewLateBinding.LateCall(map, null, "PageLoad", args, null, null, copyBack, true);
                if (copyBack[1]) pe = (WebPageLoadEventArgs)Conversions.ChangeType(RuntimeHelpers.GetObjectValue(args[1]), typeof(WebPageLoadEventArgs));
                OnMapLoad(pe);
            }
            catch (System.Exception ee)
            {
                ProjectData.SetProjectError(ee);
                ProjectData.ClearProjectError();
            }

			response.Write("<script type='text/javascript' language='javascript'>\r\n");
			response.Write("<!--\r\n");
			// In this frame Fire goes through FireIndirect instead of posting a form.
			response.Write("function Fire(EventGuid)\r\n");
			response.Write("{\r\n");
			response.Write("     FireIndirect(EventGuid,'');\r\n");
			response.Write("}\r\n");
			response.Write(Tools.GetFireIndirectCode(this.Application));
			response.Write("//-->\r\n");
			response.Write("</script>\r\n");

			Debug.WriteLine("Exit Autodesk.Map.IM.Forms.ServerWeb.Map");

		}

		/// <summary>
		/// Web mode only and only when documents exist. The active document is initialized lazily
		/// on its first render, with InitErrors collecting messages only during Init. A failed Init
		/// writes the collected error description instead of the document; otherwise the Fusion or
		/// standard document page is rendered.
		/// </summary>
		internal void CreateDocument(Autodesk.Map.IM.Forms.Web.Page page)
		{
			if (Server.IsWeb() == true)
			{
				if (this.Application.Documents.Count > 0)
				{
					Document doc = this.Application.Documents.Active;
					if (doc.IsInitialized == false)
					{
						this.Application.InitErrors.Clear();
						this.Application.InitErrors.Enabled = true;

						if (doc.Init(doc.Name, (IStatusDisplay)null) == false)
						{
                            Response response = new Response(page);
							response.Write(this.Application.InitErrors.Description);
							this.Application.InitErrors.Enabled = false;
							return;
						}
						else
						{
							this.Application.InitErrors.Enabled = false;
						}
					}
					if (this.Application.Web.WebViewerType == WebViewerType.Fusion)
					{
						doc.Web.CreateFusionDocument(page);
					}
					else
					{
						doc.Web.Create(page);
					}
				}
			}
		}
		/// <summary>
		/// A page that polls itself: the first request brings EventGuid in the query string, and
		/// each resubmit brings it back as a form field. The task is asked to update its status
		/// before it is read, and a posted CancelState of "1" cancels it. While not cancelled,
		/// onload resubmits the form after UpdateInterval seconds.
		/// </summary>
		internal void CreateProgressBar(Autodesk.Map.IM.Forms.Web.Page page)
		{
			Debug.WriteLine(Strings.StrDup(80, "*"));
			Debug.WriteLine("Enter Autodesk.Map.IM.Forms.ServerWeb.ProgressBar");
			Debug.WriteLine(Strings.StrDup(80, "*"));

			Response response = new Response(page);
			string sessionId = page["TBSID"];
			String eventGuid;
            // A missing form field becomes "" so the query-string fallback below is used.
            eventGuid = page.get_Form("EventGuid") ?? "";

            string sCancelState = page.get_Form("CancelState");
            if (sCancelState == null)
            {
                sCancelState = "";
            }

            if (Operators.CompareString(eventGuid, "", false) == 0)
			{
				eventGuid = page.get_QueryString("EventGuid");
			}
            // The sender must be a ProgressBarTask; any other type throws InvalidCastException,
            // and a null one throws at the next call.
            Autodesk.Map.IM.Forms.Interaction.ProgressBarTask oProgressBarTask = (Autodesk.Map.IM.Forms.Interaction.ProgressBarTask)Server.GetEventSender(eventGuid);
            oProgressBarTask.OnStatusCheck();

    
            if (Operators.CompareString(sCancelState, "1", false) == 0)
            {
                oProgressBarTask.Cancel = true;
            }

			response.Write("<body style='background-color:#ffffff' ");
			if (oProgressBarTask.Cancel == false)
			{
				response.Write(" onload=\"window.setTimeout('updateProgress()', " + Conversions.ToString((oProgressBarTask.UpdateInterval * 1000)) + ");\"");
			}
			response.Write(">\r\n");
			response.Write("<form name='_Generic' method='post' runat='server'>\r\n");
			response.Write("<input type='hidden' name='TBSID' value='" + HtmlEncode(sessionId) + "' />\r\n");
			response.Write("<input type='hidden' name='EventGuid' value='" + HtmlEncode(eventGuid) + "' />\r\n");
            // Rendered as 0 on every response, so a cancel request is sent only when
            // cancelProgress sets it to 1 before submitting.
            response.Write("<input type='hidden' name='CancelState' value=0 />\r\n");
			response.Write("<div style='position:absolute; left:5px; top:10px; font-family: verdana; font-size: 8pt;'>" + oProgressBarTask.Status + "</div>\r\n");
			response.Write("<div style='position:absolute; left:5px; top:40px;background:Gainsboro;width:400px;height:18px;'></div>\r\n");
			// The bar is 400 px wide for 100 percent, so the green part is Percentage times 4 px;
			// 37 percent gives 148 px.
			response.Write("<div style='position:absolute; left:5px; top:40px;background:Lime;width:" + Conversions.ToString((oProgressBarTask.Percentage * 4)) + "px;height:18px;'></div>\r\n");
			response.Write("<div style='position:absolute; left:200px; top:42px;color:blue;font-family: verdana; font-size: 8pt;'>" + Conversions.ToString(oProgressBarTask.Percentage) + "%</div>\r\n");
			response.Write("<br/>\r\n");
			if (oProgressBarTask.ShowCancelButton)
			{
				response.Write("<input type='button' value='" + My.Resources.Resources.sCancel + "' style='position:absolute; left:170px; top:90px;' onclick=\"javascript:cancelProgress();\" />\r\n");
			}
					
			response.Write("</form>\r\n");
			response.Write("<script type='text/javascript' language='javascript'>\r\n");
			response.Write("<!--\r\n");
			response.Write("document.body.style.border='none';\r\n");
			response.Write("document.title='" + My.Resources.Resources.ProgressbarPlsWait + "';\r\n");
			response.Write("function updateProgress()\r\n");
			response.Write("{\r\n");
			response.Write(" window.document._Generic.submit();\r\n");
			response.Write("}\r\n");
			response.Write("function cancelProgress()\r\n");
			response.Write("{\r\n");
			response.Write(" window.document._Generic.CancelState.value=1;\r\n");
			response.Write(" window.document._Generic.submit();\r\n");
			response.Write("}\r\n");

			// Script queued by the task is drained here; a cancelled task also closes the window
			// after that script runs.
			response.WriteLine(JavaScriptCode);
			if (oProgressBarTask.Cancel)
			{
				response.Write("self.close();\r\n");
			}
			response.Write("//-->\r\n");
			response.Write("</script>\r\n");
			response.Write("</body>\r\n");

			Debug.WriteLine("Exit Autodesk.Map.IM.Forms.ServerWeb.ProgressBar");
		}

		/// <summary>
		/// Does nothing while no documents exist; otherwise the active document renders its fly-in.
		/// </summary>
		internal void CreateDocumentFlyIn(Autodesk.Map.IM.Forms.Web.Page page)
		{
			if (mApplication.Documents.Count > 0)
			{
				mApplication.Documents.Active.Web.CreateFlyIn(page);
			}
		}

		/// <summary>
		/// Toolbar frame of the active document. workButton calls unworkButton in every sibling
		/// frame of the parent before highlighting the new button, so at most one button is
		/// highlighted across all frames. The Fusion layout adds a title before the toolbar.
		/// </summary>
		internal void CreateDocumentToolBar(Autodesk.Map.IM.Forms.Web.Page page)
		{
			Debug.WriteLine(Strings.StrDup(80, "*"));
			Debug.WriteLine("Enter Autodesk.Map.IM.Forms.ServerWeb.DocumentToolBar");
			Debug.WriteLine(Strings.StrDup(80, "*"));

			Response response = new Response(page);
			Document doc = mApplication.Documents.Active;

			response.WriteLine("<script type='text/javascript' language='javascript'>");
            response.WriteLine("<!--");
            response.WriteLine("var workingButton = null;");
            response.WriteLine("function unworkButton(){");
            response.WriteLine("  if(workingButton){");
            response.WriteLine("    var buttonToUnwork = workingButton;");
            response.WriteLine("    workingButton = null;");
            response.WriteLine("    buttonToUnwork.style.backgroundColor='transparent';");
            response.WriteLine("    buttonToUnwork.style.borderColor='transparent';");
            response.WriteLine("  }");
            response.WriteLine("}");
            response.WriteLine("function workButton(buttonToWork){");
            response.WriteLine("  if(window.parent != null){");
            response.WriteLine("    var frameCount = window.parent.frames.length;" );
            response.WriteLine("    for(var frameIndex = 0; frameIndex < frameCount; frameIndex++){");
            response.WriteLine("      var frame = window.parent.frames[frameIndex];");
            response.WriteLine("      if(frame.unworkButton){");
            response.WriteLine("        frame.unworkButton();");
            response.WriteLine("      }");
            response.WriteLine("    }");
            response.WriteLine("  }");
            response.WriteLine("  workingButton = buttonToWork;");
            response.WriteLine("  workingButton.style.backgroundColor='#DCDCDC';");
            response.WriteLine("  workingButton.style.borderColor='#A0A0A0';");
            response.WriteLine("}");
			response.Write("//-->\r\n");
			response.Write("</script>\r\n");
            response.Write("<body style='margin-left:5;margin-top:0;margin-right:0;margin-bottom:0;'  " +
				           "onkeypress='javascript:ToolBarKeyPress(event)'>\r\n");
			if (this.Application.Web.WebViewerType == WebViewerType.Fusion)
			{
				response.Write("<div>" +
					           "<div  style='font-family: verdana; font-size: 8pt;float:left;padding-left:4px; font-weight:bold'>" +
					           My.Resources.Resources.FusionExplorerTitle + ":&nbsp"+
                               "</div>" +
                               "<div style='float:left'>");
				doc.Web.CreateToolBar(page);
				response.Write("</div></div>");
			}
			else
			{
				doc.Web.CreateToolBar(page);
			}

			response.WriteLine("<script type='text/javascript' language='javascript'>");
			response.WriteLine("<!--");
			// Hiding the source means suppressing the right-click menu for this frame.
			if (Application.Web.IsSourceHidden)
			{
				response.WriteLine("document.oncontextmenu=new Function('return false');");
			}
			// Disabling lays a translucent screen-sized cover above the toolbar and hides
			// scrolling; enabling removes it. The checks on the existing cover keep at most one in
			// place.
			response.WriteLine("function UpdateToolbarState(enabled)");
            response.WriteLine("{");
            response.WriteLine("    var coverID = '__TB_TOOLBAR_DISABLE_COVER__';");
            response.WriteLine("    var cover = document.getElementById(coverID);");
            response.WriteLine("    if (enabled && cover != null)");
            response.WriteLine("    {");
            response.WriteLine("        cover.parentNode.removeChild(cover);");
            response.WriteLine("        document.body.style.overflow = '';");
            response.WriteLine("    }");
            response.WriteLine("    else if (!enabled && cover == null)");
            response.WriteLine("    {");
            response.WriteLine("        var cover = document.createElement('div');");
            response.WriteLine("        cover.id  = coverID;");
            response.WriteLine("        cover.style.position   = 'absolute';");
            response.WriteLine("        cover.style.left       = '0px';");
            response.WriteLine("        cover.style.top        = '0px';");
            response.WriteLine("        cover.style.width      = screen.width  + 'px';");
            response.WriteLine("        cover.style.height     = screen.height + 'px';");
            response.WriteLine("        cover.style.background = 'black';");
            response.WriteLine("        cover.style.opacity    = 0.2");
            response.WriteLine("        cover.style.filter     = 'alpha(opacity=20)';");
            response.WriteLine("        cover.style.zIndex     = 20000;");
            response.WriteLine("        cover.style.cursor     = 'not-allowed';");
            response.WriteLine("");
            response.WriteLine("        document.body.appendChild(cover);");
            response.WriteLine("        document.body.style.overflow = 'hidden';");
            response.WriteLine("    }");
            response.WriteLine("}");
			response.WriteLine("function Fire(EventGuid)");
			response.WriteLine("{");
			response.WriteLine("     FireIndirect(EventGuid,'');");
			response.WriteLine("}");
			response.Write(Tools.GetFireIndirectCode(this.Application));
			// Forwards key presses to the map frame, in the same way as AppKeyPress in the
			// application frame.
			response.Write("function ToolBarKeyPress(e)\r\n");
			response.Write("{\r\n");
            response.Write("    var MainWindow=window.open('','Main" + this.Application.SessionId + "');");
            response.Write("    var mapFrame=MainWindow.frames[1];");
			response.Write("    mapFrame.TB_OnKeyPress(e);\r\n");
			response.Write("}\r\n");
			response.Write("//-->\r\n");
			response.Write("</script>\r\n");

			response.Write("</body>\r\n");

			Debug.WriteLine("Exit Autodesk.Map.IM.Forms.ServerWeb.DocumentToolBar");
		}
		#endregion

        /// <summary>
        /// Queues script that opens the download page in a window named w plus a GUID without
        /// dashes, so every download gets its own window. Both names are escaped with Tools.ToJava
        /// because they go inside a JavaScript string literal.
        /// </summary>
        public void DownloadFile(string serverFilename, string clientFilename)
        {
            string newId = Guid.NewGuid().ToString();

            //remove "-"
            newId = newId.Replace("-", "");
            serverFilename = Tools.ToJava(serverFilename);
            clientFilename = Tools.ToJava(clientFilename);
            this.AddJavaScriptCode("window.open('Download.aspx?ServerFileName=" + serverFilename + "&ClientFileName=" + clientFilename + "','w" + newId + "');");
        }

		/// <summary>
		/// Only the latest call is kept; a later call overwrites both values before they are read.
		/// </summary>
		public void SendMessage(string targetClientName, string message)
		{
			mMessageTarget = targetClientName;
			mMessageBody = message;
		}
		internal string GetMessageBody()
		{
			var ret = mMessageBody;
			return ret;
		}

		/// <summary>
		/// Clears the target on read, so the message counts as pending only until this is called
		/// once; the body is kept.
		/// </summary>
		internal string GetMessageTarget()
		{
			string result = mMessageTarget;
			mMessageTarget = "";
			return result;
		}

		public bool IsSourceHidden
		{
			
			get
			{
				return mIsSourceHidden;
			}
		}

		public bool ShowSource
		{
			get
			{
				return !(mIsSourceHidden);
			}
			set
			{
				mIsSourceHidden = ! (value);
			}
		}
			
		/// <summary>
		/// Queues a prompt whose answer the browser sends back through FireIndirect under the
		/// interaction's GUID, then waits in Run for that reply. The entered value is returned when
		/// Run reports success, otherwise "". The title argument is not used.
		/// </summary>
		internal string InputBox(string prompt, string title, string defaultResponse)
		{
			string result;
			Autodesk.Map.IM.Forms.Web.Interaction interact = new Autodesk.Map.IM.Forms.Web.Interaction();
			string code = "    var Param=prompt('" + Tools.ToJava(prompt) + "','" + Tools.ToJava(defaultResponse) + "');\r\n";
			code = code + "    FireIndirect('" + interact.Guid + "',Param);self.focus();";
			this.AddJavaScriptCode(code);
			if (interact.Run())
			{
				result = interact.Value();
			}
			else
			{
				result = "";
			}
			return result;
		}
		/// <summary>
		/// The browser's confirm result is sent back as text; only an exact "true" counts as
		/// confirmed, and a failed interaction also returns false.
		/// </summary>
		internal bool ConfirmBox(string prompt, string title)
		{
			bool result;
			Autodesk.Map.IM.Forms.Web.Interaction interact = new Autodesk.Map.IM.Forms.Web.Interaction();
			string code = "    var Param=confirm('" + Tools.ToJava(prompt) + "');\r\n";
			code = code + "    FireIndirect('" + interact.Guid + "',Param);self.focus();";
			this.AddJavaScriptCode(code);
			if (interact.Run())
			{

                result = string.Equals(interact.Value(), "true", StringComparison.InvariantCulture);
			}
			else
			{
				result = false;
			}
			return result;
		}

		public Autodesk.Map.IM.Forms.Web.Page Page
		{
			get
			{
				var ret = this.Application.Page;
				return ret;
			}
		}


		public bool ExternalMode
		{
			get
			{
				return mExternalMode;
			}
		}

		/// <summary>
		/// Write-only internal counterpart of the read-only ExternalMode property.
		/// </summary>
		internal bool SetExternalMode
		{
			set
			{
				mExternalMode = value;
			}
		}

		internal string BackColorForm
		{
			get
			{
                const string backColorForm = "#F0F0F0";
                return backColorForm;
			}
		}

		/// <summary>
		/// True while the server has an active interaction thread, for example while InputBox or
		/// ConfirmBox is waiting for a reply.
		/// </summary>
		public bool IsInteractionActive
		{
			get
			{
                return Server.ActiveInteractionThread != null;
			}
		}

		/// <summary>
		/// Thin wrapper over System.Web.HttpUtility.HtmlEncode, used here for the raw URL and
		/// hidden-field values.
		/// </summary>
		public string HtmlEncode(string value)
		{
			return System.Web.HttpUtility.HtmlEncode(value);
		}
		/// <summary>
		/// Thin wrapper over System.Web.HttpUtility.UrlEncode for callers building query strings.
		/// </summary>
		public string UrlEncode(string value)
		{
			return System.Web.HttpUtility.UrlEncode(value);
		}
	}
}
