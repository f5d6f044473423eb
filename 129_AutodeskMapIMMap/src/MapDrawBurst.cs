namespace Autodesk.Map.IM.Map
{
	/// <summary>
	/// When disposed, this instance triggers to regenerate the map, if it had to be regenerated. This may be useful,
	/// if code that is about to perform a long operation, but before regeneration is needed or should occur as soon as
	/// possible. After disposal, one may call AbortAction as needed to cancell an
	/// ongoing regeneration.
	/// Note, that you must not regenerate during the life time of such an instance, because it might canncel an ongoing redraw and 
	/// restart it after disposal. 
	/// The various RedrawElements overloads may be used safely because none of them trigger a map regeneration.
	/// </summary>
	public abstract class MapDrawBurst: System.IDisposable
	{
		/// <summary>
		/// Only stored here. Acting on it is left to each Dispose(bool) implementation.
		/// </summary>
		private bool regenerateAfterDisposal;

		/// <summary>
		/// If true, after disposal the map is regenerated, if that had to happen.
		/// </summary>
		public bool RegenerateAfterDisposal
		{
			get { return regenerateAfterDisposal; }
			set { regenerateAfterDisposal = value; }
		}

		#region IDisposable Members

		/// <summary>
		/// Dtor.
		/// </summary>
		~MapDrawBurst()
		{
			// Implementations receive false from here and should not reach other managed objects
			// on that path.
			Dispose(false);
		}

		/// <summary>
		/// Dispose
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		#endregion

		/// <summary>
		/// Overridable implementation of Dispose(bool).
		/// </summary>
		/// <param name="disposing">indicates invokation of Dispose</param>
		protected abstract void Dispose(bool disposing);
	}
}
