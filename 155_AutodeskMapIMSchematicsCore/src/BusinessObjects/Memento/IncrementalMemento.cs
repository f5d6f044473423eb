namespace Autodesk.Map.IM.Schematics.Core.BusinessObjects.Memento;

/// <summary>
/// One recorded change of one property of an originator: the value before and the value after it.
/// </summary>
public class IncrementalMemento
{
	public IncrementalMemento(string propertyName, object oldValue, object newValue)
	{
		PropertyName = propertyName;
		OldValue = oldValue;
		NewValue = newValue;
	}

	public string PropertyName { get; }

	public object OldValue { get; }

	public object NewValue { get; }
}
