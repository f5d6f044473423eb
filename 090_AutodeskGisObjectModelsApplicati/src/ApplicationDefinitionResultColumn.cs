/*
 * Models a result column as a name paired with a property, plus a collection of such columns that
 * can be looked up by position or by name. Both setters go through SetProperty, so only a real
 * change raises PropertyChanged, and the inherited collection forwards those item events as
 * ItemPropertyChanged.
 */
namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
	public class ApplicationDefinitionResultColumn : ApplicationDefinitionObject
	{
		public const string PROP_NAME = "Name";
		public const string PROP_PROPERTY = "Property";

		private string name;
		private string property;

		public string Name
		{
			get
			{
				return name;
			}

			set
			{
				this.SetProperty(ref name, value, ApplicationDefinitionResultColumn.PROP_NAME);
			}
		}

		public string Property
		{
			get
			{
				return property;
			}

			set
			{
				this.SetProperty(ref property, value, ApplicationDefinitionResultColumn.PROP_PROPERTY);
			}
		}

		public ApplicationDefinitionResultColumn()
		{
		}

		/// <summary>
		/// The fields are written directly, so building a column this way raises no change event.
		/// </summary>
		public ApplicationDefinitionResultColumn(string name, string property)
		{
			this.name = name;
			this.property = property;
		}
	}

	public class ApplicationDefinitionResultColumnCollection : ApplicationDefinitionObjectCollection
	{
		public ApplicationDefinitionResultColumnCollection() : base()
		{
		}		

		public ApplicationDefinitionResultColumn GetResultColumn(int index)
		{
			ApplicationDefinitionResultColumn column = null;
			if (index >= 0 && index < Count) 
			{
				// Unlike an as-cast, this direct cast throws if a non-column item was added to the
				// list.
				column = (ApplicationDefinitionResultColumn)this[index];
			}
			return column;
		}

		public ApplicationDefinitionResultColumn GetResultColumn(string name)
		{
			ApplicationDefinitionResultColumn foundColumn = null;
			// Returns the first column whose Name equals name exactly and case-sensitively, or
			// null if none does; the foreach cast throws on any non-column item it reaches.
			foreach (ApplicationDefinitionResultColumn column in this) 
			{
				if (column.Name == name) 
				{
					foundColumn = column;
					break;
				}
			}
			return foundColumn;
		}

	}
}
