/*
 * Exports a document's toolbar, menu, fly-in and report-filter tables to an XML file through a
 * DataSet, and imports such a file back into the database. Save and Load only store their file
 * name, and for export the requested DocumentSettingsType values, in fields and call Run on a
 * ProgressBarTask. The work happens in the Execute handlers that the two progress properties
 * attach. On import, user groups, bars and fly-ins are matched by name to existing rows. Maps from
 * old to new ids built from those rows rewrite the foreign keys of the filter tables, which are
 * deleted and rebuilt. Those maps fill while the tables are walked, so table order in the file
 * matters.
 */
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Interaction;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.Forms.Manager.My.Resources;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;

namespace Autodesk.Map.IM.Forms.Manager;

// WinForms, VB and System names that the enclosing Autodesk.Map.IM.Forms namespace would otherwise shadow
using ApplicationForm = Autodesk.Map.IM.Forms.Desktop.ApplicationForm;

/// <summary>
/// One instance serves both export and import, and each Execute handler reads only its own filename
/// field plus the shared document.
/// </summary>
public class DocumentSettings
{
	/// <summary>
	/// Backing field of mExportProgress. Assign through the property, not this field, so the
	/// Execute handler moves with the task.
	/// </summary>
	[AccessedThroughProperty("mExportProgress")]
	private ProgressBarTask _mExportProgress;

	/// <summary>
	/// Backing field of mImportProgress. Assign through the property so mImportProgress_Execute
	/// stays attached to the current task.
	/// </summary>
	[AccessedThroughProperty("mImportProgress")]
	private ProgressBarTask _mImportProgress;

	/// <summary>
	/// The document's Connection receives the bar, menu, fly-in and report tables; its
	/// ApplicationObject.Connection is where TB_USERGROUP is read and written.
	/// </summary>
	private Document mDocument;

	/// <summary>
	/// Set by Save(filename, ...) and read by mExportProgress_Execute as the WriteXml target.
	/// </summary>
	private string mExportFilename;

	/// <summary>
	/// Selection consulted by ExportIt: null or empty selects nothing, and an All entry selects
	/// every group.
	/// </summary>
	private DocumentSettingsType[] mSettingsTypes;

	/// <summary>
	/// Source path read by mImportProgress_Execute; the constructor starts it as an empty string.
	/// </summary>
	private string mImportFilename;

	/// <summary>
	/// Replacing the task moves the Execute subscription from the old task to the new one, so only
	/// the current task calls mExportProgress_Execute. The setter is Synchronized and locks on this
	/// instance.
	/// </summary>
	private ProgressBarTask mExportProgress
	{
		get
		{
			return _mExportProgress;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = mExportProgress_Execute;
			ProgressBarTask progressBarTask = _mExportProgress;
			// Unsubscribing first keeps a discarded task from calling back into this instance.
			if (progressBarTask != null)
			{
				progressBarTask.Execute -= eventHandler;
			}
			_mExportProgress = value;
			progressBarTask = _mExportProgress;
			if (progressBarTask != null)
			{
				progressBarTask.Execute += eventHandler;
			}
		}
	}

	/// <summary>
	/// Same wiring as mExportProgress, attaching mImportProgress_Execute to whichever task is
	/// current.
	/// </summary>
	private ProgressBarTask mImportProgress
	{
		get
		{
			return _mImportProgress;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler eventHandler = mImportProgress_Execute;
			ProgressBarTask progressBarTask = _mImportProgress;
			if (progressBarTask != null)
			{
				progressBarTask.Execute -= eventHandler;
			}
			_mImportProgress = value;
			progressBarTask = _mImportProgress;
			if (progressBarTask != null)
			{
				progressBarTask.Execute += eventHandler;
			}
		}
	}

	public Document Document
	{
		get
		{
			return mDocument;
		}
	}

	/// <summary>
	/// Assigning through the properties rather than the backing fields attaches both Execute
	/// handlers before Save or Load can call Run.
	/// </summary>
	public DocumentSettings(Document document)
	{
		mExportProgress = new ProgressBarTask();
		mImportProgress = new ProgressBarTask();
		mImportFilename = "";
		mDocument = document;
	}

	/// <summary>
	/// Shows DocumentSettingsExportForm modally for this document and returns when the form closes.
	/// </summary>
	public void Save()
	{
		DocumentSettingsExportForm documentSettingsExportForm = new DocumentSettingsExportForm(Document);
		((ApplicationForm)documentSettingsExportForm).ShowDialog();
	}

	/// <summary>
	/// CompareString returns 0 for equal strings, and 0 converts to false, so the test is true for
	/// an empty filename. In that case the method returns before Run and leaves mSettingsTypes
	/// unchanged.
	/// </summary>
	public void Save(string filename, params DocumentSettingsType[] documentSettingsTypes)
	{
		mExportFilename = filename;
		if (!Conversions.ToBoolean(Operators.CompareString(mExportFilename, "", false)))
		{
			return;
		}
		mSettingsTypes = documentSettingsTypes;
		mExportProgress.Run();
	}

