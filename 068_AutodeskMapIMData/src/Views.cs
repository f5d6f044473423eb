using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;

namespace Autodesk.Map.IM.Data
{
	/// <summary>
	/// Represents the list of views.
	/// </summary>
	public class Views
	{
		private readonly List<View> views;

		/// <summary>
		/// Creates new <see cref="Views"/> objects for the specified <paramref name="conn"/>.
		/// </summary>
		public Views([NotNull] TBConnection conn)
		{
			if (conn == null)
			{
				throw new System.ArgumentNullException("conn");
			}

			views = new List<View>();

			ISchemaInfo info = conn.GetSchemaInfo();
			// One entry is added per view and feature-class target pair. A view over several
			// feature tables therefore appears several times, and targets that are not feature
			// classes are dropped.
			foreach (ITable view in info.GetAllViews())
			{
				foreach (ITable table in view.ViewTargets)
				{
					if (conn.FeatureClasses.Contains(table.Name))
					{
						View myView = new View(view.Name, table.Name);
						views.Add(myView);
					}
				}
			}
		}

		/// <summary>
		/// Clears all view entries.
		/// </summary>
		public void Clear()
		{
			views.Clear();
		}

		/// <summary>
		/// Returns whether the specified view name is a view name in the list.
		/// </summary>
		public bool IsView([CanBeNull] string featureClassName)
		{
			foreach (View view in views)
			{
				// Names are compared with ordinal, case-sensitive equality. A null argument
				// matches only an entry whose view name is null.
				if (view.Viewname == featureClassName)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the names of referenced tables (not views) for the specified view
		/// or an empty array if the specified view is unknown.
		/// </summary>
		[NotNull]
		public string[] GetTableNames([CanBeNull] string viewName)
		{
			List<string> nameList = new List<string>();
			foreach (View view in views)
			{
				if (view.Viewname == viewName)
				{
					// The result may contain duplicates if the schema reports the same target more
					// than once.
					nameList.Add(view.Referencename);
				}
			}
			return nameList.ToArray();
		}

		/// <summary>
		/// Returns the view names for the specified table (not view) or an empty array if the specified
		/// table is unknown.
		/// </summary>
		[NotNull]
		public string[] GetViews([CanBeNull] string tableName)
		{
			List<string> nameList = new List<string>();
			foreach (View view in views)
			{
				if (view.Referencename == tableName)
				{
					nameList.Add(view.Viewname);
				}
			}
			return nameList.ToArray();
		}
	}

	internal class View
	{
		private readonly string _viewname;
		private readonly string _referencename;

		public View([CanBeNull] string viewname, [CanBeNull] string referencename)
		{
			_viewname = viewname;
			_referencename = referencename;
		}

		[CanBeNull]
		public string Viewname
		{
			get
			{
				return _viewname;
			}
		}

		[CanBeNull]
		public string Referencename
		{
			get
			{
				return _referencename;
			}
		}
	}
}
