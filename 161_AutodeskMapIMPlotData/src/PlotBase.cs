/*
 * Implements the behaviour that plots and plot templates share. Each is stored as a feature: the
 * code reads and writes its attributes, finds its maps, texts and cover features through
 * parameterized queries on plot feature classes, and manages its group membership rows. A static
 * table keyed by document name and plot FID holds monitor objects with an in-edit flag. LockPlot
 * sets that flag and returns a disposable PlotEditLock whose disposal calls UnlockPlot; Delete,
 * CreateMap and InternalDuplicate do their writes inside such a lock. Priority and Active are read
 * from the membership row and cached per instance until OnRefresh clears them. Duplication copies
 * the plot feature and then walks active child relations recursively, and ResetPlotCover rebuilds
 * the cover from paper size, scale, insertion point and the main map.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.Linq;
using System.Threading;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Plot.Data.Model;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.SpatialService;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Plot.Data.Properties;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Plot.Data
{
	[DebuggerDisplay("Name = {Name}")]
	abstract class PlotBase : PlotEntity, IPlotBase
	{
		#region static

		#region locking functionality

		/// <summary>
		/// Compiled only into DEBUG builds through the Conditional attribute, so release builds
		/// drop every call. It starts a separate thread that tries to take the monitor without
		/// blocking and releases it if it got it, then joins that thread. A second thread is needed
		/// because Monitor is reentrant: a TryEnter from the calling thread would succeed even
		/// while that thread already holds the lock.
		/// </summary>
		[Conditional("DEBUG")]
		private static void AssertLockState(object lockObjectArg, bool requiresLocked)
		{
			// Captured by the delegate, so the value written on the probe thread can be read here
			// once Join has returned.
			bool checkThreadEntered = false;
			var thread = new Thread(delegate(Object objectToLockOn)
				{
					try
					{
						checkThreadEntered = Monitor.TryEnter(objectToLockOn);
					}
					finally
					{
						if (checkThreadEntered)
						{
							Monitor.Exit(objectToLockOn);
						}
					}

				}
			);
			thread.Start(lockObjectArg);
			thread.Join();
		}

		/// <summary>
		/// Compiled only into DEBUG builds. The check runs only when the calling thread can enter
		/// the monitor. It then gives that single entry back so its own extra hold does not hide
		/// anything, lets a second thread try, and asserts that the probe failed. The probe fails
		/// when the calling thread already held the monitor before this call, because one Exit
		/// leaves its reentrant count above zero, or when another thread took it in the meantime.
		/// </summary>
		[Conditional("DEBUG")]
		private static void AssertNotEntered(object lockObjectArg)
		{
			bool thisThreadEntered = false;

			try
			{
				thisThreadEntered = Monitor.TryEnter(lockObjectArg);

				if (thisThreadEntered)
				{
					//first release this thread if it has already entered the monitor
					Monitor.Exit(lockObjectArg);
					// Cleared so that the finally block does not release the monitor a second
					// time.
					thisThreadEntered = false;

					bool checkThreadEntered = false;
					var thread = new Thread(delegate(Object objectToLockOn)
					{
						try
						{
							checkThreadEntered = Monitor.TryEnter(objectToLockOn);
						}
						finally
						{
							if (checkThreadEntered)
							{
								Monitor.Exit(objectToLockOn);
							}
						}
					}
					);
					//let an other thread check the monitor
					thread.Start(lockObjectArg);
					thread.Join();
					Debug.Assert(!checkThreadEntered, "Other thread has entered this monitor");
				}

			}
			finally
			{
				// Still true here only if something threw between the successful TryEnter and the
				// Exit above.
				if (thisThreadEntered)
				{
					Monitor.Exit(lockObjectArg);
				}
			}
		}

		/// <summary>
		/// Resets the tbconnection-plot map to an empty map. Should be done when opening a new IPlot.
		/// </summary>
		internal static void FlushLocks()
		{
			// Replaces both the guard object and the table rather than clearing them. Lock objects
			// created before the flush are then no longer found, so IsEditing and UnlockPlot no
			// longer see their in-edit flags.
			listLock = new object();
			lockedPlots = new Dictionary<string, Dictionary<long, PlotLockObject>>();
		}

		/// <summary>
		/// Locks the plot for editing.
		/// Note: unsafe with other locks!!
		/// </summary>
		/// <param name="plotBase"></param>
		/// <returns></returns>
		internal static PlotEditLock LockPlot(IPlotBase plotBase)
		{
			// Resolves the plot's FID and underlying connection, then uses the FID-based overload.
			return LockPlot(plotBase.Feature.FID, plotBase.Connection.Connection);
		}

		/// <summary>
		/// Under listLock it finds or creates the per-document dictionary and the per-FID lock
		/// object, so every caller for the same document name and FID shares one PlotLockObject.
		/// The monitor is taken after leaving listLock, so a caller blocked on one plot does not
		/// hold up lookups for other plots.
		/// </summary>
		internal static PlotEditLock LockPlot(long plotBaseFid, TBConnection tbConnection)
		{
			//does not need to be a try/finally as the PlotEditLock object safely takes care of unlocking-possiblity and just needs to dispose
			PlotLockObject targetPlotLockobject;

			lock (listLock)
			{
				//first get the dictionary of plots localized for the tbconnection
				string documentName = tbConnection.DocumentName;
				Dictionary<long, PlotLockObject> plotLocksPerTbConnection;
				if (!lockedPlots.TryGetValue(documentName, out plotLocksPerTbConnection))
				{
					lockedPlots.Add(documentName, plotLocksPerTbConnection = new Dictionary<long, PlotLockObject>());
				}
				long plotFidToLockOn = plotBaseFid;
				if (!plotLocksPerTbConnection.TryGetValue(plotFidToLockOn, out targetPlotLockobject))
				{
					plotLocksPerTbConnection.Add(plotFidToLockOn, targetPlotLockobject = new PlotLockObject());
				}
			}
			// There are three outcomes. If the monitor is free and the object is not in edit, this
			// thread keeps the monitor. If it can enter but the object is already in edit (Monitor
			// is reentrant, so a nested lock on the same thread lands here), the entry is given
			// back at once. If another thread holds it, Enter blocks until that thread releases
			// it, and the monitor is then kept.
			bool monitorTakenByThisThread = Monitor.TryEnter(targetPlotLockobject);
			if (monitorTakenByThisThread)
			{
				if (targetPlotLockobject.inEdit) //clean out some garbage - if specifically need not lock if the plot already is in edit state on localized obj with ModifyLock
				{
					Monitor.Exit(targetPlotLockobject);
				}
			}
			else
			{
				Monitor.Enter(targetPlotLockobject);
			}
			// Set on every path, whether or not the monitor is still held; IsEditing and
			// UnlockPlot read this flag.
			targetPlotLockobject.inEdit = true;

			// The handle records only the FID and the connection, not the monitor; releasing goes
			// through its Dispose, which calls UnlockPlot.
			return new PlotEditLock(plotBaseFid, tbConnection);
		}

		internal static bool IsEditing(IPlotBase plotBase)
		{
			return IsEditing(plotBase.Feature.FID, plotBase.Connection.Connection);
		}

		/// <summary>
		/// Quickly tests if a plot lock/IPLot semaphore object has inEdit state.
		/// </summary>
		/// <param name="plotBaseFid"></param>
		/// <param name="tbConnection"></param>
		/// <returns></returns>
		internal static bool IsEditing(long plotBaseFid, TBConnection tbConnection)
		{
			// Returns false when no lock object was ever created for this document and FID.
			// Otherwise it returns true when another thread holds the monitor (TryEnter fails) or
			// the in-edit flag is set. On the thread that holds the lock, TryEnter succeeds
			// because of reentrancy, so only the flag decides. The probe entry is always released
			// in the finally block, and the whole test runs under listLock.
			lock (listLock)
			{
				//first get the dictionary of plots localized for the tbconnection
				string documentName = tbConnection.DocumentName;
				Dictionary<long, PlotLockObject> plotLocksPerTbConnection;
				PlotLockObject targetPlotLockobject;
				if (lockedPlots.TryGetValue(documentName, out plotLocksPerTbConnection) && plotLocksPerTbConnection.TryGetValue(plotBaseFid, out targetPlotLockobject))
				{
					bool monitorTakenByThisThread = false;
					try
					{
						monitorTakenByThisThread = Monitor.TryEnter(targetPlotLockobject);
						return !monitorTakenByThisThread || targetPlotLockobject.inEdit;
					}
					finally
					{
						if (monitorTakenByThisThread)
						{
							Monitor.Exit(targetPlotLockobject);
						}
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Looks the lock object up under listLock and does nothing when none exists, for example
		/// after FlushLocks has replaced the table. The in-edit flag is cleared only when this
		/// thread can enter the monitor. If another thread holds it, TryEnter fails and the flag
		/// stays set.
		/// </summary>
		private static void UnlockPlot(long plotBaseFid, TBConnection tbConnection)
		{
			PlotLockObject targetPlotLockObject = null;

			lock (listLock)
			{
				Dictionary<long, PlotLockObject> plotLocksPerTbConnection;

				string documentName = tbConnection.DocumentName;

				if (lockedPlots.TryGetValue(documentName, out plotLocksPerTbConnection))
				{
					plotLocksPerTbConnection.TryGetValue(plotBaseFid, out targetPlotLockObject);
				}
			}
			if (targetPlotLockObject != null)
			{
				bool monitorTakenByThisThread = false;
				try
				{
					monitorTakenByThisThread = Monitor.TryEnter(targetPlotLockObject);
					if (monitorTakenByThisThread)
					{
						targetPlotLockObject.inEdit = false;
						Monitor.Exit(targetPlotLockObject);
					}
				}
				finally
				{
					if (monitorTakenByThisThread)
					{
						Monitor.Exit(targetPlotLockObject);
					}
				}
			}
		}

		#endregion

		#region factors to be moved from ModelManager

		[NotNull]
		internal static PlotBase Create([NotNull] Feature plotBaseFeature, [NotNull] IPlotConnection plotConnection)
		{
			// Same as the three-argument overload, with no parent group.
			return Create(plotBaseFeature, plotConnection, null);
		}

		[NotNull]
		internal static PlotBase Create([NotNull] Feature plotBaseFeature, [NotNull] IPlotConnection plotConnection, [CanBeNull] IPlotLibraryGroup parentGroup)
		{
			if (plotBaseFeature == null)
			{
				throw new ArgumentNullException("plotBaseFeature");
			}

			// A missing IS_TEMPLATE attribute counts as false. The parent group is passed on only
			// when its type matches the result: IPlotTemplateGroup for a PlotTemplate, IPlotGroup
			// for a Plot. For example, a template feature with a group that is not an
			// IPlotTemplateGroup yields a PlotTemplate without a parent group.
			Attribute isTemplate = plotBaseFeature.GetPlotAttribute("IS_TEMPLATE");
			bool isTemplateValue = isTemplate != null && isTemplate.ValueBool;

			if (isTemplateValue)
			{
				IPlotTemplateGroup templateGroup = parentGroup as IPlotTemplateGroup;
				if (templateGroup != null)
				{
					return new PlotTemplate(plotConnection, plotBaseFeature, templateGroup);
				}

				return new PlotTemplate(plotConnection, plotBaseFeature);
			}

			IPlotGroup plotGroup = parentGroup as IPlotGroup;
			if (plotGroup != null)
			{
				return new Plot(plotConnection, plotBaseFeature, plotGroup);
			}

			return new Plot(plotConnection, plotBaseFeature);
		}

		#endregion

		#region PlotComparer

		/// <summary>
		/// Comparer instance to use when comparing two <see cref="IPlot"/> instances for reference equality.
		/// </summary>
		internal static IEqualityComparer<IPlot> Comparer
		{
			get
			{
				return PlotComparer.Instance;
			}
		}

		/// <summary>
		/// Singleton, reachable only through Instance. Two plots are equal only if both are
		/// non-null, they are equal by their own Equals, and their parents are either both null or
		/// equal. The same plot seen under two different groups is therefore unequal, and
		/// Equals(null, null) returns false.
		/// </summary>
		private sealed class PlotComparer : IEqualityComparer<IPlot>
		{
			private PlotComparer()
			{
			}

			#region Implementation of IEqualityComparer<IPlot>

			public static IEqualityComparer<IPlot> Instance
			{
				get
				{
					return instance;
				}
			}

			public bool Equals(IPlot x, IPlot y)
			{
				return x != null &&
					y != null &&
					x.Equals(y)
					&& ((x.Parent != null && y.Parent != null && x.Parent.Equals(y.Parent)) || (x.Parent == null && y.Parent == null));
			}

			/// <summary>
			/// Uses only the plot's own hash and ignores Parent. Pairs equal under this comparer
			/// always have equal plots, so their hashes agree. Plots that differ only by parent
			/// share a bucket and are told apart by Equals.
			/// </summary>
			public int GetHashCode(IPlot plot)
			{
				if (plot == null)
				{
					throw new ArgumentNullException("plot");
				}

				return plot.GetHashCode();
			}

			#endregion

			/// <summary>
			/// Created once in the static initializer; the private constructor prevents other
			/// instances.
			/// </summary>
			private static readonly PlotComparer instance = new PlotComparer();
		}

		#endregion

		#region fields

		///<remark>
		///Has to replace all references to the outside instance
		///</remark>
		protected internal IPlotLibraryGroup parentGroup;


		/// <summary>
		/// The lock objects of the plots, per document
		/// </summary>
        private static object listLock = new object();
		/// <summary>
		/// The outer key is the connection's document name and the inner key is the plot FID. In
		/// this class entries are only ever added; they disappear only when FlushLocks replaces the
		/// whole table.
		/// </summary>
		private static Dictionary<string, Dictionary<long, PlotLockObject>> lockedPlots = new Dictionary<string, Dictionary<long, PlotLockObject>>();
		/// <summary>
		/// Serves both as the monitor target and as the holder of the in-edit flag. LockPlot sets
		/// the flag, UnlockPlot clears it and IsEditing reads it.
		/// </summary>
		private class PlotLockObject
		{
			internal bool inEdit;
		}

		/// <summary>
		/// Disposing unlocks only once: Dispose clears tbConnection, so later Dispose calls do
		/// nothing. The finalizer passes false and does not unlock, so a handle that is never
		/// disposed leaves the plot marked in edit.
		/// </summary>
		internal class PlotEditLock : IDisposable
		{
			private long lockedPlotId;
			private TBConnection tbConnection;

			internal PlotEditLock(long plotBaseFid, TBConnection tbConnection)
			{
				lockedPlotId = plotBaseFid;
				this.tbConnection = tbConnection;
			}

			protected virtual void Dispose(bool disposing)
			{
				if (disposing && tbConnection != null)
				{
					UnlockPlot(lockedPlotId, tbConnection);
					tbConnection = null;
					// Marks the handle as released; the FID is not used again after this.
					lockedPlotId = long.MinValue;
				}
			}

			public void Dispose()
			{
				Dispose(true);
				// An explicitly disposed handle needs no finalizer run.
				GC.SuppressFinalize(this);
			}

			~PlotEditLock()
			{
				Dispose(false);
			}
		}

		/// <summary>
		/// Caches of the group-membership values. Null means not loaded yet. OnRefresh resets them,
		/// and AttachToGroup fills them in advance on the instance it returns.
		/// </summary>
		private bool? active;

		private long? priority;

		/// <summary>
		/// Fetched from the connection settings on the first InUse access and kept for the life of
		/// the instance.
		/// </summary>
		private IPlotBaseSpecificSettings plotBaseSettings;

		#endregion

		#region IPlotBase: abstract

		public abstract bool IsTemporaryInstance { get; }

		public abstract IPlotLibraryItem Parent { get; }

		protected internal abstract void VerifyChildEntityOperationTemplate(OperationType operationType, FeatureClass childFeatureClass);

		protected internal abstract void VerifyChildEntityOperationTemplate(OperationType operationType, FeatureClass childFeatureClass, string childAttribute);

		protected internal abstract void VerifyPlotOperationTemplate(string plotAttribute);
		#endregion

		#region c'tors
		/// <summary>
		/// Runs the two-argument constructor first and then records the parent group, which
		/// Priority, Active and the group queries need.
		/// </summary>
		internal PlotBase([NotNull] IPlotConnection plotConnection, [NotNull] Feature topobaseFeature, [NotNull] IPlotLibraryGroup parent) : this(plotConnection, topobaseFeature)
		{
			parentGroup = parent;
		}

		internal PlotBase([NotNull] IPlotConnection plotConnection, [CanBeNull] Feature topobaseFeature)
			: base(plotConnection, topobaseFeature)
		{
		}
		#endregion

		#region IPlotBase
		public IPlotMap MainMap
		{
			get
			{
				// The main map is the one with draw order 0; the result is null when no such map
				// exists.
				return GetMap(0);
			}
		}

		public ICollection<IPlotMap> Maps
		{
			get
			{
				// Every access runs a new query on PLT_PLOT_MAP filtered by FID_PARENT_PLOT and
				// sorted by DRAWORDER, and wraps each row in a new PlotMap; nothing is cached.
				List<IPlotMap> maps = new List<IPlotMap>();
				FeatureClass plotMaps = plotConnection.GetPlotFeatureClass("PLT_PLOT_MAP");
				List<DataParameter> parameters = new List<DataParameter>();
				parameters.Add(new DataParameter("parentPlotId", DbDataType.Number, Feature.FID, ParameterDirection.Input));
				FeatureList mapsFeatures = plotMaps.GetFeatures(string.Format("{0} = :parentPlotId", "FID_PARENT_PLOT"), parameters, "DRAWORDER");
				foreach (Feature mapsFeature in mapsFeatures)
				{
					IPlotMap map = new PlotMap(plotConnection, mapsFeature, this);
					maps.Add(map);
				}
				return maps;
			}
		}

		public IPlotDisplayModelInfo DisplayModel
		{
			get
			{
				IPlotDisplayModelInfo result = null;

				// A display model is returned only when both attributes are non-empty; if either
				// is missing or empty the result is null.
				Attribute usedDisplayModelInfo = ReadAttribute("DISPLAYMODEL");
				Attribute usedDisplayModelTeltaTro = ReadAttribute("DISPLAYMODEL_MAP");

				string displayModelInfo = (null == usedDisplayModelInfo) ? null : usedDisplayModelInfo.ValueString;
				string displayModelTeltaTro = (null == usedDisplayModelTeltaTro) ? null : usedDisplayModelTeltaTro.ValueString;

				if (!string.IsNullOrEmpty(displayModelInfo) && !string.IsNullOrEmpty(displayModelTeltaTro))
				{
					result = new PlotDisplayModelInfo();
					result.DisplayModel = displayModelInfo;
					result.DisplayModelMap = displayModelTeltaTro;
				}
				return result;
			}
			set
			{
				// Both attributes are written together or cleared together. For example, a value
				// with DisplayModel "A" and an empty DisplayModelMap clears both, so a half-set
				// pair is never stored. ConditionalUpdate then persists the change as that method
				// decides.
				if (null == value || string.IsNullOrEmpty(value.DisplayModel) || string.IsNullOrEmpty(value.DisplayModelMap))
				{
					WriteAttribute("DISPLAYMODEL", null);
					WriteAttribute("DISPLAYMODEL_MAP", null);
				}
				else
				{
					WriteAttribute("DISPLAYMODEL", value.DisplayModel);
					WriteAttribute("DISPLAYMODEL_MAP", value.DisplayModelMap);
				}
				ConditionalUpdate();
			}
		}

		public IPlotInfo PlotInfo
		{
			get
			{
				// Builds a fresh snapshot on every access. Missing attributes become null, 0 or
				// false, and the margin offsets are converted from the attribute's own length unit
				// into millimetres.
				PlotInfo result = new PlotInfo();

				Attribute attribute = ReadAttribute("PLOTSTYLE");
				result.PlotStylesheet = null != attribute ? attribute.ValueString : null;

				attribute = ReadAttribute("PLOTTERNAME");
				result.PlotterName = null != attribute ? attribute.ValueString : null;

				attribute = ReadAttribute("PAPER_NAME");
				result.PaperName = null != attribute ? attribute.ValueString : null;

				attribute = ReadAttribute("PAPER_WIDTH");
				result.PaperWidth = null != attribute ? attribute.ValueDouble : 0d;

				attribute = ReadAttribute("PAPER_HEIGHT");
				result.PaperHeight = null != attribute ? attribute.ValueDouble : 0d;

				result.IsLandscape = ReadAttribute("LANDSCAPE").ValueBool;

				attribute = ReadAttribute("PLOTFILE_ACTIVE");
				result.PlotToFileActive = null != attribute ? attribute.ValueBool : false;

				attribute = ReadAttribute("PLOTFILE_OVERWRITE");
				result.PlotToFileOverwrite = null != attribute ? attribute.ValueBool : false;

				attribute = ReadAttribute("PLOTFILE_PATH");
				result.PlotToFileName = null != attribute ? attribute.ValueString : null;

				attribute = ReadAttribute("PLOTFILE_ACTIVE_SINGLEPLOT");
				// Kept nullable, so a missing attribute yields null rather than false.
				result.PlotToFileSinglePlotActive = null != attribute ? (bool?)attribute.ValueBool : null;

				attribute = ReadAttribute("PLOT_MARGIN_OFFSET_X");
				result.PlotMarginOffsetX = GetAttributeLengthValue(attribute, MeasuringUnit.Millimeter);

				attribute = ReadAttribute("PLOT_MARGIN_OFFSET_Y");
				result.PlotMarginOffsetY = GetAttributeLengthValue(attribute, MeasuringUnit.Millimeter);

				// Clears the change flags so that when the snapshot is passed back to the setter,
				// only properties the caller changed afterwards are written.
				result.SetAllModified(false);

				return result;
			}
			set
			{
				if (null == value)
				{
					throw new ArgumentNullException("value");
				}
				// Only properties flagged as modified are written, and all of them are persisted
				// by the single ConditionalUpdate at the end.
				if (value.PlotStylesheetModified)
				{
					WriteAttribute("PLOTSTYLE", value.PlotStylesheet);
				}
				if (value.PlotterNameModified)
				{
					WriteAttribute("PLOTTERNAME", value.PlotterName);
				}
				if (value.PaperNameModified)
				{
					WriteAttribute("PAPER_NAME", value.PaperName);
				}
				if (value.PaperWidthModified)
				{
					WriteAttribute("PAPER_WIDTH", value.PaperWidth);
				}
				if (value.PaperHeightModified)
				{
					WriteAttribute("PAPER_HEIGHT", value.PaperHeight);
				}
				if (value.IsLandscapeModified)
				{
					WriteAttribute("LANDSCAPE", value.IsLandscape);
				}
				if (value.PlotToFileActiveModified)
				{
					WriteAttribute("PLOTFILE_ACTIVE", value.PlotToFileActive);
				}
				if (value.PlotToFileOverwriteModified)
				{
					WriteAttribute("PLOTFILE_OVERWRITE", value.PlotToFileOverwrite);
				}
				if (value.PlotToFileNameModified)
				{
					WriteAttribute("PLOTFILE_PATH", value.PlotToFileName);
				}
				if (value.PlotToFileSinglePlotActiveModified)
				{
					WriteAttribute("PLOTFILE_ACTIVE_SINGLEPLOT", value.PlotToFileSinglePlotActive);
				}
				if (value.PlotMarginOffsetXModified)
				{
					Attribute attribute = GetAttribute("PLOT_MARGIN_OFFSET_X");
					// The millimetre value is converted into the attribute's own length unit
					// before it is stored; null, NaN and infinity are stored as null.
					double? convertedValue = ConvertToAttributeLength(value.PlotMarginOffsetX, MeasuringUnit.Millimeter, attribute);
					WriteAttribute("PLOT_MARGIN_OFFSET_X", convertedValue);
				}
				if (value.PlotMarginOffsetYModified)
				{
					Attribute attribute = GetAttribute("PLOT_MARGIN_OFFSET_Y");
					double? convertedValue = ConvertToAttributeLength(value.PlotMarginOffsetY, MeasuringUnit.Millimeter, attribute);
					WriteAttribute("PLOT_MARGIN_OFFSET_Y", convertedValue);
				}
				ConditionalUpdate();
			}
		}

		public long Priority
		{
			get
			{
				// Priority lives on the PLT_PLOT_GROUP_PLOT row that links this plot to its parent
				// group, not on the plot feature, so an instance without a parent group cannot
				// have one.
				if (parentGroup == null)
				{
					throw new InvalidOperationException();
				}
				// Read once and cached. A missing or DB-null PRIORITY attribute means the data
				// model lacks the column and raises the data-model exception.
				if (!priority.HasValue)
				{
					Feature plotGroupPlot = GetPlotGroupPlotFeature(parentGroup.Feature.FID);
					Attribute priorityAttribute = plotGroupPlot.Attributes["PRIORITY"];
					if (priorityAttribute == null || priorityAttribute.IsDBNull)
					{
						throw new PlotDataModelMissingException(MissingDataModelPart.Attribute, "PLT_PLOT_GROUP_PLOT", "PRIORITY");
					}
					priority = priorityAttribute.ValueLong;
				}
				return priority.Value;
			}
			set
			{
				// The inclusive range is 0 to 1048576: 1048576 is accepted and 1048577 throws.
				if (value < 0 || value > 1048576)
				{
					throw new ArgumentOutOfRangeException("value", "Parameter must not be less than 0 and not greater than DMConst.MaxItemPriority");
				}

				if (parentGroup == null)
				{
					throw new InvalidOperationException();
				}

				Feature plotGroupPlot = GetPlotGroupPlotFeature(parentGroup.Feature.FID);
				Attribute priorityAttribute = plotGroupPlot.Attributes["PRIORITY"];
				if (priorityAttribute == null || priorityAttribute.IsDBNull)
				{
					throw new PlotDataModelMissingException(MissingDataModelPart.Attribute, "PLT_PLOT_GROUP_PLOT", "PRIORITY");
				}
				plotGroupPlot.GetPlotAttribute("PRIORITY").Value = value;

				// The cache is updated only after the row has been written; a failed update throws
				// and leaves the cache unchanged.
				bool result = plotGroupPlot.FeatureClass.UpdateFeature(ref plotGroupPlot);
				if (result)
				{
					priority = value;
				}
				else
				{
					throw new UpdateFailedException();
				}
			}
		}

		public bool Active
		{
			get
			{
				// The null check uses the abstract Parent, while the row lookup below uses the
				// parentGroup field.
				if (Parent == null)
				{
					throw new InvalidOperationException();
				}
				if (!active.HasValue)
				{
					Feature plotGroupPlot = GetPlotGroupPlotFeature(parentGroup.Feature.FID);
					Attribute activeAttribute = plotGroupPlot.Attributes["BATCH_ACTIVE"];
					if (activeAttribute == null || activeAttribute.IsDBNull)
					{
						throw new PlotDataModelMissingException(MissingDataModelPart.Attribute, "PLT_PLOT_GROUP_PLOT", "BATCH_ACTIVE");
					}
					active = (bool?)plotGroupPlot.GetPlotAttribute("BATCH_ACTIVE").ValueBool;
				}
				return active.Value;
			}
			set
			{
				if (parentGroup == null)
				{
					throw new InvalidOperationException();
				}

				Feature plotGroupPlot = GetPlotGroupPlotFeature(parentGroup.Feature.FID);
				Attribute activeAttribute = plotGroupPlot.Attributes["BATCH_ACTIVE"];
				if (activeAttribute == null || activeAttribute.IsDBNull)
				{
					throw new PlotDataModelMissingException(MissingDataModelPart.Attribute, "PLT_PLOT_GROUP_PLOT", "BATCH_ACTIVE");
				}
				plotGroupPlot.GetPlotAttribute("BATCH_ACTIVE").Value = value;

				// Unlike the Priority setter, a failed update neither throws nor changes the
				// cached value.
				bool result = plotGroupPlot.FeatureClass.UpdateFeature(ref plotGroupPlot);
				if (result)
				{
					active = value;
				}
			}
		}

		public bool HasChildren
		{
			get
			{
				// A plot is a leaf of the library tree: it never has children, and Children
				// returns null rather than an empty collection.
				return false;
			}
		}

		public ICollection<IPlotLibraryItem> Children
		{
			get
			{
				return null;
			}
		}

		public string Name
		{
			get
			{
				// Read from PLOT_NAME on every access, with no caching.
				return ReadAttribute("PLOT_NAME").ValueString;
			}
		}

		public string FullPath
		{
			get
			{
				// The connection's library must be a PlotLibrary; the resource text is passed as
				// the label for the root of the path.
				PlotLibrary plotLibrary = (PlotLibrary)plotConnection.Library;
				return plotLibrary.GetFullPath(this, Resources.TxtPlotLibrary);
			}
		}

		public Scale PlotScale
		{
			get
			{
				Attribute numeratorAttribute = ReadAttribute("SCALE_NUMERATOR");
				Attribute denominatorAttribute = ReadAttribute("SCALE_DENOMINATOR");

				// Missing attributes become NaN. If the Scale constructor rejects the pair with an
				// ArgumentException, an empty Scale is returned instead of throwing.
				double numerator = null == numeratorAttribute ? double.NaN : numeratorAttribute.ValueDouble;
				double denominator = null == denominatorAttribute ? double.NaN : denominatorAttribute.ValueDouble;

				try
				{
					return new Scale(numerator, denominator);
				}
				catch (ArgumentException)
				{
					//no-op, return empty scale
					return new Scale();
				}
			}
			set
			{
				// Both parts are written before a single ConditionalUpdate, so numerator and
				// denominator are persisted together.
				Feature.GetPlotAttribute("SCALE_NUMERATOR").Value = value.Numerator;
				Feature.GetPlotAttribute("SCALE_DENOMINATOR").Value = value.Denominator;
				ConditionalUpdate();
			}
		}

		public double Rotation
		{
			get
			{
				// A missing ORIENTATION attribute means no rotation (0). The value is in the
				// connection's angle unit, which GetPaperCover converts to radians.
				Attribute rotationAttr = ReadAttribute("ORIENTATION");

				if (null == rotationAttr)
				{
					return 0d;
				}

				return rotationAttr.ValueDouble;
			}
			set
			{
				// NaN and infinity are rejected before anything is written.
				if (double.IsInfinity(value) || double.IsNaN(value))
				{
					throw new ArgumentException("The new rotation value has to be a valid double number");
				}
				Feature.GetPlotAttribute("ORIENTATION").Value = value;
				ConditionalUpdate();
			}
		}

		public Point InsertionPoint
		{
			get
			{
				var point = Feature.Geometry as Point;

				// The cast to object makes this a reference null check that bypasses any ==
				// operator defined on Point. Geometry that is not a Point also ends up null here
				// and is reported as corrupted plot data.
				if (null == (object)point)
				{
					throw new PlotDataCorruptedException(plotConnection.Connection.DocumentName, Feature.FeatureClass.ID, Feature.FID, Resources.MsgNoPlotInsertionPoint);
				}
				return point;
			}
		}

		public bool InUse
		{
			get
			{
				// InUse is kept in the plot-specific settings object from the connection settings,
				// not in the plot feature.
				if (null == plotBaseSettings)
				{
					plotBaseSettings = plotConnection.Settings.GetPlotSpecificSettings(this);
				}
				return plotBaseSettings.InUse;
			}
			set
			{
				if (null == plotBaseSettings)
				{
					plotBaseSettings = plotConnection.Settings.GetPlotSpecificSettings(this);
				}
				plotBaseSettings.InUse = value;
			}
		}

		public Polygon PaperCover
		{
			get
			{
				// Rotated by the plot orientation; null when the paper size is unusable.
				return GetPaperCover(true);
			}
		}

		public Feature PaperCoverFeature
		{
			get
			{
				return GetPaperCoverFeature();
			}
		}

		public Polygon UnrotatedPaperCover
		{
			get
			{
				// Axis-aligned version of PaperCover; also null when the paper size is unusable.
				return GetPaperCover(false);
			}
		}

			#endregion

		#region IPlotBase
		public IPlotMap GetMap(long drawOrderIndex)
		{
			// Negative indexes are rejected before VerifyValid. The query filters by parent FID
			// and draw order, and returns the first match or null.
			if (drawOrderIndex < 0)
			{
				throw new ArgumentOutOfRangeException("drawOrderIndex", "Parameter must not be less than 0");
			}
			VerifyValid();

			FeatureClass plotMapFc = plotConnection.GetPlotFeatureClass("PLT_PLOT_MAP");
			List<DataParameter> parameters = new List<DataParameter>();
			parameters.Add(new DataParameter("parentPlotId", DbDataType.Number, Feature.FID, ParameterDirection.Input));
			parameters.Add(new DataParameter("drawOrderIndex", DbDataType.Number, drawOrderIndex, ParameterDirection.Input));
			FeatureList result = plotMapFc.GetFeatures(string.Format("{0} = :parentPlotId AND {1} = :drawOrderIndex", "FID_PARENT_PLOT", "DRAWORDER"), parameters);

			if (result.Count > 0)
			{
				return new PlotMap(plotConnection, result[0], this);
			}

			return null;
		}

		public IEnumerable<IPlotMap> GetMaps(long startDrawOrderIndex, bool getCaptured)
		{
			// Because this is an iterator, the argument check runs only when enumeration starts,
			// not when GetMaps is called.
			if (startDrawOrderIndex < 0)
			{
				throw new ArgumentOutOfRangeException("startDrawOrderIndex", "Parameter must not be less than 0");
			}

			foreach (IPlotMap map in Maps)
			{
				if (map.DrawIndex >= startDrawOrderIndex)
				{
					bool isCaptured = map.IsCaptureDefined(CaptureDefinitions.All);
					// Equivalent to isCaptured == getCaptured: true returns maps with every
					// capture defined, false returns the rest.
					if ((isCaptured && getCaptured) || (!isCaptured && !getCaptured))
					{
						yield return map;
					}
				}
			}
		}

		public void Delete()
		{
			// The FID is captured first because it is needed after the feature has been deleted,
			// for removing the temporary-list entry.
			long plotBaseFid = Feature.FID;
			using (LockPlot(plotBaseFid, Connection.Connection))
			{
				Transaction transaction = null;
				try
				{
					// Opens and commits its own transaction only when none is active; inside a
					// caller's transaction, committing is left to that caller.
					if (!Connection.Connection.HasActiveTransaction)
					{
						transaction = Connection.Connection.BeginTransaction();
					}

					Feature.FeatureClass.DeleteFeature(plotBaseFid);

					if (null != transaction)
					{
						transaction.Commit();
					}
				}
				finally
				{
					if (null != transaction)
					{
						transaction.Dispose();
					}
				}
			}
			//remove temporary plot fid, if any
			IPlotTemporaryList temporaryList = ((PlotLibrary)Connection.Library).TemporaryList();
			// Runs after the edit lock has been released.
			temporaryList.RemoveTemporaryPlotFID(plotBaseFid);
		}

		public void Move(IPlotBase moveBefore)
		{
			InternalMove(moveBefore);
		}
		#endregion

		#region IPlotBase
		/// <summary>
		/// Returns a list of IModel features that depend on <see cref="IPlotBase"/>.
		/// </summary>
		/// <param name="addPlotAsHead">Whether to include the IPlot as head of the list.</param>
		/// <returns></returns>
		/// <remarks>
		/// In the solution/client environment the IPlot is not really dependent on other features such as maps or decorations. However in the
		/// server/repository environment these features have to be duplicated - otherwise the repository will drop these features in the chekin process.
		/// 
		/// <para>
		/// References are not landing in this list.
		/// </para>
		/// </remarks>
		public ICollection<Feature> GetChildFeatures(bool addPlotAsHead)
		{
			// Passing false means no child is left out for being marked as not to be duplicated.
			return GetChildFeatures(addPlotAsHead, false);
		}

		public IPlotMap CreateMap(Polygon plotCapture)
		{
			if (null == plotCapture)
			{
				throw new ArgumentNullException("plotCapture");
			}

			FeatureClass plotMapFc = GetFeatureClass("PLT_PLOT_MAP");

			// The capture is checked against the tolerance of the map feature class it will be
			// stored in.
			if (!plotCapture.IsValid(plotMapFc.SDOTolerance))
			{
				throw new ArgumentException("The polygon passed is invalid", "plotCapture");
			}

			BoundingCube bc = (BoundingCube)plotCapture.Bounds;
			double width = bc.Width;
			double height = bc.Height;

			// Extents must be finite and strictly positive, so a capture that collapses to a line
			// or a point is rejected.
			if (double.IsInfinity(width) || double.IsNaN(width) || width <= 0
				|| double.IsInfinity(height) || double.IsNaN(height) || height <= 0)
			{
				throw new ArgumentException("The polygons extents are invalid", "plotCapture");
			}

			long maxDrawOrder = long.MinValue;

			foreach (IPlotMap map in Maps)
			{
				if (map.DrawIndex > maxDrawOrder)
				{
					maxDrawOrder = map.DrawIndex;
				}
			}

			// The new map goes after the highest existing draw order. For example, maps at 0 and 2
			// give 3. With no maps, maxDrawOrder stays long.MinValue, which is negative, so the
			// first map gets 0.
			long drawOrder = maxDrawOrder < 0 ? 0 : maxDrawOrder + 1;

			Feature newMap = plotMapFc.CreateFeature();
			newMap.Geometry = plotCapture;
			newMap.GetPlotAttribute("FID_PARENT_PLOT").Value = Feature.FID;
			newMap.GetPlotAttribute("DRAWORDER").Value = drawOrder;

			// The insert and the cover rebuild happen under the plot's edit lock; the Boolean
			// result of ResetPlotCover is not used here.
			using (LockPlot(this))
			{
				if (!plotMapFc.InsertFeature(ref newMap))
				{
					throw new UpdateFailedException();
				}
				ResetPlotCover();
			}

			return new PlotMap(plotConnection, newMap, this);
		}

		public IPlotText AddText(string content, Point textWorldPosition)
		{
			// The arguments line up with the overload that takes a world Point, so
			// textWorldPosition must not be null.
			return AddText(content, null, null, textWorldPosition, null, null, null, null, null);
		}

		public IPlotText AddText(string content, Point textWorldPosition, double? relativeOrientation, ReferenceRow defaultSettings)
		{
			// The template check runs before the text is created from the defaults in the
			// reference row.
			VerifyChildEntityOperationTemplate(OperationType.Add, GetFeatureClass("PLT_PLOT_DECORATION_TEXT"));
			return PlotText.Create(this, textWorldPosition, content, relativeOrientation, defaultSettings);
		}

		public IPlotText AddText(string content, string comment, bool? textLockedByTemplate, IFixedPaperPositioning fixedPaperPositioning, double? relativeOrientation, string horizontalAlignment,
			string verticalAlignment, long? textSizeId, long? textStyleId)
		{
			// Here the template check runs before the argument checks; in the Point overload the
			// argument is checked first.
			VerifyChildEntityOperationTemplate(OperationType.Add, GetFeatureClass("PLT_PLOT_DECORATION_TEXT"));
			if (fixedPaperPositioning == null)
			{
				throw new ArgumentNullException("fixedPaperPositioning");
			}
			if (!fixedPaperPositioning.IsValid)
			{
				throw new ArgumentException("The IFixedPaperPositioning parameter has to be valid as returned by [IFixedPaperPositioning.IsValid]", "fixedPaperPositioning");
			}
			// The world position is null because the text is placed by its fixed paper positioning
			// instead.
			return PlotText.Create(this, null, content, comment, textLockedByTemplate, relativeOrientation, fixedPaperPositioning, horizontalAlignment, verticalAlignment,
				textSizeId, textStyleId);
		}

		public IPlotText AddText(string content, string comment, bool? textLockedByTemplate, Point textWorldPosition, double? relativeOrientation, string horizontalAlignment,
			string verticalAlignment, long? textSizeId, long? textStyleId)
		{
			if (null == textWorldPosition)
			{
				throw new ArgumentNullException("textWorldPosition");
			}
			VerifyChildEntityOperationTemplate(OperationType.Add, GetFeatureClass("PLT_PLOT_DECORATION_TEXT"));
			return PlotText.Create(this, textWorldPosition, content, comment, textLockedByTemplate, relativeOrientation, null, horizontalAlignment, verticalAlignment,
				textSizeId, textStyleId);
		}

		/// <summary>
		/// Returns all <see cref="IPlotText"/> objects belonging to this IPlot(Template) object.
		/// </summary>
		/// <returns> All instances of <see cref="IPlotText"/> belonging to this IPlot(Template).	</returns>
		public IEnumerable<IPlotText> GetAllText()
		{
			// Lazy: the query runs on the first MoveNext, and each row is wrapped in a new
			// PlotText.
			FeatureList textFeatures = GetAllChildTextFeatures();
			if (null != textFeatures)
			{
				if (textFeatures.Count == 0)
				{
					yield break;
				}
				foreach (Feature textFeature in textFeatures)
				{
					yield return new PlotText(this, textFeature);
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="IPlotText"/> with the specified FID.  
		/// </summary>
		/// <param name="textFid">The FID.</param>
		/// <returns>The <see cref="IPlotText"/> with the specified FID.  </returns>
		public IPlotText GetText(long textFid)
		{
			FeatureClass textFc = Connection.GetPlotFeatureClass("PLT_PLOT_DECORATION_TEXT");
			List<DataParameter> parameters = new List<DataParameter>();
			parameters.Add(new DataParameter("fidParentPlot", DbDataType.Number, Feature.FID, ParameterDirection.Input));
			parameters.Add(new DataParameter("plotTextFid", DbDataType.Number, textFid, ParameterDirection.Input));
			// Filtering on both the parent plot and the FID means that a text FID belonging to
			// another plot returns null.
			FeatureList result = textFc.GetFeatures(string.Format("{0} = :fidParentPlot AND {1} = :plotTextFid", "FID_PARENT_PLOT", "FID"), parameters);

			if (null == result || result.Count == 0)
			{
				return null;
			}

			return new PlotText(this, result[0]);
		}

		/// <summary>
		/// deletes the IPlotText.
		/// </summary>
		/// <param name="textFid">the IPlotText's FID</param>
		public void DeleteText(long textFid)
		{
			// The delete condition also includes the parent plot, so a FID that belongs to another
			// plot's text matches nothing.
			VerifyChildEntityOperationTemplate(OperationType.Delete, GetFeatureClass("PLT_PLOT_DECORATION_TEXT"));
			List<DataParameter> parameters = new List<DataParameter>();
			parameters.Add(new DataParameter("fidParentPlot", DbDataType.Number, Feature.FID, ParameterDirection.Input));
			parameters.Add(new DataParameter("plotTextFid", DbDataType.Number, textFid, ParameterDirection.Input));

			FeatureClass textFc = Connection.GetPlotFeatureClass("PLT_PLOT_DECORATION_TEXT");
			textFc.DeleteFeatures(string.Format("{0} = :fidParentPlot AND {1} = :plotTextFid", "FID_PARENT_PLOT", "FID"), parameters);
		}

		/// <summary>
		/// deletes the IPlotText.
		/// </summary>
		/// <param name="plotText">the IPlotText</param>
		public void DeleteText(IPlotText plotText)
		{
			if (null == plotText)
			{
				throw new ArgumentNullException("plotText");
			}
			// Ownership is checked with Equals on the text's parent; the template check is
			// repeated inside the FID overload.
			if (!plotText.ParentPlotBase.Equals(this))
			{
				throw new ArgumentException("The parent plot or plot template of the IPlotText instance passed is not the same as this IPlotBase", "plotText");
			}

			VerifyChildEntityOperationTemplate(OperationType.Delete, GetFeatureClass("PLT_PLOT_DECORATION_TEXT"));

			DeleteText(plotText.Feature.FID);
		}

		/// <summary>
		/// Deletes the IPlotText's specified in the Collection. 
		/// If the Collection is null, this functions delete all IPlotTexts, belonging to this IPlot(Template).
		/// 
		/// If an TransactionException occurs when deleting some of the textElements, the other textElements allready deleted will still be gone.
		/// 
		/// The list gets verified before deleting the first textElements, so parent and type agreement exceptions will always be thrown
		/// before any deletion was performed.
		/// 
		/// Texts not belonging to this IPlotBase will not be accepted for deletion.
		/// </summary>
		/// <param name="textElements">Collection of text IModelObjects to delete.</param>
		/// <exception cref="ArgumentException">The parent group of an IPlotText instance passed is not the same as this IPlot(Template)'s parent.</exception>
		public void DeleteText(IEnumerable<IPlotText> textElements)
		{
			// A null collection means all texts of this plot. Every element's parent is checked
			// while the FID list is built, before any deletion, so a foreign text makes the call
			// throw with nothing deleted.
			VerifyChildEntityOperationTemplate(OperationType.Delete, GetFeatureClass("PLT_PLOT_DECORATION_TEXT"));

			FeatureClass textFeatureClass = Connection.GetPlotFeatureClass("PLT_PLOT_DECORATION_TEXT");

			List<long> toBeDeleted;
			if (textElements == null)
			{
				// With no texts there is nothing to delete, so the method returns before calling
				// DeleteFeatures.
				toBeDeleted = new List<long>(GetAllChildTextFeatureIds());
				if (toBeDeleted.Count == 0)
				{
					return;
				}
			}
			else
			{
				toBeDeleted = new List<long>();
				foreach (IPlotText currentText in textElements)
				{
					if (!currentText.ParentPlotBase.Equals(this))
					{
						throw new ArgumentException("The parent plot or plot template of at least one IPlotText instance passed in the collection is not the same as this IPlotBase", "textElements");
					}

					toBeDeleted.Add(currentText.Feature.FID);
				}
			}

			textFeatureClass.DeleteFeatures(toBeDeleted);
		}
		#endregion

		#region IPlot: IComparc
		public int CompareTo(object obj)
		{
			// Anything that is not an IPlotBase, null included, throws. Names are compared
			// ordinally, so "Zeta" sorts before "alpha" because 'Z' has a lower code than 'a'.
			IPlotBase plotBase = obj as IPlotBase;
			if (plotBase == null)
			{
				throw new InvalidOperationException();
			}
			return string.Compare(Name, plotBase.Name, StringComparison.Ordinal);
		}
		#endregion

		#region PlotBase
		protected override void OnRefresh()
		{
			// Dropping the cached group values makes the next Active or Priority access read them
			// again.
			base.OnRefresh();

			active = null;
			priority = null;
		}
		#endregion

		#region PlotBase : Methods
		internal Feature GetPaperCoverFeature()
		{
			VerifyValid();

			TBConnection tbConnection = plotConnection.Connection;
			FeatureClass plotCovers = plotConnection.GetPlotFeatureClass("PLT_PLOT_COVER");
			List<DataParameter> parameters = new List<DataParameter>();
			parameters.Add(new DataParameter("parentPlotId", DbDataType.Number, Feature.FID, ParameterDirection.Input));
			// The query has no sort order, so if several covers exist, which one comes first is
			// not fixed.
			FeatureList result = plotCovers.GetFeatures(string.Format("{0} = :parentPlotId", "FID_PARENT_PLOT"), parameters);
			Feature cover = null;

			if (result.Count > 0)
			{
				cover = result[0];
			}
			return cover;
		}

		/// <summary>
		/// Does not populate the 'z' component. If we want to support 3d, this will have to change.
		/// </summary>
		/// <param name="returnRotated">if true, get the polygon rotated with the plot orientation</param>
		/// <returns></returns>
		private Polygon GetPaperCover(bool returnRotated)
		{
			IPlotInfo plotInfo = PlotInfo;
			double paperHeight = plotInfo.PaperHeight;
			double paperWidth = plotInfo.PaperWidth;
			bool isLandscape = plotInfo.IsLandscape;

			// An unusable paper size yields null, and callers such as ResetPlotCover treat that as
			// a failure.
			if (double.IsNaN(paperHeight) || double.IsNaN(paperWidth)
				|| double.IsInfinity(paperHeight) || double.IsInfinity(paperWidth)
				|| paperHeight <= 0 || paperWidth <= 0)
			{
				return null;
			}

			TBConnection tbConnection = Connection.Connection;

			MeasuringUnit drawingMeasuringUnit = tbConnection.GetUnit(MeasuringUnitType.Length);
			// The width is turned from paper millimetres into model length in the drawing's length
			// unit through the plot scale. The height uses the same factor, so both sides scale
			// identically without a second conversion.
			double scaleBasedWidth = PlotScale.GetModelLength(paperWidth, MeasuringUnit.Millimeter, drawingMeasuringUnit);
			double factor = scaleBasedWidth / paperWidth;
			double scaleBasedHeight = paperHeight * factor;

			// Landscape makes the longer side the width and portrait makes it the height. For
			// example, paper 210 by 297 in landscape gives a scaled height greater than the width,
			// so the two are swapped and the rectangle ends up wider than high.
			if (isLandscape)
			{
				if (scaleBasedHeight > scaleBasedWidth)
				{
					double temp = scaleBasedWidth;
					scaleBasedWidth = scaleBasedHeight;
					scaleBasedHeight = temp;
				}
			}
			else
			{
				if (scaleBasedWidth > scaleBasedHeight)
				{
					double temp = scaleBasedWidth;
					scaleBasedWidth = scaleBasedHeight;
					scaleBasedHeight = temp;
				}
			}

			Point insert = InsertionPoint;

			double x0 = insert.X, y0 = insert.Y;
			// The insertion point is the lower-left corner; the rectangle extends towards positive
			// x and y.
			double x1 = x0 + scaleBasedWidth, y1 = y0 + scaleBasedHeight;

			ICollection<LinePoint> list = new List<LinePoint>();

			// Rotates the corners about the insertion point, after converting the angle from the
			// connection's angle unit to radians. With zero rotation, or when no rotation is
			// requested, the axis-aligned corners are used. Both branches close the ring by
			// repeating the first point.
			if (returnRotated && 0 != Rotation)
			{
				Point2D p0 = insert.ToPoint2D();
				Point2D p1 = new Point2D(x1, y0);
				Point2D p2 = new Point2D(x1, y1);
				Point2D p3 = new Point2D(x0, y1);

				MeasuringUnit degreeUnit = tbConnection.GetUnit(MeasuringUnitType.Angle);
				double angle = Conversion.FromUnitToUnit(Rotation, degreeUnit, MeasuringUnit.Radian);

				AffineTransformation trans = AffineTransformation.CreateRotation(p0, angle);

				p1 = trans.Transform(p1);
				p2 = trans.Transform(p2);
				p3 = trans.Transform(p3);

				list.Add(new LinePoint(p0.X, p0.Y));
				list.Add(new LinePoint(p1.X, p1.Y));
				list.Add(new LinePoint(p2.X, p2.Y));
				list.Add(new LinePoint(p3.X, p3.Y));
				list.Add(new LinePoint(p0.X, p0.Y));
			}
			else
			{
				list.Add(new LinePoint(x0, y0));
				list.Add(new LinePoint(x1, y0));
				list.Add(new LinePoint(x1, y1));
				list.Add(new LinePoint(x0, y1));
				list.Add(new LinePoint(x0, y0));
			}

			return new Polygon(list);
		}

		protected internal void InternalMove(IPlotBase moveBefore)
		{
			// This local variable hides the field of the same name. The parent must be a
			// PlotLibraryGroup to have priorities to reorder.
			PlotLibraryGroup parentGroup = Parent as PlotLibraryGroup;
			if (parentGroup == null)
			{
				throw new InvalidOperationException("This IPlot(Template) instance does not have a parent group set - cannot move it within its parent group");
			}

			if (moveBefore == null)
			{
				// With no reference item the plot moves to the end. Priorities of plots or of
				// templates, depending on the runtime type, are compacted first and the next free
				// priority is taken. The Priority setter range-checks and persists it.
				long nextPriority = parentGroup.GetNextPriority(parentGroup.CompactPriorities(((this is IPlot) ? PlotLibraryGroup.LibraryHandlingType.Plots : PlotLibraryGroup.LibraryHandlingType.Templates), false));
				Priority = nextPriority;
			}
			else
			{
				if (moveBefore.Parent == null)
				{
					throw new ArgumentException("Parameter does not have a parent set - cannot take it as a reference", "moveBefore");
				}
				// The reference item must be a sibling in the same group; its insertion priority
				// places this item before it.
				if (!moveBefore.Parent.Equals(parentGroup))
				{
					throw new ArgumentException("Parameter is not a sibling of this plot", "moveBefore");
				}
				Priority = parentGroup.GetPlotInsertionPriority(moveBefore);
			}
		}

		protected internal PlotBase InternalDuplicate(string plotName, IPlotLibraryGroup libraryGroup, bool createTransaction)
		{
			// The name clash is checked only when a target group is given; unattached duplicates
			// are not checked.
			if (libraryGroup != null && libraryGroup.ContainsPlotBase(plotName))
			{
				throw new LibraryItemAlreadyExistsException();
			}

			bool isTempate = ReadAttribute("IS_TEMPLATE").ValueBool;
			// A transaction is opened only on request and committed only on the successful paths
			// below; the using block disposes it in every case.
			using (Transaction trans = createTransaction ? Connection.Connection.BeginTransaction() : null)
			{
				Feature duplicate = Feature.FeatureClass.CreateFeature(Feature);
				// The edit lock is taken on the duplicate's FID, not on the source plot.
				using (PlotEditLock lockInstance = LockPlot(duplicate.FID, Connection.Connection))
				{
					duplicate.Geometry = Feature.Geometry;

					duplicate.GetPlotAttribute("PLOT_NAME").Value = plotName;
					if (!Feature.FeatureClass.InsertFeature(ref duplicate))
					{
						throw new UpdateFailedException();
					}

					long fidRoot = Feature.FID;
					IDictionary<long, KeyValuePair<Feature, Feature>> duplicatedFeatures = new Dictionary<long, KeyValuePair<Feature, Feature>>();
					// Seeds the mapping with the root pair, so the recursion can tell that the
					// plot itself is already copied.
					duplicatedFeatures.Add(fidRoot, new KeyValuePair<Feature, Feature>(Feature, duplicate));
					RecursiveDuplicate(Feature, duplicate, duplicatedFeatures, fidRoot);

					PlotBase newPlotBase;

					if (isTempate)
					{
						newPlotBase = new PlotTemplate(Connection, duplicate);
					}
					else
					{
						newPlotBase = new Plot(Connection, duplicate);
					}

					// Only when a main map exists is the lock released early; the second Dispose
					// at the end of the using block then does nothing because the first one
					// cleared the connection.
					IPlotMap mainMap = newPlotBase.MainMap;
					if (null != mainMap)
					{
						//need to dispose the lock before triggering the recalculation
						lockInstance.Dispose();
						mainMap.ResetGridCross();
					}

					// Without a usable cover the duplicate counts as failed, and the exception
					// leaves the transaction uncommitted.
					if (!newPlotBase.ResetPlotCover())
					{
						throw new UpdateFailedException();
					}

					if (null == libraryGroup)
					{
						if (null != trans)
						{
							trans.Commit();
						}
						return newPlotBase;
					}

					// AttachToGroup returns a new instance that knows the group and is marked
					// active; that instance, not newPlotBase, is returned.
					PlotBase attached = newPlotBase.AttachToGroup((PlotLibraryGroup)libraryGroup, true);

					if (null != trans)
					{
						trans.Commit();
					}

					return attached;
				}
			}
		}

		/// <summary>
		/// Copies the plot's dependent rows. It follows each active relation between feature
		/// classes, querying child rows whose link column equals this feature's FID and pointing
		/// each copy at the duplicate parent's value of the parent column. Read-only child classes
		/// and classes DMConst.DoNotDuplicateForPlots names are skipped. Any other child class must
		/// be a plot or plot-topic class, or NotInPlotTopicException is thrown.
		/// </summary>
		private void RecursiveDuplicate(Feature feature, Feature duplicatedFeature, IDictionary<long, KeyValuePair<Feature, Feature>> duplicatedFeatures, long lastDuplicatedFid)
		{
			long featureFID = feature.FID;

			// A feature already in the mapping is not descended again, unless it is the one the
			// caller has just added. This stops rows reachable through several relations, or
			// through cycles, from being copied twice.
			if (duplicatedFeatures.ContainsKey(featureFID) && lastDuplicatedFid != feature.FID)
			{
				return;
			}

			FeatureClass featureClass = feature.FeatureClass;

			foreach (Relation rel in featureClass.ChildRelations)
			{
				if (rel.Active && rel.RelationBetweenFeatureClasses)
				{
					FeatureClass childFeatureClass = rel.ChildFeatureClass;

					if (null != childFeatureClass)
					{
						if (childFeatureClass.ReadOnly)
							continue;

						string childFCName = childFeatureClass.Name;

						if (!DMConst.DoNotDuplicateForPlots(childFCName))
						{
							if (!DMConst.IsPlotFeatureClass(childFCName) && !DMConst.IsPlotTopicFeatureClass(childFCName, Connection.Connection))
							{
								throw new NotInPlotTopicException(childFeatureClass);
							}

							//we support all amount of relation
							Attribute parentAttribute = feature.Attributes[rel.ParentColumnName];
							// The relation is followed only when the parent column is a Long
							// primary key and the child column is Long; other relations are
							// skipped.
							if (null == parentAttribute || DataType.Long != parentAttribute.Type || !parentAttribute.IsPrimaryKey)
							{
								//skip n:m relations where no common primary key attribute exists
								continue;
							}

							Attribute childAttribute = childFeatureClass.Attributes[rel.ChildColumnName];

							if (null == childAttribute || DataType.Long != childAttribute.Type)
							{
								continue;
							}

							List<DataParameter> parameters = new List<DataParameter>();
							parameters.Add(new DataParameter("featureFid", DbDataType.Number, featureFID, ParameterDirection.Input));
							FeatureList childFeatures = childFeatureClass.GetFeatures(false, string.Format("{0} = :featureFid", childAttribute.Name), parameters);
							Autodesk.Map.IM.Collections.Generic.HashSet<long> duplicatedChildFeaturesFid = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
							IEnumerator<Feature> childFeaturesEnumerator = childFeatures.GetEnumerator();
							while (childFeaturesEnumerator.MoveNext())
							{
								Feature origChildFeature = childFeaturesEnumerator.Current;
								long origChildFeatureFID = origChildFeature.FID;
								KeyValuePair<Feature, Feature> existantDuplicatedFeatures;

								// A child that was already copied through another relation is not
								// copied again. Its copy is re-pointed at this duplicate parent,
								// written back and recorded. The child query then restarts. When
								// Put reports the FID as newly added, the child is handled once in
								// this relation, and each restart adds one FID to the set, so the
								// loop ends after at most one restart per child.
								if (duplicatedFeatures.TryGetValue(origChildFeatureFID, out existantDuplicatedFeatures))
								{
									if (duplicatedChildFeaturesFid.Put(origChildFeatureFID))
									{
										Feature copyingChild = existantDuplicatedFeatures.Value;

										copyingChild.GetPlotAttribute(childAttribute.Name).Value = duplicatedFeature.GetPlotAttribute(parentAttribute.Name).Value;
										bool updated = copyingChild.FeatureClass.UpdateFeature(ref copyingChild, true, false, true);
										if (!updated)
										{
											throw new UpdateFailedException();
										}
										//we need to update this here, because we need it to be updated when we need this link again in a later state of the recursion
										duplicatedFeatures[origChildFeatureFID] = new KeyValuePair<Feature, Feature>(origChildFeature, copyingChild);

										//we have to start the recursion over, because the iterator gets modified (Java style)
										parameters = new List<DataParameter>();
										parameters.Add(new DataParameter("featureFid", DbDataType.Number, featureFID, ParameterDirection.Input));
										childFeatures = childFeatureClass.GetFeatures(false, string.Format("{0} = :featureFid", childAttribute.Name), parameters);

										childFeaturesEnumerator = childFeatures.GetEnumerator();
									}
								}
								else
								{
									// A new copy takes its geometry only if the child class has a
									// geometry attribute. It is inserted and recorded, then
									// recursed into with its own FID, so the guard at the top lets
									// that one descent through.
									Feature newChild = childFeatureClass.CreateFeature(origChildFeature);

									if (null != childFeatureClass.Attributes.Geometry)
									{
										newChild.Geometry = origChildFeature.Geometry;
									}

									newChild.GetPlotAttribute(childAttribute.Name).Value = duplicatedFeature.GetPlotAttribute(parentAttribute.Name).Value;
									if (!childFeatureClass.InsertFeature(ref newChild))
									{
										throw new UpdateFailedException();
									}

									long childFeatureFID = origChildFeature.FID;

									duplicatedFeatures.Add(childFeatureFID, new KeyValuePair<Feature, Feature>(origChildFeature, newChild));

									RecursiveDuplicate(origChildFeature, newChild, duplicatedFeatures, childFeatureFID);
								}
							}
						}
					}
				}
			}
		}

		internal ICollection<Feature> GetChildFeatures(bool addPlotAsHead, bool excludeNonDuplicateFeatures)
		{
			// Lists dependent features depth-first through ChildFeatures. The plot's FID is put in
			// the visited set first, so a path leading back to the plot does not add it again; the
			// plot itself heads the list only on request.
			List<Feature> childFeatures = new List<Feature>();
			Autodesk.Map.IM.Collections.Generic.HashSet<long> childFeatureIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
			Feature thisPlotBase = Feature;

			if (addPlotAsHead)
			{
				childFeatures.Add(thisPlotBase);
			}

			childFeatureIds.Add(thisPlotBase.FID);
			childFeatures.AddRange(GetChildFeaturesRecursive(thisPlotBase, excludeNonDuplicateFeatures, childFeatureIds));
			return childFeatures;
		}

		private List<Feature> GetChildFeaturesRecursive(Feature parentFeature, bool excludeNonDuplicateFeatures, Autodesk.Map.IM.Collections.Generic.HashSet<long> childFeatureIds)
		{
			List<Feature> result = new List<Feature>();

			FeatureList childs = parentFeature.ChildFeatures;

			foreach (Feature child in childs)
			{
				// When exclusion is on, a child of a class marked as not to be duplicated is
				// skipped together with its whole subtree.
				if (!excludeNonDuplicateFeatures || !DMConst.DoNotDuplicateForPlots(child.FeatureClass.Name))
				{
					long childFID = child.FID;
					// Each FID is added once, in pre-order. For example, plot P with children A
					// (which has child A1) and B gives A, A1, B, with P in front when it is the
					// head.
					if (childFeatureIds.Put(childFID))
					{
						result.Add(child);

						result.AddRange(GetChildFeaturesRecursive(child, excludeNonDuplicateFeatures, childFeatureIds));
					}
				}
			}
			return result;
		}

		internal bool ResetPlotCover()
		{
			using (SpatialServiceWrapper ssw = new SpatialServiceWrapper(Connection))
			{
				FeatureClass plotCovers = Connection.GetPlotFeatureClass("PLT_PLOT_COVER");
				List<DataParameter> parameters = new List<DataParameter>();
				parameters.Add(new DataParameter("parentPlotId", DbDataType.Number, Feature.FID, ParameterDirection.Input));
				// Sorted by FID, so when several covers exist the lowest FID is kept and the rest
				// are deleted.
				FeatureList result = plotCovers.GetFeatures(string.Format("{0} = :parentPlotId", "FID_PARENT_PLOT"), parameters, "FID");
				Feature cover = null;
				bool needsInsertion = false;
				Geometry geom = null;

				int coverCount = result.Count;

				if (coverCount >= 1)
				{
					if (coverCount > 1)
					{
						ICollection<long> fidsToDelete = new List<long>();
						//delete superfluous covers
						for (int i = 1; i < coverCount; i++)
						{
							fidsToDelete.Add(result[i].FID);
						}
						// Surplus covers are deleted before the early false returns below, so they
						// are gone even when no new cover is written.
						plotCovers.DeleteFeatures(fidsToDelete);
					}

					cover = result[0];
					geom = cover.Geometry;
				}
				else
				{
					needsInsertion = true;
				}

				Polygon paperCover = PaperCover;
				if (null == paperCover)
				{
					return false;
				}
				Geometry newCover;
				IPlotMap mainMap = MainMap;
				if (null != mainMap)
				{
					//Now calculate the difference
					Polygon mapPolygon = mainMap.PlotCapture;
					// A missing or invalid main-map capture, or one with holes, returns false
					// without touching the kept cover.
					if (null == mapPolygon || !mapPolygon.IsValid(plotCovers.Tolerance) || mapPolygon.HolesCount > 0)
					{
						return false;
					}
					ISpatialService spatialService = ssw.SpatialService;

					// Without a spatial service the full paper polygon is used.
					bool mapCanUnionWithPaperCover = null != spatialService;
					if (mapCanUnionWithPaperCover)
					{
						// The cover is the paper minus the map capture. A MultiPolygon or Polygon
						// result is used as is. Any other result falls back to the paper outline
						// as a LineString when paper and capture intersect in a Polygon, and to
						// the whole paper polygon otherwise.
						Geometry difference = spatialService.DifferencePolygon(paperCover, mapPolygon);
						MultiPolygon multiPolygon = difference as MultiPolygon;
						if (null != multiPolygon)
						{
							newCover = multiPolygon;
						}
						else
						{
							if (!(difference is Polygon))
							{
								Geometry intersectPolygon = spatialService.IntersectPolygon(paperCover, mapPolygon);
								if (intersectPolygon is Polygon)
								{
									newCover = new LineString(paperCover);
								}
								else
								{
									newCover = paperCover;
								}
							}
							else
							{
								newCover = difference;
							}
						}
					}
					else
					{
						newCover = paperCover;
					}
				}
				else
				{
					// Without a main map the whole paper polygon is the cover.
					newCover = paperCover;
				}
				// The spatial service wrapper is released before the cover is written.
				ssw.Dispose();

				// If the new geometry type differs from the stored one, for example Polygon versus
				// MultiPolygon, the old row is deleted and a new one inserted rather than updated.
				if (!needsInsertion && null != geom)
				{
					Type geomType = geom.GetType();
					Type newCoverType = newCover.GetType();
					if (!geomType.Equals(newCoverType))
					{
						bool delResult = plotCovers.DeleteFeature(cover.FID);
						needsInsertion = true;
					}
				}
				if (needsInsertion)
				{
					cover = plotCovers.CreateFeature();
					cover.GetPlotAttribute("FID_PARENT_PLOT").Value = Feature.FID;
					cover.Geometry = newCover;
					return plotCovers.InsertFeature(ref cover);
				}

				cover.Geometry = newCover;
				return plotCovers.UpdateFeature(ref cover);
			}
		}

		[NotNull]
		protected internal PlotBase AttachToGroup([NotNull]PlotLibraryGroup plotGroup, bool setActive)
		{
			long plotFid = Feature.FID;
			long plotGroupFid = plotGroup.Feature.FID;
			// The new membership row gets the priority after the group's current highest.
			long nextPriority = plotGroup.GetNextPriority(plotGroup.GetHighestPlotBasePriority());

			FeatureClass plotBases = Connection.GetPlotFeatureClass("PLT_PLOT_GROUP_PLOT");
			Feature plotToGroup = plotBases.CreateFeature();
			plotToGroup.GetPlotAttribute("FID_PLOT_GROUP").Value = plotGroupFid;
			plotToGroup.GetPlotAttribute("FID_PLOT").Value = plotFid;
			plotToGroup.GetPlotAttribute("PRIORITY").Value = nextPriority;
			plotToGroup.GetPlotAttribute("BATCH_ACTIVE").Value = setActive;

			if (!plotBases.InsertFeature(ref plotToGroup))
			{
				throw new UpdateFailedException();
			}
			// The current object stays without a group. A fresh instance bound to the group is
			// built, and its caches are pre-filled with the values just written, so it does not
			// need to read them again.
			PlotBase result = Create(Feature, Connection, plotGroup);
			result.active = setActive;
			result.priority = nextPriority;
			return result;
		}

		protected internal void DetachFromGroup()
		{
			// Nothing to detach without a parent.
			if (Parent == null)
			{
				return;
			}
			long plotFeatureId = Feature.FID;
			long plotGroupFeatureId = Parent.Feature.FID;

			FeatureClass plotGroupBases = Connection.GetPlotFeatureClass("PLT_PLOT_GROUP_PLOT");
			List<DataParameter> parameters = new List<DataParameter>();
			parameters.Add(new DataParameter("plotFeatureId", DbDataType.Number, plotFeatureId, ParameterDirection.Input));
			parameters.Add(new DataParameter("plotGroupId", DbDataType.Number, plotGroupFeatureId, ParameterDirection.Input));

			// Every row linking this plot to its parent group is removed, in case there is more
			// than one.
			FeatureList result = plotGroupBases.GetFeatures(string.Format("{0} = :plotFeatureId AND {1} = :plotGroupId", "FID_PLOT", "FID_PLOT_GROUP"), parameters);
			ICollection<long> fidsToRemove = new List<long>();

			foreach (Feature feature in result)
			{
				fidsToRemove.Add(feature.FID);
			}
			if (fidsToRemove.Count > 0)
			{
				plotGroupBases.DeleteFeatures(fidsToRemove);
			}
		}

		protected internal int GetReferenceCount()
		{
			FeatureClass plotGroupBases = Connection.GetPlotFeatureClass("PLT_PLOT_GROUP_PLOT");
			List<DataParameter> parameters = new List<DataParameter>();
			parameters.Add(new DataParameter("plotBaseFid", DbDataType.Number, Feature.FID, ParameterDirection.Input));
			// Counts membership rows for this plot across all groups.
			FeatureList result = plotGroupBases.GetFeatures(string.Format("{0} = :plotBaseFid", "FID_PLOT"), parameters);
			return result.Count;
		}

		protected internal Feature GetPlotGroupPlotFeature(long parentGroupId)
		{
			FeatureClass plotGroupBases = Connection.GetPlotFeatureClass("PLT_PLOT_GROUP_PLOT");
			List<DataParameter> parameters = new List<DataParameter>();
			parameters.Add(new DataParameter("plotBaseFid", DbDataType.Number, Feature.FID, ParameterDirection.Input));
			parameters.Add(new DataParameter("plotGroupFid", DbDataType.Number, parentGroupId, ParameterDirection.Input));
			FeatureList result = plotGroupBases.GetFeatures(string.Format("{0} = :plotBaseFid AND {1} = :plotGroupFid", "FID_PLOT", "FID_PLOT_GROUP"), parameters);
			// Returns the first membership row for this plot and group. If none exists it throws,
			// so Priority and Active fail this way once the plot has been detached.
			if (result.Count > 0)
			{
				return result[0];
			}
			throw new LibraryItemDoesNotExistException();
		}
		#endregion

		#region PlotBase: Text Element Helper
		private FeatureList GetAllChildTextFeatures()
		{
			FeatureClass textFc = Connection.GetPlotFeatureClass("PLT_PLOT_DECORATION_TEXT");
			List<DataParameter> parameters = new List<DataParameter>();
			parameters.Add(new DataParameter("fidParentPlot", DbDataType.Number, Feature.FID, ParameterDirection.Input));
			// Returns every text whose FID_PARENT_PLOT equals this plot's FID.
			return textFc.GetFeatures(true, string.Format("{0} = :fidParentPlot", "FID_PARENT_PLOT"), parameters);
		}

		private long[] GetAllChildTextFeatureIds()
		{
			FeatureClass textFc = Connection.GetPlotFeatureClass("PLT_PLOT_DECORATION_TEXT");
			List<DataParameter> parameters = new List<DataParameter>();
			parameters.Add(new DataParameter("fidParentPlot", DbDataType.Number, Feature.FID, ParameterDirection.Input));
			long[] textFeatureIds = textFc.GetFeatureIDs(string.Format("{0} = :fidParentPlot", "FID_PARENT_PLOT"), parameters);

			// A null result becomes an empty array so that callers can always read Count.
			if (null == textFeatureIds)
			{
				return new long[0];
			}

			return textFeatureIds;
		}
		#endregion

		internal void ResetOrientation()
		{
			// The orientation is reset to 0 only when the plot has no main map; with a main map
			// the method returns at once. A failed update throws.
			IPlotMap mainMap = MainMap;
			if (mainMap != null)
			{
				return;
			}
			Attribute orientationAttribute = ReadAttribute("ORIENTATION");
			orientationAttribute.Value = 0.0;

			if (!Feature.FeatureClass.UpdateFeature(ref topobaseFeature))
			{
				throw new UpdateFailedException();
			}
		}

		#region Unit conversion and ArgumentValidator methods
		private double? ConvertToAttributeLength(double? lengthValue, MeasuringUnit measuringUnit, Attribute targetAttribute)
		{
			// Null, NaN and infinity give null.
			if (!lengthValue.HasValue || double.IsNaN(lengthValue.Value) || double.IsInfinity(lengthValue.Value))
				return null;

			UnitDefinition attributeUnit = targetAttribute.Unit;
			// Converts from the given unit into the attribute's unit when the attribute has a
			// length unit; otherwise no conversion happens. For example, 5 mm into a centimetre
			// attribute gives 0.5. An overflow during conversion gives null.
			MeasuringUnit targetUnit = attributeUnit.UnitType == MeasuringUnitType.Length ?
							targetAttribute.Unit.Unit : measuringUnit;
			//measuring unit of attribute and int param are available / no measuring unit 'conversion neccessary'.
			//Just return a valid copy of the lengthObject.
			if (measuringUnit != targetUnit)
			{
				try
				{
					return Conversion.FromUnitToUnit(lengthValue.Value, measuringUnit, targetUnit);
				}
				catch (OverflowException)
				{
					return null;
				}
			}

			return lengthValue;
		}

		/// <summary>
		/// Get the length value of an attribute that has a measuring unit.
		/// </summary>
		/// <param name="attribute"></param>
		/// <param name="measuringUnit"></param>
		/// <returns></returns>
		private double? GetAttributeLengthValue(Attribute attribute, MeasuringUnit measuringUnit)
		{
			// Null, DB-null, NaN and infinite values give null.
			if (attribute == null || attribute.IsDBNull)
				return null;
				
			double outValue = attribute.ValueDouble;

			if (double.IsNaN(outValue) || double.IsInfinity(outValue))
				return null;
			UnitDefinition attributeUnit = attribute.Unit;
			// Converts in the opposite direction to ConvertToAttributeLength, from the attribute's
			// length unit into the requested unit. For example, 1.5 stored in a centimetre
			// attribute gives 15 mm. An attribute without a length unit is returned as it is, and
			// an overflow gives null.
			MeasuringUnit targetUnit = attributeUnit.UnitType == MeasuringUnitType.Length ?
							attributeUnit.Unit : measuringUnit;
			//measuring unit of attribute and int param are available / no measuring unit 'conversion neccessary'.
			//Just return a valid copy of the lengthObject.
			if (measuringUnit != targetUnit)
			{
				try
				{
					return Conversion.FromUnitToUnit(outValue, targetUnit, measuringUnit);
				}
				catch (OverflowException)
				{
					return null;
				}
			}
			else
			{
				return outValue;
			}
		}
		#endregion
	}
	#endregion
}
