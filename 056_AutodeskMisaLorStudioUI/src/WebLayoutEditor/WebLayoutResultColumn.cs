/*
 * Models one result column of a search, holding the column's title and the feature property it
 * shows, and maps it to and from ResultColumnType.
 */
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// One column of a search command's result: its title and the feature property it shows.
    /// </summary>
    public class WebLayoutResultColumn : WebLayoutModelObject
    {
        public static string PROP_NAME = "Name";
        public static string PROP_PROPERTY = "Property";

        private string name;
        private string property;

        public WebLayoutResultColumn()
        {
        }

        public WebLayoutResultColumn(string name, string property)
        {
            // This constructor sets the fields directly, without going through SetProperty.
            this.name = name;
            this.property = property;
        }

        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value, PROP_NAME); }
        }

        public string Property
        {
            get { return property; }
            set { SetProperty(ref property, value, PROP_PROPERTY); }
        }

        public object GetXMLObject()
        {
            ResultColumnType column = new ResultColumnType();
            column.Name = name;
            column.Property = property;
            return column;
        }

        public void SetXMLObject(object xmlObject)
        {
            // An object that is not a ResultColumnType leaves both fields as they were.
            if (xmlObject is ResultColumnType)
            {
                ResultColumnType column = (ResultColumnType)xmlObject;
                name = column.Name;
                property = column.Property;
            }
        }
    }
}
