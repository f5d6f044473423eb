using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// The web view of a dialog (<see cref="Dialog.Web"/>): its page (the posted event fired, then
    /// the post-back form with the dialog's web controls at their places), the script queued for
    /// that page, and the refresh of its window.
    /// </summary>
    public class DialogWeb
    {
        private readonly Dialog mDialog;
        private bool mIsVisible;
        private string mJavaScriptCodeHead = "";
        private string mJavaScriptCode = "";
        private int mJavaScriptFunctionCount;

        internal DialogWeb(Dialog dialog)
        {
            mDialog = dialog;
        }

        /// <summary>
        /// True once the dialog's page has been written, until the dialog closes.
        /// </summary>
        public bool IsVisible => mIsVisible;

        internal void SetInvisible()
        {
            mIsVisible = false;
        }

        /// <summary>
        /// The client script that opens the dialog's context menu at the clicked button, as a
        /// tool bar's drop-down buttons open theirs.
        /// </summary>
        public string FormContextHandlerCode => "mnu_" + mDialog.ContextMenu.Guid + (mDialog.ApplicationObject.Web.Browser == BrowserType.InternetExplorer
            ? "_Show(this,event,event.button,event.clientX,event.clientY);"
            : "_Show(this,event,event.button,event.pageX,event.pageY);");

        /// <summary>
        /// Queues script for the dialog's next page; a protected block runs in a function of its
        /// own, called from the head, as the fly-ins do.
        /// </summary>
        public void AddJavaScriptCode(string code, bool protectedCodeBlock)
        {
            if (protectedCodeBlock)
            {
                mJavaScriptFunctionCount++;
                string name = "tb__Auto__" + mJavaScriptFunctionCount;
                mJavaScriptCodeHead += name + "();\r\n";
                mJavaScriptCode += "function " + name + "(){\r\n" + code + "\r\n}\r\n";
            }
            else
            {
                mJavaScriptCode += code + "\r\n";
            }
        }

        /// <summary>
        /// Writes the dialog's page. Posted values reach the controls and the posted event fires
        /// before any markup is written, so changes made by handlers reach this page.
        /// </summary>
        internal void Create(Page page)
        {
            string eventGuid = page.get_Form("TBG_EventGuid");
            string eventValue = page.get_Form("TBG_EventValue");

            var preRender = new PreRenderEventArgs { Page = page };
            foreach (DialogControls.Control control in mDialog.Controls)
            {
                if (control.SupportsWeb)
                {
                    control.TBOnPreRender(preRender);
                    control.TBOnPreRenderEvents(preRender);
                }
            }
            if (!string.IsNullOrEmpty(eventGuid))
            {
                Server.FireEvent(eventGuid, eventValue);
            }

            var html = new Stream();
            foreach (DialogControls.Control control in mDialog.Controls)
            {
                if (control.SupportsWeb)
                {
                    control.TBOnRender(new RenderEventArgs { x = control.Left, y = control.Top, Stream = html, Page = page });
                }
            }
            var postRender = new PostRenderEventArgs { Stream = html, Page = page };
            foreach (DialogControls.Control control in mDialog.Controls)
            {
                if (control.SupportsWeb)
                {
                    control.TBOnPostRender(postRender);
                }
            }

            page.WriteLine("<body id='" + mDialog.Guid + "' style='background-color:#ffffff'>");
            page.WriteLine("<form name='_Generic' method='post'>");
            page.WriteLine("<input type='hidden' name='TBSID' value='" + mDialog.ApplicationObject.SessionId + "' />");
            page.WriteLine("<input type='hidden' name='TBG_Guid' value='" + mDialog.Guid + "' />");
            page.WriteLine("<input type='hidden' name='TBG_EventGuid' value='' />");
            page.WriteLine("<input type='hidden' name='TBG_EventValue' value='' />");
            page.WriteLine("<input type='hidden' name='TBG_ActiveControl' value='' />");
            page.Write(html.ToString());
            page.WriteLine("</form>");
            page.WriteLine("<script type='text/javascript'>");
            page.WriteLine("function Fire(Guid){window.document._Generic.TBG_EventGuid.value=Guid;window.document._Generic.submit();}");
            page.WriteLine("function FireWithValue(Guid,Param){window.document._Generic.TBG_EventGuid.value=Guid;window.document._Generic.TBG_EventValue.value=Param;window.document._Generic.submit();}");
            page.Write(mJavaScriptCodeHead + mJavaScriptCode);
            mJavaScriptCodeHead = "";
            mJavaScriptCode = "";
            mJavaScriptFunctionCount = 0;
            page.WriteLine("</script>");
            page.WriteLine("</body>");
            mIsVisible = true;
        }

        /// <summary>
        /// Queues script on the application's page that posts the dialog's window back (an empty
        /// event), so it is written anew; a window without a page is closed.
        /// </summary>
        public void Refresh()
        {
            string js = "var win=window.open('','w" + mDialog.Guid + "','top=5000,left=5000');\r\n";
            js += "if (win!=null){\r\n";
            js += "if (typeof(win.Fire) != 'undefined' && win.Fire != null) win.Fire('');\r\n";
            js += " else win.close();\r\n";
            js += "}\r\n";
            mDialog.ApplicationObject.Web.AddJavaScriptCode(js);
        }
    }
}
