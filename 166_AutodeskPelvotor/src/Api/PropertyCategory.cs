using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// One category of the properties of a model item: the attribute at an index of the item's
  /// property node.
  /// </summary>
  public class PropertyCategory
  {
    private readonly PropertyCategoryCollection m_categories;
    private readonly int m_index;

    internal PropertyCategory(PropertyCategoryCollection categories, int index)
    {
      m_categories = categories;
      m_index = index;
    }

    /// <summary>
    /// The properties of the category, read from the native node each time.
    /// </summary>
    public unsafe DataPropertyCollection Properties
    {
      get
      {
        var properties = DataPropertyCollection.InternalCreator((IntPtr)NativeMethods.PropertyVectorNew(), NativeHandleOwnership.eWRAPPER, null);
        if (properties != null)
        {
          m_categories.GetAttribProps(m_index, properties);
        }
        return properties;
      }
    }
  }
}
