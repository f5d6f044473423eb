using System;

using Autodesk.Takeoff.Core.PropertiesPalette.Common.Data;

namespace Autodesk.Takeoff.Core.PropertiesPalette.Common.Utils
{
   public sealed class PropertyUtils
   {
      private PropertyUtils() { }

      #region Public Static Members

      /// <summary>
      /// Determines if the selected properties appear to be a markup collection
      /// 
      /// This method is being used because it is known that only markup has properties with specific category.     
      /// </summary>
      /// <param name="properties">Collection object must contains search properties</param>
      /// <returns> true if all properties in collection are markup properties else false</returns>
      public static bool IsMarkupCollection(PropertiesCollection properties)
      {          
         int mupPropCounter = 0;
         foreach (Property prop in properties)
         {  bool hasCategory = false;
            if(IsMarkupProperty(prop.Name, prop.Category,out hasCategory))
            {
               mupPropCounter++;
               if (hasCategory)
               {  
                  // One property in the markup category is enough to treat the whole collection as
                  // markup.
                  return true;
               }
            }
         }

         // Without a property in the markup category, more than four properties that are markup by
         // name and category are needed, so five or more.
         return mupPropCounter > 4;
      }
      /// <summary>
      /// identify the markup property base upon name and category.
      /// </summary>
      /// <param name="name"> name of the property </param>
      /// <param name="category"> category of the property</param>
      /// <returns> true if it is markup property </returns>
      public static bool IsMarkupProperty(string name, string category,out bool hasMarkupProperty)
      {
          bool isMupProperty = false;
          hasMarkupProperty = false;
          // Only an exact, case-sensitive match to the markup category counts; the null and empty
          // check adds nothing to the equality test.
          if (!String.IsNullOrEmpty(category) && category == MKUP_CATEGORY_MARKUP)
              hasMarkupProperty = true;

          if ((hasMarkupProperty)   //Markup category name rule same for all properties so we dont need compare the name value
           || (name == MKUP_PROPERTY_STATUS && String.IsNullOrEmpty(category)) //not possible to have same a property name, with and without category in one dataset
           || (name == MKUP_PROPERTY_AUTHOR && String.IsNullOrEmpty(category))
           || (name == MKUP_PROPERTY_CREATED && String.IsNullOrEmpty(category))
           || (name == MKUP_PROPERTY_MODIFIED && String.IsNullOrEmpty(category))
           || (name == MKUP_PROPERTY_LABEL && String.IsNullOrEmpty(category))
           || (name == MKUP_PROPERTY_HISTORY && String.IsNullOrEmpty(category))
           || (name == MKUP_PROPERTY_NAME && category == MKUP_CATEGORY_HIDDEN)
           || (name == MKUP_PROPERTY_VERSION && category == MKUP_CATEGORY_HIDDEN)
           || (name == MKUP_PROPERTY_VIEW && category == MKUP_CATEGORY_HIDDEN)
           || (name == MKUP_PROPERTY_NOTES && String.IsNullOrEmpty(category)))
             
              isMupProperty = true;
             

          return isMupProperty;
      }
      
      /// <summary>
      /// identify the markup property base upon name and category.
      /// </summary>
      /// <param name="name"> name of the property </param>
      /// <param name="category"> category of the property</param>
      /// <returns> true if it is markup property </returns>
      public static bool IsMarkupProperty(string name, string category)
      {
          bool isMupProperty = false;
          
          // The category flag is written to the same local that is then discarded; only the
          // returned result matters.
          return IsMarkupProperty(name, category, out isMupProperty);       
      }
      
      /// <summary>
      /// Format the string to remove newline or carriage return or trim the initial spaces
      /// </summary>
      /// <param name="value"> value to be formatted </param>
      /// <returns> formate value </returns>
      public static String FormatValue(String value)
      {
          // Each line break character becomes one space before the trim, so "a\r\nb" turns into "a
          // b" with two spaces.
          value  =value.Replace('\n', ' ');
          value = value.Replace('\r', ' ');
          value = value.Trim();

          return value;
      }

      /// <summary>
      /// Is Hidden Property
      /// </summary>      
      public static bool IsHiddenProperty(string name, string category)
      {
          // A name beginning with an underscore hides the property whatever its category; a null
          // name throws here.
          if (name.StartsWith("_"))
          {
              return true;
          }

          // Case-sensitive, so a category such as "Hidden" does not hide the property.
          if (category == "hidden")
          {
              return true;
          }

          return false;
      }

      #endregion

      #region Public Static Markup Properties

      /// <summary>
      /// These are public static fields, not constants, so any code can change them and that
      /// changes how properties are classified.
      /// </summary>
      public static string MKUP_PROPERTY_STATUS = "Status";
      public static string MKUP_STATUS_VALUE_NONE = "<None>";
      public static string MKUP_STATUS_VALUE_QUESTION = "Question";
      public static string MKUP_STATUS_VALUE_REVIEW = "For Review";
      public static string MKUP_STATUS_VALUE_DONE = "Done";
      public static string MKUP_PROPERTY_AUTHOR = "Author";
      public static string MKUP_PROPERTY_CREATED = "Created";
      public static string MKUP_PROPERTY_MODIFIED = "Modified";
      public static string MKUP_PROPERTY_LABEL = "Label";
      public static string MKUP_PROPERTY_HISTORY = "History";
      public static string MKUP_PROPERTY_NAME = "_Name";
      public static string MKUP_PROPERTY_VERSION = "_Version";
      public static string MKUP_PROPERTY_VIEW = "_view";
      public static string MKUP_PROPERTY_MKPTYPE = "_MarkupType";
      public static string MKUP_MKPTYPE_STAMP = "Stamp";
      public static string MKUP_MKPTYPE_CUSTSYMBOL = "Custom Symbol";
      public static string MKUP_MKPTYPE_CLOUD = "Cloud";
      public static string MKUP_MKPTYPE_TEXT = "Text";
      public static string MKUP_MKPTYPE_DIMENSION = "Dimension";
      public static string MKUP_PROPERTY_NOTES = "Notes";

      public static string MKUP_CATEGORY_HIDDEN = "hidden";
      public static string MKUP_CATEGORY_MARKUP = "Markup";
      public static string MKUP_METADATA_VERSION = "2.0";
      #endregion
   }
}
