/*
 * Records which catalogue objects and special identifiers one parsed rule refers to, then writes
 * the matching VB member declarations and initializer statements for the generated rule class. The
 * parser feeds identifiers through AddVbIdentifier and may withdraw some with RemoveVbIdentifier;
 * AddDeclarations and AddAssignments then read the collected state. Catalogue objects are kept in
 * m_ruleObjects in first-seen order. ThisApplication, ThisServer, ThisDoc, ActiveSheet,
 * AssetNameLanguage and Break are tracked by boolean flags because they have no catalogue entry.
 * Identifiers that depend on other objects pull those in through recursive calls, so the objects
 * they read are declared and assigned as well.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace iLogic
{
    // This class collects the special identifiers used in a parsed rule and writes
    // the object declarations and initializations that the rule generator code needs.

    // From those identifiers it defines the list of variables that need declaration
    // in the 'host' class in the generated code plus text to use in the 'initializer'.

    /// <summary>
    /// Keeps track of those special identifiers actually referenced in the rule for
    /// variable declarations and assignments at execution of the rule. It also tells
    /// whether or not the rule requires the Inventor application.
    /// </summary>
    public class RuleObjectsParseList
    {
        /// <summary>
        /// Once this is true it stays true: AddVbIdentifier only ever sets it, and
        /// RemoveVbIdentifier never clears it.
        /// </summary>
        public bool NeedsInventor => m_needsInventor;

        private bool m_needsInventor = false;
        private bool m_hasThisApplication = false;
        private bool m_hasThisServer = false;
        private bool m_hasThisDoc = false;
        private bool m_hasActiveSheet = false;
        private bool m_hasAssetNameLanguage = false;
        private bool m_hasBreak = false;

        /// <summary>
        /// Holds the shared catalogue objects themselves, one per object, in first-seen order; that
        /// order is also the order of the generated declarations and assignments.
        /// </summary>
        private readonly List<StandardObjectInRule> m_ruleObjects = new List<StandardObjectInRule>();

        /// <summary>
        /// isMember marks an identifier seen as a member access: it can still mark the rule as
        /// needing Inventor, but it adds nothing to declare. isDotAfterIdentifier is passed on to
        /// FindObject for entries that require a dot.
        /// </summary>
        internal void AddVbIdentifier(string identifier, bool isMember = false, bool isDotAfterIdentifier = true)
        {
            // The Inventor check runs before the isMember test, so member names listed in
            // m_needsInventorIdentifiers still count.
            if (!m_needsInventor)
                m_needsInventor = RuleObjectsList.IdentifierNeedsInventor(identifier);

            if (isMember)
                return;

            if (String.Equals(identifier, "ThisApplication", StringComparison.OrdinalIgnoreCase))
            {
                m_hasThisApplication = true;
                m_needsInventor = true;
                // ThisApplication is later assigned from InventorVb.Application, so the iLogicVb
                // entry, found through its InventorVb alias, must be declared as well; the
                // duplicate check below adds it only once.
                AddVbIdentifier("InventorVb", default, true);
                return;
            }

            if (String.Equals(identifier, "ThisServer", StringComparison.OrdinalIgnoreCase))
            {
                m_hasThisServer = true;
                m_needsInventor = true;
                AddVbIdentifier("InventorVb", default ,true);
                return;
            }

            if (String.Equals(identifier, "ThisDoc", StringComparison.OrdinalIgnoreCase))
            {
                m_hasThisDoc = true;
                m_needsInventor = true;
                AddVbIdentifier("InventorVb", default, true);
                return;
            }

            // There is no return here: after InventorVb is pulled in, control falls past the next
            // checks to the catalogue lookup, which adds the ThisDrawing entry itself.
            if (String.Equals(identifier, "ThisDrawing", StringComparison.OrdinalIgnoreCase))
            {
                m_needsInventor = true;
                AddVbIdentifier("InventorVb", default, true);
            }

            if (IsActiveSheet(identifier))
            {
                m_hasActiveSheet = true;
                m_needsInventor = true;
                // The ActiveSheet property reads ThisDrawing.ActiveSheet, so ThisDrawing is added,
                // and that call in turn adds InventorVb. For a rule that uses only ActiveSheet,
                // m_ruleObjects ends up as iLogicVb, then ThisDrawing.
                AddVbIdentifier("ThisDrawing", default, true);
                return;
            }
            // AssetNameLanguage and Break only set flags; AddDeclarations writes their members
            // from fixed text.
            if (string.Equals(identifier, RuleObjectsList.AssetNameLanguageIdentifier, StringComparison.OrdinalIgnoreCase))
            {
                m_hasAssetNameLanguage = true;
                return;
            }
            if (string.Equals(identifier, RuleObjectsList.BreakIdentifier, StringComparison.OrdinalIgnoreCase))
            {
                m_hasBreak = true;
                return;
            }

            // check for the rest of the pre-defined objects in the list
            var ruleObject = RuleObjectsList.FindObject(m_ruleObjects, identifier, isDotAfterIdentifier);
            // The per-rule list is searched first, so repeated uses of a name or of its alias add
            // the entry only once.
            if (ruleObject != null)
                return; // already in the list

            // it's one of the standard objects of RuleObjectsList; add it to m_ruleObjects
            ruleObject = RuleObjectsList.FindObject(identifier, isDotAfterIdentifier);
            // Names that are not in the catalogue, such as the rule's own variables, are ignored.
            if (ruleObject == null)
                return; // it's not one of the standard RuleObjectList list of objects

            m_ruleObjects.Add(ruleObject);
        }

        /// <summary>
        /// Removes entries by main name only, ignoring case, so passing an alias removes nothing
        /// from m_ruleObjects. The ThisApplication, ThisServer, ThisDoc and ActiveSheet flags,
        /// NeedsInventor, and any entries pulled in as dependencies are left unchanged.
        /// </summary>
        internal void RemoveVbIdentifier(string identifier)
        {
            m_ruleObjects.RemoveAll(o => string.Equals(o.m_mainName, identifier, StringComparison.OrdinalIgnoreCase));

            if (string.Equals(identifier, RuleObjectsList.AssetNameLanguageIdentifier, StringComparison.OrdinalIgnoreCase))
            {
                m_hasAssetNameLanguage = false;
                return;
            }

            if (string.Equals(identifier, RuleObjectsList.BreakIdentifier, StringComparison.OrdinalIgnoreCase))
            {
                m_hasBreak = false;
                return;
            }
        }

        private bool IsActiveSheet(string identifier)
        {
            return String.Equals(identifier, "ActiveSheet",
                                 StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Writes one member line indented two spaces, for example "  Private GoExcel As IGoExcel".
        /// </summary>
        private static void AddPrivateVariableDeclaration(StringBuilder execRule, string varName, string varType)
        {
            execRule.AppendLine($"  Private {varName} As {varType}");
        }

        private static void AddPrivateConstDeclaration(StringBuilder execRule, string varName, string varType, string value)
        {
            execRule.AppendLine("  Private Const " + varName + " As " + varType + " = " + value);
        }

        /// <summary>
        /// Reads only the state collected during parsing and writes class-level member
        /// declarations, so it belongs after all identifiers have been added or removed.
        /// </summary>
        public void AddDeclarations(StringBuilder execRule)
        {
            // declare any standard objects actually used
            foreach (var o in m_ruleObjects)
            {
                // An alias gets its own field of the same type; AddAssignments later points it at
                // the main object.
                AddPrivateVariableDeclaration(execRule, o.m_mainName, o.m_type);
                if (!string.IsNullOrEmpty(o.m_alternateName))
                {
                    AddPrivateVariableDeclaration(execRule, o.m_alternateName, o.m_type);
                }
            }

            if (m_hasThisApplication)
                AddPrivateVariableDeclaration(execRule, "ThisApplication", "Inventor.Application");
            if (m_hasThisServer)
                AddPrivateVariableDeclaration(execRule, "ThisServer", "Inventor.InventorServerObject");
            if (m_hasThisDoc)
                AddPrivateVariableDeclaration(execRule, "ThisDoc", "ICadDoc");

            // Written as a property rather than a field, so reading it delegates to
            // ThisDrawing.ActiveSheet and assigning a sheet activates that sheet.
            if (m_hasActiveSheet)
            {
                execRule.AppendLine();
                execRule.AppendLine("  Private Property ActiveSheet As IManagedSheet");
                execRule.AppendLine("   <System.Diagnostics.DebuggerNonUserCode()> _");
                execRule.AppendLine("   Get");
                execRule.AppendLine("     Return ThisDrawing.ActiveSheet");
                execRule.AppendLine("   End Get");
                execRule.AppendLine("   <System.Diagnostics.DebuggerNonUserCode()> _");
                execRule.AppendLine("   Set(ByVal value As IManagedSheet)"); // straight vb : setter has to have ByVal
                execRule.AppendLine("     value.Sheet.Activate");
                execRule.AppendLine("   End Set");
                execRule.AppendLine("  End Property");
                execRule.AppendLine();
            }

            // Reads and writes go straight through to m_iLogicHost.AssetNameLanguage in the
            // generated class.
            if (m_hasAssetNameLanguage)
            {
                execRule.AppendLine();
                execRule.AppendLine("  Private Property AssetNameLanguage As String");
                execRule.AppendLine("   <System.Diagnostics.DebuggerNonUserCode()> _");
                execRule.AppendLine("   Get");
                execRule.AppendLine("     Return m_iLogicHost.AssetNameLanguage");
                execRule.AppendLine("   End Get");
                execRule.AppendLine("   <System.Diagnostics.DebuggerNonUserCode()> _"); // straight vb : setter must have ByVal
                execRule.AppendLine("   Set(ByVal value As String)");
                execRule.AppendLine("     m_iLogicHost.AssetNameLanguage = value");
                execRule.AppendLine("   End Set");
                execRule.AppendLine("  End Property");
                execRule.AppendLine();
            }

            // The generated Break sub stops only when a debugger is attached, so a rule that calls
            // Break runs on normally without one.
            if (m_hasBreak)
            {
                execRule.AppendLine();
                execRule.AppendLine("  <System.Diagnostics.DebuggerNonUserCode()> _");
                execRule.AppendLine("  Private Sub Break()");
                execRule.AppendLine("    If (Debugger.IsAttached) Then Debugger.Break()");
                execRule.AppendLine("  End Sub");
                execRule.AppendLine();
            }

            // This is written for every rule, whatever identifiers it uses. ToString gives the
            // enum member name and Name gives the short type name, producing "  Private Const
            // AllLogicWithValuesAndProperties As XmlSaveOption =
            // XmlSaveOption.AllLogicWithValuesAndProperties", which lets rule code use the member
            // name without qualifying it.
            string saveOptionText = Autodesk.iLogic.Interfaces.XmlSaveOption.AllLogicWithValuesAndProperties.ToString();
            string saveOptionType = typeof(Autodesk.iLogic.Interfaces.XmlSaveOption).Name;
            string saveOptionFullName = saveOptionType + "." + saveOptionText;
            AddPrivateConstDeclaration(execRule, saveOptionText, saveOptionType, saveOptionFullName);
        }

        /// <summary>
        /// Catalogue objects are assigned first because the fixed assignments below read InventorVb
        /// and iLogicVb, which must already hold the object.
        /// </summary>
        public void AddAssignments(StringBuilder execRule)
        {
            foreach (var o in m_ruleObjects)
            {
                execRule.AppendLine($"    Me.{o.m_mainName} = {o.m_initAssign}");
                if (!string.IsNullOrEmpty(o.m_alternateName))
                {
                    // The alias is bound to the same instance instead of evaluating initAssign a
                    // second time, for example Me.InventorVb = Me.iLogicVb.
                    execRule.AppendLine($"    Me.{o.m_alternateName} = Me.{o.m_mainName}");
                }
            }

            if (m_hasThisApplication)
                execRule.AppendLine("   ThisApplication = InventorVb.Application");
            if (m_hasThisServer)
                execRule.AppendLine("   ThisServer = InventorVb.InventorServer");
            // iLogicVb and InventorVb refer to the same object here; the loop above assigned both,
            // since ThisDoc pulled that entry in.
            if (m_hasThisDoc)
                execRule.AppendLine("   ThisDoc = New CadDoc(iLogicVb.RuleDocument, InventorVb.InventorServer)");
        }

    }

}
