using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Utilities.App.Tracing
{
	/// <summary>
	/// Base class for tracing in the utility network
	/// </summary>
	public abstract class UtilityTracing
	{
		private Document _document;
		private Utility _utility;
		private ICollection<UtilityFeature> _foundFeatures = new List<UtilityFeature>();

		/// <summary>
		/// Gets a list of features that were found by this intercept
		/// </summary>
		public ICollection<UtilityFeature> FoundFeatures
		{
			get
			{
				return _foundFeatures;
			}
			// Once StopTracing has been called, any assigned result is discarded and an empty list
			// is stored instead, so a stopped run never exposes partial results; null is rejected
			// only while the run is still active.
			protected set
			{
				if (IsStopTracing())
				{
					// Replaced with a new list rather than cleared, so a collection a caller
					// already holds keeps its contents.
					_foundFeatures = new List<UtilityFeature>();
					return;
				}
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				_foundFeatures = value;
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="document"></param>
		/// <param name="utility"></param>
		protected UtilityTracing(Document document, Utility utility)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document");
			}
			if (utility == null)
			{
				throw new ArgumentNullException("utility");
			}

			_document = document;
			_utility = utility;
		}

		/// <summary>
		/// Returns if the stop tracing method is called during the started StartTrace method.
		/// </summary>
		/// <returns></returns>
		public bool IsStopTracing()
		{
			return this.stopTracing;
		}

		/// <summary>
		/// Gets the document
		/// </summary>
		protected Document Document
		{
			get
			{
				return _document;
			}
		}

		/// <summary>
		/// Gets the utility
		/// </summary>
		protected Utility Utility
		{
			get
			{
				return _utility;
			}
		}

		/// <summary>
		/// Empties the result features list
		/// </summary>
		protected void EmptyResultFeatures()
		{
			// Bypasses the setter, so this empties the result whether or not tracing was stopped.
			this._foundFeatures = new List<UtilityFeature>();
		}

		#region methods
		/// <summary>
		/// Starts the tracing.
		/// </summary>
		public abstract void StartTrace();
		#endregion methods

		/// <summary>
		/// Indicates that the trace should stop.
		/// </summary>
		public virtual void StopTracing()
		{
			// One-way flag: nothing shown resets it, so after a stop, later StartTrace calls on
			// this instance keep an empty result.
			this.stopTracing = true;
		}

		bool stopTracing;
	}
}
