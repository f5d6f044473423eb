/*
 * Exports the rows of the dialog's table as an XML file, in the desktop or the web product. Export
 * first picks a target path, then builds a select statement from the table name and optional
 * filter, then streams each record into one element per row. Each attribute becomes a child
 * element, with numeric values forced into invariant, dot-decimal text. Geometry is embedded as
 * serialized XML, and point classes also get flat X and Y columns. The finished file is then shown
 * on the desktop or offered as a download on the web.
 */
using System;
using System.IO;
using System.Xml;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Graphic;
using System.Xml.Serialization;

namespace Autodesk.Map.IM.Excel
{
	public class XMLExport
	{
		public void Export(Dialog dialog)
		{
			string filename = null;
			string webFileName = "";
			// On the web the file goes to the temp directory under a GUID name with dashes
			// removed, while the user receives it as the table name with ".xml". On the desktop,
			// cancelling the save dialog returns before any query runs or any file is written.
			if (ProductInfo.CurrentlyRunning == Product.Web)
			{
				filename = Path.Combine(InstallationInfo.TempDirectory,"XML_"+Guid.NewGuid().ToString().Replace("-","")+".xml");
				webFileName = dialog.TableName + ".xml";
			}
			else
			{//Office und Desktop Application
				System.Windows.Forms.SaveFileDialog myDialog = new System.Windows.Forms.SaveFileDialog();
				myDialog.InitialDirectory = InstallationInfo.TempDirectory;
				myDialog.Filter = "*.xml|*.xml|*.*|*.*";
				myDialog.FileName = dialog.TableName + ".xml";
				if (myDialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
					return;
				filename = myDialog.FileName;
			}

			#region Sql-Statement
			string sSqlStatement = null;
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			ISqlBuilder sqlBuilder = Factory.GetInstance(dialog.Connection).CreateSqlBuilder(dialog.Connection);
			ITable table = dialog.Connection.GetSchemaInfo().GetTable(dialog.TableName);
			sb.Append("select * from ");
			sqlBuilder.AppendTableName(sb, table);
			// The filter text is appended verbatim as the WHERE clause; a null or empty filter
			// exports every row.
			if (!string.IsNullOrEmpty(dialog.Filter))
			{
				sb.Append(" WHERE ");
				sb.Append(dialog.Filter);
			}
			sSqlStatement = sb.ToString();
			#endregion

			// A null encoding makes XmlTextWriter write UTF-8 and omit the encoding attribute from
			// the declaration.
			using (XmlTextWriter tw = new XmlTextWriter(filename,null))
			{
				tw.Indentation = 4;
				tw.IndentChar = ' ';
				tw.Formatting = Formatting.Indented;

				tw.WriteStartDocument();

				tw.WriteComment("Topobase");
				// The root element is named after the connection's short connection string, and
				// each record becomes a child element named after the table.
				tw.WriteStartElement(dialog.Connection.Identifier.ShortConnectionString);

				using (RecordReader reader = new RecordReader(dialog.Connection))
				{
					FeatureClassType classtype;
					// Only a point feature class sets classtype to Point, which adds GEOM.X and
					// GEOM.Y elements; every other case, including no feature class, is treated as
					// Attribute.
					if(dialog.FeatureClass != null)
					{
						switch (dialog.FeatureClass.Type)
						{
							case FeatureClassType.Point:
								classtype = FeatureClassType.Point;
								break;
							default:
								classtype = FeatureClassType.Attribute;
								break;
						}
					}
					else
					{
						classtype = FeatureClassType.Attribute;
					}

					reader.Open(sSqlStatement);

					while (reader.Read())
					{
						//record
						tw.WriteStartElement(dialog.TableName);
						
						// Attributes whose type is not listed in the switch are skipped and
						// produce no element.
						foreach(Autodesk.Map.IM.Data.Attribute attr in dialog.TableDefinition.Attributes)
						{
							switch (attr.Type)
							{
								case DataType.Boolean:
								case DataType.Long:
								case DataType.Number:
								case DataType.VarChar:
									tw.WriteElementString(attr.Name,reader.StrValue(attr.Name));
									break;
								case DataType.Date:
									tw.WriteElementString(attr.Name,reader.StrValue(attr.Name));
									break;
								case DataType.Integer:
									tw.WriteElementString(attr.Name,reader.LngValue(attr.Name).ToString(System.Globalization.CultureInfo.InvariantCulture));
									break;
								case DataType.Double:
									// Commas are replaced with dots so a value such as "3,5" is
									// written as "3.5", whatever the current culture's decimal
									// separator.
									tw.WriteElementString(attr.Name,reader.StrValue(attr.Name).Replace(",","."));
									break;
								case DataType.Geometry:
									Geometry geom = reader.GeometryValue(attr.Name);
									if (classtype ==  FeatureClassType.Point)
                                    {
                                        if (geom != null)
                                        {
                                            if (geom is Point)
                                            {
                                                Point point = geom as Point;

                                                tw.WriteElementString("GEOM.X", point.X.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                                tw.WriteElementString("GEOM.Y", point.Y.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                            }
                                            else
                                            {
                                                // Non-point or null geometries still get empty X and
                                                // Y elements, so every record in a point class has
                                                // the same child elements.
                                                tw.WriteElementString("GEOM.X", "");
                                                tw.WriteElementString("GEOM.Y", "");
                                            }
                                        }
                                        else
                                        {
                                            tw.WriteElementString("GEOM.X", "");
                                            tw.WriteElementString("GEOM.Y", "");
                                        }
                                    }

									string geomString = "";
									if (geom != null)
									{	
										//serialize geometry
										System.Text.StringBuilder s = new System.Text.StringBuilder();
										using (StringWriter sw = new StringWriter(s))
										{
											XmlSerializer xSerializer = new XmlSerializer(geom.GetType());
											xSerializer.Serialize(sw, geom);
											sw.Flush();
											sw.Close();
										}
										geomString = s.ToString();
										// Cutting at the first '>' drops the XML declaration that
										// XmlSerializer writes first, so only the geometry element
										// itself is embedded.
										geomString = geomString.Substring(geomString.IndexOf(">",StringComparison.Ordinal)+1);
									} 
									// WriteRaw bypasses escaping, so the serialized geometry is
									// inserted as markup rather than as text; a null geometry
									// yields an empty element.
									tw.WriteRaw("<"+ attr.Name +">");
									tw.WriteRaw(geomString);
									tw.WriteRaw("</"+ attr.Name +">");
									break;
							}
						}
						tw.WriteEndElement();
					}

					reader.Close();
				}

				tw.WriteEndElement();
				tw.WriteEndDocument();
				tw.Flush();
				tw.Close();
			}
			// The file is opened locally only on the desktop; on the web it is sent as a download
			// under webFileName.
			if (ProductInfo.CurrentlyRunning != Product.Web)
			{
				dialog.ApplicationObject.Desktop.ShowDocument(filename, 2);
			}
			else
				dialog.ApplicationObject.Web.DownloadFile(filename,webFileName);
		}

	}
}
