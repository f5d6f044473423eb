using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.ComponentModel;

namespace Autodesk.Gis.UI.ExpressionEditor.Xml
{
	[XmlRoot("ExpressionTemplates",
			 Namespace="",
			 IsNullable=false)]
	public class ExpressionTemplates
	{
		/// <summary>
		/// The file name for the templates.
		/// </summary>
		public static string FileNameTemplates
		{
			get{return ExpressionTemplates.mFileNameTemplates;}
		}

		public ExpressionTemplates()
		{
			this.templates = new Hashtable();
			this.cachedTemplates = null;
		}

		[XmlArray(ElementName="Templates",Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		[XmlArrayItem(ElementName="Templates",Type=typeof(ExpressionTemplate),Form=System.Xml.Schema.XmlSchemaForm.Unqualified,IsNullable=false)]
		public ExpressionTemplate[] Templates
		{
			get
			{
				// The array is rebuilt lazily from the hashtable; every mutator must reset
				// cachedTemplates to null or readers keep seeing the old contents.
				if (this.cachedTemplates==null)
				{
					int count = this.templates.Count;
					this.cachedTemplates = new ExpressionTemplate[count];
					// Order follows hashtable enumeration, not insertion order, so the serialized
					// order of templates is not stable.
					if (count>0)
						this.templates.Values.CopyTo(this.cachedTemplates, 0);
				}

				return(this.cachedTemplates);
			}
			set
			{
				this.templates.Clear();
				this.cachedTemplates = null;
				// A null value throws here after the collection has already been cleared.
				foreach (ExpressionTemplate template in value)
				{
					// Removing first makes a duplicate name replace the earlier entry instead of
					// making Add throw; the last template with a given name wins.
					this.templates.Remove(template.Name);
					this.templates.Add(template.Name, template);
				}
			}
		}
		/// <summary>
		/// Returns a hashtable of the templates.
		/// </summary>
		[Browsable(false),XmlIgnore]
		internal Hashtable InternalTemplates
		{
			// Callers get the live table; changes made through it do not reset cachedTemplates, so
			// Templates can return stale data afterwards.
			get{return(this.templates);}
		}

		/// <summary>
		/// Returns the template by name.
		/// </summary>
		[Browsable(false),XmlIgnore]
		public ExpressionTemplate this[string name]
		{
			get
			{
				// Returns null for an unknown name, because a Hashtable indexer does not throw on
				// a missing key.
				return((ExpressionTemplate)this.templates[name]);
			}
		}

		/// <summary>
		/// The number of templates in the collection.
		/// </summary>
		[Browsable(false),XmlIgnore]
		public int Count
		{
			get{return(this.templates.Count);}
		}

		/// <summary>
		/// Removes all templates from the collection.
		/// </summary>
		public void Clear()
		{
			this.templates.Clear();
			this.cachedTemplates = null;
		}

		/// <summary>
		/// Returns an enumerator for the collection.
		/// </summary>
		[Browsable(false)]
		public IEnumerator GetEnumerator()
		{
			return(this.templates.Values.GetEnumerator());
		}

		/// <summary>
		/// Removes a template by name.
		/// </summary>
		/// <param name="name">The name of the template.</param>
		public void Remove(string name)
		{
			this.templates.Remove(name);
			this.cachedTemplates = null;
		}

		/// <summary>
		/// Adds a new template.
		/// </summary>
		/// <param name="name">The name of the template.</param>
		/// <param name="templateType">The type of expression.</param>
		public void Add(string name, ExpressionTemplateType templateType)
		{
			// Remove before Add turns Add into add-or-replace; Hashtable.Add alone throws on an
			// existing key.
			this.templates.Remove(name);
			this.templates.Add(name, new ExpressionTemplate(name, templateType));
			this.cachedTemplates = null;
		}
		/// <summary>
		/// Adds a new template.
		/// </summary>
		/// <param name="name">The name of the template.</param>
		/// <param name="templateType">The type of expression.</param>
		/// <param name="description">The description for the template.</param>
		public void Add(string name, ExpressionTemplateType templateType, string description)
		{
			this.templates.Remove(name);
			this.templates.Add(name, new ExpressionTemplate(name, templateType, description));
			this.cachedTemplates = null;
		}
		/// <summary>
		/// Adds the item to the templates collection.
		/// </summary>
		/// <param name="item">The item to add to the collection.</param>
		public void Add(ExpressionTemplate item)
		{
			// A null item.Name throws here, since Hashtable rejects null keys.
			this.templates.Remove(item.Name);
			this.templates.Add(item.Name, item);
			this.cachedTemplates = null;
		}


		[Browsable(false),XmlIgnore]
		public AutoCADMAPQueries AutoCADMAPQueries
		{
			get
			{
				// With no templates the AutoCADMapQuery array stays null, so the element is
				// omitted from the XML rather than written empty.
				AutoCADMAPQueries newValue = new AutoCADMAPQueries();
				if (this.templates.Count>0)
				{
					int i = 0;
					newValue.AutoCADMapQuery = new AutoCADMapQueryDefinition[this.templates.Count];
					foreach (ExpressionTemplate template in this.templates.Values)
					{
						AutoCADMapQueryDefinition def = new AutoCADMapQueryDefinition();
						def.QualifiedClassName = new AutoCADMapQualifiedClassName();
						// Schema and class name both get the same localized text, so the exported
						// names depend on the UI language.
						def.QualifiedClassName.Schema =  LocalizedStrings.GetString("FeatureSourceQueryName");
						def.QualifiedClassName.ClassName = def.QualifiedClassName.Schema;
						def.Filter = new AutoCADMapFilter();
						// Content-type templates go to the filter's Value attribute and all other
						// types go to Content; the Templates getter on AutoCADMAPQueries reverses
						// this mapping.
						if (template.TemplateType==ExpressionTemplateType.Content)
							def.Filter.Value = template.Content;
						else
							def.Filter.Content = template.Content;
						def.Filter.CoordinateSystem = template.CoordinateSystem;
						def.Filter.Description = template.Description;
						def.Filter.Name = template.Name;
						def.Filter.TemplateType = template.TemplateType;
						newValue.AutoCADMapQuery[i++] = def;
					}
				}
				return(newValue);
			}
		}

		#region Private data
		private Hashtable templates;
		private ExpressionTemplate[] cachedTemplates;
		private static string mFileNameTemplates = "ExpressionTemplates.xml";
		#endregion //Private data
	}
	/// <summary>
	/// Serialized as a Templates element, with every field written as an XML attribute.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter)),XmlType("ExpressionTemplate")]
	public class ExpressionTemplate
	{
		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public ExpressionTemplate()
		{
			this.name = "";
			this.content = "";
			this.description = "";
			this.coordinateSystem = "";
			this.templateType = ExpressionTemplateType.Template;
			this.dateUpdated = DateTime.Now;
		}
		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="name">The name of the template.</param>
		/// <param name="templateType">The type of expression.</param>
		public ExpressionTemplate(string name, ExpressionTemplateType templateType)
		{
			this.name = name;
			this.content = "";
			this.description = "";
			this.coordinateSystem = "";
			this.templateType = templateType;
			this.dateUpdated = DateTime.Now;
		}
		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="name">The name of the template.</param>
		/// <param name="templateType">The type of expression.</param>
		/// <param name="description">The description for the template.</param>
		public ExpressionTemplate(string name, ExpressionTemplateType templateType, string description)
		{
			// Unlike the other constructors this leaves coordinateSystem null, so the
			// CoordinateSystem attribute is omitted when serialized.
			this.name = name;
			this.content = "";
			this.description = description;
			this.templateType = templateType;
			this.dateUpdated = DateTime.Now;
		}

		/// <summary>
		/// The name of the template.
		/// </summary>
		[XmlAttribute("Name")]
		public string Name
		{
			get{return(this.name);}
			set{this.name = value;}
		}

		/// <summary>
		/// The default coordinate system for a feature source query.
		/// </summary>
		[XmlAttribute("CoordinateSystem")]
		public string CoordinateSystem
		{
			get{return(this.coordinateSystem);}
			set{this.coordinateSystem = value;}
		}
		/// <summary>
		/// The default expression
		/// </summary>
		[XmlAttribute("Content")]
		public string Content
		{
			get{return(this.content);}
			set{this.content = value;}
		}
		/// <summary>
		/// The description of the template.
		/// </summary>
		[XmlAttribute("Description")]
		public string Description
		{
			get{return(this.description);}
			set{this.description = value;}
		}

		/// <summary>
		/// The type of expression.
		/// </summary>
		[XmlAttribute("TemplateType")]
		public ExpressionTemplateType TemplateType
		{
			get{return(this.templateType);}
			set{this.templateType = value;}
		}
		/// <summary>
		/// The date the template was last updated.
		/// </summary>
		[XmlAttribute("DateUpdated")]
		public DateTime DateUpdated
		{
			get{return(this.dateUpdated);}
			set{this.dateUpdated = value;}
		}

		#region Private data
		private string name;
		private string content;
		private string description;
		private DateTime dateUpdated;
		private ExpressionTemplateType templateType;
		private string coordinateSystem;
		#endregion //Private data
	}
	public class ExpressionTemplateSorter : IComparer
	{
		#region IComparer Members

		/// <summary>
		/// Sorts newest first: the comparison is negated so later DateUpdated values come before
		/// earlier ones. Non-template arguments throw InvalidCastException.
		/// </summary>
		public int Compare(object x, object y)
		{
			return(-DateTime.Compare(((ExpressionTemplate)x).DateUpdated, ((ExpressionTemplate)y).DateUpdated));
		}

		#endregion
	}

	[XmlRoot("AutoCAD_MAP_Queries",
			 Namespace="",
			 IsNullable=false)]
	public class AutoCADMAPQueries
	{
		public AutoCADMAPQueries()
		{
			this.version = "1.0";
		}

		[XmlAttribute("Version")]
		public string Version
		{
			get{return(this.version);}
			set{this.version = value;}
		}
		[XmlElement("AutoCADMapQuery",Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public AutoCADMapQueryDefinition[] AutoCADMapQuery
		{
			get{return(this.queries);}
			set{this.queries = value;}
		}


		[Browsable(false),XmlIgnore]
		public ExpressionTemplates Templates
		{
			get
			{
				// Numbers unnamed queries from 1. It advances for every usable definition,
				// including ones later dropped for empty content, so generated names can skip
				// numbers.
				int count = 1;
				ExpressionTemplates newValue = new ExpressionTemplates();
				if ((this.queries!=null) && (this.queries.Length>0))
				{
					foreach (AutoCADMapQueryDefinition definition in this.queries)
					{
						// Definitions without a filter or qualified class name are skipped
						// silently.
						if ((definition!=null)
							&& (definition.Filter!=null)
							&& (definition.Filter!=null)
							&& (definition.QualifiedClassName!=null))
						{
							string name = definition.Filter.Name;
							if ((name==null) || (name.Length==0))
							{
								name = LocalizedStrings.GetString("FeatureSourceQueryName") + count;
							}
							ExpressionTemplate template = new ExpressionTemplate(name, definition.Filter.TemplateType);
							// A Content-type filter with an empty Value falls back to the Content
							// attribute, so files written either way can be read.
							if ((definition.Filter.TemplateType!=ExpressionTemplateType.Content)
								|| (definition.Filter.Value==null)
								|| (definition.Filter.Value.Length==0))
							{
								template.Content = definition.Filter.Content;
							}
							else
								template.Content = definition.Filter.Value;
							template.CoordinateSystem = definition.Filter.CoordinateSystem;
							template.Description = definition.Filter.Description;
							// A missing description is built as "FeatureSource:Schema.ClassName",
							// for example "src:Default.Parcels".
							if ((template.Description==null)||(template.Description.Length==0))
							{
								if (definition.QualifiedClassName!=null)
								{
									template.Description = definition.QualifiedClassName.FeatureSource
										+ ":" + definition.QualifiedClassName.Schema
										+ "." + definition.QualifiedClassName.ClassName;
								}
							}
							count++;
							// Queries with no expression text are dropped. Names are not unique,
							// so a later query with the same name replaces an earlier one.
							if ((template.Content!=null) && (template.Content.Length>0))
							{
								newValue.Add(template);
							}
						}
					}
				}
				return(newValue);
			}
		}
		#region Private Data
		private string version;
		private AutoCADMapQueryDefinition[] queries;
		#endregion //Private Data
	}
	[XmlType("AutoCADMapQuery")]
	public class AutoCADMapQueryDefinition
	{
		public AutoCADMapQueryDefinition()
		{
			// "Feature" is the default value of the Type attribute on new query definitions.
			this.type = "Feature";
			this.filter = null;
			this.qualifiedClassName = null;
		}


		[XmlElement("Qualified_Class_Name",Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public AutoCADMapQualifiedClassName QualifiedClassName
		{
			get{return(this.qualifiedClassName);}
			set{this.qualifiedClassName = value;}
		}
		[XmlElement("Filter",Form=System.Xml.Schema.XmlSchemaForm.Unqualified),DefaultValue(null)]
		public AutoCADMapFilter Filter
		{
			get{return(this.filter);}
			set{this.filter = value;}
		}
		[XmlAttribute("Type")]
		public string Type
		{
			get{return(this.type);}
			set{this.type = value;}
		}

		#region Private Data
		private AutoCADMapQualifiedClassName qualifiedClassName;
		private AutoCADMapFilter filter;
		private string type;
		#endregion //Private Data
	}

	[XmlType("Filter")]
	public class AutoCADMapFilter
	{
		public AutoCADMapFilter()
		{
			this.name = "";
			this.filterValue = "";
			this.content = "";
			this.description = "";
			this.coordinateSystem = "";
			// The default differs from ExpressionTemplate, which defaults to Template, so a filter
			// read without a TemplateType attribute counts as Content.
			this.templateType = ExpressionTemplateType.Content;
		}


		[XmlAttribute("Value")]
		public string Value
		{
			get{return(this.filterValue);}
			set{this.filterValue = value;}
		}
		/// <summary>
		/// The name of the template.
		/// </summary>
		[XmlAttribute("Name")]
		public string Name
		{
			get{return(this.name);}
			set{this.name = value;}
		}
		/// <summary>
		/// The description of the template.
		/// </summary>
		[XmlAttribute("Description")]
		public string Description
		{
			get{return(this.description);}
			set{this.description = value;}
		}

		/// <summary>
		/// The default coordinate system for a feature source query.
		/// </summary>
		[XmlAttribute("CoordinateSystem")]
		public string CoordinateSystem
		{
			get{return(this.coordinateSystem);}
			set{this.coordinateSystem = value;}
		}
		/// <summary>
		/// The default expression
		/// </summary>
		[XmlAttribute("Content")]
		public string Content
		{
			get{return(this.content);}
			set{this.content = value;}
		}

		/// <summary>
		/// The type of expression.
		/// </summary>
		[XmlAttribute("TemplateType")]
		public ExpressionTemplateType TemplateType
		{
			get{return(this.templateType);}
			set{this.templateType = value;}
		}
		#region Private Data
		private string filterValue;
		private string name;
		private string description;
		private ExpressionTemplateType templateType;
		private string content;
		private string coordinateSystem;
		#endregion //Private Data
	}

	[XmlType("Qualified_Class_Name")]
	public class AutoCADMapQualifiedClassName
	{
		public AutoCADMapQualifiedClassName()
		{
			this.featureSource = "";
			this.schema = "";
			this.className = "";
		}


		[XmlAttribute("Feature_Source")]
		public string FeatureSource
		{
			get{return(this.featureSource);}
			set{this.featureSource = value;}
		}
		[XmlAttribute("Schema")]
		public string Schema
		{
			get{return(this.schema);}
			set{this.schema = value;}
		}
		[XmlAttribute("Class_Name")]
		public string ClassName
		{
			get{return(this.className);}
			set{this.className = value;}
		}
		#region Private Data
		private string featureSource;
		private string schema;
		private string className;
		#endregion //Private Data
	}
}
