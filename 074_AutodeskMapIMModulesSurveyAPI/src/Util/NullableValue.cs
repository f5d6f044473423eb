using System;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.Util
{
  ///<summary>
  /// Represents a null- and infinity-settable data value.
  ///</summary>
  public class NullableValue
  {
    static Type doubleType = typeof(double);
    static Type longType = typeof(long);
    static Type intType = typeof(int);
    static Type stringType = typeof(string);
    /// <summary>
    /// Empty text stands for null. A string value that trims to empty therefore reads back as a
    /// null string.
    /// </summary>
    static string displayNull = string.Empty;
    static string displayInfinite = Resources.DataInfinite;

    object value;
    string displayValue;
    bool isNull;
    bool isInfinity;

    ///<summary>
    ///Initializes a new instance of an object. The value determines the underlying type of the new instance.
    /// If the value of the <paramref name="value"/> parameter is NullValue or infinity then this new instance
    /// represents one of these values.
    ///</summary>
    ///<param name="value">The value of the new NullableDouble instance.</param>
    public NullableValue(object value)
      : this(value, null, null)
    {
    }

    ///<summary>
    /// Initializes a new instance of an object. The value determines the underlying type of the new instance.
    /// If the value of the <paramref name="value"/> parameter is NullValue or infinity then this new instance
    /// represents one of these values.
    /// The <paramref name="provider"/> and <paramref name="format"/> influence the underlying displayValue.
    ///</summary>
    ///<param name="value">The value of the new NullableDouble instance.</param>
    ///<param name="format">The format that the underlying string (<see cref="DisplayValue"/>) of the new instance
    /// will have when using <see cref="ToString()"/>.</param>
    ///<param name="provider">The provider of the new instances <see cref="DisplayValue"/>.</param>
    public NullableValue(object value, string format, IFormatProvider provider)
    {
      this.value = value;
      if (value == null)
      {
        displayValue = string.Empty;
        isNull = true;
        isInfinity = false;
        return;
      }
      if (value is double)
      {
        var dvalue = (double)value;
        // double.MinValue, long.MinValue and int.MinValue serve as null markers, so the real
        // minimum of each type can never be held as a value.
        if (dvalue == double.MinValue)
          SetDisplayNullValue();
        else if (double.IsInfinity(dvalue))
          SetDisplayInfinityValue();
        else
          SetDisplayValue(dvalue.ToString(format, provider));
      }
      else if (value is long)
      {
        var lvalue = (long)value;
        if (lvalue == long.MinValue)
          SetDisplayNullValue();
        else
          SetDisplayValue(lvalue.ToString(format, provider));
      }
      else if (value is int)
      {
        var ivalue = (int)value;
        if (ivalue == int.MinValue)
          SetDisplayNullValue();
        else
          SetDisplayValue(ivalue.ToString(format, provider));
      }
      else if (value is string)
      {
        SetDisplayValue((string)value);
      }
      else
        throw new NotSupportedException();
    }

    ///<summary>
    /// Initializes a new instance of an object.
    /// The given type determines the underlying type of the new instance.
    /// If the value of the <paramref name="displayValue"/> parameter is NullValue, or infinity, then this new instance
    /// represents one of these values.
    ///</summary>
    ///<param name="displayValue">The value of the new NullableValue instance.</param>
    ///<param name="desiredType">The type of the new instance.</param>
    public NullableValue(string displayValue, Type desiredType)
      : this(displayValue, desiredType, null)
    {
    }

    ///<summary>
    /// Initializes a new instance of an object.
    /// The given type determines the underlying type of the new instance.
    /// If the value of the <paramref name="displayValue"/> parameter is NullValue or infinity, then this new instance
    /// represents one of these values.
    ///</summary>
    ///<param name="displayValue">The value of the new NullableDouble instance.</param>
    ///<param name="desiredType">The type of the new instance.</param>
    ///<param name="provider">The formatprovider used when the new instance is being converted to string.</param>
    public NullableValue(string displayValue, Type desiredType, IFormatProvider provider)
    {
      if (desiredType == null)
        throw new ArgumentNullException("desiredType");
      if (displayValue == null)
        displayValue = displayNull;
      // Trimming comes before the null test, so whitespace-only input counts as null, for example
      // "  " becomes double.MinValue.
      displayValue = displayValue.Trim();
      this.displayValue = displayValue;
      if (desiredType == doubleType)
      {
        if (displayValue == displayNull)
          SetObjectNullValue(double.MinValue);
        else if (displayValue.Equals(displayInfinite))
          SetObjectInfinityValue(double.PositiveInfinity);
        else
          SetObjectValue(Convert.ToDouble(displayValue, provider));
      }
      else if (desiredType == longType)
      {
        if (displayValue == displayNull)
          SetObjectNullValue(long.MinValue);
        else
          SetObjectValue(Convert.ToInt64(displayValue, provider));
      }
      else if (desiredType == intType)
      {
        if (displayValue == displayNull)
          SetObjectNullValue(int.MinValue);
        else
          SetObjectValue(Convert.ToInt32(displayValue, provider));
      }
      else if (desiredType == stringType)
      {
        if (displayValue == displayNull)
          SetObjectNullValue(null);
        else
          SetObjectValue(displayValue);
      }
      else
        throw new NotSupportedException();
    }

    ///<summary>
    /// Gets the underlying object of the NullableValue instance.
    ///</summary>
    public object Value
    {
      get
      {
        return value;
      }
    }

    ///<summary>
    /// Gets the display value, which is a string, of the NullableValue instance.
    /// See <see cref="DisplayNull"/> and <see cref="DisplayInfinite"/>.
    ///</summary>
    public string DisplayValue
    {
      get
      {
        return displayValue;
      }
    }

    ///<summary>
    /// Gets a value indicating whether the value is NullValue.
    ///</summary>
    public bool IsNull
    {
      get
      {
        return isNull;
      }
    }

    ///<summary>
    /// Gets a values indicating whether the value is infinity.
    ///</summary>
    public bool IsInfinity
    {
      get
      {
        return isInfinity;
      }
    }

    void SetDisplayValue(string displayValue)
    {
      if (displayValue == null)
        throw new ArgumentNullException("displayValue");
      this.displayValue = displayValue;
      isNull = false;
      isInfinity = false;
    }

    void SetDisplayNullValue()
    {
      displayValue = displayNull;
      isNull = true;
      isInfinity = false;
    }

    void SetDisplayInfinityValue()
    {
      displayValue = displayInfinite;
      isNull = false;
      isInfinity = true;
    }

    void SetObjectValue(object value)
    {
      if (value == null)
        throw new ArgumentNullException("value");
      this.value = value;
      isNull = false;
      isInfinity = false;
    }

    void SetObjectNullValue(object value)
    {
      this.value = value;
      isNull = true;
      isInfinity = false;
    }

    void SetObjectInfinityValue(object value)
    {
      if (value == null)
        throw new ArgumentNullException("value");
      this.value = value;
      isNull = false;
      isInfinity = true;
    }
}
}