	/// <summary>
	/// Returns true as soon as an entry equals value or is All, and false for a null or empty
	/// selection. Example: with {MenusBasis, All}, ExportIt(FlyIns) passes MenusBasis and returns
	/// true at All.
	/// </summary>
	private bool ExportIt(DocumentSettingsType value)
	{
		if ((mSettingsTypes == null) || (mSettingsTypes.Length == 0))
		{
			return false;
		}
		DocumentSettingsType[] array = mSettingsTypes;
		foreach (DocumentSettingsType documentSettingsType in array)
		{
			if (documentSettingsType == value)
			{
				return true;
			}
			if (documentSettingsType == DocumentSettingsType.All)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Builds a DataSet in a fixed order: FORMS_VERSION, FILEINFO and TB_USERGROUP first, then each
	/// selected table, then optionally report filters. It then writes the set as XML. Import fills
	/// its id maps from earlier tables, so user groups and bars must precede the tables that
	/// reference them.
	/// </summary>
	private void mExportProgress_Execute(object sender, EventArgs e)
	{
		ArrayList tableNames = new ArrayList();
		RecordReader recordReader = new RecordReader(mDocument.Connection);
		mExportProgress.Status = "Save Document Settings";
		// Both the dialog bar group and the document bar group depend on DialogToolbarsAndMenus.
		// In each group the bar table is listed before its filter table, so the bar id map already
		// exists when import translates BAR_ID.
		if (ExportIt(DocumentSettingsType.DialogToolbarsAndMenus))
		{
			tableNames.Add("TB_GN_DIALOG_BAR");
			tableNames.Add("TB_GN_DIALOG_BAR_FILTER");
			tableNames.Add("TB_GN_DIALOG_BAR_ITEM");
		}
		if (ExportIt(DocumentSettingsType.DialogToolbarsAndMenus))
		{
			tableNames.Add("TB_GN_DOCUMENT_BAR");
			tableNames.Add("TB_GN_DOCUMENT_BAR_FILTER");
			tableNames.Add("TB_GN_DOCUMENT_BAR_ITEM");
		}
		if (ExportIt(DocumentSettingsType.MenusBasis))
		{
			tableNames.Add("TB_GN_MENU_FILTER");
			tableNames.Add("TB_GN_MENU_ITEM");
		}
		if (ExportIt(DocumentSettingsType.MenusSingle))
		{
			tableNames.Add("TB_GN_MENU_NODE_FILTER");
		}
		if (ExportIt(DocumentSettingsType.FlyIns))
		{
			tableNames.Add("TB_GN_FLYIN");
			tableNames.Add("TB_GN_FLYIN_FILTER");
		}
		// FORMS_VERSION and FILEINFO precede every data table. Import therefore validates FILEINFO
		// before it reaches any table it deletes from.
		DataSet dataSet = new DataSet("DocumentSettings");
		DataTable versionTable = new DataTable("FORMS_VERSION");
		versionTable.Columns.Add("Version", Type.GetType("System.String"));
		DataRow dataRow = versionTable.NewRow();
		dataRow[0] = mDocument.ApplicationObject.FormsVersion;
		versionTable.Rows.Add(dataRow);
		dataSet.Tables.Add(versionTable);
		// Import rejects the file unless this FileType value reads DocumentSettings.
		DataTable fileInfoTable = new DataTable("FILEINFO");
		fileInfoTable.Columns.Add("FileType", Type.GetType("System.String"));
		dataRow = fileInfoTable.NewRow();
		dataRow[0] = "DocumentSettings";
		fileInfoTable.Rows.Add(dataRow);
		dataSet.Tables.Add(fileInfoTable);
		// User groups are exported whatever types were requested, and they come from the
		// application connection rather than the document connection. Import uses their IDs to
		// translate every USERGROUP_ID.
		string tableName = "TB_USERGROUP";
		DataTable userGroupTable = new DataTable(tableName);
		Command command = new Command("select * from " + tableName, mDocument.ApplicationObject.Connection);
		userGroupTable.Load(command.ExecuteReader());
		dataSet.Tables.Add(userGroupTable);
		// Progress counts only the selected tables. Example: MenusBasis alone adds two names, so
		// Max is 2.
		mExportProgress.Max = tableNames.Count;
		mExportProgress.Value = 0L;
		IEnumerator enumerator = default(IEnumerator);
		try
		{
			enumerator = tableNames.GetEnumerator();
			while (enumerator.MoveNext())
			{
				tableName = Conversions.ToString(enumerator.Current);
				// On cancel the task is closed and the method returns before WriteXml, so no file
				// is written.
				if (mExportProgress.Cancel)
				{
					mExportProgress.Done();
					return;
				}
				mExportProgress.Value = mExportProgress.Value + 1;
				mExportProgress.Status = "Write " + tableName;
				DataTable table = new DataTable(tableName);
				Command tableCommand = new Command("select * from " + tableName, mDocument.Connection);
				table.Load(tableCommand.ExecuteReader());
				dataSet.Tables.Add(table);
			}
		}
		finally
		{
			if (enumerator is IDisposable)
			{
				(enumerator as IDisposable).Dispose();
			}
		}
		// SaveAll receives the data set as built so far, before the report filter table is added.
		// Report filters are joined to TB_GN_DIALOG so each row carries dialogname, which import
		// resolves back to a dialog id in the target database.
		if (ExportIt(DocumentSettingsType.Reports))
		{
			new XmlExchange(mDocument.Connection).SaveAll(dataSet);
			DataTable reportFilterTable = new DataTable("TB_GN_REPORT_FILTER");
			Command reportFilterCommand = new Command("select TB_GN_REPORT_FILTER.*,TB_GN_DIALOG.dialogname  from TB_GN_REPORT_FILTER, TB_GN_DIALOG where TB_GN_REPORT_FILTER.dialog_id=TB_GN_DIALOG.id", mDocument.Connection);
			reportFilterTable.Load(reportFilterCommand.ExecuteReader());
			dataSet.Tables.Add(reportFilterTable);
		}
		mExportProgress.Status = "Save XML File....";
		// Only UnauthorizedAccessException is caught: the user gets a message naming the file and
		// the task still finishes through Done. Other write errors are not caught here.
		try
		{
			dataSet.WriteXml(mExportFilename);
		}
		catch (UnauthorizedAccessException ex)
		{
			ProjectData.SetProjectError(ex);
			mDocument.ApplicationObject.MessageBox(string.Format(Resources.FileIsWriteprotected, mExportFilename));
			ProjectData.ClearProjectError();
		}
		mExportProgress.Done();
	}

	/// <summary>
	/// Asks the user to confirm that current settings will be lost, then opens an XML picker
	/// starting in the application's temp directory. Cancelling either dialog leaves everything
	/// untouched.
	/// </summary>
	public void Load()
	{
		OpenFileDialog openFileDialog = new OpenFileDialog();
		if (Microsoft.VisualBasic.Interaction.MsgBox(Resources.WithThisSettingsWiilLost, MsgBoxStyle.OkCancel, Resources.Information) != MsgBoxResult.Cancel)
		{
			openFileDialog.Filter = "*.xml|*.xml";
			openFileDialog.InitialDirectory = Document.ApplicationObject.TempDirectory;
			if (openFileDialog.ShowDialog() != DialogResult.Cancel)
			{
				Load(openFileDialog.FileName);
			}
		}
	}

	/// <summary>
	/// The path is not checked here; it is only stored for the import handler before the task runs.
	/// </summary>
	public void Load(string filename)
	{
		mImportFilename = filename;
		mImportProgress.Run();
	}

	/// <summary>
	/// Reads the file, caches existing user groups and bars by name, then handles tables in file
	/// order. Bar, fly-in and user-group tables merge by name and record old-to-new ids. Item
	/// tables insert only rows whose key is absent. Filter tables are emptied and rebuilt with
	/// translated ids. Finally the whole data set goes to XmlExchange.LoadAll.
	/// </summary>
	private void mImportProgress_Execute(object sender, EventArgs e)
	{
		DataSet dataSet = new DataSet("DocumentSettings");
		Cursor.Current = Cursors.WaitCursor;
		try
		{
			// Only malformed XML is caught: the user is told, the task is closed, and the database
			// has not been touched yet.
			dataSet.ReadXml(mImportFilename);
		}
		catch (XmlException ex)
		{
			ProjectData.SetProjectError(ex);
			Microsoft.VisualBasic.Interaction.MsgBox(Resources.InvalidXML, MsgBoxStyle.Information, Resources.Information);
			mImportProgress.Done();
			ProjectData.ClearProjectError();
			return;
		}
		// Each IdMap table maps an id from the file to the id used in this database and is filled
		// while its table is processed. Each ByName table maps an existing NAME to its ID.
		Hashtable userGroupIdMap = new Hashtable();
		Hashtable userGroupsByName = new Hashtable();
		Hashtable dialogBarIdMap = new Hashtable();
		Hashtable dialogBarsByName = new Hashtable();
		Hashtable documentBarIdMap = new Hashtable();
		Hashtable documentBarsByName = new Hashtable();
		Hashtable flyInIdMap = new Hashtable();
		// User groups are read from the application connection, matching the export. Only the
		// first row per NAME is kept, so a repeated name resolves to the first ID the reader
		// returns.
		RecordReader recordReader = new RecordReader(Document.ApplicationObject.Connection);
		recordReader.Open("select * from tb_usergroup");
		while (recordReader.Read())
		{
			if (!userGroupsByName.ContainsKey(recordReader.StrValue("NAME")))
			{
				userGroupsByName.Add(recordReader.StrValue("NAME"), recordReader.StrValue("ID"));
			}
		}
		recordReader.Close();
		// From here on the reader uses the document connection and is reopened for every later
		// lookup query.
		recordReader = new RecordReader(Document.Connection);
		recordReader.Open("select * from TB_GN_DIALOG_BAR");
		while (recordReader.Read())
		{
			if (!dialogBarsByName.ContainsKey(recordReader.StrValue("NAME")))
			{
				dialogBarsByName.Add(recordReader.StrValue("NAME"), recordReader.StrValue("ID"));
			}
		}
		recordReader.Close();
		recordReader.Open("select * from TB_GN_DOCUMENT_BAR");
		while (recordReader.Read())
		{
			if (!documentBarsByName.ContainsKey(recordReader.StrValue("NAME")))
			{
				documentBarsByName.Add(recordReader.StrValue("NAME"), recordReader.StrValue("ID"));
			}
		}
		recordReader.Close();
		// Max counts every table in the file, FORMS_VERSION and FILEINFO included, so each table
		// advances the bar by one.
		mImportProgress.Value = 0L;
		mImportProgress.Max = dataSet.Tables.Count;
		IEnumerator enumerator = default(IEnumerator);
		try
		{
			enumerator = dataSet.Tables.GetEnumerator();
			IEnumerator dialogBarRows = default(IEnumerator);
			IEnumerator dialogBarItemRows = default(IEnumerator);
			IEnumerator dialogBarFilterRows = default(IEnumerator);
			IEnumerator documentBarRows = default(IEnumerator);
			IEnumerator documentBarItemRows = default(IEnumerator);
			IEnumerator documentBarFilterRows = default(IEnumerator);
			IEnumerator menuItemRows = default(IEnumerator);
			IEnumerator menuFilterRows = default(IEnumerator);
			IEnumerator menuNodeFilterRows = default(IEnumerator);
			IEnumerator flyInRows = default(IEnumerator);
			IEnumerator flyInFilterRows = default(IEnumerator);
			IEnumerator userGroupRows = default(IEnumerator);
			IEnumerator reportFilterRows = default(IEnumerator);
			while (enumerator.MoveNext())
			{
				DataTable dataTable = (DataTable)enumerator.Current;
				mImportProgress.Status = "Import " + dataTable.TableName;
				mImportProgress.Value = mImportProgress.Value + 1;
				// Names are compared upper-cased. A table matching none of the branches below is
				// skipped by continue but is still part of the data set handed to
				// XmlExchange.LoadAll.
				string tableName = dataTable.TableName.ToUpper();
				if (!(tableName == "FORMS_VERSION"))
				{
					if (tableName == "FILEINFO")
					{
						// A matching FileType gives CompareString 0, which leads to continue. Any
						// other type shows a message and ends the import; in the order Save
						// writes, this happens before any delete. An empty FILEINFO table throws
						// at Rows[0].
						string fileType = Conversions.ToString(dataTable.Rows[0]["FILETYPE"]);
						if (!Conversions.ToBoolean(Operators.CompareString(fileType, "DocumentSettings", false)))
						{
							continue;
						}
						Microsoft.VisualBasic.Interaction.MsgBox(string.Format(Resources.NoDocumentSettingsFile, fileType), MsgBoxStyle.Information, Resources.Information);
						mImportProgress.Done();
						return;
					}
					if (!(tableName == "TB_GN_DIALOG_BAR"))
					{
						if (!(tableName == "TB_GN_DIALOG_BAR_ITEM"))
						{
							if (!(tableName == "TB_GN_DIALOG_BAR_FILTER"))
							{
								if (!(tableName == "TB_GN_DOCUMENT_BAR"))
								{
									if (!(tableName == "TB_GN_DOCUMENT_BAR_ITEM"))
									{
										if (!(tableName == "TB_GN_DOCUMENT_BAR_FILTER"))
										{
											if (!(tableName == "TB_GN_MENU_ITEM"))
											{
												if (!(tableName == "TB_GN_MENU_FILTER"))
												{
													if (!(tableName == "TB_GN_MENU_NODE_FILTER"))
													{
														if (!(tableName == "TB_GN_FLYIN"))
														{
															if (!(tableName == "TB_GN_FLYIN_FILTER"))
															{
																if (!(tableName == "TB_USERGROUP"))
																{
																	if (!(tableName == "TB_GN_REPORT_FILTER"))
																	{
																		continue;
																	}
																	// Report filters are replaced as a whole.
																	// USERGROUP_ID is translated through userGroupIdMap,
																	// so TB_USERGROUP must appear earlier in the file,
																	// and the dialog is looked up by name in this
																	// database.
																	Document.ConnectionTools.Execute("delete from TB_GN_REPORT_FILTER");
																	try
																	{
																		reportFilterRows = dataTable.Rows.GetEnumerator();
																		while (reportFilterRows.MoveNext())
																		{
																			DataRow dataRow = (DataRow)reportFilterRows.Current;
																			string oldUserGroupId = Conversions.ToString(dataRow["USERGROUP_ID"]);
																			string userGroupId = Conversions.ToString(userGroupIdMap[oldUserGroupId]);
																			// Single quotes in the dialog name are doubled so
																			// the name fits inside the SQL string literal.
																			long dialogId = Document.ConnectionTools.LngValue("select id from tb_gn_dialog where dialogname='" + Convert.ToString(dataRow["DIALOGNAME"]).Replace("'", "''") + "'");
																			RecordWriter recordWriter = new RecordWriter(Document.Connection, "TB_GN_REPORT_FILTER");
																			recordWriter.Clear();
																			recordWriter.WriteNext("ID");
																			recordWriter.Write("DIALOG_ID", dialogId);
																			// Write is late-bound here and below, so the
																			// overload is picked from the runtime type of the
																			// value, which is an untyped object.
																			NewLateBinding.LateCall(recordWriter, null, "Write", new object[] { "NAME", dataRow["NAME"] }, null, null, null, true);
																			recordWriter.Write("USERGROUP_ID", userGroupId);
																			recordWriter.Insert();
																		}
																		continue;
																	}
																	finally
																	{
																		if (reportFilterRows is IDisposable)
																		{
																			(reportFilterRows as IDisposable).Dispose();
																		}
																	}
																}
																// A user group name already present reuses its ID.
																// Otherwise a row with a new GUID is inserted on the
																// application connection and cached, so a repeat of
																// the name reuses it. Every old ID is then mapped,
																// and Hashtable.Add throws if the file repeats an
																// ID.
																try
																{
																	userGroupRows = dataTable.Rows.GetEnumerator();
																	while (userGroupRows.MoveNext())
																	{
																		DataRow dataRow = (DataRow)userGroupRows.Current;
																		string oldId = Conversions.ToString(dataRow["ID"]);
																		string newId;
																		string name = Conversions.ToString(dataRow["NAME"]);
																		if (!userGroupsByName.ContainsKey(name))
																		{
																			RecordWriter userGroupWriter = new RecordWriter(Document.ApplicationObject.Connection, "TB_USERGROUP");
																			newId = Guid.NewGuid().ToString();
																			userGroupWriter.Clear();
																			userGroupWriter.Write("ID", newId);
																			userGroupWriter.Write("NAME", name);
																			userGroupWriter.Insert();
																			userGroupsByName.Add(name, newId);
																		}
																		else
																		{
																			newId = Conversions.ToString(userGroupsByName[name]);
																		}
																		userGroupIdMap.Add(oldId, newId);
																	}
																	continue;
																}
																finally
																{
																	if (userGroupRows is IDisposable)
																	{
																		(userGroupRows as IDisposable).Dispose();
																	}
																}
															}
															// Fly-in filters are deleted and rebuilt with fresh
															// GUIDs, with USERGROUP_ID and FLYIN_ID translated
															// through the maps. Those lookups only find a value
															// if TB_USERGROUP and TB_GN_FLYIN were read earlier
															// in the file.
															Document.ConnectionTools.Execute("delete from TB_GN_FLYIN_FILTER");
															RecordWriter flyInFilterWriter = new RecordWriter(Document.Connection, "TB_GN_FLYIN_FILTER");
															try
															{
																flyInFilterRows = dataTable.Rows.GetEnumerator();
																while (flyInFilterRows.MoveNext())
																{
																	DataRow dataRow = (DataRow)flyInFilterRows.Current;
																	string name = "";
																	string userGroupId = "";
																	string flyInId = "";
																	name = GetData(dataRow, "NAME");
																	userGroupId = GetData(dataRow, "USERGROUP_ID");
																	flyInId = GetData(dataRow, "FLYIN_ID");
																	flyInFilterWriter.Clear();
																	flyInFilterWriter.Write("ID", Guid.NewGuid().ToString());
																	flyInFilterWriter.Write("NAME", name);
																	NewLateBinding.LateCall(flyInFilterWriter, null, "Write", new object[] { "USERGROUP_ID", userGroupIdMap[userGroupId] }, null, null, null, true);
																	NewLateBinding.LateCall(flyInFilterWriter, null, "Write", new object[] { "FLYIN_ID", flyInIdMap[flyInId] }, null, null, null, true);
																	flyInFilterWriter.Insert();
																}
																continue;
															}
															finally
															{
																if (flyInFilterRows is IDisposable)
																{
																	(flyInFilterRows as IDisposable).Dispose();
																}
															}
														}
														// Existing fly-ins are cached by NAME, and
														// Hashtable.Add throws if two existing rows share a
														// name. New fly-ins get their ID from NextValue and
														// are not added to this cache.
														Hashtable flyInsByName = new Hashtable();
														flyInsByName.Clear();
														recordReader.Open("select * from TB_GN_FLYIN");
														while (recordReader.Read())
														{
															flyInsByName.Add(recordReader.StrValue("NAME"), recordReader.StrValue("ID"));
														}
														recordReader.Close();
														RecordWriter flyInWriter = new RecordWriter(Document.Connection, "TB_GN_FLYIN");
														try
														{
															flyInRows = dataTable.Rows.GetEnumerator();
															while (flyInRows.MoveNext())
															{
																DataRow dataRow = (DataRow)flyInRows.Current;
																string caption = "";
																string name = "";
																string oldId = "";
																name = GetData(dataRow, "NAME");
																caption = GetData(dataRow, "CAPTION");
																oldId = GetData(dataRow, "ID");
																string newId;
																if (!flyInsByName.ContainsKey(name))
																{
																	newId = Conversions.ToString(Document.ConnectionTools.NextValue("TB_GN_FLYIN", "ID"));
																	flyInWriter.Clear();
																	flyInWriter.Write("NAME", name);
																	flyInWriter.Write("CAPTION", caption);
																	flyInWriter.Write("ID", newId);
																	flyInWriter.Insert();
																}
																else
																{
																	newId = Conversions.ToString(flyInsByName[name]);
																}
																flyInIdMap.Add(oldId, newId);
															}
															continue;
														}
														finally
														{
															if (flyInRows is IDisposable)
															{
																(flyInRows as IDisposable).Dispose();
															}
														}
													}
													// Menu node filters are deleted and rebuilt. Menu
													// item and node are stored by name; only
													// USERGROUP_ID is translated.
													Document.ConnectionTools.Execute("delete from TB_GN_MENU_NODE_FILTER");
													RecordWriter menuNodeFilterWriter = new RecordWriter(Document.Connection, "TB_GN_MENU_NODE_FILTER");
													try
													{
														menuNodeFilterRows = dataTable.Rows.GetEnumerator();
														while (menuNodeFilterRows.MoveNext())
														{
															DataRow dataRow = (DataRow)menuNodeFilterRows.Current;
															string menuItemName = "";
															string nodeName = "";
															string userGroupId = "";
															menuItemName = GetData(dataRow, "MENU_ITEM_NAME");
															nodeName = GetData(dataRow, "NODE_NAME");
															userGroupId = GetData(dataRow, "USERGROUP_ID");
															menuNodeFilterWriter.Clear();
															menuNodeFilterWriter.Write("ID", Guid.NewGuid().ToString());
															menuNodeFilterWriter.Write("MENU_ITEM_NAME", menuItemName);
															menuNodeFilterWriter.Write("NODE_NAME", nodeName);
															NewLateBinding.LateCall(menuNodeFilterWriter, null, "Write", new object[] { "USERGROUP_ID", userGroupIdMap[userGroupId] }, null, null, null, true);
															menuNodeFilterWriter.Insert();
														}
														continue;
													}
													finally
													{
														if (menuNodeFilterRows is IDisposable)
														{
															(menuNodeFilterRows as IDisposable).Dispose();
														}
													}
												}
												// Menu filters are deleted and rebuilt with new
												// GUIDs, with each USERGROUP_ID translated through
												// userGroupIdMap.
												Document.ConnectionTools.Execute("delete from TB_GN_MENU_FILTER");
												RecordWriter menuFilterWriter = new RecordWriter(Document.Connection, "TB_GN_MENU_FILTER");
												try
												{
													menuFilterRows = dataTable.Rows.GetEnumerator();
													while (menuFilterRows.MoveNext())
													{
														DataRow dataRow = (DataRow)menuFilterRows.Current;
														string name = "";
														string userGroupId = "";
														name = GetData(dataRow, "NAME");
														userGroupId = GetData(dataRow, "USERGROUP_ID");
														menuFilterWriter.Clear();
														menuFilterWriter.Write("ID", Guid.NewGuid().ToString());
														menuFilterWriter.Write("NAME", name);
														NewLateBinding.LateCall(menuFilterWriter, null, "Write", new object[] { "USERGROUP_ID", userGroupIdMap[userGroupId] }, null, null, null, true);
														menuFilterWriter.Insert();
													}
													continue;
												}
												finally
												{
													if (menuFilterRows is IDisposable)
													{
														(menuFilterRows as IDisposable).Dispose();
													}
												}
											}
											// Existing menu items are keyed NAME####PARENT. A file
											// row whose key already exists is skipped, so existing
											// items keep their caption and none are deleted.
											// Example: NAME Save with PARENT Main gives key
											// Save####Main.
											Hashtable menuItemKeys = new Hashtable();
											menuItemKeys.Clear();
											recordReader.Open("select * from TB_GN_MENU_ITEM");
											while (recordReader.Read())
											{
												menuItemKeys.Add(recordReader.StrValue("NAME") + "####" + recordReader.StrValue("PARENT"), "");
											}
											recordReader.Close();
											RecordWriter menuItemWriter = new RecordWriter(Document.Connection, "TB_GN_MENU_ITEM");
											try
											{
												menuItemRows = dataTable.Rows.GetEnumerator();
												while (menuItemRows.MoveNext())
												{
													DataRow dataRow = (DataRow)menuItemRows.Current;
													string caption = "";
													string name = "";
													string parent = "";
													name = GetData(dataRow, "NAME");
													caption = GetData(dataRow, "CAPTION");
													parent = GetData(dataRow, "PARENT");
													if (!menuItemKeys.ContainsKey(name + "####" + parent))
													{
														menuItemWriter.Clear();
														menuItemWriter.Write("ID", Guid.NewGuid().ToString());
														menuItemWriter.Write("NAME", name);
														menuItemWriter.Write("CAPTION", caption);
														menuItemWriter.Write("PARENT", parent);
														menuItemWriter.Insert();
													}
												}
												continue;
											}
											finally
											{
												if (menuItemRows is IDisposable)
												{
													(menuItemRows as IDisposable).Dispose();
												}
											}
										}
										// Document bar filters are deleted and rebuilt. BAR_ID
										// goes through documentBarIdMap, which TB_GN_DOCUMENT_BAR
										// fills, so that table must come first.
										Document.ConnectionTools.Execute("delete from TB_GN_DOCUMENT_BAR_FILTER");
										RecordWriter documentBarFilterWriter = new RecordWriter(Document.Connection, "TB_GN_DOCUMENT_BAR_FILTER");
										try
										{
											documentBarFilterRows = dataTable.Rows.GetEnumerator();
											while (documentBarFilterRows.MoveNext())
											{
												DataRow dataRow = (DataRow)documentBarFilterRows.Current;
												string barId = "";
												string name = "";
												string userGroupId = "";
												name = GetData(dataRow, "NAME");
												barId = GetData(dataRow, "BAR_ID");
												userGroupId = GetData(dataRow, "USERGROUP_ID");
												documentBarFilterWriter.Clear();
												documentBarFilterWriter.Write("ID", Guid.NewGuid().ToString());
												documentBarFilterWriter.Write("NAME", name);
												NewLateBinding.LateCall(documentBarFilterWriter, null, "Write", new object[] { "BAR_ID", documentBarIdMap[barId] }, null, null, null, true);
												NewLateBinding.LateCall(documentBarFilterWriter, null, "Write", new object[] { "USERGROUP_ID", userGroupIdMap[userGroupId] }, null, null, null, true);
												documentBarFilterWriter.Insert();
											}
											continue;
										}
										finally
										{
											if (documentBarFilterRows is IDisposable)
											{
												(documentBarFilterRows as IDisposable).Dispose();
											}
										}
									}
									// Existing document bar items are keyed
									// BAR_ID####NAME####PARENT_NAME using this database's bar ids.
									HashSet<string> documentBarItemKeys = new HashSet<string>();
									documentBarItemKeys.Clear();
									recordReader.Open("select * from TB_GN_DOCUMENT_BAR_ITEM");
									while (recordReader.Read())
									{
										documentBarItemKeys.Put(recordReader.StrValue("BAR_ID") + "####" + recordReader.StrValue("NAME") + "####" + recordReader.StrValue("PARENT_NAME"));
									}
									recordReader.Close();
									RecordWriter documentBarItemWriter = new RecordWriter(Document.Connection, "TB_GN_DOCUMENT_BAR_ITEM");
									try
									{
										documentBarItemRows = dataTable.Rows.GetEnumerator();
										while (documentBarItemRows.MoveNext())
										{
											DataRow dataRow = (DataRow)documentBarItemRows.Current;
											string barId = "";
											string caption = "";
											string name = "";
											string parentName = "";
											string pictureFile = "";
											barId = GetData(dataRow, "BAR_ID");
											name = GetData(dataRow, "NAME");
											caption = GetData(dataRow, "CAPTION");
											parentName = GetData(dataRow, "PARENT_NAME");
											pictureFile = GetData(dataRow, "PICTUREFILE");
											// The file's BAR_ID is translated before the key is
											// built, so both sides compare target ids. Example:
											// file bar 7 mapped to 12 checks 12####Print####Main.
											barId = Conversions.ToString(documentBarIdMap[barId]);
											if (!documentBarItemKeys.Contains(barId + "####" + name + "####" + parentName))
											{
												documentBarItemWriter.Clear();
												documentBarItemWriter.Write("ID", Guid.NewGuid().ToString());
												documentBarItemWriter.Write("BAR_ID", barId);
												documentBarItemWriter.Write("NAME", name);
												documentBarItemWriter.Write("CAPTION", caption);
												documentBarItemWriter.Write("PARENT_NAME", parentName);
												documentBarItemWriter.Write("PICTUREFILE", pictureFile);
												documentBarItemWriter.Insert();
											}
										}
										continue;
									}
									finally
									{
										if (documentBarItemRows is IDisposable)
										{
											(documentBarItemRows as IDisposable).Dispose();
										}
									}
								}
								// Document bars are matched by NAME. A new bar gets its ID from
								// NextValue and is cached, then every file ID is mapped for the
								// item and filter tables that follow.
								try
								{
									documentBarRows = dataTable.Rows.GetEnumerator();
									while (documentBarRows.MoveNext())
									{
										DataRow dataRow = (DataRow)documentBarRows.Current;
										string oldId = Conversions.ToString(dataRow["ID"]);
										string newId;
										string name = Conversions.ToString(dataRow["NAME"]);
										if (!documentBarsByName.ContainsKey(name))
										{
											RecordWriter documentBarWriter = new RecordWriter(Document.Connection, "TB_GN_DOCUMENT_BAR");
											newId = Conversions.ToString(Document.ConnectionTools.NextValue("TB_GN_DOCUMENT_BAR", "ID"));
											documentBarWriter.Clear();
											documentBarWriter.Write("ID", newId);
											documentBarWriter.Write("NAME", name);
											documentBarWriter.Insert();
											documentBarsByName.Add(name, newId);
										}
										else
										{
											newId = Conversions.ToString(documentBarsByName[name]);
										}
										documentBarIdMap.Add(oldId, newId);
									}
									continue;
								}
								finally
								{
									if (documentBarRows is IDisposable)
									{
										(documentBarRows as IDisposable).Dispose();
									}
								}
							}
							// Dialog bar filters are deleted and rebuilt, with BAR_ID translated
							// through dialogBarIdMap and USERGROUP_ID through userGroupIdMap.
							Document.ConnectionTools.Execute("delete from TB_GN_DIALOG_BAR_FILTER");
							RecordWriter dialogBarFilterWriter = new RecordWriter(Document.Connection, "TB_GN_DIALOG_BAR_FILTER");
							try
							{
								dialogBarFilterRows = dataTable.Rows.GetEnumerator();
								while (dialogBarFilterRows.MoveNext())
								{
									DataRow dataRow = (DataRow)dialogBarFilterRows.Current;
									string barId = "";
									string name = "";
									string userGroupId = "";
									name = GetData(dataRow, "NAME");
									barId = GetData(dataRow, "BAR_ID");
									userGroupId = GetData(dataRow, "USERGROUP_ID");
									string newBarId = Conversions.ToString(dialogBarIdMap[barId]);
									dialogBarFilterWriter.Clear();
									dialogBarFilterWriter.Write("ID", Guid.NewGuid().ToString());
									dialogBarFilterWriter.Write("NAME", name);
									dialogBarFilterWriter.Write("BAR_ID", newBarId);
									NewLateBinding.LateCall(dialogBarFilterWriter, null, "Write", new object[] { "USERGROUP_ID", userGroupIdMap[userGroupId] }, null, null, null, true);
									dialogBarFilterWriter.Insert();
								}
								continue;
							}
							finally
							{
								if (dialogBarFilterRows is IDisposable)
								{
									(dialogBarFilterRows as IDisposable).Dispose();
								}
							}
						}
						// Dialog bar items are keyed NAME####PARENT_NAME only, with no bar id, and
						// the inserted rows carry no BAR_ID. Repeated keys among existing rows are
						// checked before Add, so they do not throw.
						Hashtable dialogBarItemKeys = new Hashtable();
						dialogBarItemKeys.Clear();
						recordReader.Open("select * from TB_GN_DIALOG_BAR_ITEM");
						while (recordReader.Read())
						{
							string key = recordReader.StrValue("NAME") + "####" + recordReader.StrValue("PARENT_NAME");
							if (!dialogBarItemKeys.ContainsKey(key))
							{
								dialogBarItemKeys.Add(key, "");
							}
						}
						recordReader.Close();
						RecordWriter dialogBarItemWriter = new RecordWriter(Document.Connection, "TB_GN_DIALOG_BAR_ITEM");
						try
						{
							dialogBarItemRows = dataTable.Rows.GetEnumerator();
							while (dialogBarItemRows.MoveNext())
							{
								DataRow dataRow = (DataRow)dialogBarItemRows.Current;
								string caption = "";
								string name = "";
								string parentName = "";
								string pictureFile = "";
								name = GetData(dataRow, "NAME");
								caption = GetData(dataRow, "CAPTION");
								parentName = GetData(dataRow, "PARENT_NAME");
								pictureFile = GetData(dataRow, "PICTUREFILE");
								if (!dialogBarItemKeys.ContainsKey(name + "####" + parentName))
								{
									dialogBarItemWriter.Clear();
									dialogBarItemWriter.Write("ID", Guid.NewGuid().ToString());
									dialogBarItemWriter.Write("NAME", name);
									dialogBarItemWriter.Write("CAPTION", caption);
									dialogBarItemWriter.Write("PARENT_NAME", parentName);
									dialogBarItemWriter.Write("PICTUREFILE", pictureFile);
									dialogBarItemWriter.Insert();
								}
							}
							continue;
						}
						finally
						{
							if (dialogBarItemRows is IDisposable)
							{
								(dialogBarItemRows as IDisposable).Dispose();
							}
						}
					}
					// Dialog bars use the same name matching and id mapping as document bars,
					// filling dialogBarIdMap for the filter table.
					try
					{
						dialogBarRows = dataTable.Rows.GetEnumerator();
						while (dialogBarRows.MoveNext())
						{
							DataRow dataRow = (DataRow)dialogBarRows.Current;
							string oldId = Conversions.ToString(dataRow["ID"]);
							string newId;
							string name = Conversions.ToString(dataRow["NAME"]);
							if (!dialogBarsByName.ContainsKey(name))
							{
								RecordWriter dialogBarWriter = new RecordWriter(Document.Connection, "TB_GN_DIALOG_BAR");
								newId = Conversions.ToString(Document.ConnectionTools.NextValue("TB_GN_DIALOG_BAR", "ID"));
								dialogBarWriter.Clear();
								dialogBarWriter.Write("ID", newId);
								dialogBarWriter.Write("NAME", name);
								dialogBarWriter.Insert();
								dialogBarsByName.Add(name, newId);
							}
							else
							{
								newId = Conversions.ToString(dialogBarsByName[name]);
							}
							dialogBarIdMap.Add(oldId, newId);
						}
						continue;
					}
					finally
					{
						if (dialogBarRows is IDisposable)
						{
							(dialogBarRows as IDisposable).Dispose();
						}
					}
				}
				// Only FORMS_VERSION reaches this line, because every other branch continues or
				// returns. Its Version converts to a long that is not kept, and a non-numeric
				// value throws here.
				Conversions.ToLong(dataTable.Rows[0]["Version"]);
			}
		}
		finally
		{
			if (enumerator is IDisposable)
			{
				(enumerator as IDisposable).Dispose();
			}
		}
		// Runs once after all tables, with the whole data set including tables already merged
		// above. Done is not reached if any earlier step throws.
		new XmlExchange(mDocument.Connection).LoadAll(dataSet);
		mImportProgress.Done();
	}

	/// <summary>
	/// Returns an empty string when the row's table lacks the column or the indexer raises
	/// ArgumentException. A DBNull value also becomes empty through ToString.
	/// </summary>
	private string GetData(DataRow row, string columnName)
	{
		try
		{
			if (!row.Table.Columns.Contains(columnName))
			{
				return string.Empty;
			}
			return row[columnName].ToString();
		}
		catch (ArgumentException ex)
		{
			ProjectData.SetProjectError(ex);
			string result = "";
			ProjectData.ClearProjectError();
			return result;
		}
	}
}
