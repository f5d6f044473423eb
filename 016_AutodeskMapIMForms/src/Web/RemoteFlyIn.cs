/*
 * Bridges the web map and the document. When a web page loads, it emits JavaScript that reads the
 * map selection into a hidden textbox and exposes Highlight and OpenDialog functions. Those
 * functions call FireIndirect with the Guid of one of two WebEvents. Each event's Execute is
 * routed to a handler here, which either highlights the matching features or opens a dialog in the
 * Document.
 */
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Forms.Web
{
    public class RemoteFlyIn : Autodesk.Map.IM.Forms.FlyIns.DocumentFlyIn
    {
        internal virtual TextBox TextReturnValue { get; set; }

        public RemoteFlyIn()
        {
            // The Unload arguments are cast to WebEventArgs so that the handler signature matches.
            Unload += (sender, e) => RemoteFlyIn_Unload(sender, (Autodesk.Map.IM.Forms.Events.WebEventArgs)e);

            // These property setters attach the Execute handlers. The events are created before
            // InitializeComponent and Init run.
            HighlightWeb = new Autodesk.Map.IM.Forms.Events.WebEvent();
            OpenDialogWeb = new Autodesk.Map.IM.Forms.Events.WebEvent();
            InitializeComponent();

            // initialize the form
            Init();
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemoteFlyIn));
            TextReturnValue = new TextBox();
            resources.ApplyResources(TextReturnValue, "TextReturnValue");
            ContainerName = "RemoteFlyIn";
            Controls.Add(TextReturnValue);
            resources.ApplyResources(this, "$this");
        }

        /// <summary>
        /// The PageLoad subscription made here is removed by RemoteFlyIn_Unload under the same
        /// IsWeb check.
        /// </summary>
        private void Init()
        {
            // set the height of the form area
            FlyInHeight = 1;

            // check whether or not the application is web-enabled
            if (IsWeb)
            {
                Web.PageLoad += Web_PageLoad;
            }
        }

        private void Web_PageLoad(object sender, Autodesk.Map.IM.Forms.Events.WebPageLoadEventArgs e)
        {
            e.Page.WriteLine("<script type='text/javascript'>");
            e.Page.WriteLine("<!--");
            e.Page.WriteLine("self.name='TBW_Remote';");
            e.Page.WriteLine("function Info()");
            e.Page.WriteLine("{");
            // The main window is found by a name that includes Application.SessionId, and
            // frames[1] is taken to be the map frame.
            e.Page.WriteLine("            var MainWindow=window.open('','Main" + Application.SessionId + "');");
            e.Page.WriteLine("            var MapWindow=MainWindow.frames[1];");
            e.Page.WriteLine("            var MGMap=MapWindow.getMap();");
            e.Page.WriteLine("            var SelectedValues = '';");
            e.Page.WriteLine("            var mgSel = MGMap.getSelection();");
            e.Page.WriteLine("            if (mgSel!=null)");
            e.Page.WriteLine("            {");
            e.Page.WriteLine("                var mgCount = mgSel.getNumObjects()-1;");
            // mgCount is the last index, capped at 50, and the loop includes that index. For
            // example, 80 selected objects give mgCount 79, which is capped to 50, so keys 0 to 50
            // are read: 51 keys.
            e.Page.WriteLine("                if (mgCount>50) mgCount=50;");
            e.Page.WriteLine("                    for (i=0; i <= mgCount; i++)");
            e.Page.WriteLine("                    {");
            e.Page.WriteLine("                        mgKey = mgSel.getMapObjectsEx(null).item(i).getKey();");
            // Every key is followed by '|', so two keys give "12|15|". HighlightWeb_Execute splits
            // on that separator.
            e.Page.WriteLine("                        SelectedValues=SelectedValues+mgKey+'|';");
            e.Page.WriteLine("                    }");
            // The result goes into the field named after TextReturnValue.Guid, which ties the
            // script to the textbox added in InitializeComponent.
            e.Page.WriteLine("                    window.document._Generic." + TextReturnValue.Guid + ".value=SelectedValues;");
            e.Page.WriteLine("            }");
            e.Page.WriteLine("}");
            e.Page.WriteLine("function Highlight(value)");
            e.Page.WriteLine("{");
            // FireIndirect is called with this event's Guid, which reaches HighlightWeb_Execute.
            e.Page.WriteLine("            FireIndirect('" + HighlightWeb.Guid + "',value);");
            e.Page.WriteLine("}");
            e.Page.WriteLine("function OpenDialog(value)");
            e.Page.WriteLine("{");
            e.Page.WriteLine("            FireIndirect('" + OpenDialogWeb.Guid + "',value);");
            e.Page.WriteLine("}");
            e.Page.WriteLine("//-->");
            e.Page.WriteLine("</script>");
        }

        private Autodesk.Map.IM.Forms.Events.WebEvent HighlightWeb
        {
            get
            {
                return _HighlightWeb;
            }
            set
            {
                // The handler is detached from the old event before it is attached to the new one,
                // so replacing the event never leaves a stale or duplicate subscription.
                Autodesk.Map.IM.Forms.Events.WebEventHandler temp = HighlightWeb_Execute;
                if (_HighlightWeb != null)
                {
                    _HighlightWeb.Execute -= temp;
                }
                _HighlightWeb = value;
                if (_HighlightWeb != null)
                {
                    _HighlightWeb.Execute += temp;
                }
            }
        }

        private Autodesk.Map.IM.Forms.Events.WebEvent _HighlightWeb;

        private Autodesk.Map.IM.Forms.Events.WebEvent OpenDialogWeb
        {
            get
            {
                return _OpenDialogWeb;
            }
            set
            {
                Autodesk.Map.IM.Forms.Events.WebEventHandler temp = OpenDialogWeb_Execute;
                if (_OpenDialogWeb != null)
                {
                    _OpenDialogWeb.Execute -= temp;
                }
                _OpenDialogWeb = value;
                if (_OpenDialogWeb != null)
                {
                    _OpenDialogWeb.Execute += temp;
                }
            }
        }

        private Autodesk.Map.IM.Forms.Events.WebEvent _OpenDialogWeb;

        private void HighlightWeb_Execute(object sender, Autodesk.Map.IM.Forms.Events.WebEventArgs e)
        {
            string[] selectionArray;
            selectionArray = Microsoft.VisualBasic.Strings.Split(e.Value, "|");
            FeatureList selectedFeatures = new FeatureList();
            foreach (string s in selectionArray)
            {
                // Only non-empty segments are used. For "12|15|", the split gives "12", "15" and
                // "", so two features are looked up.
                if ((string.CompareOrdinal(s, string.Empty) > 0))
                {
                    // Val reads the numeric text, Round makes it whole, and the checked cast
                    // throws OverflowException if the value lies outside the long range.
                    long fid = checked((long)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(s)));
                    // The feature class is found from the FID first, and then the feature is
                    // fetched from that class.
                    Feature featureToSelect = Document.Connection.FeatureClasses.GetFeatureClassWithFID(fid).GetFeature(fid);
                    selectedFeatures.Add(featureToSelect);
                }
            }

            // Nothing is highlighted when no segment produced a feature.
            if (selectedFeatures.Count > 0)
            {
                Document.Map.HighlightFeatures(selectedFeatures, Autodesk.Map.IM.Map.MapLogic.HighlightModes.Highlight, true);
            }
        }

        private void OpenDialogWeb_Execute(object sender, Autodesk.Map.IM.Forms.Events.WebEventArgs e)
        {
            string GUID;
            string Params;
            Params = "";
            GUID = e.Value;
            // StrSplit receives the whole event value in GUID along with the separator "|". After
            // the call, GUID and Params are passed to OpenDialog.
            Tools.StrSplit(ref GUID, ref Params, "|");
            Document.OpenDialog(GUID, Params);
        }

        private void RemoteFlyIn_Unload(object sender, Autodesk.Map.IM.Forms.Events.WebEventArgs e)
        {
            // This mirrors Init: PageLoad is detached only in web mode and only when Web is set.
            if (IsWeb && Web != null)
            {
                Web.PageLoad -= Web_PageLoad;
            }
        }
    }
}
