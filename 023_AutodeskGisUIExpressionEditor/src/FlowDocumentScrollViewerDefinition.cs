/*
 * Wraps an optional FlowDocumentDefinition and forwards the drawing-context calls to it, so the
 * viewer can sit in the drawing tree while the document does the layout and painting. Each
 * forwarding member checks for a null document first and falls back to an empty result: a null
 * list, empty rectangles, zero lines, an empty size or no hyperlinks. Measuring through
 * GetPreferedSize first runs the style pass, which updates the base DrawingStyle and then hands
 * the viewer itself to the document as parent style. Visibility is kept on the viewer and is not
 * passed to the document.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    [XmlType("FlowDocumentScrollViewer")]
    public class FlowDocumentScrollViewerDefinition : DrawingStyle, IDrawingContext
    {
        #region Constructors
        public FlowDocumentScrollViewerDefinition() : base()
        {

        }
        #endregion

        #region Properties
        #region XML Mapped
        /// <summary>
        /// The nested document is read from an unqualified FlowDocument child element; a viewer
        /// without one leaves this null.
        /// </summary>
        [XmlElement("FlowDocument", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FlowDocumentDefinition FlowDocument
        {
            get
            {
                return flowDocument;
            }
            set
            {
                flowDocument = value;
            }
        }
        #endregion

        #region XML Ignored

        // Implement IDrawingContext

        [Browsable(false)]
        [XmlIgnore]
        public System.Collections.IList DrawingList
        {
            get
            {
                if (flowDocument == null)
                    return null;
                return flowDocument.DrawingList;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public Rectangle DrawingBounds
        {
            get
            {
                if (flowDocument == null)
                    return Rectangle.Empty;
                return flowDocument.DrawingBounds;
            }
            set
            {
                // Without a document the assigned bounds are dropped, so a later read still
                // returns Rectangle.Empty.
                if (flowDocument != null)
                    flowDocument.DrawingBounds = value;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public Rectangle ItemBounds
        {
            get
            {
                if (flowDocument == null)
                    return Rectangle.Empty;
                return flowDocument.ItemBounds;
            }
            set
            {
                if (flowDocument != null)
                    flowDocument.ItemBounds = value;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public int LinesCount
        {
            get
            {
                if (flowDocument == null)
                    return 0;
                return flowDocument.LinesCount;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                this.visible = value;
            }
        }
        #endregion
        #endregion

        #region Protected/Private Methods

        // Implement IDrawingContext
        public Size PerformLayout(Rectangle bounds)
        {
            if (flowDocument == null)
                return Size.Empty;
            return flowDocument.PerformLayout(bounds);
        }

        // Implement IDrawingContext
        public Size GetPreferedSize(Size constrainingSize)
        {
            // The style pass runs with no parent and with the viewer as drawing context, and it
            // runs even when there is no document to measure.
            this.UpdateDrawingStyle(null, this);
            if (flowDocument == null)
                return Size.Empty;
            return flowDocument.GetPreferedSize(constrainingSize);
        }

        // Implement IDrawingContext
        public void DrawItem(PaintEventArgs e)
        {
            if (flowDocument != null)
                flowDocument.DrawItem(e);
        }

        //Implement IDrawingStyleBase
        public override void UpdateDrawingStyle(IDrawingStyle parent, IDrawingContext drawContext)
        {
            // The base update runs before the document's, so the viewer's own style step is
            // complete by the time the document reads this viewer as its parent.
            base.UpdateDrawingStyle(parent, drawContext);

            if (flowDocument != null)
                flowDocument.UpdateDrawingStyle(this, drawContext);
        }

        /// <summary>
        /// Get all the links defined (like hyperlinks and buttons)
        /// </summary>
        /// <param name="array"></param>
        public override void GetHyperlinks(System.Collections.IList array)
        {
            // A hidden viewer contributes no links, whereas ContainsHyperlink below searches the
            // document regardless of Visible.
            if (flowDocument != null && visible)
                flowDocument.GetHyperlinks(array);
        }

        /// <summary>
        /// Returns true if one of the contained hyperlinks has the given name
        /// </summary>
        /// <param name="linkName"></param>
        /// <returns></returns>
        public bool ContainsHyperlink(string linkName)
        {
            if (flowDocument == null)
                return false;
            return flowDocument.ContainsHyperlink(linkName);
        }
        #endregion

        #region Private variables
        // =====================
        // XML-MApped properties
        // =====================
        private FlowDocumentDefinition flowDocument;
        /// <summary>
        /// Visible defaults to true and is stored only here; the document's visibility is never
        /// changed by it.
        /// </summary>
        private bool visible = true;
        #endregion
    }
}
