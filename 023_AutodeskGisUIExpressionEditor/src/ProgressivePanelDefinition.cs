/*
 * Builds tooltip panels either from XML or from plain strings, and appends a help footer whenever
 * both a key and a stack panel are present. It drives layout, painting and hit testing of the
 * stack. PerformLayout recomputes only when the width, the cached-layout flag or the default font
 * from TootipsResourceProvider changes, and each recompute refills the hyperlink list that
 * HyperlinkFromPoint searches. DrawItems lays out before painting, so callers need no separate
 * layout call. SetItemVisible shows or hides the block holding a named hyperlink and remembers the
 * outcome for each key.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// Root of a tooltip description read from XML. It holds the item stack and the help key, and
    /// caches one layout that stays valid until the width, the default font, the stack panel or an
    /// item's visibility changes.
    /// </summary>
    [XmlType("ProgressivePanel")]
    public class ProgressivePanelDefinition
    {
        /// <summary>
        /// Default font used by the last layout; it is null until the first layout, which it
        /// forces.
        /// </summary>
        private FontDescriptor activeDefaultFont;
        private static readonly int DefaultWidth = 320;
        private StackPanelDefinition  stackPanelField;
        private string  keyField;
        /// <summary>
        /// Result of the last layout, returned unchanged while the cache holds; it starts as 320 by
        /// 320.
        /// </summary>
        private Size  sizePanel = new Size(DefaultWidth, DefaultWidth);
        private int proposedWidth = DefaultWidth;
        /// <summary>
        /// Set to false when the stack, the width or an item's visibility changes; PerformLayout
        /// recomputes while it is false.
        /// </summary>
        private bool layoutPrepared;
        private ArrayList  hyperlinks = new ArrayList();
        private HyperlinkDefinition footerHyperlink;
        /// <summary>
        /// Memory for SetItemVisible, created on first use with keys compared case-insensitively in
        /// the current culture: 1 for shown, 0 for hidden, -1 for no matching hyperlink.
        /// </summary>
        private Hashtable keySettings;

        public ProgressivePanelDefinition()
        {
        }


        /// <summary>
        /// Each string becomes a TextBlock holding one RowText; the first gets left padding 5 and
        /// the rest get 2, each with bottom padding 2. Null or empty input gives a panel holding
        /// only the help key and no stack panel, so no footer is added.
        /// </summary>
        public static ProgressivePanelDefinition CreateProgressivePanel(string[] textItems,   string helpKey)
        {
            
            ProgressivePanelDefinition result = new ProgressivePanelDefinition();
            // The key is written to the field before StackPanel is assigned, so the StackPanel
            // setter finds it and appends the footer. The Key property would add nothing here
            // because the stack is still null.
            result.keyField = helpKey;
            //create StackPanelDefinition intialized with items from the string declaration
            if (textItems == null || textItems.Length == 0)
                return result;
            
            StackPanelDefinition      panelDef = new StackPanelDefinition();
            panelDef.Items = new object[textItems.Length];
            int itemsCount = 0;
            foreach (string item in textItems)
            {
                TextBlockDefinition      textBlockDef = new TextBlockDefinition();
                textBlockDef.Padding = new System.Windows.Forms.Padding(itemsCount == 0 ? 5 : 2, 0, 0,2);
                textBlockDef.Items = new object[1] {new TextAreaDefinition(item)};
                panelDef.Items[itemsCount++] = textBlockDef;
            }
            result.StackPanel = panelDef;
            return result;
        }

        /// <summary>
        /// One TextBlock with padding 5 on the left and 5 at the bottom; with a non-empty help key,
        /// the StackPanel setter then adds the separator and the help footer.
        /// </summary>
        public static ProgressivePanelDefinition CreateProgressivePanel(string text, string helpKey)
        {
            ProgressivePanelDefinition result = new ProgressivePanelDefinition();
            result.keyField = helpKey;
            TextBlockDefinition textDef = new TextBlockDefinition();
            textDef.Padding = new System.Windows.Forms.Padding(5, 0, 0, 5);
            textDef.Items = new object[1] {new TextAreaDefinition(text)};
            StackPanelDefinition stackDef = new StackPanelDefinition();
            stackDef.Items = new object[1] {textDef};
            result.StackPanel =stackDef;
            return result;
        }


        /// <summary>
        /// Replaces the content of an existing panel in place. The stack is new, so the footer
        /// appended by the setter goes onto fresh items, and the cached layout is dropped.
        /// </summary>
        public static void UpdateProgressivePanel(ProgressivePanelDefinition panel, string text, string helpKey)
        {
            panel.keyField = helpKey;
            TextBlockDefinition textDef = new TextBlockDefinition();
            textDef.Padding = new System.Windows.Forms.Padding(5, 0, 0, 5);
            textDef.Items = new object[1] { new TextAreaDefinition(text) };
            StackPanelDefinition stackDef = new StackPanelDefinition();
            stackDef.Items = new object[1] { textDef };
            panel.StackPanel = stackDef;
        }

        /// <summary>
        /// Gets or sets a value of StackPanel property
        /// </summary>
        [XmlElement("StackPanel", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public StackPanelDefinition  StackPanel
        {
            set
            {
                stackPanelField = value;
                // A new stack always invalidates the cached layout; the footer is appended
                // directly to the assigned object's Items array.
                layoutPrepared = false;
                if (keyField != null && keyField.Length != 0 && stackPanelField != null)
                {
                    //get hyperlinks from items
                    AddHyperlinkHelp();
                }
            }
            get {  return stackPanelField; }
        }

        /// <summary>
        /// Gets or sets a value of Key property
        /// </summary>
        [XmlAttribute("Key")]
        public string Key
        {
            set
            {
                keyField = value;
                // Setting a key after the stack also appends a footer. XmlSerializer reads the Key
                // attribute before the StackPanel element, so in a deserialized panel the footer
                // comes from the StackPanel setter instead.
                if (stackPanelField != null && keyField != null && keyField.Length != 0)
                {
                    AddHyperlinkHelp();
                }
            }
            get {  return keyField; }
        }


        [XmlIgnore]
        public  HyperlinkDefinition  FooterHyperlink
        {
            get
            {
                return footerHyperlink;
            }
        }

        /// <summary>
        /// Gets a list of hyperlinks contained in all items
        /// </summary>
        [XmlIgnore]
        public ArrayList  Hyperlinks
        {
            get {  return hyperlinks; }
        }

        /// <summary>
        /// Appends two items to the end of the stack: a grey Canvas one unit high as a separator,
        /// and a TextBlock holding an image and the footer hyperlink with the localized help text.
        /// The hyperlink is also kept in footerHyperlink.
        /// </summary>
        private void AddHyperlinkHelp()
        {
            //result help available
            TextBlockDefinition  definition = new TextBlockDefinition();
            definition.PaddingField = "2, 2, 0, 5";
            definition.Items = new object[2];
            ImageBlockDefinition  imageBlean = new ImageBlockDefinition();
            imageBlean.Width = "Auto";
            imageBlean.Height = "Auto";
            imageBlean.Source = "{StaticResource d000000}";
            definition.Items[0] = imageBlean;
            footerHyperlink = new HyperlinkDefinition();
            // Substring(2) drops the first two characters of the key, so the key "P_Abc" gives the
            // name "eb_HelpAbc". A one-character key throws ArgumentOutOfRangeException.
            footerHyperlink.Name = "eb_Help" + keyField.Substring(2);//do not set "P_Help" prefix
            // The explicit Underline|Bold replaces the Underline set by the constructor.
            footerHyperlink.FontStyle = FontStyles.Underline|FontStyles.Bold;
            footerHyperlink.Items = new object[1];
            TextAreaDefinition  text = new TextAreaDefinition();
            text.Text = LocalizedStrings.GetString("TT_PressF1ForHelp");
            footerHyperlink.Items[0] = text;
            definition.Items[1] = footerHyperlink;

            //canvas to devide querry text and hyperlink
            CanvasBlockDefinition  canvasDefinition = new CanvasBlockDefinition();
            canvasDefinition.Background = "#FF69696B";
            canvasDefinition.Height = "1";
            canvasDefinition.MarginField = "5, 2, 5, 4";

            //insert definition as last item in the stack panel
            int length = stackPanelField.Items == null ? 0 : stackPanelField.Items.Length;
            //for 2 will be added : canvasDefinition, help result definition
            object[]  items = new object[length+2];
            // Copies the existing items into a new array that is two longer, then puts the
            // separator and footer last. For example, three items become five, with the footer at
            // index 4.
            if (length != 0)
                stackPanelField.Items.CopyTo(items, 0);
            items[length] = canvasDefinition;
            items[length+1] = definition;
            stackPanelField.Items = items;
        }


        [Browsable(false)]
        [XmlIgnore]
        public int ProposedWidth
        {
            set
            {
                // Only a real change invalidates the cache; assigning the same width keeps the
                // cached layout.
                if (proposedWidth != value)
                {
                    //invalidate layout
                    proposedWidth = value;
                    layoutPrepared = false;
                }
            }
            get
            {
                return proposedWidth;
            }
        }


        /// <summary>
        /// Performs layout of items
        /// </summary>
        /// <returns>Size of actual items</returns>
        public Size PerformLayout()
        {
            // Uses the width stored last, which is 320 at first.
            return PerformLayout(proposedWidth);
        }


        /// <summary>
        /// Performs layout of items
        /// </summary>
        /// <returns>Size of actual items</returns>
        public Size PerformLayout(int proposedWidth)
        {
            // A new width, an invalid cache or a first call forces a rebuild; only when none of
            // these applies is the default font compared, by height and name.
            bool changeFont = proposedWidth != this.proposedWidth || !layoutPrepared || activeDefaultFont == null;

            FontDescriptor descriptor = TootipsResourceProvider.ActiveDefaultFont;
            if( !changeFont )
                changeFont |= activeDefaultFont.FontHeight != descriptor.FontHeight || 
                    activeDefaultFont.FontName != descriptor.FontName;
            if (changeFont)
            {
                //this is here to perform effective layout for several instances of ProgressivePanelDefinition 
                //which are chained one by one (in TooltipsResourceProvider in our case)
                TootipsResourceProvider.LastDefaultFont = descriptor;
                // Remembered so that the next call can detect a font change.
                activeDefaultFont = descriptor;
                //invalidate layout
                hyperlinks.Clear();
                this.proposedWidth = proposedWidth;
                // The height is passed as 0 so that only the width limits measuring; the stack may
                // return a different width. That measured size, not the proposed one, then goes to
                // the stack's PerformLayout, and its result becomes the cached panel size.
                Size size = new Size(this.proposedWidth, 0);
                size = stackPanelField.GetPreferedSize(size);
                sizePanel = stackPanelField.PerformLayout(size);
                //collect in list hyperlinks from items
                stackPanelField.GetHyperlinks(hyperlinks);
                // The hyperlink list was cleared above and refilled from the stack, so it matches
                // the tree as laid out now.
                layoutPrepared = true;
            }
            return sizePanel;
        }


        public  void DrawItems(PaintEventArgs e)
        {
            // A no-op while the cache holds; it makes drawing use bounds for the current width and
            // font.
            PerformLayout();
            stackPanelField.DrawItems(e);
        }


        public HyperlinkDefinition HyperlinkFromPoint(Point point)
        {
            // Searches only the hyperlinks gathered by the last layout, in tree order, and returns
            // the first hit or null; before any layout the list is empty.
            foreach (HyperlinkDefinition hyperlink in hyperlinks)
            {
                if (hyperlink.IsPointInHotArea(point))
                    return hyperlink;
            }
            return null;
        }

        /// <summary>
        /// Looks for the first top-level TextBlock, or the first paragraph of a
        /// FlowDocumentScrollViewer (directly or inside its list items), that holds a hyperlink
        /// with the key. It sets that block's Visible flag and invalidates the layout; when nothing
        /// matches, the key is stored as -1.
        /// </summary>
        public void SetItemVisible(string key, bool visible)
        {
            if (stackPanelField == null)
                return;

            int visibility = visible ? 1 : 0;
            if (keySettings == null)
                keySettings = new Hashtable(StringComparer.CurrentCultureIgnoreCase);
            object obj = keySettings[key];
            if (obj != null)
            {
                int res = (int)obj;
                // A key known to have no hyperlink, or one already in the requested state, returns
                // without searching; for example, hiding an already hidden key does nothing. Once
                // -1 is stored, the key is never searched again.
                if (res == -1 || visibility == res)
                    return;
            }

            foreach (var item in stackPanelField.Items)
            {
                TextBlockDefinition textBlockDef = item as TextBlockDefinition;
                if (textBlockDef != null)
                {
                    if (textBlockDef.ContainsHyperlink(key))
                    {
                        //set visible
                        keySettings[key] = visibility;
                        textBlockDef.Visible = visible;
                        layoutPrepared = false;
                        return;
                    }
                    // A TextBlock without the link ends the check for that item.
                    continue;
                }
                FlowDocumentScrollViewerDefinition definition = item as FlowDocumentScrollViewerDefinition;
                if (definition != null && definition.FlowDocument != null)
                {
                    object[] paragraph = definition.FlowDocument.Paragraph;
                    if (paragraph != null && paragraph.Length > 0)
                    {
                        //search result hyperlink
                        foreach (var paragr in paragraph)
                        {
                            ParagraphDefinition paragraphDef = paragr as ParagraphDefinition;
                            if (paragraphDef != null)
                                if (paragraphDef.ContainsHyperlink(key))
                                {
                                    //set visible/invisible
                                    keySettings[key] = visibility;
                                    paragraphDef.Visible = visible;
                                    layoutPrepared = false;
                                    return;
                                }
                        }
                    }

                    // List items are searched only after the top-level paragraphs of the same
                    // viewer had no match.
                    if(definition.FlowDocument.List != null && definition.FlowDocument.List.ListItem != null)
                    {
                        //search result hyperlink
                        FlowDocumentListItemDefinition[] paragraphs = definition.FlowDocument.List.ListItem;
                        foreach (var para in paragraphs)
                        {
                            paragraph = para.Paragraph;
                            if (paragraph != null && paragraph.Length > 0)
                            {
                                //search result hyperlink
                                foreach (var paragr in paragraph)
                                {
                                    ParagraphDefinition paragraphDef = paragr as ParagraphDefinition;
                                    if (paragraphDef != null)
                                        if (paragraphDef.ContainsHyperlink(key))
                                        {
                                            //set visible/invisible
                                            keySettings[key] = visibility;
                                            paragraphDef.Visible = visible;
                                            layoutPrepared = false;
                                            return;
                                        }
                                }
                            }
                        }
                    }
                }
            }

            //remember none hyperlink
            keySettings[key] = -1;
        }
    }
}
