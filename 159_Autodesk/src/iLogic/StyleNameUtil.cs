using Inventor;

namespace iLogic
{
    class StyleNameUtil
    {
        private StyleNameUtil()
        {

        }

        /// <summary>
        /// Drops two leading characters and one trailing character; "ab" or shorter names are
        /// returned unchanged.
        /// </summary>
        public static string StripInternalName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return name;
            }

            int len = name.Length;
            if (len < 3)
            {
                return name;
            }

            return name.Substring(2, len - 3);
        }

        public static string StyleName(RenderStyle renderStyle, bool stylesInEnglish)
        {
            if (!stylesInEnglish)
            {
                // In the language of this Inventor.
                return renderStyle.Name;
            }
            // In English, to avoid different serialized names for the same style in different languages.
            return StripInternalName(renderStyle.InternalName);
        }
    }
}
