/*
 * Creates, drops, clears and initializes area topologies that build polygons and islands from a
 * line feature class and a point centroid feature class. Creation checks the inputs, builds five
 * support classes (polygon, island, error polygon, centroid mapping and edge), registers the
 * topology and attaches feature rules, and undoes all of it if any step fails. Initialization
 * reads lines and centroids into an in-memory store, analyses how lines connect, traces faces, and
 * assigns islands and centroids to polygons. It then empties the support classes, writes the
 * results back in bulk and brings job versions up to date. All work runs on the connection given
 * to the constructor plus a DirectDbOperations instance that is created lazily and released by
 * Dispose.
 */
namespace Autodesk.Map.IM.AreaTopology
{
	using Autodesk.Map.IM.AreaTopology.Analysis;
	using Autodesk.Map.IM.AreaTopology.Initialization;
	using Autodesk.Map.IM.AreaTopology.OnlineMode;
	using Autodesk.Map.IM.AreaTopology.Writer;
	using Autodesk.Map.IM.Data.Doc.Topologies;
	using Autodesk.Map.IM.Data.MetaData;
	using Exception;
	using Events;
	using System;
	using System.Threading;
	using System.Collections.Generic;
	using System.Globalization;
	using Tools.Validation;
	using Autodesk.Map.IM.Data;
	using Tracing;
	using Autodesk.Map.IM.Data.DataValidation;
	using Autodesk.Map.IM.Data.DAL;
	using Autodesk.Map.IM.Data.DAL.Schema;
	using Autodesk.Map.IM.Data.UnitSupport;
	using Autodesk.Map.IM.Data.Util;
	using Autodesk.Map.IM.Data.Jobs3;
	using PlaneGeometry;
	using Collections.Generic;
	using Attribute = Autodesk.Map.IM.Data.Attribute;
	using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
	using FidGetter = Autodesk.Map.IM.Data.DAL.FidGetter;

	/// <summary>
	/// This class provides maintainance operations for the topology.
	/// </summary>
	public class Maintainance : IDisposable
	{
		/// <summary>
		/// Created on first use of the Direct property and disposed by Dispose; the initialization
		/// code also reads this field directly, at a point after Direct has already been used.
		/// </summary>
		private DirectDbOperations direct;
		/// <summary>
		/// The connection every operation works on; Dispose does not release it.
		/// </summary>
		private TBConnection connection;
		/// <summary>
		/// Names of the support classes being created; it is non-null only while CreateTopology's
		/// creation block runs, which is when FeatureClasses_JobEnableStateChanging reads it.
		/// </summary>
		private List<string> supportFcNames;

		/// <summary>
		/// Assembly and class that are combined with a rule name to look up rule definitions in
		/// LoadRuleDefsLine and LoadRuleDefsCentroid.
		/// </summary>
		private const string RulesAssembly = "Autodesk.Map.IM.AreaTopology.FeatureRules.dll";
		private const string RulesClass = "Autodesk.Map.IM.AreaTopology.FeatureRules.AreaTopologyRules";

		/// <summary>
		/// Creates a Maintainance instance that creates topologies on the given connection.
		/// </summary>
		/// <param name="connection">The connection on which all work will be performed.</param>
		public Maintainance(TBConnection connection)
		{
			// Only stores the connection; no database work happens until a method is called.
			this.connection = connection;
		}

		#region Direct

		/// <summary>
		/// Lazy accessor: creates DirectDbOperations for the connection on the first call and
		/// returns the stored instance on later calls.
		/// </summary>
		private DirectDbOperations Direct
		{
			get
			{
				if (this.direct == null)
				{
					DirectDbOperations instance = null;
					try
					{
						instance = DirectDbOperations.Create(connection);
						// Stores the new instance only if the field is still null. If it is
						// stored, instance is set to null so the finally block keeps it. If
						// another thread stored one first, the finally block disposes this extra
						// one. If Create throws, instance stays null and nothing is disposed.
						if (Interlocked.CompareExchange(ref this.direct, instance, null) == null)
							instance = null;
					}
					finally
					{
						if (instance != null)
							instance.Dispose();
					}
				}
				// Returns whichever instance ended up in the field, which may be one another
				// thread created.
				return this.direct;
			}
		}

		#endregion Direct

		#region IDisposable

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			// Only the lazily created DirectDbOperations is released, and only when disposing is
			// true; if Direct was never used, the field is null and the null-conditional call does
			// nothing.
			if (disposing)
				direct?.Dispose();
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		#endregion IDisposable

		#region public methods

		/// <summary>
		/// Creates a topology with the given name between the given line and centroid FeatureClasses.<br/>
		/// The given FeatureClasses have to have their JobEnable state set to the value the new topology should have for them.
		/// </summary>
		/// <param name="topologyName">The name of the new topology.</param>
		/// <param name="lineFc">The FeatureClass containing the lines to be read in.</param>
		/// <param name="centroidFc">The FeatureClass containing the centroids to be read in.</param>
		/// <param name="arcLinearize">The arc linearize distance to work with.</param>
		/// <param name="areaModificationTolerance">The tolerance for checking modifications to polygons.</param>
		/// <param name="sqlStatementLine">The SQL statement the features of the line FeatureClass have to fulfil in order to be part of this topology.</param>
		/// <param name="sqlStatementCentroid">The SQL statement the features of the centroid FeatureClass have to fulfil in order to be part of this topology.</param>
		/// <returns>The newly created topology.</returns>
		public AreaTopology CreateTopology(string topologyName, FeatureClass lineFc, FeatureClass centroidFc, double arcLinearize, double areaModificationTolerance, string sqlStatementLine, string sqlStatementCentroid)
		{
			// Passes a null caption, which the full overload replaces with the topology name.
			return CreateTopology(topologyName, null, lineFc, centroidFc, arcLinearize, areaModificationTolerance, sqlStatementLine, sqlStatementCentroid);
		}

