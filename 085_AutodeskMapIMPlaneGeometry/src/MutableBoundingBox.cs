using System;

namespace Autodesk.Map.IM.PlaneGeometry
{
	/// <summary>
	/// Represents a 2D bounding box with modifiable attributes.
	/// </summary>
	[Serializable]
	public sealed class MutableBoundingBox<T> : BoundingBox<T>
	{
		/// <summary>
		/// Minimal x-value
		/// </summary>
		private double _minX;

		/// <summary>
		/// Minimal y-value
		/// </summary>
		private double _minY;

		/// <summary>
		/// Maximal x-value
		/// </summary>
		private double _maxX;

		/// <summary>
		/// Maximal y-value
		/// </summary>
		private double _maxY;

		/// <summary>
		/// The object for which the bounding box gets calculated.
		/// </summary>
		private T _boundedObject;

		/// <summary>
		/// Constructs a new <see cref="MutableBoundingBox{T}"/> by setting the x/y values of the
		/// min values (bottom left) to +infinity and the max values (top right) to -infinity.
		/// </summary>
		/// <param name="boundedObject">the bounded object this box belongs to</param>
		public MutableBoundingBox(T boundedObject)
		{
			// Starts as an inverted empty box, so the first included point sets all four bounds at
			// once.
			_minX = double.PositiveInfinity;
			_minY = double.PositiveInfinity;
			_maxX = double.NegativeInfinity;
			_maxY = double.NegativeInfinity;

			_boundedObject = boundedObject;
		}

		/// <summary>
		/// Constructs a new <see cref="MutableBoundingBox{T}"/> which will be initialized with
		/// min/max values of the given <see cref="IBoundingBox"/>.
		/// </summary>
		/// <param name="boundingBox">bounding box to take bounds from</param>
		/// <param name="boundedObject">the bounded object of the new box</param>
		public MutableBoundingBox(IBoundingBox boundingBox, T boundedObject)
		{
			_minX = boundingBox.MinX;
			_minY = boundingBox.MinY;
			_maxX = boundingBox.MaxX;
			_maxY = boundingBox.MaxY;

			_boundedObject = boundedObject;
		}

		/// <summary>
		/// Constructs a new <see cref="MutableBoundingBox{T}"/> which will be initialized with
		/// the given bottom left and top right points.
		/// </summary>
		/// <param name="bottomLeft">the new bottom left position</param>
		/// <param name="topRight">the new top right position</param>
		/// <param name="boundedObject">the bounded object of the new box</param>
		public MutableBoundingBox(Point2D bottomLeft, Point2D topRight, T boundedObject)
		{
			_minX = bottomLeft.X;
			_minY = bottomLeft.Y;
			_maxX = topRight.X;
			_maxY = topRight.Y;

			_boundedObject = boundedObject;
		}

		/// <summary>
		/// Constructs a new <see cref="MutableBoundingBox{T}"/> and initializes it with
		/// the given bounds.
		/// </summary>
		/// <param name="minX">the initial min x value</param>
		/// <param name="minY">the initial min y value</param>
		/// <param name="maxX">the initial max x value</param>
		/// <param name="maxY">the initial max y value</param>
		/// <param name="boundedObject">the bounded object of the new box</param>
		public MutableBoundingBox(double minX, double minY, double maxX, double maxY, T boundedObject)
		{
			_minX = minX;
			_maxX = maxX;
			_minY = minY;
			_maxY = maxY;

			_boundedObject = boundedObject;
		}

		/// <summary>
		/// Sets the min x value to a new one.
		/// </summary>
		/// <param name="minX">the new min x value</param>
		public void SetMinX(double minX)
		{
			_minX = minX;
		}

		/// <summary>
		/// Sets the max x value to a new one.
		/// </summary>
		/// <param name="maxX">the new max x value</param>
		public void SetMaxX(double maxX)
		{
			_maxX = maxX;
		}

		/// <summary>
		/// Sets the min y value to a new one.
		/// </summary>
		/// <param name="minY">the new min y value</param>
		public void SetMinY(double minY)
		{
			_minY = minY;
		}

		/// <summary>
		/// Sets the max y value to a new one.
		/// </summary>
		/// <param name="maxY">the new max y value</param>
		public void SetMaxY(double maxY)
		{
			_maxY = maxY;
		}

		/// <summary>
		/// Sets the bottom left value to a new one.
		/// </summary>
		/// <param name="bottomLeft">the new bottom left value</param>
		public void SetBottomLeft(Point2D bottomLeft)
		{
			_minX = bottomLeft.X;
			_minY = bottomLeft.Y;
		}

		/// <summary>
		/// Sets the top right value to a new one.
		/// </summary>
		/// <param name="topRight">the new top right value</param>
		public void SetTopRight(Point2D topRight)
		{
			_maxX = topRight.X;
			_maxY = topRight.Y;
		}

