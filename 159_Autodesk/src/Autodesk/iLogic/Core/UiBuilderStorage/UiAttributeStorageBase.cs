/*
 * Gives attribute-based form storage its document reference and a quick test for whether the
 * document holds any form attribute sets. It checks only the name prefix and does not decode or
 * load anything.
 */
using System;

using Autodesk.iLogic.Common.InventorUtils;
using Autodesk.iLogic.Common.Utility;

using Inventor;

using Application = Inventor.Application;
using Attribute = Inventor.Attribute;
using Document = Inventor.Document;

namespace Autodesk.iLogic.Core.UiBuilderStorage
{
	public class UiAttributeStorageBase
	{
		public UiAttributeStorageBase( Document doc )
		{
			document = doc;
		}

		public bool ContainsForms
		{
			get
			{
				// A null document reports no forms instead of throwing.
				if(document == null)
					return false;

				foreach(AttributeSet attributeSet in document.AttributeSets)
					if(attributeSet.Name.StartsWith( AttributeSetNamePrefix, StringComparison.Ordinal ))
						return true;

				return false;
			}
		}

		protected readonly Document document;

		/// <summary>
		/// This must stay equal to the prefix used by UiAttributeStorage, or ContainsForms would
		/// miss its sets.
		/// </summary>
		private const string AttributeSetNamePrefix = "iLogicInternalUi_";
	}
}
