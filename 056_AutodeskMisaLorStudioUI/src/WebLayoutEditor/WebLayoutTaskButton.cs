/*
 * Models a task bar button with five text properties, each of whose setters notifies through
 * SetProperty. The properties round-trip to a TaskButtonType: GetXMLObject copies the fields into
 * a new instance, and SetXMLObject copies them back. Defaults come from localized strings keyed by
 * button name and property name.
 */
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    public class WebLayoutTaskButton : WebLayoutModelObject
    {
        /// <summary>
        /// Each constant serves both as the change-notification name and as the suffix of the
        /// localized-string key.
        /// </summary>
        public const string PROP_NAME = "Name";
        public const string PROP_TOOLTIP = "Tooltip";
        public const string PROP_DESCRIPTION = "Description";
        public const string PROP_IMAGEURL = "ImageURL";
        public const string PROP_DISABLEDIMAGEURL = "DisabledImageURL";
        private string name;
        private string tooltip;
        private string description;
        private string imageURL;
        private string disabledImageURL;


        public WebLayoutTaskButton()
        {

        }


        /// <summary>
        /// A null or empty button name leaves all five fields null.
        /// </summary>
        public WebLayoutTaskButton(string button)
        {
            InitializeToDefaults(button);
        }


        public void InitializeToDefaults(string button)
        {
            if (button != null && button.Length > 0)
            {
                // For example, button "Home" yields keys such as "WebLayoutTaskButton.Home.Name"
                // and "WebLayoutTaskButton.Home.ImageURL".
                string kprefix = "WebLayoutTaskButton." + button + ".";
                // Fields are written directly rather than through the property setters, so loading
                // defaults raises no change notifications.
                this.name = Autodesk.MisaLor.Studio.UI.LocalizedStrings.GetString(kprefix + PROP_NAME);
                this.tooltip = Autodesk.MisaLor.Studio.UI.LocalizedStrings.GetString(kprefix + PROP_TOOLTIP);
                this.description = Autodesk.MisaLor.Studio.UI.LocalizedStrings.GetString(kprefix + PROP_DESCRIPTION);
                this.imageURL = Autodesk.MisaLor.Studio.UI.LocalizedStrings.GetString(kprefix + PROP_IMAGEURL);
                this.disabledImageURL = Autodesk.MisaLor.Studio.UI.LocalizedStrings.GetString(kprefix + PROP_DISABLEDIMAGEURL);
            }
        }


        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value, WebLayoutTaskButton.PROP_NAME); }
        }


        public string Tooltip
        {
            get { return tooltip; }
            set { SetProperty(ref tooltip, value, WebLayoutTaskButton.PROP_TOOLTIP); }
        }


        public string Description
        {
            get { return description; }
            set { SetProperty(ref description, value, WebLayoutTaskButton.PROP_DESCRIPTION); }
        }


        public string ImageURL
        {
            get { return imageURL; }
            set { SetProperty(ref imageURL, value, WebLayoutTaskButton.PROP_IMAGEURL); }
        }


        public string DisabledImageURL
        {
            get { return disabledImageURL; }
            set { SetProperty(ref disabledImageURL, value, WebLayoutTaskButton.PROP_DISABLEDIMAGEURL); }
        }


        public virtual object GetXMLObject()
        {
            TaskButtonType button = new TaskButtonType
            {
                Name = this.name,
                Tooltip = this.tooltip,
                ImageURL = this.imageURL,
                Description = this.description,
                DisabledImageURL = this.disabledImageURL
            };
            return button;
        }


        /// <summary>
        /// A null input or one that is not a TaskButtonType leaves the fields unchanged. Like
        /// InitializeToDefaults, this writes the fields directly and raises no notifications.
        /// </summary>
        public virtual void SetXMLObject(object xmlObject)
        {
            if (xmlObject != null && xmlObject is TaskButtonType)
            {
                TaskButtonType button = xmlObject as TaskButtonType;
                this.name = button.Name;
                this.tooltip = button.Tooltip;
                this.imageURL = button.ImageURL;
                this.description = button.Description;
                this.disabledImageURL = button.DisabledImageURL;
            }
        }
    }
}
