using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// Merges this instance with another instance of the same type.
	/// </summary>
	public interface IMerge : IOperation
	{
		/// <summary>
		/// Merges this instance with <paramref name="other"/>.
		/// </summary>
		/// <param name="other">The instance to merge with.</param>
		/// <returns>Indicate whether a merge happened; otherwise, <c>false</c>.</returns>
		bool MergeWith([NotNull] IMerge other);
	}

	/// <summary>
	/// Merges this instance with another instance of the same type.
	/// </summary>
	/// <typeparam name="T">The type and the type of the <paramref name="other"/> instance.</typeparam>
	public interface IMerge<T> : IMerge, IOperation, System.IEquatable<T> where T : class
	{
		/// <summary>
		/// Merges this instance with <paramref name="other"/>.
		/// </summary>
		/// <param name="other">The instance to merge with.</param>
		/// <returns>Indicate whether a merge happened; otherwise, <c>false</c>.</returns>
		bool MergeWith([NotNull] T other);
	}
}
