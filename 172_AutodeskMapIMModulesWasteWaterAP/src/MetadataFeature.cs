using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.PlaneGeometry;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
	/// <summary>
	/// High-level class for 
	/// <see cref="OperationData"/> objects.
	/// </summary>
	/// <remarks>
	/// See the comments of each property for more info about the tables data details.
	/// </remarks>
	[PublicAPI]
	public abstract class MetadataFeature : FeatureItem
	{
		///<summary>Gets or sets the value of the associated attribute. 
		/// See remarks when using tFactory.</summary>
		/// <remarks>
		/// This sets the value of an <see cref="Attribute"/> whose name
		/// is in the definition of the DNX attribute 'VERSION'.
		/// </remarks>
		public abstract string Version { get; set; }

		///<summary>Gets or sets the value of the associated attribute. 
		/// See remarks when using tFactory.</summary>
		/// <remarks>
		/// This sets the value of an <see cref="Attribute"/> whose name
		/// is in the definition of the DNX attribute 'NAME'.
		/// </remarks>
		public abstract string Name { get; set; }

		///<summary>Gets or sets the value of the associated attribute. 
		/// See remarks when using tFactory.</summary>
		/// <remarks>
		/// This sets the value of an <see cref="Attribute"/> whose name
		/// is in the definition of the DNX attribute 'PROPERTY_NAME'.
		/// </remarks>
		public abstract string PropertyName { get; set; }

		///<summary>Gets or sets the value of the associated attribute. 
		/// See remarks when using tFactory.</summary>
		/// <remarks>
		/// This sets the value of an <see cref="Attribute"/> whose name
		/// is in the definition of the DNX attribute 'PROPERTY_NUMBER'.
		/// </remarks>
		public abstract string PropertyNumber { get; set; }


		/// <summary>Gets or sets the value of the associated attribute. 
		/// See remarks when using tFactory.</summary>
		/// <remarks>
		/// This sets the value of an <see cref="Attribute"/> whose name
		/// is in the definition of the DNX attribute 'Property Management Office'.
		/// </remarks>
		public abstract String PropertyManagementOffice { get; set; }

		/// <summary>Gets or sets the value of the associated attribute. 
		/// See remarks when using tFactory.</summary>
		/// <remarks>
		/// This sets the value of an <see cref="Attribute"/> whose name
		/// is in the definition of the DNX attribute 'Area of Responsibility'.
		/// </remarks>
		public abstract String AreaOfResponsibility { get; set; }

		///<summary>Gets or sets the value of the associated attribute. 
		/// See remarks when using tFactory.</summary>
		/// <remarks>
		/// This sets the value of an <see cref="Attribute"/> whose name
		/// is in the definition of the DNX attribute 'Office of Building'.
		/// </remarks>
		public abstract String BuildingImplementationOffice { get; set; }

		///<summary>Gets or sets the value of the associated attribute. 
		/// See remarks when using tFactory.</summary>
		/// <remarks>
		/// This sets the value of an <see cref="Attribute"/> whose name
		/// is in the definition of the DNX attribute 'Comments'.
		/// </remarks>
		public abstract String Comments { get; set; }

		///<summary>Gets or sets the value of the associated attribute. 
		/// See remarks when using tFactory.</summary>
		/// <remarks>
		/// This sets the value of an <see cref="Attribute"/> whose name
		/// is in the definition of the DNX attribute 'Date Created'.
		/// </remarks>
		public abstract DateTime? DateCreation { get; set; }

		/// <remarks>
		/// This sets the value of an <see cref="Attribute"/> whose name
		/// is in the definition of the DNX attribute 'File Name'.
		/// </remarks>
		public abstract String FileName { get; set; }

		/// <remarks>
		/// This sets the value of an <see cref="Attribute"/> whose name
		/// is in the definition of the DNX attribute 'File Number'.
		/// </remarks>
		public abstract String FileReferenceNo { get; set; }

		/// <remarks>
		/// This sets the value of an <see cref="Attribute"/> whose name
		/// is in the definition of the DNX attribute 'Building Implementation Tract Number'.
		/// </remarks>
		public abstract String NumberOfBuildingImplementation { get; set; }

		/// <summary>
		/// The only abstract member here with no remarks; like DateCreation it is nullable, and
		/// CloneMetadataFeature copies a null across unchanged.
		/// </summary>
		public abstract Int64? ResponsibilityTypeID { get; set; }

		/// <remarks>
		/// This sets the value of an <see cref="Attribute"/> whose name
		/// is in the definition of the DNX attribute 'Tract Supervision office'.
		/// </remarks>
		public abstract String SiteSupervisionOffice { get; set; }


		/// <summary>
		/// Instantiates a new low-level class.
		/// See remarks below.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The constructor sets a new portion of raw data in memory, which at that moment has no 
		/// backup in the database. The first call to <see cref="FeatureItem.Save(IPublisher)"/> persists the data.
		/// To avoid storing data, you can dismiss the instance at any time by assigning a null to all references.
		/// The object will be destroyed from the garbage collector.
		/// </para>
		/// <para>
		/// This constructor is usually used internally by <i>Publisher</i>.
		/// This is an uncommon way for API usage.
		/// </para>
		/// </remarks>
		protected MetadataFeature([NotNull] Feature feature)
			: base(feature)
		{}

		/// <summary>
		/// Gets a string representation using the property Name.
		/// </summary>
		public override string ToString()
		{
			// An empty name counts as missing, so the base text is used rather than an empty
			// string.
			if (!string.IsNullOrEmpty(Name))
			{
				return Name;
			}
			return base.ToString();
		}

		/// <summary>
		/// Copies the property values from one MetadataFeature to another from this assembly.  This can be used for cloning tasks..
		/// </summary>
		/// <param name="original">Metadata object whose properties are to be copied.</param>
		/// <param name="target">Metadata object whose properties are to be set.</param>
		public static void CloneMetadataFeature([NotNull] MetadataFeature original, [NotNull] MetadataFeature target)
		{
			// Each value is read through the original's getter and written through the target's
			// setter, so any conversion in either subclass, such as mapping null to an empty
			// string, applies to the copy.
			target.Name = original.Name;
			target.PropertyName = original.PropertyName;
			target.PropertyNumber = original.PropertyNumber;
			target.Version = original.Version;
			target.AreaOfResponsibility = original.AreaOfResponsibility;
			target.BuildingImplementationOffice = original.BuildingImplementationOffice;
			target.Comments = original.Comments;
			// Nullable values are assigned as they are, so a null creation date on the original
			// also clears it on the target.
			target.DateCreation = original.DateCreation;
			target.FileName = original.FileName;
			target.FileReferenceNo = original.FileReferenceNo;
			target.NumberOfBuildingImplementation = original.NumberOfBuildingImplementation;
			target.PropertyManagementOffice = original.PropertyManagementOffice;
			// A null type ID is copied as null.
			target.ResponsibilityTypeID = original.ResponsibilityTypeID;
			target.SiteSupervisionOffice = original.SiteSupervisionOffice;
		}
	}
}
