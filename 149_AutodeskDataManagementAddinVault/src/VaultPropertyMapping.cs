/*
 * Extends PropertyMapping with a CreateNew flag that only this class can set.
 */
using System;

using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Utilities;

namespace Autodesk.DataManagement.Addin.Vault
{
	public class VaultPropertyMapping : PropertyMapping
	{
		public Boolean CreateNew { get; private set; }
	}
}