		/// <summary>
		/// Creates a topology with the given name between the given line and centroid FeatureClasses.<br/>
		/// The given FeatureClasses have to have their JobEnable state set to the value the new topology should have for them.
		/// </summary>
		/// <param name="topologyName">The name of the new topology.</param>
		/// <param name="caption">The caption of the new topology.</param>
		/// <param name="lineFc">The FeatureClass containing the lines to be read in.</param>
		/// <param name="centroidFc">The FeatureClass containing the centroids to be read in.</param>
		/// <param name="arcLinearize">The arc linearize distance to work with.</param>
		/// <param name="areaModificationTolerance">The tolerance for checking modifications to polygons.</param>
		/// <param name="sqlStatementLine">The SQL statement the features of the line FeatureClass have to fulfil in order to be part of this topology.</param>
		/// <param name="sqlStatementCentroid">The SQL statement the features of the centroid FeatureClass have to fulfil in order to be part of this topology.</param>
		/// <returns>The newly created topology.</returns>
		public AreaTopology CreateTopology(string topologyName, string caption, FeatureClass lineFc, FeatureClass centroidFc, double arcLinearize, double areaModificationTolerance, string sqlStatementLine, string sqlStatementCentroid)
		{
			#region name checks
			TBConnection tbc = this.connection;
			if (topologyName == null)
				throw new ArgumentNullException(nameof(topologyName));
			ValidationExceptions vexpt;
			// The name is checked against the topology naming rules before any other check; the
			// collected validation exceptions are not inspected here.
			ValidationFactory.Instance.Validate(topologyName, ValidationTarget.Topology, true, out vexpt);

			// A null or empty caption falls back to the topology name, so every support class
			// caption below is built on a non-empty base.
			if (string.IsNullOrEmpty(caption))
				caption = topologyName;
			#endregion
			// Preconditions, all checked before any database change: the name is unused, the line
			// class is LineString and the centroid class is Point, both have an equal coordinate
			// system and the same job-enabled state, and both tolerances are non-negative.
			if (tbc.Topologies[topologyName] != null)
				throw new TopologyAlreadyExistsException(topologyName);
			if (lineFc.Type != FeatureClassType.LineString)
				throw new InvalidTopologyDefinitionException();
			if (centroidFc.Type != FeatureClassType.Point)
				throw new InvalidTopologyDefinitionException();
			if (!EqualityComparers.EquatableEqualityComparer<Graphic.ICsDescription>.Instance.Equals(lineFc.SDOCoordinateSystem, centroidFc.SDOCoordinateSystem))
				throw new InvalidTopologyDefinitionException();
			if (lineFc.IsJobEnabled != centroidFc.IsJobEnabled)
				throw new InvalidTopologyDefinitionException();
			// The comparison is negated so that NaN is rejected as well: for NaN, arcLinearize >=
			// 0 is false and the exception is thrown, exactly as for a negative value.
			if (!(arcLinearize >= 0))
				throw new InvalidTopologyDefinitionException();
			if (!(areaModificationTolerance >= 0))
				throw new InvalidTopologyDefinitionException();

			#region FeatureClass creation and Topology creation
			// Each support class name is the topology name plus a fixed suffix, for example
			// "PARCEL" becomes "PARCEL_TSUR". Every name must still be free; because nothing has
			// been created yet, a clash stops the method with no cleanup needed.
			string polyonClassName = CreateFeatureClassName(topologyName, "_TSUR");
			if (tbc.FeatureClasses[polyonClassName] != null)
				throw new FeatureClassAlreadyExistsException(polyonClassName);

			string islandClassName = CreateFeatureClassName(topologyName, "_TISL");
			if (tbc.FeatureClasses[islandClassName] != null)
				throw new FeatureClassAlreadyExistsException(islandClassName);

			string errorClassName = CreateFeatureClassName(topologyName, "_TSER");
			if (tbc.FeatureClasses[errorClassName] != null)
				throw new FeatureClassAlreadyExistsException(errorClassName);

			string centroidmappingClassName = CreateFeatureClassName(topologyName, "_TCEN");
			if (tbc.FeatureClasses[centroidmappingClassName] != null)
				throw new FeatureClassAlreadyExistsException(centroidmappingClassName);

			string edgeClassName = CreateFeatureClassName(topologyName, "_TEDG");
			if (tbc.FeatureClasses[edgeClassName] != null)
				throw new FeatureClassAlreadyExistsException(edgeClassName);

			// Captions combine the topology caption with a localized suffix, shortened by
			// CreateFeatureClassCaption until the caption attribute accepts the result.
			string polygonClassCaption = CreateFeatureClassCaption(caption, Properties.Resources.CaptionSuffixPolygon);
			string islandClassCaption = CreateFeatureClassCaption(caption, Properties.Resources.CaptionSuffixIsland);
			string errorClassCaption = CreateFeatureClassCaption(caption, Properties.Resources.CaptionSuffixError);
			string centroidmappingClassCaption = CreateFeatureClassCaption(caption, Properties.Resources.CentroidMapping);
			string edgeClassCaption = CreateFeatureClassCaption(caption, Properties.Resources.CaptionSuffixEdge);
			// These flags record whether another area topology already uses the same line or
			// centroid class; if so, the rollback leaves that class's rules in place.
			bool foundTopoOnLineClass = false;
			bool foundTopoOnCentroidClass = false;

			foreach (Topology topology in tbc.Topologies)
			{
				if (topology is AreaTopology topo)
				{
					if (lineFc.Equals(topo.LineClass))
						foundTopoOnLineClass = true;
					if (centroidFc.Equals(topo.CentroidClass))
						foundTopoOnCentroidClass = true;
				}
			}

			// Names of the support classes created so far, so the rollback drops only what this
			// call created.
			List<string> fccreated = new List<string>();
			AreaTopology newTopology = null;
			// Rule definitions are loaded before the try block, so a missing definition throws
			// before any class is created.
			RuleDef[] ruleDefLine = LoadRuleDefsLine(tbc);
			RuleDef[] ruleDefCentroid = LoadRuleDefsCentroid(tbc);

			try
			{
				FeatureClass polygonClass;
				FeatureClass islandClass;
				FeatureClass errorClass;
				FeatureClass centroidmappingClass;
				FeatureClass edgeClass;
				try
				{
					// While the five classes are being created, the handler forces pessimistic
					// locking on any of them that gets job enabled. The finally block unsubscribes
					// the handler and clears the name list even when creation fails.
					supportFcNames = new List<string>();
					supportFcNames.Add(polyonClassName);
					supportFcNames.Add(islandClassName);
					supportFcNames.Add(errorClassName);
					supportFcNames.Add(centroidmappingClassName);
					supportFcNames.Add(edgeClassName);
					connection.FeatureClasses.JobEnableStateChanging += FeatureClasses_JobEnableStateChanging;
					// The polygon class is created first because the island, error, mapping and
					// edge classes refer to it.
					polygonClass = CreatePolygonClass(polyonClassName, tbc, centroidFc, lineFc, polygonClassCaption);
					fccreated.Add(polygonClass.Name);
					islandClass = CreateIslandClass(islandClassName, tbc, polygonClass, lineFc, islandClassCaption);
					fccreated.Add(islandClass.Name);
					errorClass = CreateErrorClass(errorClassName, tbc, polygonClass, errorClassCaption);
					fccreated.Add(errorClass.Name);
					centroidmappingClass = CreateCentroidMappingClass(centroidmappingClassName, tbc, centroidFc, polygonClass, centroidmappingClassCaption);
					fccreated.Add(centroidmappingClass.Name);

					edgeClass = CreateEdgeClass(edgeClassName, tbc, lineFc, polygonClass, edgeClassCaption);
					fccreated.Add(edgeClass.Name);
				}
				finally
				{
					connection.FeatureClasses.JobEnableStateChanging -= FeatureClasses_JobEnableStateChanging;
					supportFcNames = null;
				}

				// The line and centroid classes were checked to have the same job-enabled state,
				// so testing the line class decides for both. Each created class that is not yet
				// job enabled is then job enabled with pessimistic locking.
				if (lineFc.IsJobEnabled)
				{
					foreach (string fcname in fccreated)
					{
						FeatureClass fc = tbc.FeatureClasses[fcname];
						if (!fc.IsJobEnabled)
							fc.JobEnable(FeatureLockingType.PessimisticLocking);
					}
				}

				#region Topology
				// The topology starts uninitialized, with its spatial tolerance taken from the
				// line class; InitializeTopology fills it with data later.
				newTopology = new AreaTopology(tbc);
				newTopology.Name = topologyName;
				newTopology.Caption = caption;
				newTopology.ArcLinearize = arcLinearize;
				newTopology.AreaModificationTolerance = areaModificationTolerance;
				newTopology.SpatialTolerance = lineFc.SDOTolerance;
				newTopology.Initialized = false;

				// The definitions link the topology to its two defining classes, each with its SQL
				// filter, and to each of the five support classes by ID.
				TopologyDef topologyDef = new TopologyDef(lineFc.ID, TopologyDef.DefTypeEnum.Line);
				topologyDef.AddSqlStatement = sqlStatementLine;
				newTopology.TopologyDefs.Add(topologyDef);
				topologyDef = new TopologyDef(centroidFc.ID, TopologyDef.DefTypeEnum.Centroid);
				topologyDef.AddSqlStatement = sqlStatementCentroid;
				newTopology.TopologyDefs.Add(topologyDef);
				newTopology.TopologyDefs.Add(new TopologyDef(edgeClass.ID, TopologyDef.DefTypeEnum.Edge));
				newTopology.TopologyDefs.Add(new TopologyDef(centroidmappingClass.ID, TopologyDef.DefTypeEnum.CentroidMapping));
				newTopology.TopologyDefs.Add(new TopologyDef(polygonClass.ID, TopologyDef.DefTypeEnum.Polygon));
				newTopology.TopologyDefs.Add(new TopologyDef(errorClass.ID, TopologyDef.DefTypeEnum.ErrorPolygon));
				newTopology.TopologyDefs.Add(new TopologyDef(islandClass.ID, TopologyDef.DefTypeEnum.Island));

				tbc.Topologies.Add(newTopology);
				#endregion

				#region FeatureRules
				// Attaches the five line rules to the line class and the five centroid rules to
				// the centroid class as rule bases.
				AddRules(lineFc, ruleDefLine, tbc);
				AddRules(centroidFc, ruleDefCentroid, tbc);

				// Adds the rule definition with ID 23 to the polygon class with the single
				// parameter "0".
				tbc.RuleBases.Add(tbc.RuleDefs[23L], polygonClass, new[] { "0" });

				// Rule bases with definition ID 25 are first collected across all created classes
				// and removed afterwards, so the rule base lists are not changed while they are
				// being enumerated.
				List<RuleBase> resetRules = new List<RuleBase>();
				foreach (string fcName in fccreated)
					foreach (RuleBase rule in tbc.RuleBases[tbc.FeatureClasses[fcName]])
						if (rule.RuleDefId == 25L)
							resetRules.Add(rule);
				foreach (RuleBase rule in resetRules)
					tbc.RuleBases.Remove(rule);
				#endregion

				// Triggers on the polygon class are created or replaced as the last step; a
				// failure here, as at any earlier step, runs the rollback.
				polygonClass.CreateOrReplaceTriggers();
			}
			catch (System.Exception)
			{
				// Rollback: rules are removed from a defining class only if no other area topology
				// uses it. The topology entry is removed if it was added to a collection. Every
				// support class created so far is removed, and then the original exception is
				// rethrown.
				if (!foundTopoOnCentroidClass)
					RemoveRules(centroidFc, ruleDefCentroid, tbc);
				if (!foundTopoOnLineClass)
					RemoveRules(lineFc, ruleDefLine, tbc);
				if (newTopology != null && newTopology.Collection != null)
					((MetaDataEntry)newTopology).Remove();
				foreach (string fcName in fccreated)
				{
					FeatureClass fc = tbc.FeatureClasses[fcName];
					if (fc != null)
						tbc.FeatureClasses.Remove(fc);
				}
				throw;
			}
			finally
			{
				// Meta tables are reloaded on both success and failure, so the connection's cached
				// metadata matches the database.
				tbc.LoadMetaTables(false);
			}
			#endregion // FeatureClass creation and Topology creation

			// The result is read back by ID from the reloaded topology list instead of returning
			// the local object.
			return (AreaTopology)tbc.Topologies[newTopology.ID];
		}

		/// <summary>
		/// Builds the name by simple concatenation and checks it as a feature class name; the
		/// validator decides whether the name is acceptable.
		/// </summary>
		private string CreateFeatureClassName(string topologyName, string suffix)
		{
			string fcName;
			fcName = topologyName + suffix;

			ValidationExceptions expt;
			ValidationFactory.Instance.Validate(fcName, ValidationTarget.FeatureClass, true, out expt);
			return fcName;
		}

		private string CreateFeatureClassCaption(string topologyCaption, string suffix)
		{
			// The Caption attribute of AreaTopology is used to check each candidate caption.
			Attribute a = AttributeCache.GetAttribute(this.connection, typeof(AreaTopology), "Caption");
			string res;
			// Tries the full caption first and removes one trailing character after each rejected
			// attempt. For example, caption "Parcels" with suffix "Polygon" tries "Parcels
			// Polygon", then "Parcel Polygon", and so on until the attribute reports success.
			do
			{
				res = string.Format("{0} {1}", topologyCaption, suffix);
				topologyCaption = topologyCaption.Remove(topologyCaption.Length - 1);
			} while (a.IsValid(res) != AttributeValidationResult.Succeed);
			return res;
		}

