/*
 * Models one key/value parameter pair and maps it to and from ParameterPairType.
 */
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// One extra key/value parameter that an invoke URL command passes on.
    /// </summary>
    public class WebLayoutParameterPair : WebLayoutModelObject
    {
        public static string PROP_KEY = "Key";
        public static string PROP_VALUE = "Value";

        private string key;
        private string value;

        public WebLayoutParameterPair()
        {
        }

        public WebLayoutParameterPair(string key, string value)
        {
            // This constructor sets the fields directly, so building a pair does not go through
            // SetProperty.
            this.key = key;
            this.value = value;
        }

        public string Key
        {
            get { return key; }
            set { SetProperty(ref key, value, PROP_KEY); }
        }

        public string Value
        {
            get { return value; }
            // "this.value" is needed because the setter's implicit value parameter hides the field
            // of the same name.
            set { SetProperty(ref this.value, value, PROP_VALUE); }
        }

        public object GetXMLObject()
        {
            ParameterPairType pair = new ParameterPairType();
            pair.Key = key;
            pair.Value = value;
            return pair;
        }

        public void SetXMLObject(object xmlObject)
        {
            // An object of any other type leaves both fields unchanged.
            if (xmlObject is ParameterPairType)
            {
                ParameterPairType pair = (ParameterPairType)xmlObject;
                key = pair.Key;
                value = pair.Value;
            }
        }
    }
}
