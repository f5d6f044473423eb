/*
 * Renders a fly-in panel as a full HTML body on each request and runs one postback round trip. It
 * first reads the posted event guid and value from hidden fields. It then lets only the control
 * that raised the event write its posted values to its data source. Next it either fires the event
 * or shows the collected binding errors. Finally it writes the form, the child controls and the
 * client script that posts the next event. Script queued through AddJavaScriptCode builds up in
 * the m-fields and is written at the end of MainRender, where reading JavaScriptCode empties the
 * queue. PageLoading is raised before any markup is written and PageLoad after the main script
 * block.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.My;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms.Ui.Web
{
    public class FlyInBase : ContainerControl, IFlyInBase
    {
        //Web Controls & Events
        private Autodesk.Map.IM.Forms.Base.FlyInBase mOwner = null;
        private Boolean mIsLoaded = false;
        /// <summary>
        /// Numbers the wrapper functions made by protected AddJavaScriptCode calls. It is reset to
        /// 0 by each read of JavaScriptCode, so numbering starts at tb__Auto__1 again on every
        /// render.
        /// </summary>
        private Int32 mJavaScriptFunctionCount = 0;
        /// <summary>
        /// Queued function definitions and raw code. It is emitted after mJavaScriptCodeHead and
        /// cleared when JavaScriptCode is read.
        /// </summary>
        private String mJavaScriptCode = "";
        /// <summary>
        /// Calls to the tb__Auto__N wrappers. They are emitted before every queued definition and
        /// raw snippet.
        /// </summary>
        private String mJavaScriptCodeHead = "";
        public event WebPageLoadEventHandler PageLoading;
        public event WebPageLoadEventHandler PageLoad;
        /// <summary>
        /// One args instance is reused across renders. Its Page is reassigned in each MainRender
        /// before either event is raised.
        /// </summary>
        private WebPageLoadEventArgs mPageLoagEventArgs = new WebPageLoadEventArgs();


        internal FlyInBase(Autodesk.Map.IM.Forms.Base.FlyInBase owner)
            : base(owner)
        {
            mOwner = owner;
        }

        /// <summary>
        /// The order of steps matters. The submit guid must be stored before bindings are
        /// collected. Children must run PreRender before bindings sync or events fire. The event or
        /// error message must be handled before PageLoading and any markup is written.
        /// </summary>
        internal void MainRender(Page page)
        {
            System.Diagnostics.Debug.WriteLine(Strings.StrDup(80, "*"));
            System.Diagnostics.Debug.WriteLine("Enter FlyInBase.Create");
            System.Diagnostics.Debug.WriteLine(Strings.StrDup(80, "*"));

            Response response = new Response(page);
            string mWebCtrlEvent_GUID;
            string mWebCtrlEvent_Value;
            string javaScript = "";
            if (mIsLoaded == false)
            {
                mIsLoaded = true;
            }

            //Event handling
            mWebCtrlEvent_GUID = page.get_Form("TBG_EventGuid");
            mWebCtrlEvent_Value = page.get_Form("TBG_EventValue");

            // This must come before CollectDataBindingErrors, which only syncs the child whose
            // guid matches the one stored here.
            EnableControlsToUpdateDataSourceMembers(mWebCtrlEvent_GUID);

            // Children read their posted values here, before their bindings are written back and
            // before any event handler runs.
            base.PreRender(page);
            base.PreRenderEvents(page);

            var messageBuilder = string.Empty;

            // An empty messageBuilder afterwards means no binding write failed.
            CollectDataBindingErrors(ref messageBuilder);

            // A posted event is fired only when every binding write succeeded. For example, with
            // guid "x" posted and one binding throwing "Invalid value", the event is skipped and
            // the box shows "Invalid value\r\n". With no guid posted, any error is still shown.
            if ((!string.IsNullOrEmpty(mWebCtrlEvent_GUID) & string.IsNullOrEmpty(messageBuilder)))
            {
                Server.FireEvent(mWebCtrlEvent_GUID, mWebCtrlEvent_Value);
            }
            else if (!string.IsNullOrEmpty(messageBuilder))
            {
                this.Application.MessageBox(messageBuilder);
            }

            //End of event handling

            mPageLoagEventArgs.Page = page;
            Server.RaiseEv(PageLoading, this, mPageLoagEventArgs);

            // The body id is the owner's guid. The context-menu handlers are added only for
            // supported browsers, matching the condition under which checkContextMenu itself is
            // emitted further down.
            response.Write(string.Format("<body id='{0}' style='background-color:#ffffff'", Owner.Guid));

            if (Application.Web.Browser != Forms.BrowserType.NotSupported)
            {
                response.Write(" onmousedown='javascript:checkContextMenu(event,\"onmousedown\")'");
                response.Write(" onclick='javascript:checkContextMenu(event,\"onclick\")'");
            }

            // FlyInKeyPress is always emitted below, so this handler is written unconditionally.
            response.Write(" onkeypress='javascript:FlyInKeyPress(event)'");
            response.Write(">\r\n");

            // The form name _Generic is what the emitted Fire, FireWithValue and tab scripts
            // address as window.document._Generic.
            response.Write("<form name='_Generic' method='post' runat='server'>\r\n");
            // The session id and the owner guid go back with every submit.
            response.Write("<input type='hidden' name='TBSID' value='" + Application.SessionId + "' />\r\n");
            response.Write("<input type='hidden' name='TBG_Guid' value='" + mOwner.Guid + "' />\r\n");
            response.Write("<input type='hidden' name='TBG_EventGuid' value='' />\r\n");
            response.Write("<input type='hidden' name='TBG_EventValue' value='' />\r\n");


            // DivWait is visible and DivForm hidden until the closing script swaps them, so the
            // user sees the loading text until the whole body has been parsed. Fire swaps them
            // back before it submits.
            response.Write("<div id='DivWait' style='visibility:visible; position:absolute; left:10px; top:10px;'><b style='font-family:Verdana, Arial; font-size:xx-small'>" + My.Resources.Resources.Loading + "</b></div>\r\n");
            response.Write("<div id='DivForm' style='visibility:hidden;'>\r\n");

            // The width is always forced to 250 pixels and the height is kept, before children
            // render against that size.
            mOwner.Size = new Size(250, mOwner.Size.Height);

            // Child controls render inside DivForm.
            base.Render(page);

            response.Write("</div>\r\n");
            response.Write("</form>");

            response.WriteLine("<script type='text/javascript'>");
            response.WriteLine("<!--");
            // The window is named 'w' plus the owner guid, the same name Refresh uses to find this
            // window again.
            response.WriteLine("self.name='w" + Owner.Guid + "'");

            if (Application.Web.IsSourceHidden)
                response.WriteLine("document.oncontextmenu=new Function('return false');");

            response.WriteLine("var SessionId='" + Application.SessionId + "';");

            response.WriteLine(javaScript);

            // Scrollable controls register their ids. SaveScrolls copies each control's scrollLeft
            // and scrollTop into the elements named id+'ScrollLeft' and id+'ScrollTop' so the
            // values are posted. RestoreScroll puts given values back. The null checks skip
            // controls missing from the page, but the hidden elements are assumed to exist.
            response.WriteLine("var scrollableControlIDs = new Array();");
            response.WriteLine("function RegisterScrollableControl(id){scrollableControlIDs.push(id);}");
            response.WriteLine("function SaveScrolls(){");
            response.WriteLine("if (scrollableControlIDs.length > 0){");
            response.WriteLine("for (var i = 0; i < scrollableControlIDs.length; ++i){");
            response.WriteLine("var id = scrollableControlIDs[i];");
            response.WriteLine("var c = document.getElementById(id);");
            response.WriteLine("var h = document.getElementById(id + 'ScrollLeft');");
            response.WriteLine("var v = document.getElementById(id + 'ScrollTop');");
            response.WriteLine("if (c!= null && c.scrollLeft != null) h.value = c.scrollLeft;");
            response.WriteLine("if (c!= null && c.scrollTop != null) v.value = c.scrollTop;}}}");
            response.WriteLine("function RestoreScroll(id, left, top){");
            response.WriteLine("var c = document.getElementById(id);");
            response.WriteLine("var h = document.getElementById(id + 'ScrollLeft');");
            response.WriteLine("var v = document.getElementById(id + 'ScrollTop');");
            response.WriteLine("if (c!= null && c.scrollLeft != null) c.scrollLeft=left;");
            response.WriteLine("if (c!= null && c.scrollTop != null) c.scrollTop=top;}");

            // This runs while the script block is still open, so anything children write here
            // lands inside it.
            base.PostRender(page);

            // Fire shows the wait text, stores the event guid, saves scroll positions and posts
            // the form. FireWithValue does the same and also sets TBG_EventValue.
            response.Write("function Fire(Guid)\r\n");
            response.Write("{\r\n");
            response.Write("    document.getElementById('DivWait').style.visibility='visible';\r\n");
            response.Write("    document.getElementById('DivForm').style.visibility='hidden';\r\n");
            response.Write("    window.document._Generic.TBG_EventGuid.value=Guid;\r\n");
            response.Write("    SaveScrolls();\r\n");
            response.Write("    window.document._Generic.submit();\r\n");
            response.Write("}\r\n");

            response.Write("function FireWithValue(Guid,Param)\r\n");
            response.Write("{\r\n");
            response.Write("    document.getElementById('DivWait').style.visibility='visible';\r\n");
            response.Write("    document.getElementById('DivForm').style.visibility='hidden';\r\n");
            response.Write("    window.document._Generic.TBG_EventGuid.value=Guid;\r\n");
            response.Write("    window.document._Generic.TBG_EventValue.value=Param;\r\n");
            response.Write("    SaveScrolls();\r\n");
            response.Write("    window.document._Generic.submit();\r\n");
            response.Write("}\r\n");

            // cssdropdown is a global expected on the page. The menu is cleared on a mousedown
            // whose target has no text, or on a click inside the open menu's parent element.
            if (Application.Web.Browser != Forms.BrowserType.NotSupported)
            {
                response.Write("function checkContextMenu(e,action)\r\n");
                response.Write("{\r\n");
                response.Write("    if(cssdropdown.dropmenuobj!=null)\r\n");
                response.Write("    {\r\n");
                response.Write("        if(action=='onmousedown')\r\n");
                response.Write("        {\r\n");
                response.Write("            if(e.target.text==null)\r\n");
                response.Write("                cssdropdown.clearmenu();\r\n");
                response.Write("        }\r\n");
                response.Write("        else\r\n");
                response.Write("        {\r\n");
                response.Write("                if(e.target.parentNode.id!=null && cssdropdown.dropmenuobj.id==e.target.parentNode.id)\r\n");
                response.Write("                    cssdropdown.clearmenu();\r\n");
                response.Write("        }\r\n");
                response.Write("    }\r\n");
                response.Write("}\r\n");
            }

            // Keys typed into INPUT elements stay local. Other keys go to TB_OnKeyPress in the
            // second frame of the main window, found by the name 'Main' plus the session id.
            response.Write("function FlyInKeyPress(e)\r\n");
            response.Write("{\r\n");
            response.Write("    if (e.target.tagName == 'INPUT') return;\r\n");
            response.Write("    var MainWindow=window.open('','Main" + Application.SessionId + "');\r\n");
            response.Write("    var mapFrame=MainWindow.frames[1];\r\n");
            response.Write("    mapFrame.TB_OnKeyPress(e);\r\n");
            response.Write("}\r\n");

            response.WriteLine(Tools.GetFireIndirectCode(Application));

            // This is the last statement of the main script, so the form is shown only after all
            // of the script above has been defined.
            response.Write("    document.getElementById('DivForm').style.visibility='visible';\r\n");
            response.Write("    document.getElementById('DivWait').style.visibility='hidden';\r\n");
            response.Write("//-->\r\n");
            response.Write("</script>\r\n");

            Server.RaiseEv(PageLoad, this, mPageLoagEventArgs);

            // When the application has script waiting, an extra block calls FireIndirect with
            // empty arguments.
            if (Application.Web.JavaScriptCodeAvailable())
            {
                response.WriteLine("<script type='text/javascript'>");
                response.WriteLine("<!--");
                response.WriteLine("   FireIndirect('','');");
                response.WriteLine("//-->");
                response.WriteLine("</script>");
            }

            // Reading JavaScriptCode empties the queue, so it is read exactly once. Code queued by
            // PageLoad handlers is included because the read happens after PageLoad.
            string javaScriptCode = JavaScriptCode;
            if (javaScriptCode != "")
            {
                response.WriteLine("<script type='text/javascript'>");
                response.WriteLine("<!--");
                response.WriteLine(javaScriptCode);
                response.WriteLine("//-->");
                response.WriteLine("</script>");
            }

            response.Write("</body>");

            System.Diagnostics.Debug.WriteLine("Exit FlyInBase");
        }

        /// <summary>
        /// Code queued through this overload is always wrapped as a protected block.
        /// </summary>
        public void AddJavaScriptCode(string Code)
        {
            AddJavaScriptCode(Code, true);
        }

        /// <summary>
        /// A protected block goes into its own numbered function, and a call to it goes into the
        /// head. For example, adding A, then raw R, then B gives
        /// "tb__Auto__1();\r\ntb__Auto__2();\r\n" followed by the definitions of A and B and then
        /// R. Because the head comes first and JavaScript hoists function declarations, every
        /// protected block runs before any raw code, whatever the order of the calls. Code with a
        /// top-level return or local var names needs the protected form.
        /// </summary>
        public void AddJavaScriptCode(string Code, bool protectedCodeBlock)
        {
            if (protectedCodeBlock)
            {
                mJavaScriptFunctionCount = mJavaScriptFunctionCount + 1;
                mJavaScriptCodeHead = mJavaScriptCodeHead + "tb__Auto__" + Conversions.ToString(mJavaScriptFunctionCount) + "();\r\n";
                mJavaScriptCode = mJavaScriptCode + "function tb__Auto__" + Conversions.ToString(mJavaScriptFunctionCount) + "(){\r\n";
                mJavaScriptCode = mJavaScriptCode + Code + "\r\n";
                mJavaScriptCode = mJavaScriptCode + "}\r\n";
            }
            else
            {
                mJavaScriptCode = mJavaScriptCode + Code + "\r\n";
            }
        }

        /// <summary>
        /// This read is destructive. It returns head plus code and resets both strings and the
        /// counter, so a second read in the same render returns "".
        /// </summary>
        internal String JavaScriptCode
        {
            get
            {
                string tmpStr = mJavaScriptCodeHead + mJavaScriptCode;
                mJavaScriptCode = "";
                mJavaScriptCodeHead = "";
                mJavaScriptFunctionCount = 0;
                return tmpStr;
            }
        }

        /// <summary>
        /// Queues script that runs at most once per page, guarded by the TBWebPageVar flag. It
        /// reaches the window named 'w' plus the guid. If that window has Fire, it calls Fire(''),
        /// which resubmits with an empty event guid so the fly-in re-renders without firing an
        /// event. Otherwise the window is closed, which covers the case where window.open created a
        /// new off-screen window because none by that name existed.
        /// </summary>
        public void Refresh()
        {
            string js;
            js = "if(window.TBWebPageVar.w" + mOwner.Guid + ") return;\r\n";
            js = js + " var win=window.open('','w" + mOwner.Guid + "','top=5000,left=5000');\r\n";
            js = js + "if (win!=null){\r\n";
            js = js + "if (typeof(win.Fire) != 'undefined' && win.Fire != null) win.Fire('');\r\n";
            js = js + " else win.close();\r\n";
            js = js + "}\r\n";
            js = js + "window.TBWebPageVar.w" + mOwner.Guid + " = true;\r\n";
            Application.Web.AddJavaScriptCode(js);
        }

        /// <summary>
        /// Holds the guid posted in TBG_EventGuid for the current request. It may be null or empty
        /// when no event was posted.
        /// </summary>
        private string mSubmitControlGuid;

        /// <summary>
        /// Only the bound control that raised the posted event, and is its data-bindings submit
        /// control, writes its values back to its data source.
        /// </summary>
        private void EnableControlsToUpdateDataSourceMembers(string eventGuid)
        {
            mSubmitControlGuid = eventGuid;
        }

        /// <summary>
        /// Writes the posted values of the enabled submit control to its data source and appends
        /// the message of each failing binding, one per line.
        /// </summary>
        private void CollectDataBindingErrors(ref string messageBuilder)
        {
            // Only direct children of Owner.Controls are checked. A failing write is caught, so
            // the remaining children are still processed and each failure adds one line.
            foreach (Autodesk.Map.IM.Forms.Control child in Owner.Controls)
            {
                if (child is IBindable bindable && bindable.IsDataBindingsSubmitControl && child.Guid == mSubmitControlGuid)
                {
                    try
                    {
                        bindable.SynchronizeDataSourceMembersWithControlMembers(SynchronizationDirection.ControlMemberToDataSourceMember);
                    }
                    catch (System.Exception ex)
                    {
                        messageBuilder += ex.Message + "\r\n";
                    }
                }
            }
        }
    }
}