		/// <summary>
		/// Used only during CreateTopology: when a class whose name matches a pending support class
		/// name, ignoring case, is about to be job enabled, its locking type is switched to
		/// pessimistic. Other classes and job-disable events are left as they are.
		/// </summary>
		private void FeatureClasses_JobEnableStateChanging(object sender, FeatureClassJobEnableStateChangeEventArgs e)
		{
			if (e.JobEnableFc)
			{
				foreach (string name in supportFcNames)
				{
					if (name.Equals(e.FeatureClass.Name, StringComparison.InvariantCultureIgnoreCase))
					{
						e.LockingType = FeatureLockingType.PessimisticLocking;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Drops the given topology. This will remove every database object related to this topology.
		/// </summary>
		/// <param name="topology">The topology to be dropped.</param>
		public void DropTopology(AreaTopology topology)
		{
			if (topology == null)
				throw new ArgumentNullException(nameof(topology));

			TBConnection tbc = this.connection;
			try
			{
				FeatureClass lineFc;
				try
				{
					// Reading a defining class may throw an IndustryModelException; in that case
					// the class is treated as null.
					lineFc = topology.LineClass;
				}
				catch (IndustryModelException)
				{
					lineFc = null;
				}
				FeatureClass centroidFc;
				try
				{
					centroidFc = topology.CentroidClass;
				}
				catch (IndustryModelException)
				{
					centroidFc = null;
				}
				// A null class counts as already found, which skips both the shared-use check and
				// the rule removal for that class.
				bool foundTopoOnLineClass = (lineFc == null);
				bool foundTopoOnCentroidClass = (centroidFc == null);

				foreach (Topology topo in tbc.Topologies)
				{
					if (topo is AreaTopology topoArea)
					{
						// If another area topology uses the same line or centroid class, that
						// class keeps its rules; the flag is tested first so a class that is null
						// is never dereferenced.
						if (!foundTopoOnLineClass && (topoArea != topology) && topology.LineClass.Equals(topoArea.LineClass))
							foundTopoOnLineClass = true;
						if (!foundTopoOnCentroidClass && (topoArea != topology) && topology.CentroidClass.Equals(topoArea.CentroidClass))
							foundTopoOnCentroidClass = true;
					}
				}

				// Rules are removed only from defining classes that no other area topology shares.
				if (!foundTopoOnLineClass)
					RemoveRules(topology.LineClass, LoadRuleDefsLine(tbc), tbc);
				if (!foundTopoOnCentroidClass)
					RemoveRules(topology.CentroidClass, LoadRuleDefsCentroid(tbc), tbc);

				// Support class names are collected before the topology is removed, each in its
				// own try block so that one missing class does not stop the rest.
				List<string> fcToBeDeleted = new List<string>(5);
				try { fcToBeDeleted.Add(topology.EdgeClass.Name); } catch (IndustryModelException) { }
				try { fcToBeDeleted.Add(topology.CentroidMappingClass.Name); } catch (IndustryModelException) { }
				try { fcToBeDeleted.Add(topology.ErrorPolygonClass.Name); } catch (IndustryModelException) { }
				try { fcToBeDeleted.Add(topology.IslandClass.Name); } catch (IndustryModelException) { }
				try { fcToBeDeleted.Add(topology.PolygonClass.Name); } catch (IndustryModelException) { }

				// The topology entry is removed before its support classes are dropped;
				// TryDropFeatureClass ignores names that no longer resolve to a class.
				topology.Remove();

				foreach (string fcName in fcToBeDeleted)
					TryDropFeatureClass(fcName, tbc);
			}
			finally
			{
				// Meta tables are reloaded even if dropping fails partway through.
				tbc.LoadMetaTables(false);
			}
		}

		/// <summary>
		/// Clears the given topology. In addition to removing every database entry related to the given topology, this method sets the topology to be uninitialized.<br />
		/// If the topology shall be fully removed from its connection use <see cref="DropTopology">DropTopology</see>.
		/// </summary>
		/// <param name="topology">The topology to be cleared.</param>
		/// <param name="userFeedback">An IStatusDisplay object to report the method's progress to or <c>null</c> if no feedback is needed.</param>
		public void ClearTopology(AreaTopology topology, IStatusDisplay userFeedback)
		{
			// Wraps the display in the two progress helpers; both accept null, in which case they
			// never report anything and never cancel.
			var progressEvent = new TaskProgress(userFeedback);
			var subProgress = new SubtaskProgress(userFeedback);
			if (userFeedback != null)
			{
				userFeedback.Minimum = 0;
				// The range 0 to 5 matches the five clearing steps, each of which reports its step
				// number through progressEvent.
				userFeedback.Maximum = 5;
				userFeedback.Value = 0;
			}
			ClearTopology(topology, progressEvent.Progress, subProgress);
		}

		private void ClearTopology(AreaTopology topology, ProgressDelegate progess, SubtaskProgress subProgress)
		{
			// The topology is marked uninitialized in the database before any row is deleted, so a
			// failure partway through leaves it marked uninitialized.
			topology.InitializedOnDb = false;
			subProgress.Status = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ClearingTopology, topology.Name, Properties.Resources.Edges);
			// The support classes are emptied in this order: edges, centroid mapping, error
			// polygons, islands, polygons. The delegate receives 1 to 5 after each step, but its
			// return value is ignored, so clearing cannot be cancelled.
			Direct.ClearFeatureClass(topology.EdgeClass.ID, subProgress.Progress);
			progess(1);
			subProgress.Status = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ClearingTopology, topology.Name, Properties.Resources.CentroidMapping);
			Direct.ClearFeatureClass(topology.CentroidMappingClass.ID, subProgress.Progress);
			progess(2);
			subProgress.Status = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ClearingTopology, topology.Name, Properties.Resources.ErrorPolygons);
			Direct.ClearFeatureClass(topology.ErrorPolygonClass.ID, subProgress.Progress);
			progess(3);
			subProgress.Status = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ClearingTopology, topology.Name, Properties.Resources.Islands);
			Direct.ClearFeatureClass(topology.IslandClass.ID, subProgress.Progress);
			progess(4);
			subProgress.Status = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ClearingTopology, topology.Name, Properties.Resources.Polygons);
			Direct.ClearFeatureClass(topology.PolygonClass.ID, subProgress.Progress);
			progess(5);
			// Once all five classes are cleared, the status is shown again with an empty class
			// name.
			subProgress.Status = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ClearingTopology, topology.Name, string.Empty);

			// The support classes must follow the defining classes: if any defining class is job
			// enabled, every support class is job enabled; otherwise every support class is job
			// disabled.
			bool isJobEnableFc = false;
			foreach (FeatureClass fc in topology.DefiningFeatureClasses)
			{
				if (fc.IsJobEnabled)
				{
					isJobEnableFc = true;
					break;
				}
			}

			foreach (FeatureClass fc in topology.SupportFeatureClasses)
			{
				// Read-only support classes are made writable so they can be filled again.
				if (fc.ReadOnly)
					fc.ReadOnly = false;
				if (fc.IsJobEnabled != isJobEnableFc)
				{
					if (isJobEnableFc)
						fc.JobEnable();
					else
						fc.JobDisable();
				}
			}

