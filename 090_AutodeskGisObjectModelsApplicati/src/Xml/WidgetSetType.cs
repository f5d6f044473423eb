/*
 * Maps an application's widget set to and from XML through XmlSerializer: containers, a map widget
 * and widgets, with UI items nested inside containers and flyouts. Base types name their
 * subclasses with XmlInclude so the serializer can write and read the derived types. Each object
 * may carry an Extension whose unknown elements are kept as raw XML.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml
{
    /// <remarks>The widgets, containers and map widget of an application.</remarks>
    public class WidgetSetType
    {
        /// <summary>
        /// With XmlElement on an array, each entry is written as its own repeated Container element
        /// directly inside the set, with no wrapping element; Widget below follows the same rule.
        /// </summary>
        [XmlElement("Container")]
        public ContainerType[] Container { get; set; }

        public MapWidgetType MapWidget { get; set; }

        [XmlElement("Widget")]
        public WidgetType[] Widget { get; set; }
    }

    /// <remarks>Elements that an object carries beyond the schema, kept as they are.</remarks>
    public class CustomContentType
    {
        /// <summary>
        /// Takes in every child element that no other member maps, so extension content survives a
        /// read and a write unchanged.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Any { get; set; }
    }

    public class MapType
    {
        public string Type { get; set; }

        public string SingleTile { get; set; }

        public CustomContentType Extension { get; set; }
    }

    [XmlInclude(typeof(UiItemContainerType))]
    public class ContainerType
    {
        public string Name { get; set; }

        public string Type { get; set; }

        public string Position { get; set; }

        public CustomContentType Extension { get; set; }
    }

    public class UiItemContainerType : ContainerType
    {
        [XmlElement("Item")]
        public UiItemType[] Item { get; set; }
    }

    [XmlInclude(typeof(UiWidgetType))]
    [XmlInclude(typeof(MapWidgetType))]
    public class WidgetType
    {
        public string Name { get; set; }

        public string Type { get; set; }

        public string Location { get; set; }

        public CustomContentType Extension { get; set; }
    }

    public class UiWidgetType : WidgetType
    {
        public string StatusText { get; set; }

        public string ImageUrl { get; set; }

        public string ImageClass { get; set; }

        public string Label { get; set; }

        public string Tooltip { get; set; }

        public string Disabled { get; set; }
    }

    public class MapWidgetType : WidgetType
    {
        public string MapId { get; set; }
    }

    /// <remarks>An item of a menu, toolbar or flyout: a separator, a widget or a flyout.</remarks>
    [XmlInclude(typeof(SeparatorItemType))]
    [XmlInclude(typeof(WidgetItemType))]
    [XmlInclude(typeof(FlyoutItemType))]
    public class UiItemType
    {
        public UiItemFunctionType Function { get; set; }
    }

    public class SeparatorItemType : UiItemType
    {
    }

    public class WidgetItemType : UiItemType
    {
        public string Widget { get; set; }
    }

    public class FlyoutItemType : UiItemType
    {
        public string Label { get; set; }

        public string Tooltip { get; set; }

        public string ImageUrl { get; set; }

        public string ImageClass { get; set; }

        /// <summary>
        /// Items nest recursively: a flyout's Item entries can themselves be flyouts with their own
        /// Item lists.
        /// </summary>
        [XmlElement("Item")]
        public UiItemType[] Item { get; set; }
    }

    public enum UiItemFunctionType
    {
        Separator,
        Widget,
        Flyout
    }
}
