/*
 * Holds a web layout's map reference: the initial active layer, a child initial view, and the
 * hyperlink target and frame. Setters go through SetProperty with the PROP_ names, and
 * GetXMLObject and SetXMLObject convert the model to and from a MapType, leaving shared fields to
 * the base class and the view to WebLayoutMapView.
 */
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    public class WebLayoutMap: WebLayoutResourceReference
    {
        public static string PROP_INITIALACTIVELAYER = "InitialActiveLayer";
        public static string PROP_HYPERLINKTARGET = "HyperlinkTarget";
        public static string PROP_HYPERLINKTARGETFRAME = "HyperlinkTargetFrame";

        private string initialActiveLayer;
        private WebLayoutMapView initialView;

        private TargetType hyperlinkTarget;
        private string hyperlinkTargetFrame;

        public WebLayoutMap()
        {
            // The view is created once and registered through RegisterChild; InitialView has no
            // setter, so SetXMLObject loads into this same instance.
            initialView = new WebLayoutMapView();
            RegisterChild(initialView);
        }

        //
        // XML mapping properties
        //

        public string InitialActiveLayer
        {
            get
            {
                return initialActiveLayer;
            }
            set
            {
                this.SetProperty(ref initialActiveLayer, value, PROP_INITIALACTIVELAYER);
            }
        }

        public WebLayoutMapView InitialView
        {
            get
            {
                return initialView;
            }
        }

        public TargetType HyperlinkTarget
        {
            get
            {
                return hyperlinkTarget;
            }
            set
            {
                this.SetProperty(ref hyperlinkTarget, value, PROP_HYPERLINKTARGET);
            }
        }

        public string HyperlinkTargetFrame
        {
            get
            {
                return hyperlinkTargetFrame;
            }
            set
            {
                this.SetProperty(ref hyperlinkTargetFrame, value, PROP_HYPERLINKTARGETFRAME);
            }
        }

        public override object GetXMLObject()
        {
            MapType map = new MapType();
            this.GetXMLParams(map);

            return map;
        }

        protected override void GetXMLParams(object xmlObject)
        {
            // The base fills its shared fields first; the map fields are written only when the
            // target is a MapType.
            base.GetXMLParams(xmlObject);

            if (xmlObject is MapType)
            {
                MapType map = xmlObject as MapType;

                // The child view builds its own XML object, which is cast to MapViewType here.
                map.InitialView = (MapViewType)this.initialView.GetXMLObject();
                map.HyperlinkTarget = this.hyperlinkTarget;
                map.HyperlinkTargetFrame = this.hyperlinkTargetFrame;
            }
        }

        public override void SetXMLObject(object xmlObject)
        {
            // The base reads its part from any object; the map part is read only from a MapType.
            base.SetXMLObject(xmlObject);

            if (xmlObject != null && xmlObject is MapType)
            {
                MapType map = (MapType)xmlObject;

                this.initialView.SetXMLObject(map.InitialView);

                // These fields are assigned directly rather than through the setters, so
                // SetProperty is not called while loading.
                hyperlinkTarget = map.HyperlinkTarget;
                hyperlinkTargetFrame = map.HyperlinkTargetFrame;
            }
        }
    }
}
