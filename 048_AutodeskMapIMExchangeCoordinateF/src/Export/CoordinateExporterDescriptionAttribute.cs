using System;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Export
{
    /// <summary>
    /// Describes a <see cref="CoordinateExporter"/>: the resource names of its display name and
    /// description, and what the exporter supports.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class CoordinateExporterDescriptionAttribute : Attribute
    {
        public CoordinateExporterDescriptionAttribute(string nameResource, string descriptionResource)
        {
            NameResource = nameResource;
            DescriptionResource = descriptionResource;
        }

        public string NameResource { get; }

        public string DescriptionResource { get; }

        public bool IsConfigurable { get; set; }

        public bool SupportsFileExpanding { get; set; }

        public string DefaultFileExtension { get; set; }

        public Dependency SupportsFieldCodes { get; set; }
    }
}
