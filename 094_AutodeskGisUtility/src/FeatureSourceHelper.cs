using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Autodesk.MisaLor.Studio.Feature;

namespace Autodesk.Gis.Utility
{
	/// <summary>
	/// This class represents a FeatureSource resource.
	/// </summary>
	public class FeatureSourceHelper : Autodesk.Gis.Utility.DataSourceHelper
	{
        /// <summary>
        /// Starts as an empty list so the lookups below have something to walk before Initialize
        /// assigns the result from the context.
        /// </summary>
        private List<FeatureClass> featureClasses = new List<FeatureClass>(); 
        
        /// <summary>
        /// Construct the object using the provided context and resourceId.
        /// If the context is not valid, or if the resourceId doesn't exist,
        /// IsValid will be set to false.
        /// </summary>
		/// <param name="context">The IUtilityContext interface of the hosting platform.</param>
		/// <param name="resourceId">The Resource ID string</param>
		public FeatureSourceHelper(IUtilityContext context, string resourceId)
            : base(true)
        {
            // Passing true to the base means failures in Initialize show a message box.
            this.Initialize(context, resourceId);
        }

        /// <summary>
        /// Construct the object using the provided context, resourceId and display.
        /// If the context is not valid, or if the resourceId doesn't exist,
        /// IsValid will be set to false.
        /// </summary>
		/// <param name="context">The IUtilityContext interface of the hosting platform.</param>
		/// <param name="resourceId">The Resource ID string</param>
        /// <param name="displayError">Whether or not to display an error dialog.</param>
        public FeatureSourceHelper(IUtilityContext context, string resourceId, bool displayError)
            : base(displayError)
        {
            this.Initialize(context, resourceId);
        }

        /// <summary>
        /// Initialize the object using the provided context and resourceId.
        /// If the context is not valid, or if the resourceId doesn't exist,
        /// IsValid will be set to false.
        /// </summary>
		/// <param name="context">The IUtilityContext interface of the hosting platform.</param>
		/// <param name="resourceId">The Resource ID string</param>
        private void Initialize(IUtilityContext context, string resourceId)
        {
            // Cleared first so that every path that does not reach an explicit success leaves
            // IsValid false.
            isValid = false;
            // A non-empty id is queried. An empty id is accepted as valid and leaves the class
            // list empty. A null id is invalid and never shows a dialog.
            if (resourceId != null && resourceId.Length>0)
            {
                try
                {
                    // The result replaces the list; a null result is reported as an invalid id
                    // and leaves the list empty.
                    featureClasses = context.GetFeatureClasses(resourceId);
                    if (featureClasses == null)
                    {
                        featureClasses = new List<FeatureClass>();
                        errorMessage = "Invalid resourceId";
                        if (DisplayError)
                        {
                            MessageBox.Show(errorMessage);
                        }
                    }
                    else
                    {
                        isValid = true;
                    }
                }
                catch (Exception e)
                {
                    // errorMessage keeps the generic text while the dialog shows the exception's
                    // own message.
                    errorMessage = "Invalid resourceId";
                    if (DisplayError)
                    {
                        MessageBox.Show(e.Message);
                    }
                }

            }
            else if (resourceId != null && resourceId.Length == 0)
            {
                // empty string
                isValid = true;
            }
            else
            {
                // Reached only for a null id. The error is recorded but no dialog is shown, even
                // when DisplayError is set.
                errorMessage = "Invalid resourceId";
            }
        }

        /// <summary>
        /// Gets the feature classes contained in this feature source.
        /// </summary>
        public List<FeatureClass> FeatureClasses
        {
            get
            {
                return featureClasses;
            }
        }

        /// <summary>
        /// Gets the specified FeatureClass, which is identified by its qualified name.
        /// </summary>
        /// <param name="name">Qualified name.</param>
        /// <returns>The FeatureClass object, null if the FeatureClass was not found.</returns>
        public FeatureClass GetFeatureClass(string name)
        {
            FeatureClass fc = null;
            // The loop does not stop at a match, so if qualified names repeat, the last matching
            // class is returned. If none match, the result is null.
            foreach (FeatureClass featureClass in featureClasses)
            {
                if (featureClass.QualifiedName == name)
                {
                    fc = featureClass;
                }
            }
            return fc;
        }