			// Afterwards the error polygon class has no spatial index, while the polygon and
			// island classes each have one.
			if (topology.ErrorPolygonClass.ExistsSpatialIndex)
				topology.ErrorPolygonClass.DropSpatialIndex();
			if (!topology.PolygonClass.ExistsSpatialIndex)
				topology.PolygonClass.CreateSpatialIndex();
			if (!topology.IslandClass.ExistsSpatialIndex)
				topology.IslandClass.CreateSpatialIndex();
		}

		/// <summary>
		/// Initializes the given topology. This method reads data from the defined FeatureClasses, creates a set of related FeatureClasses and writes connection, polygon and island data into them.<br />
		/// It can be used for uninitialized topologies and to update all data of initialized topologies.<br />
		/// After the method has successfully run the given topology is initialized.<br />
		/// This method does not create centroids for polygons without a defined centroid.
		/// </summary>
		/// <param name="topology">The topology to be initialized.</param>
		/// <param name="userFeedback">An IStatusDisplay object to report the method's progress to or <c>null</c> if no feedback is needed.</param>
		public void InitializeTopology(AreaTopology topology, IStatusDisplay userFeedback)
		{
			// Uses the defaults: no centroid creation, the SQL loader requested (it is used only
			// on Oracle), and no error log.
			InitializeTopology(topology, false, true, false, userFeedback);
		}

		/// <summary>
		/// Initializes the given topology. This method reads data from the defined FeatureClasses, creates a set of related FeatureClasses and writes connection, polygon and island data into them.<br />
		/// It can be used for uninitialized topologies and to update all data of initialized topologies.<br />
		/// After the method has successfully run the given topology is initialized.
		/// </summary>
		/// <param name="topology">The topology to be initialized.</param>
		/// <param name="createMissingCentroids">If <c>true</c> missing centroids will be created for polygons without a defined centroid.</param>
		/// <param name="useSqlLoader">If <c>true</c> the method will use Oracle's SqlLoader to write any data that is not applied to the job geodatabase to the main geodatabase. This is not supported on MSSQL databases.</param>
		/// <param name="createErrorLog">Specifies if a <see cref="TopologyErrorLog"/> should be created or not.</param>
		/// <param name="userFeedback">An IStatusDisplay object to report the method's progress to or <c>null</c> if no feedback is needed.</param>
		/// <returns>The created <see cref="TopologyErrorLog"/> object or <c>null</c>, if <paramref name="createErrorLog"/> is <c>false</c> or if the reading and analysis of Data has aborted.</returns>
		public Analysis.TopologyErrorLog InitializeTopology(AreaTopology topology, bool createMissingCentroids, bool useSqlLoader, bool createErrorLog, IStatusDisplay userFeedback)
		{
			// The tolerance is twice the polygon class's SDO tolerance, combined with the arc
			// linearize distance; for example, an SDO tolerance of 0.005 gives 0.01.
			Tolerance tol = Tolerance.Create(topology.PolygonClass.SDOTolerance * 2, topology.ArcLinearize);
			return InitializeTopology(topology, createMissingCentroids, useSqlLoader, createErrorLog, userFeedback, tol);
		}

		/// <summary>
		/// Initializes the given topology. This method reads data from the defined FeatureClasses, creates a set of related FeatureClasses and writes connection, polygon and island data into them.<br />
		/// It can be used for uninitialized topologies and to update all data of initialized topologies.<br />
		/// After the method has successfully run the given topology is initialized.
		/// </summary>
		/// <param name="topology">The topology to be initialized.</param>
		/// <param name="createMissingCentroids">If <c>true</c> missing centroids will be created for polygons without a defined centroid.</param>
		/// <param name="useSqlLoader">If <c>true</c> the method will use Oracle's SqlLoader to write any data that is not applied to the job geodatabase to the main geodatabase. This is not supported on MSSQL databases.</param>
		/// <param name="createErrorLog">Specifies if a <see cref="TopologyErrorLog"/> should be created or not.</param>
		/// <param name="userFeedback">An IStatusDisplay object to report the method's progress to or <c>null</c> if no feedback is needed.</param>
		/// <param name="tol">A tolerance instance to be used in the initialization.</param>
		/// <returns>The created <see cref="TopologyErrorLog"/> object or <c>null</c>, if <paramref name="createErrorLog"/> is <c>false</c> or if the reading and analysis of Data has aborted.</returns>
		public Analysis.TopologyErrorLog InitializeTopology(AreaTopology topology, bool createMissingCentroids, bool useSqlLoader, bool createErrorLog, IStatusDisplay userFeedback, Tolerance tol)
		{
			#region Argument checks
			if (topology == null)
				throw new ArgumentNullException(nameof(topology));
			// The topology's connection must be open; a closed connection raises an
			// ArgumentException.
			if (!topology.Connection.IsOpen)
				throw new System.ArgumentException();
			if (tol == null)
				throw new ArgumentNullException(nameof(tol));
			#endregion

			Analysis.TopologyErrorLog errorLog = null;

			// The SQL loader is kept only when the database type is "Oracle"; for any other type
			// the standard writer is used.
			if (useSqlLoader && !"Oracle".Equals(connection.Identifier.DatabaseType))
				useSqlLoader = false;

			// Job handling is needed if either defining class is job enabled, and it adds one
			// progress step.
			bool hasJobEnabledFC = (topology.CentroidClass.IsJobEnabled || topology.LineClass.IsJobEnabled);
			if (userFeedback != null)
			{
				userFeedback.Minimum = 0;
				// Six steps without jobs and seven with jobs. PerformStep is called once each
				// after the centroid read, after the line read, after the analysis, after
				// clearing, before job initialization (only when jobs exist), before the index
				// rebuild, and at the end.
				userFeedback.Maximum = 6 + (hasJobEnabledFC ? 1 : 0);
				userFeedback.Status = string.Format(CultureInfo.CurrentCulture, Properties.Resources.InitializingTopology, topology.Name);
			}

			// The selected job is remembered so the outer finally block can select it again after
			// the run switches to job 1.
			long currentJobId = topology.Connection.Jobs.Selected.ID;
			FidGetter fidGetter = null;
			InitializationWriter writer = null;
			SqlLoaderWriter loader = null;
			// Set once an exception is being propagated, so that later cleanup failures are logged
			// instead of replacing the original exception.
			bool logException = false;

			log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Maintainance));

			// Indexes disabled and spatial indexes dropped for the bulk writes are tracked here
			// until they are restored, either at the end of the run or in the finally block.
			List<IIndex> deactivatedIndices = new List<IIndex>();
			List<long> deactivatedSpatialIndices = new List<long>();

			try
			{
				logger.InfoFormat(CultureInfo.InvariantCulture, "Starting initialization of area topology '{0}'.", topology.Name);
				if (topology.Initialized)
					logger.Info("Topology is already initialized, performing re-initialization.");

				// Reading and writing run against job 1; the original job is restored in the
				// finally block.
				if (topology.Connection.Jobs.Selected.ID != 1)
					topology.Connection.Jobs.Selected = topology.Connection.Jobs[1];
				SubtaskProgress subProgress = new SubtaskProgress(userFeedback);

				// Both defining classes are read into this in-memory store, and the reader is
				// released once both are loaded.
				InMemoryDb db = new InMemoryDb();
				MassReader reader = new MassReader(topology, db);
				logger.InfoFormat(CultureInfo.InvariantCulture, "Reading centroid features from '{0}'.", topology.CentroidClass.Name);
				subProgress.Status = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ReadingFeatureClass, topology.CentroidClass.Name);
				reader.ReadCentroidFeatureClass(subProgress.ProgressEvery1000);
				if (userFeedback != null)
				{
					userFeedback.PerformStep();
					// A cancel at any checkpoint returns null; the finally block still disposes
					// the writers, restores indexes and selects the original job again.
					if (userFeedback.CancelRequested)
					{
						logger.InfoFormat(CultureInfo.InvariantCulture, "Initialization of topology '{0}' aborted by user.", topology.Name);
						return null;
					}
				}
				logger.InfoFormat(CultureInfo.InvariantCulture, "Read {0} features.", db.CentroidTcenEntryCount);

				logger.InfoFormat(CultureInfo.InvariantCulture, "Reading line features from '{0}'.", topology.LineClass.Name);
				subProgress.Status = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ReadingFeatureClass, topology.LineClass.Name);
				reader.ReadLineFeatureClass(subProgress.ProgressEvery1000);
				if (userFeedback != null)
				{
					userFeedback.PerformStep();
					if (userFeedback.CancelRequested)
					{
						logger.InfoFormat(CultureInfo.InvariantCulture, "Initialization of topology '{0}' aborted by user.", topology.Name);
						return null;
					}
				}
				reader = null;
				logger.InfoFormat(CultureInfo.InvariantCulture, "Read {0} features.", db.LineEdgeEntryCount);

				// Interaction analysis runs only when an error log is requested, and its findings
				// are added to the log.
				if (createErrorLog)
				{
					logger.Info("Analyzing line interactions.");

					errorLog = new TopologyErrorLog(topology.LineClass.Caption, topology.CentroidClass.Caption, topology.PolygonClass.Caption);
					subProgress.Status = Properties.Resources.AnalyzingLineInteractions;
					InteractionFinder scan = new InteractionFinder(db, tol);
					errorLog.InteractingLines(scan.FindInteractions(subProgress.ProgressEvery1000));
					GC.Collect();
				}

				logger.Info("Analyzing connectivity at points.");
				subProgress.Status = Properties.Resources.AnalyzingConnectivity;
				// Each point in the store is analysed together with the links that meet there; the
				// segment replacer works with the tolerance.
				IConnectionAnalyzer ca = new ConnectionAnalyzer();
				LineSegmentReplacer lsr = new LineSegmentReplacer(tol);
				int i = 0;
				foreach (KeyValuePair<Point2D, List<Data.ILink>> ptl in db.PointsAndLinks)
				{
					ca.AnalyzeConnections(ptl.Key, ptl.Value, lsr);
					// ProgressEvery1000 checks for cancellation only when the count is a multiple
					// of 1000, so a cancel takes effect at the next such count.
					if (!subProgress.ProgressEvery1000(++i))
					{
						logger.InfoFormat(CultureInfo.InvariantCulture, "Initialization of topology '{0}' aborted by user.", topology.Name);
						return null;
					}
				}

				logger.Info("Tracing polygons and islands.");
				subProgress.Status = Properties.Resources.TracingFaces;
				ITracer tracer = new Tracer();
				// Ring geometries are cached in a weak map so that island assignment, centroid
				// assignment and the writers can reuse them.
				WeakReferenceHashMap<Data.Ring, Line2D> geomCache = new WeakReferenceHashMap<Data.Ring, Line2D>();
				i = 0;
				Initialization.Face outerFace = null;
				foreach (Initialization.LineEdge edge in db.LineEdges)
				{
					// Edges without geometry take no part in tracing; their next and previous left
					// traversions point back to the edge itself.
					if (edge.Geom == null)
					{
						// We generate LinkTraversions here, because not every line may have a FID before reading is done
						edge.NextLeft = new Data.LinkTraversion(edge, Data.Direction.EndToStart);
						edge.PreviousLeft = new Data.LinkTraversion(edge, Data.Direction.StartToEnd);
					}
					else
					{
						// Pass 0 traces the left side (start to end) and pass 1 the right side
						// (end to start). A side already assigned by an earlier trace is skipped,
						// so each side of an edge belongs to at most one face.
						for (int direction = 0; direction < 2; direction++)
						{
							List<Data.Ring> faces;
							if (direction == 0)
							{
								if (edge.LeftFace != null)
									continue;
								faces = tracer.Trace(new Data.LinkTraversion(edge, Data.Direction.StartToEnd), geomCache);
							}
							else
							{
								if (edge.RightFace != null)
									continue;
								faces = tracer.Trace(new Data.LinkTraversion(edge, Data.Direction.EndToStart), geomCache);
							}
							foreach (Data.Ring ring in faces)
							{
								Initialization.Face face;
								// A ring made of two traversals of the same link is a line traced
								// out and back; all such rings share one outer face with fid 0,
								// and i is decremented so no temporary fid is used up. Any other
								// ring with non-negative area becomes a polygon and one with
								// negative area an island, with temporary fid -(i+1): the first
								// gets -1, the next -2.
								if (ring.Count == 2 && ring[0].Link.Equals(ring[1].Link))
								{
									if (outerFace == null)
										outerFace = new Initialization.Polygon(0, ring, geomCache);
									face = outerFace;
									i--;
								}
								else if (ring.Area >= 0)
									face = db.AddPolygon(-(i + 1), ring, geomCache);
								else
									face = db.AddIsland(-(i + 1), ring, geomCache);
								// Every traversal claims its side of the edge for this face. If
								// that side is already taken, the tracing is inconsistent and an
								// InvalidOperationException ends the run.
								foreach (Data.LinkTraversion lt in ring)
								{
									Initialization.LineEdge l = (Initialization.LineEdge)lt.Link;
									if (lt.Direction == Data.Direction.StartToEnd)
									{
										if (l.LeftFace != null)
											throw new System.InvalidOperationException();
										l.LeftFace = face;
									}
									else
									{
										if (l.RightFace != null)
											throw new System.InvalidOperationException();
										l.RightFace = face;
									}
								}
								if (!subProgress.ProgressEvery1000(++i))
								{
									logger.InfoFormat(CultureInfo.InvariantCulture, "Initialization of topology '{0}' aborted by user.", topology.Name);
									return null;
								}
							}
						}
					}
				}
				// Edges whose left face is the shared outer face belong to hanging lines: both of
				// their faces are cleared and, when an error log is requested, each one is
				// reported by fid.
				if (outerFace != null)
					foreach (Initialization.LineEdge l in db.LineEdges)
						if (outerFace == l.LeftFace)
						{
							l.LeftFace = null;
							l.RightFace = null;
							if (createErrorLog)
								errorLog.HangingLine(l.Fid);
						}
				logger.InfoFormat(CultureInfo.InvariantCulture, "Found {0} polygons and {1} islands.", db.PolygonCount, db.IslandCount);

				logger.Info("Assigning islands to polygons");
				subProgress.Status = Properties.Resources.AssigningIslandsToPolygons;
				i = 0;
				int islandsWithoutParent = 0;
				// Each island is given the smallest-area polygon whose outer ring contains the
				// island within tolerance.
				foreach (Initialization.Island island in db.Islands)
				{
					Initialization.Polygon parent = null;
					double minArea = double.PositiveInfinity;
					Data.Ring r = island.Ring;
					Line2D geom = null;
					foreach (Initialization.Polygon candidateParent in db.GetPolygonsIncluding(island))
					{
						// Only candidates smaller than the best match found so far are tested.
						if (candidateParent.Ring.Area < minArea)
						{
							// A candidate with as many traversals as the island, whose first link
							// also appears in the island's ring, is skipped; this leaves out a
							// ring built on the island's own edges rather than one that encloses
							// it.
							if (candidateParent.Ring.Count == r.Count)
							{
								Data.ILink l = candidateParent.Ring[0].Link;
								bool foundLink = false;
								for (int j = 0; j < r.Count; j++)
								{
									if (l.Equals(r[j].Link))
									{
										foundLink = true;
										break;
									}
								}
								if (foundLink)
									continue;
							}
							Line2D candidate = candidateParent.Ring.GetGeometry(geomCache);
							// The island geometry is built at most once, and only when a candidate
							// actually needs the containment test.
							if (geom == null)
								geom = r.GetGeometry(geomCache);
							Polygon2D candidateGeom = new Polygon2D(candidate);
							if (candidateGeom.IsInOuterRing(geom, tol))
							{
								parent = candidateParent;
								minArea = candidateParent.Ring.Area;
							}
						}
					}
					// Islands with no containing polygon are only counted. An island with a parent
					// is added to that polygon, and every edge of the island records the polygon
					// as its IslandParent.
					if (parent == null)
						islandsWithoutParent++;
					else
					{
						parent.AddIsland(island);
						foreach (Data.LinkTraversion lt in island.Ring)
						{
							Initialization.LineEdge edge = (Initialization.LineEdge)lt.Link;
							edge.IslandParent = parent;
						}
					}
					if (!subProgress.ProgressEvery1000(++i))
					{
						logger.InfoFormat(CultureInfo.InvariantCulture, "Initialization of topology '{0}' aborted by user.", topology.Name);
						return null;
					}
				}
				logger.InfoFormat(CultureInfo.InvariantCulture, "Found parent for {0} islands.", db.IslandCount - islandsWithoutParent);

				logger.Info("Assigning centroids to polygons");
				subProgress.Status = Properties.Resources.AssigningCentroidsToPolygons;
				i = 0;
				int centroidsWithoutParent = 0;
				foreach (Initialization.CentroidTcen centroid in db.CentroidTcens)
				{
					// Only centroids with regular geometry are assigned and counted. The first
					// candidate polygon whose geometry contains the point becomes the parent; a
					// centroid with no match stays without a parent.
					if (centroid.Geom.IsRegular)
					{
						Initialization.Polygon parent = null;
						foreach (Initialization.Polygon candidateParent in db.GetPolygonsIncluding(centroid))
						{
							Polygon2D geom = candidateParent.CalculateGeometry(geomCache);
							if (geom.IsInPolygon(centroid.Geom))
							{
								parent = candidateParent;
								break;
							}
						}
						if (parent == null)
							centroidsWithoutParent++;
						else
						{
							centroid.ParentPolygon = parent;
							parent.AddCentroid(centroid);
						}
						if (!subProgress.ProgressEvery1000(++i))
						{
							logger.InfoFormat(CultureInfo.InvariantCulture, "Initialization of topology '{0}' aborted by user.", topology.Name);
							return null;
						}
					}
				}
				logger.InfoFormat(CultureInfo.InvariantCulture, "Found parent for {0} centroids.", db.CentroidTcenEntryCount - centroidsWithoutParent);

				int newCentroidCount = 0;
				// Each polygon without a centroid gets a new one at the point FindPointInPolygon
				// returns. If that point equals the start of the outer ring, it counts as a
				// failure and no centroid is made. New centroids receive temporary fids -1, -2, …
				// in the order they are created.
				if (createMissingCentroids)
				{
					logger.Info("Create missing centroids.");
					subProgress.Status = Properties.Resources.CreateMissingCentroids;
					int failedCentroids = 0;
					foreach (Initialization.Polygon polygon in db.Polygons)
					{
						if (polygon.CentroidCount == 0)
						{
							Polygon2D geom = polygon.CalculateGeometry(geomCache);
							Point2D point = geom.FindPointInPolygon();
							if (point.Equals(geom.OuterRing.Start))
								failedCentroids++;
							else
							{
								Initialization.CentroidTcen centroid = db.AddCentroid(-(newCentroidCount + 1), point);
								centroid.ParentPolygon = polygon;
								polygon.AddCentroid(centroid);
								newCentroidCount++;
							}
							// Progress counts created and failed centroids together, so every
							// polygon processed advances it.
							if (!subProgress.ProgressEvery1000(newCentroidCount + failedCentroids))
							{
								logger.InfoFormat(CultureInfo.InvariantCulture, "Initialization of topology '{0}' aborted by user.", topology.Name);
								return null;
							}
						}
					}
					logger.InfoFormat(CultureInfo.InvariantCulture, "Created {0} centroids.", newCentroidCount);
					if (failedCentroids != 0)
						logger.InfoFormat(CultureInfo.InvariantCulture, "No centroid created for {0} polygons.", failedCentroids);
				}

				if (userFeedback != null)
				{
					userFeedback.PerformStep();
					if (userFeedback.CancelRequested)
					{
						logger.InfoFormat(CultureInfo.InvariantCulture, "Initialization of topology '{0}' aborted by user.", topology.Name);
						return null;
					}
				}

				logger.Info("Clearing topology.");
				// Clearing reports to a delegate that always returns true, because this run's
				// outer progress advances through PerformStep; subProgress still shows the
				// clearing status.
				ProgressDelegate progress = new ProgressDelegate(ReturnTrue);
				ClearTopology(topology, progress, subProgress);
				logger.Info("Topology cleared.");

				if (userFeedback != null)
				{
					userFeedback.PerformStep();
					if (userFeedback.CancelRequested)
					{
						logger.InfoFormat(CultureInfo.InvariantCulture, "Initialization of topology '{0}' aborted by user.", topology.Name);
						return null;
					}
					userFeedback.Status = string.Format(CultureInfo.CurrentCulture, Properties.Resources.WritingToDatabase, string.Empty);
				}

				logger.Info("Setting up writer.");
				// The writer receives the direct-operations field, which the Direct property set
				// when ClearTopology ran just before; 4 << 10 is 4096. Final fids come from the
				// writer's FidGetter, whose auto-reserve amount is set to 400.
				writer = new Initialization.InitializationWriter(connection, direct, topology, tol, 4 << 10);
				fidGetter = writer.FidGetter;
				fidGetter.AutoReserveAmount = 400;
				if (useSqlLoader)
					loader = new SqlLoaderWriter(topology, tol, fidGetter);


				// Non-unique indexes and spatial indexes are switched off on every support class,
				// and on the centroid class when centroids will be added, for the bulk writes.
				// Each one is recorded so it can be restored later.
				List<FeatureClass> deactivateIndicesOnFcs = new List<FeatureClass>();
				foreach (FeatureClass cl in topology.SupportFeatureClasses)
					deactivateIndicesOnFcs.Add(cl);
				if (newCentroidCount > 0)
					deactivateIndicesOnFcs.Add(topology.CentroidClass);

				foreach (FeatureClass fc in deactivateIndicesOnFcs)
				{
					IList<IIndex> indices = Direct.GetNonUniqueIndices(fc.Name);
					deactivatedIndices.AddRange(indices);
					Direct.DisableIndices(indices);
					if (fc.ExistsSpatialIndex)
					{
						deactivatedSpatialIndices.Add(fc.ID);
						fc.DropSpatialIndex();
					}
				}

				if (newCentroidCount > 0)
				{
					logger.Info("Writing new centroids.");
					subProgress.Status = string.Format(CultureInfo.CurrentCulture, Properties.Resources.WritingToDatabase, topology.CentroidClass.Caption);
					i = 0;
					// Temporary fids -1 to -n are looked up in order, replaced with real fids and
					// written to the centroid class before any topology table is written.
					while (i < newCentroidCount)
					{
						db.TryGetCentroid(-(i + 1), out Initialization.CentroidTcen centroid);
						db.UpdateCentroidFid(-(i + 1), fidGetter.NextFid);
						writer.CreateCentroid(centroid);
						if (!subProgress.ProgressEvery1000(++i))
						{
							logger.Info(string.Format(CultureInfo.CurrentCulture, "Initialization of topology '{0}' aborted by user.", topology.Name));
							return null;
						}
					}
					logger.InfoFormat(CultureInfo.InvariantCulture, "Wrote {0} new centroids.", i);
				}

				logger.Info("Writing island entries.");
				// With the SQL loader, each target class is prepared before its rows are added and
				// restored after them.
				if (useSqlLoader)
					loader.PrepareFeatureClass(topology.IslandClass, userFeedback);
				subProgress.Status = string.Format(CultureInfo.CurrentCulture, Properties.Resources.WritingToDatabase, Properties.Resources.Islands);
				i = 0;
				// The loop replaces each island's temporary fid with a final one, so it walks a
				// copy of the fids instead of the island collection itself.
				List<long> fidlist = new List<long>(db.IslandCount);
				foreach (Initialization.Island island in db.Islands)
					fidlist.Add(island.Fid);
				foreach (long fid in fidlist)
				{
					db.TryGetIsland(fid, out Initialization.Island island);
					db.UpdateIslandFid(fid, fidGetter.NextFid);
					if (useSqlLoader)
						loader.AddIsland(island.CreateIslandData(geomCache));
					else
						writer.AddIsland(island.CreateIslandData(geomCache));
					if (!subProgress.ProgressEvery1000(++i))
					{
						logger.Info(string.Format(CultureInfo.CurrentCulture, "Initialization of topology '{0}' aborted by user.", topology.Name));
						return null;
					}
				}
				// A final Progress call shows the exact total, which ProgressEvery1000 showed only
				// at multiples of 1000.
				subProgress.Progress(i);
				if (useSqlLoader)
					loader.RestoreFeatureClass(topology.IslandClass, userFeedback);
				logger.InfoFormat(CultureInfo.InvariantCulture, "Wrote {0} island entries.", i);

				logger.Info("Writing polygon entries.");
				if (useSqlLoader)
				{
					loader.PrepareFeatureClass(topology.PolygonClass, userFeedback);
					loader.PrepareFeatureClass(topology.ErrorPolygonClass, userFeedback);
				}
				subProgress.Status = string.Format(CultureInfo.CurrentCulture, Properties.Resources.WritingToDatabase, Properties.Resources.Polygons);
				i = 0;
				// The same list is reused for polygon fids; polygons are written after islands, so
				// every island already has its final fid when polygon data is built.
				fidlist.Clear();
				fidlist.Capacity = db.PolygonCount;
				foreach (Initialization.Polygon polygon in db.Polygons)
					fidlist.Add(polygon.Fid);
				foreach (long fid in fidlist)
				{
					db.TryGetPolygon(fid, out Initialization.Polygon polygon);
					db.UpdatePolygonFid(fid, fidGetter.NextFid);
					if (useSqlLoader)
						loader.AddPolygon(polygon, geomCache);
					else
						writer.AddPolygon(polygon, geomCache);
					// With an error log, a polygon is reported if it has an error polygon fid, if
					// it has no centroid, or if it has more than one centroid.
					if (createErrorLog)
					{
						if (polygon.FidTser != null)
							errorLog.ErrorPolygon(polygon.Fid);
						if (polygon.CentroidCount != 1)
						{
							if (polygon.CentroidCount == 0)
								errorLog.PolygonWithoutCentroids(polygon.Fid);
							else
								errorLog.PolygonWithMultipleCentroids(polygon.Fid);
						}
					}
					if (!subProgress.ProgressEvery1000(++i))
					{
						logger.Info(string.Format(CultureInfo.CurrentCulture, "Initialization of topology '{0}' aborted by user.", topology.Name));
						return null;
					}
				}
				subProgress.Progress(i);
				if (useSqlLoader)
				{
					loader.RestoreFeatureClass(topology.PolygonClass, userFeedback);
					loader.RestoreFeatureClass(topology.ErrorPolygonClass, userFeedback);
				}
				logger.InfoFormat(CultureInfo.InvariantCulture, "Wrote {0} polygon entries.", i);

				logger.Info("Writing edge entries.");
				if (useSqlLoader)
					loader.PrepareFeatureClass(topology.EdgeClass, userFeedback);
				subProgress.Status = string.Format(CultureInfo.CurrentCulture, Properties.Resources.WritingToDatabase, Properties.Resources.Edges);
				i = 0;
				// Edges receive their final fids after every polygon and island already holds its
				// final fid.
				foreach (Initialization.LineEdge edge in db.LineEdges)
				{
					edge.FidEdge = fidGetter.NextFid;
					if (useSqlLoader)
						loader.AddLink(edge.CreateLinkData());
					else
						writer.AddLink(edge.CreateLinkData());
					if (!subProgress.ProgressEvery1000(++i))
					{
						logger.Info(string.Format(CultureInfo.CurrentCulture, "Initialization of topology '{0}' aborted by user.", topology.Name));
						return null;
					}
				}
				subProgress.Progress(i);
				if (useSqlLoader)
					loader.RestoreFeatureClass(topology.EdgeClass, userFeedback);
				logger.InfoFormat(CultureInfo.InvariantCulture, "Wrote {0} edge entries.", i);

				logger.Info("Writing centroid entries.");
				if (useSqlLoader)
					loader.PrepareFeatureClass(topology.CentroidMappingClass, userFeedback);
				subProgress.Status = string.Format(CultureInfo.CurrentCulture, Properties.Resources.WritingToDatabase, Properties.Resources.CentroidMapping);
				i = 0;
				// Centroid mapping rows receive new fids; centroids without a parent polygon are
				// reported when an error log is requested.
				foreach (Initialization.CentroidTcen centroid in db.CentroidTcens)
				{
					centroid.FidTcen = fidGetter.NextFid;
					if (useSqlLoader)
						loader.AddCentroid(centroid.CreateCentroidData());
					else
						writer.AddCentroid(centroid.CreateCentroidData());
					if (createErrorLog && centroid.ParentPolygon == null)
						errorLog.CentroidWithoutPolygon(centroid.Fid);
					if (!subProgress.ProgressEvery1000(++i))
					{
						logger.Info(string.Format(CultureInfo.CurrentCulture, "Initialization of topology '{0}' aborted by user.", topology.Name));
						return null;
					}
				}
				subProgress.Progress(i);
				// The loader is waited for, disposed and set to null so the finally block does not
				// dispose it a second time.
				if (useSqlLoader)
				{
					loader.RestoreFeatureClass(topology.CentroidMappingClass, userFeedback);
					loader.WaitForCompletion();
					loader.Dispose();
					loader = null;
				}
				logger.InfoFormat(CultureInfo.InvariantCulture, "Wrote {0} centroid entries.", i);

				// END non-job writing

				if (hasJobEnabledFC)
				{
					logger.Info("Preparing to initialize jobs.");
					if (userFeedback != null)
					{
						userFeedback.PerformStep();
						if (userFeedback.CancelRequested)
						{
							logger.Info(string.Format(CultureInfo.CurrentCulture, "Initialization of topology '{0}' aborted by user.", topology.Name));
							return null;
						}
						userFeedback.Status = Properties.Resources.InitializingJobs;
					}

					// Determines which jobs must be brought up to date, split into pending jobs
					// and open versions.
					JobAnalyzer analyzer = new JobAnalyzer(topology, Direct);
					analyzer.FindJobsToInit(out IList<long> pendingJobs, out IList<long> openVersions);
					logger.InfoFormat(CultureInfo.InvariantCulture, "Found {0} pending and {1} open jobs.", pendingJobs.Count, openVersions.Count);

					// Non-unique fid indexes on the support classes are enabled again after the
					// background writer has finished and before the jobs are initialized. They are
					// removed from the tracking list so the final rebuild does not enable them a
					// second time.
					List<IIndex> fidIndices = new List<IIndex>(5);
					foreach (FeatureClass fc in topology.SupportFeatureClasses)
					{
						IIndex index = Direct.GetNonUniqueFidIndex(fc.Name);
						if (index != null)
							fidIndices.Add(index);
					}

					logger.Info("Waiting for background writer.");
					if (userFeedback != null)
					{
						if (userFeedback.CancelRequested)
						{
							logger.Info(string.Format(CultureInfo.CurrentCulture, "Initialization of topology '{0}' aborted by user.", topology.Name));
							return null;
						}
						userFeedback.Status = Properties.Resources.WaitingForBackgroundWriter;
					}
					writer.WaitForCompletion();

					logger.Info("Enabling FID indexes.");
					subProgress.Status = Properties.Resources.InitializingJobs;
					Direct.EnableIndices(fidIndices);
					foreach (IIndex ind in fidIndices)
						_ = deactivatedIndices.Remove(ind);

					if (userFeedback != null)
					{
						if (userFeedback.CancelRequested)
						{
							logger.Info(string.Format(CultureInfo.CurrentCulture, "Initialization of topology '{0}' aborted by user.", topology.Name));
							return null;
						}
					}

					logger.Info("Initializing jobs.");
					IDbReader dbReader = new InMemoryDbReader(db);
					// Pending jobs go through a writer that also updates the in-memory store,
					// while open versions use the main writer and no store.
					IDbWriter jobWriter = new Initialization.JobInitializationWriter(db, writer);
					int jobsInitialized = 0;
					foreach (long jobId in pendingJobs)
					{
						try
						{
							logger.DebugFormat(CultureInfo.InvariantCulture, "Initializing pending job {0}.", jobId);
							analyzer.InitializeJob(jobId, dbReader, jobWriter, db);
						}
						catch
						{
							// A failure in any job is logged with the job id and rethrown, which
							// ends the run.
							logger.Error(string.Format(CultureInfo.CurrentCulture, "Error while initializing pending job {0}.", jobId));
							throw;
						}
						// Job progress uses Progress, which checks for cancellation after every
						// job.
						if (!subProgress.Progress(++jobsInitialized))
						{
							logger.Info(string.Format(CultureInfo.CurrentCulture, "Initialization of topology '{0}' aborted by user.", topology.Name));
							return null;
						}
					}
					foreach (long jobId in openVersions)
					{
						try
						{
							logger.DebugFormat(CultureInfo.InvariantCulture, "Initializing open job {0}.", jobId);
							analyzer.InitializeJob(jobId, dbReader, writer, null);
						}
						catch
						{
							logger.Error(string.Format(CultureInfo.CurrentCulture, "Error while initializing open job {0}.", jobId));
							throw;
						}
						if (!subProgress.Progress(++jobsInitialized))
						{
							logger.Info(string.Format(CultureInfo.CurrentCulture, "Initialization of topology '{0}' aborted by user.", topology.Name));
							return null;
						}
					}
				} // END: if (hasJobEnabledFCs)

				logger.Info("Waiting for writer to finish.");
				if (userFeedback != null)
					userFeedback.Status = Properties.Resources.WaitingForBackgroundWriter;
				// The writer is stopped and released, and writer, fidGetter and db are set to null
				// so the finally block skips them and the in-memory data can be collected.
				writer.WaitAndStopBackgroundThread();
				writer.Dispose();
				writer = null;
				fidGetter.Dispose();
				fidGetter = null;
				db = null;
				GC.Collect();

				logger.Info("Enabling indexes and optimizing database.");
				if (userFeedback != null)
				{
					userFeedback.PerformStep();
					userFeedback.Status = Properties.Resources.OptimizeAfterInit;
				}
				// Indexes are enabled again starting from the end of the list; each one is removed
				// from the list before it is enabled, so the finally block only handles indexes
				// not yet attempted.
				for (int j = deactivatedIndices.Count - 1; j >= 0; j--)
				{
					IIndex[] singleIndex = new IIndex[] { deactivatedIndices[j] };
					deactivatedIndices.RemoveAt(j);
					Direct.EnableIndices(singleIndex);
				}

				// Spatial indexes are recreated the same way, removing each class ID from the list
				// before the attempt.
				for (int j = deactivatedSpatialIndices.Count - 1; j >= 0; j--)
				{
					long fc = deactivatedSpatialIndices[j];
					deactivatedSpatialIndices.RemoveAt(j);
					try
					{
						topology.Connection.FeatureClasses[fc].CreateSpatialIndex();
					}
					catch (Autodesk.Map.IM.Exception.DbException.FeatureIsInvalidException)
					{
						if (fc == topology.PolygonClass.ID)
						{
							logger.Warn("Found additional error polygons when enabling spatial index.");
							ICollection<DirectDbOperations.PolygonError> error = Direct.ReadPolygonErrors(topology);
							foreach (DirectDbOperations.PolygonError e in error)
							{
								// Each error is logged as its integer code followed by the fid
								// and, when present, the job id.
								if (e.JobId.HasValue)
									logger.Info(string.Format("{2}: FID={0}, JOB={1}", e.Fid, e.JobId.Value, (int)e.Error));
								else
									logger.Info(string.Format("{1}: FID={0}", e.Fid, (int)e.Error));
							}
							logger.Warn(string.Format(CultureInfo.InvariantCulture, "Trying to create {0} polygon error entries.", error.Count));
							Direct.FixErrorPolygons(topology, error);
							logger.Info("Fixed error polygons, re-trying to enable spatial index.");
							if (createErrorLog)
							{
								foreach (DirectDbOperations.PolygonError e in error)
								{
									if (e.JobId == 1)
										errorLog.ErrorPolygon(e.Fid);
								}
							}
							topology.Connection.FeatureClasses[fc].CreateSpatialIndex();
						}
						else
							throw;
					}
				}

				// Table statistics are refreshed for the support classes, for the centroid class
				// if centroids were added, for TB_UFID, and for TB_JOB_VERSION when jobs were
				// processed. Vacuum is skipped when the running product is Geodatabase10Connector.
				foreach (FeatureClass fc in topology.SupportFeatureClasses)
					Direct.AnalyzeTable(fc.Name);
				if (newCentroidCount > 0)
					Direct.AnalyzeTable(topology.CentroidClass.Name);
				Direct.AnalyzeTable("TB_UFID");
				if (hasJobEnabledFC)
					Direct.AnalyzeTable("TB_JOB_VERSION");
				if (Config.ProductInfo.CurrentlyRunning != Config.Product.Geodatabase10Connector)
					Direct.Vacuum();

				// The topology is marked initialized only after every step above succeeds; a
				// cancel or exception after clearing leaves the uninitialized flag that
				// ClearTopology set.
				topology.InitializedOnDb = true;
				userFeedback?.PerformStep();
				logger.InfoFormat(CultureInfo.CurrentCulture, "Initialization of area topology '{0}' finished.", topology.Name);
			}
			catch (System.Exception ex)
			{
				// Logs and rethrows; logException makes the cleanup below log any further errors
				// instead of throwing them.
				GC.Collect();
				logger.Error(string.Format(CultureInfo.CurrentCulture, "Exception while initializing area topology '{0}'.", topology.Name), ex);
				logException = true;
				throw;
			}
			finally
			{
				try
				{
					// Cleanup for every exit path: the writer, loader and fid getter are disposed
					// if still held, and every index still tracked is rebuilt.
					if (writer != null)
					{
						logger.Info("Disposing writer.");
						writer.Dispose();
					}

					if (loader != null)
					{
						logger.Info("Disposing loader.");
						loader.Dispose();
					}

					fidGetter?.Dispose();

					if (deactivatedIndices.Count > 0 || deactivatedSpatialIndices.Count > 0)
					{
						logger.Info("Rebuilding indices.");

						foreach (IIndex ind in deactivatedIndices)
						{
							try
							{
								Direct.EnableIndices(new IIndex[] { ind });
							}
							catch (System.Exception ex)
							{
								// When no exception is in flight, as after a cancel, a rebuild
								// failure is thrown; otherwise it is only logged so that the first
								// exception is the one that propagates.
								if (!logException)
									throw;
								logger.Error(string.Format(CultureInfo.CurrentCulture, "Additional exception while enabling index {0}.", ind.Name), ex);
							}
						}

						foreach (long id in deactivatedSpatialIndices)
						{
							try
							{
								topology.Connection.FeatureClasses[id].CreateSpatialIndex();
							}
							catch (System.Exception ex)
							{
								if (!logException)
									throw;
								logger.Error(string.Format(CultureInfo.CurrentCulture, "Additional exception while enabling spatial index, fcId = {0}.", id), ex);
							}
						}
					}

					if (userFeedback != null)
						userFeedback.Status = Properties.Resources.Done;
				}
				catch (System.Exception ex)
				{
					// A cleanup failure on an otherwise clean exit is logged and thrown; while an
					// exception is already propagating, it is only logged.
					if (!logException)
					{
						logger.Error(string.Format(CultureInfo.CurrentCulture, "Exception while cleaning up after initializing area topology '{0}'.", topology.Name), ex);
						logException = true;
						throw;
					}
					logger.Error("Additional exception while cleaning up resources.", ex);
				}
				finally
				{
					try
					{
						// The originally selected job is restored last, whatever happened before,
						// using the same throw-or-log rule.
						if (topology.Connection.Jobs.Selected.ID != currentJobId)
							topology.Connection.Jobs.Selected = topology.Connection.Jobs[currentJobId];
						logger.InfoFormat(CultureInfo.CurrentCulture, "State of area topology '{0}' is: {1}", topology.Name, topology.Initialized ? "INITIALIZED" : "NOT INITIALIZED");
					}
					catch (System.Exception ex)
					{
						if (!logException)
						{
							logger.Error(string.Format(CultureInfo.CurrentCulture, "Exception while resetting state of connection after initializing area topology '{0}'.", topology.Name), ex);
							throw;
						}
						logger.Error("Additional exception while resetting state of connection.", ex);
					}
				}
			}

			return errorLog;
		}

		/// <summary>
		/// Progress callback that never requests cancellation; used where the outer progress is
		/// tracked elsewhere.
		/// </summary>
		private bool ReturnTrue(int count)
		{
			return true;
		}

		#endregion public methods

		#region helper methods

		/// <summary>
		/// Creates the polygon class under the centroid class's parent topic, taking tolerance,
		/// coordinate system and extent from the line class; both defining classes are first read
		/// again by name from the connection.
		/// </summary>
		private static FeatureClass CreatePolygonClass(string polygonName, TBConnection connection, FeatureClass centroidFc, FeatureClass lineFc, string caption)
		{
			centroidFc = connection.FeatureClasses[centroidFc.Name];
			lineFc = connection.FeatureClasses[lineFc.Name];

			FeatureClass polygonClass = new FeatureClass(
				connection,
				polygonName,
				FeatureClassType.Polygon,
				centroidFc.ParentTopic,
				centroidFc.ID, 2,
				lineFc.SDOTolerance,
				lineFc.SDOCoordinateSystem,
				"anyinteract",
				lineFc.MinX, lineFc.MaxX,
				lineFc.MinY, lineFc.MaxY,
				lineFc.MinZ, lineFc.MaxZ);

			polygonClass.Caption = caption;
			connection.FeatureClasses.Add(polygonClass);
			// The class is read again by name after it is added, and that instance is used for the
			// spatial index and the attributes.
			polygonClass = connection.FeatureClasses[polygonName];
			polygonClass.CreateSpatialIndex();

			// Adds two area attributes in the connection's area unit and a numeric STATE
			// attribute.
			Attribute at = new Attribute(polygonClass, "AREA_NOMINAL", DataType.Number, 20, 8);
			at.UnitID = (long)connection.GetUnit(MeasuringUnitType.Area);
			polygonClass.Attributes.Add(at);
			at = new Attribute(polygonClass, "EXACT_AREA", DataType.Number, 20, 8);
			at.UnitID = (long)connection.GetUnit(MeasuringUnitType.Area);
			polygonClass.Attributes.Add(at);
			polygonClass.Attributes.Add("STATE", DataType.Number, 10, 0, true, null);

			return polygonClass;
		}

		/// <summary>
		/// Creates the island class under the polygon class's topic, with the polygon class's
		/// tolerance, coordinate system and extent, and gives it a spatial index.
		/// </summary>
		private static FeatureClass CreateIslandClass(string islandName, TBConnection connection, FeatureClass polygonFc, FeatureClass lineFc, string caption)
		{
			polygonFc = connection.FeatureClasses[polygonFc.Name];
			FeatureClass islandClass = new FeatureClass(
				connection,
				islandName,
				FeatureClassType.Attribute,
				polygonFc.ParentTopic,
				polygonFc.ID, 2,
				polygonFc.SDOTolerance,
				polygonFc.SDOCoordinateSystem,
				"anyinteract",
				polygonFc.MinX, polygonFc.MaxX,
				polygonFc.MinY, polygonFc.MaxY,
				polygonFc.MinZ, polygonFc.MaxZ);

			islandClass.Caption = caption;
			connection.FeatureClasses.Add(islandClass);
			islandClass = connection.FeatureClasses[islandName];
			islandClass.CreateSpatialIndex();

			// FID_EDGE is related to the line class; X, Y, a nullable RING blob, EXACT_AREA in the
			// area unit and STATE are added after it.
			Attribute at = islandClass.Attributes.Add("FID_EDGE", DataType.Number, 10, 0, true, null);
			connection.Relations.Add(at.Table.Name, at.Name, lineFc.Name, "L");

			islandClass.Attributes.Add("Y", DataType.Number, 20, 8, true, null);
			at = new Attribute(islandClass, "RING", DataType.Blob);
			at.Nullable = true;
			at.Default = null;
			islandClass.Attributes.Add(at);
			islandClass.Attributes.Add("X", DataType.Number, 20, 8, true, null);

			at = new Attribute(islandClass, "EXACT_AREA", DataType.Number, 20, 8);
			at.UnitID = (long)connection.GetUnit(MeasuringUnitType.Area);
			islandClass.Attributes.Add(at);
			islandClass.Attributes.Add("STATE", DataType.Number, 10, 0, true, null);

			return islandClass;
		}

		/// <summary>
		/// Creates the error polygon class the same way as the polygon class but leaves it without
		/// a spatial index, matching the state ClearTopology sets.
		/// </summary>
		private static FeatureClass CreateErrorClass(string errorName, TBConnection connection, FeatureClass polygonFc, string caption)
		{
			polygonFc = connection.FeatureClasses[polygonFc.Name];
			FeatureClass errorClass = new FeatureClass(
				connection,
				errorName,
				FeatureClassType.Polygon,
				polygonFc.ParentTopic,
				polygonFc.ID, 2,
				polygonFc.SDOTolerance,
				polygonFc.SDOCoordinateSystem,
				"anyinteract",
				polygonFc.MinX, polygonFc.MaxX,
				polygonFc.MinY, polygonFc.MaxY,
				polygonFc.MinZ, polygonFc.MaxZ);

			errorClass.Caption = caption;
			connection.FeatureClasses.Add(errorClass);
			errorClass = connection.FeatureClasses[errorName];
			if (errorClass.ExistsSpatialIndex)
				errorClass.DropSpatialIndex();

			// FID_TSUR is a nullable 10-digit integer related to the polygon class.
			Attribute at = new Attribute(errorClass, "FID_TSUR", DataType.Number);
			at.Precision = 10;
			at.Scale = 0;
			at.Nullable = true;
			at.Default = null;
			errorClass.Attributes.Add(at);
			connection.Relations.Add(at.Table.Name, at.Name, polygonFc.Name, "L");

			return errorClass;
		}

		/// <summary>
		/// Creates the centroid mapping class: FID_TSUR is nullable and related to the polygon
		/// class, while FID_CENTROID is required and related to the centroid class.
		/// </summary>
		private static FeatureClass CreateCentroidMappingClass(string centroidMappingName, TBConnection connection, FeatureClass centroidFc, FeatureClass polygonFc, string caption)
		{
			centroidFc = connection.FeatureClasses[centroidFc.Name];
			polygonFc = connection.FeatureClasses[polygonFc.Name];
			FeatureClass centroidMappingClass = new FeatureClass(
				connection,
				centroidMappingName,
				FeatureClassType.Attribute,
				centroidFc.ParentTopic,
				centroidFc.ID);

			centroidMappingClass.Caption = caption;
			connection.FeatureClasses.Add(centroidMappingClass);
			centroidMappingClass = connection.FeatureClasses[centroidMappingName];

			Attribute a = new Attribute(centroidMappingClass, "FID_TSUR", DataType.Number);
			a.Precision = 10;
			a.Scale = 0;
			a.Nullable = true;
			a.Default = null;
			centroidMappingClass.Attributes.Add(a);
			connection.Relations.Add(a.Table.Name, a.Name, polygonFc.Name, "L");

			a = new Attribute(centroidMappingClass, "FID_CENTROID", DataType.Number);
			a.Precision = 10;
			a.Scale = 0;
			a.Nullable = false;
			centroidMappingClass.Attributes.Add(a);
			connection.Relations.Add(a.Table.Name, a.Name, centroidFc.Name, "L");

			return centroidMappingClass;
		}

		/// <summary>
		/// Creates the edge class under the line class's topic. FID_EDGE is related to the line
		/// class, EAREA and SAREA to the polygon class, and FID_TISL has no relation. SCONN, ECONN,
		/// SCREV and ECREV are plain 10-digit numbers.
		/// </summary>
		private static FeatureClass CreateEdgeClass(string edgeName, TBConnection connection, FeatureClass lineFc, FeatureClass polygonFc, string caption)
		{
			lineFc = connection.FeatureClasses[lineFc.Name];
			FeatureClass edgeClass = new FeatureClass(
				connection,
				edgeName,
				FeatureClassType.Attribute,
				lineFc.ParentTopic,
				lineFc.ID);

			edgeClass.Caption = caption;
			connection.FeatureClasses.Add(edgeClass);
			edgeClass = connection.FeatureClasses[edgeName];

			Attribute a = new Attribute(edgeClass, "FID_EDGE", DataType.Number);
			a.Precision = 10;
			a.Scale = 0;
			a.Nullable = true;
			a.Default = null;
			edgeClass.Attributes.Add(a);
			connection.Relations.Add(a.Table.Name, a.Name, lineFc.Name, "L");

			edgeClass.Attributes.Add("SCONN", DataType.Number, 10, 0, true, null);
			edgeClass.Attributes.Add("ECREV", DataType.Number, 10, 0, true, null);

			a = new Attribute(edgeClass, "EAREA", DataType.Number);
			a.Precision = 10;
			a.Scale = 0;
			a.Nullable = true;
			a.Default = null;
			edgeClass.Attributes.Add(a);
			connection.Relations.Add(a.Table.Name, a.Name, polygonFc.Name, "L");

			edgeClass.Attributes.Add("SCREV", DataType.Number, 10, 0, true, null);

			a = new Attribute(edgeClass, "SAREA", DataType.Number);
			a.Precision = 10;
			a.Scale = 0;
			a.Nullable = true;
			a.Default = null;
			edgeClass.Attributes.Add(a);
			connection.Relations.Add(a.Table.Name, a.Name, polygonFc.Name, "L");

			a = new Attribute(edgeClass, "FID_TISL", DataType.Number);
			a.Precision = 10;
			a.Scale = 0;
			a.Nullable = true;
			edgeClass.Attributes.Add(a);

			edgeClass.Attributes.Add("ECONN", DataType.Number, 10, 0, true, null);

			return edgeClass;
		}

		/// <summary>
		/// Looks up five line rule definitions by name in the rules assembly and class; if any is
		/// missing, a FeatureRuleLoadException is thrown, so callers get either all five or none.
		/// </summary>
		private static RuleDef[] LoadRuleDefsLine(TBConnection connection)
		{
			RuleDef[] res = new RuleDef[] {
					connection.RuleDefs["UpdateAreaTopoLS_AI", RulesAssembly, RulesClass],
					connection.RuleDefs["UpdateAreaTopoLS_BU", RulesAssembly, RulesClass],
					connection.RuleDefs["UpdateAreaTopoLS_AU", RulesAssembly, RulesClass],
					connection.RuleDefs["UpdateAreaTopoLS_BD", RulesAssembly, RulesClass],
					connection.RuleDefs["UpdateAreaTopoLS_AD", RulesAssembly, RulesClass]
			};
			for (int i = 0; i < res.Length; i++)
			{
				if (res[i] == null)
					throw new FeatureRuleLoadException();
			}
			return res;
		}
		/// <summary>
		/// Same as LoadRuleDefsLine, but for the five centroid rule definitions.
		/// </summary>
		private static RuleDef[] LoadRuleDefsCentroid(TBConnection connection)
		{
			RuleDef[] res = new RuleDef[] {
					connection.RuleDefs["UpdateAreaTopoCE_AI", RulesAssembly, RulesClass],
					connection.RuleDefs["UpdateAreaTopoCE_BU", RulesAssembly, RulesClass],
					connection.RuleDefs["UpdateAreaTopoCE_AU", RulesAssembly, RulesClass],
					connection.RuleDefs["UpdateAreaTopoCE_BD", RulesAssembly, RulesClass],
					connection.RuleDefs["UpdateAreaTopoCE_AD", RulesAssembly, RulesClass]
			};
			for (int i = 0; i < res.Length; i++)
			{
				if (res[i] == null)
					throw new FeatureRuleLoadException();
			}
			return res;
		}
		/// <summary>
		/// Adds one rule base per definition to the class, in array order; the returned rule bases
		/// are discarded.
		/// </summary>
		private static void AddRules(FeatureClass fc, RuleDef[] ruleDefs, TBConnection connection)
		{
			for (int i = 0; i < ruleDefs.Length; i++)
			{
				RuleDef def = ruleDefs[i];
				_ = connection.RuleBases.Add(def, fc);
			}
		}
		/// <summary>
		/// For each non-null definition, removes the rule bases of that definition attached to the
		/// class's ID; a null array does nothing.
		/// </summary>
		private static void RemoveRules(FeatureClass fc, RuleDef[] ruleDefs, TBConnection connection)
		{
			if (ruleDefs == null)
				return;
			long id = fc.ID;
			for (int i = 0; i < ruleDefs.Length; i++)
			{
				RuleDef def = ruleDefs[i];
				if (def != null)
				{
					RuleBaseList rbl = connection.RuleBases[def];
					for (int j = 0; j < rbl.Count; j++)
					{
						RuleBase rb = rbl[j];
						if (rb.FeatureClassId == id)
							connection.RuleBases.Remove(rb);
					}
				}
			}
		}

		/// <summary>
		/// Drops the named class if it still exists, after first removing all of its rule bases. An
		/// IndustryModelException from either step is ignored, and the drop is attempted even if
		/// removing the rules failed.
		/// </summary>
		private static void TryDropFeatureClass(string fcName, TBConnection connection)
		{
			if (connection.FeatureClasses[fcName] is FeatureClass fc)
			{
				try
				{
					// Rule bases are copied into a list first, so the connection's list is not
					// changed while it is being enumerated.
					List<RuleBase> deleteRules = new List<RuleBase>();
					foreach (RuleBase rb in connection.RuleBases[fc])
						deleteRules.Add(rb);
					foreach (RuleBase rb in deleteRules)
						connection.RuleBases.Remove(rb);
				}
				catch (IndustryModelException) { }
				finally
				{
					try
					{
						fc.Drop();
					}
					catch (IndustryModelException) { }
				}
			}
		}

		#endregion helper methods

		#region nested classes

		/// <summary>
		/// Adapts an optional status display to ProgressDelegate: it sets the display value and
		/// returns false once a cancel is requested; with no display it always returns true.
		/// </summary>
		private class TaskProgress
		{
			private IStatusDisplay display;
			internal TaskProgress(IStatusDisplay display) { this.display = display; }

			public bool Progress(int workDone)
			{
				if (display == null)
					return true;
				display.Value = workDone;
				return !display.CancelRequested;
			}
		}

		/// <summary>
		/// Shows a status text with a running count on an optional display and reports
		/// cancellation; without a display every call returns true and only the text is stored.
		/// </summary>
		private class SubtaskProgress
		{
			private IStatusDisplay display;
			private string status = string.Empty;

			internal SubtaskProgress(IStatusDisplay display) { this.display = display; }

			public string Status
			{
				get { return this.status; }
				set
				{
					this.status = value;
					if (display != null)
						display.Status = value;
				}
			}

			/// <summary>
			/// Updates the result of the Status property, appending current progress,
			/// and reports back if the user has canceled the operation so far.
			/// </summary>
			/// <param name="workDone">The work already done.</param>
			/// <returns><c>true</c> if the operation shall continue, <c>false</c> if the user has canceled it.</returns>
			public bool ProgressEvery1000(int workDone)
			{
				// Only counts divisible by 1000, including 0, update the display and check for
				// cancellation. For example, 2000 shows the status followed by " (2000)", while
				// 2001 returns true without touching the display.
				if (display != null && (workDone % 1000) == 0)
				{
					display.Status = status + " (" + workDone.ToString(NumberFormatInfo.InvariantInfo) + ")";
					return !display.CancelRequested;
				}
				return true;
			}

			/// <summary>
			/// Updates the result of the Status property, appending current progress,
			/// and reports back if the user has canceled the operation so far.
			/// </summary>
			/// <param name="workDone">The work already done.</param>
			/// <returns><c>true</c> if the operation shall continue, <c>false</c> if the user has canceled it.</returns>
			public bool Progress(int workDone)
			{
				// Updates the display and checks for cancellation on every call; it is used for
				// final totals and per-job progress.
				if (display != null)
				{
					display.Status = status + " (" + workDone.ToString(NumberFormatInfo.InvariantInfo) + ")";
					return !display.CancelRequested;
				}
				return true;
			}

		}
		#endregion nested class

		/// <summary>
		/// A function to report work done.
		/// </summary>
		/// <param name="workDone">The amount of work actually done since the last call (in arbitrary but constant units).</param>
		/// <returns><c>true</c> to continue the current operation or <c>false</c> to cancel it.</returns>
		public delegate bool ProgressDelegate(int workDone);
	}
}
