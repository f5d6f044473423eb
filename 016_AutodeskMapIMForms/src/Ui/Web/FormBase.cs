using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms.Ui.Web
{
    /// <summary>
    /// Web view of a form (Base.FormBase): MainRender fires the event that the page posted, then
    /// writes the page body with the post-back form, the form's controls and the Fire scripts
    /// that post an event back.
    /// </summary>
    public class FormBase : ContainerControl, IFormBase
    {
        private readonly Autodesk.Map.IM.Forms.Base.FormBase mOwner;

        internal FormBase(Autodesk.Map.IM.Forms.Base.FormBase owner) : base(owner)
        {
            mOwner = owner;
        }

        public void ReLayoutUnderHiPPI()
        {
        }

        private readonly System.Text.StringBuilder mJavaScriptCode = new System.Text.StringBuilder();
        private int mJavaScriptFunctionCount;

        /// <summary>
        /// Queues script for the form's next page; a protected block runs in a function of its own,
        /// as the application's scripts do.
        /// </summary>
        public void AddJavaScriptCode(string code, bool protectedCodeBlock)
        {
            if (protectedCodeBlock)
            {
                mJavaScriptFunctionCount++;
                string name = "tb__Form__" + mJavaScriptFunctionCount;
                mJavaScriptCode.Append("function " + name + "(){\r\n" + code + "\r\n}\r\n" + name + "();\r\n");
            }
            else
            {
                mJavaScriptCode.Append(code + "\r\n");
            }
        }

        internal void MainRender(Page page)
        {
            string eventGuid = page.get_Form("TBG_EventGuid");
            string eventValue = page.get_Form("TBG_EventValue");

            PreRender(page);
            PreRenderEvents(page);
            if (!string.IsNullOrEmpty(eventGuid))
            {
                Server.FireEvent(eventGuid, eventValue);
            }

            page.WriteLine("<body id='" + mOwner.Guid + "'>");
            page.WriteLine("<form name='_Generic' method='post'>");
            page.WriteLine("<input type='hidden' name='TBSID' value='" + mOwner.Application.SessionId + "' />");
            page.WriteLine("<input type='hidden' name='TBG_Guid' value='" + mOwner.Guid + "' />");
            page.WriteLine("<input type='hidden' name='TBG_EventGuid' value='' />");
            page.WriteLine("<input type='hidden' name='TBG_EventValue' value='' />");
            Render(page);
            page.WriteLine("</form>");
            page.WriteLine("<script type='text/javascript'>");
            page.WriteLine("function Fire(Guid){window.document._Generic.TBG_EventGuid.value=Guid;window.document._Generic.submit();}");
            page.WriteLine("function FireWithValue(Guid,Param){window.document._Generic.TBG_EventGuid.value=Guid;window.document._Generic.TBG_EventValue.value=Param;window.document._Generic.submit();}");
            PostRender(page);
            page.Write(mJavaScriptCode.ToString());
            mJavaScriptCode.Length = 0;
            page.WriteLine("</script>");
            page.WriteLine("</body>");
        }
    }
}
