using System;

namespace Autodesk.Factory.FactoryApiCurrency.AssetLibrary
{
	/// <summary>
    /// Identifies a nomenclature for a representation type.
    /// </summary>
    public interface IRepresentationFormat
    {
        /// <summary>
        /// Specific compliant representation type name.
        /// </summary>
        string Name
        {
            get;
        }

        /// <summary>
        /// Overall representation type name.
        /// </summary>
        string Type
        { get; }

        /// <summary>
        /// File format used for RepresentationFormat.
        /// </summary>
        string FileType
        {
            // May hold several extensions separated by '|', each tested separately when a format
            // is picked from a file name.
            get;
        }

        /// <summary>
        /// Sub type of the format for more description.
        /// </summary>
        string SubType { get; set; }

        /// <summary>
        /// Version of representation format.
        /// </summary>
        string Version
        {
            get;
        }

        /// <summary>
        /// Clarifies the level of detail required by the representation format adopted.
        /// </summary>
        LevelOfDetail LevelOfDetail
        {
            // Part of equality in both concrete format classes and of
            // StorageRepresentationFormat.Identity.
            get;
        }
    }
}
