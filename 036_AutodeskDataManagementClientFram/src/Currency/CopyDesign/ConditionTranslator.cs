using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign
{
    /// <summary>
    /// This is an interface for the search page to use when building other search conditions.
    /// </summary>
    internal interface ConditionTranslator
    {
        /// <summary>
        /// Turns one search condition into the list of conditions to send to the server, which may
        /// contain several conditions.
        /// </summary>
        List<SearchCondition> GetServerSearchConditions(SearchCondition cond);
    }
}
