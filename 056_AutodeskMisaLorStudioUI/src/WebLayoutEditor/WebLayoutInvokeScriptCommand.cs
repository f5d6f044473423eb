/*
 * Models a custom command that carries a script text and maps it to and from
 * InvokeScriptCommandType. The script sits on top of the fields the custom base command writes and
 * reads.
 */
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// Command that runs a script in the viewer's page.
    /// </summary>
    public class WebLayoutInvokeScriptCommand : WebLayoutCustomCommand
    {
        public static string PROP_SCRIPT = "Script";

        private string script;

        public WebLayoutInvokeScriptCommand()
            : base()
        {
            Initialize();
        }

        public override string GetActionString()
        {
            return "InvokeScript";
        }

        public string Script
        {
            get { return script; }
            set { SetProperty(ref script, value, PROP_SCRIPT); }
        }

        public override object GetXMLObject()
        {
            InvokeScriptCommandType xmlObject = new InvokeScriptCommandType();
            GetXMLParams(xmlObject);
            return xmlObject;
        }

        protected override void GetXMLParams(object xmlObject)
        {
            // The base fields are written first, and the script is added only when the target
            // really is an InvokeScriptCommandType.
            base.GetXMLParams(xmlObject);
            if (xmlObject is InvokeScriptCommandType)
            {
                ((InvokeScriptCommandType)xmlObject).Script = script;
            }
        }

        public override void SetXMLObject(object xmlObject)
        {
            // The base part is always read. The script is taken only from an
            // InvokeScriptCommandType and is assigned directly, without going through SetProperty.
            base.SetXMLObject(xmlObject);
            if (xmlObject is InvokeScriptCommandType)
            {
                script = ((InvokeScriptCommandType)xmlObject).Script;
            }
        }
    }
}
