/*
 * Treats an ordered list of simple geometries as one geometry, answering geometry queries by
 * asking each part and combining the answers. Most spatial predicates build one predicate per part
 * and pass them to PlaneGeometryPredicateWrapper with a flag that differs by operation. Touch,
 * boundary-disjoint and 2D equality are instead closures with their own combining rules. Distance
 * takes the minimum of the per-part squared distances, then its square root. Equality, hashing,
 * rounding, validation and arc linearization walk the parts by index, and the IList members pass
 * straight through to the inner list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.PlaneGeometry.Functions;
using Autodesk.Map.IM.PlaneGeometry.Predicates;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.Graphic {
	/// <summary>
	/// Compound Geometry base class
	/// </summary>
	[Serializable, DebuggerDisplay("Count: {Count}")]
	public abstract class CompoundGeometry<T> : Geometry, IList<T>, IEquatable<CompoundGeometry<T>> where T : SimpleGeometry {
		/// <summary>
		/// Parts in insertion order; Equals, GetHashCode and the tolerance equality methods compare
		/// by index, so reordering parts changes their results.
		/// </summary>
		private readonly List<T> _geometries;

		/// <summary>
		/// A null sequence yields an empty compound; otherwise parts are appended through Add in
		/// enumeration order.
		/// </summary>
		protected CompoundGeometry([CanBeNull]IEnumerable<T> geometries) {
			_geometries = new List<T>();
			if (geometries != null) {
				foreach (var geometry in geometries) {
					Add(geometry);
				}
			}
		}

		[NotNull]
		protected TClone Clone<TClone>() where TClone : CompoundGeometry<T>, new() {
			var newCompound = new TClone();
			newCompound._geometries.AddRange(this.Select(childGeometry => (T)childGeometry.Clone()));

			return newCompound;
		}

		#region Geometry Overrides

		public override BoundingCube Bounds {
			get {
				// Starts from the first part's bounds and widens them with each later part, so an
				// empty compound returns null.
				BoundingCube boundingCube = null;
				foreach (var geometry in this) {
					if (boundingCube == null) {
						boundingCube = geometry.Bounds;
					}
					else {
						boundingCube.UpdateBounds(geometry.Bounds);
					}
				}

				return boundingCube;
			}
		}

		public override Predicate<Geometry> AnyInteract2DPredicate(double tolerance) {
			var compoundPredicates = new List<IGeometryPredicate>();

			// The tolerance is wrapped once and the same instance is handed to every per-part
			// predicate.
			var newTol = Tolerance.Create(tolerance);

			foreach (var geometry in this) {
				compoundPredicates.Add(geometry.AnyInteract2DPredicate(newTol));
			}

			// Passes false here, as do OverlapBdyIntersect2DPredicate and
			// WithinDistance2DPredicate, while Inside, Contains, CoveredBy, Covers and On pass
			// true.
			var predicate = new PlaneGeometryPredicateWrapper(compoundPredicates.ToArray(), false);
			return predicate.Matches;
		}

		public override Predicate<Geometry> Touch2DPredicate(double tolerance) {
			var touchPredicates = new List<Predicate<Geometry>>();
			var anyInteractPredicates = new List<Predicate<Geometry>>();

			foreach(var geometry in this) {
				touchPredicates.Add(geometry.Touch2DPredicate(tolerance));
				anyInteractPredicates.Add(geometry.AnyInteract2DPredicate(tolerance));
			}

			// Parts that do not interact with geom are skipped, and an interacting part that does
			// not touch makes the result false. For parts A and B where A misses geom and B
			// interacts, the result is true if B touches and false if not. An empty compound gives
			// false.
			return delegate(Geometry geom) {
						 bool someTouch = false;

						 for(int i = 0; i < touchPredicates.Count; i++) {
							 if(anyInteractPredicates[i](geom)) {
								 if(touchPredicates[i](geom)) {
									 someTouch = true;
								 }
								 else {
									 return false;
								 }
							 }
						 }
						 return someTouch;
					 };
		}

		public override Predicate<Geometry> Inside2DPredicate(double tolerance) {
			var compoundPredicates = new List<IGeometryPredicate>();
			var newTol = Tolerance.Create(tolerance);

			foreach(var geometry in this) {
				compoundPredicates.Add(geometry.Inside2DPredicate(newTol));
			}

			var predicate = new PlaneGeometryPredicateWrapper(compoundPredicates.ToArray(), true);
			return predicate.Matches;
		}

		public override Predicate<Geometry> Contains2DPredicate(double tolerance) {
			var compoundPredicates = new List<IGeometryPredicate>();

			var newTol = Tolerance.Create(tolerance);
			foreach(var geometry in this) {
				compoundPredicates.Add(geometry.Contains2DPredicate(newTol));
			}

			var predicate = new PlaneGeometryPredicateWrapper(compoundPredicates.ToArray(), true);
			return predicate.Matches;
		}

		public override Predicate<Geometry> Equals2DPredicate(double tolerance) {
			var equalsPredicates = new List<Predicate<Geometry>>();
			foreach(var geometry in this) {
				equalsPredicates.Add(geometry.Equals2DPredicate(tolerance));
			}

			return delegate(Geometry geom) {
						 // Simple geometries and bounding cubes never equal a compound. The four
						 // compound types are matched part to part in any order, and any other
						 // type throws NotImplementedException.
						 if(geom is SimpleGeometry)
							 return false;

						 if(geom is BoundingCube)
							 return false;

						 if(geom is MultiPoint)
							 return Equals2DCompoundGeometry((MultiPoint)geom, 0, equalsPredicates, null);
						 if(geom is MultiLineString)
							 return Equals2DCompoundGeometry((MultiLineString)geom, 0, equalsPredicates, null);
						 if(geom is MultiPolygon)
							 return Equals2DCompoundGeometry((MultiPolygon)geom, 0, equalsPredicates, null);
						 if(geom is Collection)
							 return Equals2DCompoundGeometry((Collection)geom, 0, equalsPredicates, null);

						 throw new NotImplementedException();
					 };
		}

		/// <summary>
		/// Uses backtracking to find a one-to-one pairing between this compound's part predicates
		/// and the other compound's parts, ignoring order. Example: this is [P, Q] and the other is
		/// [Q', P']. Part 0 (Q') fails predicate 0, matches predicate 1 and marks it used. Part 1
		/// (P') then matches predicate 0, so the result is true. Two empty compounds give false
		/// because the loop never runs.
		/// </summary>
		private static bool Equals2DCompoundGeometry<S>(CompoundGeometry<S> compound, int partIndex, List<Predicate<Geometry>> predicates, Collections.Generic.HashSet<int> usedPredicates) where S : SimpleGeometry {
			if(partIndex == 0) {
				if(predicates.Count != compound.Count)
					return false;

				// The used set is only created at the top-level call; recursive calls share it.
				usedPredicates = new Collections.Generic.HashSet<int>(Collections.Generic.EqualityComparers.Int32EqualityComparer.Instance);
			}

			// Once the count check passes, compound.Count equals predicates.Count, so i also
			// indexes the predicates.
			for(int i = 0; i < compound.Count; i++) {
				if(usedPredicates.Contains(i))
					continue;

				if(predicates[i](compound[partIndex])) {
					if(partIndex == compound.Count - 1)
						return true;

					usedPredicates.Add(i);

					if(Equals2DCompoundGeometry(compound, partIndex + 1, predicates, usedPredicates))
						return true;

					// Unmarks the predicate so it can be tried again when the search backs up.
					usedPredicates.Remove(i);
				}
			}

			return false;
		}

		public override Predicate<Geometry> CoveredBy2DPredicate(double tolerance) {
			var compoundPredicates = new List<IGeometryPredicate>();
			var newTol = Tolerance.Create(tolerance);

			foreach(var geometry in this) {
				compoundPredicates.Add(geometry.CoveredBy2DPredicate(newTol));
			}

			var predicate = new PlaneGeometryPredicateWrapper(compoundPredicates.ToArray(), true);
			return predicate.Matches;
		}

		public override Predicate<Geometry> Covers2DPredicate(double tolerance) {
			var compoundPredicates = new List<IGeometryPredicate>();
			var newTol = Tolerance.Create(tolerance);

			foreach(var geometry in this) {
				compoundPredicates.Add(geometry.Covers2DPredicate(newTol));
			}

			var predicate = new PlaneGeometryPredicateWrapper(compoundPredicates.ToArray(), true);
			return predicate.Matches;
		}

		public override Predicate<Geometry> On2DPredicate(double tolerance) {
			var compoundPredicates = new List<IGeometryPredicate>();
			var newTol = Tolerance.Create(tolerance);

			foreach(var geometry in this) {
				compoundPredicates.Add(geometry.On2DPredicate(newTol));
			}

			var predicate = new PlaneGeometryPredicateWrapper(compoundPredicates.ToArray(), true);
			return predicate.Matches;
		}

		public override Predicate<Geometry> OverlapBdyIntersect2DPredicate(double tolerance) {
			var compoundPredicates = new List<IGeometryPredicate>();
			var newTol = Tolerance.Create(tolerance);

			foreach(var geometry in this) {
				compoundPredicates.Add(geometry.OverlapBdyIntersect2DPredicate(newTol));
			}

			var predicate = new PlaneGeometryPredicateWrapper(compoundPredicates.ToArray(), false);
			return predicate.Matches;
		}

		public override Predicate<Geometry> OverlapBdyDisjoint2DPredicate(double tolerance) {
			var overlapBdyDisjointPredicates = new List<Predicate<Geometry>>();
			var overlapBdyIntersectPredicates = new List<Predicate<Geometry>>();

			foreach(var geometry in this) {
				overlapBdyDisjointPredicates.Add(geometry.OverlapBdyDisjoint2DPredicate(tolerance));
				overlapBdyIntersectPredicates.Add(geometry.OverlapBdyIntersect2DPredicate(tolerance));
			}

			// For each part, the disjoint test is checked first. A part that is not disjoint but
			// intersects makes the result false, and parts that are neither are ignored. True
			// needs at least one disjoint part.
			return delegate(Geometry geom) {
						 bool someDisjoint = false;
						 for(int i = 0; i < overlapBdyDisjointPredicates.Count; i++) {
							 if(overlapBdyDisjointPredicates[i](geom))
								 someDisjoint = true;
							 else if(overlapBdyIntersectPredicates[i](geom))
								 return false;
						 }
						 return someDisjoint;
					 };
		}

		public override Predicate<Geometry> WithinDistance2DPredicate(double distance) {
			var compoundPredicates = new List<IGeometryPredicate>();

			foreach(var geometry in this) {
				compoundPredicates.Add(geometry.WithinDistance2DPlaneGeometryPredicate(distance));
			}

			var predicate = new PlaneGeometryPredicateWrapper(compoundPredicates.ToArray(), false);
			return predicate.Matches;
		}

		public override Func<Geometry, double> Distance2DFunction() {
			var funcs = new List<IGeometryFunction<double>>();

			foreach (var geometry in this)
			{
				// Squared distances are combined first and the square root is taken once at the
				// end. For example, squares 9 and 4 give a minimum of 4 and a result of 2.
				funcs.Add(geometry.SquaredDistance2DFunction());
			}

			// The seed is NaN and the combiner ignores a NaN on either side, so a NaN from one
			// part does not hide a real distance from another.
			var minFunc = new PlaneGeometryFunctionWrapper<double>(funcs.ToArray(), (x, y) => Double.IsNaN(x) ? y : (Double.IsNaN(y) ? x : Math.Min(x, y)), Double.NaN);

			return (geom => Math.Sqrt(minFunc.Calculate(geom)));
		}

		#endregion

		#region Standard Class Overrides

		public override bool Equals(object obj) {
			// A non-compound object, or a compound with a different T, casts to null and compares
			// false.
			var other = obj as CompoundGeometry<T>;
			return Equals(other);
		}

		/// <summary>
		/// Compares exactly and in order, unlike Equals2DPredicate, which ignores part order.
		/// </summary>
		public bool Equals(CompoundGeometry<T> other) {
			if (other == null) return false;
			if (other.Count != Count) return false;

			for (int i = 0; i < Count; i++) {
				if (!other[i].Equals(this[i])) return false;
			}

			return true;
		}

		/// <summary>
		/// Mixes in the count and the parts at the first, last and middle indexes, so lists that
		/// are equal under Equals hash alike. With 5 parts, indexes 0, 4 and 2 (5 &gt;&gt; 1) are
		/// used; with 2 parts, only 0 and 1.
		/// </summary>
		public override int GetHashCode() {
			int hash = 241680739;
			int count = Count;
			if (count > 0) {
				hash ^= count;
				hash ^= this[0].GetHashCode();
				if (count > 1) {
					hash ^= this[count - 1].GetHashCode();
					if (count > 2) {
						hash ^= this[count >> 1].GetHashCode();
					}
				}
			}
			return hash;
		}

		/// <summary>
		/// Performs a tolerance-based equality on the geometries
		/// </summary>
		public override bool Tolerance2DEquals(Geometry g, double tolerance) {
			// Ordered comparison that requires the same T. Each of g's parts is the receiver of
			// the part comparison.
			var compoundGeom = g as CompoundGeometry<T>;
			if (compoundGeom == null)
				return false;

			if (compoundGeom.Count != Count)
				return false;

			for (int i = 0; i < Count; i++) {
				if (!compoundGeom[i].Tolerance2DEquals(this[i], tolerance))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Performs a tolerance-based equality on the geometries
		/// </summary>
		public override bool Tolerance3DEquals(Geometry g, double tolerance) {
			var compoundGeom = g as CompoundGeometry<T>;
			if (compoundGeom == null)
				return false;
			if (compoundGeom.Count != Count)
				return false;

			for (int i = 0; i < Count; i++) {
				if (!compoundGeom[i].Tolerance3DEquals(this[i], tolerance))
					return false;
			}

			return true;
		}

		#endregion

		#region List Implementation

		/// <summary>
		/// The list members pass through to _geometries with no checks, so null parts are accepted.
		/// </summary>
		public int IndexOf(T value) {
			return _geometries.IndexOf(value);
		}

		public void Insert(int index, T value) {
			_geometries.Insert(index, value);
		}

		public void RemoveAt(int index) {
			_geometries.RemoveAt(index);
		}

		public T this[int index] {
			get { return _geometries[index]; }
			set { _geometries[index] = value; }
		}

		public void Add(T value) {
			_geometries.Add(value);
		}

		public void Clear() {
			_geometries.Clear();
		}

		public bool Contains(T value) {
			return _geometries.Contains(value);
		}

		public void CopyTo(T[] array, int index) {
			_geometries.CopyTo(array, index);
		}

		public bool Remove(T value) {
			return _geometries.Remove(value);
		}
		public int Count {
			get { return _geometries.Count; }
		}

		public bool IsReadOnly {
			get { return false; }
		}

		public IEnumerator<T> GetEnumerator() {
			return _geometries.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		#endregion

		#region Rounding

		/// <summary>
		/// Rounds each part in place; an empty compound does nothing.
		/// </summary>
		public override void RoundGeometry(int digits) {
			foreach (var geometry in _geometries) {
				var simpleGeometry = (SimpleGeometry)geometry;
				simpleGeometry.RoundGeometry(digits);
			}
		}

		#endregion

		#region Validation

		/// <summary>
		/// Stops at the first invalid part; an empty compound counts as valid.
		/// </summary>
		public override bool ValidateGeometry(double tolerance) {
			foreach (var geometry in _geometries) {
				var simpleGeometry = (SimpleGeometry)geometry;
				if (!simpleGeometry.ValidateGeometry(tolerance)) {
					return false;
				}
			}

			return true;
		}

		#endregion

		#region Arcs

		/// <summary>
		/// Linearizes each part in place, in order.
		/// </summary>
		public override void LinearizeArcs2D(double tolerance) {
			for (int i = 0; i < _geometries.Count; i++) {
				_geometries[i].LinearizeArcs2D(tolerance);
			}
		}

		#endregion
	}
}
