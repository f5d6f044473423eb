/*
 * Pairs a value with a flag that says whether it was overridden. Only the constructors set them,
 * and the one-argument form leaves the flag false.
 */
namespace Autodesk.iLogic.UiBuilder;

public class ValueWithOverride<T>
{
    public T Value { get; private set; }

    public bool IsOverridden { get; private set; }

    public ValueWithOverride(T value)
    {
        Value = value;
    }

    public ValueWithOverride(T value, bool overridden) : this(value)
    {
        IsOverridden = overridden;
    }

    public override string ToString() => Value.ToString();
}
