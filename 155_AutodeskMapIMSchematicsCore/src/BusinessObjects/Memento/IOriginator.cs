/*
 * Contract for an object that produces incremental mementos as it changes, holds a version number
 * and raises events asking for undo, redo or reset.
 */
namespace Autodesk.Map.IM.Schematics.Core.BusinessObjects.Memento;

public delegate void MementoCreatedEventHandler(IOriginator originator, IncrementalMemento memento);
public delegate bool MementoEventHandler(IOriginator originator);

public interface IOriginator
{
	int Version { get; set; }

	event MementoCreatedEventHandler MementoCreated;

	event MementoEventHandler UndoRequested;

	event MementoEventHandler RedoRequested;

	event MementoEventHandler ResetRequested;
}
