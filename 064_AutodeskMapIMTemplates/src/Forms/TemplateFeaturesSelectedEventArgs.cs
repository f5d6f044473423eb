using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;

namespace Autodesk.Map.IM.Templates.Forms
{
	/// <summary>
	/// Event arguments to notify, that a template specific selection has
	/// changed.
	/// </summary>
	public class TemplateFeaturesSelectedEventArgs : EventArgs
	{
		/// <summary>
		/// Stores the collection of features to be passed.
		/// </summary>
		/// <param name="features">The features to pass indirectly.</param>
		public TemplateFeaturesSelectedEventArgs(
			ICollection<Feature> features)
		{
			if (features == null)
			{
				throw new ArgumentNullException("features");
			}

			this.features = features;
		}

		/// <summary>
		/// Public access to member.
		/// </summary>
		public ICollection<Feature> Features
		{
			get
			{
				return this.features;
			}
		}

		private ICollection<Feature> features;
	}

	//------------------------------------------------------------------------

	internal class TemplateFeatureByToStringComparer :
		IComparer<TemplateFeature>
	{
		#region Constructors

		public TemplateFeatureByToStringComparer(
			TBConnection connection)
		{
			this.connection = connection;
		}

		#endregion Constructors

		#region Methods

		#region IComparer<TemplateFeature> Members

		public int Compare(TemplateFeature x, TemplateFeature y)
		{
			if (x == null)
			{
				// Nulls sort before any feature; two nulls are equal.
				return (y == null) ? 0 : -1;
			}

			if (y == null)
			{
				return 1;
			}

			// The text comes from each feature's ToString with the stored connection, compared in
			// the current culture, so the order can change with the UI culture.
			return string.Compare(
				x.ToString(this.connection), y.ToString(this.connection),
				StringComparison.CurrentCulture);
		}

		#endregion

		#endregion Methods

		#region Fields

		private TBConnection connection;

		#endregion Fields
	}
}
