/*
 * Holds the stored layout of one grid column (name, display position, visibility and width) and
 * converts it to and from a comma-separated text form. Parse reads either the four-field form
 * name,index,visible,width or the two-field form name,width. ToString writes only name and width,
 * so a round trip through text loses position and visibility, and the caller must restore them.
 * CompareTo orders settings for display: visible columns come before hidden ones, visible columns
 * are ordered by DisplayIndex, and ties and hidden columns are ordered by name.
 */
using System;
using JetBrains.Annotations;
using System.Xml.Serialization;

namespace Autodesk.Map.IM.Forms.UserControls.GridView
{
    [Serializable]
    [XmlRoot("col")]
    [System.Diagnostics.DebuggerDisplay("Name = {Name}, DisplayIndex = {DisplayIndex}, Visible = {Visible}")]
    public class TBGridViewColumnSetting : IComparable<TBGridViewColumnSetting>
    {
        /// <summary>
        /// Separates the fields within one setting; the grid-level string uses ';' between
        /// settings, so the two characters must stay distinct.
        /// </summary>
        public const char Separator = ',';
        private int displayIndex;
        private string name;
        private int width;
        private bool visible;
        private string caption;

        #region Properties

        [XmlAttribute("name")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [XmlAttribute("index")]
        public int DisplayIndex
        {
            get { return displayIndex; }
            set { displayIndex = value; }
        }

        [XmlAttribute("visible")]
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        [XmlAttribute("width")]
        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        /// <summary>
        /// Not serialized and has no setter, so only a constructor gives it a value; an instance
        /// built by the parameterless constructor keeps it null.
        /// </summary>
        [XmlIgnore]
        public string Caption
        {
            get { return caption; }
        }

        #endregion

        internal TBGridViewColumnSetting()
        {
        }

        public TBGridViewColumnSetting(ITBGridColumn col)
            : this(col.Name, col.DisplayIndex, col.Visible, col.Width, col.Caption)
        {
        }

        /// <summary>
        /// int.MinValue marks an unknown position, which TBGridViewSetting replaces with the
        /// setting's position in the stored string; the column is assumed visible.
        /// </summary>
        public TBGridViewColumnSetting(string name, int width)
            : this(name, int.MinValue, true, width, null)
        {
        }

        public TBGridViewColumnSetting(string name, int orderIndex, bool visible, int width, [CanBeNull] string caption)
        {
            this.name = name;
            this.displayIndex = orderIndex;
            this.visible = visible;
            // Note: column widths are persisted as DPI-dependent values.
            this.width = width;
            // A null or empty caption falls back to the column name.
            this.caption = string.IsNullOrEmpty(caption) ? name : caption;
        }

        /// <summary>
        /// Parse back the settings from it's string representation of <see cref="TBGridViewColumnSetting.ToString"/>
        /// </summary>
        /// <param name="setting"></param>
        /// <returns></returns>
        public static TBGridViewColumnSetting Parse(string setting)
        {
            try
            {
                var val = setting.Split(Separator);
                // More than two fields selects the full form. For example, "Parcel,3,False,120"
                // gives index 3, hidden, width 120, while "Parcel,120" gives width 120 with the
                // unknown-position marker.
                if (val.Length > 2)
                {
                    return new TBGridViewColumnSetting(val[0], int.Parse(val[1]),
                                                       bool.Parse(val[2]),
                                                       int.Parse(val[3]), null);
                }

                return new TBGridViewColumnSetting(val[0], int.Parse(val[1]));
            }
            catch (IndexOutOfRangeException ex)
            {
                throw new FormatException(
                    "Settings could not be parsed, the string is not well formatted", ex);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                throw new FormatException(
                    "Settings could not be parsed, the string is not well formatted", ex);
            }
        }

        /// <summary>
        /// Serialize this settings to its string representation<br/>
        /// The format is <code>"{Name},{Width}"</code>.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The placeholder order puts Separator between name and width, so name "Parcel" and
            // width 120 give "Parcel,120".
            return string.Format("{0}{2}{1}", Name, Width, Separator);

        }

        /// <summary>
        /// Sorts the column data based on <see cref="DisplayIndex"/>
        /// </summary>
        /// <param name="other">The setting to be used to determine order of appearance</param>
        /// <returns></returns>
        public int CompareTo([NotNull] TBGridViewColumnSetting other)
        {
            // Worked case: visible A at index 2 against visible B at index 5 gives -3, so A sorts
            // first. This difference is returned only when both columns are visible and their
            // indices differ.
            int result = DisplayIndex - other.DisplayIndex;

            //invisible columns to end of list
            if (Visible && !other.visible)
            {
                return -1;
            }

            if (!Visible && other.visible)
            {
                return 1;
            }

            //visible = false and result = 0 fix the addUniqueMissingColumn issue
            if (((!Visible && !other.visible) || result == 0))
            {
                // Ordinal name comparison gives hidden columns, and columns with equal indices, a
                // stable order.
                return string.Compare(Name, other.Name, StringComparison.Ordinal);
            }

            return result;
        }
    }
}
