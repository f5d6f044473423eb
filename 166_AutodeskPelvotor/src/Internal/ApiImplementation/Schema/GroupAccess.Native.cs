using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
	/// <summary>
	/// The property members of GroupAccess that GroupReader and GroupEditor override, and their
	/// IHasDynamicProperties forms.
	/// </summary>
	public abstract partial class GroupAccess
	{
		protected internal abstract object GetProperty(String name);

		protected internal abstract object SetProperty(String name, object value);

		object IHasDynamicProperties.GetProperty(string name)
		{
			return GetProperty(name);
		}

		object IHasDynamicProperties.SetProperty(string name, object value)
		{
			return SetProperty(name, value);
		}

		IEnumerable<string> IHasDynamicProperties.DynamicMemberNames
		{
			get { return DynamicMemberNames; }
		}
	}
}
