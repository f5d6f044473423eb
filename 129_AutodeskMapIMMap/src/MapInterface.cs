/*
 * Defines an abstract bridge between the data layer and a host drawing application: subclasses
 * override the virtual prompt, drawing, highlighting, digitizing and coordinate-system members,
 * and report which ones they really provide through the ImplementedMembers bit mask. Base versions
 * return neutral values such as null, -1, false or Cancel, so callers should test IsImplemented
 * before relying on a result. Coordinate-system validation runs as a chain: ValidateCsConversion
 * builds SridHandlingEventArgs, OnSridHandlingRequired raises SridHandlingRequired, then groups
 * open connections by SRID through GetConnectionMappings and passes them to the replaceable
 * CsConfigurationValidationHandler. The nested classes carry the data these members and events
 * exchange.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map.Properties;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Settings;
using JetBrains.Annotations;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;

namespace Autodesk.Map.IM.Map
{
	using CoordinateSystem = Autodesk.Map.IM.CoordinateSystem.API;

	public abstract class MapInterface : IDisposable
	{
		/// <summary>
		/// Each single member is one bit, so a subclass ORs together the members it overrides and
		/// IsImplemented tests any of the given bits; the All* members are precomputed combinations
		/// used to check whole groups at once.
		/// </summary>
		[Flags]
		public enum ImplementedMask : long
		{
			None = 0L,
			ConnectToServer = 1L,
			DisconnectFromServer = 2L,
			AddConnection = 4L,
			CloseConnection = 8L,
			GetConnectionHandle = 0x10L,
			Draw = 0x20L,
			Regenerate = 0x40L,
			SetFocus = 0x80L,
			GetLinkInfo = 0x100L,
			HighlightFeatures = 0x200L,
			UnhighlightFeatures = 0x400L,
			Connections = 0x800L,
			Select = 0x200000000L,
			AllBasic = 36028805608902655L,
			DrawEx = 0x1000L,
			HighlightFeaturesEx = 0x8000000000L,
			GetRectangle = 0x2000L,
			GetPolygon = 0x4000L,
			GetPoint = 0x8000L,
			GetDrawingExtrems = 0x10000L,
			WriteMessage = 0x20000L,
			GetYesNo = 0x1000000000L,
			GetKeyword = 0x40000000000L,
			ZoomGoTo = 0x80000000000L,
			PrepareDrawing = 0x40000L,
			SetDBWorkspaceID = 0x80000L,
			SetJobHistoricalView = 0x10000000000L,
			ReloadMetaTables = 0x800000000L,
			ExecuteNativeCommand = 0x2000000000L,
			ClearPickFirstSet = 0x4000000000L,
			DefineSelectionSet = 0x100000000000L,
			SwitchEditorReactor = 200000000000L,
			ZoomToBoundary = 0x400000000000L,
			AddConnection2 = 0x800000000000L,
			AllAdvanced = 244085423075328L,
			DigitizePoint = 0x100000L,
			DigitizeLineString = 0x200000L,
			DigitizePolygon = 0x400000L,
			Delete = 0x800000L,
			Update = 0x1000000L,
			GetPointGeometries = 0x2000000L,
			GetLSGeometry = 0x4000000L,
			GetOrientation = 0x8000000L,
			GetDistance = 0x20000000000L,
			ChooseFeature = 0x10000000L,
			AllDigitizing = 2199559077888L,
			GetSpatialMask = 0x20000000L,
			SetSpatialMask = 0x40000000L,
			SetSpatialMaskEx = 0x400000000L,
			AllOraSpatial = 18790481920L,
			GetNativeEntities = 0x80000000L,
			EraseNativeEntities = 0x100000000L,
			AllNative = 0x180000000L,
			MarkPoints = 0x1000000000000L,
			UnmarkPoints = 0x2000000000000L,
			DrawNativeEntityPolygon = 0x4000000000000L,
			PrepareDrawing2 = 0x8000000000000L,
			ValidateCsConversion = 0x10000000000000L,
			DrawingCoordinateSystem = 0x20000000000000L,
			CoordinateSystemApiProvider = 0x40000000000000L,
			AllCs = 31525197391593472L,
			AllImplemented = 72022409665839103L,
			RefreshGraphics = 0x80000000000000L,
			DrawingEditorInteraction = 0x100000000000000L
		}

		/// <summary>
		/// Bit flags collected when the coordinate-system setup is rejected;
		/// LocalizeCsConfigurationErrors turns each set bit into a localized message.
		/// </summary>
		[Flags]
		public enum InvalidConfig : long
		{
			NoGlobalCs = 1L,
			DocumentsCsIncompatible = 2L,
			DocumentCsIsNull = 4L,
			GlobalDocIncompatible = 8L,
			/// <summary>
			/// Zero, so it can't be tested as a bit; LocalizeCsConfigurationErrors adds it only
			/// when no known bit produced an entry.
			/// </summary>
			UnknownReason = 0L
		}

		/// <summary>
		/// Immutable zoom settings handed to HighlightFeaturesEx and ZoomGoTo; HighlightFeaturesEx
		/// builds one with width and height 0 when only a ratio is known.
		/// </summary>
		public class ZoomInformation
		{
			private double _zoomRatio;

			private int _zoomPointWidth;

			private int _zoomPointHeight;

			public double ZoomRatio => _zoomRatio;

			public int ZoomPointWidth => _zoomPointWidth;

			public int ZoomPointHeight => _zoomPointHeight;

			/// <summary>
			/// Rejects negative values but accepts zero for all three, so a ratio of 0 is a valid
			/// object even though HighlightFeaturesEx passes null instead of building one for 0.
			/// </summary>
			public ZoomInformation(double zoomRatio, int zoomPointWidth, int zoomPointHeight)
			{
				if (zoomRatio < 0.0)
				{
					throw new ArgumentOutOfRangeException("zoomRatio", zoomRatio, "zoomRatio must not be less than 0");
				}
				if (zoomPointWidth < 0)
				{
					throw new ArgumentOutOfRangeException("zoomPointWidth", zoomPointWidth, "zoomPointWidth must not be less than 0");
				}
				if (zoomPointHeight < 0)
				{
					throw new ArgumentOutOfRangeException("zoomPointHeight", zoomPointHeight, "zoomPointHeight must not be less than 0");
				}
				_zoomRatio = zoomRatio;
				_zoomPointWidth = zoomPointWidth;
				_zoomPointHeight = zoomPointHeight;
			}
		}

		/// <summary>
		/// Describes one entity read from the host drawing, with an optional set of attribute
		/// columns kept as three parallel arrays indexed by field.
		/// </summary>
		public class NativeEntity
		{
			public enum NativeDataType
			{
				Unknown,
				Integer,
				Real,
				Character,
				Point
			}

			public enum NativeGeometryType
			{
				Unknown,
				Point,
				Line,
				Circle,
				LWPolyline,
				Polyline2D,
				Polyline3D,
				PolygonMesh,
				Face,
				MText,
				Raster,
				Spline,
				MPolygon,
				Arc
			}

			private NativeGeometryType _nativeType;

			private long _EID;

			/// <summary>
			/// Starts at -1, meaning the entity isn't linked to a stored feature; PartOfTB reads
			/// this sentinel.
			/// </summary>
			private long _FID = -1L;

			private long _TID = -1L;

			private ConnectionIdentifier _connectionIdentifier;

			private Geometry _geometry;

			private NativeDataType[] _dataTypes;

			private string[] _dataColumns;

			private string[] _dataValues;

			public NativeGeometryType NativeType => _nativeType;

			public long EID => _EID;

			public long FID => _FID;

			public long TID => _TID;

			/// <summary>
			/// True for any FID of 0 or more; the default -1 or any other negative value counts as
			/// unlinked.
			/// </summary>
			public bool PartOfTB => _FID > -1;

			public ConnectionIdentifier ConnectionIdentifier => _connectionIdentifier;

			public Geometry Geometry => _geometry;

			public NativeDataType[] DataTypes => _dataTypes;

			public string[] DataColumns => _dataColumns;

			public string[] DataValues => _dataValues;

			/// <summary>
			/// The three data arrays must be all null (no attribute data, the fields stay null) or
			/// all non-null with equal lengths. For example, 3 types, 3 columns and 2 values throws
			/// ArgumentOutOfRangeException naming dataValues.
			/// </summary>
			public NativeEntity(NativeGeometryType nativeType, long EID, long FID, long TID, ConnectionIdentifier connectionIdentifier, Geometry geometry, NativeDataType[] dataTypes, string[] dataColumns, string[] dataValues)
			{
				_nativeType = nativeType;
				_EID = EID;
				_FID = FID;
				_TID = TID;
				_connectionIdentifier = connectionIdentifier;
				_geometry = geometry;
				// All three null is the accepted no-data case; returning here leaves the data
				// fields null rather than empty arrays.
				if (dataTypes == null && dataColumns == null && dataValues == null)
				{
					return;
				}
				if (dataTypes == null)
				{
					throw new ArgumentException("NativeEntity.ctor: one of the object data parameters is null, but others not.", "dataTypes");
				}
				if (dataColumns == null)
				{
					throw new ArgumentException("NativeEntity.ctor: one of the object data parameters is null, but others not.", "dataColumns");
				}
				if (dataValues == null)
				{
					throw new ArgumentException("NativeEntity.ctor: one of the object data parameters is null, but others not.", "dataValues");
				}
				// dataTypes sets the expected field count that the other two arrays are checked
				// against.
				int fieldCount = dataTypes.Length;
				if (dataColumns.Length != fieldCount)
				{
					throw new ArgumentOutOfRangeException("dataColumns", dataColumns.Length, "NativeEntity.ctor: object data field size does not match.");
				}
				if (dataValues.Length != fieldCount)
				{
					throw new ArgumentOutOfRangeException("dataValues", dataValues.Length, "NativeEntity.ctor: object data field size does not match.");
				}
				_dataTypes = dataTypes;
				_dataColumns = dataColumns;
				_dataValues = dataValues;
			}
		}

		/// <summary>
		/// Describes one edit made in the host editor (added, modified or deleted) and is carried
		/// to subscribers by EditorActionEventArgs.
		/// </summary>
		public class EditorAction
		{
			public enum ActionType
			{
				Unknown,
				Added,
				Modified,
				Deleted
			}

			public enum GeometryType
			{
				Unknown,
				Point,
				LineString,
				Polygon,
				MultiPolygon,
				MultiLineString
			}

			private ActionType _actionType;

			private Feature _feature;

			private GeometryType _geometryType;

			/// <summary>
			/// EID, FID and TID default to -1; the constructors always overwrite them with the
			/// caller's values.
			/// </summary>
			private long _EID = -1L;

			private long _FID = -1L;

			private long _TID = -1L;

			private Geometry _geometry;

			/// <summary>
			/// Keeps -1.0 and an empty label unless the longer constructor overloads supply them,
			/// so -1.0 means no orientation was given.
			/// </summary>
			private double _orientation = -1.0;

			private string _labelText = "";

			public ActionType Action => _actionType;

			public GeometryType GeomType => _geometryType;

			public long EID => _EID;

			public Feature Feature
			{
				get
				{
					return _feature;
				}
				set
				{
					_feature = value;
				}
			}

			public long FID => _FID;

			public long TID
			{
				get
				{
					return _TID;
				}
				set
				{
					_TID = value;
				}
			}

			public Geometry Geometry => _geometry;

			public double Orientation => _orientation;

			public string LabelText => _labelText;

			public EditorAction(ActionType actionType, Feature feature, GeometryType geometryType, long EID, long FID, long TID, Geometry geometry)
			{
				_actionType = actionType;
				_geometryType = geometryType;
				_feature = feature;
				_EID = EID;
				_FID = FID;
				_TID = TID;
				_geometry = geometry;
			}

			public EditorAction(ActionType actionType, Feature feature, GeometryType geometryType, long EID, long FID, long TID, Geometry geometry, double orientation)
				: this(actionType, feature, geometryType, EID, FID, TID, geometry)
			{
				_orientation = orientation;
			}

			public EditorAction(ActionType actionType, Feature feature, GeometryType geometryType, long EID, long FID, long TID, Geometry geometry, double orientation, string labelText)
				: this(actionType, feature, geometryType, EID, FID, TID, geometry, orientation)
			{
				_labelText = labelText;
			}
		}

		public class EditorActionEventArgs : EventArgs
		{
			private int _connectionHandle;

			private EditorAction _action;

			/// <summary>
			/// Defaults to true; a handler may set AutoRegenerate to false, and only the raising
			/// code decides what that changes.
			/// </summary>
			private bool _autoRegen = true;

			public int ConnectionHandle => _connectionHandle;

			public EditorAction Action => _action;

			public bool AutoRegenerate
			{
				get
				{
					return _autoRegen;
				}
				set
				{
					_autoRegen = value;
				}
			}

			public EditorActionEventArgs(int connectionHandle, EditorAction action)
			{
				_connectionHandle = connectionHandle;
				_action = action;
			}

			public EditorActionEventArgs(int connectionHandle, EditorAction action, bool autoRegenerate)
				: this(connectionHandle, action)
			{
				_autoRegen = autoRegenerate;
			}
		}

		/// <summary>
		/// Carries an exception from the host editor; subscribers set Handled to report that they
		/// dealt with it, and the raiser reads the flag.
		/// </summary>
		public class EditorExceptionEventArgs : EventArgs
		{
			private bool handled;

			private FeatureClass featureClass;

			private IMException exception;

			public FeatureClass FeatureClass => featureClass;

			public IMException Exception => exception;

			public bool Handled
			{
				get
				{
					return handled;
				}
				set
				{
					handled = value;
				}
			}

			public EditorExceptionEventArgs(IMException exception)
			{
				this.exception = exception;
			}

			public EditorExceptionEventArgs(IMException exception, FeatureClass featureClass)
				: this(exception)
			{
				this.featureClass = featureClass;
			}
		}

		public class ExecuteCommandEventArgs : EventArgs
		{
			private string _command;

			public string Command => _command;

			public ExecuteCommandEventArgs(string command)
			{
				_command = command;
			}
		}

		public class ExecuteUserCommandEventArgs : EventArgs
		{
			private int _connectionHandle;

			private string _commandName;

			private string[] _arguments;

			public int ConnectionHandle => _connectionHandle;

			public string CommandName => _commandName;

			public string[] Arguments => _arguments;

			public ExecuteUserCommandEventArgs(int connectionHandle, string commandName, string[] arguments)
			{
				_connectionHandle = connectionHandle;
				// The command name is stored in lower case so subscribers can compare it without
				// regard to case; a null name throws NullReferenceException here.
				_commandName = commandName.ToLower();
				_arguments = arguments;
			}
		}

		/// <summary>
		/// Event data for SridHandlingRequired: Cancel starts at the value the caller passes and
		/// ends as the validation verdict, and a new target system is carried only when the
		/// three-argument constructor is used.
		/// </summary>
		public class SridHandlingEventArgs : CancelEventArgs
		{
			private readonly bool verifyNewTargetCs;

			private readonly bool silent;

			[CanBeNull]
			private readonly CoordinateSystem.ICoordinateSystem newTargetCs;

			public bool Silent => silent;

			/// <summary>
			/// Returns true only for arguments built with a new target system;
			/// OnSridHandlingRequired passes the result as validateAsNewGlobalCs, so a null target
			/// from that constructor is still validated as a new global system.
			/// </summary>
			public bool GetNewTargetCoordinateSystem([CanBeNull] out CoordinateSystem.ICoordinateSystem coordinateSystem)
			{
				coordinateSystem = newTargetCs;
				return verifyNewTargetCs;
			}

			/// <summary>
			/// Chains to the two-argument constructor, then marks the target system as one to
			/// validate, even when it is null.
			/// </summary>
			public SridHandlingEventArgs([CanBeNull] CoordinateSystem.ICoordinateSystem newTargetCs, bool silent, bool cancel)
				: this(silent, cancel)
			{
				verifyNewTargetCs = true;
				this.newTargetCs = newTargetCs;
			}

			/// <summary>
			/// Leaves verifyNewTargetCs false, so validation is run against the current
			/// DrawingCoordinateSystem.
			/// </summary>
			public SridHandlingEventArgs(bool silent, bool cancel)
				: base(cancel)
			{
				this.silent = silent;
			}
		}

		public delegate void EditorActionEventHandler(object sender, EditorActionEventArgs e);

		public delegate void EditorExceptionEventHandler(object sender, EditorExceptionEventArgs e);

		public delegate void ExecuteCommandEventHandler(object sender, ExecuteCommandEventArgs e);

		public delegate void ExecuteUserCommandEventHandler(object sender, ExecuteUserCommandEventArgs e);

		/// <summary>
		/// Signature of DefaultSridHandler: receives connections grouped by SRID and returns true
		/// when the setup is acceptable.
		/// </summary>
		public delegate bool HandleSrid(MapInterface sender, IDictionary<long, IList<TBConnection>> sridsMappings, bool silent);

		/// <summary>
		/// Codes for how a vertex joins the next one, used with the short[] interpretations arrays
		/// passed to DrawEx and DrawNativeEntityPolygon; the 0xA and 0xB values mark the start of
		/// an inner polygon.
		/// </summary>
		public enum Interpretations
		{
			Straight = 0,
			ArcBegin = 1,
			ArcMidpoint = 2,
			ArcEnd = 3,
			BeginOfInnerPolygonStraight = 0xA,
			BeginOfInnerPolygonArcBegin = 0xB
		}

		public delegate void SridHandlingEventHandler(object sender, SridHandlingEventArgs eventArgs);

		/// <summary>
		/// Validation callback: newGlobalCs is used only when validateAsNewGlobalCs is true,
		/// sridsMappings groups connections by SRID with 0 meaning no default system, and silent
		/// suppresses WriteMessage output.
		/// </summary>
		public delegate bool ValidateCsConfigurationHandler([NotNull] MapInterface sender, [CanBeNull] CoordinateSystem.ICoordinateSystem newGlobalCs, bool validateAsNewGlobalCs, [NotNull] IDictionary<long, IList<TBConnection>> sridsMappings, bool silent);

		internal static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Starts as the static default; the CsConfigurationValidationHandler setter puts the
		/// default back whenever null is assigned, so OnSridHandlingRequired can call it without a
		/// null check.
		/// </summary>
		private ValidateCsConfigurationHandler csValidationHandler = DefaultValidateCsConfigurationHandler;

		private HandleSrid sridHandler = DefaultSridHandler;

		private bool _isHosted;

		private bool _editorReactorActive;

		public abstract ImplementedMask ImplementedMembers { get; }

		public abstract string DisplayName { get; }

		public abstract bool CanWrite { get; }

		/// <summary>
		/// Walks the flags one bit at a time from the lowest bit, adds a message for each known
		/// bit, and clears each bit so the loop stops once no bits are left. For example,
		/// NoGlobalCs | GlobalDocIncompatible (9) yields two entries, while 0 or 16 yields only
		/// UnknownReason.
		/// </summary>
		public static Dictionary<InvalidConfig, string> LocalizeCsConfigurationErrors(InvalidConfig configErrors)
		{
			Dictionary<InvalidConfig, string> dictionary = new Dictionary<InvalidConfig, string>();
			// The loop condition uses the remaining flags rather than the bit, so it ends right
			// after the highest set bit is cleared.
			for (long bit = 1L; (ulong)configErrors > 0uL; bit <<= 1)
			{
				if (((ulong)configErrors & (ulong)bit) == 1L)
				{
					dictionary.Add(InvalidConfig.NoGlobalCs, Resources.msgNoGlobalCs);
				}
				else if (((ulong)configErrors & (ulong)bit) == 4L)
				{
					dictionary.Add(InvalidConfig.DocumentCsIsNull, Resources.msgDocumentCsIsNull);
				}
				else if (((ulong)configErrors & (ulong)bit) == 2L)
				{
					dictionary.Add(InvalidConfig.DocumentsCsIncompatible, Resources.msgDocumentsCsIncompatible);
				}
				else if (((ulong)configErrors & (ulong)bit) == 8L)
				{
					dictionary.Add(InvalidConfig.GlobalDocIncompatible, Resources.msgGlobalDocIncompatible);
				}
				// Clearing the bit just tested is what lets the loop end; bits with no message,
				// such as 16, are dropped here without adding an entry.
				configErrors &= (InvalidConfig)(~bit);
			}
			// Guarantees that at least one entry is returned, so callers always have a message to
			// show.
			if (dictionary.Count == 0)
			{
				dictionary.Add(InvalidConfig.UnknownReason, Resources.msgCsConfigurationInvalid);
			}
			return dictionary;
		}

		/// <summary>
		/// Validates against the current DrawingCoordinateSystem by passing validateAsNewGlobalCs
		/// false, so the null newGlobalCs is ignored.
		/// </summary>
		public static bool DefaultSridHandler(MapInterface sender, IDictionary<long, IList<TBConnection>> sridsMappings, bool silent)
		{
			return DefaultValidateCsConfigurationHandler(sender, null, validateAsNewGlobalCs: false, sridsMappings, silent);
		}

		/// <summary>
		/// Returns true only when no message was produced. With no connections it fails, and with
		/// no global system it passes only if every document also lacks a system. With a global
		/// system it fails if any document lacks one; otherwise each SRID group is checked,
		/// stopping at the first group whose system can't be created or converted in both
		/// directions.
		/// </summary>
		public static bool DefaultValidateCsConfigurationHandler(MapInterface sender, CoordinateSystem.ICoordinateSystem newGlobalCs, bool validateAsNewGlobalCs, IDictionary<long, IList<TBConnection>> sridsMappings, bool silent)
		{
			CoordinateSystem.ITransformations transformations = sender.Transformations;
			CoordinateSystem.ICoordinateSystems coordinateSystems = sender.CoordinateSystems;
			// When validating a proposed system it replaces the current drawing system, so the
			// same checks serve both cases.
			CoordinateSystem.ICoordinateSystem globalCs = (validateAsNewGlobalCs ? newGlobalCs : sender.DrawingCoordinateSystem);
			string message = null;
			// The keys are SRIDs as built by GetConnectionMappings, where key 0 gathers documents
			// without a default coordinate system.
			int count = sridsMappings.Count;
			if (count > 0)
			{
				// Without a global system, the only valid setup is one where every document also
				// has none, so the only key is 0.
				if (globalCs == null)
				{
					// Example: keys {0} pass with no message, keys {0, 31467} fail because some
					// documents have a system, and keys {31467} alone fail because no global
					// system exists.
					if (sridsMappings.ContainsKey(0L))
					{
						if (1 != count)
						{
							message = (validateAsNewGlobalCs ? Resources.msgTbDocumentsRequireGlobalCs : Resources.msgGlobNullDocDifferent);
						}
					}
					else
					{
						message = (validateAsNewGlobalCs ? Resources.msgAllTbDocumentCsRequireGlobalCs : Resources.msgNoGlobalCs);
					}
				}
				else if (sridsMappings.ContainsKey(0L))
				{
					// A global system is set, so every document without its own system is listed
					// by name in the error.
					IList<TBConnection> list = sridsMappings[0L];
					StringBuilder stringBuilder = new StringBuilder();
					foreach (TBConnection item in list)
					{
						stringBuilder.AppendLine(string.Format(Resources.listItemDocumentName, item.DocumentName));
					}
					message = ((!validateAsNewGlobalCs) ? string.Format(Resources.msgMapHasCsDocHasNone, stringBuilder) : string.Format(Resources.msgGlobalCsRequiresCsForAllDocuments, stringBuilder));
				}
				else
				{
					// Reset in the finally block after each group so objects created for one SRID
					// are never disposed twice or reused for the next.
					CoordinateSystem.ITransformation docToGlobal = null;
					CoordinateSystem.ITransformation globalToDoc = null;
					CoordinateSystem.ICoordinateSystem docCs = null;
					TBConnection connection = null;
					// Each group is checked through its first connection only, since all
					// connections in a group share the same SRID.
					foreach (KeyValuePair<long, IList<TBConnection>> sridsMapping in sridsMappings)
					{
						try
						{
							connection = sridsMapping.Value[0];
							// Loads the WKT for this SRID through the data layer for that
							// connection, then builds a coordinate system from it.
							ICsDescription csDescription = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(connection).CreateStructureSupport(connection).GetCoordinateSystem(sridsMapping.Key);
							if ((docCs = coordinateSystems.CreateFromWKT(csDescription.Wkt)) != null)
							{
								// Both directions must be creatable; the reverse is tried only if
								// doc-to-global succeeded, so at most one message is set per
								// group.
								if ((docToGlobal = transformations.Create(docCs, globalCs, false)) == null)
								{
									message = string.Format(Resources.msgConversionDocToGlobalInvalid, connection.DocumentName);
								}
								else if ((globalToDoc = transformations.Create(globalCs, docCs, false)) == null)
								{
									message = string.Format(Resources.msgConversionGlobalToDocInvalid, connection.DocumentName);
								}
							}
							else
							{
								// When the system can't be built, the message names one document
								// or, for a shared SRID, lists every document in the group, with
								// null names shown as empty.
								bool multipleDocuments = sridsMapping.Value.Count > 1;
								string format = ((!multipleDocuments) ? Resources.msgCannotCreateCsForDoc : Resources.msgCannotCreateCsForDocs);
								string documentNames;
								if (multipleDocuments)
								{
									StringBuilder nameList = new StringBuilder();
									foreach (TBConnection document in sridsMapping.Value)
									{
										nameList.AppendLine(string.Format(Resources.listItemDocumentName, document.DocumentName ?? string.Empty));
									}
									documentNames = nameList.ToString();
								}
								else
								{
									documentNames = connection.DocumentName;
								}
								message = string.Format(format, documentNames);
							}
						}
						catch (CoordinateSystem.CoordinateSystemException exception)
						{
							// The text depends on whether a proposed system or the current setup
							// is being validated; the exception is logged and the loop stops at
							// once.
							StringBuilder errorText = new StringBuilder();
							if (!validateAsNewGlobalCs)
							{
								errorText.AppendLine(Resources.msgCsConfigurationInvalid);
								errorText.Append(Resources.msgAskAdminToCorrectWorkspaceSettings);
							}
							else
							{
								errorText.Append(Resources.error_ValidationCsConfigurationFailed);
							}
							message = errorText.ToString();
							logger.Error("An unknown error occurred trying to validate the current coordinate system configuration", exception);
							break;
						}
						finally
						{
							// Runs on success, failure and exception alike, so the transformations
							// and the document system are disposed for every group.
							docToGlobal?.Dispose();
							globalToDoc?.Dispose();
							docCs?.Dispose();
							docToGlobal = null;
							globalToDoc = null;
							docCs = null;
						}
						// Stops at the first failing group, so only one message is ever reported.
						if (message != null)
						{
							break;
						}
					}
				}
			}
			else
			{
				// An empty mapping means no document is open, which counts as invalid.
				message = Resources.msgNoActiveDocuments;
			}
			// In silent mode the message is still produced, so the return value reflects it, but
			// nothing is written.
			if (message != null && !silent)
			{
				sender.WriteMessage(message, hintImportant: true);
			}
			// A null message means every check passed.
			return message == null;
		}

		/// <summary>
		/// Calls Dispose(false) so subclasses can release unmanaged resources; a
		/// FileNotFoundException thrown during that cleanup is swallowed so it can't escape the
		/// finalizer thread.
		/// </summary>
		~MapInterface()
		{
			try
			{
				Dispose(false);
			}
			catch (FileNotFoundException)
			{
			}
		}

		protected MapInterface()
			: this(isHosted: false)
		{
		}

		/// <summary>
		/// Runs before any subclass constructor body, so the ImplementedMembers and ConnectToServer
		/// overrides it calls must not depend on fields the subclass sets in its own constructor.
		/// </summary>
		protected MapInterface(bool isHosted)
		{
			// Builds a context string from the instance's ToString and the name of the method in
			// the top stack frame, used only as the exception text below.
			string context = this?.ToString() + new StackTrace().GetFrame(0).GetMethod().Name.ToString();
			_isHosted = isHosted;
			// Only hosted instances that advertise ConnectToServer try to connect; a false result
			// throws, so the object is never handed to the caller in an unconnected hosted state.
			if (_isHosted && IsImplemented(ImplementedMask.ConnectToServer) && !ConnectToServer())
			{
				throw new CouldNotConnectToGSException(context);
			}
		}

		/// <summary>
		/// True if any of the given bits is set, so passing a composite such as AllCs tests for at
		/// least one member; code that needs the full group compares the masked value with the
		/// group, as ValidateCsConversion does.
		/// </summary>
		public bool IsImplemented(ImplementedMask member)
		{
			return (ImplementedMembers & member) != ImplementedMask.None;
		}

		public virtual bool ConnectToServer()
		{
			return false;
		}

		public virtual void DisconnectFromServer()
		{
		}

		public virtual int PrepareDrawing(bool createNewDocument, bool closePreviousDocument, bool buildPopupInfo)
		{
			return -1;
		}

		public virtual void PrepareDrawing2(string dwtPath)
		{
		}

		public virtual int AddConnection(TBConnection tbConnection)
		{
			return -1;
		}

		public virtual int AddConnection2(TBConnection tbConnection, string userID)
		{
			return -1;
		}

		public virtual void CloseConnection(int connectionHandle)
		{
		}

		public virtual int GetConnectionHandle(TBConnection tbConnection)
		{
			return -1;
		}

		public virtual TBConnection GetTBConnection(int connectionHandle)
		{
			return null;
		}

		public virtual void Draw(int connectionHandle, string[] geomTablesAndClauses)
		{
		}

		public virtual void RefreshGraphics()
		{
		}

		public virtual void Regenerate(int connectionHandle, MapFeatureClassFIDs featureClassFIDs)
		{
		}

		public virtual void ReloadMetaTables(int connectionHandle)
		{
		}

		public virtual void SetFocus()
		{
		}

		public virtual MapPromptStatus GetLinkInfo(string prompt, out int[] arrHandles, out long[] arrFIDs, out long[] arrTabIDs)
		{
			arrHandles = null;
			arrFIDs = (arrTabIDs = null);
			return MapPromptStatus.Cancel;
		}

		/// <summary>
		/// Calls the prompt overload with a null prompt, so an override of that overload serves
		/// both.
		/// </summary>
		public virtual MapPromptStatus GetLinkInfo(out int[] arrHandles, out long[] arrFIDs, out long[] arrTabIDs)
		{
			return GetLinkInfo(null, out arrHandles, out arrFIDs, out arrTabIDs);
		}

		public virtual MapPromptStatus GetLinkeInfoImplied(out int[] arrHandles, out long[] arrFIDs, out long[] arrTabIDs)
		{
			arrHandles = null;
			arrFIDs = (arrTabIDs = null);
			return MapPromptStatus.Cancel;
		}

		public virtual void HighlightFeatures(int connectionHandle, MapFeatureClassFIDs FIDs, int highlightMode, bool zoomGoTo)
		{
			// Maps the boolean onto a zoom ratio: true gives 30, false gives 0. A ratio of 0 then
			// becomes a null ZoomInformation, meaning no zoom.
			HighlightFeaturesEx(connectionHandle, FIDs, highlightMode, (!zoomGoTo) ? 0 : 30);
		}

		public virtual void UnhighlightFeatures(int connectionHandle)
		{
		}

		public virtual void MarkPoints(int connectionHandle, long[] FIDs, string symbolName)
		{
		}

		public virtual void MarkPoints(int connectionHandle, double[] coordinates, string symbolName)
		{
		}

		public virtual void UnmarkPoints(int connectionHandle)
		{
		}

		public virtual void UnmarkPoints(int connectionHandle, double[] coordinates, double tolerance)
		{
		}

		/// <summary>
		/// Wraps a ratio in ZoomInformation with width and height 0 and forwards to the
		/// ZoomInformation overload; a negative ratio throws from the ZoomInformation constructor.
		/// </summary>
		public virtual void HighlightFeaturesEx(int connectionHandle, MapFeatureClassFIDs FIDs, int highlightMode, double zoomRatio)
		{
			// 0.0 is taken as no zoom and becomes null rather than a zero-ratio object.
			ZoomInformation zoomInfo = ((0.0 != zoomRatio) ? new ZoomInformation(zoomRatio, 0, 0) : null);
			HighlightFeaturesEx(connectionHandle, FIDs, highlightMode, zoomInfo);
		}

		public virtual void HighlightFeaturesEx(int connectionHandle, MapFeatureClassFIDs FIDs, int highlightMode, ZoomInformation zoomInfo)
		{
		}

		public virtual bool Select(int connectionHandle, string prompt, out long[] arrFIDs, out long[] arrTabIDs)
		{
			arrFIDs = (arrTabIDs = null);
			return false;
		}

		public virtual void DrawEx(int connectionHandle, int drawingDocumentHandle, string[] geomTablesAndClauses, double[] insideOfPolygon, short[] interpretations, bool useGlobalSpatialMask)
		{
		}

		public virtual void DrawEx(int connectionHandle, int drawingDocumentHandle, string[] geomTablesAndClauses, Polygon polygon, bool useGlobalSpatialMask)
		{
		}

		public virtual Polygon GetRectangle(int connectionHandle, string firstPrompt, string secondPrompt)
		{
			return null;
		}

		public virtual Polygon GetPolygon(int connectionHandle, string prompt)
		{
			return null;
		}

		public virtual MapPromptPointResult GetPoint(int connectionHandle, string prompt)
		{
			return new MapPromptPointResult(MapPromptStatus.Undefined, null);
		}

		public virtual IDisposable StartDrawingEditorInteraction(object sourceControl)
		{
			return null;
		}

		public virtual void EnableDocumentActivation(bool enable)
		{
		}

		public virtual double[] GetDrawingExtrems(int connectionHandle)
		{
			return null;
		}

		public virtual void WriteMessage(string message)
		{
		}

		/// <summary>
		/// Drops the importance hint by default; overrides that can emphasize a message use it, as
		/// the validation code does with hintImportant true.
		/// </summary>
		public virtual void WriteMessage(string message, bool hintImportant)
		{
			WriteMessage(message);
		}

		public virtual void AcedPostCommandPrompt()
		{
		}

		public virtual bool GetYesNo(string question)
		{
			return false;
		}

		/// <summary>
		/// The base version reports aborted = true, so callers can tell that no answer was given
		/// apart from a plain "no".
		/// </summary>
		public virtual bool GetYesNo(string question, out bool aborted)
		{
			aborted = true;
			return false;
		}

		public virtual int GetKeyword(string question, string[] keywordList)
		{
			return -1;
		}

		public virtual int GetKeyword(MapPromptKeywordOptions options)
		{
			return -1;
		}

		public virtual void ZoomGoTo(int connectionHandle, double minX, double minY, double maxX, double maxY)
		{
		}

		public virtual void ZoomGoTo(int connectionHandle, MapFeatureClassFIDs fids, ZoomInformation zoomInfo)
		{
		}

		public virtual void ClearPickFirstSet()
		{
		}

		public virtual void DefineSelectionSet(int connectionHandle, MapFeatureClassFIDs FIDs)
		{
		}

		public virtual void ZoomToBoundary(int connectionHandle, string boundaryID)
		{
		}

		public virtual void ExecuteNativeCommand(string command)
		{
		}

		public virtual double[] DigitizePoint(int connectionHandle, string prompt, string featureTableName, int noDimensions, bool onlyOne)
		{
			return null;
		}

		public virtual LineString DigitizeLineString(int connectionHandle, string prompt, string featureTableName, int noDimensions, bool onlyOne)
		{
			return null;
		}

		/// <summary>
		/// Ignores promptForHeight and calls the five-argument overload, so overriding only that
		/// overload also covers this one.
		/// </summary>
		public virtual LineString DigitizeLineString(int connectionHandle, string prompt, string featureTableName, int noDimensions, bool onlyOne, bool promptForHeight)
		{
			return DigitizeLineString(connectionHandle, prompt, featureTableName, noDimensions, onlyOne);
		}

		public virtual Polygon DigitizePolygon(int connectionHandle, string prompt, string featureTableName, int noDimensions, bool onlyOne)
		{
			return null;
		}

		public virtual bool Delete(int connectionHandle, string prompt, out long[] arrFIDs, out long[] arrTabIDs)
		{
			arrFIDs = (arrTabIDs = null);
			return false;
		}

		public virtual bool Update(int connectionHandle, string prompt, out long[] arrFIDs, out long[] arrTabIDs)
		{
			arrFIDs = (arrTabIDs = null);
			return false;
		}

		public virtual void GetPointGeometries(int connectionHandle, long[] arrFIDs, out double[] arrX, out double[] arrY, out double[] arrZ, out double[] arrOri)
		{
			double[] empty = null;
			arrOri = null;
			arrX = (arrY = (arrZ = empty));
		}

		public virtual bool GetOrientation(int connectionHandle, string prompt, double dFromX, double dFromY, MeasuringUnitOptions.MeasuringUnitDoubleOption defaultValue, out double orientationGon)
		{
			orientationGon = 0.0;
			return false;
		}

		public virtual bool GetDistance(int connectionHandle, string prompt, double dFromX, double dFromY, out double distance)
		{
			distance = 0.0;
			return false;
		}

		/// <summary>
		/// Ignores the default value and falls back to the overload without it.
		/// </summary>
		public virtual bool GetDistance(int connectionHandle, string prompt, double dFromX, double dFromY, double? defaultValue, out double distance)
		{
			return GetDistance(connectionHandle, prompt, dFromX, dFromY, out distance);
		}

		public virtual Geometry GetLSGeometry(int connectionHandle, long FID, int noDimensions)
		{
			return null;
		}

		public virtual SpatialMaskBits GetSpatialMask()
		{
			return SpatialMaskBits.Empty;
		}

		public virtual void SetSpatialMask(SpatialMaskBits mask)
		{
		}

		public virtual void SetSpatialMaskEx(SpatialMaskBits mask, bool useSDO_RELATE)
		{
		}

		/// <summary>
		/// All out values are set to -1 and Cancel is returned, so callers must check the status
		/// before using the indices or IDs.
		/// </summary>
		public virtual MapPromptStatus ChooseFeature(int connectionHandle, string prompt, out long FID, out long TID, out int firstPointIndex, out int secondPointIndex)
		{
			FID = (TID = -1L);
			firstPointIndex = (secondPointIndex = -1);
			return MapPromptStatus.Cancel;
		}

		public virtual void SetDBWorkspaceID(int connectionHandle, long jobID)
		{
		}

		public virtual void SetJobHistoricalView(int connectionHandle, string historicalDate)
		{
		}

		public virtual NativeEntity[] GetNativeEntities(CoordinateSystem.ICoordinateSystem coordinateSystem, int noDimensions, bool onlyOne)
		{
			return null;
		}

		public virtual void EraseNativeEntities(long[] EIDs)
		{
		}

		/// <summary>
		/// Returns an empty array rather than null, so callers can iterate the result without a
		/// null check.
		/// </summary>
		public virtual long[] DrawNativeEntityPolygon(CoordinateSystem.ICoordinateSystem coordinateSystem, double[] ordinates, short[] interpretations, int color, string patternName, double patternScale, double patternSpace)
		{
			return new long[0];
		}

		public virtual long[] DrawNativeEntityPolygon(CoordinateSystem.ICoordinateSystem coordinateSystem, Polygon polygon, int color, string patternName, double patternScale, double patternSpace)
		{
			return new long[0];
		}

		/// <summary>
		/// Lets a subclass or caller raise ViewportChanged; handlers receive a null sender and
		/// empty arguments.
		/// </summary>
		public void ViewportChangedByMe()
		{
			if (this.ViewportChanged != null)
			{
				this.ViewportChanged(null, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Cancel starts as true when any AllCs member is missing. OnSridHandlingRequired then
		/// returns early without changing it, so such implementations always get false; complete
		/// ones get the validation verdict.
		/// </summary>
		public virtual bool ValidateCsConversion(bool silent)
		{
			SridHandlingEventArgs sridHandlingEventArgs = new SridHandlingEventArgs(silent, (ImplementedMembers & ImplementedMask.AllCs) != ImplementedMask.AllCs);
			OnSridHandlingRequired(sridHandlingEventArgs);
			return !sridHandlingEventArgs.Cancel;
		}

		/// <summary>
		/// Same chain as the other overload, but the arguments carry newTargetCs, so validation
		/// checks every document against that proposed system instead of the current one.
		/// </summary>
		public virtual bool ValidateCsConversion([CanBeNull] CoordinateSystem.ICoordinateSystem newTargetCs, bool silent)
		{
			SridHandlingEventArgs sridHandlingEventArgs = new SridHandlingEventArgs(newTargetCs, silent, (ImplementedMembers & ImplementedMask.AllCs) != ImplementedMask.AllCs);
			OnSridHandlingRequired(sridHandlingEventArgs);
			return !sridHandlingEventArgs.Cancel;
		}

		public virtual void SourceCoordinateSystemUpdated([NotNull] TBConnection connection, [CanBeNull] string coordsysCode)
		{
		}

		/// <summary>
		/// Validates the whole setup first and throws CurrentConfigInvalidException with
		/// UnknownReason if it fails, then defers to the direction-specific check.
		/// </summary>
		internal protected virtual bool IsConversionNeeded(TBConnection docConnection, bool fromDocToGlobal, bool silent)
		{
			if (docConnection == null)
			{
				throw new ArgumentNullException("docConnection");
			}
			// Implementations that lack any AllCs member always fail this check, as
			// ValidateCsConversion shows, so they reach the throw.
			if (!ValidateCsConversion(silent))
			{
				throw new CurrentConfigInvalidException(InvalidConfig.UnknownReason);
			}
			if (fromDocToGlobal)
			{
				return IsConversionFromDocToGlobalNeeded(docConnection, silent);
			}
			return IsConversionFromGlobalToDocCsNeeded(docConnection, silent);
		}

		/// <summary>
		/// The base rule: a conversion is needed only when both the drawing and the document have a
		/// coordinate system; the silent flag isn't used here.
		/// </summary>
		protected virtual bool IsConversionFromDocToGlobalNeeded(TBConnection docConnection, bool silent)
		{
			if (docConnection == null)
			{
				throw new ArgumentNullException("docConnection");
			}
			return DrawingCoordinateSystem != null && docConnection.DefaultCoordinateSystem != null;
		}

		protected virtual bool IsConversionFromGlobalToDocCsNeeded(TBConnection docConnection, bool silent)
		{
			if (docConnection == null)
			{
				throw new ArgumentNullException("docConnection");
			}
			return DrawingCoordinateSystem != null && docConnection.DefaultCoordinateSystem != null;
		}

		/// <summary>
		/// Builds a transformation between the document's default system and a clone of the drawing
		/// system. It throws when AllCs is incomplete, the connection is null or no drawing system
		/// exists, and it returns null after an optional message when the document system or
		/// transformation can't be built, or when the library fails to initialize.
		/// </summary>
		internal protected virtual CoordinateSystem.ITransformation CreateTransformation(TBConnection docConnection, bool docToGlobal, bool silent)
		{
			// Unlike IsImplemented, this requires every AllCs bit, so a partly implemented
			// subclass gets NotSupportedException.
			if ((ImplementedMembers & ImplementedMask.AllCs) != ImplementedMask.AllCs)
			{
				throw new NotSupportedException();
			}
			if (docConnection == null)
			{
				throw new ArgumentNullException("docConnection");
			}
			CoordinateSystem.ICoordinateSystem globalCs = DrawingCoordinateSystem;
			if (globalCs == null)
			{
				throw new CurrentConfigInvalidException(InvalidConfig.NoGlobalCs);
			}
			// Works on a clone so that disposing it below never affects the drawing's own system.
			globalCs = (CoordinateSystem.ICoordinateSystem)globalCs.Clone();
			CoordinateSystem.ITransformation transformation = null;
			ICsDescription defaultCoordinateSystem = docConnection.DefaultCoordinateSystem;
			CoordinateSystem.ICoordinateSystem docCs = null;
			try
			{
				// The document's default system is read without a null check, so a document
				// without one makes this line throw instead of returning null.
				if ((docCs = CoordinateSystems.CreateFromWKT(defaultCoordinateSystem.Wkt)) != null)
				{
					if (docToGlobal)
					{
						if ((transformation = Transformations.Create(docCs, globalCs, true)) == null && !silent)
						{
							WriteMessage(string.Format(Resources.msgConversionDocToGlobalInvalid, docConnection.DocumentName), hintImportant: true);
						}
					}
					else
					{
						if ((transformation = Transformations.Create(globalCs, docCs, true)) == null && !silent)
						{
							WriteMessage(string.Format(Resources.msgConversionGlobalToDocInvalid, docConnection.DocumentName), hintImportant: true);
						}
					}
				}
				else if (!silent)
				{
					WriteMessage(string.Format(Resources.msgCannotCreateCsForDoc, defaultCoordinateSystem.Id, docConnection.DocumentName), hintImportant: true);
				}
			}
			catch (CoordinateSystem.InitializeException)
			{
				if (!silent)
				{
					WriteMessage(Resources.msgCsInitFailed, hintImportant: true);
				}
			}
			finally
			{
				// Both systems are disposed only when no transformation was built; when one is
				// returned, neither is disposed here.
				if (transformation == null)
				{
					docCs?.Dispose();
					globalCs?.Dispose();
				}
			}
			return transformation;
		}

		public virtual CoordinateSystem.ITransformations Transformations => null;

		public virtual CoordinateSystem.ICoordinateSystems CoordinateSystems => null;

		/// <summary>
		/// Groups open connections by the SRID of their default coordinate system, using 0 for
		/// connections without one. Example: A (31467), B (none), C (31467) gives {31467: [A, C],
		/// 0: [B]}. Returns null unless both Connections and GetConnectionHandle are advertised,
		/// and OnSridHandlingRequired skips validation in that case.
		/// </summary>
		public IDictionary<long, IList<TBConnection>> GetConnectionMappings()
		{
			if ((ImplementedMembers & ImplementedMask.Connections) > ImplementedMask.None && (ImplementedMembers & ImplementedMask.GetConnectionHandle) > ImplementedMask.None)
			{
				IDictionary<long, IList<TBConnection>> dictionary = new Dictionary<long, IList<TBConnection>>();
				TBConnection connection;
				IList<TBConnection> list;
				long srid;
				foreach (int handle in Connections)
				{
					connection = GetTBConnection(handle);
					ICsDescription defaultCoordinateSystem = connection.DefaultCoordinateSystem;
					// Key 0 is the marker DefaultValidateCsConfigurationHandler uses for documents
					// without a system.
					srid = ((defaultCoordinateSystem != null) ? defaultCoordinateSystem.Id : 0L);
					if (dictionary.ContainsKey(srid))
					{
						list = dictionary[srid];
					}
					else
					{
						dictionary.Add(srid, list = new List<TBConnection>());
					}
					list.Add(connection);
				}
				return dictionary;
			}
			// Null, not an empty dictionary, so callers can tell "not supported" apart from "no
			// connections"; an empty dictionary is reported by the default handler as no active
			// documents.
			return null;
		}

		public virtual bool ContainsLayer(FeatureClass featureClass)
		{
			return false;
		}

		public ValidateCsConfigurationHandler CsConfigurationValidationHandler
		{
			get
			{
				return csValidationHandler;
			}
			set
			{
				// Assigning null restores the default handler, so the property never returns null.
				csValidationHandler = value ?? new ValidateCsConfigurationHandler(DefaultValidateCsConfigurationHandler);
			}
		}

		/// <summary>
		/// The system the drawing is shown in, also called the global system by the validation
		/// code; null in the base class, which makes the base conversion checks return false.
		/// </summary>
		public virtual CoordinateSystem.ICoordinateSystem DrawingCoordinateSystem
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		protected virtual void SwitchEditorReactor(bool switchOn)
		{
		}

		public virtual bool ConnectedToServer => false;

		public virtual int[] Connections => null;

		public bool IsHosted => _isHosted;

		public virtual bool MultithreadingSupport => true;

		/// <summary>
		/// Stores the requested state even when it can't be applied, and calls SwitchEditorReactor
		/// only on an actual change.
		/// </summary>
		public bool EditorReactorActive
		{
			get
			{
				return _editorReactorActive;
			}
			set
			{
				if (_editorReactorActive != value)
				{
					_editorReactorActive = value;
					// The switch is applied only if the subclass implements it and either has no
					// server connection step or is already connected; otherwise only the flag
					// changes.
					if (IsImplemented(ImplementedMask.SwitchEditorReactor) && (!IsImplemented(ImplementedMask.ConnectToServer) || ConnectedToServer))
					{
						SwitchEditorReactor(_editorReactorActive);
					}
				}
			}
		}

		public virtual event CancelEventHandler Closing;

		public virtual event EventHandler Closed;

		public virtual event ExecuteCommandEventHandler ExecuteCommand;

		public virtual event ExecuteUserCommandEventHandler ExecuteUserCommand;

		/// <summary>
		/// Raised only through ViewportChangedByMe; unlike most events here it isn't virtual.
		/// </summary>
		public event EventHandler ViewportChanged;

		public virtual event EditorActionEventHandler EditorActionOccured;

		public virtual event EditorExceptionEventHandler EditorExceptionOccured;

		public event SridHandlingEventHandler SridHandlingRequired;

		/// <summary>
		/// Does nothing unless every AllCs member is implemented. Subscribers run first and may
		/// cancel; if none cancels, Cancel is overwritten with the validator's verdict, so an
		/// initial Cancel value is replaced once validation runs.
		/// </summary>
		protected virtual void OnSridHandlingRequired(SridHandlingEventArgs eventArgs)
		{
			if ((ImplementedMembers & ImplementedMask.AllCs) != ImplementedMask.AllCs)
			{
				return;
			}
			bool proceed = true;
			// A subscriber that sets Cancel stops validation here, and the caller receives false.
			if (this.SridHandlingRequired != null)
			{
				this.SridHandlingRequired(this, eventArgs);
				proceed = !eventArgs.Cancel;
			}
			if (!proceed)
			{
				return;
			}
			// When the connection members aren't implemented the mapping is null and Cancel keeps
			// whatever value it had, including the initial one from the constructor.
			IDictionary<long, IList<TBConnection>> connectionMappings = GetConnectionMappings();
			if (connectionMappings != null)
			{
				// True only for arguments built with a target system, which switches the validator
				// to checking that system instead of the drawing's.
				bool validateAsNewGlobalCs = eventArgs.GetNewTargetCoordinateSystem(out var coordinateSystem);
				eventArgs.Cancel = !CsConfigurationValidationHandler(this, coordinateSystem, validateAsNewGlobalCs, connectionMappings, eventArgs.Silent);
			}
		}

		/// <summary>
		/// Standard dispose pattern: managed cleanup through Dispose(true), then the finalizer is
		/// suppressed so Dispose(false) doesn't run a second time.
		/// </summary>
		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Empty in the base class; subclasses override it to release resources, with disposing
		/// false when called from the finalizer.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
		}
	}
}
