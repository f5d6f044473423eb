/*
 * Keeps a visibility flag for a web layout element, which starts as true, and maps it to and from
 * the XML control type. Subclasses supply their own XML object through GetXMLObject. SetXMLParams
 * copies the flag onto an XML control being built, and SetXMLObject reads it back.
 */
using System;

using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;


namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// The base class for all WebLayout objects.
    /// </summary>
    public abstract class WebLayoutControl : WebLayoutModelObject
    {
        #region Private Variables

        bool visible;
        public static String PROP_VISIBLE = "Visible";

        #endregion

        #region Constructor

        public WebLayoutControl()
        {
            visible = true;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets/sets the visible state of the component in the viewer.
        /// </summary>
        public bool Visible
        {
            get { return visible; }
            // Changes go through the inherited SetProperty, keyed by PROP_VISIBLE, rather than
            // assigning the field directly.
            set { SetProperty(ref visible, value, PROP_VISIBLE); }
        }

        #endregion

        #region WebLayoutModelObject Abstract Overrides
        public abstract Object GetXMLObject();
        protected virtual void SetXMLParams(WebLayoutControlType xmlControl)
        {
            xmlControl.Visible = visible;
        }

        public virtual void SetXMLObject(object xmlObject)
        {
            // Input that is null or of another type leaves visible unchanged, so a freshly built
            // control stays visible.
            if (xmlObject != null && xmlObject is WebLayoutControlType)
            {
                WebLayoutControlType control = (WebLayoutControlType)xmlObject;
                visible = control.Visible;
            }
        }
        #endregion
    }
}
