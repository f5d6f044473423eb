namespace Autodesk.Map.IM.Tools.Delegates
{
	/// <summary>
	/// Represents a method that provides a value on demand.
	/// </summary>
	/// <typeparam name="T">The type of the provided value.</typeparam>
	public delegate T Lazy<T>();
}
