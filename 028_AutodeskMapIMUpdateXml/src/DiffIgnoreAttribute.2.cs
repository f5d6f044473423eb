using System;
using JetBrains.Annotations;
namespace Autodesk.Map.IM.Update.Xml {
   /// <summary>
   /// Marks a property that is to be ignored when computing differences.
   /// </summary>
   [AttributeUsage(AttributeTargets.Property)]
   public sealed class DiffIgnoreAttribute : Attribute {
      /// <summary>
      /// Default constructor.
      /// </summary>
      public DiffIgnoreAttribute() {
      }
   }
}
