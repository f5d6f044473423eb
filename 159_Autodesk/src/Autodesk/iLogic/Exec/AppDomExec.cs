using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.iLogic.Common.Utility;
using Microsoft.CodeAnalysis;

namespace Autodesk.iLogic.Exec
{
    /// <summary>
    /// What the security scan of a compiled rule found, handed to those who listen before the
    /// rule is loaded. A listener that only reports sets SuppressLoadApproval: the rule is then
    /// not held back for approval.
    /// </summary>
    public class SecurityCheckEventArgs : EventArgs
    {
        internal SecurityCheckEventArgs(object ruleObject, HashSet<string> possiblyUnsafeItems)
        {
            RuleObject = ruleObject;
            PossiblyUnsafeItems = possiblyUnsafeItems;
        }

        /// <summary>
        /// The rule whose code was scanned.
        /// </summary>
        public object RuleObject { get; }

        /// <summary>
        /// The members the code calls that can reach outside the model (files, processes, the
        /// registry, the network, reflection), by type and member name.
        /// </summary>
        public HashSet<string> PossiblyUnsafeItems { get; }

        public bool SuppressLoadApproval { get; set; }
    }

    /// <summary>
    /// The security scan of rule code: finds the possibly unsafe members that a compiled rule
    /// calls, and tells the listeners before the rule is loaded.
    /// </summary>
    internal static class AppDomExec
    {
        internal static event EventHandler<SecurityCheckEventArgs> SecurityCheckEvent;

        /// <summary>
        /// Whole namespaces whose members reach outside the model.
        /// </summary>
        private static readonly string[] UnsafeNamespaces =
        {
            "System.Net", "System.Reflection", "System.Runtime.InteropServices", "Microsoft.Win32",
        };

        /// <summary>
        /// Single types whose members reach outside the model.
        /// </summary>
        private static readonly HashSet<string> UnsafeTypes = new HashSet<string>(StringComparer.Ordinal)
        {
            "System.IO.File", "System.IO.Directory", "System.IO.FileInfo", "System.IO.DirectoryInfo",
            "System.IO.FileStream", "System.IO.StreamWriter", "System.Diagnostics.Process",
            "System.AppDomain", "Microsoft.VisualBasic.FileSystem",
        };

        /// <summary>
        /// The identity of a rule's code, under which the acceptance of that code is kept.
        /// </summary>
        internal static string SourceCodeId(string ruleText)
        {
            return SHA1HashFunction.CalculateHash(ruleText ?? string.Empty);
        }

        /// <summary>
        /// The possibly unsafe members that the compiled code calls, as "Type.Member".
        /// </summary>
        internal static HashSet<string> FindPossiblyUnsafeItems(Compilation compilation)
        {
            var items = new HashSet<string>(StringComparer.Ordinal);
            foreach (SyntaxTree tree in compilation.SyntaxTrees)
            {
                SemanticModel model = compilation.GetSemanticModel(tree);
                foreach (SyntaxNode node in tree.GetRoot().DescendantNodes())
                {
                    ISymbol symbol = model.GetSymbolInfo(node).Symbol;
                    if (symbol == null || symbol.ContainingType == null)
                        continue;
                    if (symbol.Kind != SymbolKind.Method && symbol.Kind != SymbolKind.Property
                        && symbol.Kind != SymbolKind.Field && symbol.Kind != SymbolKind.Event)
                        continue;
                    INamedTypeSymbol type = symbol.ContainingType;
                    string typeName = type.ToDisplayString(SymbolDisplayFormat.CSharpErrorMessageFormat);
                    string namespaceName = type.ContainingNamespace?.ToDisplayString() ?? string.Empty;
                    if (!UnsafeTypes.Contains(typeName)
                        && !UnsafeNamespaces.Any(n => namespaceName == n || namespaceName.StartsWith(n + ".", StringComparison.Ordinal)))
                        continue;
                    string memberName = symbol is IMethodSymbol method && method.MethodKind == MethodKind.Constructor ? "New" : symbol.Name;
                    items.Add(typeName + "." + memberName);
                }
            }
            return items;
        }

        /// <summary>
        /// Tells the listeners what the scan of a rule found.
        /// </summary>
        internal static void RaiseSecurityCheck(object sender, SecurityCheckEventArgs e)
        {
            SecurityCheckEvent?.Invoke(sender, e);
        }
    }
}
