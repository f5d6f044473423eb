using System;
using System.Drawing;
using Autodesk.Map.IM.Forms.FlyIns;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// The web view of a document: the document page (toolbar frame over fly-in frame), its
    /// toolbars and the one exclusive fly-in the fly-in frame shows.
    /// </summary>
    public class DocumentWeb
    {
        private readonly Document mDocument;
        private DocumentFlyIn mCurrentExclusiveFlyIn;

        internal DocumentWeb(Document document)
        {
            mDocument = document;
        }

        /// <summary>
        /// The fly-in shown in the document's fly-in frame (the switch fly-in last rendered).
        /// </summary>
        public DocumentFlyIn CurrentExclusiveFlyIn => mCurrentExclusiveFlyIn;

        private string FrameUrl(string target)
        {
            return "Execute.aspx?Target=" + target + "&TBSID=" + mDocument.ApplicationObject.SessionId;
        }

        /// <summary>
        /// The document page: the toolbar frame above the fly-in frame.
        /// </summary>
        internal void Create(Page page)
        {
            page.Write("<frameset rows='34,*' border='0' frameborder='0' framespacing='0'>\r\n");
            page.Write("<frame name='DocumentToolBar" + mDocument.ApplicationObject.SessionId + "' src='" + FrameUrl("DocumentToolBar") + "' scrolling='no' noresize>\r\n");
            page.Write("<frame name='DocumentFlyIn" + mDocument.ApplicationObject.SessionId + "' src='" + FrameUrl("DocumentFlyIn") + "' scrolling='auto'>\r\n");
            page.Write("</frameset>\r\n");
        }

        /// <summary>
        /// Under the Fusion viewer the toolbars stand in the viewer's own toolbar (see
        /// CreateFusionCommonToolBar), so the document page is the fly-in alone.
        /// </summary>
        internal void CreateFusionDocument(Page page)
        {
            page.Write("<iframe name='DocumentFlyIn" + mDocument.ApplicationObject.SessionId + "' src='" + FrameUrl("DocumentFlyIn") + "' style='width:100%;height:100%;border:0'></iframe>\r\n");
        }

        /// <summary>
        /// Writes the document's available toolbars (the admin toolbar aside).
        /// </summary>
        internal void CreateToolBar(Page page)
        {
            foreach (ToolBar toolBar in mDocument.ToolBars)
            {
                if (toolBar.Name == "AUTODESK.MAP.IM.FORMS.DOCUMENTTOOLBARTYPE.MAINADMIN" || toolBar.Name.StartsWith("AUTODESK.MAP.IM.FORMS.DOCUMENTTOOLBARTYPE.FUSION", StringComparison.Ordinal))
                    continue;
                WriteToolBar(page, toolBar);
            }
        }

        internal void CreateFusionCommonToolBar(Page page) => WriteToolBar(page, mDocument.ToolBars.Add(DocumentToolbarType.FusionCommon));

        internal void CreateFusionCogoToolBar(Page page) => WriteToolBar(page, mDocument.ToolBars.Add(DocumentToolbarType.FusionExplorer));

        private static void WriteToolBar(Page page, ToolBar toolBar)
        {
            if (toolBar == null || !toolBar.IsAvailable)
                return;
            var control = new ToolBarControl(false);
            control.Toolbar = toolBar;
            control.Size = new Size(1000, 30);
            page.Write(control.Web.GetHtmlSimple(0, 0) + "\r\n");
        }

        /// <summary>
        /// Renders the fly-in the request names by its Guid, else the current one, else the
        /// document's first available switch fly-in.
        /// </summary>
        internal void CreateFlyIn(Page page)
        {
            DocumentFlyIn flyIn = null;
            string guid = page.get_QueryString("Guid");
            foreach (PlugIn plugIn in mDocument.PlugIns)
            {
                var candidate = plugIn.PlugInObject as DocumentFlyIn;
                if (candidate == null || !candidate.IsAvailable)
                    continue;
                if (!string.IsNullOrEmpty(guid) && candidate.Guid == guid)
                {
                    flyIn = candidate;
                    break;
                }
                if (flyIn == null && candidate.Category() == DocumentFlyInCategory.Switch)
                    flyIn = candidate;
            }
            if (string.IsNullOrEmpty(guid) && mCurrentExclusiveFlyIn != null)
                flyIn = mCurrentExclusiveFlyIn;
            if (flyIn == null)
                return;
            if (flyIn.Category() == DocumentFlyInCategory.Switch)
                mCurrentExclusiveFlyIn = flyIn;
            flyIn.Web.MainRender(page);
        }
    }
}
