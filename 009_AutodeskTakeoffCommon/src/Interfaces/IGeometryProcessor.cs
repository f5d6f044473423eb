/*
 * Creates, deletes, modifies, copies and pastes markup geometry, updates draw properties and
 * recalculates takeoff values. CreateGeometryData and DeleteGeometryData each come in a
 * single-markup form and a list form, both taking a flag for whether to update the canvas.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Utilities;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface IGeometryProcessor
    {
        void CreateGeometryData(Common.Data.Markup markupNode, bool updataeCanvas);

        void CreateGeometryData(IList<Common.Data.Markup> markupNodes, bool updateCanvas);

        void DeleteGeometryData(IMarkup markupNode, bool updateCanvas);

        void DeleteGeometryData(IList<Common.Data.Markup> markupNodes, bool bUpdateCanvas);

        void CreateAutoGeometryData(IList<Common.Data.Markup> markupNodes);

        void CreateCompareGeometryData(IComparisonResult result);

        void ModifyGeomData(Common.Data.Markup node, bool bUpdateCanvas);

        /// <summary>
        /// Draw properties can be updated for a markup list, for an entity under a new parent item,
        /// or for one item.
        /// </summary>
        void UpdateGeometryDrawProperties(IList<IMarkup> propertyChangingList);

        void UpdateMarkupGeometryProperties(ICollection<IMarkup> propertyChangingList);
        
        void UpdateGeometryDrawProperties(ITakeoffEntity entity, ITakeoffItem newParent);

        void UpdateGeometryDrawProperties(ITakeoffItem item);

        /// <summary>
        /// CopyGeometryData returns an opaque object that PasteGeometryData takes back together
        /// with a target markup; the paste reports its result as a bool.
        /// </summary>
        object CopyGeometryData(Common.Data.Markup node);

        bool PasteGeometryData(object geomData, Common.Data.Markup node);
        /// <summary>
        /// Copy Autotakeoff geometry with Apex Markup
        /// </summary>
        bool PasteAutoTakeoffObject(Common.Data.Markup node);

        bool DuplicateGeometryData(IList<Common.Data.Markup> markupNodes, bool isRedo);

        /// <summary>
        /// Calculate takeoff values of markups
        /// </summary>
        void UpdateTakeoffMeasurement(IList<IMarkup> markupNodes);

        IEnumerable<string> LazySections { get; }       
    }
}
