/*
 * Finds and caches the static ModelProperty values declared on a settings model type and its
 * nested types. Each value holds a setting and raises Changed when a subclass setter calls
 * RaiseValueChanged. GetModelProperties scans the model's assembly once per model type, records
 * each property's PropertyInfo so that Path can name it, and keeps the list in a static table.
 */
using System;
using System.Collections;
using System.Reflection;

namespace Autodesk.MisaLor.Studio.UI.PreferenceFramework
{
	public class ModelProperty 
	{
		public event EventHandler Changed;

		private static Hashtable modelProperties = new Hashtable();

		protected object mValue;

		protected ModelProperty(object defaultValue)
		{
			this.mValue = defaultValue;
		}

		protected void RaiseValueChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		private PropertyInfo propertyInfo;

		public string Path
		{
			get 
			{
				return GetPath(propertyInfo);
			}
		}

		private static string GetPath(PropertyInfo pi)
		{
			// Nested type names contain '+', which is replaced by '.'; for example, property Width
			// on nested class A+B gives "A.B.Width" with A fully qualified.
			return pi.DeclaringType.FullName.Replace("+", ".") + "." + pi.Name;
		}

		public static ArrayList GetModelProperties(System.Type model)
		{
			ArrayList list = (ArrayList)modelProperties[model];

			if (list == null)
			{
				list = new ArrayList();

				System.Type[] types;
				try
				{
					types = model.Assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					// Where the assembly's WPF types (the enhanced style editor) cannot load, as under Mono,
					// the settings classes still can.
					types = e.Types;
				}
				foreach (System.Type t in types)
				{
					// The name prefix test also includes nested types, whose full names start with
					// the model's name; null entries are types that failed to load.
					if (t != null && t.IsClass && t.FullName.StartsWith(model.FullName))
					{
						foreach (PropertyInfo pi in t.GetProperties())
						{
							// Only properties whose type derives directly from ModelProperty are
							// read, and they are read as static properties (null target).
							if (pi.PropertyType.BaseType == typeof(ModelProperty))
							{
								ModelProperty property = (ModelProperty)pi.GetValue(null, null);
								property.propertyInfo = pi;
								list.Add(property);
							}
						}
					}
				}

				// Cached even when empty, so later calls for the same model type return the same
				// list without scanning again.
				modelProperties.Add(model, list);
			}

			return list;
		}
	}

	public class IntArrayProperty : ModelProperty
	{
		public IntArrayProperty(int[] defaultValue) : base(defaultValue)
		{ }

		public int[] Value
		{
			get { return (int[])mValue; }
			set 
			{ 
				// Compares references: assigning the same array instance raises nothing, while a
				// new array with equal contents raises Changed.
				if ((int[])mValue != value)
				{
					mValue = value; 
					RaiseValueChanged();
				}

			}
		}
	}
}
