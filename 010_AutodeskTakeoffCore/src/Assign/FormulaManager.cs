/*
 * Writes the current catalog parameter values of template-derived takeoff items back into the
 * Formula attributes of an XML options file that sits beside their template. UpdateFormula walks
 * the entity tree from the root given to Instance and collects every item flagged FromTemplate. It
 * then hands that list to UpdataFormulaInOptionFile. That method loads the file, finds each item's
 * element by its id attribute, copies parameter values onto the element's children by position,
 * and saves the file in place. The root is the only state kept between calls.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using System.Xml;
using Autodesk.Takeoff.Common.Data;
using System.IO;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Utilities.Controls;

using System.Windows.Forms;

namespace Autodesk.Takeoff.Core.Assign
{
    class FormulaManager
    {
        private ITakeoffEntity mRoot;
        private FormulaManager(ITakeoffEntity root)
        {
            mRoot = root;
        }
        /// <summary>
        /// Each call builds a new manager bound to the given root; instances share nothing.
        /// </summary>
        public static FormulaManager Instance(ITakeoffEntity root)
        {
            return new FormulaManager(root);
        }
        public void UpdateFormula()
        {
            IList<ITakeoffItem> peeItems = new List<ITakeoffItem>();
           
            this.CollectCatalogItems(mRoot, peeItems);

            if(peeItems.Count == 0)
            {
                return;
            }

            // One file serves the whole batch: it is named from the first collected item's
            // TemplatePath, so every item's element is looked up in that single file.
            string fileName = peeItems[0].TemplatePath + ".Options";
            UpdataFormulaInOptionFile(fileName, peeItems);
        }

        private void UpdataFormulaInOptionFile(string fileName, IList<ITakeoffItem> peeItems)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            // A missing options file makes the update a no-op; nothing is created.
            if (!File.Exists(fileName))
            {
                return;
            }

            try
            {                
                doc.Load(fileName);
                 
                foreach (ITakeoffItem item in peeItems)
                {
                    // Items without catalog parameters are skipped before any XML lookup.
                    if (item.CatalogParameters != null && item.CatalogParameters.Count > 0)
                    {
                        XmlNode peeNode = null;
                        try
                        {
                            // Matches the first element anywhere in the document whose id
                            // attribute equals the item ID.
                            string xPath = "//*[@id='" + item.ID + "']";
                            peeNode = doc.SelectSingleNode(xPath);
                            if (peeNode == null)
                            {
                                continue;
                            }
                        }
                        catch (System.Xml.XPath.XPathException xpe)
                        {
                            // An ID that makes the expression invalid is reported in a message
                            // box, and only that item is skipped.
                            ErrMsgReporter.ShowExcliamMsgBox(xpe.Message);
                            continue;
                        }
                        // Returns the first collected item with this ID, so with duplicate IDs the
                        // earliest item supplies the values.
                        ITakeoffItem srcItem = GetItem(item.ID, peeItems);
                        // Values are mapped by position, so they are written only when the
                        // parameter count equals the child count; with 3 parameters and 4 children
                        // nothing is written.
                        if(srcItem != null && srcItem.CatalogParameters != null && srcItem.CatalogParameters.Count == peeNode.ChildNodes.Count)
                        {
                            IList<CatalogParameter> parameterList = srcItem.CatalogParameters;
                            int index = 0;
                            foreach(XmlNode child in peeNode.ChildNodes)
                            {
                                // A child without a Formula attribute keeps its slot: index still
                                // advances, so child 2 always takes parameter 2.
                                XmlNode nodeFormula = child.Attributes.GetNamedItem("Formula");
                                if(nodeFormula != null)
                                    nodeFormula.Value = parameterList[index].Value;
                                index++;
                            }
                        }
                    }
                }
                // A malformed file throws XmlException before this save runs, so the file stays
                // unchanged and no message is shown.
                doc.Save(fileName);
            }
            catch (XmlException ) 
            {
            }
            finally
            {
                doc = null;
            }
        }

        private void CollectCatalogItems(ITakeoffEntity entity, IList<ITakeoffItem> peeItems)
        {
            // Groups and the root are descended into first; the block after this one runs for
            // every entity, group or not.
            if (entity is ITakeoffGroup || entity is ITakeoffRoot)
            {
                foreach(ITakeoffEntity child in entity.Children)
                       CollectCatalogItems(child,peeItems);
            }
            {
                ITakeoffItem item = entity as ITakeoffItem;
                if(item != null && item.FromTemplate)
                    peeItems.Add(item);
            }
        }

        private ITakeoffItem GetItem(string id, IList<ITakeoffItem> peeItems)
        {
            foreach(ITakeoffItem item in peeItems)
            {
                if(item.ID == id)
                    return item;
            }
            return null;
        }
    }
}
