/*
 * Represents one comparison choice: a SearchType code, the text shown for it and an optional
 * data-type override. A shared list of all comparisons is built lazily through
 * GetSearchComparisonOptions, and a helper maps property data types to the CLR types used for
 * values. Two comparers are equal when code and type override match, whatever their display text.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using PropertyDataType = Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition.PropertyDataType;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public sealed class SearchComparer
    {
        private static SearchComparerList m_availableComparisons;
        private string m_uiName;
        private SearchType m_code; 
        /// <summary>
        /// Defaults to NotSpecified; no entry in SearchComparerList sets it.
        /// </summary>
        private PropertyDataType m_typeOverride = PropertyDataType.NotSpecified;

        public SearchComparer(SearchType code, string uiName)
        {
            m_uiName = uiName;
            m_code = code;
        }

        public SearchComparer(SearchType code, string uiName, PropertyDataType typeOverride)
        {
            m_uiName = uiName;
            m_code = code;
            m_typeOverride = typeOverride;
        }
        
        /// <summary>
        /// Leaves the code at its default value and the UI name null; XML deserialization needs it
        /// and fills the public properties afterwards.
        /// </summary>
        public SearchComparer()
        {
        }

        /// <summary>
        /// Built on first read and cached in a static field. It is a different list, holding
        /// different objects, from the one behind GetSearchComparisonOptions.ComparerMap.
        /// </summary>
        [XmlIgnore]
        public static SearchComparerList AvailableComparisons
        {
            get
            {
                if (m_availableComparisons == null)
                {
                    GetSearchComparisonOptions enumOptions = new GetSearchComparisonOptions();
                    m_availableComparisons = enumOptions.Result.AllOperations;
                }

                return m_availableComparisons;
            }
        }

        /// <summary>
        /// ImageInfo maps to string while Image maps to byte[]; NotSpecified and any other value
        /// give null.
        /// </summary>
        public static System.Type ConvertPropertyDefinitionDataTypeToManaged(PropertyDataType propertyType)
        {
            switch (propertyType)
            {
                case PropertyDataType.Numeric:
                    return typeof(double);
                case PropertyDataType.DateTime:
                    return typeof(DateTime);
                case PropertyDataType.String:
                    return typeof(string);
                case PropertyDataType.Bool:
                    return typeof(bool);
                case PropertyDataType.Image:
                    return typeof(byte[]);
                case PropertyDataType.ImageInfo:
                    return typeof(string);
                case PropertyDataType.Object:
                    return typeof(object);
            }
            return null;
        }

        public PropertyDataType TypeOverride
        {
            get { return m_typeOverride; }
            set { m_typeOverride = value; }
        }

        public string UserInterfaceName
        {
            get { return m_uiName; }
            set { m_uiName = value; }
        }

        public SearchType Code
        {
            get { return m_code; }
            set { m_code = value; }
        }

        public override string ToString()
        {
            return m_uiName;
        }

        /// <summary>
        /// Display text is ignored here, unlike SearchCondition.Equals, which compares comparers by
        /// their UI name.
        /// </summary>
        public override bool Equals(object obj)
        {
            SearchComparer comp = obj as SearchComparer;
            if (comp == null)   //test for null 
            {
                return false;
            }

            if (Code.Equals(comp.Code))
            {
                return TypeOverride.Equals(comp.TypeOverride); 
            }

            return false;
        }

        /// <summary>
        /// Hashes the code only, so equal comparers get equal hashes even though Equals also checks
        /// the type override.
        /// </summary>
        public override int GetHashCode()
        {
            return m_code.GetHashCode();
        }
    }
}
