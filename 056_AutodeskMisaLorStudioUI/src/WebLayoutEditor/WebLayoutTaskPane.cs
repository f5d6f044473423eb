/*
 * Converts an editable task pane, with its width, initial task and task bar, to and from XML
 * schema objects. GetXMLObject creates a TaskPaneType and fills it through the SetXMLParams chain,
 * where each override calls its base first and then casts to its own XML type. SetXMLObject reads
 * values back in the same base-first order: the resizable layer copies the width, and the task
 * pane layer copies the initial task and passes the task bar XML on to the task bar.
 */
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    public abstract class WebLayoutResizableControl : WebLayoutControl
    {
        public static string PROP_WIDTH = "Width";

        private int width;

        public WebLayoutResizableControl()
        {
        }

        public int Width
        {
            get { return width; }
            set { this.SetProperty(ref width, value, PROP_WIDTH); }
        }

        /// <summary>
        /// The cast expects a WebLayoutResizableControlType or a subtype, so any other type throws
        /// InvalidCastException.
        /// </summary>
        protected override void SetXMLParams(WebLayoutControlType xmlControl)
        {
            base.SetXMLParams(xmlControl);
            WebLayoutResizableControlType xml = (WebLayoutResizableControlType)xmlControl;
            xml.Width = width;
        }

        public override void SetXMLObject(object xmlObject)
        {
            base.SetXMLObject(xmlObject);
            if (xmlObject != null && xmlObject is WebLayoutResizableControlType)
            {
                WebLayoutResizableControlType xml = (WebLayoutResizableControlType)xmlObject;
                // Assigns the field directly, so loading skips SetProperty; input of any other
                // type leaves the width unchanged.
                width = xml.Width;
            }
        }
    }

    public class WebLayoutTaskPane : WebLayoutResizableControl
    {
        public static string PROP_INITIALTASK = "InitialTask";

        private WebLayoutTaskBar taskBar;
        private string initialTask;

        public WebLayoutTaskPane()
        {
            // The default of 280 goes through the Width setter, unlike a later load, which writes
            // the field.
            this.Width = 280;
            // The task bar is created only here and is never reassigned, so the TaskBar reference
            // stays the same object across loads.
            taskBar = new WebLayoutTaskBar();
            RegisterChild(taskBar);
        }

        public WebLayoutTaskBar TaskBar
        {
            get { return taskBar; }
        }

        public string InitialTask
        {
            get { return initialTask; }
            set { this.SetProperty(ref initialTask, value, PROP_INITIALTASK); }
        }

        public override object GetXMLObject()
        {
            TaskPaneType xml = new Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.TaskPaneType();
            this.SetXMLParams(xml);
            return xml;
        }

        protected override void SetXMLParams(WebLayoutControlType xmlControl)
        {
            base.SetXMLParams(xmlControl);
            TaskPaneType xml = (TaskPaneType)xmlControl;
            xml.InitialTask = initialTask;
            // The task bar serializes itself, and its result is cast to TaskBarType, so its
            // GetXMLObject must return that type.
            xml.TaskBar = (TaskBarType)taskBar.GetXMLObject();
        }

        public override void SetXMLObject(object xmlObject)
        {
            base.SetXMLObject(xmlObject);
            if (xmlObject != null && xmlObject is TaskPaneType)
            {
                TaskPaneType xml = (TaskPaneType)xmlObject;
                // Written to the field rather than through the InitialTask setter.
                this.initialTask = xml.InitialTask;
                taskBar.SetXMLObject(xml.TaskBar);
            }
        }
    }
}
