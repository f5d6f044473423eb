/*
 * Fills a tree list with a document's parameters, one top-level node per parameter group with its
 * parameters beneath it. Load fetches every group's list from InventorConnector and must run
 * before ConstructTree, which reads those lists. ConstructTree can then be called again with
 * another filter to rebuild the tree from the cached lists without fetching them again. The filter
 * passed in is kept in FilterSetting so that PassesFilter can test each parameter while the groups
 * are appended.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.UiBuilder.Resources;
using System;
using System.Collections.Generic;

namespace Autodesk.iLogic.UiBuilder
{
    internal class ParameterSourceLists
    {
        private readonly InventorConnector InventorConnector;
        private readonly TreeList treeList;
        private readonly int imageIndex;
        private IList<Parameter> modelParameters;
        private IList<Parameter> sheetMetalParameters;
        private IList<Parameter> referenceParameters;
        private IList<Parameter> userParameters;
        private IList<Parameter> finishParameters;
        private IList<Parameter> linkedParameters;
        private IList<Parameter> excelParameters;
        /// <summary>
        /// Set by each ConstructTree call and read by PassesFilter.
        /// </summary>
        private ParameterFilterChoice FilterSetting;

        internal ParameterSourceLists(InventorConnector connector, TreeList treeList, int imageIndex)
        {
            InventorConnector = connector;
            this.treeList = treeList;
            this.imageIndex = imageIndex;
        }

        internal void Load()
        {
            modelParameters = InventorConnector.GetParameters(ParameterGroupEnum.Model);
            sheetMetalParameters = InventorConnector.GetParameters(ParameterGroupEnum.SheetMetal);
            referenceParameters = InventorConnector.GetParameters(ParameterGroupEnum.Reference);
            finishParameters = InventorConnector.GetParameters(ParameterGroupEnum.Finish);
            userParameters = InventorConnector.GetParameters(ParameterGroupEnum.User);
            linkedParameters = InventorConnector.GetParameters(ParameterGroupEnum.Linked);
            excelParameters = InventorConnector.GetParameters(ParameterGroupEnum.LinkedExcel);
        }

        internal void ConstructTree(ParameterFilterChoice filterChoice)
        {
            FilterSetting = filterChoice;
            // Old nodes are cleared first, then all appends are batched between BeginUnboundLoad
            // and EndUnboundLoad.
            treeList.ClearNodes();
            treeList.BeginUnboundLoad();

            // Groups appear in this fixed order, whatever order Load fetched them in.
            ConstructTree(UiStrings.ParametersModel, modelParameters);
            ConstructTree(UiStrings.ParametersSheetMetal, sheetMetalParameters);
            ConstructTree(UiStrings.ParametersReference, referenceParameters);
            ConstructTree(UiStrings.ParametersFinish, finishParameters);
            ConstructTree(UiStrings.ParametersUser, userParameters);
            ConstructTree(UiStrings.ParametersLinked, linkedParameters);
            ConstructTree(UiStrings.ParametersExcel, excelParameters);

            treeList.EndUnboundLoad();

            // Expanding after the batch ends leaves every shown group open with its parameters
            // visible.
            treeList.ExpandAll();
        }

        /// <summary>
        /// The group node is created lazily on the first parameter that passes the filter, so an
        /// empty list, or a group with no matching parameters, adds nothing to the tree.
        /// </summary>
        private void ConstructTree(string groupName, IList<Parameter> parameters)
        {
            TreeListNode groupNode = null;
            foreach (Parameter param in parameters)
            {
                if (PassesFilter(param))
                {
                    if (groupNode == null)
                    {
                        groupNode = treeList.AppendNode(new object[] { groupName }, null);
                        groupNode.StateImageIndex = imageIndex;
                    }

                    TreeListNode node = treeList.AppendNode(new object[] { param.Name }, groupNode);
                    node.StateImageIndex = imageIndex;
                    // The Parameter object is kept on the node's Tag so a selected node can be
                    // mapped back to its parameter.
                    node.Tag = param;
                }
            }
        }

        /// <summary>
        /// All passes everything, Key keeps only parameters flagged IsKey, and Renamed keeps names
        /// that ParameterUtil judges renamed, except those in the Finish list; any other setting
        /// passes nothing.
        /// </summary>
        private bool PassesFilter(Parameter param)
        {
            if (FilterSetting == ParameterFilterChoice.All)
                return true;

            if (FilterSetting == ParameterFilterChoice.Key)
                return param.IsKey;

            if (FilterSetting == ParameterFilterChoice.Renamed)
            {
                if (finishParameters.Contains(param))
                    return false;

                return ParameterUtil.IsParameterNameRenamed(param.Name);
            }

            return false;
        }
    }
}
