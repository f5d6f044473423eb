using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.Types;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// A measured drawing object, identified by Guid and built from markups.
    /// </summary>
    public interface ITakeoffObject : ITakeoffEntity
    {
        /// <summary>
        /// GUID used by the DB helper property lookups.
        /// </summary>
        String Guid { get; set; }

        /// <summary>
        /// Complexity factor applied to the owning item's WithComplexity values.
        /// </summary>
        double Complexity { get; set; }

        /// <summary>
        /// Markups that make up the object.
        /// </summary>
        IList<Markup> MarkupInstanceBrokerList { get; set; }

        /// <summary>
        /// Properties keyed by property name.
        /// </summary>
        IDictionary<string, InstanceDwfProperty> ObjectProperties { get; set; }

		/// <summary>
		/// map the object's area name.
		/// </summary>
		String MapArea { get; set; }

		/// <summary>
		/// map the object's length name.
		/// </summary>
		String MapLength { get; set; }

		/// <summary>
		/// map the object's height name. 
		/// </summary>
		String MapHeight { get; set; }

		/// <summary>
		/// map the object's volume name.
		/// </summary>
		String MapVolume { get; set; }

		/// <summary>
		/// The primary mapped dimension name.
		/// </summary>
		String PrimaryMap { get; }

        /// <summary>
        /// True when the object has been defined.
        /// </summary>
        bool Defined { get; }

		/// <summary>
		/// map the object's thickness name.
		/// </summary>
		String MapThickness { get; set; }

		/// <summary>
		/// map the object's perimeter name.
		/// </summary>
		String MapPerimeter { get; set; }

        /// <summary>
        /// History of the object's assignments.
        /// </summary>
        IAssignmentHistory AssignmentHistory { get; }

        /// <summary>
        /// The default dimension value.
        /// </summary>
        IOverridableValue DefaultDimensionValue { get;}

        /// <summary>
        /// True when the object lies on the section given by href.
        /// </summary>
        bool IsOnSection(string href);

        /// <summary>
        /// Tells whether the dimension type is mapped.
        /// </summary>
        bool IsMapped(TakeoffValueType type);

        /// <summary>
        /// Maps a dimension to a property from objProperties; returns false on failure.
        /// </summary>
        bool DoMapping(string dimensionName, string mappingValue, IList<InstanceDwfProperty> objProperties);
    }
}
