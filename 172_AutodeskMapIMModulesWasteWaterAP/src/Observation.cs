using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using JetBrains.Annotations;
using Autodesk.Map.IM.Modules.Common.API;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Autodesk.Map.IM.Data;

#nullable enable
namespace Autodesk.Map.IM.Modules.WasteWater.API
{
	[DebuggerDisplay("Observation: Code={ObservationCode,nq}, Ch1={Characterization1}, Ch2={Characterization2}, SAutodesk.Map.IM.Data.Annot.={StandardAnnotationDwa}")]
	public abstract class Observation : GeometryFeatureItem
	{
		private const string errorSeparator = " | ";
		private readonly ObservableCollection<string> ignonerdErrorsList;

		#region Properties

		public abstract long? InspectionFID { get; set; }

		[CanBeNull]
		public abstract Inspection? Inspection { get; }

		public abstract long? PositionFrom { get; set; }
		public abstract long? PositionTo { get; set; }

		[CanBeNull]
		public abstract string? ObservationCode { get; set; }

		[CanBeNull]
		public abstract string? TimeCode { get; set; }

		[CanBeNull]
		public abstract string? Frame { get; set; }

		[CanBeNull]
		public abstract string? VideoCounter { get; set; }


		public abstract long? MainFeatureFid { get; }

		[CanBeNull]
		public abstract FeatureItem? MainFeatureItem { get; }

		[CanBeNull]
		public abstract Rehabilitation? Rehabilitation { get; }

		public abstract double? QuantificationNumeric1 { get; set; }
		public abstract double? QuantificationNumeric2 { get; set; }

		[CanBeNull]
		public abstract string? QuantificationText1 { get; set; }

		[CanBeNull]
		public abstract string? QuantificationText2 { get; set; }

		[CanBeNull]
		public abstract string? Characterization1 { get; set; }

		[CanBeNull]
		public abstract string? Characterization2 { get; set; }

		[CanBeNull]
		public abstract string? StandardAnnotationDwa { get; set; }

		[CanBeNull]
		public abstract string? IgnoredErrors { get; set; }

		public abstract bool IsLatest { get; set; }

		#endregion

		protected Observation([NotNull] Feature feature)
			: base(feature)
		{
			// The list is built from IgnoredErrors when constructed; RemoveEmptyEntries turns
			// null, empty or doubled separators into no entries, e.g. "A |  | B" gives ["A", "B"].
			ignonerdErrorsList = new ObservableCollection<string>((IgnoredErrors ?? string.Empty).Split(new[] { errorSeparator }, StringSplitOptions.RemoveEmptyEntries));
			// The handler is attached after filling the list, so loading does not write
			// IgnoredErrors back.
			ignonerdErrorsList.CollectionChanged += IgnonerdErrorsList_CollectionChanged;
		}

		private void IgnonerdErrorsList_CollectionChanged([NotNull] object sender, [NotNull] NotifyCollectionChangedEventArgs e)
		{
			// Every add, remove or clear rewrites IgnoredErrors as the whole list joined by " | ",
			// e.g. ["A", "B"] becomes "A | B"; after Clear it becomes the empty string.
			IgnoredErrors = string.Join(errorSeparator, new List<string>(ignonerdErrorsList).ToArray());
		}

		#region Public functions

		/// <summary> 
		/// Adds an ignored error to the list of ignored errors.
		/// </summary>
		/// <param name="ignoredErrorText">Text descibing the error that should be ignored.</param>
		public void AddIgnoredError([NotNull] string ignoredErrorText)
		{
			// Empty text is rejected because RemoveEmptyEntries would drop it on reload.
			if (string.IsNullOrEmpty(ignoredErrorText))
				throw new ArgumentNullException(nameof(ignoredErrorText));

			// Text containing " | " would split into several entries on the next load, so it is
			// refused.
			if (ignoredErrorText.Contains(errorSeparator))
				throw new ArgumentException($"The item you're trying to add contains the character that is used as list separator.");

			// Duplicates are skipped so each error text appears at most once, and no change event
			// fires.
			if (ContainsIgnoredError(ignoredErrorText))
				return;

			ignonerdErrorsList.Add(ignoredErrorText);
		}

		/// <summary> 
		/// Removes an ignored error from the list of ignored errors.
		/// </summary>
		/// <param name="ignoredErrorText">Text descibing the error that should be removed from the ignored list.</param>
		/// <returns>A value indicating if the removement was successful.</returns>
		public bool RemoveIgnoredError([NotNull] string ignoredErrorText)
		{
			if (string.IsNullOrEmpty(ignoredErrorText))
				throw new ArgumentNullException(nameof(ignoredErrorText));

			if (ignoredErrorText.Contains(errorSeparator))
				throw new ArgumentException($"The item you're trying to remove contains the character that is used as list separator.");

			// Matching is exact and case-sensitive; returns false without raising a change when
			// the text is absent.
			return ignonerdErrorsList.Remove(ignoredErrorText);
		}

		/// <summary> 
		/// Checks if the list of ignored errors already contains the text describing the error.
		/// </summary>
		/// <param name="ignoredErrorText">Text descibing the error that should be looked up in the ignored 
		/// list.</param>
		/// <returns>A value indicating whether the error is already contained in the list of ignored 
		/// errors.</returns>
		public bool ContainsIgnoredError([NotNull] string ignoredErrorText)
		{
			if (string.IsNullOrEmpty(ignoredErrorText))
				throw new ArgumentNullException(nameof(ignoredErrorText));

			if (ignoredErrorText.Contains(errorSeparator))
				throw new ArgumentException($"The item you're checking contains the character that is used as list separator.");

			return ignonerdErrorsList.Contains(ignoredErrorText);
		}

		/// <summary> 
		/// Removes all entries from the list of ignored errors.
		/// </summary>
		public void ClearIgnoredErrors()
		{
			ignonerdErrorsList.Clear();
		}

		#endregion Public functions
	}
}
