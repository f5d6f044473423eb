/*
 * Represents a separator among a web layout's UI items. It carries no state of its own, so Clone
 * returns a new instance, and its XML form only marks the function as Separator.
 */
namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    public class WebLayoutSeparatorItem : WebLayoutUIItem
    {
        #region public methods
        public WebLayoutSeparatorItem()
        {
        }

        public override WebLayoutUIItem Clone()
        {
            WebLayoutSeparatorItem newItem = new WebLayoutSeparatorItem();
            return newItem;
        }

        public override object GetXMLObject()
        {
            global::Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.SeparatorItemType xmlObject = new Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.SeparatorItemType();
            GetXMLParams(xmlObject);
            return xmlObject;
        }
            
        /// <summary>
        /// Sets Function only when given a SeparatorItemType; null or any other object is left
        /// alone, and the base GetXMLParams is not called.
        /// </summary>
        protected override void GetXMLParams(object xmlObject)
        {
            if (xmlObject != null && xmlObject is Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.SeparatorItemType)
            {
                Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.SeparatorItemType separator = xmlObject as Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.SeparatorItemType;
                separator.Function = Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.UIItemFunctionType.Separator;
            }
        }

        /// <summary>
        /// Reading XML is left entirely to the base class.
        /// </summary>
        public override void SetXMLObject(object xmlObject)
        {
            base.SetXMLObject(xmlObject);
        }
        #endregion
    }
}
