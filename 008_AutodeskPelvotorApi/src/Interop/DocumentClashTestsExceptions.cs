using System;
using System.Globalization;

namespace Autodesk.Pelvotor.Api.Interop
{
   /// <summary>
   /// Utility class for exceptions used in Document API
   /// </summary>
   /// <exclude />
   public static class DocumentClashTestsExceptions
   {
      /// <summary>
      /// Gets NotInClash message.
      /// </summary>
      public static string NotInClashMessage
      {
         get
         {
            return "Argument is not in Clash Detective";
         }
      }

      /// <summary>
      /// Gets PartIdNotMatched message.
      /// </summary>
      public static string PartIdNotMatchedMessage
      {
         get
         {
            return "DocumentPartId on reference does not match this part";
         }
      }

      /// <summary>
      /// Gets NotInParent message.
      /// </summary>
      public static string NotInParentMessage
      {
         get
         {
            return "Argument is not in parent";
         }
      }

      /// <summary>
      /// Gets UnsupportedSavedItem message.
      /// </summary>
      public static string UnsupportedSavedItemMessage
      {
         get
         {
            return "Contains an unsupported type of SavedItem for this group";
         }
      }

      /// <summary>
      /// Gets DuplicateGuid message.
      /// </summary>
      public static string DuplicateGuidMessage
      {
         get
         {
            return "Contains an item whose GUID is already present in the group";
         }
      }

      /// <summary>
      /// Gets InternalError message.
      /// </summary>
      public static string InternalErrorMessage
      {
         get
         {
            return "An internal error occurred";
         }
      }

      /// <summary>
      /// Gets LockFailed message.
      /// </summary>
      public static string LockFailedMessage
      {
         get
         {
            return "Failed to lock a DocumentPart";
         }
      }

      /// <summary>
      /// Helper method to get message explaining how this property cannot be set.
      /// </summary>
      /// <param name="propertyName">Property name.</param>
      /// <returns>Exception message.</returns>
      public static string CannotSetPropertyMessage(string propertyName)
      {
         // The name is formatted with the invariant culture so the message does not change with
         // locale.
         return string.Format(CultureInfo.InvariantCulture, "Cannot set property {0} on a ClashResultGroup without children", propertyName);
      }
   }
}
