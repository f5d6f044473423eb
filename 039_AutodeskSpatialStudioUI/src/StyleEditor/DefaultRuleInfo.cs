/*
 * Holds the band name, filter type, label text and label format used for the default theme. The
 * three string setters ignore an empty string, so once a non-empty value is stored, assigning ""
 * leaves it in place. LabelFormat accepts any integer.
 */
using System;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    // Contains information for the default theme
    public class DefaultRuleInfo
    {
        #region Private members

        /// <summary>
        /// All three strings start as "". Because the setters skip "", a field can go back to ""
        /// only if it has never been set to anything else.
        /// </summary>
        private string bandName = "";
        private string filterType = "";
        private string labelText = "";
        /// <summary>
        /// Defaults to 0, and the setter does no range check.
        /// </summary>
        private int labelFormat;

        #endregion // Private members

        #region Public properties

        public DefaultRuleInfo()
        {
        }

        // Band name
        // An empty string "" is ignored.
        public string BandName
        {
            get { return bandName; }
            set
            {
                // An ordinal compare with "" returns 0 only for the empty string. Null compares
                // less than "", not equal to it, so a null value is stored.
                if (String.Compare(value, "", StringComparison.Ordinal) == 0)
                    return;

                bandName = value;
            }
        }

        // Filter type
        // An empty string "" is ignored.
        public string FilterType
        {
            get { return filterType; }
            set
            {
                if (String.Compare(value, "", StringComparison.Ordinal) == 0)
                    return;

                filterType = value;
            }
        }

        // Label text
        // An empty string "" is ignored.
        public string LabelText
        {
            get { return labelText; }
            set
            {
                if (String.Compare(value, "", StringComparison.Ordinal) == 0)
                    return;

                labelText = value;
            }
        }

        public int LabelFormat
        {
            get { return labelFormat; }
            set { labelFormat = value; }
        }

        #endregion // Public properties

    }
}
