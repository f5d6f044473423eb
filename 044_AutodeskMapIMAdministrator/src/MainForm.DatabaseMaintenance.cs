/*
 * Database maintenance commands for the administrator main form, each run as a job behind a modal
 * StatusForm. Each menu handler asks for confirmation, calls StateWorking, shows the status form
 * and calls StateReady in a finally block. Errors from the dialog go to HandleException first,
 * then to the exception dialog. The all-classes jobs walk Connection.FeatureClasses with one
 * progress step per class, and a DatabaseException on one class asks whether to go on with the
 * rest. The TB_UFID cleanup and restore jobs run inside a connection transaction that is committed
 * only once the user accepts the reported count.
 */
using System;
using System.Windows.Forms;

using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.ExceptionDialog;
using Dialog = Autodesk.Map.IM.ExceptionDialog.Dialog;

namespace Autodesk.Map.IM.Administrator
{
  using AreaTopology = Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology;
	public partial class MainForm : TBTreeForm
	{
		/// <summary>
		/// Rebuilds every spatial index in two passes. The first pass collects the IDs of topology
		/// and intersection error classes. The second drops each existing index and recreates it
		/// only for non-attribute classes that are not error classes and whose table exists.
		/// </summary>
		private void CreateOrReplaceAllSpatialIndicesBackground(IStatusDisplay form, params object[] parameters)
		{
			// add the error feature classes to a list, so no spatial index is created for them
			HashSet<long> errorClassList = new HashSet<long>();
			// Only area topologies have an error polygon class; other topology types add nothing
			// to the exclusion set.
			foreach (Autodesk.Map.IM.Data.Doc.Topologies.Topology aTopology in Connection.Topologies)
			{
				if (aTopology.Type == TopologyType.Area)
				{
					errorClassList.Add(((AreaTopology)aTopology).ErrorPolygonClass.ID);
				}
			}

			// Every intersection adds its error feature class, so intersection error classes also
			// stay without an index.
			foreach (Intersection anInter in Connection.Intersections)
			{
				errorClassList.Add(anInter.IntersectionErrorFeatureClass.ID);
			}

			foreach (FeatureClass aFeatureClass in Connection.FeatureClasses)
			{
				form.Status = String.Format(Resources.MainFormCreatingSpatialIndex, aFeatureClass.Caption);
				try
				{
					// The drop runs before the skip test, so an excluded class, such as an error
					// class, ends up with no spatial index at all rather than keeping an old one.
					if (aFeatureClass.ExistsSpatialIndex)
					{
						aFeatureClass.DropSpatialIndex();
					}

					if (aFeatureClass.Type != FeatureClassType.Attribute && !errorClassList.Contains(aFeatureClass.ID) && !aFeatureClass.TableDoesNotExist)
					{
						aFeatureClass.CreateSpatialIndex();
					}
				}
				catch (DatabaseException dbex)
				{
					string question;
					// A FeatureIsInvalidException whose message contains that table name gets the
					// _Clear variant of the question; every other database error gets the plain
					// question. Both embed the class caption and the error text.
					if (dbex is FeatureIsInvalidException &&
						dbex.Message.Contains("TB_VAL_RESULTS"))
					{
						question = string.Format(Properties.Resources.ContinueAfterFeatureClassFailureQuestion_Clear, aFeatureClass.Caption, dbex.Message);
					}
					else
					{
						question = string.Format(Properties.Resources.ContinueAfterFeatureClassFailureQuestion, aFeatureClass.Caption, dbex.Message);
					}

					// Answering No ends the whole job at this class; Yes moves on to the next
					// feature class. Exceptions other than DatabaseException are not caught here.
					DialogResult res = MessageBox.Show(question, ProductInfo.CurrentProductName, 
						MessageBoxButtons.YesNo, MessageBoxIcon.Question);

					if (DialogResult.No == res)
					{
						return;
					}
				}
				finally
				{
					// Stepping in finally advances the bar once per class, including on failure,
					// so the steps match the Maximum set by the caller even when classes are
					// skipped.
					form.PerformStep();
				}

				// stop the job when cancel was requested
				if (form.CancelRequested) return;
			}
		}