		/// <summary>
		/// Sets the bounding box to the bounds of the given <see cref="IBoundingBox"/>.
		/// </summary>
		/// <param name="boundingBox">the new bounds</param>
		public void SetBoundsTo(IBoundingBox boundingBox)
		{
			_minX = boundingBox.MinX;
			_minY = boundingBox.MinY;
			_maxX = boundingBox.MaxX;
			_maxY = boundingBox.MaxY;
		}

		/// <summary>
		/// Sets the bounded object to a different one.
		/// </summary>
		/// <param name="boundedObject">the new bounded object</param>
		public void SetBoundedObject(T boundedObject)
		{
			_boundedObject = boundedObject;
		}

		/// <summary>
		/// Expands the bounding box by a given value. 
		/// </summary>
		/// <param name="value">positive value to expand with</param>
		/// <exception cref="T:System.ArgumentOutOfRangeException">If <paramref name="value"/>
		/// is negative.</exception>
		public void ExpandByScalar(double value)
		{
			// Written as a negated comparison so NaN is rejected as well as negative values.
			if (!(value >= 0))
				throw new ArgumentOutOfRangeException("value");
			_minX -= value;
			_minY -= value;
			_maxX += value;
			_maxY += value;
		}

		/// <summary>
		/// Expands the bounding box by the value of the <see cref="Tolerance"/> parameter,
		/// to take tolerance calculations following this call into account.
		/// </summary>
		/// <param name="tol">Tolerance value to expand with</param>
		public void ExpandByTolerance(Tolerance tol)
		{
			// Unlike ExpandByScalar this does not check the sign of the tolerance value.
			var value = tol.Value;
			_minX -= value;
			_minY -= value;
			_maxX += value;
			_maxY += value;
		}

		/// <summary>
		/// Expands the bounding box by the factor.
		/// </summary>
		/// <param name="factor">a factor larger than 1.0</param>
		public void ExpandByFactor(double factor)
		{
			// Grows each side by half the added size, keeping the center; factor 1.2 on width 10
			// moves each edge out by 1.
			double increaseX = (_maxX - _minX) * (factor - 1) * 0.5;
			double increaseY = (_maxY - _minY) * (factor - 1) * 0.5;
			_minX -= increaseX;
			_maxX += increaseX;
			_minY -= increaseY;
			_maxY += increaseY;
		}

