using System;
using System.Collections;

namespace Autodesk.MisaLor.Studio.Feature
{
	/// <summary>
	/// Summary description for FeatureClass.
	/// </summary>
	public class FeatureClass
	{
		/// <summary>
		/// The name of the feature class
		/// </summary>
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		private string name; // The name of the feature class

        /// <summary>
        /// The full name of the feature class, including the feature schema
        /// </summary>
        public string QualifiedName
        {
            // E.g. schema "S1" and name "Parcels" give "S1:Parcels". A null part concatenates as
            // an empty string.
            get { return SchemaName + ":" + Name; }
        }

        public static string GetSchema(string qualifiedName)
        {
            // Splits at the first colon. "S1:Parcels" gives "S1". With no colon, IndexOf is -1,
            // clamped to 0, giving "".
            return qualifiedName.Substring(0, System.Math.Max(0, qualifiedName.IndexOf(':')));
        }

        public static string GetName(string qualifiedName)
        {
            // "S1:Parcels" gives "Parcels". With no colon, -1 + 1 = 0 returns the whole string.
            return qualifiedName.Substring(qualifiedName.IndexOf(':') + 1);
        }

		/// <summary>
		/// The schema that this class belongs to
		/// </summary>
		public string SchemaName
		{
			get { return this.schemaName; }
			set { this.schemaName = value; }
		}
		private string schemaName;

		
		/// <summary>
		/// A collection of <see cref="Autodesk.MisaLor.Studio.Feature.FeatureProperty">FeatureProperty</see> objects
		/// that describe the structure of the main feature class's schema
		/// </summary>
		public ArrayList FeatureProperties
		{
			get
			{
				// Created lazily so callers never get null. Assigning null is allowed, and the
				// next read replaces it with an empty list.
				if (this.featureProperties == null)
				{
					this.featureProperties = new ArrayList();
				}

				return this.featureProperties;
			}
			set
			{
				this.featureProperties = value;
			}
		}
		
		private ArrayList featureProperties; // Stores the Feature Class's Properties

        /// <summary>
        /// True when both classes share SchemaName and property count, and every property here has
        /// a same-named property in the other that is Equal. The class Name itself is not compared.
        /// </summary>
        public bool IsEquivalent(FeatureClass featureClass)
        {
            bool isEquiv = (featureClass != null) &&
            (this.SchemaName == featureClass.SchemaName) &&
            (this.FeatureProperties.Count == featureClass.FeatureProperties.Count);

            if (isEquiv)
            {
                foreach (FeatureProperty property in FeatureProperties)
                {
                    FeatureProperty featureProperty = null;
                    foreach (FeatureProperty fprop in featureClass.FeatureProperties)
                    {
                        // The first property with a matching name is used.
                        if (fprop.Name == property.Name)
                        {
                            featureProperty = fprop;
                            break;
                        }
                    }
                    if (featureProperty == null)
                    {
                        isEquiv = false;
                        break;
                    }
                    if (!property.Equals(featureProperty))
                    {
                        isEquiv = false;
                        break;
                    }
                }
            }

            return isEquiv;
        }
	}
}
