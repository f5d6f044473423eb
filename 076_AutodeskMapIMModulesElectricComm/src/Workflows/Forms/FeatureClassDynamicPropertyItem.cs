using Attribute = Autodesk.Map.IM.Data.Attribute;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using ComponentModel = System.ComponentModel;
using Autodesk.Map.IM.Modules.Electric.Common.API;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
	/// <summary>
	/// Data container for list of Classified Feature classes. 
	/// The list will be displayed in the Editable Grid. Each items in the FeatureClassDynamicPropertyItem is a cell on the grid.
	/// </summary>
	[DebuggerDisplay("FeatureClass: {FeatureClass.Name}, DeviceType: {DeviceClassName}, Selected: {Selected}")]
	public class FeatureClassDynamicPropertyItem : DynamicPropertyItem
	{
		/// <summary>
		/// COLUMN_DEVICE_CLASS_NAME = "DeviceClassName"
		/// This will be the header for the Column.
		/// </summary>
		public const string COLUMN_DEVICE_CLASS_NAME = "DeviceClassName";
		/// <summary>
		/// COLUMN_FEATURE_CLASS_NAME = "FeatureClassCaption"
		/// This will be the header for the Column.
		/// </summary>
		public const string COLUMN_FEATURE_CLASS_NAME = "FeatureClassCaption";
		/// <summary>
		/// The Dynamic props.
		/// </summary>
		private static System.ComponentModel.PropertyDescriptorCollection _staticPropertyDescriptors;
		/// <summary>
		/// The FeatureClass
		/// </summary>
		public FeatureClass FeatureClass { get; private set; }

		/// <summary>
		/// Don't allow FeatureClassDynamicPropertyItem instances to be created without a FeatureClass
		/// </summary>
		internal FeatureClassDynamicPropertyItem() { }

		/// <summary>
		/// Initializes a new instance of the FeatureClassDynamicPropertyItem class with the 
		/// passed in FeatureClass.
		/// </summary>
		/// <param name="featureClass"></param>
		public FeatureClassDynamicPropertyItem(FeatureClass featureClass)
		{
			// No null check; the caption and device type columns use this feature class.
			FeatureClass = featureClass;
		}
		/// <summary>
		/// Creating the Column for FeatureClassCaption.
		/// </summary>
		[DynamicPropertyColumn(typeof(TBTextBoxColumn), "GridViewColumnFeatureClassCaption", typeof(FeatureClassDynamicPropertyItem))]
		public string FeatureClassCaption
		{
			get
			{
				return FeatureClass.Caption;
			}
		}
		/// <summary>
		/// Creating the Column for Device Class Name.
		/// </summary>
		[DynamicPropertyColumn(typeof(TBTextBoxColumn), "GridViewColumnDeviceClassName", typeof(FeatureClassDynamicPropertyItem))]
		public string DeviceClassName
		{
			get
			{
				// Shows the device type's ToString text.
				return FeatureClass.GetDeviceType().ToString();
			}
		}
		/// <summary>
		/// Overriden abstract property for collection of Property Descriptor.
		/// </summary>
		protected override PropertyDescriptorCollection Descriptors { get { return StaticPropertyDescriptors; } }

		/// <summary>
		/// Dispose the input.
		/// </summary>
		public override void Dispose()
		{ }
		/// <summary>
		/// The property descriptor collection of the GridView.
		/// </summary>
		protected static System.ComponentModel.PropertyDescriptorCollection StaticPropertyDescriptors
		{
			// Built once per type and shared by all instances; there is no locking, so concurrent
			// first calls could each build it.
			get
			{
				if (_staticPropertyDescriptors == null)
				{
					_staticPropertyDescriptors = new System.ComponentModel.PropertyDescriptorCollection(new System.ComponentModel.PropertyDescriptor[] { });
					PropertyInfo[] propertyInfos = typeof(FeatureClassDynamicPropertyItem).GetProperties();
					foreach (PropertyInfo propertyInfo in propertyInfos)
					{
						// Only properties marked as grid columns become descriptors, so
						// FeatureClass itself is not shown.
						if (!propertyInfo.IsDefined(typeof(DynamicPropertyColumnAttribute), true))
						{
							continue;
						}
						object[] customAttributes = propertyInfo.GetCustomAttributes(true);
						List<System.Attribute> attributes = new List<System.Attribute>(customAttributes.Length);
						foreach (System.Attribute attribute in customAttributes)
						{
							attributes.Add(attribute);
						}
						// Copies all attributes, including the column attribute, so the grid can
						// read its column settings.
						PropertyDescriptor descriptor = TypeDescriptor.CreateProperty(typeof(FeatureClassDynamicPropertyItem),
							propertyInfo.Name,
							propertyInfo.PropertyType,
							attributes.ToArray());
						_staticPropertyDescriptors.Add(descriptor);
					}
				}
				return _staticPropertyDescriptors;
			}
		}
	}
}
