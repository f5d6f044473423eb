using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.PlaneGeometry.Functions;
using Autodesk.Map.IM.PlaneGeometry.Predicates;
using JetBrains.Annotations;

// Disable warning: Interface member not exposed externally.
#pragma warning disable 0677

namespace Autodesk.Map.IM.Graphic
{
  /// <summary>
  /// Represents the <see cref="Geometry"/> that we don't support.
  /// </summary>
  /// <remarks>
  /// This instance has an enumerable interface over unknown geometry's ordinates.
  /// </remarks>
  [Serializable]
  public class Unknown
    : SimpleGeometry, IList<double>, IEquatable<Unknown>, IXmlSerializable
  {
    // ReSharper disable InconsistentNaming
    internal const String UnknownElementName = "Unknown";
    // ReSharper restore InconsistentNaming

    // ReSharper disable once InconsistentNaming
    internal const String OrdinatesElementName = "Ordinates";

    // ReSharper disable once InconsistentNaming
    internal const String DoubleElementName = "double";

    // ReSharper disable once InconsistentNaming
    internal const String InterpretationAttributeName = "Interpretation";

    /// <summary>
    /// Opaque code carried through Clone, Equals and XML unchanged; nothing in this class
    /// interprets it.
    /// </summary>
    private int _interpretation;

    /// <summary>
    /// Never null after construction or ReadXml; the list members and serialization use it without
    /// checks.
    /// </summary>
    private List<double> _ordinates;

    /// <summary>
    /// Constructs an instance with all fields uninitialized and an empty list of ordinates.
    /// </summary>
    public Unknown()
      : this(0, (IEnumerable<Double>)null) { }

    /// <summary>
    /// Constructs an instance with all unknown values initialized to default,
    /// and an empty list of ordinates.
    /// </summary>
    /// <param name="interpretation">
    /// <see cref="Interpretation"/> field.
    /// </param>
    public Unknown(Int32 interpretation)
      : this(interpretation, (IEnumerable<Double>)null) { }

    /// <summary>
    /// Constructs an instance with all fields uninitialized and a list
    /// of ordinates consisting of the values from the <paramref name="ordinates"/>
    /// enumerable object.
    /// </summary>
    /// <param name="interpretation">
    /// <see cref="Interpretation"/> field.
    /// </param>
    /// <param name="ordinates">
    /// Enumerable containing ordinate values to initialize an instance with.
    /// Contents of the collection (if any) are added from first to last obtained
    /// from that collection's enumerator.
    /// </param>
    public Unknown(int interpretation, [CanBeNull] IEnumerable<Double> ordinates)
    {
      _interpretation = interpretation;
      if (ordinates == null)
      {
        // Capacity 0 allocates no backing array, so the common empty case costs only the list
        // object.
        _ordinates = new List<double>(0);
      }
      else
      {
        // Copied element by element so later changes to the caller's collection never reach this
        // instance.
        _ordinates = new List<double>();
        foreach (var value in ordinates)
          _ordinates.Add(value);
        // Drops the spare capacity left by growth, e.g. 5 values leave capacity 8, trimmed to 5.
        _ordinates.TrimExcess();
      }
    }

    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>A new object that is a copy of this instance.</returns>
    public override Object Clone()
    {
      var result = new Unknown();
      result._interpretation = _interpretation;
      // A fresh list is needed; sharing it would let edits to the clone change the original.
      result._ordinates = new List<double>(_ordinates);
      return result;
    }

    /// <summary>
    /// The encoded information.
    /// </summary>
    /// <remarks>
    /// The meaning of this field is not specified by the geometry specification.
    /// </remarks>
    public Int32 Interpretation { get { return _interpretation; } set { _interpretation = value; } }

    #region Overrides of SimpleGeometry

    /// <summary>
    /// Returns bounding cube that contains only one point: (0,0,0).
    /// </summary>
    /// <value><see cref="BoundingCube"/>.</value>
    public override BoundingCube Bounds { get { return new BoundingCube(0, 0, 0); } }

    /// <summary>
    /// Rounds all ordinates to the specified number of fractional digits.
    /// </summary>
    /// <param name="digits">The number of fractional digits.</param>
    public override void RoundGeometry(int digits)
    {
      // Changes the values in place, so Equals and GetHashCode results change with it; Math.Round
      // throws ArgumentOutOfRangeException for digits outside 0 to 15.
      for (var i = 0; i < _ordinates.Count; i++)
        _ordinates[i] = Math.Round(_ordinates[i], digits);
    }

    /// <summary>
    /// Validates the geometry.
    /// </summary>
    /// <remarks>
    /// An unknown geometry is never valid.
    /// </remarks>
    /// <param name="tolerance">Non-negative measure of fuzziness.</param>
    /// <returns>Always false.</returns>
    public override bool ValidateGeometry(double tolerance)
    {
      return false;
    }

    /// <summary>
    /// Does nothing, as an unknown geometry has no arcs to linearize.
    /// </summary>
    /// <param name="tolerance">Non-negative measure of fuzziness.</param>
    public override void LinearizeArcs2D(double tolerance)
    {
    }

    #endregion

    #region Overrides of Geometry

    /// <summary>
    /// Creates a new predicate object that determines whether the instance of
    /// <see cref="Unknown"/> class satisfies Any Interact relationship with a 2D
    /// geometry object.
    /// </summary>
    /// <remarks>
    /// This predicate always evaluates to False.
    /// </remarks>
    /// <returns>A new predicate object.</returns>
    /// <param name="tolerance">A quotient of the tolerance value and the metric unit.</param>
    /// <seealso cref="IGeometryPredicate"/>
    [NotNull]
    protected internal override IGeometryPredicate AnyInteract2DPredicate([NotNull]Tolerance tolerance)
    {
      // Every spatial relation below returns this same predicate, so an unknown geometry never
      // matches anything.
      return new AlwaysFalsePredicate();
    }

    /// <summary>
    /// Creates a new predicate object that determines whether the instance of
    /// <see cref="Unknown"/> class satisfies Touch relationship with a 2D
    /// geometry object.
    /// </summary>
    /// <remarks>
    /// This predicate always evaluates to False.
    /// </remarks>
    /// <returns>A new predicate object.</returns>
    /// <param name="tolerance">A quotient of the tolerance value and the metric unit.</param>
    /// <seealso cref="IGeometryPredicate"/>
    [NotNull]
    protected internal override IGeometryPredicate Touch2DPredicate([NotNull]Tolerance tolerance)
    {
      return new AlwaysFalsePredicate();
    }

    /// <summary>
    /// Creates a new predicate object that determines whether the instance of
    /// <see cref="Unknown"/> class satisfies Inside relationship with a 2D
    /// geometry object.
    /// </summary>
    /// <remarks>
    /// This predicate always evaluates to False.
    /// </remarks>
    /// <returns>A new predicate object.</returns>
    /// <param name="tolerance">A quotient of the tolerance value and the metric unit.</param>
    /// <seealso cref="IGeometryPredicate"/>
    [NotNull]
    protected internal override IGeometryPredicate Inside2DPredicate([NotNull]Tolerance tolerance)
    {
      return new AlwaysFalsePredicate();
    }

    /// <summary>
    /// Creates a new predicate object that determines whether the instance of
    /// <see cref="Unknown"/> class satisfies Contains relationship with a 2D
    /// geometry object.
    /// </summary>
    /// <remarks>
    /// This predicate always evaluates to False.
    /// </remarks>
    /// <returns>A new predicate object.</returns>
    /// <param name="tolerance">A quotient of the tolerance value and the metric unit.</param>
    /// <seealso cref="IGeometryPredicate"/>
    [NotNull]
    protected internal override IGeometryPredicate Contains2DPredicate([NotNull]Tolerance tolerance)
    {
      return new AlwaysFalsePredicate();
    }

    /// <summary>
    /// Creates a new predicate object that determines whether the instance of
    /// <see cref="Unknown"/> class satisfies Equals relationship with a 2D
    /// geometry object.
    /// </summary>
    /// <remarks>
    /// This predicate always evaluates to False.
    /// </remarks>
    /// <returns>A new predicate object.</returns>
    /// <param name="tolerance">A quotient of the tolerance value and the metric unit.</param>
    /// <seealso cref="IGeometryPredicate"/>
    [NotNull]
    protected internal override IGeometryPredicate Equals2DPredicate([NotNull]Tolerance tolerance)
    {
      return new AlwaysFalsePredicate();
    }

    /// <summary>
    /// Creates a new predicate object that determines whether the instance of
    /// <see cref="Unknown"/> class satisfies Covered By relationship with a 2D
    /// geometry object.
    /// </summary>
    /// <remarks>
    /// This predicate always evaluates to False.
    /// </remarks>
    /// <returns>A new predicate object.</returns>
    /// <param name="tolerance">A quotient of the tolerance value and the metric unit.</param>
    /// <seealso cref="IGeometryPredicate"/>
    [NotNull]
    protected internal override IGeometryPredicate CoveredBy2DPredicate([NotNull]Tolerance tolerance)
    {
      return new AlwaysFalsePredicate();
    }

    /// <summary>
    /// Creates a new predicate object that determines whether the instance of
    /// <see cref="Unknown"/> class satisfies Covers relationship with a 2D
    /// geometry object.
    /// </summary>
    /// <remarks>
    /// This predicate always evaluates to False.
    /// </remarks>
    /// <returns>A new predicate object.</returns>
    /// <param name="tolerance">A quotient of the tolerance value and the metric unit.</param>
    /// <seealso cref="IGeometryPredicate"/>
    [NotNull]
    protected internal override IGeometryPredicate Covers2DPredicate([NotNull]Tolerance tolerance)
    {
      return new AlwaysFalsePredicate();
    }

    /// <summary>
    /// Creates a new predicate object that determines whether the instance of
    /// <see cref="Unknown"/> class satisfies On relationship with a 2D
    /// geometry object.
    /// </summary>
    /// <remarks>
    /// This predicate always evaluates to False.
    /// </remarks>
    /// <returns>A new predicate object.</returns>
    /// <param name="tolerance">A quotient of the tolerance value and the metric unit.</param>
    /// <seealso cref="IGeometryPredicate"/>
    [NotNull]
    protected internal override IGeometryPredicate On2DPredicate([NotNull]Tolerance tolerance)
    {
      return new AlwaysFalsePredicate();
    }

    /// <summary>
    /// Creates a new predicate object that determines whether the instance of
    /// <see cref="Unknown"/> class satisfies Overlap BoundaryIntersect relationship with a 2D
    /// geometry object.
    /// </summary>
    /// <remarks>
    /// This predicate always evaluates to False.
    /// </remarks>
    /// <returns>A new predicate object.</returns>
    /// <param name="tolerance">A quotient of the tolerance value and the metric unit.</param>
    /// <seealso cref="IGeometryPredicate"/>
    [NotNull]
    protected internal override IGeometryPredicate OverlapBdyIntersect2DPredicate([NotNull]Tolerance tolerance)
    {
      return new AlwaysFalsePredicate();
    }

    /// <summary>
    /// Creates a new predicate object that determines whether the instance of
    /// <see cref="Unknown"/> class satisfies Overlab BoundaryDisjoint relationship with a 2D
    /// geometry object.
    /// </summary>
    /// <remarks>
    /// This predicate always evaluates to False.
    /// </remarks>
    /// <returns>A new predicate object.</returns>
    /// <param name="tolerance">A quotient of the tolerance value and the metric unit.</param>
    /// <seealso cref="IGeometryPredicate"/>
    [NotNull]
    protected internal override IGeometryPredicate OverlapBdyDisjoint2DPredicate([NotNull] Tolerance tolerance)
    {
      return new AlwaysFalsePredicate();
    }

    /// <summary>
    /// Creates a new predicate object that determines whether the instance of
    /// <see cref="Unknown"/> class is within the specified distance in 2D projection from
    /// the specified 2D geometry.
    /// </summary>
    /// <remarks>
    /// This predicate always evaluates to False.
    /// </remarks>
    /// <returns>A new predicate object.</returns>
    /// <param name="distance">The value of the distance.</param>
    /// <seealso cref="IGeometryPredicate"/>
    [NotNull]
    protected internal override IGeometryPredicate WithinDistance2DPlaneGeometryPredicate(double distance)
    {
      return new AlwaysFalsePredicate();
    }

    /// <summary>
    /// Creates a new function object that calculates square of distance in 2D projection from
    /// this instance to the specified object.
    /// </summary>
    /// <remarks>
    /// This function always evaluates to <see cref="Double.NaN"/>.
    /// </remarks>
    /// <returns>A new function object.</returns>
    /// <seealso cref="IGeometryFunction{TResult}"/>
    [NotNull]
    protected internal override IGeometryFunction<Double> SquaredDistance2DFunction()
    {
      // NaN makes every distance comparison false, so the shape never falls within any distance.
      return new ConstantFunction<Double>(Double.NaN);
    }
    #endregion

    #region Object overrides

    /// <inheritdoc />
    public override Boolean Equals(Object obj)
    {
      // A non-Unknown or null argument becomes null and ends in false in the typed overload.
      var other = obj as Unknown;

      // Return true if the fields match:
      return Equals(other);
    }

    /// <inheritdoc />
    // ReSharper disable once ParameterHidesMember
    public bool Equals([CanBeNull]Unknown other)
    {
      // If parameter is null, return false.
      if (ReferenceEquals(other, null))
        return false;

      // Order matters: the same values in another order are not equal.
      if (other.Count != Count)
        return false;

      for (var i = 0; i < Count; i++)
      {
        // Exact comparison: NaN never equals NaN, so an instance holding NaN is not equal even to
        // its own clone.
        if (other[i] != this[i])
          return false;
      }

      // Interpretation is part of equality here, unlike in Tolerance2DEquals.
      return _interpretation == other._interpretation;
    }

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>A hash code for the current instance.</returns>
    public override Int32 GetHashCode()
    {
      unchecked
      {
        // Fixed seed so an empty list still hashes to a set value.
        var result = unchecked((int)0xD9ECB6A0);
        var count = Count;
        if (count > 0)
        {
          // Samples only the count and the first, last and middle values, so the hash stays cheap
          // on long lists. Each value Equals compares is used, so equal instances hash the same.
          // For count 5 the middle index is 5 >> 1 = 2.
          result ^= count;
          result ^= this[0].GetHashCode();
          if (count > 1)
          {
            result ^= this[count - 1].GetHashCode();

            // For count 2 the middle index would be 1, the last one again, and XOR-ing it twice
            // would cancel it out.
            if (count > 2)
              result ^= this[count >> 1].GetHashCode();
          }
        }

        // Interpretation is left out of the hash; equal instances still hash the same, and unequal
        // ones may collide.
        return result;
      }
    }

    #endregion

    #region Tolerance support

    /// <summary>
    /// Checks if this geometry equals a different one in 2D with the specified tolerance.
    /// </summary>
    /// <param name="g">Other geometry object.</param>
    /// <param name="tolerance">Non-negative measure of fuzziness.</param>
    /// <returns>True if the objects are the same.</returns>
    public override Boolean Tolerance2DEquals([NotNull] Geometry g, double tolerance)
    {
      // Compares ordinates only, one by one within the tolerance; Interpretation is ignored.
      var that = g as Unknown;
      if (that == null)
        return false;

      if (that.Count != Count)
        return false;

      for (var i = 0; i < Count; i++)
      {
        // A NaN difference is not greater than the tolerance, so NaN ordinates pass this check.
        if (Math.Abs(that[i] - this[i]) > tolerance)
          return false;
      }

      return true;
    }

    /// <summary>
    /// Checks if this geometry equals a different one in 3D with the specified tolerance.
    /// </summary>
    /// <param name="g">Other geometry object.</param>
    /// <param name="tolerance">Non-negative measure of fuzziness.</param>
    /// <returns>True if the objects are the same.</returns>
    public override Boolean Tolerance3DEquals([NotNull] Geometry g, double tolerance)
    {
      // The ordinates have no dimension, so the 3D check is the same as the 2D one.
      return Tolerance2DEquals(g, tolerance);
    }

    #endregion

    #region IList<double> implementation (mostly passthrough)

    /// <summary>
    /// Determines the index of a specific item in the <see cref="Unknown"/>.
    /// </summary>
    /// <returns>
    /// The index of <paramref name="value"/> if found in the instance; otherwise, -1.
    /// </returns>
    /// <param name="value">The object to locate in the <see cref="Unknown"/>.</param>
    public int IndexOf(double value)
    {
      return _ordinates.IndexOf(value);
    }

    /// <summary>
    /// Inserts an item to the <see cref="Unknown"/> at the specified index.
    /// </summary>
    /// <param name="value">
    /// The object to insert into the <see cref="Unknown"/>.
    /// </param>
    /// <param name="index">
    /// The zero-based index at which <paramref name="value"/> should be inserted.
    /// </param>
    /// <exception cref="ArgumentOutOfRangeException">
    /// <paramref name="index"/> is not a valid index in the <see cref="Unknown"/>.
    /// </exception>
    /// <exception cref="InvalidOperationException">
    /// The instance is read-only.
    /// </exception>
    public void Insert(int index, double value)
    {
      _ordinates.Insert(index, value);
    }

    /// <summary>
    /// Removes the <see cref="Unknown"/> item at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index of the item to remove.</param>
    /// <exception cref="ArgumentOutOfRangeException">
    /// <paramref name="index"/> is not a valid index in the <see cref="Unknown"/>.
    /// </exception>
    /// <exception cref="InvalidOperationException">
    /// The instance is read-only.
    /// </exception>
    public void RemoveAt(int index)
    {
      _ordinates.RemoveAt(index);
    }

    /// <summary>
    /// Gets or sets the element at the specified index.
    /// </summary>
    /// <returns>
    /// The element at the specified index.
    /// </returns>
    /// <param name="index">The zero-based index of the element to get or set.</param>
    /// <exception cref="ArgumentOutOfRangeException">
    /// <paramref name="index"/> is not a valid index in the <see cref="Unknown"/>.
    /// </exception>
    /// <exception cref="InvalidOperationException">
    /// The property is set and the <see cref="Unknown"/> is read-only.
    /// </exception>
    public double this[int index]
    {
      get { return _ordinates[index]; }
      set { _ordinates[index] = value; }
    }

    /// <summary>
    /// Adds the specified value to the <see cref="Unknown"/>.
    /// </summary>
    /// <param name="value">
    /// The element to add to the <see cref="Unknown"/>.
    /// </param>
    /// <exception cref="InvalidOperationException">
    /// The instance is read-only.
    /// </exception>
    public void Add(double value)
    {
      _ordinates.Add(value);
    }

    /// <summary>
    /// Removes all items from the <see cref="Unknown"/>.
    /// </summary>
    /// <exception cref="InvalidOperationException">
    /// The instance is read-only.
    /// </exception>
    public void Clear()
    {
      _ordinates.Clear();
    }

    /// <summary>
    /// Determines whether the <see cref="Unknown"/>
    /// contains a specific value.
    /// </summary>
    /// <returns>
    /// True if <paramref name="value"/> is found in the instance;
    /// otherwise, false.
    /// </returns>
    /// <param name="value">
    /// The object to locate in the <see cref="Unknown"/>.
    /// </param>
    public bool Contains(double value)
    {
      return _ordinates.Contains(value);
    }

    /// <summary>
    /// Copies the elements of the <see cref="Unknown"/> to an
    /// Array, starting at a particular <see cref="Array"/> index.
    /// </summary>
    /// <param name="array">
    /// The one-dimensional <see cref="Array"/> that is the destination of the element
    /// copied from <see cref="Unknown"/>. The <see cref="Array"/> must have
    /// zero-based indexing.
    /// </param>
    /// <param name="index">
    /// The zero-based index in <paramref name="array"/> at which copying
    /// begins.
    /// </param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="array"/> is null.
    /// </exception>
    /// <exception cref="ArgumentOutOfRangeException">
    /// <paramref name="index"/> is less than 0.
    /// </exception>
    /// <exception cref="ArgumentException">
    /// index is equal to or greater than the length of <paramref name="array"/>.
    /// -or-
    /// The number of elements in the <see cref="Unknown"/> is greater than
    /// the available space from <paramref name="index"/> to the end of
    /// the destination array.
    /// </exception>
    public void CopyTo(double[] array, int index)
    {
      _ordinates.CopyTo(array, index);
    }

    /// <summary>
    /// Removes the first occurrence of a specific object from the
    /// <see cref="Unknown"/>.
    /// </summary>
    /// <returns>
    /// True if item was successfully removed from the instance; otherwise,
    /// false. This method also returns false if item is not found in the
    /// original instance.
    /// </returns>
    /// <param name="value">
    /// The object to remove from the <see cref="Unknown"/>.
    /// </param>
    /// <exception cref="InvalidOperationException">
    /// The instance is read-only.
    /// </exception>
    public bool Remove(double value)
    {
      return _ordinates.Remove(value);
    }

    /// <summary>
    /// Gets the number of elements contained in the <see cref="Unknown"/>.
    /// </summary>
    /// <returns>
    /// The number of elements contained in the instance.
    /// </returns>
    public int Count { get { return _ordinates.Count; } }

    /// <summary>
    /// Gets a value indicating whether the <see cref="Unknown"/> is read-only.
    /// </summary>
    /// <returns>
    /// True if the instance is read-only; otherwise, 
    /// false.
    /// </returns>
    public bool IsReadOnly { get { return false; } }

    /// <inheritdoc />
    public IEnumerator<double> GetEnumerator()
    {
      return _ordinates.GetEnumerator();
    }

    /// <inheritdoc cref="IEnumerable.GetEnumerator()" />
    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
#endregion

    #region IXmlSerializable implementation
    [CanBeNull]
    XmlSchema IXmlSerializable.GetSchema()
    {
      // No schema is given; the shape is defined by WriteXml and ReadXml alone.
      return null;
    }

    void IXmlSerializable.WriteXml([NotNull] XmlWriter writer)
    {
      // Attributes must be written while the outer element's start tag is still open, before any
      // child element.
      WriteUnknownAttributes(writer);

      writer.WriteStartElement(OrdinatesElementName);

      // The attribute must be written before any child; ReadOrdinatesElement rejects a missing or
      // empty one.
      writer.WriteStartAttribute(InterpretationAttributeName);
      writer.WriteValue(_interpretation);
      writer.WriteEndAttribute();

      // Each value is written as a <double> element, the name ReadOrdinatesElement accepts.
      var serializer = new XmlSerializer(typeof(double));
      foreach (var value in _ordinates)
      {
        serializer.Serialize(writer, value);
      }

      writer.WriteEndElement();

      // Extra elements go after <Ordinates> so the reader finds them as siblings.
      WriteUnknownElements(writer);
    }

    void IXmlSerializable.ReadXml([NotNull] XmlReader reader)
    {
      // Attributes are read first, then the cursor is set back on the element so IsEmptyElement
      // and ReadStartElement work on it.
      reader.MoveToElement();

      ReadUnknownAttributes(reader);

      // An empty element holds no <Ordinates>, so the values set by the constructor are kept.
      if (reader.IsEmptyElement)
      {
        reader.Skip();
        return;
      }

      reader.ReadStartElement();

      reader.MoveToContent();

      // The None check stops the loop at end of input instead of looping forever on a cut-off
      // document.
      while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
      {
        if (reader.NodeType == XmlNodeType.Element)
        {
          if (reader.LocalName == OrdinatesElementName)
          {
            ReadOrdinatesElement(reader);
          }
          else
          {
            // Other elements are handed on rather than rejected, so newer content can pass
            // through.
            ReadUnknownElement(reader);
          }
        }
        else
        {
          LogUnexpectedNode(reader);
        }

        // Skips whitespace and comments so the loop condition looks at the next real node.
        reader.MoveToContent();
      }

      reader.ReadEndElement();
    }

    private void ReadOrdinatesElement([NotNull]XmlReader reader)
    {
      var interpretationAttribute = reader.GetAttribute(InterpretationAttributeName);
      // The attribute is required; XmlConvert.ToInt32 would throw FormatException on a value that
      // is not a number.
      if (String.IsNullOrEmpty(interpretationAttribute))
        throw CreateXmlException("Expected the non-empty attribute '{0}' on the element <{1}>",
          InterpretationAttributeName, OrdinatesElementName);

      _interpretation = XmlConvert.ToInt32(interpretationAttribute);

      // The interpretation is already set here, but an empty element leaves the current ordinates
      // as they were.
      if (reader.IsEmptyElement)
      {
        reader.Skip();
        return;
      }

      var serializer = new XmlSerializer(typeof(double));
      // Values are collected apart from _ordinates and stored only at the end, so a failed read
      // leaves the old ordinates in place.
      var data = new List<double>();
      
      reader.ReadStartElement(OrdinatesElementName);
      reader.MoveToContent();

      while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
      {
        if (reader.NodeType == XmlNodeType.Element)
        {
          if (reader.LocalName == DoubleElementName)
          {
            var ordinate = (double)serializer.Deserialize(reader);
            data.Add(ordinate);
          }
          else
          {
            // Unlike the outer element, anything other than <double> here is an error.
            throw CreateXmlException("Only <{0}> elements are allowed inside of the <{1}> element",
              DoubleElementName, OrdinatesElementName);
          }
        }
        else
        {
          LogUnexpectedNode(reader);
        }

        reader.MoveToContent();
      }

      reader.ReadEndElement();

      _ordinates = data;
    }

    #endregion IXmlSerializable implementation

    #region Nested classes

    /// <summary>
    /// Used for all relations because an uninterpreted shape cannot be placed in the plane.
    /// </summary>
    private class AlwaysFalsePredicate : IGeometryPredicate
    {
      public Boolean Matches(Point2D point)
      {
        return false;
      }

      public Boolean Matches(Line2D line)
      {
        return false;
      }

      public Boolean Matches(Polygon2D polygon)
      {
        return false;
      }

      public Boolean Matches(IBoundingBox box)
      {
        return false;
      }
    }

    /// <summary>
    /// Returns the same value for every input geometry.
    /// </summary>
    private class ConstantFunction<TResult> : IGeometryFunction<TResult>
    {
      private readonly TResult constantValue;

      #region <constructors>

      public ConstantFunction(TResult constantValue)
      {
        this.constantValue = constantValue;
      }

      #endregion </constructors>

      public TResult Calculate(Point2D point)
      {
        return constantValue;
      }

      public TResult Calculate(Line2D line)
      {
        return constantValue;
      }

      public TResult Calculate(Polygon2D polygon)
      {
        return constantValue;
      }

      public TResult Calculate(IBoundingBox box)
      {
        return constantValue;
      }
    }
    #endregion Nested classes
  }
}