		/// <summary>
		/// Will expand the bounding box in a way so that it will include the given <see cref="Point2D"/>.
		/// </summary>
		/// <param name="p">position to include in bounding box</param>
		/// <returns>true if the size of the box changed, false otherwise</returns>
		public bool ExpandToInclude(Point2D p)
		{
			// Checks are nested for speed: once X is below the minimum, X cannot also exceed the
			// maximum unless the box was empty.
			if (p.X < _minX)
			{
				_minX = p.X;

				if (p.Y < _minY)
				{
					// New minimum Y
					_minY = p.Y;
				}
				// Reached for an empty box, where the maximum is still negative infinity.
				if (p.X > _maxX)
				{
					// New maximum X
					_maxX = p.X;
				}
				if (p.Y > _maxY)
				{
					// New maximum Y
					_maxY = p.Y;
				}
				return true;
			}
			if (p.Y < _minY)
			{
				// New minimum Y
				_minY = p.Y;

				// p.X >= _minX already
				if (p.X > _maxX)
				{
					// New maximum X
					_maxX = p.X;
				}
				if (p.Y > _maxY)
				{
					// New maximum Y
					_maxY = p.Y;
				}
				return true;
			}
			if (p.X > _maxX)
			{
				// New maximum X
				_maxX = p.X;
				if (p.Y > _maxY)
				{
					// New maximum Y
					_maxY = p.Y;
				}
				return true;
			}
			if (p.Y > _maxY)
			{
				// New maximum Y
				_maxY = p.Y;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Expands the bounding box to include the given bounding box, similar
		/// to <see cref="M:ExpandToInclude(Autodesk.Map.IM.PlaneGeometry.Point2D):Boolean"/>.
		/// </summary>
		/// <param name="boundingBox">The bounding box.</param>
		/// <returns>To indicate whether or not the bounding box was changed.</returns>
		public bool ExpandToInclude(IBoundingBox boundingBox)
		{
			// The local variable is reused for all four of the other box's bounds despite its
			// name.
			var otherMinX = boundingBox.MinX;
			if (otherMinX < _minX)
			{
				_minX = otherMinX;

				otherMinX = boundingBox.MaxX;
				if (otherMinX > _maxX)
				{
					_maxX = otherMinX;
				}

				otherMinX = boundingBox.MinY;
				if (otherMinX < _minY)
				{
					_minY = otherMinX;
				}

				otherMinX = boundingBox.MaxY;
				if (otherMinX > _maxY)
				{
					_maxY = otherMinX;
				}

				// Each branch returns after its first change, checking only the bounds not yet
				// covered by earlier branches.
				return true;
			}

			otherMinX = boundingBox.MaxX;
			if (otherMinX > _maxX)
			{
				_maxX = otherMinX;

				otherMinX = boundingBox.MinY;
				if (otherMinX < _minY)
				{
					_minY = otherMinX;
				}

				otherMinX = boundingBox.MaxY;
				if (otherMinX > _maxY)
				{
					_maxY = otherMinX;
				}

				return true;
			}

			otherMinX = boundingBox.MinY;
			if (otherMinX < _minY)
			{
				_minY = otherMinX;

				otherMinX = boundingBox.MaxY;
				if (otherMinX > _maxY)
				{
					_maxY = otherMinX;
				}

				return true;
			}

			otherMinX = boundingBox.MaxY;
			if (otherMinX > _maxY)
			{
				_maxY = otherMinX;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Calculates the difference increment between the current bounds of the instance and the given other bounds.
		/// </summary>
		/// <param name="boundingBox">The other bounding box.</param>
		/// <returns>New area of the instance bounds to the given bounds.</returns>
		public double CalculateAreaIncrement(IBoundingBox boundingBox)
		{
			var xmin = _minX;
			var xmax = _maxX;
			var ymin = _minY;
			var ymax = _maxY;

			var otherXMin = boundingBox.MinX;
			double dX;

			double dY;
			if (otherXMin < xmin)
			{
				dX = xmin - otherXMin;
				otherXMin = boundingBox.MaxX;
				if (otherXMin > xmax)
					dX += otherXMin - xmax;

				otherXMin = boundingBox.MinY;
				if (otherXMin < ymin)
				{
					dY = ymin - otherXMin;
					otherXMin = boundingBox.MaxY;
					if (otherXMin > ymax)
						dY += otherXMin - ymax;

					// Added area is the strips along both axes plus their corner overlap: dX 2, dY
					// 1 on a 4 by 3 box gives 2*3 + 1*4 + 2*1 = 12.
					return dX * (ymax - ymin) + dY * (xmax - xmin) + dX * dY;
				}

				otherXMin = boundingBox.MaxY;
				if (otherXMin > ymax)
				{
					dY = otherXMin - ymax;
					return dX * (ymax - ymin) + dY * (xmax - xmin) + dX * dY;
				}

				// Only the width grows here, so the increase is a single strip of the current
				// height.
				return dX * (ymax - ymin);
			}

			otherXMin = boundingBox.MaxX;
			if (otherXMin > xmax)
			{
				dX = otherXMin - xmax;

				otherXMin = boundingBox.MinY;
				if (otherXMin < ymin)
				{
					dY = ymin - otherXMin;
					otherXMin = boundingBox.MaxY;
					if (otherXMin > ymax)
						dY += otherXMin - ymax;

					return dX * (ymax - ymin) + dY * (xmax - xmin) + dX * dY;
				}

				otherXMin = boundingBox.MaxY;
				if (otherXMin > ymax)
				{
					dY = otherXMin - ymax;
					return dX * (ymax - ymin) + dY * (xmax - xmin) + dX * dY;
				}

				return dX * (ymax - ymin);
			}
			otherXMin = boundingBox.MinY;
			if (otherXMin < ymin)
			{
				dY = ymin - otherXMin;
				otherXMin = boundingBox.MaxY;
				if (otherXMin > ymax)
					dY += otherXMin - ymax;

				return dY * (xmax - xmin);
			}

			otherXMin = boundingBox.MaxY;
			if (otherXMin > ymax)
			{
				dY = otherXMin - ymax;
				return dY * (xmax - xmin);
			}

			// The other box already lies within these bounds.
			return 0.0;
		}

		public override double MinX
		{
			get { return _minX; }
		}

		public override double MinY
		{
			get { return _minY; }
		}

		public override double MaxX
		{
			get { return _maxX; }
		}

		public override double MaxY
		{
			get { return _maxY; }
		}

		public override Point2D BottomLeft
		{
			get { return new Point2D(_minX, _minY); }
		}

		public override Point2D Center
		{
			// An empty box still has infinite bounds, so its center is NaN.
			get { return new Point2D((_minX + _maxX) * 0.5, (_minY + _maxY) * 0.5); }
		}

		public override Point2D TopRight
		{
			get { return new Point2D(_maxX, _maxY); }
		}

		public override double Width
		{
			// Negative infinity for a box that has not yet included anything.
			get { return _maxX - _minX; }
		}

		public override double Height
		{
			get { return _maxY - _minY; }
		}

		public override T BoundedObject
		{
			get { return _boundedObject; }
		}
	}
}
