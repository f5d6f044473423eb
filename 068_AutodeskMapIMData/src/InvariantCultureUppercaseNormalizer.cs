using System;
using Autodesk.Map.IM.Data.MetaData;


namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// <see cref="InvariantCultureUppercaseNormalizer"/> implements the <see cref="INormalizer"/>
    /// interface in order to implement case insensitive use of strings that are stored in (meta)
    /// data dictionaries using the invariant culture uppercase.
    /// </summary>
    /// <example>
    /// <para>This sample demonstrates how to design a custom
    /// <see cref="INormalizer"/> that uses the 
    /// <see cref="InvariantCultureUppercaseNormalizer"/> for normalization
    /// of all string attributes.</para>
    /// <code lang="cs">
    /// <![CDATA[
    /// // a predefined meta table that is knowingly case insensitive
    /// public class MyCaseInsensitiveMetaTable : MetaTable
    /// {
    ///		private INormalizer uppercaseNormalizer = new InvariantCultureUppercaseNormalizer ();
    /// 
    ///		protected override MetaAttributeList GetNormalizedMetaAttributeList (MetaAttributeList attributeList)
    ///		{
    ///			MetaAttributeList normalized = new MetaAttributeList ();
    ///			foreach (MetaAttribute metaAttribute in attributeList)
    ///			{
    ///				MetaAttribute normalizedMetaAttribute;
    ///				if (typeof(string) == metaAttribute.Value.GetType ())
    ///				{
    ///					normalizedMetaAttribute = new MetaAttribute (
    ///						new string ((char[])uppercaseNormalizer.Normalize (metaAttribute.Value)), 
    ///						metaAttribute.HashIndex, 
    ///						null, 
    ///						metaAttribute.Comment, 
    ///						metaAttribute.Id);
    ///				}
    ///				else
    ///				{
    ///					normalizedMetaAttribute = new MetaAttribute (
    ///						metaAttribute.Value, 
    ///						metaAttribute.HashIndex, 
    ///						null, 
    ///						metaAttribute.Comment, 
    ///						metaAttribute.Id);
    ///				}
    /// 
    ///				normalized.Add (normalizedMetaAttribute);
    ///			}
    /// 
    ///			return normalized;
    ///		}
    /// }
    /// ]]>
    /// </code>
    /// </example>
    public class InvariantCultureUppercaseNormalizer : INormalizer
    {
        ///	<see cref="INormalizer.Normalize"/>
        public object Normalize(object obj)
        {
            // Only strings are changed; null and every other type come back as the same reference.
            string s = obj as string;
            if (s == null)
            {
                return obj;
            }

            // The invariant culture gives the same key on every machine, whereas culture-specific
            // rules can map some letters differently, so one stored name could get two keys. For
            // example "Pipe" and "PIPE" both become "PIPE".
            return s.ToUpperInvariant();
        }
    }
}