		/// <summary>
		/// Asks for confirmation, then drops the spatial index of every feature class through a
		/// stepped status form; nothing is recreated.
		/// </summary>
		private void miDropAllSpatialIndices_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(Resources.MainFormDropAllSpatialIndices, ProductInfo.CurrentProductName,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				StateWorking();
				try
				{
					StatusForm<object> aForm = new StatusForm<object>(DropAllSpatialIndicesBackground);
					aForm.CancelButtonEnabled = false;
					aForm.AbortThreadOnCancel = false;
					// The Maximum must equal the feature class count because the background job
					// calls PerformStep exactly once per class.
					aForm.Maximum = Connection.FeatureClasses.Count;
					aForm.ShowDialog();
				}
				catch (System.Exception ex)
				{
					// HandleException gets the first chance at the error, tagged with the menu
					// text; only when it returns false is the generic exception dialog shown.
					if (!ex.HandleException(Application, miDropAllSpatialIndices.Text))
						Dialog.ShowExceptionDialog(this, ex, false, true);
				}
				finally
				{
					StateReady();
				}
			}
		}

		/// <summary>
		/// Drops only indexes that exist, so classes without one just count as a progress step. A
		/// failure asks whether to continue with the remaining classes.
		/// </summary>
		private void DropAllSpatialIndicesBackground(IStatusDisplay form, params object[] parameters)
		{
			foreach (Autodesk.Map.IM.Data.FeatureClass aFeatureClass in Connection.FeatureClasses)
			{
				form.Status = String.Format(Resources.MainFormDroppingSpatialIndexOnFeatureClass, aFeatureClass.Caption);
				try
				{
					if (aFeatureClass.ExistsSpatialIndex)
					{
						aFeatureClass.DropSpatialIndex();
					}
				}
				catch (DatabaseException dbex)
				{
					DialogResult res = MessageBox.Show(String.Format(Resources.ContinueAfterFeatureClassFailureQuestion, aFeatureClass.Caption, dbex.Message), ProductInfo.CurrentProductName,
						MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (DialogResult.No == res)
						return;
				}
				finally
				{
					form.PerformStep();
				}
				// stop the job when cancel was requested
				if (form.CancelRequested) return;
			}
		}

		/// <summary>
		/// Same stepped-form pattern as the other all-classes commands, running the geometry
		/// rounding job.
		/// </summary>
		private void miRoundAllGeometries_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(Resources.MainFormRoundAllGeometries, ProductInfo.CurrentProductName,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				StateWorking();
				try
				{
					StatusForm<object> aForm = new StatusForm<object>(RoundAllGeometriesBackground);
					aForm.CancelButtonEnabled = false;
					aForm.AbortThreadOnCancel = false;
					aForm.Maximum = Connection.FeatureClasses.Count;
					aForm.ShowDialog();
				}
				catch (System.Exception ex)
				{
					if (!ex.HandleException(Application, miRoundAllGeometries.Text))
						Dialog.ShowExceptionDialog(this, ex, false, true);
				}
				finally
				{
					StateReady();
				}
			}
		}

		/// <summary>
		/// Rounds geometries class by class. Classes with no geometry attribute, or where the user
		/// lacks both update and insert rights, are skipped silently but still counted as a step.
		/// </summary>
		private void RoundAllGeometriesBackground(IStatusDisplay form, params object[] parameters)
		{
			foreach (Autodesk.Map.IM.Data.FeatureClass aFeatureClass in Connection.FeatureClasses)
			{
				form.Status = String.Format(Resources.MainFormRoundingGeometriesOnFeatureClass, aFeatureClass.Caption);
				try
				{
					// IsDatabaseOperationAllowed is reached through the Table cast; the geometry
					// test comes first, so attribute-only classes never get a privilege check.
					if (aFeatureClass.Attributes.Geometry != null && ((Table)aFeatureClass).IsDatabaseOperationAllowed(PrivilegeType.Update, PrivilegeType.Insert))
					{
						aFeatureClass.RoundGeometry();
					}
				}
				catch (DatabaseException dbex)
				{
					DialogResult res = MessageBox.Show(String.Format(Resources.ContinueAfterFeatureClassFailureQuestion, aFeatureClass.Caption, dbex.Message), ProductInfo.CurrentProductName,
								MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (DialogResult.No == res)
						return;
				}
				finally
				{
					form.PerformStep();
				}
				// stop the job when cancel was requested
				if (form.CancelRequested) return;
			}
		}

		/// <summary>
		/// Confirms, then regenerates the triggers of all feature classes with one progress step
		/// each.
		/// </summary>
		private void miCreateOrReplaceAllTriggers_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(Resources.MainFormCreateReplaceTriggers, ProductInfo.CurrentProductName,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				StateWorking();
				try
				{
					StatusForm<object> aForm = new StatusForm<object>(CreateOrReplaceAllTriggersBackground);
					aForm.CancelButtonEnabled = false;
					aForm.AbortThreadOnCancel = false;
					aForm.Maximum = Connection.FeatureClasses.Count;
					aForm.ShowDialog();
				}
				catch (System.Exception ex)
				{
					if (!ex.HandleException(Application, miCreateOrReplaceAllTriggers.Text))
						Dialog.ShowExceptionDialog(this, ex, false, true);
				}
				finally
				{
					StateReady();
				}
			}
		}

