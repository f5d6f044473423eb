using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Graphic {
	/// <summary>
	/// Holds the non-geometric values of a database record
	/// </summary>
	public abstract class DatabaseValues {
		/// <summary>
		/// True if the geometry in this object is null
		/// </summary>
		public abstract bool IsNullGeometry { get; }

		/// <summary>
		/// Build the geometry object
		/// </summary>
		public abstract Geometry BuildGeometry();

		/// <summary>
		/// Creates an FGF geometry
		/// </summary>
		public abstract byte[] BuildFgfGeometry();

		/// <summary>
		/// Creates a Fdo geometry
		/// Deprecated in favor of BuildFgfGeometry
		/// </summary>
		[Obsolete("This method has been renamed to BuildFgfGeometry().")]
		public virtual byte[] BuildFdoGeometry() { return BuildFgfGeometry(); }

		/// <summary>
		/// Derived classes supply the text that ToString returns.
		/// </summary>
		[NotNull]
		protected abstract string InternalToString();

		/// <summary>
		/// Never null, since InternalToString must not return null.
		/// </summary>
		[NotNull]
		public override string ToString() {
			return InternalToString();
		}
	}
}
