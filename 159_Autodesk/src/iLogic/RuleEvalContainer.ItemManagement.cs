using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.ForRuleCode;
using Autodesk.iLogic.Interfaces;
using Inventor;

namespace iLogic
{
    /// <summary>
    /// The rule objects that need the host application or that manage items of the document:
    /// Component, Measure, GoExcel, iLogicVb, iLogicForm, ThisAssembly and ThisDrawing. The
    /// rule's ThisAssembly and ThisDrawing are made once per run, and what they began is finished
    /// when the rule has run.
    /// </summary>
    internal partial class RuleEvalContainer : IAssetNameLanguageProvider
    {
        private ManagedAssembly m_thisAssembly;
        private Autodesk.iLogic.Core.ManagedDrawing.ManagedDrawing m_thisDrawing;
        private GoExcel m_goExcel;

        public string AssetNameLanguage { get; set; }

        /// <summary>
        /// The internal name of a rule stored in the document; null for an external rule, whose
        /// managed items then need a group name.
        /// </summary>
        private string RuleInternalName
        {
            get { return (m_rule as RuleStorage.RuleInDocument)?.InternalName; }
        }

        private static InventorServerObject Server
        {
            get { return iLogicCentral.Instance.InventorServerObject; }
        }

        public ICadComponent GetCadComponent()
        {
            var component = new ComponentInRule(m_rootDoc, Server);
            m_stylesInEnglishHandler.ComponentInRule = component;
            return component;
        }

        public ICadMeasure GetMeasure()
        {
            return new CadMeasure(m_rootDoc, Server);
        }

        public IGoExcel GetGoExcel()
        {
            return m_goExcel ?? (m_goExcel = new GoExcel(m_rootDoc, Server as InventorServer, iLogicCentral.Instance.MyExcelCache));
        }

        public ILowLevelSupport GetLowLevelSupport()
        {
            return new LowLevelInRule(m_rootDoc, iLogicCentral.Instance, m_rule);
        }

        public IiLogicForm GetiLogicForm()
        {
            return iLogicCentral.Instance.UiBuilderGlue?.CreateFormObjectForRuleCode(m_rootDoc, iLogicCentral.Instance.Application);
        }

        public IManagedAssembly GetManagedAssembly()
        {
            return m_thisAssembly ?? (m_thisAssembly = new ManagedAssembly(m_rootDoc, Server, RuleInternalName, this));
        }

        public IManagedDrawing GetManagedDrawing()
        {
            return m_thisDrawing ?? (m_thisDrawing = new Autodesk.iLogic.Core.ManagedDrawing.ManagedDrawing(m_rootDoc, Server as InventorServer, RuleInternalName));
        }

        /// <summary>
        /// After the rule has run: the spreadsheet is let go, the managed items are finished. When
        /// the rule failed, only the assembly's constraint option is put back.
        /// </summary>
        private void FinishRuleObjects(bool ruleSucceeded)
        {
            m_goExcel?.Quit();
            if (ruleSucceeded)
                FinishItemManagement(m_thisAssembly, m_thisDrawing);
            else
                m_thisAssembly?.ResetOptions();
            m_goExcel = null;
            m_thisAssembly = null;
            m_thisDrawing = null;
        }

        /// <summary>
        /// Ends what the rule's ThisAssembly and ThisDrawing began: the managed items that the rule
        /// did not add again this run are deleted, and the assembly's constraint option is put
        /// back. Either may be null when the rule did not use it.
        /// </summary>
        internal static void FinishItemManagement(Autodesk.iLogic.Core.ForRuleCode.ManagedAssembly thisAssembly,
                                                  Autodesk.iLogic.Core.ManagedDrawing.ManagedDrawing thisDrawing)
        {
            if (thisAssembly != null && thisAssembly.IsValid)
                thisAssembly.CleanManagedItems();
            if (thisDrawing != null && thisDrawing.IsValid)
                thisDrawing.CleanManagedItems();
        }
    }
}