		/// <summary>
		/// Unlike the index and rounding jobs, every feature class gets CreateOrReplaceTriggers
		/// here; no type, privilege or existence filter applies.
		/// </summary>
		private void CreateOrReplaceAllTriggersBackground(IStatusDisplay form, params object[] parameters)
		{
			foreach (Autodesk.Map.IM.Data.FeatureClass aFeatureClass in Connection.FeatureClasses)
			{
				form.Status = String.Format(Resources.MainFormCreatingTriggers, aFeatureClass.Caption);

				try
				{
					aFeatureClass.CreateOrReplaceTriggers();
				}
				catch (DatabaseException dbex)
				{
					DialogResult res = MessageBox.Show(String.Format(Resources.ContinueAfterFeatureClassFailureQuestion, aFeatureClass.Caption, dbex.Message), ProductInfo.CurrentProductName,
						MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (DialogResult.No == res)
						return;
				}
				finally
				{
					form.PerformStep();
				}
				// stop the job when cancel was requested
				if (form.CancelRequested) return;
			}
		}

		/// <summary>
		/// Uses a continuous status form, because a single Cleanup call reports no per-class
		/// progress.
		/// </summary>
		private void miCleanupUFID_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(Resources.MainFormCleanupEntriesInTBUFid, ProductInfo.CurrentProductName,
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				try
				{
					StateWorking();
					StatusForm<object> form = StatusForm<object>.CreateContinuousForm(CleanupUfidBackground);
					form.Status = Resources.MainFormCleaningUpTBUFid;
					form.ShowDialog();
				}
				catch (System.Exception ex)
				{
					if (!ex.HandleException(Application, miCleanupUFID.Text))
						Dialog.ShowExceptionDialog(this, ex, false, true);
				}
				finally
				{
					StateReady();
				}
			}
		}

