/*
 * Checks that the core's formula manager writes an item's catalog parameter formulas into the
 * ".Options" XML file beside its template, matched by item id. Each test writes its own Options
 * file, runs UpdateFormula on a root entity through reflection, and reads the file back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DataModel.Entities;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    public class FormulaManagerTests : IDisposable
    {
        /// <summary>
        /// Only the ".Options" file next to this path is ever written; the template path itself is
        /// never created.
        /// </summary>
        private readonly string mTemplate = Path.Combine(Path.GetTempPath(), "template-" + Guid.NewGuid().ToString("N") + ".att");

        public void Dispose()
        {
            File.Delete(mTemplate + ".Options");
        }

        // The formula manager is internal to the core; the core's commands call it the same way.
        private static void UpdateFormula(ITakeoffEntity root)
        {
            // The true argument makes GetType throw when the type is not found, instead of
            // returning null.
            Type manager = Assembly.Load("Autodesk.Takeoff.Core").GetType("Autodesk.Takeoff.Core.Assign.FormulaManager", true);
            // The static Instance takes the root entity, and UpdateFormula is then called on what
            // it returns.
            object instance = manager.GetMethod("Instance", BindingFlags.Public | BindingFlags.Static).Invoke(null, new object[] { root });
            manager.GetMethod("UpdateFormula").Invoke(instance, null);
        }

        [Fact]
        public void TemplateItemFormulasAreWrittenToTheOptionsFile()
        {
            // Only the Item with id wall-1 should change; "other" keeps its formula 9.
            File.WriteAllText(mTemplate + ".Options",
                "<Options><Item id='wall-1'><Parameter Name='Height' Formula='0'/><Parameter Name='Width' Formula='0'/></Item>" +
                "<Item id='other'><Parameter Name='Height' Formula='9'/></Item></Options>");

            ITakeoffGroup group = TakeoffEntityFactory.CreateGroupEntity("Walls");
            IAreaTakeoffItem item = TakeoffEntityFactory.CreateAreaItemEntity("Wall");
            item.ID = "wall-1";
            item.TemplatePath = mTemplate;
            item.CatalogParameters = new List<CatalogParameter>
            {
                new CatalogParameter(0, "Height", "Length * 0.5", "ft", 0),
                new CatalogParameter(0, "Width", "2", "ft", 0),
            };
            ((TakeoffEntity)group).AppendChild(item);

            // Run on the group, so the item is reached as a child of the root.
            UpdateFormula(group);

            XmlDocument doc = new XmlDocument();
            doc.Load(mTemplate + ".Options");
            XmlNodeList wall = doc.SelectNodes("//Item[@id='wall-1']/Parameter/@Formula");
            // The first Parameter node takes the first parameter's formula and the second node the
            // second.
            Assert.Equal("Length * 0.5", wall[0].Value);
            Assert.Equal("2", wall[1].Value);
            Assert.Equal("9", doc.SelectSingleNode("//Item[@id='other']/Parameter/@Formula").Value);
        }

        // Parameters pair with the item's child nodes by position, also past a node that has no formula.
        [Fact]
        public void AParameterNodeWithoutAFormulaKeepsTheNextFormulasInPlace()
        {
            // The Note node has no Formula attribute, but it still takes a position.
            File.WriteAllText(mTemplate + ".Options",
                "<Options><Item id='wall-1'><Parameter Name='Note'/><Parameter Name='Width' Formula='0'/></Item></Options>");

            IAreaTakeoffItem item = TakeoffEntityFactory.CreateAreaItemEntity("Wall");
            item.ID = "wall-1";
            item.TemplatePath = mTemplate;
            item.CatalogParameters = new List<CatalogParameter>
            {
                new CatalogParameter(0, "Note", "Plaster", "", 0),
                new CatalogParameter(0, "Width", "2", "ft", 0),
            };

            UpdateFormula(item);

            XmlDocument doc = new XmlDocument();
            doc.Load(mTemplate + ".Options");
            // Width keeps its position and gets "2".
            Assert.Equal("2", doc.SelectSingleNode("//Item[@id='wall-1']/Parameter[@Name='Width']/@Formula").Value);
        }
    }
}
