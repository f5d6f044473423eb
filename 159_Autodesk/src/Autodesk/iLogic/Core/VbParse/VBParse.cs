using System;
using System.Collections.Generic;

using iLogic;
using Autodesk.iLogic.Core.Resources;

namespace Autodesk.iLogic.Core.VbParse
{
    internal class VbParseImports
    {

        /// <summary>
        /// Parses the Imports Statement
        /// First Position is incoming, 
        ///  and the token should be on the first character of the first identifier.
        /// </summary>
        internal static ImportsArguments ParseImportsStatement( string ruleText, ref int kc)
        {

            // Parse the veriable identifier
            StringUtil.SkipWhiteSpaceOnLine(ruleText, ref kc);
            string arg1 = StringUtil.ParseIdentifier(ruleText, ref kc);
            StringUtil.SkipWhiteSpaceOnLine(ruleText, ref kc);
            // An '=' after the first identifier marks the "Imports Alias = Namespace" form;
            // without it the single identifier is the namespace.
            if (kc < ruleText.Length && ruleText[ kc] == '=')
            {
                // there is an alias
                kc++;
                StringUtil.SkipWhiteSpaceOnLine(ruleText, ref kc);
                string arg2 = StringUtil.ParseIdentifier(ruleText, ref kc);
                // kc is left just after the last identifier parsed, so the caller continues from
                // there.
                return new ImportsArguments() { AliasName = arg1, Namespace = arg2  };
            }
            // no alias
            return new ImportsArguments() { Namespace = arg1 };
            
        }
    }

    /// <summary>
    /// The VB.NET access modifiers and related keywords.
    /// </summary>
    internal static class VbKeywords
    {

        /// <summary>
        /// Matching ignores case, as VB keywords do, so "public" and "PUBLIC" both count.
        /// </summary>
        internal static readonly HashSet<string> AccessKeywords = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase)
                    { "Public",
                     "Protected",
                     "Friend",
                     "Private",
                     "ReadOnly",
                     "Static",
                     "Shadows",
                     "Overloads",
                     "Overridable", 
                     "NotOverridable", 
                     "Overrides", 
                     "MustOverride",
                     "Shared" };
    }

    internal class ImportsArguments
    {
        internal string AliasName { get; set; }
        internal string Namespace { get; set; }
    }

}
