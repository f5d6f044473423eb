/*
 * Represents the select-within command of a web layout: its action string is SelectWithin, and its
 * XML form is a new SelectWithinCommandType filled in by the inherited GetXMLParams.
 */
namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    public class WebLayoutSelectWithinCommand : WebLayoutTargetedCommand
    {
        #region public methods
        public WebLayoutSelectWithinCommand()
        {
            Initialize();
        }
            
        public override string GetActionString()
        {
            return "SelectWithin";
        }

        public override object GetXMLObject()
        {
            // Builds a new XML object on every call.
            global::Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.SelectWithinCommandType xmlObject = new Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.SelectWithinCommandType();
            GetXMLParams(xmlObject);
            return xmlObject;
        }
        #endregion
    }
}
