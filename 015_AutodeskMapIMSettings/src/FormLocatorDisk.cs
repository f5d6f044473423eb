using System;
using JetBrains.Annotations;

//  DEPRECATED
// DEPRECATED
//DEPRECATED
// DEPRECATED

#pragma warning disable 1591
namespace Autodesk.Map.IM.Settings
{
  /// <summary>
  /// This class is deprecated. It has been moved to Autodesk.Map.IM.Forms.Desktop
  /// </summary>
  [Obsolete("Class moved to Autodesk.Map.IM.Forms.Desktop", true)]
  public class FormLocatorDisk:IDisposable
  {
    #region Constants
    private const string FormTheme = "Form";
    private const string FormLeft = "_Left";
    private const string FormTop = "_Top";
    private const string FormHeight = "_Height";
    private const string FormWidth = "_Width";
    #endregion

    [Obsolete("Don't use the static method to avoid MemoryLeaks. Hold an instance of the class and call Dispose in the end.", true)]
    public static void Add([NotNull]object form)
    {
      
    }

    [Obsolete("Don't use the static method to avoid MemoryLeaks. Hold an instance of the class and call Dispose in the end.", true)]
    public static void Add([NotNull]object form, bool saveSize)
    {  
    }

    [Obsolete("Don't use the static method to avoid MemoryLeaks. Hold an instance of the class and call Dispose in the end.", true)]
    public static void Add([NotNull]object form, [NotNull]string name, bool saveSize)
    {
      
    }

    [Obsolete("Don't use the static method to avoid MemoryLeaks. Hold an instance of the class and call Dispose in the end.", true)]
    public static void Add([NotNull]object form, [NotNull]string name)
    {
      
    }

    public FormLocatorDisk([NotNull]object form)
    {
    }

    public FormLocatorDisk([NotNull]object form, bool saveSize)
    {
    }

    public FormLocatorDisk([NotNull]object form, [NotNull]string name, bool saveSize)
    {
    }

    public FormLocatorDisk([NotNull]object form, [NotNull]string name)
    {
    }

    public void Dispose()
    {
      GC.SuppressFinalize(this);
    }
  }
}
#pragma warning restore 1591
