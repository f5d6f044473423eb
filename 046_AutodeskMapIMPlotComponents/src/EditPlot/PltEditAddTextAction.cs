using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Components.EditPlot
{
    /// <summary>
    /// Action used to add texts to decoration areas.
    /// </summary>
    [PltOperationAction(PltOperationModeType.Exclusive)]
    [PltEditActionNodeTypeEnabler(ValidNodeInformationType = typeof (PltPlotStaticTextCategoryNode))]
    [PltEditActionNodeTypeEnabler(Enabled = false, Visible = false, ValidNodeInformationType = null)]
    [PltEditActionRequiredPrivilege(Privilege = PrivilegeType.Update)]
    public class PltEditAddTextAction : PltEditActionBase
    {
        /// <summary>
        /// Key identifying this action; passed to the base constructor as the action key.
        /// </summary>
        internal const string AddTextActionKey = "ACT_PLT_ADD_TEXT";

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="editPlotController">Plot Editpan.</param>
        public PltEditAddTextAction(PltEditPlotController editPlotController)
            : base(editPlotController, AddTextActionKey, Properties.Resources.menu_AddText, Properties.Resources.menu_AddTextTooltip, 
            IconNames.Text.ToString("G"), true, editPlotController.AdaptPltEditAction, null)
        {
            // The delegate is assigned here rather than passed to the base constructor, which
            // receives null for it.
            ExecuteAction = HandleExecuteAction;
        }

        /// <summary>
        /// Handler of the execute action delegate
        /// </summary>
        /// <param name="universalController">ctrl</param>
        /// <param name="action">action</param>
        private void HandleExecuteAction(UniversalController universalController, UniversalAction action)
        {
            // The registrator is disposed on every path, including early return and rethrow, so
            // the registered operation is always released.
            using (PltOperationRegistrator register = new PltOperationRegistrator(new PltOperationImpl(Properties.Resources.menu_AddText)))
            {
                // Another exclusive operation may be running; if registration is refused nothing
                // is started.
                if (!register.InitiateOperation())
                    return;
                try
                {
                    InitiateCreateText((PltEditPlotController)universalController);
                }
                catch (Exception exception)
                {
                    // Passing true to the handler constructor is required by its shown signature;
                    // its meaning is not visible here.
                    PltGlobalExceptionHandler globalExceptionHandler = new PltGlobalExceptionHandler(true);
                    if (!globalExceptionHandler.Handle(exception))
                    {
                        // Exceptions the global handler does not consume propagate unchanged with
                        // the original stack.
                        throw;
                    }
                    // After a handled failure the action is hidden and disabled, so it stays
                    // unavailable until something re-adapts it.
                    action.Enabled = false;
                    action.Visible = false;
                    return;
                }

            }
        }

        /// <summary>
        /// Stipulates the action's availability on plot based on the type of node selected
        /// </summary>
        /// <param name="controller">The controller that manages the context-menu operation</param>
        /// <param name="selectedPlot">The plot selected</param>
        /// <param name="selectedNode">The selected node</param>
        public override void AdaptActionToPlot(PltEditPlotController controller, IPlot selectedPlot, INodeInformation selectedNode)
        {
            // Visibility is always granted here; enabling is left to the node-type enabler
            // attributes on the class.
            Visible = true;
        }

        /// <summary>
        /// Stipulates the action's availability on plot template based on the type of node selected
        /// </summary>
        /// <param name="controller">The controller that manages the context-menu operation</param>
        /// <param name="selectedTemplate">The plot template selected</param>
        /// <param name="selectedNode">The selected node</param>
        public override void AdaptActionToTemplate(PltEditPlotController controller, IPlotTemplate selectedTemplate, INodeInformation selectedNode)
        {
            // Same as for plots: templates always show the action, and the node-type attributes
            // decide enabling.
            Visible = true;
        }

        /// <summary>
        /// Initiate the add text command. Prompt the user for the desired location of the text.
        /// Insert the text into the database.
        /// </summary>
        /// <param name="controller">The <see cref="PltEditPlotController"/> that manages the controller.</param>
        private void InitiateCreateText(PltEditPlotController controller)
        {
            // Make sure this is a valid operation for active plot and get the selected plot
            IPlotBase plot;
            // Both flags are passed as true; a false result means no usable plot, so nothing is
            // prompted.
            if (!controller.VerifyDwgPrerequisites(true, true, out plot))
                return;

            // Veryfy we have a currently selected plot category
            var info = controller.Selected;
            // Without a selected node there is no target category, so the command ends silently.
            if(info == null)
                return;

            // Check if the node selected is the Decoration Text category node
            var decorationTextNode = info as PltPlotStaticTextCategoryNode;
            // Texts are only added when the decoration text category node is selected.
            if (decorationTextNode == null)
                return;

            // Loop until we get premature termination
            while (true)
            {
                // The map logic is fetched on each pass, so every placed text starts from the
                // current document.
                MapLogic mapLogic = controller.Document.Map;

                // Get the point to insert the text
                Point textPoint = mapLogic.GetPoint(Properties.Resources.msg_SelectTextPosition);
                // A null point means the user cancelled the point prompt, which ends the whole
                // loop.
                if (textPoint == null)
                    break;

                // Get text string to insert
                MapPromptStringResult stringResult =
                    mapLogic.GetString(new MapPromptStringOptions(Properties.Resources.msg_EnterText, true));
                // Any status other than OK, including cancel, ends the loop without inserting.
                if (stringResult.Status != MapPromptStatusEnum.OK)
                    break;
                var str = stringResult.StringResult;

                // Get the table to use ie plot text or the reference table
                TBConnection connection = controller.Document.Connection;
                // The reference rows for the decoration text table act as the available text
                // styles.
                var plotTextTable = plot.Connection.GetPlotFeatureClass("PLT_PLOT_DECORATION_TEXT");
                ReferenceRows referenceRows = connection.ReferenceRows;

                // Get all the rows from the reference table
                var refRows = referenceRows[plotTextTable];
                
                // If there are no rows use the active plot text table
                if (refRows.Count == 0)
                {
                    // Ok insert the text
                    plot.AddText(str, textPoint);
                    // With no styles defined, the text is inserted unstyled and the user is asked
                    // for the next position.
                    continue;
                }

                // Get the currently selected reference table row. This could be null
                ReferenceRow currentReferenceRow = referenceRows.GetSelectedRow(plotTextTable);
                // The row selected in the reference table, if any, becomes the preselected prompt
                // answer.
                bool hasSelectedReferenceRow = currentReferenceRow != null;

                // Use a dictionary in case we have two rows with the same name
                IDictionary<int, ReferenceRow> rowDictionary = new Dictionary<int, ReferenceRow>();
                
                // Setup the keyword prompt
                MapPromptKeywordOptions keyWordOptions = new MapPromptKeywordOptions(Properties.Resources.msgSelectTextStyle, null);

                // Add the No Reference Row case
                keyWordOptions.KeyWordList.Add("NOREFROW", Properties.Resources.textNoTextStyleName);
                // Keyword 0 is the "no style" entry; styled rows use 1..Count, so index 2 maps to
                // keyword 3 and REFROW3.
                int defaultKeyword = 0;

                // Loop through all the rows (can't use a for each because we need the enumeration index)
                for (int index = 0; index < refRows.Count; index++)
                {
                    // Duplicate names are harmless because rows are keyed by position, not by
                    // name.
                    ReferenceRow row = refRows[index];

                    // The actual keyword value
                    int keyword = index + 1; 
            
                    // Add the row to the dictionary so we can recall it later
                    rowDictionary.Add(keyword, row);
            
                    // The prompt name e.g REFROW1
                    var promptName = "REFROW" + keyword.ToString();
            
                    // The name as it appears on the prompt
                    var label = row.Name;
            
                    // If there is no name set a default value
                    if (string.IsNullOrEmpty(label))
                    {
                        // Empty or null names get a placeholder label so the prompt never shows a
                        // blank entry.
                        label = Properties.Resources.text_UnkownTextStyleName;
                    }
            
                    // Add the keyword and its label to the prompt
                    keyWordOptions.KeyWordList.Add(promptName, label); 
            
                    // Check to see if the currently selected reference row corresponds to this row.
                    // If it does use this as the prompt default
                    if (hasSelectedReferenceRow && row.Equals(currentReferenceRow))
                    {
                        // If several rows equal the selected row, the last match becomes the
                        // default.
                        defaultKeyword = keyword;
                    }
                }

                // Set the default and re-create the prompt string
                keyWordOptions.DefaultKeyword = defaultKeyword;
                // The prompt text is rebuilt after the keywords and default are set, so it must
                // run last.
                keyWordOptions.ReFormatKeyWords();

                // Ask the user for the reference table row to use
                int keywordResult = mapLogic.GetKeyword(keyWordOptions);

                // If the keyword prompt is canceled get out
                if(keywordResult < 0)
                    break;

                // The user selected the no reference row case
                if (keywordResult == 0)
                {
                    // Ok insert the text
                    plot.AddText(str, textPoint);
                    // Keyword 0 inserts the text without a style and keeps looping.
                    continue;
                } 

                // Get the reference row for the selected keyword
                ReferenceRow selectedRow;
                // A keyword with no matching row ends the loop instead of inserting unstyled.
                if (!rowDictionary.TryGetValue(keywordResult, out selectedRow)) 
                    break;

                // Ok insert the text with the reference table
                plot.AddText(str, textPoint, null, selectedRow);
            }
        }
    }
}
