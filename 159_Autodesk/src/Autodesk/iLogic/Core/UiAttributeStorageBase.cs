/*
 * Wraps an Inventor document and reports whether it holds any attribute set whose name starts with
 * the internal UI prefix.
 */
using System;
using Inventor;

namespace Autodesk.iLogic.Core
{
	internal class UiAttributeStorageBase
	{
		private const string AttributeSetNamePrefix = "iLogicInternalUi_";
		protected readonly Document document;

		internal UiAttributeStorageBase(Document doc)
		{
			this.document = doc;
		}

		public bool AnyExist
    {
        get
        {
            // A null document counts as having no such sets instead of throwing.
            if (this.document == null)
            {
                return false;
            }
            foreach (Inventor.AttributeSet attributeSet in this.document.AttributeSets)
            {
                // Ordinal comparison makes the prefix match case-sensitive and
                // culture-independent; the scan stops at the first match.
                if (attributeSet.Name.StartsWith(AttributeSetNamePrefix, StringComparison.Ordinal))
                {
                    return true;
                }
            }
            return false;
        }
    }
	}
}
