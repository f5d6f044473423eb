using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// Represents a building feature item.
    /// </summary>
    public interface IExternalStructureFeatureItem : IPointLogicalTopologyFeatureItem
    {
        /// <summary>
        /// The hor attribute of the external structure.
        /// </summary>
        long? Hor { get; set; }

        /// <summary>
        /// The ver attribute of the external structure.
        /// </summary>
        long? Ver { get; set; }

        /// <summary>
        /// Creates a new internal cell for the building feature item.
        /// </summary>
        void CreateInternalCell();

        /// <summary>
        /// Determines whether the building feature item has internal cell.
        /// </summary>
        /// <returns><c>True</c> if the building feature item has internal cell; otherwise, false.</returns>
        bool HasInternalCell();

        /// <summary>
        /// Retrieves bounds of the internal cell of the building feature item.
        /// </summary>
        /// <returns>Bounds of the internal cell of the building feature item or null.</returns>
        [CanBeNull]
        BoundingCube GetInternalBounds();

        /// <summary>
        /// Opens the internal cell of the building feature item in the map logic. The existing document will be reopened.
        /// </summary>
        /// <param name="map">The map logic.</param>
        [Obsolete("Use the method with application.", true)]
        void OpenInMap([NotNull] MapLogic map);

        /// <summary>
        /// Opens the internal cell of the building feature item in the map logic. The existing document will be reopened.
        /// </summary>
        /// <param name="application">The application.</param>
        /// <param name="map">The map logic.</param>
        void OpenInMap([NotNull] Application application, [NotNull] MapLogic map);

        /// <summary>
        /// Closes the internal cell of the building feature item in the map logic.
        /// </summary>
        /// <param name="map">The map logic.</param>
        void CloseMap([NotNull] MapLogic map);

        /// <summary>
        /// Retrieves a value indicating whether this building can be resized to the specified size.
        /// </summary>
        /// <param name="size">The size.</param>
        /// <returns><c>True</c> in the building feature item can be resized into the specified size; otherwise, false.</returns>
        bool CanResize(int size);

        /// <summary>
        /// Adds the specified devices to the building.
        /// </summary>
        /// <param name="devices">The devices.</param>
        void AddDevices([NotNull] ICollection<IDevice> devices);

        /// <summary>
        /// Deletes the internal features of the building.
        /// </summary>
        void DeleteInternalFeatures();

        /// <summary>
        /// Gets the devices in this building.
        /// </summary>
        /// <returns>The devices.</returns>
        [NotNull]
        GeometryFeatureItemCollection<IStructureInternalFeatureItem> GetInternalElectricFeatures();

        /// <summary>
        /// Recaulcuate the building.
        /// </summary>
        void JobPerimeterCheckDummyUpdate();

        /// <summary>
        /// Determines whether job perimeter is set.
        /// </summary>
        bool CheckJobPerimeterSet();

        /// <summary>
        /// A value indicating whether the manhole interior is modifiable as well as an edit task being associated with the manhole.
        /// </summary>
        /// <param name="message">An error message if there is no modification possible.</param>
        /// <returns>Is true if the manhole is modifiable, otherwise false.</returns>
        bool IsInternalModifiable([CanBeNull] out string message);
    }
}
