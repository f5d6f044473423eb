using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// Provides information about the difference between two <see cref="object"/>.
	/// </summary>
	public interface IDiff : IOperation
	{
		/// <summary>
		/// Gets whether or not the current instance should always been included even if
		/// <see cref="IOperation.IsOperation"/> is <c>false</c>.
		/// </summary>
		bool AlwaysIncludeInDiffOutput { get; }
		 
		/// <summary>
		/// Creates an <see cref="IDiff"/> object containing the difference between the current instance
		/// and another <see cref="IDiff"/> object.
		/// </summary>
		/// <param name="other">The other <see cref="IDiff"/> to create the difference with.</param>
		/// <returns>An <see cref="IDiff"/> containing the difference otherwise; <c>null</c></returns>
		[CanBeNull]
		IDiff Diff([NotNull] IDiff other);
	}

	/// <summary>
	/// Provides information about the difference between two <see cref="object"/>.
	/// </summary>
	/// <typeparam name="T">Type of the object to create a difference for.</typeparam>
	public interface IDiff<T> : IDiff, IOperation, IEquatable<T>
		where T : class
	{
		/// <summary>
		/// Creates an object containing the difference between the current instance and another object.
		/// </summary>
		/// <param name="other">The other object to create the difference with.</param>
		/// <returns>An object containing the difference otherwise; <c>null</c></returns>
		[CanBeNull]
		T Diff([NotNull] T other);
	}
}
