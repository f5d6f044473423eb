using System.Collections.Generic;
using Autodesk.iLogic.Types;
using Inventor;

namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// A collection of the host that a drawing rule reaches by the names it gave the items: the
    /// host's collection, an item by name, and the managed item of a host item.
    /// </summary>
    public interface IManagedCollectionWrapper<TCollection, TManagedItem, TNativeItem>
    {
        TCollection NativeEntity { get; }
        TManagedItem ItemByName(string name);
        TManagedItem ManagedItem(TNativeItem nativeItem);
    }

    /// <summary>
    /// The ThisDrawing object of a rule: the drawing's sheets and the entities a rule names and
    /// keeps up to date.
    /// </summary>
    public interface IManagedDrawing
    {
        IManagedSheets Sheets { get; }
        IManagedSheet ActiveSheet { get; }
        IManagedSheet get_Sheet(string sheetName);
        DrawingDocument Document { get; }
        void BeginManage(string groupName = "");
        void EndManage(string groupName = "");
    }

    /// <summary>
    /// The sheets of ThisDrawing by name.
    /// </summary>
    public interface IManagedSheets
    {
        int Count { get; }
        IManagedSheet ItemByName(string sheetName);
    }

    /// <summary>
    /// A sheet of ThisDrawing with its views, dimensions, notes, balloons, centre marks and lines.
    /// </summary>
    public interface IManagedSheet
    {
        string Name { get; }
        Sheet Sheet { get; }
        string Size { get; }
        IManagedDrawingView get_View(string viewName);
        IManagedDrawingViews DrawingViews { get; }
        IManagedDrawingDimensions DrawingDimensions { get; }
        IManagedDrawingNotes DrawingNotes { get; }
        IManagedBalloons Balloons { get; }
        IManagedCenterlines Centerlines { get; }
        IManagedCentermarks Centermarks { get; }
    }

    /// <summary>
    /// A drawing as rules without item management see it (the drawing functions of iLogic).
    /// </summary>
    public interface ICadDrawing
    {
        ICadDrawingSheet ActiveSheet { get; }
        ICadDrawingSheet get_Sheet(string sheetName);
    }

    /// <summary>
    /// A sheet: its size, border and title block.
    /// </summary>
    public interface ICadDrawingSheet
    {
        string Name { get; }
    }

    /// <summary>
    /// A drawing view: its scale, position and spacing.
    /// </summary>
    public interface ICadDrawingView
    {
    }

    /// <summary>
    /// The balloons of a drawing view.
    /// </summary>
    public interface ICadViewBalloons
    {
    }

    public interface IManagedDrawingViews
    {
        IManagedDrawingView ItemByName(string name);
    }

    public interface IManagedDrawingView : IManagedItem<DrawingView>
    {
    }

    public interface IManagedDrawingDimensions
    {
        IManagedGeneralDimensions GeneralDimensions { get; }
    }

    public interface IManagedGeneralDimensions
    {
    }

    public interface IManagedDrawingNotes
    {
        IManagedGeneralNotes GeneralNotes { get; }
        IManagedLeaderNotes LeaderNotes { get; }
        IManagedHoleThreadNotes HoleThreadNotes { get; }
        IManagedDrawingNote ItemByName(string name);
    }

    public interface IManagedLeaderNotes
    {
        IManagedLeaderNote ItemByName(string name);
        bool TryGetItem(string name, ref IManagedLeaderNote leaderNote);
        IManagedLeaderNote ManagedItem(LeaderNote nativeItem);
    }

    public interface IManagedHoleThreadNote : IManagedDrawingNote
    {
    }

    public interface IManagedHoleThreadNotes
    {
        IManagedHoleThreadNote ItemByName(string name);
        bool TryGetItem(string name, ref IManagedHoleThreadNote note);
        IManagedHoleThreadNote ManagedItem(HoleThreadNote nativeItem);
    }

    public interface IManagedBalloon : IManagedItem<Balloon>
    {
    }

    public interface IManagedBalloons
    {
        IManagedBalloon ItemByName(string name);
    }

    public interface IManagedCenterlines
    {
        IManagedCenterline ItemByName(string name);
    }

    public interface IManagedCentermarks
    {
        IManagedCentermark ItemByName(string name);
    }
}
