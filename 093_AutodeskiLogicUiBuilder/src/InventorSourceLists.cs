/*
 * Groups the parameter, rule and iProperty source lists, each bound to its own tree list and image
 * index. Each list is loaded lazily the first time its source is requested. Loaded flags turn
 * later Load calls for the same source into no-ops. For the browser pane, parameters and
 * iProperties are never loaded; only rules are.
 */
using System.Collections.Generic;
using DevExpress.XtraTreeList;
using Autodesk.iLogic.UiBuilderCore.Data;

namespace Autodesk.iLogic.UiBuilder
{
    class InventorSourceLists
    {
        private readonly bool forBrowserPane;
        private ParameterSourceLists parameterSourceLists;
        private RuleSourceLists ruleSourceLists;
        private iPropertySourceLists propertySourceLists;

        /// <summary>
        /// Each flag is set after the first successful load and is never reset, so Load cannot be
        /// used to refresh a list.
        /// </summary>
        private bool parametersLoaded, rulesLoaded, propertiesLoaded;

        /// <summary>
        /// uiModelImageIndices must hold the Parameter, Rule, CodeblocksRule and iProperty keys, or
        /// the indexer throws KeyNotFoundException.
        /// </summary>
        internal InventorSourceLists(InventorConnector connector, TreeList parameterTreeList, TreeList ruleTreeList, TreeList iPropertyTreeList, bool forBrowserPane, Dictionary<ModelUiTreeNodeType, int> uiModelImageIndices)
        {
            this.forBrowserPane = forBrowserPane;
            parameterSourceLists = new ParameterSourceLists(connector, parameterTreeList, uiModelImageIndices[ModelUiTreeNodeType.Parameter]);
            ruleSourceLists = new RuleSourceLists(connector, ruleTreeList,
                uiModelImageIndices[ModelUiTreeNodeType.Rule],
                uiModelImageIndices[ModelUiTreeNodeType.CodeblocksRule]
            );
            propertySourceLists = new iPropertySourceLists(connector, iPropertyTreeList, uiModelImageIndices[ModelUiTreeNodeType.iProperty]);
        }

        internal void Load(InventorSourceEnum source)
        {
            switch (source)
            {
                case InventorSourceEnum.Parameters:
                    // In the browser pane the flag stays false and the parameter list is never
                    // filled.
                    if (!parametersLoaded && !forBrowserPane)
                    {
                        parameterSourceLists.Load();
                        parametersLoaded = true;
                    }
                    break;
                case InventorSourceEnum.iProperties:
                    if (!propertiesLoaded && !forBrowserPane)
                    {
                        propertySourceLists.Load();
                        propertiesLoaded = true;
                    }
                    break;
                case InventorSourceEnum.Rules:
                    // Rules load in both modes; this is the only source the browser pane loads.
                    if (!rulesLoaded)
                    {
                        ruleSourceLists.Load();
                        rulesLoaded = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Delegates without checking parametersLoaded, so the tree is built from whatever the
        /// parameter lists currently hold.
        /// </summary>
        internal void ConstructParameterTree(ParameterFilterChoice filterChoice)
        {
            parameterSourceLists.ConstructTree(filterChoice);
        }
    }
}
