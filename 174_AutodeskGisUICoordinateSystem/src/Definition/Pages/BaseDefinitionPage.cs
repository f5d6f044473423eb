/*
 * Base WPF page for the coordinate system definition editor, with an OwnerType dependency
 * property, a reference to the hosting window and a list of validation messages. Its
 * UpdateEditModeUI does nothing and its ValidationPage always passes, so pages override them and
 * fill validationErrors, which GetErrorMessage then joins.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Gis.UI.CoordinateSystem.Definition.Pages
{
    public class BaseDefinitionPage : UserControl
    {
        public static DependencyProperty OwnerTypeProperty = DependencyProperty.Register("OwnerType", typeof(CSEditType), typeof(BaseDefinitionPage));
        public CSEditType OwnerType
        {
            get { return (CSEditType)GetValue(OwnerTypeProperty); }
            set { SetValue(OwnerTypeProperty, value); }
        }
        protected System.Collections.Generic.IList<string> validationErrors = new System.Collections.Generic.List<string>();

        internal Window DefinitionWindow { get; set; }
        public BaseDefinitionPage()
            : base()
        {
        }
        public virtual void UpdateEditModeUI()
        {
        }
        internal virtual bool ValidationPage(Autodesk.Gis.UI.CoordinateSystem.ViewModel.CoordSysDefinitionBase defViewOld)
        {
            return true;
        }

        public string GetErrorMessage()
        {
            string res = "";
            foreach (string err in validationErrors)
            {
                // Each message is put after a line break, so a non-empty result starts with CRLF;
                // an empty list gives an empty string.
                res += "\r\n" + err;
            }
            return res;
        }
    }
}
