/*
 * Copies, cuts and pastes markups through a Windows Forms data object. Three side stores are kept
 * between operations: geometry data per markup, auto-takeoff markups, and drawing units per
 * takeoff object, each with add, clear and get members.
 */
using System.Collections.Generic;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface IMarkupCCPProcessor
    {

        void Copy(System.Windows.Forms.IDataObject obj);

        void Cut(System.Windows.Forms.IDataObject obj);

        void Paste(System.Windows.Forms.IDataObject obj);

        void AddGeoData(Common.Data.Markup markup, object geoData);

        void ClearGeoData();

        void ClearClipBoard(ITakeoffInstance instance);

        IDictionary<Common.Data.Markup, object> GetGeoData();

        void AddAutoTakeoffData(Common.Data.Markup markup);

        void ClearAutoTakeoffData();

        IList<Common.Data.Markup> GetAutoTakeoffData();

        void AddDrawingUnitData(ITakeoffObject obj, Utilities.UOM.UnitOfMeasurement UOM);

        void ClearDrawingUnitData();

        Utilities.UOM.UnitOfMeasurement GetDrawingUnitData(ITakeoffObject obj);
             
    }
}
