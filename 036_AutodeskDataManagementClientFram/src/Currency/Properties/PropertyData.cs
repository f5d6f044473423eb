/*
 * Turns a raw link-state property value into display text, and defines a serializable holder for a
 * numbering-scheme choice made of a default ID and a set of selected IDs. GetDisplayValue maps the
 * numbers 1.0 and 0.0 to fixed strings and otherwise falls back to the value's own text.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
	using System;
	using System.Collections.Generic;
	using Autodesk.Connectivity.WebServices;
	using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
	using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
	using Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods;
	using Autodesk.DataManagement.Client.Framework.Vault.Internal.ConnectionServiceMethods;
	using Autodesk.DataManagement.Client.Framework.Vault.Internal.CopyDesign;

	public class FMLinkState
	{
		public static string GetDisplayValue(object val)
		{
			// `as double?` gives null for anything that is not a boxed double, so a boxed int 1 or
			// the string "1" skips both checks and reaches the fallback.
			if (val as double? == 1.0) { return PropertyValueConstants.FMLinkStateStrings.UpToDate; }
			if (val as double? == 0.0) { return PropertyValueConstants.FMLinkStateStrings.OutOfDate; }
			// A null value yields an empty string instead of throwing.
			return val?.ToString() ?? String.Empty;
		}
	}
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign
{
	using System;
	using System.Collections.Generic;

    [Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.ComponentModel.Browsable(false)]
	public sealed class CopyDesignNumSchemeSetting
	{
		public string DefaultID { get; set; }
		public HashSet<string> Selected { get; set; } //Set of all selected Ids
		public CopyDesignNumSchemeSetting() { }
	}
}