		/// <summary>
		/// Runs the TB_UFID cleanup in its own transaction and decides commit or rollback in
		/// finally. With 0 removed it commits silently. With, say, 5 removed it shows "5" followed
		/// by the resource text and commits on Yes, rolls back on No. If Cleanup threw, it rolls
		/// back.
		/// </summary>
		private void CleanupUfidBackground(IStatusDisplay form, params object[] parameters)
		{
			using (Transaction aTransaction = Connection.BeginTransaction())
			{
				// -1 marks that Cleanup never returned a count, which the finally block treats as
				// a reason to roll back.
				int cleaned = -1;
				try
				{
					// execute the action
					cleaned = Connection.UFID.Cleanup();
				}
				catch (System.Exception ex)
				{
					// A handled exception leaves cleaned at -1 and the job ends quietly after
					// rollback; an unhandled one is rethrown after the finally block has rolled
					// back.
					if (!ex.HandleException(Application, miCleanupUFID.Text))
						throw;
				}
				finally
				{
					// inform about result and let the user commit
					try
					{
						if (cleaned >= 0)
						{
							// Short-circuit: a count of 0 commits without showing the prompt.
							if (cleaned == 0 || MessageBox.Show(
								cleaned + String.Format(Resources.MainFormEntriesRemovedFromTBUFid, Environment.NewLine, Environment.NewLine), Resources.MainFormFinished,
								MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
							{
								aTransaction.Commit();
							}
							else
							{
								aTransaction.Rollback();
							}
						}
						else
						{
							aTransaction.Rollback();
						}
					}
					catch (System.Exception)
					{
						// If the prompt, Commit or Rollback itself throws, a rollback is attempted
						// before the error is passed on.
						aTransaction.Rollback();
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Restores missing TB_UFID entries for all classes inside one transaction opened here,
		/// around the dialog. The background job reports its total through a shared container, and
		/// the user confirms before Commit.
		/// </summary>
		private void miRestoreUFID_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(String.Format(Resources.MainFormRestoreMissingEntriesInTBUFid, Environment.NewLine, Environment.NewLine),
				ProductInfo.CurrentProductName,
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				using (Transaction aTransaction = Connection.BeginTransaction())
				{
					StateWorking();
					// Set to true once the try block has already committed or rolled back; when
					// false, the finally block rolls back, which covers any exception thrown
					// before that decision.
					bool commit = false;
					try
					{
						StatusForm<object> form = new StatusForm<object>(RestoreUfidBackground);
						form.Maximum = Connection.FeatureClasses.Count;

						// The container is the only channel back from the job: it arrives as
						// parameters[0] and the job writes the total into O.
						ObjectContainer restored = new ObjectContainer();
						form.SetParameters(new object[] { restored });

						form.ShowDialog();

						int restoredCount = (int)restored.O;

						// As in cleanup, 0 restored entries commits without asking; otherwise the
						// count is shown and No rolls back.
						if (restoredCount == 0 ||
							MessageBox.Show(
								String.Format(Resources.MainFormRestoredEntriesInTBUFid, restoredCount, Environment.NewLine, Environment.NewLine),
								Resources.MainFormFinished,
								MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
						{
							aTransaction.Commit();
						}
						else
						{
							aTransaction.Rollback();
						}

						commit = true;
					}
					catch (System.Exception ex)
					{
						if (!ex.HandleException(Application, miRestoreUFID.Text))
							Dialog.ShowExceptionDialog(this, ex, false, true);
					}
					finally
					{
						if (!commit)
						{
							aTransaction.Rollback();
						}

						StateReady();
					}
				}
			}
		}

		/// <summary>
		/// Adds up the per-class counts from UFID.Restore. For example, classes returning 3, 0 and
		/// 2 store 5. There is no cancel check in this loop.
		/// </summary>
		private void RestoreUfidBackground(IStatusDisplay form, params object[] parameters)
		{
			ObjectContainer restored = (ObjectContainer)parameters[0];
			int restoredCount = 0;

			foreach (Autodesk.Map.IM.Data.FeatureClass aFeatureClass in Connection.FeatureClasses)
			{
				form.Status = String.Format(Resources.MainFormRestoringFeatureClass, aFeatureClass.Caption);
				try
				{
					restoredCount += Connection.UFID.Restore(aFeatureClass);
				}
				catch (DatabaseException dbex)
				{
					DialogResult res = MessageBox.Show(String.Format(Resources.ContinueAfterFeatureClassFailureQuestion, aFeatureClass.Caption, dbex.Message), ProductInfo.CurrentProductName,
						MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					// break rather than return, so the total restored so far is still written to
					// the container below.
					if (DialogResult.No == res)
						break;
				}
				finally
				{
					form.PerformStep();
				}
			}

			// Always reached after the loop, including after an early break, so the caller can
			// unbox O as an int.
			restored.O = restoredCount;
		}

		/// <summary>
		/// Runs Connection.SpatialDataForSystemTables as a single continuous job through
		/// GenericBackgroundJob, bound to this form.
		/// </summary>
		private void miSpatialSystemTables_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(String.Format(Resources.MainFormInsertMissingEntries, Environment.NewLine), ProductInfo.CurrentProductName,
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				try
				{
					StateWorking();

					StatusForm<object> form = StatusForm<object>.CreateContinuousForm((new GenericBackgroundJob(Connection.SpatialDataForSystemTables, this).BackgroundJob));
					form.Status = Resources.MainFormCheckingSpatialConfiguration;
					form.ShowDialog();
				}
				catch (System.Exception ex)
				{
					if (!ex.HandleException(Application, miSpatialSystemTables.Text))
						Dialog.ShowExceptionDialog(this, ex, false, true);
				}
				finally
				{
					StateReady();
				}
			}
		}

		/// <summary>
		/// Confirms, then inserts or updates spatial metadata for every feature class through a
		/// stepped status form.
		/// </summary>
		private void miInsertOrUpdateSdoGeomMetaData_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(Resources.MainFormInsertUpdateMissingEntries, ProductInfo.CurrentProductName,
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				StateWorking();
				try
				{
					StatusForm<object> aForm = new StatusForm<object>(InsertOrUpdateSdoGeomMetaDataBackground);
					aForm.CancelButtonEnabled = false;
					aForm.AbortThreadOnCancel = false;
					aForm.Maximum = Connection.FeatureClasses.Count;
					aForm.ShowDialog();
				}
				catch (System.Exception ex)
				{
					if (!ex.HandleException(Application, miInsertOrUpdateSdoGeomMetaData.Text))
						Dialog.ShowExceptionDialog(this, ex, false, true);
				}
				finally
				{
					StateReady();
				}
			}
		}

		/// <summary>
		/// One metadata call per non-attribute class. Each failure asks whether to continue, and
		/// every class, skipped or not, takes one progress step.
		/// </summary>
		private void InsertOrUpdateSdoGeomMetaDataBackground(IStatusDisplay form, params object[] parameters)
		{
			foreach (Autodesk.Map.IM.Data.FeatureClass aFeatureClass in Connection.FeatureClasses)
			{
				form.Status = String.Format(Resources.CheckingFeatureClass, aFeatureClass.Caption);
				try
				{
					// Tables get no spatial metadata, which matches the types
					// skipped when indexes are created.
					if (aFeatureClass.Type != FeatureClassType.Attribute)
					{
						aFeatureClass.InsertOrUpdateSpatialMetaData();
					}
				}
				catch (DatabaseException dbex)
				{
					DialogResult res = MessageBox.Show(String.Format(Resources.ContinueAfterFeatureClassFailureQuestion, aFeatureClass.Caption, dbex.Message), ProductInfo.CurrentProductName,
						MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (DialogResult.No == res)
						return;
				}
				finally
				{
					form.PerformStep();
				}
				// stop the job when cancel was requested
				if (form.CancelRequested) return;
			}
		}

		/// <summary>
		/// Works on the feature class attached to the selected tree node. The as cast yields null
		/// for other node types, and then nothing is shown.
		/// </summary>
		private void miCreateOrReplaceSpatialIndexInFeatureClass_Click(object sender, EventArgs e)
		{
			Autodesk.Map.IM.Data.FeatureClass aFeatureClass = TbtTreeView.SelectedNode.Tag as Autodesk.Map.IM.Data.FeatureClass;

			if (aFeatureClass != null && MessageBox.Show(String.Format(Resources.MainFormRecreateSpatialIndexInFeatureClass, aFeatureClass.Caption), ProductInfo.CurrentProductName,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				try
				{
					StateWorking();
					StatusForm<object> form = StatusForm<object>.CreateContinuousForm(CreateOrReplaceSpatialIndexInFcBackground);
					form.Status = Resources.MainFormRecreatingSpatialIndex;
					// The class is handed to the job through SetParameters and read back as
					// parameters[0].
					form.SetParameters(aFeatureClass);
					form.ShowDialog();
				}
				catch (System.Exception ex)
				{
					if (!ex.HandleException(Application, miCreateOrReplaceSpatialIndexInFeatureClass.Text))
						Dialog.ShowExceptionDialog(this, ex, false, true);
				}
				finally
				{
					StateReady();
				}
			}
		}

		/// <summary>
		/// Drops the class's index first, then returns without recreating it if the class is an
		/// area topology's error polygon class. Here only area topologies are checked, not
		/// intersections. Attribute classes and classes without a table also end with no index.
		/// </summary>
		private void CreateOrReplaceSpatialIndexInFcBackground(IStatusDisplay form, params object[] parameters)
		{
			Autodesk.Map.IM.Data.FeatureClass aFeatureClass = (Autodesk.Map.IM.Data.FeatureClass)parameters[0];

			if (aFeatureClass.ExistsSpatialIndex)
			{
				aFeatureClass.DropSpatialIndex();
			}

			foreach (Autodesk.Map.IM.Data.Doc.Topologies.Topology aTopology in Connection.Topologies)
			{
				if (aTopology.Type == TopologyType.Area && ((AreaTopology)aTopology).ErrorPolygonClass.ID == aFeatureClass.ID)
				{
					return;
				}
			}

			if (aFeatureClass.Type != FeatureClassType.Attribute && !aFeatureClass.TableDoesNotExist)
			{
				aFeatureClass.CreateSpatialIndex();
			}
		}


		/// <summary>
		/// Offered only when the selected feature class currently has a spatial index; the drop
		/// runs as a continuous job wrapping DropSpatialIndex.
		/// </summary>
		private void miDropSpatialIndexInFeatureClass_Click(object sender, EventArgs e)
		{
			Autodesk.Map.IM.Data.FeatureClass aFeatureClass = TbtTreeView.SelectedNode.Tag as Autodesk.Map.IM.Data.FeatureClass;
			if (aFeatureClass != null && aFeatureClass.ExistsSpatialIndex && MessageBox.Show(String.Format(Resources.MainFormDropSpatialIndexInFeatureClass, aFeatureClass.Caption), ProductInfo.CurrentProductName,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				try
				{
					StateWorking();

					StatusForm<object> form = StatusForm<object>.CreateContinuousForm((new GenericBackgroundJob(aFeatureClass.DropSpatialIndex, this).BackgroundJob));
					form.Status = String.Format(Resources.MainFormDroppingSpatialIndex);
					form.ShowDialog();
				}
				catch (System.Exception ex)
				{
					if (!ex.HandleException(Application, miDropSpatialIndexInFeatureClass.Text))
						Dialog.ShowExceptionDialog(this, ex, false, true);
				}
				finally
				{
					StateReady();
				}
			}
		}

		/// <summary>
		/// Rounds the geometries of the selected feature class in a continuous job, with the class
		/// passed as the job parameter.
		/// </summary>
		private void miRoundGeometries_Click(object sender, EventArgs e)
		{
			Autodesk.Map.IM.Data.FeatureClass aFeatureClass = TbtTreeView.SelectedNode.Tag as Autodesk.Map.IM.Data.FeatureClass;
			if (aFeatureClass != null && MessageBox.Show(String.Format(Resources.MainFormRoundGeometryOnFeatureClass, aFeatureClass.Caption), ProductInfo.CurrentProductName,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				try
				{
					StateWorking();
					StatusForm<object> form = StatusForm<object>.CreateContinuousForm(RoundGeometryOnFcBackground);
					form.Status = String.Format(Resources.MainFormRoundingGeometriesOnFeatureClass, aFeatureClass.Caption);
					form.SetParameters(aFeatureClass);
					form.ShowDialog();
				}
				catch (System.Exception ex)
				{
					if (!ex.HandleException(Application, miRoundGeometries.Text))
						Dialog.ShowExceptionDialog(this, ex, false, true);
				}
				finally
				{
					StateReady();
				}
			}
		}

		/// <summary>
		/// Static because it uses only the class passed in parameters[0]. It applies the same
		/// geometry and privilege test as the all-classes job, and does nothing when that test
		/// fails.
		/// </summary>
		private static void RoundGeometryOnFcBackground(IStatusDisplay form, params object[] parameters)
		{
			Autodesk.Map.IM.Data.FeatureClass aFeatureClass = (Autodesk.Map.IM.Data.FeatureClass)parameters[0];

			if (aFeatureClass.Attributes.Geometry != null && ((Table)aFeatureClass).IsDatabaseOperationAllowed(PrivilegeType.Update, PrivilegeType.Insert))
			{
				aFeatureClass.RoundGeometry();
			}
		}

		/// <summary>
		/// Recreates the triggers of the selected feature class only, wrapping
		/// CreateOrReplaceTriggers in a GenericBackgroundJob run by a continuous form.
		/// </summary>
		private void miCreateOrReplaceTriggersInFeatureClass_Click(object sender, EventArgs e)
		{
			Autodesk.Map.IM.Data.FeatureClass aFeatureClass = TbtTreeView.SelectedNode.Tag as Autodesk.Map.IM.Data.FeatureClass;
			if (aFeatureClass != null && MessageBox.Show(String.Format(Resources.MainFormCreateReplaceAllTriggers, aFeatureClass.Caption), ProductInfo.CurrentProductName,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				try
				{
					StateWorking();

					StatusForm<object> form = StatusForm<object>.CreateContinuousForm((new GenericBackgroundJob(aFeatureClass.CreateOrReplaceTriggers, this).BackgroundJob));
					form.Status = String.Format(Resources.MainFormCreatingOrReplacingTBTriggers);
					form.ShowDialog();
				}
				catch (System.Exception ex)
				{
					if (!ex.HandleException(Application, miCreateOrReplaceTriggersInFeatureClass.Text))
						Dialog.ShowExceptionDialog(this, ex, false, true);
				}
				finally
				{
					StateReady();
				}
			}
		}
	}
}
