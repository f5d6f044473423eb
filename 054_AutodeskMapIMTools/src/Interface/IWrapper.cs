namespace Autodesk.Map.IM.Tools.Interface
{
	/// <summary>
	/// Gives you access to the wrapped object.
	/// </summary>
	public interface IWrapper
	{
		/// <summary>
		/// Gets the wrapped object.
		/// </summary>
		/// <value>The wrapped object.</value>
		object WrappedObject { get; }
	}

	/// <summary>
	/// Gives you access to the wrapped object.
	/// </summary>
	public interface IWrapper<out T> : IWrapper
	{
		/// <summary>
		/// Gets the wrapped object.
		/// </summary>
		/// <value>The wrapped object.</value>
		new T WrappedObject { get; }
	}
}