        /// <summary>
        /// Returns a sorted list of feature properties inside the given feature class.
        /// </summary>
        /// <param name="featureClassName">The name of the feature class to extract from.</param>
        /// <param name="types">The feature property data types to include.</param>
        public List<FeatureProperty> GetPropertiesInclusive(string featureClassName, FeatureDataType[] types)
        {
            List<FeatureProperty> list = new List<FeatureProperty>();
            // Every class whose qualified name matches contributes its properties. An unknown name
            // yields an empty list.
            foreach (FeatureClass fc in featureClasses)
            {
                if (fc.QualifiedName == featureClassName)
                {
                    foreach (FeatureProperty fp in fc.FeatureProperties)
                    {
                        // A property is added once for each matching entry in types, so a type
                        // listed twice adds the same property twice.
                        foreach (FeatureDataType type in types)
                        {
                            if (fp.DataType == type)
                            {
                                list.Add(fp);
                            }
                        }
                    }
                }
            }
            // Sorting relies on FeatureProperty's default comparison.
            list.Sort();
            return list;
        }

        /// <summary>
        /// Returns a sorted list of feature properties inside the given feature class.
        /// </summary>
        /// <param name="featureClassName">The name of the feature class to extract from.</param>
        /// <param name="types">The feature property data types to exclude.</param>
        public List<FeatureProperty> GetPropertiesExclusive(string featureClassName, FeatureDataType[] types)
        {
            List<FeatureProperty> list = new List<FeatureProperty>();
            foreach (FeatureClass fc in featureClasses)
            {
                if (fc.QualifiedName == featureClassName)
                {
                    foreach (FeatureProperty fp in fc.FeatureProperties)
                    {
                        // A property is kept only when its type matches none of the entries in
                        // types. An empty types array keeps every property.
                        bool exclude = true;
                        foreach (FeatureDataType type in types)
                        {
                            if (fp.DataType == type)
                            {
                                exclude = false;
                            }
                        }
                        if (exclude)
                        {
                            list.Add(fp);
                        }
                    }
                }
            }
            // Sorting relies on FeatureProperty's default comparison.
            list.Sort();
            return list;
        }

        /// <summary>
        /// Finds the FeatureProperty that points to the geometry specified by the given
        /// FeatureClass name and geometry property name.
        /// </summary>
        /// <param name="featureClassName">Name of the feature class.</param>
        /// <param name="geometryPropertyName">Name of the geometry property.</param>
        public FeatureProperty FindGeometryProperty(string featureClassName, string geometryPropertyName)
        {
            // Both the name and the Geometry data type must match. The first such property wins,
            // and the result is null when the class or the property is not found.
            FeatureClass featureClass = GetFeatureClass(featureClassName);
            FeatureProperty geometryProperty = null;
            if (featureClass != null)
            {
                foreach (FeatureProperty fp in featureClass.FeatureProperties)
                {
                    if (fp.Name == geometryPropertyName && fp.GeometryType != FeatureGeometryType.GeometryType_None)
                    {
                        geometryProperty = fp;
                        break;
                    }
                }
            }
            return geometryProperty;
        }

        /// <summary>
        /// Returns if the given FeatureProperty contains numerical values.
        /// </summary>
        public static bool IsNumericalProperty(FeatureProperty property)
        {
            // Boolean counts as numerical here. A null property throws NullReferenceException.
            return (property.DataType == FeatureDataType.DataType_Double ||
                property.DataType == FeatureDataType.DataType_Int16 ||
                property.DataType == FeatureDataType.DataType_Int32 ||
                property.DataType == FeatureDataType.DataType_Int64 ||
                property.DataType == FeatureDataType.DataType_Single ||
                property.DataType == FeatureDataType.DataType_Byte ||
                property.DataType == FeatureDataType.DataType_Boolean);
        }
	}
}
