/*
 * Copies the given document elements to the clipboard. DoCopySection has the data processor write
 * the elements to a new file under the user's application data folder. It then records that file's
 * path, each leveled section's legend visibility and a section flag in the data object. Finally it
 * copies the takeoff entities of those sections through CopyCmdHandler.DoCopyEntity. A failing
 * step returns early, leaving only the keys set so far.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Core.CommandHandlers.CCPHandler;

namespace Autodesk.Takeoff.Core.CommandHandlers.SectionHandler
{
    internal class CopySectionCmdHandler : CmdHandler
    {
        public CopySectionCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        { 
        }

        public override void OnCommand(CmdContext context)
        {
            CopyPasteCmdContext copyPasteContext = context as CopyPasteCmdContext;
            // Without a CopyPasteCmdContext or its element list, an empty list is copied.
            IList<IDocumentElement> elementList = new List<IDocumentElement>();
            if (copyPasteContext != null
                && copyPasteContext.DocumentElements != null)
            {
                elementList = copyPasteContext.DocumentElements;
            }

            DataObject dataObject = new DataObject();
            DoCopySection(TakeoffInstance, elementList, dataObject);
            // The data object goes on the clipboard even when DoCopySection stopped early; false
            // means it is not kept on the clipboard after the application exits.
            Clipboard.SetDataObject(dataObject, false);
        }
        
        private static IList<ITakeoffEntity> GetCopyingEntities(ITakeoffInstance takeoffInstance, IList<string> hrefList)
        {
            IList<ITakeoffEntity> lstEntity = new List<ITakeoffEntity>();
            // The entity processor fills lstEntity with the entities of the sections whose hrefs
            // are given.
            takeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntitiesFromSections(hrefList, ref lstEntity);
            return lstEntity;
        }
        
        /// <summary>
        /// Collects the markup node IDs of every comparison result for the href; a null result list
        /// gives an empty list.
        /// </summary>
        private static IList<int> GetProcessingCompareResult(ITakeoffInstance takeoffInstance, string href)
        {
            List<int> markupIDList = new List<int>();

            IList<IComparisonResult> results = takeoffInstance.TakeoffCore.CompareProcessor.GetResults(href);

            if (results != null)
            {
                foreach (IComparisonResult comResult in results)
                {
                    foreach (IMarkup markup in comResult.Markups)
                    {
                        markupIDList.Add(markup.NodeID);
                    }
                }
            }
            return markupIDList;
        }

        public static void DoCopySection(ITakeoffInstance takeoffInstance,IList<IDocumentElement> elementList, IDataObject obj)
        {
            string outputFile = Application.UserAppDataPath;
            // Combines the user app data folder, the instance identifier and a random file name,
            // so each copy writes its own file.
            outputFile += @"\" + takeoffInstance.TakeoffApplication.InstanceIdentifier + @"\" + Path.GetRandomFileName();

            // If writing the nodes fails, nothing is added to the data object.
            if (!takeoffInstance.ActiveProject.DocumentManager.DataProcessor.CopyNodes(elementList, outputFile))
            {
                return;
            }

            obj.SetData("OUTPUTSECTIONFILENAME", outputFile);

            Dictionary<string, bool> legendShowes = new Dictionary<string, bool>();
            foreach (ISection section in SectionsLeveler.LevelSections(elementList))
            {
                bool isLegendVisible = takeoffInstance.TakeoffCore.SheetLegendProcessor.GetLegendVisibility(section.Href);
                // Keyed by section href; Dictionary.Add throws if two leveled sections share an
                // href.
                legendShowes.Add(section.Href, isLegendVisible);
            }
            obj.SetData("LEGENDSHOWN", legendShowes);

            obj.SetData("SECTIONCONTAINS", true);

            IEnumerable<ISection> lstSelSection = SectionsLeveler.LevelSections(elementList);

            if(lstSelSection == null)
            {
                return;
            }

            IList<string> hrefList = new List<string>();
            foreach (ISection section in lstSelSection)
            {
                if (section != null)
                {
                    hrefList.Add(section.Href);
                }
            }

            IList<ITakeoffEntity> copyingEntity = GetCopyingEntities(takeoffInstance, hrefList);

            // The canvas-copy and instance keys are set only when the entity copy succeeds.
            if (!CopyCmdHandler.DoCopyEntity(takeoffInstance, copyingEntity, true, true, obj))
            {
                return;
            }

            obj.SetData("CANVASCOPY", true);
            // Stores the active project object itself under this key.
            obj.SetData("TAKEOFFINSTANCEIDENTIFIER", takeoffInstance.ActiveProject);
        }
    }
}
