/*
 * Holds two values of one type as XML attributes. It offers value equality, a hash built from both
 * values, a display text, and cloning that copies cloneable elements one by one.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
  /// <summary>Container for two values of the same type</summary>
  [Serializable]
  [DefaultProperty(nameof(RepresentationText))]
  [DebuggerDisplay("Pair: {First}; {Second}")]
  public partial class Pair<T> : ICloneable
  {
      private T first;
      private T second;

    /// <summary>Constructor</summary>
    public Pair()
    {
    }

    /// <summary>Constructor</summary>
    public Pair(T first, T second)
    {
      First = first;
      Second = second;
    }

    /// <summary>First value</summary>
    [XmlAttribute]
    public T First
    {
      get { return first; }
      set { first = value; }
    }

    /// <summary>Second value</summary>
    [XmlAttribute]
    public T Second
    {
      get { return second; }
      set { second = value; }
    }

    /// <summary>Value of the text which should be displayed for this object, e. g. in combo box</summary>
    [NotNull]
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    public string RepresentationText
    {
      // Null values show as empty text, e.g. "A - " when Second is null.
      get { return $"{First} - {Second}"; }
    }

    /// <summary>Clone</summary>
    [NotNull]
    public object Clone()
    {
      // Cloneable elements are cloned one by one and null ones stay null; value types are copied
      // as they are; any other T throws NotSupportedException.
      if (typeof(ICloneable).IsAssignableFrom(typeof(T)))
      {
        var first = default(T);
        var second = default(T);
        if (First != null)
        {
          first = (T)((ICloneable)First).Clone();
        }
        if (Second != null)
        {
          second = (T)((ICloneable)Second).Clone();
        }
        return new Pair<T>(first, second);
      }
      if (typeof(T).IsValueType)
      {
        return new Pair<T>(First, Second);
      }
      throw new NotSupportedException($"{nameof(T)} is not cloneable or no value type");
    }

    /// <summary>Compares children</summary>
    public override bool Equals(object? obj)
    {
      var other = obj as Pair<T>;
      if (other == null)
        return false;
      return Equals(other);
    }

    /// <summary>Compares children</summary>
    public bool Equals(Pair<T>? other)
    {
      if (other == null)
        return false;
      // Both values must match under EqualityComparer<T>.Default, so two nulls in the same slot
      // count as equal.
      if (!EqualityComparer<T>.Default.Equals(First, other.First))
        return false;
      return EqualityComparer<T>.Default.Equals(Second, other.Second);
    }

    /// <summary>Hash code</summary>
    public override int GetHashCode()
    {
      var hash = 0;
      // The two slots go through RotateHashCode with different amounts, 11 and 22, before the XOR,
      // so equal values in both slots are not combined alike. Null values add nothing, so a pair
      // of two nulls hashes to 0.
      if (First != null)
        hash ^= XmlUpdateNode.RotateHashCode(First.GetHashCode(), 11);
      if (Second != null)
        hash ^= XmlUpdateNode.RotateHashCode(Second.GetHashCode(), 22);

      return hash;
    }
  }
}
