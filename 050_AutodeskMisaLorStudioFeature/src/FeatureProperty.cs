using System;

namespace Autodesk.MisaLor.Studio.Feature
{
	/// <summary>
	/// Scalar Column Data Type
	/// </summary>
	public enum FeatureDataType 
	{ 
		/// <summary>Boolean data.</summary>
		DataType_Boolean = 1,
		/// <summary>Byte data.</summary>
		DataType_Byte    = 2,
		/// <summary>Single-precision floating point data.</summary>
		DataType_Single  = 3,
		/// <summary>Double-precision floating point data.</summary>
		DataType_Double  = 4,
		/// <summary>Signed 16-bit integer data.</summary>
		DataType_Int16   = 5,
		/// <summary>Signed 32-bit integer data.</summary>
		DataType_Int32   = 6,
		/// <summary>Signed 64-bit integer data.</summary>
		DataType_Int64   = 7,
		/// <summary>String data.</summary>
		DataType_String  = 8,
		/// <summary>Binary data.</summary>
		DataType_BLOB    = 9,
		/// <summary>Character data.</summary>
		DataType_Clob    = 10,
		/// <summary>Date and time data.</summary>
		DataType_DateTime = 11,
		/// <summary>Decimal data.</summary>
		DataType_Decimal = 12,
		/// <summary>Raster data (a grid source's property).</summary>
		DataType_Raster = 13,
		/// <summary>XML data.</summary>
		DataType_Xml = 14
	};

	/// <summary>Feature class geometry type flags. Combine these flags to specify 
	/// feature classes with multiple geometry types.</summary>
	[Flags]
	public enum FeatureGeometryType 
	{
		/// <summary>None.</summary>
		GeometryType_None = 0,
		/// <summary>Point geometry.</summary>
		GeometryType_Point = 1,
		/// <summary>Linear geometry.</summary>
		GeometryType_Curve = 2,
		/// <summary>Surface geometry.</summary>
		GeometryType_Surface = 4,
		/// <summary>Solid geometry.</summary>
		GeometryType_Solid = 8
	};

	/// <summary>
	/// Describes one property of a feature class. Sorting orders properties by Name.
	/// </summary>
	public class FeatureProperty : IComparable
	{
		/// <summary>
		/// A flag specifying whether or not the FeatureProperty is the Identity Property
		/// </summary>
		public bool IsIdentity
		{
			get { return this.isIdentity; }
			set { this.isIdentity = value; }
		}
		private bool isIdentity;

		/// <summary>
		/// The name of the feature property
		/// </summary>
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}
		private string name; 
	
		/// <summary>
		/// The data type of the content stored in this property
		/// </summary>
		public FeatureDataType DataType
		{
			get { return this.dataType; }
			set { this.dataType = value; }
		}
		/// <summary>
		/// An unset DataType is 0, which matches no named FeatureDataType member.
		/// </summary>
		private FeatureDataType dataType;

		/// <summary>
		/// The type of geometry that this property supports
		/// </summary>
		public FeatureGeometryType GeometryType
		{
			get { return this.geometryType; }
			set { this.geometryType = value; }
		}
		/// <summary>
		/// A flags value that can combine several types, e.g. Point | Surface = 5.
		/// </summary>
		private FeatureGeometryType geometryType;

        public string SpatialContextAssociation
        {
            get { return this.spatialContextAssociation; }
            set { this.spatialContextAssociation = value; }
        }
        private string spatialContextAssociation;

        /// <summary>
        /// Compares DataType, GeometryType, IsIdentity and Name, with Name compared ordinally.
        /// SpatialContextAssociation takes no part. Null or a non-FeatureProperty gives false.
        /// Every test runs even after a mismatch, but any single mismatch makes the result false.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool isEquiv = true;

            if (obj != null && (obj is FeatureProperty))
            {
                FeatureProperty featPropToTest = obj as FeatureProperty;

                #region Test Properties

                if (this.DataType != featPropToTest.DataType)
                {
                    isEquiv = false;
                }

                if (this.GeometryType != featPropToTest.GeometryType)
                {
                    isEquiv = false;
                }

                if (this.IsIdentity != featPropToTest.IsIdentity)
                {
                    isEquiv = false;
                }

                if (this.Name != featPropToTest.Name)
                {
                    isEquiv = false;
                }

                #endregion
            }

            else
            {
                isEquiv = false;
            }

            return isEquiv;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #region IComparable Members

        /// <summary>
        /// Orders by Name using culture-sensitive string comparison, which is what ArrayList.Sort
        /// relies on.
        /// </summary>
        public int CompareTo(object obj)
        {
            FeatureProperty featureProperty = obj as FeatureProperty;
            return this.Name.CompareTo(featureProperty.Name);
        }

        #endregion
    }
}
