/*
 * Holds the settings of a search as typed fields (match limit, filter, layer, match label, prompt,
 * target and a list of result columns) and maps them to and from XML elements.
 * ProcessCustomXmlElements reads elements into these fields and keeps any element it does not
 * recognise in customElements. GetAdditionalElements builds elements from the fields in the other
 * direction. Because the column collection is registered as a child in the constructor, column
 * additions, removals and property changes surface through this object's own events.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
	public class ApplicationDefinitionSearchCustomContent : ApplicationDefinitionCustomContent
	{
		public static string ELEM_RESULTCOLUMNS = "ResultColumns";
		public static string ELEM_COLUMN = "Column";
		public static string ELEM_NAME = "Name";
		public static string ELEM_PROPERTY = "Property";

		public const string PROP_TARGET = "Target";
		public const string PROP_MATCHLIMIT = "MatchLimit";
		public const string PROP_LAYER = "Layer";
		public const string PROP_MATCHLABEL = "MatchLabel";
		public const string PROP_FILTER = "Filter";
		public const string PROP_PROMPT = "Prompt";

		public const int DEFAULT_MAXRESULTS = 100;

		private ApplicationDefinitionResultColumnCollection resultColumns;
		private int matchLimit;
		private string filter;
		private string layer;
		private string matchLabel;
		private string prompt;
		private string target;

		public ApplicationDefinitionSearchCustomContent()
		{
			// A new object starts with a match limit of 100 and an empty column list. The
			// collection is created only here and never reassigned, so the child registration made
			// below stays valid.
			this.matchLimit = ApplicationDefinitionSearchCustomContent.DEFAULT_MAXRESULTS;
			this.resultColumns = new ApplicationDefinitionResultColumnCollection();
			this.RegisterChild(this.resultColumns);
		}
		
		public ApplicationDefinitionResultColumnCollection ResultColumns
		{
			get
			{
				return resultColumns;
			}
		}
		
		public int MatchLimit
		{
			get
			{
				return matchLimit;
			}

			set
			{
				this.SetProperty(ref matchLimit, value, ApplicationDefinitionSearchCustomContent.PROP_MATCHLIMIT);
			}
		}
		
		public string Filter
		{
			get
			{
				return filter;
			}

			set
			{
				this.SetProperty(ref filter, value, ApplicationDefinitionSearchCustomContent.PROP_FILTER);
			}
		}
		
		public string Layer
		{
			get
			{
				return layer;
			}

			set
			{
				this.SetProperty(ref layer, value, ApplicationDefinitionSearchCustomContent.PROP_LAYER);
			}
		}
		
		public string MatchLabel
		{
			get
			{
				return matchLabel;
			}

			set
			{
				this.SetProperty(ref matchLabel, value, ApplicationDefinitionSearchCustomContent.PROP_MATCHLABEL);
			}
		}
		
		public string Prompt
		{
			get
			{
				return prompt;
			}

			set
			{
				this.SetProperty(ref prompt, value, ApplicationDefinitionSearchCustomContent.PROP_PROMPT);
			}
		}
		
		public string Target
		{
			get
			{
				return target;
			}

			set
			{
				this.SetProperty(ref target, value, ApplicationDefinitionSearchCustomContent.PROP_TARGET);
			}
		}

		/// <summary>
		/// Fields are assigned directly rather than through the setters, so loading raises no
		/// PropertyChanged. Scalar fields that have no matching element keep their earlier values,
		/// because only the pass-through list and the columns are reset. Element names are matched
		/// exactly and case-sensitively.
		/// </summary>
		protected override void ProcessCustomXmlElements(XmlElement[] elements)
		{
			// The pass-through list and the result columns are reset, so loading twice does not
			// append duplicate columns.
			this.customElements.Clear();
			this.resultColumns.Clear();
			if (elements != null) 
			{
				foreach (XmlElement element in elements)
				{
					if (PROP_MATCHLIMIT == element.Name)
					{
						// The text is trimmed and parsed with invariant culture, so " 250 " gives
						// 250 and an empty element gives 0. Text such as "abc" makes int.Parse
						// throw, which ends the load after the lists were already cleared.
						string value = element.InnerText.Trim();
						if(value.Length > 0)
						{
							this.matchLimit = int.Parse(value, System.Globalization.NumberFormatInfo.InvariantInfo);
						}
						else
						{
							this.matchLimit = 0;
						}
					}
					else if (PROP_FILTER == element.Name)
					{
						this.filter = element.InnerText;
					}
					else if (PROP_LAYER == element.Name)
					{
						this.layer = element.InnerText;
					}
					else if (PROP_MATCHLABEL == element.Name)
					{
						this.matchLabel = element.InnerText;
					}
					else if (PROP_PROMPT == element.Name)
					{
						this.prompt = element.InnerText;
					}
					else if (PROP_TARGET == element.Name)
					{
						this.target = element.InnerText;
					}
					else if (ELEM_RESULTCOLUMNS == element.Name)
					{						
						if (element.ChildNodes != null)
						{
							foreach (XmlNode child in element.ChildNodes)
							{
								if (ELEM_COLUMN == child.Name)
								{
									// Column
									string name = "";
									string property = null;
									
									// Name defaults to an empty string and Property to null. If a
									// child appears twice, the last one wins.
									foreach (XmlNode childProp in child.ChildNodes)
									{
										if (ELEM_NAME == childProp.Name)
										{
											// Name
											name = childProp.InnerText;
										}
										else if (ELEM_PROPERTY == childProp.Name)
										{
											// Property
											property = childProp.InnerText.Trim();
										}
									}
									
									// A column whose Property is missing or only whitespace is
									// dropped. For example, a Name of "Parcel" with a Property of
									// " ID " becomes the column ("Parcel", "ID").
									if (property != null && property.Length > 0)
									{
										this.resultColumns.Add(new ApplicationDefinitionResultColumn(name, property));
									}
								}
							}
						}
					}
					else 
					{
						// Unrecognised elements are kept unchanged, so they are not lost.
						this.customElements.Add(element);
					}
				}
			}
		}
		
		protected override List<XmlElement>  GetAdditionalElements()
		{
			List<XmlElement> result = new List<XmlElement>();

			// The elements belong to this new XmlDocument, so a caller must import them before
			// appending them into a different document.
			XmlDocument doc = new XmlDocument();			
			// All six scalar elements are always emitted, in this fixed order, whatever their
			// values.
			result.Add(this.CreateElement(doc, PROP_MATCHLIMIT, this.matchLimit));
			result.Add(this.CreateElement(doc, PROP_LAYER, this.layer));
			result.Add(this.CreateElement(doc, PROP_MATCHLABEL, this.matchLabel));
			result.Add(this.CreateElement(doc, PROP_FILTER, this.filter));
			result.Add(this.CreateElement(doc, PROP_PROMPT, this.prompt));
			result.Add(this.CreateElement(doc, PROP_TARGET, this.target));
			// ResultColumns is written only when at least one column exists. Each Column holds
			// Name followed by Property.
			if (this.resultColumns.Count > 0) 
			{	
				XmlElement resultColumnsElm = doc.CreateElement(ELEM_RESULTCOLUMNS);
				foreach (ApplicationDefinitionResultColumn resultColumn in this.resultColumns) 
				{
					XmlElement column = doc.CreateElement(ELEM_COLUMN);
					XmlElement name = this.CreateElement(doc, ELEM_NAME, resultColumn.Name);
					XmlElement property = this.CreateElement(doc, ELEM_PROPERTY, resultColumn.Property);
					column.AppendChild(name);
					column.AppendChild(property);
					resultColumnsElm.AppendChild(column);
				}
				result.Add(resultColumnsElm);
			}
            return result;
		}
	}	
}
