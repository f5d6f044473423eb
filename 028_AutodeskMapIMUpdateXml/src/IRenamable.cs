using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// Provides information about an identification change.
	/// </summary>
	public interface IRenamable
	{
		/// <summary>
		/// Gets the current identification.
		/// </summary>
		[CanBeNull]
		object CurrentIdentification { get; }

		/// <summary>
		/// Gets or sets the old identification.
		/// </summary>
		[CanBeNull]
		object OldIdentification { get; set; }

		/// <summary>
		/// Gets a collection of old identifications.
		/// </summary>
		[NotNull]
		IList IdentificationHistory { get; }
	}

	/// <summary>
	/// Provides information about an identification change.
	/// </summary>
	/// <typeparam name="TValue">The type of the identification.</typeparam>
	public interface IRenamable<TValue> : IRenamable
	{
		/// <summary>
		/// Gets the current identification.
		/// </summary>
		[CanBeNull]
		new TValue CurrentIdentification { get; }

		/// <summary>
		/// Gets or sets the old identification.
		/// </summary>
		[CanBeNull]
		new TValue OldIdentification { get; set; }

		/// <summary>
		/// Gets a collection of old identifications.
		/// </summary>
		[NotNull]
		new IList<TValue> IdentificationHistory { get; }
	}
}
