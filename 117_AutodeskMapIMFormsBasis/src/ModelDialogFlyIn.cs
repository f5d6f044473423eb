/*
 * Adds a filter panel to an attribute-table dialog whose feature class is the model class of
 * another feature class. The panel has one combobox per grid column, and choosing values narrows
 * the dialog's records. LicenseAvailable decides this once, and only a positive answer runs Init,
 * which hooks the dialog events and adds the Apply and Cancel buttons. Layout events rebuild the
 * comboboxes, record changes refill them, and each selection rebuilds Dialog.Filter through
 * ResetFilter. InitComboBoxes preselects values taken from the opener dialog, and Apply passes the
 * current record's FID to ModelTableManager.ApplyModel for that opener.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms.Basis
{
	public class ModelDialogFlyIn : Autodesk.Map.IM.Forms.FlyIns.DialogFlyIn
	{
		/// <summary>
		/// Comboboxes in grid order, each with its dialog control in Tag; RefreshControls clears
		/// and rebuilds this list on every layout refresh.
		/// </summary>
		private List<ComboBox> _comboBoxList;
		/// <summary>
		/// Null until LicenseAvailable first runs, then cached, so Init and its event subscriptions
		/// happen at most once.
		/// </summary>
		private bool? _IsModelTable;
		private Button _applyButton;
		private Button _cancelButton;
		/// <summary>
		/// While true, ResetFilter does nothing, so setting several comboboxes in InitComboBoxes
		/// does not requery once per change.
		/// </summary>
		private bool _Initializing;

		public ModelDialogFlyIn() : base()
		{
			_comboBoxList = new List<ComboBox>();
			_IsModelTable = null;
			_Initializing = false;
			InitializeComponent();
			if (IsDesktop)
			{
				this.Height = ControlHiPPIHelper.ReCalcValueUnderHiPPI(150);
				this.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(800);
			}
			else
			{
				this.Height = ControlHiPPIHelper.ReCalcValueUnderHiPPI(100);
				this.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(1024);
			}
			AutoScroll = true;
		}

		private void InitializeComponent()
		{
			this.ContainerName = "MyDialogFlyIn";
			this.Location = new System.Drawing.Point(2, 13);
			this.Size = new System.Drawing.Size(768, 95);
		}

		/// <summary>
		/// Called only from LicenseAvailable when the table is a model table; the buttons created
		/// here are re-added by RefreshControls after it clears Controls.
		/// </summary>
		private void Init()
		{
			InitComplete += new EventHandler(MyDialogFlyInInitComplete);
			Dialog.LayoutRefreshed += new EventHandler(DialogLayoutRefreshed);
			Dialog.Requeried += new RecordFilteringEventHandler(DialogRequeried);
			Dialog.RecordDeleted += new RecordModifyEventHandler(DialogDeleted);
			Dialog.RecordInserted += new RecordModifyEventHandler(DialogInserted);
			Dialog.RecordUpdated += new RecordModifyEventHandler(DialogUpdated);
			// The global delete and update events carry plain EventArgs; the lambdas cast them so
			// the same handlers can be reused.
			Dialog.RecordGlobalDeleted += (object a0, EventArgs a1) => DialogDeleted(a0, (RecordModifyEventArgs)(object)a1);
			Dialog.RecordGlobalUpdated += (object a0, EventArgs a1) => DialogUpdated(a0, (RecordModifyEventArgs)(object)a1);

			_applyButton = new Button
			{
				Text = My.Resources.Resources.ModelApply,
				Left = ControlHiPPIHelper.ReCalcValueUnderHiPPI(5),
				Top = ControlHiPPIHelper.ReCalcValueUnderHiPPI(5),
				Height = ControlHiPPIHelper.ReCalcValueUnderHiPPI(23)
			};
			if (_applyButton.IsDesktop)
			{
				_applyButton.Desktop.AutoSize = true;
			}
			else
			{
				_applyButton.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(110);
			}
			Controls.Add(_applyButton);
			_applyButton.Click += ApplyButtonClick;
			_cancelButton = new Button
			{
				Text = My.Resources.Resources.ModelCancel,
				Left = _applyButton.Left + _applyButton.Width + ControlHiPPIHelper.ReCalcValueUnderHiPPI(5),
				Top = ControlHiPPIHelper.ReCalcValueUnderHiPPI(5),
				Height = ControlHiPPIHelper.ReCalcValueUnderHiPPI(23)
			};
			if (_cancelButton.IsDesktop)
			{
				_cancelButton.Desktop.AutoSize = true;
			}
			else
			{
				_cancelButton.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(110);
			}
			Controls.Add(_cancelButton);
			_cancelButton.Click += CancelButtonClick;
		}

		/// <summary>
		/// True only when the dialog's feature class is an attribute class and some feature class
		/// in the connection has its ModelFeatureClassID equal to that class's ID. For example,
		/// attribute class 12 with another class whose ModelFeatureClassID is 12 gives true.
		/// </summary>
		public override bool LicenseAvailable()
		{
			if (!_IsModelTable.HasValue)
			{
				_IsModelTable = false;

				if (Dialog.FeatureClass != null)
				{
					FeatureClass fc = Dialog.FeatureClass;
					if (fc.Type == FeatureClassType.Attribute)
					{
						foreach (FeatureClass aFc in Dialog.Connection.FeatureClasses)
						{
							if (aFc.ModelFeatureClassID.HasValue && aFc.ModelFeatureClassID == fc.ID)
							{
								_IsModelTable = true;
								Init();
								break;
							}
						}
					}
				}
			}
			// Every path above assigns _IsModelTable, so Value cannot throw here.
			return _IsModelTable.Value;
		}

		private void DialogRequeried(object sender, RecordFilteringEventArgs e)
		{
			// Apply needs at least one record and an opener; the non-short-circuit & evaluates
			// both sides.
			_applyButton.Enabled = Dialog.Record.Count > 0 & Dialog.Opener != null;
			// An empty filter means the filter was cleared, so each combobox goes back to index 0,
			// the blank entry RefreshComboboxes puts first.
			if (string.IsNullOrEmpty(e.Filter))
			{
				foreach (ComboBox cmb in _comboBoxList)
				{
					if (cmb.Items.Count > 0)
					{
						cmb.Items.SelectedIndex = 0;
					}
				}
			}
		}
		private void DialogInserted(object sender, RecordModifyEventArgs e)
		{
			// Refills with an empty filter, so the lists offer values from the whole table rather
			// than from the current selection.
			RefreshComboboxes("");
			_applyButton.Enabled = Dialog.Record.Count > 0 & Dialog.Opener != null;
		}
		private void DialogDeleted(object sender, RecordModifyEventArgs e)
		{
			RefreshComboboxes("");
			_applyButton.Enabled = Dialog.Record.Count > 0 & Dialog.Opener != null;
		}
		private void DialogUpdated(object sender, RecordModifyEventArgs e)
		{
			RefreshComboboxes("");
			_applyButton.Enabled = Dialog.Record.Count > 0 & Dialog.Opener != null;
		}
		private void DialogLayoutRefreshed(object sender, EventArgs e)
		{
			RefreshControls();
		}
		private void MyDialogFlyInInitComplete(object sender, EventArgs e)
		{
			RefreshControls();
		}
		/// <summary>
		/// Rebuilds the panel from scratch. Each visible grid column gets a label and a combobox
		/// placed left to right, each as wide as the column's ColWidth, with combo tops at 50
		/// scaled pixels and labels 16 pixels above. On desktop the first one starts at x = 30
		/// scaled, elsewhere at 0; for example, widths 100 and 80 on desktop at normal scaling give
		/// x = 30 and 130.
		/// </summary>
		private void RefreshControls()
		{
			Controls.Clear();
			_comboBoxList.Clear();
			Controls.Add(_applyButton);
			Controls.Add(_cancelButton);

			int maxheight = 0;
			int maxwidth = ControlHiPPIHelper.ReCalcValueUnderHiPPI(30);

			int elementheight = ControlHiPPIHelper.ReCalcValueUnderHiPPI(50);
			if (!IsDesktop)
			{
				maxwidth = 0;
			}
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control ct in Dialog.Controls.GetGridOrderList().Values)
			{
				if (ct.SupportsGrid & ct.IsVisible && !ct.HideAtGrid)
				{
					Label l = new Label();
					ComboBox cmb = new ComboBox
					{
						 Tag = ct
					};
					cmb.SelectionChanged += new ComboBoxEventHandler(comboBoxSelectionChanged);
					cmb.AllowSelectionChangedEvent = true;
					cmb.Left = maxwidth;
					cmb.Top = elementheight;
					cmb.Width = ct.ColWidth;
					cmb.Height = ct.Height;
					l.Text = ct.Caption;
					l.Width = cmb.Width;
					l.Left = maxwidth;
					l.Height = ControlHiPPIHelper.ReCalcValueUnderHiPPI(16);
					l.Top = elementheight - l.Height;

					maxwidth += cmb.Width;
					Controls.Add(l);
					Controls.Add(cmb);
					_comboBoxList.Add(cmb);

					int h = cmb.Top + cmb.Height;
					if (maxheight < h)
					{
						maxheight = h;
					}
				}
			}
			// On desktop the fly-in height becomes the lowest combobox bottom plus 20 scaled
			// pixels, and the dialog's fly-ins are laid out again.
			if (IsDesktop)
			{
				maxheight += ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);
				this.Height = maxheight;
				Dialog.Desktop.RefreshFlyIns();
			}
			RefreshComboboxes("");
		}

		/// <summary>
		/// Matches the Tag control's Name case-sensitively and returns null when no combobox
		/// matches.
		/// </summary>
		private ComboBox GetCombobox(string ctrlName)
		{
			foreach (ComboBox cmb in _comboBoxList)
			{
				if (string.Compare(((Autodesk.Map.IM.Forms.DialogControls.Control)cmb.Tag).Name, ctrlName, false) == 0)
				{
					return cmb;
				}
			}
			return null;
		}

		/// <summary>
		/// Fills each combobox with a blank first entry and then values for its control kind. Text
		/// boxes get the distinct non-null column values, sorted. Combo boxes get key and display
		/// pairs from their detail table, limited to keys used in this table. Check boxes get fixed
		/// 1 and 0 entries. A non-empty filter is ANDed into the WHERE clause.
		/// </summary>
		private void RefreshComboboxes(string filter)
		{
			ComboBox cmb;
			Autodesk.Map.IM.Forms.DialogControls.ComboBox dialogComboBox;
			foreach (ComboBox cmbloop in _comboBoxList)
			{
				cmb = cmbloop;
				Autodesk.Map.IM.Forms.DialogControls.Control ctrl = (Autodesk.Map.IM.Forms.DialogControls.Control)cmb.Tag;
				// Return rather than continue, so a control without a column ends the whole refill
				// and later comboboxes keep their old items.
				if (string.IsNullOrEmpty(ctrl.ColumnName))
				{
					return;
				}
				cmb.Items.Clear();
				cmb.Items.Add("", "");

				StringBuilder sqlStr = new StringBuilder();
				ISqlBuilder sqlBuilder = Factory.GetInstance(Dialog.Connection).CreateSqlBuilder(Dialog.Connection);
				ITable table = Dialog.Connection.GetSchemaInfo().GetTable(Dialog.TableName);
				IAttribute attr = table.GetAttribute(ctrl.ColumnName);

				if (ctrl is Autodesk.Map.IM.Forms.DialogControls.TextBox)
				{
					sqlStr.Append("select distinct ");
					sqlBuilder.AppendAttributeName(sqlStr, attr);
					sqlStr.Append(" from ");
					sqlBuilder.AppendTableName(sqlStr, table);
					sqlStr.Append(" a where (");
					sqlBuilder.AppendAttributeName(sqlStr, attr);
					sqlStr.Append(" is not null)");
					if (filter.Length > 0)
					{
						sqlStr.Append(" AND ");
						sqlStr.Append(filter);
					}
					sqlStr.Append(" order by ");
					sqlBuilder.AppendAttributeName(sqlStr, attr);
				}
				else if (ctrl is Autodesk.Map.IM.Forms.DialogControls.ComboBox)
				{
					dialogComboBox = (Autodesk.Map.IM.Forms.DialogControls.ComboBox)ctrl;
					// The detail columns are aliased c__1 and c__2; the reader below sees two
					// fields and uses them as item key and display text.
					sqlStr.Append("select " + dialogComboBox.DetailFieldName + " as c__1," + dialogComboBox.DetailList + " as c__2 from " + dialogComboBox.DetailTable + " where " + dialogComboBox.DetailFieldName + " in (select ");
					sqlBuilder.AppendAttributeName(sqlStr, attr);
					sqlStr.Append(" from ");
					sqlBuilder.AppendTableName(sqlStr, table);
					sqlStr.Append(" where (");
					sqlBuilder.AppendAttributeName(sqlStr, attr);
					sqlStr.Append(" is not null)");
					if (filter.Length > 0)
					{
						sqlStr.Append(" AND ");
						sqlStr.Append(filter);
					}
					sqlStr.Append(")");
					if (dialogComboBox.DetailOrderBy.Trim().Length > 0)
					{
						sqlStr.Append(" order by ");
						sqlStr.Append(dialogComboBox.DetailOrderBy);
					}
				}
				else if (ctrl is Autodesk.Map.IM.Forms.DialogControls.CheckBox)
				{
					cmb.Items.Add("1", My.Resources.Resources.CheckBoxTrue);
					cmb.Items.Add("0", My.Resources.Resources.CheckBoxFalse);
					// Check box items are fixed, so no query runs for them.
					continue;
				}
				try
				{
					string sql = sqlStr.ToString();
					// For control kinds not handled above, sqlStr stays empty and the method
					// returns, which also skips any later comboboxes.
					if (string.IsNullOrEmpty(sql.Trim()))
					{
						return;
					}
					RecordReader reader = new RecordReader(Dialog.Connection);
					int cnt = 0;
					int fields = 0;
					reader.Open(sql);
					fields = reader.FieldCount;
					while (reader.Read())
					{
						// The 1001st row stops reading and adds a "..." item with an empty key, so
						// at most 1000 values are listed.
						if ((cnt += 1) > 1000)
						{
							cmb.Items.Add("", "...");
							break;
						}
						// The text box query yields one field, used as the item; the detail query
						// yields two, key and display.
						if (fields == 1)
						{
							cmb.Items.Add(reader.StrValue(0));
						}
						else
						{
							cmb.Items.Add(reader.StrValue(0), reader.StrValue(1));
						}
					}
					reader.Close();
				}
				catch (System.Exception ex)
				{
					// A failed query is shown to the user and the loop goes on to the next
					// combobox.
					Application.MessageBox(ex.Message);
				}
			}
		}
		private void comboBoxSelectionChanged(object sender, ComboBoxEventArgs e)
		{
			ResetFilter();
		}

		/// <summary>
		/// Builds " AND column=value" for each combobox with a non-empty key, then drops the
		/// leading " AND ". For example, key "ABC" on a Varchar2 column and "1,5" on a numeric
		/// column give COL1='ABC' AND COL2=1.5, with names as the SQL builder writes them.
		/// </summary>
		private void ResetFilter()
		{
			if (!_Initializing)
			{
				string filter = "";
				foreach (ComboBox cmb in _comboBoxList)
				{
					Autodesk.Map.IM.Forms.DialogControls.Control ct = (Autodesk.Map.IM.Forms.DialogControls.Control)cmb.Tag;
					string val = cmb.SelectedKey;
					// Compare(val, "") is positive for any non-empty string, while null and empty
					// keys compare as not greater, so unselected combos add nothing.
					if (string.Compare(val, "", false) > 0)
					{
						val = Autodesk.Map.IM.Forms.Tools.ToSQLValue(val);
						// Only Varchar2 values are quoted. Other values get a comma turned into a
						// period, so "1,5" is sent as 1.5.
						if (ct.ColumnDefinition.Type == DataType.Varchar2)
						{
							val = "'" + val + "'";
						}
						else
						{
							val = val.Replace(",", ".");
						}
						StringBuilder bld = new StringBuilder();
						IAttribute attr = Dialog.Connection.GetSchemaInfo().GetTable(Dialog.TableName).GetAttribute(ct.ColumnName);
						bld.Append(filter);
						bld.Append(" AND ");
						Factory.GetInstance(Dialog.Connection).CreateSqlBuilder(Dialog.Connection).AppendAttributeName(bld, attr);
						bld.Append("=");
						bld.Append(val);
						filter = bld.ToString();
					}
				}

				if (string.Compare(filter, "", false) > 0)
				{
					// Removes the five characters of the leading " AND ".
					filter = filter.Substring(5);
				}
				try
				{
					Dialog.Filter = filter;
				}
				catch (System.Exception ex)
				{
					Application.MessageBox(ex.Message);
				}
			}
		}


		private void HelpButtonClick(object sender, EventArgs e)
		{
			Application.ShowHelp(My.Resources.Resources.help_Model);
		}
		private void CancelButtonClick(object sender, EventArgs e)
		{
			Dialog.Close();
		}
		/// <summary>
		/// Runs SyncApply through the opener's Synchronize, and only when the opener is a Dialog.
		/// </summary>
		private void ApplyButtonClick(object sender, EventArgs e)
		{
			if (Dialog.Opener is Dialog)
			{
				((Dialog)Dialog.Opener).Synchronize(new SimpleEventHandler(SyncApply));
			}
		}

		/// <summary>
		/// Passes the opener and the current record's FID to ModelTableManager.ApplyModel, then
		/// closes this dialog; on the web it also refreshes the opener's web view.
		/// </summary>
		public void SyncApply()
		{
			if (Dialog.Opener is Dialog)
			{
				Dialog myOp = (Dialog)Dialog.Opener;
				Dialog myDlg = Dialog;
				if (myOp != null & Dialog.Record != null)
				{
					long fid = Dialog.Record.Fid();
					new ModelTableManager().ApplyModel(myOp, fid);
					myDlg.Close();
					if (Dialog.IsWeb)
					{
						myOp.Web.Refresh();
					}
				}
			}
		}

		/// <summary>
		/// Acts only once LicenseAvailable has found a model table. For each text or combo control
		/// other than FID and MODEL_NAME that the opener also has, it selects the opener's
		/// non-empty value in the matching combobox. _Initializing holds back ResetFilter
		/// meanwhile, so a single ResetFilter applies the combined filter at the end.
		/// </summary>
		public void InitComboBoxes()
		{
			if (_IsModelTable.HasValue)
			{
				if (_IsModelTable.Value)
				{
					_Initializing = true;
					if (Dialog.Opener is Dialog)
					{
						Dialog opener = (Dialog)Dialog.Opener;
						if (opener != null)
						{
							_applyButton.Enabled = true;
							foreach (Autodesk.Map.IM.Forms.DialogControls.Control ct in Dialog.Controls)
							{
								if (ct is Autodesk.Map.IM.Forms.DialogControls.TextBox | ct is Autodesk.Map.IM.Forms.DialogControls.ComboBox)
								{
									if (string.Compare(ct.Name, "FID", false) != 0 && string.Compare(ct.Name, "MODEL_NAME", false) != 0)
									{
										//set value from opener to filter controls
										if (opener.Controls.Contains(ct.Name))
										{
											Autodesk.Map.IM.Forms.DialogControls.Control ctr = opener.Controls.Item(ct.Name);
											if (string.Compare(ctr.Value, "", false) > 0)
											{
												ComboBox cmb = GetCombobox(ctr.Name);
												if (cmb != null)
												{
													cmb.Items.SelectedKey = ctr.Value;
												}
											}
										}
									}
								}
							}
						}
						_Initializing = false;
						ResetFilter();
					}
				}
			}
		}
	}
}
