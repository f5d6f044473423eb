/*
 * Extends ResourceManager so that each string fetched through GetString(name, culture) is passed
 * through a caller-supplied function before being returned. That function must be assigned via
 * ReplacePlaceholder first, because reading the property while it is unset throws.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Globalization;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml.DataModels.LRS
{
    public partial class TagReplaceResourceManager : ResourceManager
    {
        private Func<string,string> replaceTag;

        public TagReplaceResourceManager([NotNull] string baseName, [NotNull] Assembly assembly) : base(baseName, assembly) { }

        public Func<string,string> ReplacePlaceholder
        {
            get
            {
                if (ReferenceEquals(null, replaceTag))
                {
                    throw new InvalidOperationException("Replace tag function is not set.");
                }
                return replaceTag;
            }
            set { replaceTag = value; }
        }

        public override string GetString(string name, CultureInfo culture)
        {
            string text = base.GetString(name, culture);
            // Going through the property rather than the field means a lookup made before a
            // function is assigned throws InvalidOperationException instead of returning the raw
            // resource text.
            text = ReplacePlaceholder(text);
            return text;
        }
    }
}
