/*
 * Represents the measure command of a web layout: its action string is Measure, and its XML form
 * is a new MeasureCommandType filled in by the inherited GetXMLParams.
 */
namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    public class WebLayoutMeasureCommand : WebLayoutTargetedCommand
    {
        #region public methods
        public WebLayoutMeasureCommand()
        {
            Initialize();
        }
            
        public override string GetActionString()
        {
            return "Measure";
        }

        /// <summary>
        /// Builds a new XML object on every call.
        /// </summary>
        public override object GetXMLObject()
        {
            global::Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.MeasureCommandType xmlObject = new Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.MeasureCommandType();
            GetXMLParams(xmlObject);
            return xmlObject;
        }
        #endregion
    }
}
