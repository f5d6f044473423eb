/*
 * Holds the fixed catalogue of iLogic rule objects and the identifier sets that the parser checks
 * while it scans a rule. Each StandardObjectInRule entry pairs a main name, an optional alias, a
 * declared type name and the expression that initializes it. RuleObjectsParseList copies the
 * entries a rule actually uses and turns their type and expression text into declarations and
 * assignments in the generated VB code. Every lookup here compares names ordinally and ignores
 * case. The two declaration-check sets are built on first access and then cached in static fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace iLogic
{
    // Manages the identifiers that are known as objects in iLogicVb and should be declared for the rule (straight-vb)
    // and assigned before executing the rule. The actual identifiers for this use, being present in the code,
    // is managed by class 'RuleObjectsParseList'.

    /// <summary>
    /// A static list of iLogic objects that need to be addressable from any rule.
    /// Some of these are declared and populated by the parser. Others like ThisDoc are parsed as
    /// variable in the rule.
    /// </summary>
    public static class RuleObjectsList
    {
        /// <summary>
        /// Counts only catalogue entries; the extra names such as ThisDoc or ActiveSheet that
        /// GetRuleObjectNames appends are not included.
        /// </summary>
        public static int Count()
        {
            return m_ruleObjects.Count;
        }

        /// <summary>
        /// Order matters here, because FindObject returns the first match. An entry's alias is
        /// declared with the same type and assigned the same instance as its main name. A fifth
        /// constructor argument of true marks the entry for RequiresDeclarationCheckIdentifiers; it
        /// does not set m_requiresDot.
        /// </summary>
        private static List<StandardObjectInRule> m_ruleObjects = new List<StandardObjectInRule>()
        {
            new StandardObjectInRule("iProperties", "", "IiProperties",   "host.GetiProperties()"),
            new StandardObjectInRule("Feature", "", "ICadFeature", "host.GetCadFeature()"),
            new StandardObjectInRule("Component", "", "ICadComponent", "host.GetCadComponent()"),
            new StandardObjectInRule("Parameter", "DynaParam", "IParamDynamic",  "host.GetParamDynamic()"),
            new StandardObjectInRule("MultiValue", "", "IMultiValueParam", "host.GetMultiValueParam()"),
            new StandardObjectInRule("iLogicVb", "InventorVb", "ILowLevelSupport", "host.GetLowLevelSupport()"),
            new StandardObjectInRule("GoExcel", "", "IGoExcel", "host.GetGoExcel()"),
            new StandardObjectInRule("Constraint", "", "IAssemConstraint", "host.GetAssemConstraint()"),
            new StandardObjectInRule("Constraints", "", "IManagedConstraints", "host.GetManagedAssembly().Constraints", true),
            new StandardObjectInRule("Joint", "", "IAssemJoint", "host.GetAssemJoint()", true),
            new StandardObjectInRule("iPart", "iAssembly", "IiPartRowChanger",  "host.GetiPartRowChanger()"),
            new StandardObjectInRule("iFeature", "", "IiFeatureRowChanger",  "host.GetiFeatureRowChanger()"),
            new StandardObjectInRule("Measure", "", "ICadMeasure", "host.GetMeasure()"),
            new StandardObjectInRule("SharedVariable", "", "ISharedVariable", "host.GetSharedVariable()"),
            new StandardObjectInRule("SheetMetal", "", "ISheetMetal", "host.GetSheetMetal()"),
            new StandardObjectInRule("WorkPlane", "", "ICadWorkPlane", "host.GetWorkPlane()"),
            new StandardObjectInRule("Sketch", "", "ICadSketch",  "host.GetCadSketch()"),
            new StandardObjectInRule("ThisBOM", "", "ICadBom", "host.GetCadBom()"),
            new StandardObjectInRule("RuleArguments", "", "IRuleArguments", "host.GetRuleArguments()"),
            new StandardObjectInRule("iLogicForm", "", "IiLogicForm", "host.GetiLogicForm()"),
            new StandardObjectInRule("ThisAssembly", "", "IManagedAssembly", "host.GetManagedAssembly()", true),
            new StandardObjectInRule("Components", "", "IManagedComponents", "host.GetManagedAssembly().Components", true),
            new StandardObjectInRule("Patterns", "", "IManagedPatterns", "host.GetManagedAssembly().Patterns", true),
            new StandardObjectInRule("Logger", "", "IRuleLogger", "host.GetLogger()", true),
            new StandardObjectInRule("ThisDrawing", "", "IManagedDrawing", "host.GetManagedDrawing()"),
            new StandardObjectInRule("iLogicVault", "", "iLogicVaultClass", "host.GetiLogicVault()", true)
        }; // for each CAD there could be other objects

        // Identifiers whose use in a rule requires the Inventor application
        private static string[] m_needsInventorIdentifiers =
            {"ThisApplication", "ThisServer", "ThisDoc",
            "Application", "RuleDocument", "CenterOfGravity",
            "MemberEditScope", "Param",
            "InventorComponent", "InventorComponentInThisContext", "InventorFeature",
            "ThisBOM", "ThisDrawing",
            "ActiveSheet", "RunRule", "RunExternalRule", "RuleArguments",
            "ThisAssembly", "Components", "Constraints", "Patterns"
            };


        /// <summary>
        /// Searches the shared catalogue. RuleObjectsParseList also calls the list overload with
        /// its own per-rule list, to find entries it has already taken.
        /// </summary>
        static public StandardObjectInRule FindObject(string name, bool isDotAfterIdentifier)
        {
            return FindObject(m_ruleObjects, name, isDotAfterIdentifier);
        }

        /// <summary>
        /// Scans in order and returns the first entry whose main name or alias equals name,
        /// ignoring case, or null when nothing matches. For example, "inventorvb" returns the
        /// iLogicVb entry through its alias.
        /// </summary>
        static public StandardObjectInRule FindObject(List<StandardObjectInRule> ruleObjects, string name, bool isDotAfterIdentifier)
        {
            foreach (StandardObjectInRule standardObject in ruleObjects)
            {
                // Entries flagged m_requiresDot are recognized only when a dot follows the
                // identifier, so a bare use of such a name matches nothing here.
                if (standardObject.m_requiresDot && !isDotAfterIdentifier) { continue; }
                if (String.Equals(standardObject.m_mainName, name ,StringComparison.OrdinalIgnoreCase))
                    return standardObject;
                if (String.Equals(standardObject.m_alternateName, name, StringComparison.OrdinalIgnoreCase))
                    return standardObject;
            }
            return null;
        }

        /// <summary>
        /// Case-insensitive membership test against m_needsInventorIdentifiers; a name that is only
        /// in the catalogue, such as GoExcel, returns false.
        /// </summary>
        static public bool IdentifierNeedsInventor(string name)
        {
            foreach (string standardIdentifier in m_needsInventorIdentifiers)
            {
                if (String.Equals(standardIdentifier, name, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a new list on each call: every main name, each non-empty alias, then the names
        /// that RuleObjectsParseList declares outside the catalogue. Break is not included.
        /// </summary>
        public static IEnumerable<string> GetRuleObjectNames()
        {
            var names = new List<string>();
            foreach(var o in m_ruleObjects)
            {
                names.Add(o.m_mainName);
                if (!string.IsNullOrEmpty(o.m_alternateName))
                {
                    names.Add(o.m_alternateName);
                }
            }

            // These names have no catalogue entry; RuleObjectsParseList tracks them with its own
            // flags and writes their declarations from fixed text.
            names.Add("ThisApplication");
            names.Add("ThisServer");
            names.Add("ThisDoc");
            names.Add("ActiveSheet");
            names.Add(AssetNameLanguageIdentifier);

            return names;
        }

        /// <summary>
        /// Filled on first read from the main names of entries created with
        /// requiresDeclarationCheck true, such as ThisAssembly or Logger; aliases are not added.
        /// Membership ignores case.
        /// </summary>
        internal static HashSet<string> RequiresDeclarationCheckIdentifiers
        {
            get
            {
                if (_requiresDeclarationCheckIdentifiers == null)
                {
                    _requiresDeclarationCheckIdentifiers = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    m_ruleObjects.ForEach(o =>
                    {
                        if (o.RequiresDeclarationCheck) _requiresDeclarationCheckIdentifiers.Add(o.m_mainName);
                    });
                    // Break is added by hand because it becomes a generated subroutine rather than
                    // a catalogue entry.
                    _requiresDeclarationCheckIdentifiers.Add(BreakIdentifier);

                }
                return _requiresDeclarationCheckIdentifiers;
            }
        }

        /// <summary>
        /// Created on first read; it holds AssetNameLanguage alone and also compares names ignoring
        /// case.
        /// </summary>
        internal static HashSet<string> RequiresExplicitDeclarationCheckIdentifiers
        {
            get
            {
                if (_requiresExplicitDeclarationCheckIdentifiers == null)
                {
                    _requiresExplicitDeclarationCheckIdentifiers = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
                    {
                        AssetNameLanguageIdentifier
                    };
                }
                return _requiresExplicitDeclarationCheckIdentifiers;
            }
        }

        /// <summary>
        /// RuleObjectsParseList matches these names to set the flags that emit the
        /// AssetNameLanguage property and the Break subroutine.
        /// </summary>
        internal const string AssetNameLanguageIdentifier = "AssetNameLanguage";
        internal const string BreakIdentifier = "Break";

        /// <summary>
        /// Set of the standard top-level identifiers for ILogic that require a declaration check.
        /// Contains the rule objects flagged for it (ThisAssembly, Components etc.) and Break.
        /// Used solely for compile time checking
        /// </summary>
        private static HashSet<string> _requiresDeclarationCheckIdentifiers;

        /// <summary>
        /// Set of all of the standard top-level identifiers for ILogic that require declaration. Contains f.e. AssetNameLanguage etc.
        /// Used solely for compile time checking
        /// </summary>
        private static HashSet<string> _requiresExplicitDeclarationCheckIdentifiers;
    }

    /// <summary>
    /// A single catalogue entry. RuleObjectsParseList adds these same instances to its per-rule
    /// list by reference, so a field changed on one entry is seen through the catalogue and through
    /// every rule that took it.
    /// </summary>
    public class StandardObjectInRule
    {
        /// <summary>
        /// type is written verbatim as the VB declaration type and initAssign as the right-hand
        /// side of the generated assignment, so both must be valid VB text. Pass an empty
        /// alternateName when there is no alias; any non-empty alias gets its own declaration and
        /// assignment.
        /// </summary>
        public StandardObjectInRule(string mainName, string alternateName, string type, string initAssign, bool requiresDeclarationCheck = false)
        {
            m_mainName = mainName;
            m_alternateName = alternateName;
            m_type = type;
            m_initAssign = initAssign;
            RequiresDeclarationCheck = requiresDeclarationCheck;
        }

        public string m_mainName;
        public string m_alternateName;
        public string m_type;
        public string m_initAssign;
        /// <summary>
        /// The constructor does not set this, so it stays false unless assigned afterwards; when
        /// true, FindObject skips the entry for identifiers that have no dot after them.
        /// </summary>
        public bool m_requiresDot;
        public bool RequiresDeclarationCheck { get; }
    }
}
