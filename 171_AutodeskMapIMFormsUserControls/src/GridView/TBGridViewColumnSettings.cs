using System;
using System.Collections.Generic;
using System.Xml.Serialization;

#pragma warning disable CS1591

namespace Autodesk.Map.IM.Forms.UserControls.GridView
{
    /// <summary>
    ///     A collection of TBGridviewSettings, this class is publicly exposed so that you can configure TBGridViews in Code.
    /// </summary>
    [Serializable]
    [XmlRoot("cols")]
    [System.Diagnostics.DebuggerDisplay("Count = {Count}")]
    public class TBGridViewColumnSettings : List<TBGridViewColumnSetting>
    {
        /// <summary>
        /// This parameterless constructor is needed for XML serialization.
        /// </summary>
        public TBGridViewColumnSettings()
        {
        }

        public TBGridViewColumnSettings(int capacity)
            : base(capacity)
        {
        }

        /// <summary>
        ///     Use this property return the first column setting whose <see cref="TBGridViewColumnSetting.Name" /> property match
        ///     the <code>columnName</code>
        /// </summary>
        public TBGridViewColumnSetting this[string columnName]
        {
            get
            {
                foreach (var col in this)
                {
                    // The name match ignores case, while Apply's grid lookup relies on the grid's
                    // own matching. The first match wins when names repeat.
                    if (string.Equals(col.Name, columnName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return col;
                    }
                }

                return null;
            }
        }

        /// <summary>
        ///     Determine whether any column setting in this collection has the <see cref="TBGridViewColumnSetting.Name" />
        ///     <code>columnName</code>
        /// </summary>
        /// <param name="columnName">the column that you want to look for in this collection</param>
        /// <returns>true if columnName is found.</returns>
        public bool Contains(string columnName)
        {
            // Returns false for null or unknown names and never throws.
            return this[columnName] != null;
        }
    }
}
