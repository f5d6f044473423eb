/*
 * Fetches change orders for a set of ids in one call, returning a dictionary keyed by Int64 id so
 * each result can be matched to the id asked for.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Autodesk.DataManagement.Client.Framework.Vault;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection
{
	public interface IChangeOrderManager
	{
		IDictionary<Int64, ChangeOrder> GetChangeOrdersByIds( IEnumerable<Int64> coIds );
	}
}
