/*
 * Property-only attribute holding an integer order, fixed at construction through a private
 * setter.
 */
using System;

namespace Autodesk.Map.IM.Tools.PropertyGrid
{
  [AttributeUsage(AttributeTargets.Property)]
  public class PropertyOrderAttribute : Attribute
  {
    public PropertyOrderAttribute(int order)
    {
      Order = order;
    }

    public int Order { get; private set; }
  }
}
