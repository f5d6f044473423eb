using Autodesk.Gis.UI.CoordinateSystem.Tools;
using Autodesk.Gis.Map.SpatialReferenceMgd;
using System;
using Autodesk.Infrastructure.SpatialReferenceMgd;
using System.ComponentModel;

using Autodesk.Gis.UI.CoordinateSystem.Properties;

namespace Autodesk.Gis.UI.CoordinateSystem.ViewModel
{
    /// <summary>
    /// define definition status
    /// </summary>
    public enum StatusType
    {
        /// <summary>
        /// Unknown is 0 and shows the "NoFilter" description, so it stands for no status filter.
        /// </summary>
        [LocalizableEnumDescription("NoFilter", typeof(Resources))]
        Unknown = 0,
        /// <summary>
        /// Each status is its own bit, so statuses can be tested with bitwise masks.
        /// </summary>
        [LocalizableEnumDescription("UpToDate", typeof(Resources))]
        UpToDate = 0x01,
        [LocalizableEnumDescription("UserDefined", typeof(Resources))]
        UserDefined = 0x02,
        [LocalizableEnumDescription("OutOfDate", typeof(Resources))]
        OutOfDate = 0x04
    }

    /// <summary>
    /// An interface to indicate the object is definition object in coordinate system designer.
    /// </summary>
    public interface ICoordinateSystemDefinition : INotifyPropertyChanged
    {
        /// <summary>
        /// Get or set the name of the definition value.
        /// </summary>
        string DefinitionName { get; set; }

        /// <summary>
        /// Get or set the description of the definition value.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Get the definition type of the definition object.
        /// </summary>
        DefinitionType Type { get; }

        /// <summary>
        /// Get or set the status of the definition object.
        /// </summary>
        StatusType Status { get; set; }

    }

    /// <summary>
    /// Fills a view model from a raw definition of type T.
    /// </summary>
    public interface IInitDefinition<T> where T : DefinitionBase
    {
        /// <summary>
        /// Loads the full values of the definition.
        /// </summary>
        void InitValue(T rawDefiniton);

        /// <summary>
        /// Loads only a simple form of the definition.
        /// </summary>
        void InitSimple(T rawDefiniton);
    }
}
