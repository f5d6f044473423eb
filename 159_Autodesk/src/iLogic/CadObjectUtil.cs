/*
 * Late-bound helpers that read Inventor object members without a compile-time type: dynamic access
 * for Type, NativeObject and Name, and reflection through InvokeMember for arbitrary properties
 * and methods. Most helpers turn any failure into a default or null result, so a null return
 * cannot tell a missing member from a member whose value is null. SetPropertyValue lets errors
 * propagate instead, and RemoveProxyContext builds on GetNativeObject.
 */
using System;
using System.Globalization;
using System.Reflection;
using Autodesk.iLogic.Core.LogWrapper;
using Autodesk.iLogic.Core.Resources;
using Inventor;

namespace iLogic
{
  public static class CadObjectUtil
  {
    private const BindingFlags kGetInstanceProperty = BindingFlags.Instance | BindingFlags.GetProperty;
    private const BindingFlags kSetInstanceProperty = BindingFlags.Instance | BindingFlags.SetProperty;

    public static ObjectTypeEnum GetObjectType(object obj)
    {
      dynamic typeObj = obj;
      try
      {
        return (ObjectTypeEnum)typeObj.Type;
      }
      catch
      {
        // Any failure, including a null obj or an object without Type, yields the enum's default
        // value instead of an exception.
        return default(ObjectTypeEnum);
      }
    }

    public static object GetNativeObject(object obj)
    {
      dynamic retObj = obj;
      try
      {
        return retObj.NativeObject;
      }
      catch
      {
        return null;
      }
    }

    public static string GetName(object obj)
    {
      dynamic retObj = obj;

      try
      {
        var retName = retObj.Name;
        // A Name that exists but is not a string is reported as null, the same as a missing one.
        if (retName != null && retName is string)
        {
          return (string)retName;
        }

        return null;
      }
      catch
      {
        return null;
      }
    }

    public static bool IsInventorProxy(object entity)
    {
      return (entity is IRxGeometryProxy);
    }

    public static object RemoveProxyContext(object obj)
    {
      if (IsInventorProxy(obj))
      {
        // SurfaceBodyProxy.NativeObject is implemented as public property.
        var nativeObj = GetNativeObject(obj);
        // Falls back to the proxy itself when its native object cannot be read or is null.
        return nativeObj ?? obj;
      }

      return obj;
    }

    /// <summary>
    /// Returns the value of a property value of an object
    ///  Throws an exception if obj is null
    /// </summary>
    public static object GetPropertyValue(object obj, string propertyName)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }

      try
      {
        return obj.GetType().InvokeMember
                  (propertyName, BindingFlags.GetProperty, null
                  , obj, null, CultureInfo.CurrentCulture);
      }
      catch
      {
        // at this time we ignore exceptions inside the Inventor API!
        return null;
      }
    }

    // SetPropertyValue
    // Throws an exception if obj, propertyName or value are invalid
    public static void SetPropertyValue(object obj, string propertyName, object value)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }

      // InvokeMember takes the new value as a one-element argument array.
      var valueArray = new object[] { value };

      // Throws an exception if anything else goes wrong
      obj.GetType().InvokeMember
            (propertyName, kSetInstanceProperty, null
            , obj, valueArray, CultureInfo.CurrentCulture);
    }

    public static object CallMethod(object obj, string methodName, params object[] args)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }

      try
      {
        // Returns the method's result, or null both for void methods and for any failure in
        // binding or in the call.
        return obj.GetType().InvokeMember(methodName, BindingFlags.InvokeMethod, null, obj, args);
      }
      catch
      {
        return null;
      }
    }

  }
}
