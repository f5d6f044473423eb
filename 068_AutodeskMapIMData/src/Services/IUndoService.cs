using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.Tools;

namespace Autodesk.Map.IM.Data.Services;

/// <summary>
/// Handles command level undo and block level undo. The default state is enabled for the IUndoService.
/// The "command" level is an individual action from the user, like 'Copy'. The "block" level
/// is a sub-operation performed by a command.
/// There is only one undo block at any one time
/// </summary>
public interface IUndoService : IService, IDisposable
{
    /// <summary>
    /// The UndoService is capable of recording undo information. This includes having a TBUndoBuffers
    /// active for the current data source, and also having available file space.
    /// </summary>
    bool CanRecordUndo { get; }

    /// <summary>
    /// Indicates whether the UndoService is currently applying an undo operation.
    /// </summary>
    bool IsUndoing { get; }

    /// <summary>
    /// Indicates if undo recording should be considered enabled on the UndoService. Undo information will
    /// not be recorded regardless of this flag if CanRecordUndo is false
    /// </summary>
    BoolFlag UndoRecordingEnabled { get; }

    /// <summary>
    /// This IDisposable encloses Undo recording to PRESERVE an UndoBlock
    /// The UndoBlock will be preserved through multiple command events
    /// If there is an Undo Block already active it will be used by all code between:
    /// OpenUndoBlock and disposing of the result of this function.
    /// If there is no open undo block a new one will be made and closed when the IDisposable is disposed
    /// </summary>
    /// <param name="globalCommandName">This argument only used if a new undo block is created between
    /// OpenUndoBlock and disposing of the result of this function.  It is used to name the Undo Block</param>
    /// <param name="localCommandName">This argument only used if a new undo block is created between
    /// OpenUndoBlock and disposing of the result of this function.  It is used to name the Undo Block</param>
    /// <returns>Return an IDisposable for enclosing using statements or a try - finally clause</returns>
    IDisposable AcquireLock(string globalCommandName, string localCommandName);

    /// <summary>
    /// Sets the undo service's name of the current command.  Used when the next Undo Block is created.
    /// </summary>
    string UndoContext { get; set; }

    /// <summary>
    /// Just a shorthand for AcquireLock(context, context) where context = UndoContext
    /// </summary>
    IDisposable AcquireLock();

    /// <summary>
    /// Gets a value indicating whether the UndoService is currently recording into an active undo or block buffer. This is a combination of CanRecordUndo, CanRecordBlock,
    /// and whether or not recording has been temporarily disabled.
    /// </summary>
    bool RecordingForUndo { get; }

    /// <summary>
    /// Creates a new undo or block level marker in the currently active undo buffer, if possible.  Another call to this method
    /// may remove part of the undo buffer that follows this marker, should it not contain any undo information recorded during
    /// a particular command.
    /// </summary>
    bool CreateUndoMarker();

    /// <summary>
    /// Creates an undo block with the given boundary name as its last operation.  If a block level action is in process,
    /// this method fails.
    /// </summary>
    [NotNull]
    IUndoBlock SetUndoBlock([NotNull] string boundaryName);

    /// <summary>
    /// Gets a value indicating the UndoService's active undo block, if any.
    /// </summary>
    IUndoBlock ActiveUndoBlock { get; }

    /// <summary>
    /// This IDisposable is used to encapsulate a TBTransaction with
    /// TBUndoBuffers.  The entire transaction is represented
    /// as a single buffer of editing only.
    /// This function turns off undo recording for everything inside the using statement
    /// </summary>
    IDisposable TemporarilyDisableUndoRecording();

    /// <summary>
    /// Indicates the TemporarilyDisableUndoRecording has been called to temporarily
    /// disable undo recording.
    /// </summary>
    bool IsUndoRecordingTemporarilyDisabled { get; }
}
