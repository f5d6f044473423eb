/*
 * WebLayout is the root model of a web layout. It holds a title, a ping-server flag, a map, the UI
 * controls and a command collection, and all of them are created and registered as children in the
 * constructor. SetXMLObject and GetXMLObject map the whole tree to and from Xml.WebLayoutType by
 * handing each part to that part's own XML methods. The part fields are only assigned in the
 * constructor, so loading refills the existing objects rather than replacing them.
 */
using System.Collections.Generic;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    public class WebLayout : WebLayoutModelObject
    {
        /// <summary>
        /// These property names are passed to SetProperty by the Title and EnablePingServer
        /// setters.
        /// </summary>
        public const string PROP_TITLE = "Title";
        public const string PROP_ENABLEPINGSERVER = "EnablePingServer";

        WebLayoutMap map;
        bool enablePingServer;
        WebLayoutToolbar toolbar;
        WebLayoutInformationPane informationPane;
        WebLayoutContextMenu contextMenu;
        WebLayoutTaskPane taskPane;
        WebLayoutStatusBar statusBar;
        WebLayoutZoomControl zoomControl;
        WebLayoutCommandCollection commandSet;
        
        string title;

        /// <summary>
        /// Defaults are an empty title and ping-server enabled.
        /// </summary>
        public WebLayout()
        {
            this.title = "";

            this.map = new WebLayoutMap();

            this.enablePingServer = true;
            // The basic commands come first, then AddRange appends the custom commands that have
            // defaults.
            this.commandSet = WebLayoutBasicCommand.GetBasicCommands();
            this.commandSet.AddRange(WebLayoutCustomCommand.GetCustomDefaultableCommands());

            this.toolbar = new WebLayoutToolbar();
            this.informationPane = new WebLayoutInformationPane();
            this.contextMenu = new WebLayoutContextMenu();
            this.taskPane = new WebLayoutTaskPane();
            this.statusBar = new WebLayoutStatusBar();
            this.zoomControl = new WebLayoutZoomControl();

            // Every part, including the command collection, is registered as a child of this
            // layout.
            this.RegisterChild(this.map);
            this.RegisterChild(this.toolbar);
            this.RegisterChild(this.informationPane);
            this.RegisterChild(this.contextMenu);
            this.RegisterChild(this.taskPane);
            this.RegisterChild(this.statusBar);
            this.RegisterChild(this.zoomControl);
            this.RegisterChild(this.commandSet);
        }

        public WebLayoutMap Map
        {
            get { return this.map; }
        }

        public bool EnablePingServer
        {
            get { return this.enablePingServer; }
            // Writes go through SetProperty with the matching PROP_ constant rather than assigning
            // the field directly.
            set { this.SetProperty(ref this.enablePingServer, value, PROP_ENABLEPINGSERVER); }
        }

        public WebLayoutToolbar Toolbar
        {
            get { return this.toolbar; }
        }

        public WebLayoutInformationPane InformationPane
        {
            get { return this.informationPane; }
        }

        public WebLayoutContextMenu ContextMenu
        {
            get { return this.contextMenu; }
        }

        public WebLayoutTaskPane TaskPane
        {
            get { return this.taskPane; }
        }

        public WebLayoutStatusBar StatusBar
        {
            get { return this.statusBar; }
        }
        
        public WebLayoutZoomControl ZoomControl
        {
            get { return this.zoomControl; }
        }

        public WebLayoutCommandCollection CommandSet
        {
            get { return this.commandSet; }
        }

        public string Title
        {
            get { return this.title; }
            set { this.SetProperty(ref this.title, value, PROP_TITLE); }
        }

        #region IXMLObject Members

        public virtual void SetXMLObject(object xmlObject)
        {
            // A null value or another type leaves the layout unchanged.
            if (xmlObject != null && xmlObject is Xml.WebLayoutType)
            {
                Xml.WebLayoutType xmlWebLayout = (Xml.WebLayoutType)xmlObject;
                // Title and the ping flag are written straight to their fields here, so
                // SetProperty does not run for them during a load.
                this.title = xmlWebLayout.Title;
                this.map.SetXMLObject(xmlWebLayout.Map);
                this.enablePingServer = xmlWebLayout.EnablePingServer;

                this.toolbar.SetXMLObject(xmlWebLayout.ToolBar);
                this.informationPane.SetXMLObject(xmlWebLayout.InformationPane);
                this.contextMenu.SetXMLObject(xmlWebLayout.ContextMenu);
                this.taskPane.SetXMLObject(xmlWebLayout.TaskPane);
                this.statusBar.SetXMLObject(xmlWebLayout.StatusBar);
                this.zoomControl.SetXMLObject(xmlWebLayout.ZoomControl);
                // The command collection is loaded with SetFromXML, and GetXMLObject saves it with
                // GetXMLItems, rather than through SetXMLObject/GetXMLObject.
                this.commandSet.SetFromXML(xmlWebLayout.CommandSet);
            }
        }

        public virtual object GetXMLObject()
        {
            // A new XML object is built on each call. Each cast assumes the child returns its
            // matching Xml type and throws InvalidCastException otherwise.
            Xml.WebLayoutType xmlObject = new Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml.WebLayoutType();
            xmlObject.Title = this.title;
            xmlObject.Map = (Xml.MapType)this.map.GetXMLObject();
            xmlObject.EnablePingServer = this.enablePingServer;
            xmlObject.ToolBar = (Xml.ToolBarType)this.toolbar.GetXMLObject();
            xmlObject.InformationPane = (Xml.InformationPaneType)this.informationPane.GetXMLObject();
            xmlObject.ContextMenu = (Xml.ContextMenuType)this.contextMenu.GetXMLObject();
            xmlObject.TaskPane = (Xml.TaskPaneType)this.taskPane.GetXMLObject();
            xmlObject.StatusBar = (Xml.StatusBarType)this.statusBar.GetXMLObject();
            xmlObject.ZoomControl = (Xml.ZoomControlType)this.zoomControl.GetXMLObject();
            xmlObject.CommandSet = this.commandSet.GetXMLItems();

            return xmlObject;
        }

        #endregion
    }
}
