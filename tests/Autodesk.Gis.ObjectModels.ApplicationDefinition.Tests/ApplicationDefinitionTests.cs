/*
 * Tests the application definition model against the XmlSerializer types it is read from and
 * written to. Read deserializes XML into an ApplicationDefinitionType and copies it into a fresh
 * model with SetFromXmlObject; Write goes the other way through GetAsXmlObject, so
 * Read(Write(Read(x))) is a full round trip. Document holds a typed toolbar container with a
 * flyout, a second untyped container that reuses the name Toolbar, and a widget, which lets the
 * tests check what is kept and what is dropped. The collection tests check change events, and
 * check that reading the same content twice adds nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml;
using Xunit;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition.Tests
{
    public class ApplicationDefinitionTests
    {
        /// <summary>
        /// The xsi prefix is declared so that the xsi:type attributes select the derived container
        /// and item classes during deserialization.
        /// </summary>
        private const string Document =
            "<ApplicationDefinition xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">" +
            "<Title>Parcels</Title><TemplateUrl>fusion/templates/misalor/aqua/index.html</TemplateUrl>" +
            "<MapSet><MapGroup id=\"Main\"><Map><Type>MisaLor</Type><SingleTile>true</SingleTile></Map>" +
            "<Extension><Note>kept</Note></Extension></MapGroup></MapSet>" +
            "<WidgetSet>" +
            "<Container xsi:type=\"UiItemContainerType\"><Name>Toolbar</Name><Type>Toolbar</Type><Position>top</Position>" +
            "<Item xsi:type=\"SeparatorItemType\"><Function>Separator</Function></Item>" +
            "<Item xsi:type=\"FlyoutItemType\"><Function>Flyout</Function><Label>Zoom</Label>" +
            "<Item xsi:type=\"SeparatorItemType\"><Function>Separator</Function></Item></Item></Container>" +
            "<Container><Name>Toolbar</Name><Type>Toolbar</Type></Container>" +
            "<Widget><Name>Measure</Name><Type>Measure</Type></Widget>" +
            "</WidgetSet></ApplicationDefinition>";

        private static ApplicationDefinition Read(string xml)
        {
            ApplicationDefinition definition = new ApplicationDefinition();
            definition.SetFromXmlObject(new XmlSerializer(typeof(ApplicationDefinitionType)).Deserialize(new StringReader(xml)));
            return definition;
        }

        private static string Write(ApplicationDefinition definition)
        {
            StringWriter text = new StringWriter();
            new XmlSerializer(typeof(ApplicationDefinitionType)).Serialize(text, definition.GetAsXmlObject());
            return text.ToString();
        }

        [Fact]
        public void AnApplicationWrittenAndReadBackKeepsItsTitleMapGroupsAndToolbarItems()
        {
            // Reading, writing and reading again means every value asserted below has passed
            // through both directions.
            ApplicationDefinition definition = Read(Write(Read(Document)));

            Assert.Equal("Parcels", definition.Title);
            Assert.Equal("fusion/templates/misalor/aqua/index.html", definition.TemplateUrl);
            ApplicationDefinitionMapGroup group = definition.MapGroups.GetMapGroup("Main");
            // SingleTile is kept as the string "true", not as a bool.
            Assert.Equal("true", ((ApplicationDefinitionMap)group.Maps[0]).SingleTile);
            Assert.Equal("MisaLor", ((ApplicationDefinitionMap)group.Maps[0]).Type);

            ApplicationDefinitionUiItemContainer toolbar = Assert.IsType<ApplicationDefinitionUiItemContainer>(definition.WidgetSet.Containers[0]);
            Assert.Equal("top", toolbar.Position);
            // The flyout's nested separator is counted under the flyout, not among the toolbar's
            // two items.
            Assert.Equal(2, toolbar.Items.Count);
            Assert.IsType<ApplicationDefinitionSeparatorItem>(toolbar.Items[0]);
            ApplicationDefinitionFlyoutItem flyout = Assert.IsType<ApplicationDefinitionFlyoutItem>(toolbar.Items[1]);
            Assert.Equal("Zoom", flyout.Label);
            Assert.Single(flyout.SubItems);
        }

        [Fact]
        public void ASecondContainerOfTheSameNameAndAWidgetTheSiteDoesNotOfferAreDropped()
        {
            ApplicationDefinition definition = Read(Document);

            // Only one container survives; the second, untyped one reuses the name Toolbar.
            Assert.Single(definition.WidgetSet.Containers);
            // The widget is checked on the object built for writing, whose Widget array must be
            // empty; Assert.Empty would throw on a null array.
            Assert.Empty(((WidgetSetType)definition.WidgetSet.GetAsXmlObject()).Widget);
        }

        [Fact]
        public void AClearedItemStopsReportingAndAMoveIsReportedOnce()
        {
            ApplicationDefinitionParameterPairCollection pairs = new ApplicationDefinitionParameterPairCollection();
            ApplicationDefinitionParameterPair first = new ApplicationDefinitionParameterPair("a", "1");
            pairs.Add(first);
            pairs.Add(new ApplicationDefinitionParameterPair("b", "2"));
            List<CollectionChangeType> changes = new List<CollectionChangeType>();
            pairs.CollectionChanged += (sender, e) => changes.Add(e.ChangeType);
            int itemChanges = 0;
            pairs.ItemPropertyChanged += (sender, e) => itemChanges++;

            // Moving first to index 1 must raise a single MoveMultiple change, not a removal
            // followed by an addition.
            pairs.MoveMultiple(new object[] { first }, new[] { 1 }, false);
            Assert.Equal(CollectionChangeType.MoveMultiple, Assert.Single(changes));
            pairs.Clear();
            first.Value = "3";
            // The counter stays at zero through both the move and the edit after Clear, so a
            // cleared item no longer reports its property changes through the collection.
            Assert.Equal(0, itemChanges);
        }

        [Fact]
        public void ASearchReadTwiceKeepsOneSetOfResultColumns()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<ResultColumns><Column><Name>Id</Name><Property>ID</Property></Column></ResultColumns>");
            CustomContentType xml = new CustomContentType { Any = new[] { doc.DocumentElement } };
            ApplicationDefinitionSearchCustomContent search = new ApplicationDefinitionSearchCustomContent();
            search.SetFromXmlObject(xml);
            // Reading the same content a second time must replace the result columns, not add a
            // second copy.
            search.SetFromXmlObject(xml);
            Assert.Single(search.ResultColumns);
        }
    }
}
