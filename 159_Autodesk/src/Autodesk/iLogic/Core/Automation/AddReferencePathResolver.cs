/*
 * Resolves one add-reference entry to a path: a non-rule file found for the document wins,
 * otherwise the name is kept unchanged.
 */
using System;
using Autodesk.iLogic.Exec;
using Inventor;
using iLogic;

namespace Autodesk.iLogic.Core.Automation;

internal static class AddReferencePathResolver
{
    internal static string Resolve(iLogicCentral central, Document document, string addReference)
    {
        // Only central is checked; document and addReference are passed on as given.
        if (central == null)
        {
            throw new ArgumentNullException(nameof(central));
        }

        Func<string, string> find = fileName =>
        {
            var resolved = ExternalRuleFinder.FindNonRuleFile(fileName, document, central.InventorServerObject);
            return !string.IsNullOrEmpty(resolved) ? resolved : fileName;
        };

        return AddReferenceResolution.ResolveOne(addReference, find);
    }
}
