/*
 * Models a web layout task bar, which has a collection of menu items and four fixed task buttons
 * named Home, Back, Forward and Tasks. All five parts are created once in the constructor and
 * registered as children. They are exposed through read-only properties, so callers change their
 * contents but never replace them. GetXMLObject and SetXMLObject map each part to and from the
 * matching element of a TaskBarType, after the base control's parameters.
 */
using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    public class WebLayoutTaskBar : WebLayoutControl
    {
        private WebLayoutUIItemCollection menuButtons;
        private WebLayoutTaskButton homeButton;
        private WebLayoutTaskButton backButton;
        private WebLayoutTaskButton forwardButton;
        private WebLayoutTaskButton taskMenuButton;

        public WebLayoutTaskBar() : base()
        {            
            menuButtons = new WebLayoutUIItemCollection();
            homeButton = new WebLayoutTaskButton("Home");
            backButton = new WebLayoutTaskButton("Back");
            forwardButton = new WebLayoutTaskButton("Forward");
            taskMenuButton = new WebLayoutTaskButton("Tasks");
            // Each part is registered as a child of the task bar, along with the menu collection.
            RegisterChild(menuButtons);
            RegisterChild(homeButton);
            RegisterChild(backButton);
            RegisterChild(forwardButton);
            RegisterChild(taskMenuButton);        
        }

        public WebLayoutUIItemCollection MenuButtons
        {
            get { return menuButtons; }
        }

        public WebLayoutTaskButton HomeButton
        {
            get { return homeButton; }
        }
        
        public WebLayoutTaskButton BackButton
        {
            get { return backButton; }
        }
        
        public WebLayoutTaskButton ForwardButton
        {
            get { return forwardButton; }
        }
        
        public WebLayoutTaskButton TaskMenuButton
        {
            get { return taskMenuButton; }
        }

        public override object GetXMLObject()
        {
            Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.TaskBarType taskBarObject = new Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.TaskBarType();
            SetXMLParams(taskBarObject);

            return taskBarObject;
        }

        protected override void SetXMLParams(Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.WebLayoutControlType xmlControl)
        {
            base.SetXMLParams(xmlControl);
            Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.TaskBarType taskBarObject = (Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.TaskBarType)xmlControl;
            // The menu items come from the collection's own XML conversion.
            taskBarObject.MenuButton = menuButtons.GetXMLItems();
            // The as cast yields null, rather than throwing, if a button's XML object is not a
            // TaskButtonType.
            taskBarObject.Home = homeButton.GetXMLObject() as Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.TaskButtonType;
            taskBarObject.Back = backButton.GetXMLObject() as Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.TaskButtonType;
            taskBarObject.Forward = forwardButton.GetXMLObject() as Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.TaskButtonType;
            taskBarObject.Tasks = taskMenuButton.GetXMLObject() as Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.TaskButtonType;
        }

        public override void SetXMLObject(object xmlObject)
        {
            // The base parameters are applied for any object; the task bar's own parts are read
            // only from a TaskBarType.
            base.SetXMLObject(xmlObject);

            if (xmlObject != null && xmlObject is Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.TaskBarType)
            {
                Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.TaskBarType taskBarObject = 
                    (Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.TaskBarType)xmlObject;
                // The menu collection is rebuilt from the XML items, and each fixed button is
                // updated in place from its own element.
                menuButtons.SetFromXML(taskBarObject.MenuButton);
                homeButton.SetXMLObject(taskBarObject.Home);
                backButton.SetXMLObject(taskBarObject.Back);
                forwardButton.SetXMLObject(taskBarObject.Forward);
                taskMenuButton.SetXMLObject(taskBarObject.Tasks);
            }
        }

        /// <summary>
        /// Appends, without clearing, five default items: measure, buffer and select-within
        /// commands, then a separator, then view options. Existing items in the collection stay
        /// ahead of them.
        /// </summary>
        public static void AddDefaultItems(WebLayoutUIItemCollection collection)
       {
            collection.Add(new WebLayoutCommandItem(new WebLayoutMeasureCommand()));
            collection.Add(new WebLayoutCommandItem(new WebLayoutBufferCommand()));
            collection.Add(new WebLayoutCommandItem(new WebLayoutSelectWithinCommand()));
            collection.Add(new WebLayoutSeparatorItem());
            collection.Add(new WebLayoutCommandItem(new WebLayoutViewOptionsCommand()));
        }
    }
}
