/*
 * Renders a tab control as a strip of header links above stacked body divs, one per page, with
 * only the selected body visible. Switching tabs happens in the browser: a header's onclick writes
 * its index to a hidden field, flips body visibility and header borders, and, when TabChanged is
 * supported, posts the form with Fire. On postback PreRender reads the hidden field back into
 * mSelectedIndex and then runs every page's PreRender and PreRenderEvents. PostRender forwards to
 * each page as well.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.Tools;
using System.Linq.Expressions;

namespace Autodesk.Map.IM.Forms.Ui.Web 
{
    public class TabControl : Control, ITabControl
    {
        private Autodesk.Map.IM.Forms.TabControl mOwner;
        /// <summary>
        /// A zero-based selected index. The initial -1 matches no header, so no header is bold and
        /// every body is hidden until a postback sets it.
        /// </summary>
        private Int32 mSelectedIndex = -1;
        private WebEvent WithEventsField_WebTabChanged;
        /// <summary>
        /// Same detach-then-attach pattern as the other WebEvent properties, binding
        /// WebTabChanged_Execute to whichever event is current.
        /// </summary>
        private WebEvent WebTabChanged
        {
            get { return WithEventsField_WebTabChanged; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                WebEventHandler value2 = new WebEventHandler(WebTabChanged_Execute);
                WebEvent withEventsField_WebTabChanged = WithEventsField_WebTabChanged;
                if (withEventsField_WebTabChanged != null)
                {
                    withEventsField_WebTabChanged.Execute -= value2;
                }
                WithEventsField_WebTabChanged = value;
                withEventsField_WebTabChanged = WithEventsField_WebTabChanged;
                if (withEventsField_WebTabChanged != null)
                {
                    withEventsField_WebTabChanged.Execute += value2;
                }
            }
        }
        private bool mBorderless = false;

        internal TabControl(Autodesk.Map.IM.Forms.TabControl owner) : base(owner)
        {
            mOwner = owner;
            WebTabChanged = new WebEvent(mOwner);
        }

        //Inherits IControl
        public override void Render(Page page)
        {
            Autodesk.Map.IM.Forms.TabPage evtControl;
            Int32 I;
            Int32 J;
            string Border;


            // With no pages nothing is written, not even the hidden field. A later postback then
            // reads "" and the index becomes 0.
            if (mOwner.TabPages.Count != 0)
            {
                // This hidden field lives inside the _Generic form, so the onclick scripts can set
                // it and it is posted back for PreRender.
                page.WriteLine("<input type='hidden' name='tab" + Owner.Guid + "_SelectedIndex' value='" + Conversions.ToString(SelectedIndex) + "' />");
                page.WriteLine("<div style='position:absolute; left:" + Conversions.ToString(Left + page.OffsetX) + "px; top:" + Conversions.ToString(Top + page.OffsetY) + "px; height:" + Conversions.ToString(Height) + "px; width:" + Conversions.ToString(Width) + "px;  z-index:1000;'>");
                // The header strip is 18 pixels high with id equal to the owner guid. The bodies
                // start at top 19 so they sit just below it.
                page.WriteLine("<div id='" + Owner.Guid + "' style='position:absolute; left:0px; top:0px; height:18px;");
                if (!mOwner.Visible) { page.Write("visibility:hidden;"); }
                page.WriteLine("'>");
                //Loop for all tabpages draw head's
                {
                    var withBlock = mOwner.TabPages;
                    I = 0;
                    foreach (Autodesk.Map.IM.Forms.TabPage currentEvtControl in withBlock)
                    {
                        evtControl = currentEvtControl;
                        I = I + 1;
                        page.Write("<a id='RegisterHead" + mOwner.Guid + "_" + Conversions.ToString(I) + "' href='#' ");
                        if (I == SelectedIndex + 1)
                        {
                            page.Write(" style='font-family:Arial; font-size:8pt; font-weight: bold; height:10px; border-top: black 2px solid;border-left: black 2px solid;border-right: black 2px solid; cursor:hand;  text-decoration:none; color:Black;'");
                        }
                        else
                        {
                            page.Write(" style='font-family:Arial; font-size:8pt; height:10px; border-top: black 1px solid;border-left: black 1px solid;border-right: black 1px solid; cursor:hand;  text-decoration:none; color:Black;'");
                        }
                        page.Write(" onclick=\"javascript:");
                        // The hidden field gets the zero-based index I - 1. For example, clicking
                        // the third header stores 2.
                        page.Write("window.document._Generic.tab" + mOwner.Guid + "_SelectedIndex.value=" + Conversions.ToString(I - 1) + ";");
                        {
                            var withBlock1 = mOwner.TabPages;
                            // Each header's onclick restyles every page, so n pages give n×n
                            // blocks of five statements, nine for three pages. Elements are
                            // referred to by bare id, relying on the browser exposing element ids
                            // as window globals.
                            for (J = 1; J <= (withBlock1.Count); J++)
                            {
                                if (J == I)
                                {
                                    page.Write("Register" + mOwner.Guid + "_" + Conversions.ToString(J) + ".style.visibility='visible';");
                                    page.Write("RegisterHead" + mOwner.Guid + "_" + Conversions.ToString(J) + ".style.borderTop='black 2px solid';");
                                    page.Write("RegisterHead" + mOwner.Guid + "_" + Conversions.ToString(J) + ".style.borderLeft='black 2px solid';");
                                    page.Write("RegisterHead" + mOwner.Guid + "_" + Conversions.ToString(J) + ".style.borderRight='black 2px solid';");
                                    page.Write("RegisterHead" + mOwner.Guid + "_" + Conversions.ToString(J) + ".style.fontWeight='bold';");
                                }
                                else
                                {
                                    page.Write("Register" + mOwner.Guid + "_" + Conversions.ToString(J) + ".style.visibility='hidden';");
                                    page.Write("RegisterHead" + mOwner.Guid + "_" + Conversions.ToString(J) + ".style.borderTop='black 1px solid';");
                                    page.Write("RegisterHead" + mOwner.Guid + "_" + Conversions.ToString(J) + ".style.borderLeft='black 1px solid';");
                                    page.Write("RegisterHead" + mOwner.Guid + "_" + Conversions.ToString(J) + ".style.borderRight='black 1px solid';");
                                    page.Write("RegisterHead" + mOwner.Guid + "_" + Conversions.ToString(J) + ".style.fontWeight='normal';");
                                }
                            }
                        }
                        // Without Fire the new index stays only in the hidden field and reaches
                        // the server with the next submit of the form.
                        if (mOwner.SupportsTabChangedEvent)
                        {
                            page.Write("Fire('" + WebTabChanged.Guid + "');");
                        }
                        page.WriteLine("\">&nbsp;" + evtControl.Text + "&nbsp;</a>");
                    }
                }
                page.WriteLine("</div>");
                //Loop for all tabpages draw body's
                {
                    var withBlock3 = mOwner.TabPages;
                    I = 0;
                    // Borderless sets border-style to none on every body. Otherwise the style is
                    // outset, 2 pixels wide.
                    if (Borderless)
                    {
                        Border = "none";
                    }
                    else
                    {
                        Border = "outset";
                    }
                    foreach (Autodesk.Map.IM.Forms.TabPage currentEvtControl1 in withBlock3)
                    {
                        evtControl = currentEvtControl1;
                        I = I + 1;
                        // Bodies use the same selection test as the headers. Their height is
                        // Height - 19, so a 200-pixel control gets 181-pixel bodies at top 19.
                        if (I == SelectedIndex + 1)
                        {
                            page.WriteLine("<div id='Register" + mOwner.Guid + "_" + Conversions.ToString(I) + "' style='visibility:visible; position:absolute; left:0px; top:19px; height:" + Conversions.ToString(Height - 19) + "px; width:" + Conversions.ToString(Width) + "px;  z-index:1000; border-style:" + Border + "; border-width:2px;'>");
                        }
                        else
                        {
                            page.WriteLine("<div id='Register" + mOwner.Guid + "_" + Conversions.ToString(I) + "' style='visibility:hidden;  position:absolute; left:0px; top:19px; height:" + Conversions.ToString(Height - 19) + "px; width:" + Conversions.ToString(Width) + "px;  z-index:1000; border-style:" + Border + "; border-width:2px;'>");
                        }
                        (evtControl.Web).Render(page);
                        page.WriteLine("");
                        page.WriteLine("</div>");
                    }
                }
                page.WriteLine("</div>\r\n");

            }
        }

        //Inherits IControl
        public override void PreRender(Page page)
        {
            if (page.IsPostBack)
            {

                string tmpSelectedIndex;
                // A missing field becomes "". Val then gives 0, reads leading digits from "3x" as
                // 3, and gives 0 for text. The index is not checked against the page count, so 7
                // with three pages leaves every body hidden.
                tmpSelectedIndex = ((page.get_Form("tab" + mOwner.Guid + "_SelectedIndex")) ?? "");
                mSelectedIndex = (Int32)System.Math.Round(Conversion.Val(tmpSelectedIndex));
            }
            {
                // Pages run PreRender and PreRenderEvents on every request, not only on postback,
                // after the index has been read.
                var withBlock = mOwner.TabPages;
                foreach (Autodesk.Map.IM.Forms.TabPage currentEvtControl in withBlock)
                {
                    var evtControl = currentEvtControl;
                    evtControl.Web.PreRender(page);
                    evtControl.Web.PreRenderEvents(page);
                }
            }
        }

        //Inherits IControl
        public override void PostRender(Page page)
        {
            {
                var withBlock = mOwner.TabPages;
                foreach (Autodesk.Map.IM.Forms.TabPage currentEvtControl in withBlock)
                {
                    var evtControl = currentEvtControl;
                    evtControl.Web.PostRender(page);
                }
            }
        }

        /// <summary>
        /// This is read-only. It changes only when PreRender reads a postback.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                int tmpVal = mSelectedIndex;
                return tmpVal;
            }
        }

        private void WebTabChanged_Execute(System.Object sender, WebEventArgs e)
        {
        }

        public bool Borderless
        {
            get { return mBorderless; }
            set 
            { 
                mBorderless = value;
                // The new value is pushed from the control to the data source for the member named
                // through the lambda, so the name follows the Borderless property.
                Owner.SynchronizeDataSourceMembersWithControlMembers(SynchronizationDirection.FromControlToDataSource, ReflectionUtilities.GetPropertyName<TabControl,bool>(t => t.Borderless));
            }
        }
    }
}
