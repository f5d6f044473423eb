/*
 * Holds a working copy of a segment's measures and length, while keeping the source ISegmentInfo
 * in Segment. Measures can then be changed here and compared with the source through
 * MeasureModified before they are written back. Setting either measure raises a changing event and
 * then a changed event, and both receive the same args built from the previous value. Length is
 * resolved on read from registered ILrsCalculationService instances, tried in Priority order, with
 * the stored length as the fallback. Equality depends on ID alone.
 */
using JetBrains.Annotations;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;


namespace Autodesk.Map.IM.LRS.API {
	/// <summary>
	/// Class representing temporary segment measures.
	/// </summary>
	[DebuggerDisplay("{ID}: {MeasureStart.HasValue?MeasureStart.Value.ToString():\"no measure start\", nq} -> {MeasureEnd.HasValue?MeasureEnd.Value.ToString():\"no measure end\", nq}")]
	internal class SegmentInfo : ISegmentInfo, ICloneable, IEquatable<ISegmentInfo>, IEquatable<long> {
		private DoubleWithTolerance? measureStart;
		private DoubleWithTolerance? measureEnd;

		/// <summary>
		/// The raw length given by the constructor or the setter; services receive it as input.
		/// </summary>
		private double length;

		/// <summary>
		/// Caches the first successful service result. It stays null until a service succeeds.
		/// </summary>
		private double? calculatedLength;
		/// <summary>
		/// Starts empty and is not copied from the source. Length passes Segment.Tags to the
		/// services, not this dictionary.
		/// </summary>
		private readonly IDictionary<string, object> tags = new Dictionary<string, object>();

		/// <summary>
		/// Measure assignments here go through the setters, but no handler can be attached yet, so
		/// no event reaches anyone.
		/// </summary>
		public SegmentInfo([NotNull] ISegmentInfo segment) {
			if (segment == null) {
				throw new ArgumentNullException(nameof(segment));
			}
			this.ID = segment.ID;
			this.Segment = segment;
			this.MeasureStart = segment.MeasureStart;
			this.MeasureEnd = segment.MeasureEnd;
			this.Length = segment.Length;
		}

		/// <summary>
		/// Segment ID
		/// </summary>
		public long ID { get; private set; }

		/// <summary>
		/// The original segment
		/// </summary>
		public ISegmentInfo Segment { get; private set; }

		/// <summary>
		/// start measure is about to change
		/// </summary>
		public event EventHandler<MeasureUpdateEventArgs> StartMeasureChanging;
		private void OnStartMeasureChanging(MeasureUpdateEventArgs e) {
			this.StartMeasureChanging?.Invoke(this, e);
		}
		/// <summary>
		/// start measure changed
		/// </summary>
		public event EventHandler<MeasureUpdateEventArgs> StartMeasureChanged;
		private void OnStartMeasureChanged(MeasureUpdateEventArgs e) {
			this.StartMeasureChanged?.Invoke(this, e);
		}
		/// <summary>
		/// Start measure
		/// </summary>
		public DoubleWithTolerance? MeasureStart {
			get {
				return measureStart;
			}
			set {
				// Captures the old value before the field is overwritten, so both events receive
				// the previous measure rather than the new one.
				DoubleWithTolerance? measureStart = this.measureStart;
				var e = new MeasureUpdateEventArgs(this, measureStart);
				OnStartMeasureChanging(e);

				this.measureStart = value;

				OnStartMeasureChanged(e);
			}
		}

		/// <summary>
		/// End measure is about to be changed
		/// </summary>
		public event EventHandler<MeasureUpdateEventArgs> EndMeasureChanging;
		private void OnEndMeasureChanging(MeasureUpdateEventArgs e) {
			this.EndMeasureChanging?.Invoke(this, e);
		}
		/// <summary>
		/// End measure changed
		/// </summary>
		public event EventHandler<MeasureUpdateEventArgs> EndMeasureChanged;
		private void OnEndMeasureChanged(MeasureUpdateEventArgs e) {
			this.EndMeasureChanged?.Invoke(this, e);
		}

		/// <summary>
		/// End measure
		/// </summary>
		public DoubleWithTolerance? MeasureEnd {
			get {
				return measureEnd;
			}
			set {
				DoubleWithTolerance? measureEnd = this.measureEnd;
				var e = new MeasureUpdateEventArgs(this, measureEnd);
				OnEndMeasureChanging(e);
				this.measureEnd = value;
				OnEndMeasureChanged(e);
			}
		}

		/// <summary>
		/// Length of segment
		/// </summary>
		public double Length {
			get {
				if (calculatedLength == null) {
					var services = ServiceRegistry.GlobalServices.GetServices<ILrsCalculationService>();
					if (services.Count > 0) {
						// Ascending order, so the lowest Priority value is tried first.
						var service = services.OrderBy(x => x.Priority);
						foreach (var item in service) {
							// The first service that reports success wins, and its distance is
							// cached for later reads.
							if (item.TryCalculateSegmentLength(new CalculateSegmentLengthArgs(this.Segment.Tags, this.length), out var distance)) {
								this.calculatedLength = distance;
								return this.calculatedLength.Value;
							}
						}
						// When no service succeeds, nothing is cached, so the registry is queried
						// again on the next read.
						calculatedLength = null;
					}
				}
				return this.calculatedLength ?? this.length;
			}
			set {
				this.length = value;
			}
		}

		/// <summary>
		/// Tags of segment
		/// </summary>
		public IDictionary<string, object> Tags {
			get {
				return this.tags;
			}
		}

		public bool MeasureModified {
			get {
				// Compares against the source's measures. Null against null counts as unchanged,
				// and null against a value counts as changed.
				if (this.MeasureStart != this.Segment.MeasureStart) {
					return true;
				}
				else if (this.MeasureEnd != this.Segment.MeasureEnd)
					return true;
				return false;
			}
		}

		public bool IsMeasureReversed { get; set; }

		/// <summary>
		/// True if segment has been reversed
		/// </summary>
		public bool Reversed { get; private set; }

		/// <summary>
		/// Reverse segment
		/// </summary>
		public void Reverse() {
			// Toggles the flag, so two calls restore the original state. The measures are not
			// touched.
			this.Reversed = !Reversed;
		}

		/// <summary>
		/// Clone segment info
		/// </summary>
		/// <returns></returns>
		public object Clone() {
			// Shallow copy: the clone shares the tags dictionary, the Segment reference and any
			// attached event handlers, and keeps the cached length.
			return this.MemberwiseClone();
		}

		public bool Equals(ISegmentInfo other) {
			if (other == null) {
				return false;
			}
			// Two infos with the same ID are equal even when their measures differ.
			return this.ID == other.ID;
		}

		public bool Equals(long other) {
			return this.ID == other;
		}
	}
}
