using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Doc.FeatureContainers;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.Doc.PointNumbering;
using Autodesk.Map.IM.Data.Doc.Schematics;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Jobs3.JobLocking;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.TbpReader;
using JetBrains.Annotations;
using log4net;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.DAL.Sys;

namespace Autodesk.Map.IM.Data
{
	/// <summary>
	/// Connection to a Topobase day base.
	/// </summary>
	/// <remarks>
	/// For each open of a Topobase database a TBConnection object is instanced.
	/// </remarks>
	public class TBConnection : Connection
	{
		private const int NoOfTables = 2;

		#region TBConnection members
		private bool          _internalSysConnection;
		private SysConnection _sysConnection;
		internal IIntersectionCalculator  _intersectionCalculator;

		private readonly ITBConnection iTBConnection;
		private readonly bool checkLastSelectedJobSettings;

		public const long DEFAULT_SRID_KEY = 1004L;
		public const long DEFAULT_SPATIAL_TOLERANCE_KEY = 1005L;
		public const long DEFAULT_DIMENSION_KEY = 1006L;
		public const long DEFAULT_MIN_X_KEY = 1007L;
		public const long DEFAULT_MIN_Y_KEY = 1008L;
		public const long DEFAULT_MIN_Z_KEY = 1009L;
		public const long DEFAULT_MAX_X_KEY = 1010L;
		public const long DEFAULT_MAX_Y_KEY = 1011L;
		public const long DEFAULT_MAX_Z_KEY = 1012L;
		public const long DEFAULT_ORIENTATION_KEY = 1016L;
		public const long DEFAULT_FEATURE_LOCKING_TYPE_KEY = 1031L;
		public const long DOCUMENT_NAME_KEY = 1035L;

		public const int CONST_DefaultDimension = 2;
		public const double CONST_DefaultTolerance = 0.0005;
		public const int CONST_NullSrid = 0;
		public const int CONST_DefaultSRID = 0;
		public const double CONST_DefaultMinX = -10d;
		public const double CONST_DefaultMaxX = 1000000d;
		public const double CONST_DefaultMinY = -10d;
		public const double CONST_DefaultMaxY = 1000000d;
		public const double CONST_DefaultMinZ = -10d;
		public const double CONST_DefaultMaxZ = 10000d;
		public const double CONST_DefaultOrientation = 100d;

		[Obsolete("Use Autodesk.Map.IM.Data.UnitType.MajorUnitID to get default document unit IDs", false)]
		public const long UNIT_DISTANCE_KEY = 1013L;
		[Obsolete("Use Autodesk.Map.IM.Data.UnitType.MajorUnitID to get default document unit IDs", false)]
		public const long UNIT_ANGLE_KEY = 1014L;
		[Obsolete("Use Autodesk.Map.IM.Data.UnitType.MajorUnitID to get default document unit IDs", false)]
		public const long UNIT_TEMPERATURE_KEY = 1015L;
		[Obsolete("Use Autodesk.Map.IM.Data.UnitType.MajorUnitID to get default document unit IDs", false)]
		public const long UNIT_AREA_KEY = 1017L;
		[Obsolete("Use Autodesk.Map.IM.Data.UnitType.MajorUnitID to get default document unit IDs", false)]
		public const long UNIT_VOLTAGE_KEY = 1018L;
		[Obsolete("Use Autodesk.Map.IM.Data.UnitType.MajorUnitID to get default document unit IDs", false)]
		public const long UNIT_MASS_KEY = 1019L;
		[Obsolete("Use Autodesk.Map.IM.Data.UnitType.MajorUnitID to get default document unit IDs", false)]
		public const long UNIT_VOLUME_KEY = 1021L;
		[Obsolete("Use Autodesk.Map.IM.Data.UnitType.MajorUnitID to get default document unit IDs", false)]
		public const long UNIT_PRESSURE_KEY = 1022L;
		[Obsolete("Use Autodesk.Map.IM.Data.UnitType.MajorUnitID to get default document unit IDs", false)]
		public const long UNIT_CURRENT_KEY = 1023L;
		[Obsolete("Use Autodesk.Map.IM.Data.UnitType.MajorUnitID to get default document unit IDs", false)]
		public const long UNIT_POWER_KEY = 1024L;
		[Obsolete("Use Autodesk.Map.IM.Data.UnitType.MajorUnitID to get default document unit IDs", false)]
		public const long UNIT_ENERGY_KEY = 1025L;
		[Obsolete("Use Autodesk.Map.IM.Data.UnitType.MajorUnitID to get default document unit IDs", false)]
		public const long UNIT_RESISTANCE_KEY = 1026L;
		[Obsolete("Use Autodesk.Map.IM.Data.UnitType.MajorUnitID to get default document unit IDs", false)]
		public const long UNIT_CONDUCTIVITY_KEY = 1027L;
		[Obsolete("Use Autodesk.Map.IM.Data.UnitType.MajorUnitID to get default document unit IDs", false)]
		public const long UNIT_CHARGE_KEY = 1028L;
		[Obsolete("Use Autodesk.Map.IM.Data.UnitType.MajorUnitID to get default document unit IDs", false)]
		public const long UNIT_CAPACITANCE_KEY = 1029L;
		[Obsolete("Use Autodesk.Map.IM.Data.UnitType.MajorUnitID to get default document unit IDs", false)]
		public const long UNIT_INDUCTANCE_KEY = 1030L;
		[Obsolete("Use Autodesk.Map.IM.Data.UnitType.MajorUnitID to get default document unit IDs", false)]
		public const long UNIT_FORCE_KEY = 1032L;
		[Obsolete("Use Autodesk.Map.IM.Data.UnitType.MajorUnitID to get default document unit IDs", false)]
		public const long UNIT_RESISTANCE_PER_LENGTH_KEY = 1033L;
		[Obsolete("Use Autodesk.Map.IM.Data.UnitType.MajorUnitID to get default document unit IDs", false)]
		public const long UNIT_FORCE_PER_LENGTH_KEY = 1034L;
		[Obsolete("Use Autodesk.Map.IM.Data.UnitType.MajorUnitID to get default document unit IDs", false)]
		public const long UNIT_MASS_PER_LENGTH_KEY = 1036L;
		[Obsolete("Use Autodesk.Map.IM.Data.UnitType.MajorUnitID to get default document unit IDs", false)]
		public const long UNIT_TORQUE_KEY = 1037L;

		public const long CURRENT_DATA_MODEL_VERSION_ID = 1001L;

		private FeatureClasses		 _featureClasses;
		private Relations _relations;
		private Infos                _infos;
		private Topics                _topics;
		private DataChecks            _dataChecks;
		private Domains               _domains;
		private Labels               _labels;
		private LabelDefs               _labelDefs;
		private TopologyList          _topologies;
		private Compounds             _compounds;
		private Regenerates           _regenerates;
		private Intersections         _intersections;
		private JobPerimeterTypes     _jobPerimeterTypes;
		private JobDictionary         _jobDictionary;
		private JobTemplateList	      _jobTemplates;
		private JobTemplateDefinitionList _jobTemplatesDefinitions;
		private Jobs                  _jobs;
		private JobStates             _jobStates;
		private JobStateTransitionList _jobStateTransitionList;
		private UFID                  _ufids;
		private TreeExplorer          _treeExplorer;
		private PositionFinder        _positionFinder;
		private RuleBases             _ruleBases;
		private RuleDefs              _ruleDefs;
		private RuleGroups            _ruleGroups;
		private Variables             _variables;
		private UtilityList           _utilities;
		private DMCodes               _dmCodes;
		private UtilityDictionary     _utilDictionary;
		private Autodesk.Map.IM.Data.Reference.ReferenceRows _referenceRows;
		private WorkflowList          _workflowList;
		private RegenerateLabelList   _regenerateLabelList;
		private UnitTypes             _unitTypes;
		private Units                 _units;
		private TemplateList          _templateList;
		private TemplateExplorerList  _templateExplorerList;
		private Autodesk.Map.IM.Data.Doc.LocationDefList _locationDefList;
		private SchemaPlanList        _schemaPlanList;
		private SchemaSettingList     _schemaSettingList;
		private PointNumberGroupList  _pointNumberGroupList;
		private FeatureContainerBase  _featureContainerBase;
		private FunctionalItemList    _functionalItemList;
		private FunctionalItemFilterList _functionalItemFilterList;
		private Autodesk.Map.IM.Data.Doc.TbSettingList _settingList;
		private Autodesk.Map.IM.Data.Doc.TbSettingsCollectionList _settingCollectionList;
		private DialogList            _dialogList;
		private Versions              _versions;
		private Autodesk.Map.IM.Data.Doc.ViewportList _viewportList;
		private LrsList               _lrsList;
		
		internal IPerimeterCalculator _perimeterCalulator = new SpatialPerimeterCalculator();

		[NotNull]
		private readonly List<ITopologyFeatureRule> _topologyFeatureRules = new List<ITopologyFeatureRule>();

		[NotNull]
		private readonly Autodesk.Map.IM.Data.Doc.UserTags _userTags = new Autodesk.Map.IM.Data.Doc.UserTags();

		private readonly object transactionLocker = new object();

        // ReSharper disable EventNeverSubscribedTo.Global
        // ReSharper disable InconsistentNaming
        // ReSharper disable RedundantNameQualifier

		/// <summary>
		/// [OBSOLETE. for programmer use only]
		/// </summary>
		/// <param name="identifier">The identifier.</param>
		/// <param name="sysConnection">The sys connection.</param>
		/// <param name="checkLastSelectedJobSettings">if set to <c>true</c> [check last selected job settings].</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="identifier"/> or <paramref name="sysConnection"/> are <see langword="null" />.</exception>
		public TBConnection([NotNull] ConnectionIdentifier identifier,
							[NotNull] SysConnection sysConnection,
							bool checkLastSelectedJobSettings)
			: base(identifier)
		{
			if(sysConnection == null)
			{
				throw new ArgumentNullException("sysConnection");
			}
			_sysConnection = sysConnection;
			this.iTBConnection = Factory.GetInstance(this).CreateTBConnection(this);
			this.InvokeTBConnectionCreated();
			this.checkLastSelectedJobSettings = checkLastSelectedJobSettings;
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only]
		/// </summary>
		/// <param name="identifier">The identifier.</param>
		/// <param name="sysConnection">The sys connection.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="identifier"/> or <paramref name="sysConnection"/> are <see langword="null" />.</exception>
		[DelegationMethod]
		public TBConnection([NotNull] ConnectionIdentifier identifier,
							[NotNull] SysConnection sysConnection)
			: this(identifier, sysConnection, false)
		{
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only]
		/// </summary>
		/// <param name="identifier">The identifier.</param>
		/// <param name="pooling">if pooling is set to <c>true</c>, the <see cref="TBConnection"/> is part of a pool of 
		/// <c>TBConnections</c>.</param>
		/// <param name="sysConnection">The topobase user.</param>
		/// <param name="checkLastSelectedJobSettings">if set to <c>true</c> [check last selected job settings].</param>
		public TBConnection([NotNull] ConnectionIdentifier identifier,
							bool pooling,
							[NotNull] SysConnection sysConnection,
							bool checkLastSelectedJobSettings)
			: base(identifier, pooling)
		{
			if (sysConnection == null)
			{
				throw new ArgumentNullException("sysConnection");
			}
			_sysConnection = sysConnection;
			this.iTBConnection = Factory.GetInstance(this).CreateTBConnection(this);
			this.InvokeTBConnectionCreated();
			this.checkLastSelectedJobSettings = checkLastSelectedJobSettings;
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only]
		/// </summary>
		/// <param name="identifier">The identifier.</param>
		/// <param name="pooling">if pooling is set to <c>true</c>, the <see cref="TBConnection"/> is part of a pool of 
		/// <c>TBConnections</c>.</param>
		/// <param name="sysConnection">The topobase user.</param>
		[DelegationMethod]
		public TBConnection([NotNull] ConnectionIdentifier identifier,
							bool pooling,
							[NotNull] SysConnection sysConnection)
			: this(identifier, pooling, sysConnection, false)
		{
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only]
		/// </summary>
		/// <param name="identifier">The identifier.</param>
		/// <param name="pooling">if pooling is set to <c>true</c>, the <see cref="TBConnection"/> is part of a pool of 
		/// <c>TBConnections</c>.</param>
		/// <param name="sysConnectionIdentifier">The sys connection identifier.</param>
		/// <param name="checkLastSelectedJobSettings">if set to <c>true</c> [check last selected job settings].</param>
		public TBConnection([NotNull] ConnectionIdentifier identifier,
							bool pooling,
							[NotNull] ConnectionIdentifier sysConnectionIdentifier,
							bool checkLastSelectedJobSettings)
			: base(identifier, pooling)
		{
			if(sysConnectionIdentifier == null)
			{
				throw new ArgumentNullException("sysConnectionIdentifier");
			}
			_sysConnection = new SysConnection(sysConnectionIdentifier);
			_internalSysConnection = true;
			this.iTBConnection = Factory.GetInstance(this).CreateTBConnection(this);
			this.InvokeTBConnectionCreated();
			this.checkLastSelectedJobSettings = checkLastSelectedJobSettings;
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only]
		/// </summary>
		/// <param name="identifier">The identifier.</param>
		/// <param name="pooling">if pooling is set to <c>true</c>, the <see cref="TBConnection"/> is part of a pool of 
		/// <c>TBConnections</c>.</param>
		/// <param name="sysConnectionIdentifier">The identifier for the conenction to the system database.</param>
		[DelegationMethod]
		public TBConnection([NotNull] ConnectionIdentifier identifier,
							bool pooling,
							[NotNull] ConnectionIdentifier sysConnectionIdentifier)
			: this(identifier, pooling, sysConnectionIdentifier, false)
		{
		}

		private void InvokeTBConnectionCreated()
		{
			// Subclasses skip this, so creation delegates run only for an exact TBConnection.
			if(GetType() == typeof(TBConnection)) // ReSharper disable once RedundantNameQualifier
			{
				InvokeConnectionCreated();
			}
		}

		/// <summary>
		///	Disposes the connection.
		/// </summary>
		/// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			try
			{
				// A second Dispose does nothing. The base Dispose still runs in the finally block.
				if(IsDisposed)
				{
					return;
				}
				if(disposing)
				{
					this.ClearMetaTables();

					if(_jobs != null)
						_jobs.Dispose();

					if(_intersectionCalculator != null)
						_intersectionCalculator = null;

					// Only a system connection this class created is disposed. A caller-supplied
					// one is left open.
					if(_internalSysConnection && _sysConnection != null)
					{
						_sysConnection.Dispose();
					}

					_topologyFeatureRules.Clear();

					_sysConnection = null;
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Gets the feature classes.
		/// </summary>
		/// <value>The feature classes.</value>
		public FeatureClasses FeatureClasses
		{
			get
			{
				return _featureClasses;
			}
		}

		/// <summary>
		/// Gets the topics.
		/// </summary>
		/// <value>The topics.</value>
		public Topics Topics
		{
			get
			{
				return _topics;
			}
		}

		/// <summary>
		/// Gets the data checks.
		/// </summary>
		/// <value>The data checks.</value>
		public DataChecks DataChecks
		{
			get
			{
				return _dataChecks;
			}
		}

		/// <summary>
		/// Gets the name of the document. This is the name of the <see cref="Connection"/>'s <see cref="Autodesk.Map.IM.Data.Sys.Document"/> object.
		/// This value may be <see langword="null"/> if the current user is a <see cref="SysUserGuest"/>
		/// </summary>
		/// <value>The name of the document.</value>
		[CanBeNull]
		public string DocumentName
		{
			get
			{
				string result = null;

				Documents documents = TBSysConnection.Documents; // ReSharper disable once RedundantNameQualifier
				if(documents != null)
				{
					Document document = documents.GetDocumentByConnectionIdentifier(this.Identifier);
					if (document != null)
					{
						result = document.Name;
					}
				}

				return result;
			}
		}

		/// <summary>
		/// Gets the relations.
		/// </summary>
		/// <value>The relations.</value>
		public Relations Relations
		{
			get
			{
				return _relations;
			}
		}

		/// <summary>
		/// Gets the infos.
		/// </summary>
		/// <value>The infos.</value>
		public Infos Infos
		{
			get { return _infos ?? (_infos = new Infos(this)); }
		}

		/// <summary>
		/// Gets the domains.
		/// </summary>
		/// <value>The domains.</value>
		public Domains Domains
		{
			get
			{
				return _domains;
			}
		}

		/// <summary>
		/// Gets the topologies.
		/// </summary>
		/// <value>The topologies.</value>
		public TopologyList Topologies
		{
			get
			{
				return _topologies;
			}
		}

		/// <summary>
		/// Gets the labels.
		/// </summary>
		/// <value>The labels.</value>
		public Labels Labels
		{
			get
			{
				return _labels;
			}
		}

		/// <summary>
		/// Gets the label definitions.
		/// </summary>
		/// <value>The labels.</value>
		public LabelDefs LabelDefs
		{
			get
			{
				return _labelDefs;
			}
		}

		/// <summary>
		/// Gets the compounds.
		/// </summary>
		/// <value>The compounds.</value>
		public Compounds Compounds
		{
			get
			{
				return _compounds;
			}
		}

		/// <summary>
		/// Gets the regenerates.
		/// </summary>
		/// <value>The regenerates.</value>
		public Regenerates Regenerates
		{
			get
			{
				return _regenerates;
			}
		}

		/// <summary>
		/// Gets the intersections.
		/// </summary>
		/// <value>The intersections.</value>
		public Intersections Intersections
		{
			get
			{
				return _intersections;
			}
		}

		/// <summary>
		/// Gets the UFID.
		/// </summary>
		/// <value>The UFID.</value>
		public UFID UFID
		{
			get
			{
				return _ufids;
			}
		}

		/// <summary>
        /// [OBSOLETE. for programmer use only] Gets the tree explorer.
		/// </summary>
		/// <value>The tree explorer.</value>
		public TreeExplorer TreeExplorer
		{
			get
			{
				return _treeExplorer;
			}
		}

		/// <summary>
		/// Gets the position finder.
		/// </summary>
		/// <value>The position finder.</value>
		public PositionFinder PositionFinder
		{
			get
			{
				return _positionFinder;
			}
		}

		/// <summary>
		/// Gets the versions.
		/// </summary>
		/// <value>The versions.</value>
		public Versions Versions
		{
			get { return _versions; }
		}

		/// <summary>
		/// Gets the variables.
		/// </summary>
		/// <value>The variables.</value>
		public Variables Variables
		{
			get
			{
				return _variables;
			}
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only] Gets the rule bases of each topic.
		/// </summary>
		/// <value>The rule bases.</value>
		public RuleBases RuleBases
		{
			get { return _ruleBases; }
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only] Gets the rule defs.
		/// </summary>
		/// <value>The rule defs.</value>
		public RuleDefs RuleDefs
		{
			get { return _ruleDefs; }
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only] Gets the rule groups.
		/// </summary>
		/// <value>The rule groups.</value>
		public RuleGroups RuleGroups
		{
			get { return _ruleGroups; }
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only] Gets the types of the job perimeter.
		/// </summary>
		/// <value>The types of the job perimeter.</value>
		public JobPerimeterTypes JobPerimeterTypes
		{
			get
			{
				return _jobPerimeterTypes;
			}
		}
	
		/// <summary>
		/// [OBSOLETE. for programmer use only] Gets the job dictionary.
		/// </summary>
		/// <value>The job dictionary.</value>
		public JobDictionary JobDictionary
		{
			get
			{
				return _jobDictionary;
			}
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only] Gets the job templates.
		/// </summary>
		/// <value>The job templates.</value>
		public JobTemplateList JobTemplates
		{
			get
			{
				return _jobTemplates;
			}
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only] Gets the job templates definition.
		/// </summary>
		/// <value>The job templates definition.</value>
		internal JobTemplateDefinitionList JobTemplatesDefinitions
		{
			get { return _jobTemplatesDefinitions; }
		}

		/// <summary>
		/// Gets the jobs.
		/// </summary>
		/// <value>The jobs.</value>
        /// <seealso cref="IsJobEnabled"/>
		public Jobs Jobs
		{
			get
			{
				return _jobs;
			}
		}

        /// <summary>
        /// [OBSOLETE. for programmer use only] Gets the job states.
        /// </summary>
        /// <value>The job states.</value>
        public JobStates JobStates
        {
            get
            {
                return _jobStates;
            }
        }

		/// <summary>
		/// [OBSOLETE. for programmer use only] Gets the job state transition list.
		/// </summary>
		/// <value>
		/// The job state transition list.
		/// </value>
		public JobStateTransitionList JobStateTransitions
		{
			get { return _jobStateTransitionList;   }
		}

        /// <summary>
        /// [OBSOLETE. for programmer use only] Gets the utilities.
        /// </summary>
        /// <value>The utilities.</value>
        public UtilityList Utilities { get { return _utilities; } }

		/// <summary>
		/// [OBSOLETE. for programmer use only] Gets the data model codes.
		/// </summary>
		/// <value>The data model codes.</value>
		public DMCodes DataModelCodes { get { return _dmCodes; } }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Gets the utility dictionary.
        /// </summary>
        /// <value>The utility dictionary.</value>
        public UtilityDictionary UtilityDictionary { get { return _utilDictionary; } }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Gets the reference rows.
        /// </summary>
        /// <value>The reference rows.</value>
        public Autodesk.Map.IM.Data.Reference.ReferenceRows ReferenceRows { get { return _referenceRows; } }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Gets the workflows
        /// </summary>
        /// <value>The workflow list.</value>
        public WorkflowList Workflows { get { return _workflowList; } }

        /// <summary>
        /// Gets the templates.
        /// </summary>
        /// <value>The templates.</value>
		public TemplateList Templates { get { return _templateList; } }

		/// <summary>
		/// Gets the feature container base.
		/// </summary>
		/// <value>The feature container base.</value>
		public FeatureContainerBase FeatureContainerBase
		{
			get
			{
				return _featureContainerBase;
			}
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only] Gets the functional items.
		/// </summary>
		/// <value>The functional items.</value>
		public FunctionalItemList FunctionalItems { get { return _functionalItemList; } }

		/// <summary>
		/// [OBSOLETE. for programmer use only] Gets the functional item filters.
		/// </summary>
		/// <value>The functional item filters.</value>
		public FunctionalItemFilterList FunctionalItemFilters { get { return _functionalItemFilterList; } }

		/// <summary>
		/// [OBSOLETE. for programmer use only] Gets the document settings.
		/// </summary>
		/// <value>The setting list.</value>
		public Autodesk.Map.IM.Data.Doc.TbSettingList TbSettings { get { return _settingList; } }

		/// <summary>
		/// [OBSOLETE. for programmer use only] Gets the collection of document settings.
		/// </summary>
		/// <value>The setting collection list.</value>
		public Autodesk.Map.IM.Data.Doc.TbSettingsCollectionList TbSettingCollections { get { return _settingCollectionList; } }

		/// <summary>
		/// [OBSOLETE. for programmer use only] Gets the location definitions.
		/// </summary>
		/// <value>The location definitions.</value>
		public Autodesk.Map.IM.Data.Doc.LocationDefList LocationDefs { get { return _locationDefList; } }

		/// <summary>
		/// [OBSOLETE. for programmer use only] Gets the schema plans.
		/// </summary>
		/// <value>The schema plans.</value>
		public SchemaPlanList SchemaPlans { get { return _schemaPlanList; } }

		/// <summary>
		/// [OBSOLETE. for programmer use only] Gets the schema settings.
		/// </summary>
		/// <value>The schema settings.</value>
		public SchemaSettingList SchemaSettings { get { return _schemaSettingList; } }

		/// <summary>
		/// [OBSOLETE. for programmer use only] Gets the point numbering group list.
		/// </summary>
		/// <value>The point numbering group list.</value>
		public PointNumberGroupList PointNumberGroups { get { return _pointNumberGroupList; } }

		/// <summary>
		/// Gets the template explorers (protected city maps).
		/// </summary>
		/// <value>The template explorers.</value>
        public TemplateExplorerList TemplateExplorers { get { return _templateExplorerList; } }

        /// <summary>
        /// Gets the unit types.
        /// </summary>
        /// <value>The unit types.</value>
        public UnitTypes UnitTypes { get { return _unitTypes; } }

        /// <summary>
        /// Gets the units.
        /// </summary>
        /// <value>The units.</value>
        public Units Units { get { return _units; } }

        /// <summary>
        /// Gets or sets the system connection <see cref="TBSysConnection"/>.
        /// </summary>
        /// <value>The TBSYS connection.</value>
        public SysConnection TBSysConnection
		{
            get { return _sysConnection; }
            set { this.SetTBSYS(value); }
		}

        /// <summary>
        /// Gets the regenerate label list.
        /// </summary>
		/// <value>The regenerate label list.</value>
        public RegenerateLabelList RegenerateLabelList { get { return _regenerateLabelList; } }

        /// <summary>
        /// This property is obsolete, use <see cref="TBConnection.CurrentDataModelVersion"/> instead.
        /// </summary>
        /// <value>The current TB user version as string.</value>
		[NotNull]
        [DelegationMethod]
		[Obsolete("Use CurrentDataModelVersion.ToString() instead")]
		public string TBUserCurrentVersion
		{
			get
			{
                return this.CurrentDataModelVersion.ToString();
			}
		}

		/// <summary>
		/// Gets the version number of the data model from the connected industry model.
		/// </summary>
		/// <returns>A <see cref="VersionNumber"/> that represents the version number of the connected data model.</returns>
		/// <remarks>
		/// Idustry models of version 3.0 up to 3.16 are supported correctly. In earlier versions the version number is not available from the connected Db.
		/// In that case a 3.0.0 version is given back. For industry models implemented with older version numbers then 3.16 the present version of the data model is assumed.
		/// </remarks>
		[NotNull]
		public VersionNumber CurrentDataModelVersion
		{
			get
			{
				string dummy;
				return this.GetCurrentDataModelVersion(out dummy);
			}
		}

		/// <summary>
		/// Gets the version number and the version release string of the data model from the connected industry model.
		/// </summary>
		/// <param name="versionReleaseString">[out] returns the release string, which is a human readable version number. It is maybe <see langword="null"/>.</param>
		/// <returns>A <see cref="VersionNumber"/> that represents the version number of the connected data model.</returns>
		/// <remarks>
		/// Idustry models of version 3.0 up to 3.16 are supported correctly. In earlier versions the version number is not available from the connected Db.
		/// In that case a 3.0.0 version is given back. For industry models implemented with older version numbers then 3.16 the present version of the data model is assumed.
		/// The version release string will allways be <see langword="null"/> for this cases.
		/// </remarks>
        [NotNull]
		public VersionNumber GetCurrentDataModelVersion(out string versionReleaseString)
		{
			VersionNumber dummyVersionNumber;
			string dummyString;
			return this.GetCurrentDataModelVersion(out versionReleaseString, out dummyVersionNumber, out dummyString);
		}

		/// <summary>
		/// Gets the version number and the version release string of the data model from the connected industry model.
		/// </summary>
		/// <param name="versionReleaseString">[out] returns the release string, which is a human readable version number. It is maybe <see langword="null"/>.</param>
		/// <param name="minimalVersionNumber">[out] returns the minimal version number, which is needed for all applications that open the Db. This value is maybe <see langword="null"/>.</param>
		/// <param name="minimalVersionNumberReason">[out] returns the human readable reason why the min version number addresses the issue.. This value is maybe <see langword="null"/>.</param>
		/// <returns>A <see cref="VersionNumber"/> that represents the version number of the connected data model.</returns>
		/// <remarks>
		/// Idustry models of version 3.0 up to 3.16 are supported correctly. In earlier versions the version number is not available from the connected Db.
		/// In that case a 3.0.0 version is given back. For industry models implemented with older version numbers then 3.16 the present version of the data model is assumed.
		/// The version release string will allways be <see langword="null"/> for this cases.
		/// </remarks>
		[NotNull]
		public VersionNumber GetCurrentDataModelVersion(out string versionReleaseString, out VersionNumber minimalVersionNumber, out string minimalVersionNumberReason)
		{
			// Get the version from Versions object if possible
			Versions localVersions = this.Versions;
			// After meta tables are loaded, Versions answers directly. Before that, the table is
			// queried here, because Versions is not yet loaded while the connection is opening.
			if (localVersions != null)
			{
				Version version = localVersions[CURRENT_DATA_MODEL_VERSION_ID];
				if (version != null)
				{
					versionReleaseString = version.Caption;
					minimalVersionNumber = version.MinimalVersion;
					minimalVersionNumberReason = version.MinimalVersionReason;
					return version.VersionNumber;
				}
			}
			else
			{
				// go for a specialized query for this table (as we not load all version data now at connection opening!)
				// try to select with the new columns first and fall back to only version number when that fails.
				try
				{
					string queryString = string.Format("select {0}, {1}, {2}, {3} from {4} where {5} = {6}", "VERSION_NUMBER", "CAPTION", "MIN_VERSION", "MIN_VERSION_REASON", "TB_VERSION", "ID", CURRENT_DATA_MODEL_VERSION_ID);
					using (Command command = new Command(queryString, this))
					{
						using (DataReader reader = command.ExecuteReader())
						{
							if (reader.Read())
							{
								versionReleaseString = reader.GetString(1);
								// An unparsable minimum version leaves the out value as TryParse
								// sets it, rather than throwing.
								VersionNumber.TryParse(reader.GetString(2) ?? string.Empty, out minimalVersionNumber);
								minimalVersionNumberReason = reader.GetString(3);
                                return VersionNumber.Parse(reader.GetString(0) ?? string.Empty);
                            }
						}
					}
				}
				catch (MissingOrInvalidColumnNameException)
				{
					// This is the SQL OleDbException case (see MR_TBConnection::get_CurrentDataModelVersion and MR_TBConnection::OpenPrivate)
					// The selected columns may not yet be present in the connected Db
					string queryString = string.Format("select {0} from {1} where {2} = {3}", "VERSION_NUMBER", "TB_VERSION", "ID", CURRENT_DATA_MODEL_VERSION_ID);
					using (Command command = new Command(queryString, this))
					{
						using (DataReader reader = command.ExecuteReader())
						{
							if (reader.Read())
							{
								versionReleaseString = null;
								minimalVersionNumber = null;
								minimalVersionNumberReason = null;
								return VersionNumber.Parse(reader.GetString(0) ?? string.Empty);
							}
						}
					}
				}
			}

			// last fall back, for industry models prior to 3.17, where the version is found in Info table
			versionReleaseString = null;
			minimalVersionNumber = null;
			minimalVersionNumberReason = null;

			// Infos can be used before meta tables load, because the property creates it on first
			// access.
			Infos infos = this.Infos ?? new Infos(this);

			Info info = infos[CURRENT_DATA_MODEL_VERSION_ID];
			if (info != null && !string.IsNullOrEmpty(info.ValueChar))
			{
				return VersionNumber.Parse(info.ValueChar);
			}

            // here the industry model does not contain a real version number so assume the very first version (which you get when no version number is found)
            return new VersionNumber(3, 0, 0);
		}

        /// <summary>
        /// This property is obsolete, use <see cref="TBConnection.LatestDataModelVersion"/> instead.
        /// </summary>
        /// <value>The latest TB user version as string.</value>
        [NotNull]
        [DelegationMethod]
        [Obsolete("Use LatestDataModelVersion.ToString() instead")]
        public string TBUserLatestVersion
        {
            get
            {
                return this.LatestDataModelVersion.ToString();
            }
        }

		/// <summary>
		/// Gets the latest version number of the data model from the internal data ref files.
		/// </summary>
		/// <returns>A <see cref="VersionNumber"/> that represents the latest version number of the data model.</returns>
        [NotNull]
        public VersionNumber LatestDataModelVersion
		{
            get
			{
				string dummy;
				return this.GetLatestDataModelVersion(out dummy);
			}
		}

		/// <summary>
		/// Gets the version number and the version release string of the data model from the internal data ref files.
		/// </summary>
		/// <returns>A <see cref="VersionNumber"/> that represents the latest version number of the data model.</returns>
		[NotNull]
		public VersionNumber GetLatestDataModelVersion(out string versionReleaseString)
		{
            PlugInSupport.EnsurePlugInsLoaded(PlugInType.IndustryModelServices);

            var dataModelService = (IDataModelService)ServiceRegistry.GlobalServices.GetService(typeof(IDataModelService));

			if (dataModelService == null)
				throw new InvalidOperationException("The internal data model can't be loaded. No version number is available since no IDataModelService service is available.");
            VersionNumber result = (VersionNumber)dataModelService.LatestIndustryModelVersion;

			versionReleaseString = dataModelService.LatestVersionReleaseString;

			return result;
		}

		/// <summary>
		/// Gets a value indicating whether the the ConnectedTopobaseUserIsGuest is a <see cref="SysUserGuest"/>.
		/// </summary>
		/// <value><see langword="true"/> if this instance is guest user; otherwise, <see langword="false"/>.</value>
		/// <remarks>
		/// A <see cref="SysUserGuest"/> is a system user that can't be assigned with Topobase   
		/// users (interactive or applications). The 
		/// guest is not able to modify any data in the Topobase database!
		/// </remarks>
		public bool IsGuestUser
		{
			get
			{
				return iTBConnection.IsGuestUser;
			}
		}

        /// <summary>
        /// Gets the next feature id.
        /// </summary>
        /// <value>The oid.</value>
        public long NextFID
        {
            get
            {
                return iTBConnection.NextFID;
            }
        }

		/// <summary>
		/// Specifies if dialog boxes are shown optional.
		/// </summary>
		/// <value>
		/// <see langword="true"/> if forms are shown; otherwise, <see langword="false"/>.
		/// </value>
		[Obsolete("If a progress bar is needed for a long running operation the caller has to open one and pass the IStatusDisplay to the corresponding method. See method documentation for help.", false)]
		public bool ShowForms
		{
			get
			{
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets the user tags manager object.
        /// </summary>
        /// <remarks>
        /// <para>This object can be used to set tags on the connection object.</para>
        /// <para>The tags are designed to be an extension meachnism for the object instance</para>
        /// <para>I.e. that the user tags should be 
        /// <list type="number">
        ///   <item>only manipulated by factories and preinstalled manupulator objects</item>
        ///   <item>should only used for optional hints, if you cannot find or manipulate
        ///         this connection instance through usual API means. Means first look a  
        ///         tag decorator Documentation.</item>
        ///   <item>
        ///     One should create new instances of a decorator to pass further information
        ///     along the callstack. For instance when a rulebase wants to pass special 
        ///     information to an expression. These extensions have to be made in a custom
        ///     way. Either by an altered resolve variable method that is exclusivley called
        ///     for the expression calculation customer or by anhancements like the decorator
        ///     Documentation.
        ///   </item>
        /// </list>
        /// </para>
        /// </remarks>
        /// <value>
        /// The user tags.
        /// </value>
        [NotNull]
        public Autodesk.Map.IM.Data.Doc.UserTags UserTags
        {
            get { return _userTags; }
        }

		/// <summary>
		/// Gets the list of custom defined dialogs.
		/// </summary>
		/// <value>The list of custom defined dialogs.</value>
        public DialogList DialogList
        {
            get { return _dialogList; }
        }

		/// <summary>
		/// Gets the fdo connection parameters.
		/// </summary>
		/// <value>
		/// The fdo connection parameters.
		/// </value>
        public IDictionary<string, string> FdoConnectionParameters
        {
            get { return iTBConnection.FdoConnectionParameters; }
        }

		/// <summary>
		/// Indicates if Server Side Feature Rules can be used depending on database and user privileges.
		/// </summary>
        /// <value>
        ///   <c>true</c> if server side rules are supported and TBSYS user has privileges to use it; otherwise, <c>false</c>.
        /// </value>
		public bool ServerSideFeatureRulesSupported
		{
			get { return this.iTBConnection.ServerSideFeatureRulesSupported; }
		}

		/// <summary>
		/// Determines whether server side row feature rules are supported.
		/// </summary>
		/// <returns><c>true</c> if server side rules are supported and TBSYS user has privileges to use it.</returns>
		public bool ServerSideRowFeatureRulesSupported
		{
			get { return this.iTBConnection.ServerSideRowFeatureRulesSupported; }
		}

		/// <summary>
		/// Determines whether server side statement feature rules are supported.
		/// </summary>
		/// <returns><c>true</c> if server side rules are supported and TBSYS user has privileges to use it.</returns>
		public bool ServerSideStatementFeatureRulesSupported
		{
			get { return this.iTBConnection.ServerSideStatementFeatureRulesSupported; }
		}


	    /// <summary>
	    /// Gets the skeleton code of logic rule executor.
	    /// </summary>
	    /// <value>The server side feature rule template.</value>
		internal string ServerSideFeatureRuleTemplate
		{
			get { return this.iTBConnection.ServerSideFeatureRuleTemplate; }
		}

        /// <summary>
        /// [OBSOLETE. for programmer use only] Gets the viewport list.
        /// </summary>
        /// <value>The viewport list.</value>
        public Autodesk.Map.IM.Data.Doc.ViewportList Viewports
        {
            get { return _viewportList; }
        }

		/// <summary>
		/// Gets the name of LRS definitions.
		/// </summary>
		/// <value>The name of LRS definitions.</value>
		public LrsList LrsDefinitions
		{
			get { return _lrsList; }
		}

		/// <summary>
		/// Gets the job locking strategy.
		/// </summary>
		/// <value>The job locking strategy.</value>
		public Autodesk.Map.IM.Data.Jobs3.JobLocking.ILock JobLockingStrategy
		{
			get { return this.iTBConnection.JobLockingStrategy; }
		}

        /// <summary>
        /// [OBSOLETE. for programmer use only] Gets the default document settings.
        /// </summary>
        /// <value>The default document settings.</value>
		public IDocumentSettings DefaultDocumentSettings
		{
			get { return iTBConnection.DocumentSettings; }
		}

		/// <summary>
		/// Gets or sets the default coordinate system.
		/// </summary>
		/// <value>The default coordinate system.</value>
        [CanBeNull]
		public ICsDescription DefaultCoordinateSystem
		{
			get
			{
                // Without an SRID entry there is no stored coordinate system, so null is returned
                // instead of asking the implementation.
                if(!Infos.Contains(DEFAULT_SRID_KEY))
                {
                    return null;
                }

				return iTBConnection.DefaultCoordinateSystem;
			}
			set
			{
				iTBConnection.DefaultCoordinateSystem = value;
			}
		}

		/// <summary>
		/// Gets or sets the default spatial tolerance.
		/// </summary>
		/// <value>The default spatial tolerance.</value>
		public double DefaultSpatialTolerance
		{
			get
			{
				// Each default getter falls back to its constant both when the info row is missing
				// and when its number is null. Each setter writes only when the row exists, and
				// silently does nothing otherwise.
				if(!Infos.Contains(DEFAULT_SPATIAL_TOLERANCE_KEY))
				{
					return CONST_DefaultTolerance;
				}

				double? v = Infos[DEFAULT_SPATIAL_TOLERANCE_KEY].ValueNumber;
				return v ?? CONST_DefaultTolerance;
			}
			set
			{
				Info tbInfo = Infos[DEFAULT_SPATIAL_TOLERANCE_KEY];
                if (tbInfo != null)
                {
                    tbInfo.ValueNumber = value;
                    tbInfo.Update();
                }
			}
		}

		/// <summary>
		/// Gets or sets the default dimension.
		/// </summary>
		/// <value>The default dimension.</value>
		public int DefaultDimension
		{
			get
			{
				if(!Infos.Contains(DEFAULT_DIMENSION_KEY))
				{
					return CONST_DefaultDimension;
				}

				double? v = Infos[DEFAULT_DIMENSION_KEY].ValueNumber;
				// The stored number is a double. Convert.ToInt32 rounds it to the nearest integer,
				// with halves going to the even value, so 2.5 gives 2.
				return v.HasValue ? Convert.ToInt32(v) : CONST_DefaultDimension;
			}
			set
			{
                Info tbInfo = Infos[DEFAULT_DIMENSION_KEY];
                if (tbInfo != null)
                {
                    tbInfo.ValueNumber = value;
                    tbInfo.Update();
                }
			}
		}

		/// <summary>
		/// Gets or sets the default Min X property.
		/// </summary>
		/// <value>The default min X value.</value>
		public double DefaultMinX
		{
			get
			{
				if(!Infos.Contains(DEFAULT_MIN_X_KEY))
				{
					return CONST_DefaultMinX;
				}

				double? v = Infos[DEFAULT_MIN_X_KEY].ValueNumber;
				return v ?? CONST_DefaultMinX;
			}
			set
			{
                var tbInfo = Infos[DEFAULT_MIN_X_KEY];
                if (tbInfo != null)
                {
                    tbInfo.ValueNumber = value;
                    tbInfo.Update();
                }
			}
		}

		/// <summary>
		/// Gets or sets the default Max X property.
		/// </summary>
		/// <value>The default max X value.</value>
		public double DefaultMaxX
		{
			get
			{
				if(!Infos.Contains(DEFAULT_MAX_X_KEY))
				{
					return CONST_DefaultMaxX;
				}

				double? v = Infos[DEFAULT_MAX_X_KEY].ValueNumber;
				return v ?? CONST_DefaultMaxX;
			}
			set
			{
                Info tbInfo = Infos[DEFAULT_MAX_X_KEY];
                if(tbInfo != null)
                {
                    tbInfo.ValueNumber = value;
                    tbInfo.Update();
                }
			}
		}

		/// <summary>
		/// Gets or sets the default Min Y property.
		/// </summary>
		/// <value>The default min Y value.</value>
		public double DefaultMinY
		{
			get
			{
				if(!Infos.Contains(DEFAULT_MIN_Y_KEY))
				{
					return CONST_DefaultMinY;
				}

				double? v = Infos[DEFAULT_MIN_Y_KEY].ValueNumber;
				return v ?? CONST_DefaultMinY;
			}
			set
			{
                Info tbInfo = Infos[DEFAULT_MIN_Y_KEY];
                if (tbInfo != null)
                {
                    tbInfo.ValueNumber = value;
                    tbInfo.Update();
                }
			}
		}

		/// <summary>
		/// Gets or sets the default Max Y property.
		/// </summary>
		/// <value>The default max Y value.</value>
		public double DefaultMaxY
		{
			get
			{
				if(!Infos.Contains(DEFAULT_MAX_Y_KEY))
				{
					return CONST_DefaultMaxY;
				}

				double? v = Infos[DEFAULT_MAX_Y_KEY].ValueNumber;
				return v ?? CONST_DefaultMaxY;
			}
			set
			{
                var tbInfo = Infos[DEFAULT_MAX_Y_KEY];
                if(tbInfo != null)
                {
                    tbInfo.ValueNumber = value;
                    tbInfo.Update();
                }
			}
		}

		/// <summary>
		/// Gets or sets the default Min Z property.
		/// </summary>
		/// <value>The default min Z value.</value>
		public double DefaultMinZ
		{
			get
			{
				if(!Infos.Contains(DEFAULT_MIN_Z_KEY))
				{
					return CONST_DefaultMinZ;
				}

				double? v = Infos[DEFAULT_MIN_Z_KEY].ValueNumber;
				return v ?? CONST_DefaultMinZ;
			}
			set
			{
                var tbInfo = Infos[DEFAULT_MIN_Z_KEY];
                if (tbInfo != null)
                {
                    tbInfo.ValueNumber = value;
                    tbInfo.Update();
                }
			}
		}

		/// <summary>
		/// Gets or sets the default Max Z property.
		/// </summary>
		/// <value>The default max Z value.</value>
		public double DefaultMaxZ
		{
			get
			{
				if(!Infos.Contains(DEFAULT_MAX_Z_KEY))
				{
					return CONST_DefaultMaxZ;
				}

				double? v = Infos[DEFAULT_MAX_Z_KEY].ValueNumber;
				return v ?? CONST_DefaultMaxZ;
			}
			set
			{
                var tbInfo = Infos[DEFAULT_MAX_Z_KEY];
                if (tbInfo != null)
                {
                    tbInfo.ValueNumber = value;
                    tbInfo.Update();
                }
			}
		}

		/// <summary>
		/// Gets or sets the default orientation.
		/// </summary>
		/// <value>The default orientation.</value>
		public double DefaultOrientation
		{
			get
			{
				if(!Infos.Contains(DEFAULT_ORIENTATION_KEY))
				{
					return CONST_DefaultOrientation;
				}

				double? v = Infos[DEFAULT_ORIENTATION_KEY].ValueNumber;
				return v ?? CONST_DefaultOrientation;
			}
			set
			{
                var tbInfo = Infos[DEFAULT_ORIENTATION_KEY];
                if (tbInfo != null) 
                {
                    tbInfo.ValueNumber = value;
                    tbInfo.Update();
                }
			}
		}

		/// <summary>
		/// Gets or sets the default type of the feature locking.
		/// </summary>
		/// <value>The default type of the feature locking.</value>
		public FeatureLockingType DefaultFeatureLockingType
		{
			get
			{
				System.Nullable<FeatureLockingType> result;

				if(!Infos.Contains(DEFAULT_FEATURE_LOCKING_TYPE_KEY))
				{
					result = Autodesk.Map.IM.Data.Jobs3.FeatureLockingType.Unknown;
				}
				else
				{
					string ch = Infos[DEFAULT_FEATURE_LOCKING_TYPE_KEY].ValueChar;
					// Only the first character of the stored value decides the locking type.
					if(!string.IsNullOrEmpty(ch))
					{
						result = FeatureLockingTypeConversion.ToLockingType(ch[0]);
					}
					else
					{
						result = FeatureLockingTypeConversion.ToLockingType(null);
					}
				}

				// When no conversion applies, the result is Unknown, the same as a missing row.
				return result ?? FeatureLockingType.Unknown;
			}
			internal set
			{
                // Unknown cannot be stored. A connection is cleared of jobs by storing
                // NotJobEnabled instead.
                if(value == FeatureLockingType.Unknown)
                {
                    throw new ArgumentException("value is FeatureLockingType.Unknown", "value");
                }

                Info tbInfo = Infos[DEFAULT_FEATURE_LOCKING_TYPE_KEY];
                if (tbInfo != null)
                {
                    char? ch = FeatureLockingTypeConversion.ToChar(value);
                    if(ch.HasValue)
                    {
                        tbInfo.ValueChar = new string(new[] { ch.Value });
                    }
                    else
                    {
                        tbInfo.ValueChar = null;
                    }
                    tbInfo.Update();
                }
			}
		}

        /// <summary>
        /// Gets the unit.
        /// </summary>
        /// <param name="measuringUnitType">Type of the unit.</param>
        /// <returns>The unit.</returns>
		public MeasuringUnit GetUnit(MeasuringUnitType measuringUnitType)
		{
		    var unitType = this.UnitTypes[(long) measuringUnitType];
		    if(unitType != null)
		    {
                // The explicitly chosen major unit wins. Otherwise the unit type's internal unit
                // is returned.
                if(unitType.MajorUnitID != null)
                {
                    return  (MeasuringUnit) (int) unitType.MajorUnitID;
                }

                // ReSharper disable PossibleInvalidOperationException
                return (MeasuringUnit) (int) unitType.InternalUnit.ID;
                // ReSharper restore PossibleInvalidOperationException
            }

            // Returned for a unit type that is not present in the loaded unit types.
            return MeasuringUnit.Unknown;
		}

		/// <summary>
		/// Updates the unit for <paramref name="measuringUnitType"/>.
		/// </summary>
		/// <param name="measuringUnitType">Type of the measuring unit.</param>
		/// <param name="measuringUnit">The measuring unit.</param>
		/// <param name="reloadMetaTables"><see langword="true"/> if meta tables need to be reloaded.</param>
		/// <exception cref="ArgumentOutOfRangeException">if <paramref name="measuringUnitType"/> is unknown, <paramref name="measuringUnit"/> not a valid unit for the measurement type <paramref name="measuringUnitType"/>.</exception>
		public void UpdateMeasuringUnit(MeasuringUnitType measuringUnitType, MeasuringUnit measuringUnit, out bool reloadMetaTables)
		{
			UnitType unitType = this.UnitTypes[(long)measuringUnitType];
			if(unitType == null)
			{
				throw new System.ArgumentOutOfRangeException("measuringUnitType");
			}

			Unit unit = this.Units[(long)measuringUnit];
			// The unit must belong to the requested unit type. For example, a temperature unit is
			// rejected for Distance.
			if(unit == null || unit.UnitTypeID != unitType.ID)
			{
				throw new System.ArgumentOutOfRangeException("measuringUnit");
			}

			using(Transaction transaction = this.BeginTransaction())
			{
				#region old behavior of method SetUnit
				// collect old info for attribute update (below)
				System.Nullable<long> oldId = unitType.MajorUnitID;

				// update unit type
                unitType.MajorUnitID = unit.ID;
				unitType.Update();

				long? key;
				string param;
				string commentary;
                GetUnitKeyParamCommentary(measuringUnitType, out key, out param, out commentary);

				// Unit types without an info key, such as NotSet, change only the unit type row
				// and no info row.
				if(key != null)
				{
					Info info = this.Infos[(long)key];
					if(info == null)
					{
						info = new Info((long)key, param, (double)measuringUnit, commentary);
						this.Infos.Insert(info);
					}
					else
					{
						info.ValueNumber = (double)measuringUnit;
						info.Update();
					}
				}

				ITable attributeTable = this.GetSchemaInfo().GetTable("TB_ATTRIBUTE");

				// Attributes are rewritten from the old unit to the new one. Any changed row means
				// cached meta tables are stale, so the caller is told to reload them.
				if(oldId != null)
				{
					reloadMetaTables = attributeTable.Update(new[] { attributeTable.GetAttribute("UNIT_ID")},
															 new object[] { (long)measuringUnit },
															 "UNIT_ID = :oldId",
															 new[] { new DataParameter("oldId", DbDataType.Int64, oldId.Value, System.Data.ParameterDirection.Input) }) != 0;
				}
				else
				{
					reloadMetaTables = false;
				}
                #endregion

  				// The unit type, the info row and the attribute rows are committed together.
  				// Leaving the using block without a commit discards all three.
  				transaction.Commit();
            }
		}

		/// <summary>
		/// Sets the unit.
		/// </summary>
        /// <param name="measuringUnitType">Type of the measuring unit.</param>
        /// <param name="measuringUnit">The measuring unit.</param>
		private void SetUnit(MeasuringUnitType measuringUnitType, MeasuringUnit measuringUnit)
		{
			UnitType unitType = this.UnitTypes[(long)measuringUnitType];
			if(unitType == null)
			{
				throw new System.ArgumentOutOfRangeException("measuringUnitType");
			}

			Unit unit = this.Units[(long)measuringUnit];
			if(unit == null || unit.UnitTypeID != unitType.ID)
			{
				throw new System.ArgumentOutOfRangeException("measuringUnit");
			}

            unitType.MajorUnitID = unit.ID;
			unitType.Update();

			long? key;
			string param;
			string commentary;

            GetUnitKeyParamCommentary(measuringUnitType, out key, out param, out commentary);

			if(key != null)
			{
				Info info = this.Infos[(long) key];
				if (info == null)
				{
					info = new Info((long) key, param, (double) measuringUnit, commentary);
                    this.Infos.Insert(info);
				}
				else
				{
					info.ValueNumber = (double) measuringUnit;
					info.Update();
				}
			}
		}
        /// <summary>
        /// [OBSOLETE. for programmer use only] Sets the length unit.
        /// </summary>
        /// <param name="value">The length unit.</param>
		public void SetLengthUnit(MeasuringUnit value)
		{
            this.SetUnit(MeasuringUnitType.Length, value);
		}

        /// <summary>
        /// [OBSOLETE. for programmer use only] Sets the angle unit.
        /// </summary>
        /// <param name="value">The angle unit.</param>
		public void SetAngleUnit(MeasuringUnit value)
		{
            this.SetUnit(MeasuringUnitType.Angle, value);
		}

        /// <summary>
        /// Maps a unit type to its info key, parameter name and the commentary text stored with a
        /// newly inserted info row. Unknown types give null for all three.
        /// </summary>
        private void GetUnitKeyParamCommentary(MeasuringUnitType type, out long? key, out string param, out string commentary)
		{
			switch(type)
			{
				case MeasuringUnitType.Angle:
					key = UNIT_ANGLE_KEY;
					param = "DEFAULT_ANGLE";
					commentary = "3005 = Radian; 3001 = Degree; 3003 = Gon";
					break;

				case MeasuringUnitType.Area:
					key = UNIT_AREA_KEY;
					param = "DEFAULT_AREA";
					commentary = "2012 = Square Meter; 2006 = Square Foot (International)";
					break;

				case MeasuringUnitType.Length:
					key = UNIT_DISTANCE_KEY;
					param = "DEFAULT_DISTANCE";
					commentary = "1012 = Meter; 1006 = Foot (International)";
					break;

				case MeasuringUnitType.Capacitance:
					key = UNIT_CAPACITANCE_KEY;
					param = "DEFAULT_EL_CAPACITANCE";
					commentary = "16001 = Farad";
					break;

				case MeasuringUnitType.Charge:
					key = UNIT_CHARGE_KEY;
					param = "DEFAULT_EL_CHARGE";
					commentary = "15002 = Coulomb";
					break;

				case MeasuringUnitType.Conductivity:
					key = UNIT_CONDUCTIVITY_KEY;
					param = "DEFAULT_EL_CONDUCTIVITY";
					commentary = "14003 = Siemens";
					break;

				case MeasuringUnitType.Current:
					key = UNIT_CURRENT_KEY;
					param = "DEFAULT_EL_CURRENT";
					commentary = "10001 = Ampere";
					break;

				case MeasuringUnitType.Energy:
					key = UNIT_ENERGY_KEY;
					param = "DEFAULT_EL_ENERGY";
					commentary = "12009 = Watt hour";
					break;

				case MeasuringUnitType.Force:
					key = UNIT_FORCE_KEY;
					param = "DEFAULT_EL_FORCE";
					commentary = "18003 = Newton";
					break;

				case MeasuringUnitType.ForcePerLength:
					key = UNIT_FORCE_PER_LENGTH_KEY;
					param = "DEFAULT_EL_FORCE_PER_LENGTH";
					commentary = "20002 = Newton per Meter";
					break;

				case MeasuringUnitType.Inductance:
					key = UNIT_INDUCTANCE_KEY;
					param = "DEFAULT_EL_INDUCTANCE";
					commentary = "17001 = Henry";
					break;

				case MeasuringUnitType.Power:
					key = UNIT_POWER_KEY;
					param = "DEFAULT_EL_POWER";
					commentary = "11005 = Watt";
					break;

				case MeasuringUnitType.Resistance:
					key = UNIT_RESISTANCE_KEY;
					param = "DEFAULT_EL_RESISTANCE";
					commentary = "13005 = Ohm";
					break;

				case MeasuringUnitType.ResistancePerLength:
					key = UNIT_RESISTANCE_PER_LENGTH_KEY;
					param = "DEFAULT_EL_RESISTANCE_PER_LENGTH";
					commentary = "19005 = Ohm per Meter";
					break;

				case MeasuringUnitType.Voltage:
					key = UNIT_VOLTAGE_KEY;
					param = "DEFAULT_VOLTAGE";
					commentary = "8003 = Volt";
					break;

				case MeasuringUnitType.Mass:
					key = UNIT_MASS_KEY;
					param = "DEFAULT_MASS";
					commentary = "5004 = Kilogram";
					break;

				case MeasuringUnitType.MassPerLength:
					key = UNIT_MASS_PER_LENGTH_KEY;
					param = "DEFAULT_MASS_PER_LENGTH";
					commentary = "21002 = Kilogram per Meter";
					break;

				case MeasuringUnitType.Pressure:
					key = UNIT_PRESSURE_KEY;
					param = "DEFAULT_PRESSURE";
					commentary = "9005 = Pascal";
					break;

				case MeasuringUnitType.Temperature:
					key = UNIT_TEMPERATURE_KEY;
					param = "DEFAULT_TEMPERATURE";
					commentary = "4001 = Celsius; 4002 = Fahrenheit";
					break;

				case MeasuringUnitType.Torque:
					key = UNIT_TORQUE_KEY;
					param = "DEFAULT_TORQUE";
					commentary = "22001 = Newton Meter";
					break;

				case MeasuringUnitType.Volume:
					key = UNIT_VOLUME_KEY;
					param = "DEFAULT_VOLUME";
					commentary = "7012 = Cubic Meter";
					break;

				case MeasuringUnitType.Unknown:
					key = null;
					param = null;
					commentary = null;
					break;

				default:
					key = null;
					param = null;
					commentary = null;
					break;
			}
		}

		/// <summary>
		/// Empties all feature classes.
		/// </summary>
		public void Empty()
		{
			Empty(null);
		}

		/// <summary>
		/// Empties all feature classes.
		/// </summary>
        public void Empty([CanBeNull] IStatusDisplay statusDisplay)
        {
            if(IsGuestUser)
            {
                throw new GuestUserInsufficientPrivilegesException(Resources.EmptyTopobase);
            }

            // Listeners may cancel before anything is deleted. In that case the emptied event is
            // not raised either.
            var e = new CancelEventArgs();
            OnConnectionEmptying(e);
            if(e.Cancel)
            {
                return;
            }

            statusDisplay = statusDisplay ?? new DummyStatusDisplay();
            statusDisplay.Status = Resources.EmptyTopobaseStatus;

            EmptyFeatureClasses(null, statusDisplay);

            OnConnectionEmptied(EventArgs.Empty);
        }

        /// <summary>
        /// Empties all given feature classes.
        /// </summary>
        /// <param name="featureClasses">The feature classes.</param>
        /// <param name="statusDisplay">The status dispaly object.</param>
        public void EmptyFeatureClasses([CanBeNull] IList<FeatureClass> featureClasses, [CanBeNull] IStatusDisplay statusDisplay = null)
        {
            if(IsGuestUser)
            {
                throw new GuestUserInsufficientPrivilegesException(Resources.EmptyFeatureClasses);
            }

            statusDisplay = statusDisplay ?? new DummyStatusDisplay();

            // build tree for fast search
            AVLTree<long, FeatureClass> fcSearchTree = null;
            // Each listed feature class also brings its label class into the set, unless it is
            // itself a label class.
            if(featureClasses != null && featureClasses.Count != 0)
            {
                fcSearchTree = new AVLTree<long, FeatureClass>(Autodesk.Map.IM.Collections.Generic.Comparers.Int64Comparer.Instance);
                foreach(FeatureClass fc in featureClasses)
                {
                    // Put returns true only for a newly added ID. A duplicate entry therefore does
                    // not add its label class twice.
                    if(fcSearchTree.Put(fc.ID, fc) && fc.Type != FeatureClassType.Label && fc.LabelFeatureClass != null)
                    {
                        fcSearchTree.Put(fc.LabelFeatureClass.ID, fc.LabelFeatureClass);
                    }
                }
            }

            // collect all fcs we want to empty (besides non-existing ones etc.)
            List<FeatureClass> foundFeatureClasses = new List<FeatureClass>();

            // truncate feature tables
            foreach(FeatureClass fc in this.FeatureClasses)
            {
                // Cancelling stops at once. Tables already truncated stay empty, and the system
                // tables are not cleaned up.
                if(statusDisplay.CancelRequested)
                {
                    return;
                }

                if(fcSearchTree != null && !fcSearchTree.ContainsKey(fc.ID))
                {
                    // user requested that we limit to a list of fcs and we found that it isn't in that list
                    continue;
                }

                // Model, missing and listener-cancelled feature classes are left untouched and are
                // not counted as emptied.
                if(fc.IsModelFeatureClass)
                {
                    continue;
                }

                if(fc.TableDoesNotExist)
                {
                    continue;
                }

                ITable table = fc.ITable;
                if(table == null)
                {
                    throw new TableNotFoundException(fc.Name);
                }

                FeatureClassCancelEventArgs args = new FeatureClassCancelEventArgs(fc);
                this.FeatureClasses.OnEmptying(args);
                if(args.Cancel)
                {
                    continue;
                }

                table.Truncate();
                foundFeatureClasses.Add(fc);
            }

            // truncate auxiliary system tables
            ITable uath;
            if(!this.GetSchemaInfo().TryGetTable("TB_FEATURE_DOCUMENT", out uath))
            {
                throw new TableViewNotExistsException("Table TB_FEATURE_DOCUMENT does not exist.", null);
            }

            // When every feature class was emptied, the system tables are truncated whole.
            // Otherwise only the rows of the emptied classes are deleted.
            if(this.FeatureClasses.Count == foundFeatureClasses.Count)
            {
                // all fcs, quick delete
                uath.Truncate();
            }
            else
            {
                if(foundFeatureClasses.Count > 0)
                {
                    List<long> fciids = new List<long>();
                    foreach(FeatureClass fc in foundFeatureClasses)
                    {
                        fciids.Add(fc.ID);
                    }

                    // The class IDs are split into several IN conditions, so a long list stays
                    // within the database's limits on IN lists.
                    foreach(KeyValuePair<string, IList<DataParameter>> deletePair in this.BuildMultipleInConditionsEnumerable(DbDataType.Int64, fciids, "TB_UFID", "F_CLASS_ID"))
                    {
                        if(statusDisplay.CancelRequested)
                        {
                            return;
                        }

                        // Feature document rows are found through TB_UFID. They must therefore be
                        // deleted before the TB_UFID rows below.
                        string deleteCondition = String.Format("FID_PARENT in (select FID from TB_UFID where {0})", deletePair.Key);
                        uath.Delete(deleteCondition, deletePair.Value);
                    }
                }
            }

            ITable tbufid;
            if(!this.GetSchemaInfo().TryGetTable("TB_UFID", out tbufid))
            {
                throw new TableViewNotExistsException("Table TB_UFID does not exist.", null);
            }

            if(this.FeatureClasses.Count == foundFeatureClasses.Count)
            {
                tbufid.Truncate();
            }
            else
            {
                if(foundFeatureClasses.Count > 0)
                {
                    List<long> fciids = new List<long>();
                    foreach(FeatureClass fc in foundFeatureClasses)
                    {
                        fciids.Add(fc.ID);
                    }

                    foreach(KeyValuePair<string, IList<DataParameter>> deletePair in this.BuildMultipleInConditionsEnumerable(DbDataType.Int64, fciids, "TB_UFID", "F_CLASS_ID"))
                    {
                        if(statusDisplay.CancelRequested)
                        {
                            return;
                        }

                        tbufid.Delete(deletePair.Key, deletePair.Value);
                    }
                }
            }

            ITable jobVersion;
            if(!this.GetSchemaInfo().TryGetTable("TB_JOB_VERSION", out jobVersion))
            {
                throw new TableViewNotExistsException("Table TB_JOB_VERSION does not exist.", null);
            }

            if(this.FeatureClasses.Count == foundFeatureClasses.Count)
            {
                jobVersion.Truncate();
            }
            else
            {
                if(foundFeatureClasses.Count > 0)
                {
                    if(foundFeatureClasses.Any(fc => fc.IsJobEnabled))
                    {
                        // After the TB_UFID rows are deleted, job versions whose feature no longer
                        // exists are removed.
                        jobVersion.Delete("FID not in (select FID from TB_UFID)", null);
                    }
                }
            }

            // Sequences restart at 1 only when every table was emptied. Otherwise new IDs could
            // collide with rows that remain.
            if(this.FeatureClasses.Count == foundFeatureClasses.Count)
            {
                // only reset sequence if table completely empty
                // this only resets the FID seuquence and others needed
                // for data import which shouldn't be used after creation
                IStructureSupport structureSupport = Factory.GetInstance(this).CreateStructureSupport(this);
                foreach(string seq in new string[] { "TB_FEATURE_DOCUMENT_S1", "TB_UFID_S", "TB_JOB_VERSION_S" })
                {
                    structureSupport.ResetSequence(seq, 1);
                }
            }

            // rebuild spatial indexes
            this.CreateSpatialIndices(foundFeatureClasses);

            // notify emptied feature classes
            foreach(FeatureClass fc in foundFeatureClasses)
            {
                this.FeatureClasses.OnEmptied(new FeatureClassEventArgs(fc));
            }
		}

		/// <summary>
		/// Updates the caption of all label texts due to spatial space (2-dimensional) in TB_FEATURE_DOCUMENT.
		/// </summary>
		public void UpdateLabelTexts()
		{
			foreach(Topic topic in this.Topics)
			{
				topic.UpdateLabelTexts();
			}
		}
		#endregion

		#region overridden methods
        /// <summary>
        /// [OBSOLETE. for programmer use only] Opens the connection without loading the meta tables.
        /// </summary>
        /// <exception cref="InvalidOperationException">A transaction has already begun on this connection. A transaction is in process.</exception>
        /// <exception cref="DbException.UndefinedOrMissingException">No UPI number is present the connected database.</exception>
        /// <exception cref="DbException.DBInfoNotExistsException">The topobase database info that is necessary missing or not correct.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="identifier"/> or <paramref name="sysConnection"/> are <see langword="null" />.</exception>
        /// <exception cref="DataCommandException">UPI Code could not be retrieved from database.</exception>
	    public void OpenSimple()
        {
            if (!TBSysConnection.IsOpen)
            {
                TBSysConnection.Open();
            }

            base.Open();
        }

	    /// <summary>
	    /// This is an overload for the <see cref="M:TBConnection.Open"/> mehtod, which
	    /// is obsolete.
	    /// </summary>
	    /// <param name="isMetaTablesUpdateAllowed">Allow metatables update for the current user and if the industry model needs an update it is performed.</param>
	    /// <returns>
	    /// An execution state: 0 = ok, 2 = topobase database  user isn't a TB_ user (only IM 3 users are supportet), 3 = TB_ user to old, 4 = topobase database user is a guest, 5 = unknown error, 6 = a new version of TBUser found, a new version of the desktop application is necessary. If an Exception is thrown in that case the value is implied in the exception: <see cref="T:Autodesk.Map.IM.Exception.DbException.IncompatibleDataModelException"/>.
	    /// </returns>
		[DelegationMethod]
		[Obsolete("Parameter isMetaTablesUpdateAllowed is no longer supported. Use Open(IStatusDisplay, allowIndustryModelUpdateCallback) instead.")]
		public TBConnectionState Open(bool isMetaTablesUpdateAllowed)
		{
			return Open(null, isMetaTablesUpdateAllowed);
		}

        /// <summary>
        /// This is an overload for the <see cref="TBConnection.Open"/> mehtod, which
        /// is obsolete.
        /// </summary>
        /// <param name="statusDisplay">The visual interface for status reporting to user. You may suppress this feature by passing <see langword="null"/>.</param>
        /// <param name="isMetaTablesUpdateAllowed">Allow metatables update for the current user and if the industry model needs an update it is performed.</param>
        /// <returns>
        /// An execution state: 0 = ok, 2 = topobase database  user isn't a TB_ user (only IM 3 users are supportet), 3 = TB_ user to old, 4 = topobase database user is a guest, 5 = unknown error, 6 = a new version of TBUser found, a new version of the desktop application is necessary. If an Exception is thrown in that case the value is implied in the exception: <see cref="T:Autodesk.Map.IM.Exception.DbException.IncompatibleDataModelException"/>.
        /// </returns>
        [DelegationMethod]
        [Obsolete("Parameter isMetaTablesUpdateAllowed is no longer supported. Use Open(IStatusDisplay, allowIndustryModelUpdateCallback) instead.")]
        public TBConnectionState Open([CanBeNull] IStatusDisplay statusDisplay, bool isMetaTablesUpdateAllowed)
		{
			// A data model mismatch is turned into its state code instead of an exception, as this
			// legacy overload returns a state.
			try
			{
                // Invoke the open with isMetaTablesUpdatedAllowed Callback
			    this.Open(statusDisplay, delegate { return isMetaTablesUpdateAllowed; });

				// An open that returns without throwing but leaves the connection closed is
				// reported as an unknown error.
				return this.IsOpen ? TBConnectionState.Successful : TBConnectionState.UnknownError;
			}
			catch(IncompatibleDataModelException idme)
			{
				return idme.TBConnectionState;
			}
			catch(OpenTBConnectionFailedException)
			{
				return TBConnectionState.UnknownError;
			}
		}
        
        /// <summary>
        /// Opens the connection without metatable update and without status report to user.
		/// See the overload methods for more detailed behavior info!
        /// </summary>
        /// <exception cref="InvalidOperationException">A transaction has already begun on this connection. A transaction is in process.</exception>
        /// <exception cref="DbException.UndefinedOrMissingException">No UPI number is present the connected database.</exception>
        /// <exception cref="DbException.DBInfoNotExistsException">The topobase database info that is necessary missing or not correct.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="identifier"/> or <paramref name="sysConnection"/> are <see langword="null" />.</exception>
        /// <exception cref="DataCommandException">UPI Code could not be retrieved from database.</exception>
        [DelegationMethod]
        public override void Open()
		{
            this.Open(null, null);
		}

        /// <summary>
        /// Opens the connection without metatable update and without status report to user.
        /// See the overload methods for more detailed behavior info!
        /// </summary>
        /// <exception cref="InvalidOperationException">A transaction has already begun on this connection. A transaction is in process.</exception>
        /// <exception cref="DbException.UndefinedOrMissingException">No UPI number is present the connected database.</exception>
        /// <exception cref="DbException.DBInfoNotExistsException">The topobase database info that is necessary missing or not correct.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="identifier"/> or <paramref name="sysConnection"/> are <see langword="null" />.</exception>
        /// <exception cref="DataCommandException">UPI Code could not be retrieved from database.</exception>
        [DelegationMethod]
        public void Open([CanBeNull] IStatusDisplay statusDisplay, [CanBeNull] AllowIndustryModelUpdateDelegate allowIndustryModelUpdateCallback = null)
		{
            // Every failure closes the connection before it propagates, so a failed Open never
            // leaves a half-open connection.
            try
            {
                OpenPrivate(statusDisplay, allowIndustryModelUpdateCallback);
            }
            catch(OpenTBConnectionFailedException)
            {
                // This exception already describes the failure, so it is rethrown unchanged after
                // closing.
                this.Close();
                throw;
            }
            catch(System.OutOfMemoryException e)
            {
                LogManager.GetLogger(this.GetType()).Error("Failed to open a connection because not enough memory was available.", e);

                try
                {
                    // We don't want the connection to remain open
                    this.Close();
                }
                catch(System.Exception e2)
                {
                    LogManager.GetLogger(this.GetType()).Error("Closing a connection after out-of-memory during Open() failed.", e2);
                }

                // Out of memory is wrapped separately so the message names the cause. The inner
                // exception is kept.
                throw new OpenTBConnectionFailedException(String.Format(CultureInfo.InvariantCulture, Resources.ErrorTextNotEnoughMemoryToOpenConnection, this.Identifier.SafeConnectionString), e);
            }
            catch(System.Exception e)
            {
                LogManager.GetLogger(this.GetType()).Error("Failed to open a connection. Check inner exception for details.", e);

                try
                {
                    // We don't want the connection to remain open
                    this.Close();
                }
                catch(System.Exception e2)
                {
                    LogManager.GetLogger(this.GetType()).Error("Closing a connection after exception during Open failed.", e2);
                }

                throw new OpenTBConnectionFailedException(String.Format(CultureInfo.InvariantCulture, Properties.Resources.ErrorTextUnableToOpenConnection, this.Identifier.SafeConnectionString), e);
            }
        }

        [BlameCallerForException(typeof(IncompatibleDataModelException))]
        private void OpenPrivate([CanBeNull] IStatusDisplay statusDisplay, [CanBeNull] AllowIndustryModelUpdateDelegate allowIndustryModelUpdateCallback = null)
        {
            IStatusDisplay myStatusDisplay = statusDisplay ?? new DummyStatusDisplay();

            // The weights are 3, 1, 10 and 5 for the four NextTask steps below. The update step
            // weighs 10 only when a callback allows an update, otherwise 0.
            var statusDisplaySequence = new StatusDisplaySequence(
                myStatusDisplay,
                3,
                1,
                (allowIndustryModelUpdateCallback != null ? 10 : 0),
                5
                );

            statusDisplaySequence.NextTask();
            statusDisplaySequence.Status = Resources.OpeningConnectionToIndustryModel;

            // Assure the TBSys connection is open, a prerequisite to be able to open industry model
            if (!TBSysConnection.IsOpen)
            {
                TBSysConnection.Open();
            }

            // Open industry model
            base.Open();

            statusDisplaySequence.NextTask();
            statusDisplaySequence.Status = Resources.CheckingAndUpdatingSystemModelVersion;

            // Check the systemuser (is compatible?)
            CheckSystemDatabaseUserOnConnectionOpen();

            statusDisplaySequence.NextTask();
            statusDisplaySequence.Status = Resources.CheckingAndUpdatingIndustryModelVersion;

            // Check the industry model (is compatible and maybe update)
            CheckIndustryModelOnConnectionOpen(allowIndustryModelUpdateCallback);

            statusDisplaySequence.NextTask();
            
            // Meta tables are loaded only after both version checks, so they are never read from
            // an incompatible or not yet updated schema.
            this.LoadMetaTables(statusDisplaySequence, false);

            // Create (and set) LockingStrategy, depending on the job enabled setting per database
            SetLockingStrategyFromSettings();

            // Here the last selected job is set but only if setting was given
            SetPreselectedJob();
        }

        private void CheckSystemDatabaseUserOnConnectionOpen()
        {
            string errorMessage;
            string versionNumberDetails;

            // A negative result means the system user structure is older than the application, a
            // positive one that it is newer.
            int versionCheckResult = this.TBSysConnection.CheckStructureVersion(out errorMessage, out versionNumberDetails);
            if(versionCheckResult != 0)
            {
                throw new IncompatibleDataModelException(
                    errorMessage,
                    versionNumberDetails,
                    Response.None,
                    versionCheckResult < 0 ? TBConnectionState.OldTBUserVersion : TBConnectionState.NewTBUserVersion);
            }
        }

        private void CheckIndustryModelOnConnectionOpen([CanBeNull] AllowIndustryModelUpdateDelegate allowIndustryModelUpdateCallback)
        {
            // First assure the connected database is an industry model
            // An old structure version would assume the connected db is a pre 
            // Taurus schema which is not supported
            if (!this.CheckIndustryModelStructure())
            {
                throw new IncompatibleDataModelException(
                    Resources.ExceptionTextDatabaseUserDoesntContainIndustryModel,
                    null,
                    Response.None,
                    TBConnectionState.NoTopobase3Structure);
            }

            string errorMessage;

            // Make sure system database and industry model stuff are ok, e.g. we need the 
            // industry model structure version number be ok first so we can get to the 
            // data model pending updates...
            ITBConnection impl = Factory.GetInstance(this).CreateTBConnection(this);
            impl.InitOpenConnection();

            // Check the industry model
            IDbDataModel factoryDbDataModel = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(this).CreateDbDataModel(this);

            if (!factoryDbDataModel.CheckDataModelCompatibility(out errorMessage))
            {
                throw new IncompatibleDataModelException(errorMessage, null, Response.None, TBConnectionState.NewTBUserVersion);
            }

            // Get a possible update sequence
            List<KeyValuePair<string, Action<Connection, IStatusDisplay>>> pendingUpdates;

            // Test if the data model has pending updates... This test and update will be done
            // if we allow the update in next if block, otherwise an exception is thrown here
            bool hasPendingUpdates = factoryDbDataModel.HasPendingUpdates(out pendingUpdates);

            string errorVersionNumberDetails;

            // Check if structure versions of data model and connection do match
            int versionCheckResult = this.CheckIndustryModelVersion(
                out errorMessage,
                out errorVersionNumberDetails);

            // An update is needed in two cases: the application is newer than the model, or the
            // versions match but the data model still lists pending updates.
            if( // ... TB_USER is newer than application
                (versionCheckResult > 0) ||

                // ... TB_USER has old version but nevertheless pending updates for data model (which will resolved soon so far)
                (versionCheckResult == 0 && hasPendingUpdates)
               )
            {
                // Add pending updates into errorVersionNumberDetails
                if (versionCheckResult > 0)
                {
                    if (hasPendingUpdates)
                    {
                        errorMessage = string.Format(Resources.DbDataModelHasToBeUpdatedX, errorMessage);
                    }
                }
                else // only pending updates
                {
                    errorMessage = string.Format(Resources.DbDataModelHasToBeUpdatedX, string.Empty);
                }

                // Add pending updates
                if (hasPendingUpdates)
                {
                    var sb = new StringBuilder();

                    sb.AppendLine(Resources.DbDataModelAvailableUpdates);

                    foreach (KeyValuePair<string, Action<Connection, IStatusDisplay>> kvp in pendingUpdates)
                    {
                        sb.Append("- ");
                        sb.AppendLine(kvp.Key);
                    }

                    if(!string.IsNullOrEmpty(errorVersionNumberDetails))
                    {
                        sb.Append(errorVersionNumberDetails);
                    }

                    errorVersionNumberDetails = sb.ToString();
                }

                // If the user doesn't want to update the user it is an error
                if (this.IsGuestUser)
                {
                    throw new IncompatibleDataModelException(errorMessage, errorVersionNumberDetails, Response.None, TBConnectionState.OldTBUserVersion);
                }

                // Check if the user is an admin if IsGuestUser failed
                if (this.TBSysConnection.SelectedUser == null || this.TBSysConnection.SelectedUser.IsAdmin == false)
                {
                    throw new IncompatibleDataModelException(errorMessage, errorVersionNumberDetails, Response.None, TBConnectionState.OldTBUserVersion);
                }

                // Check if he wants to have an update prior to the 
                if (allowIndustryModelUpdateCallback == null || !allowIndustryModelUpdateCallback(errorMessage, errorVersionNumberDetails) )
                {
                    throw new IncompatibleDataModelException(errorMessage, errorVersionNumberDetails, Response.None, TBConnectionState.OldTBUserVersion);
                }
                else
                {
                    // Update TB_USER
                    if (!this.UpdateIndustryModel())
                    {
                        throw new IncompatibleDataModelException(Resources.ExceptionTextUnknownErrorOccurredDuringUpdateIndustryModel, errorVersionNumberDetails, Response.None, TBConnectionState.UnknownError);
                    }
                }
            }
            else if (versionCheckResult < 0)
            {
                // Hey, the user version is older...
                throw new IncompatibleDataModelException(errorMessage, errorVersionNumberDetails, Response.None, TBConnectionState.NewTBUserVersion);
            }
        }

        private void SetPreselectedJob()
        {
            // Check the settings and preselect a job
            if (!SupportsJobs || !IsJobEnabled)
            {
                return;
            }

            const string lastSelectedJobKeyString = "OPEN_LAST_SELECTED_JOB";
            const string lastSelectedJobIdKeyString = "LAST_SELECTED_JOB_ID";
            const string jobsOptionsTheme = "TOPOBASE.JOBS.OPTIONS";
            const long noJobID = 1L;
            string openLastSelectedJob = Convert.ToInt16(true).ToString(CultureInfo.InvariantCulture); 
            
            // The last selected job is restored only when the caller asked for it and no job is
            // currently leased.
            if (checkLastSelectedJobSettings && this.Jobs.GetLeasedJob() == null)
			{
				Query query = new Query();
				QTable qTable       = new QTable("TB_SETTINGS");
				QField qFieldUserID = new QField("USER_ID");
				QField qFieldThema = new QField("ITEMTHEMA");
				QField qFieldKey   = new QField("ITEMKEY");
				QField qFieldMachineID = new QField("MACHINE_ID");
				QField qFieldValue = new QField("ITEMVALUE");

				query.Select(Expression.Count)
					.From(qTable)
					.Where(qFieldUserID == TBSysConnection.SelectedUser.ID & qFieldThema == jobsOptionsTheme.ToUpperInvariant() &
						   qFieldKey == lastSelectedJobKeyString & Condition.IsNull(qFieldMachineID) & qFieldValue == openLastSelectedJob);

				// The first query counts setting rows that switch the feature on. The ID is read
				// only when there is at least one, and only the first row is used.
				foreach(Record query1Record in query.Execute(this))
				{
					//is there a setting
					if(Convert.ToInt32(query1Record.GetValue(0)) != 0)
					{
						query.Select(qFieldValue)
							.From(qTable)
							.Where(qFieldUserID == TBSysConnection.SelectedUser.ID & qFieldThema == jobsOptionsTheme.ToUpperInvariant() &
								   qFieldKey == lastSelectedJobIdKeyString & Condition.IsNull(qFieldMachineID));

						// Set pre selected job for this environment, otherwise just "see no job"
						foreach(Record query2Record in query.Execute(this))
						{
							long lastJobID = Convert.ToInt64(query2Record.GetValue(0));

							// The stored job is selected only if it still exists and the current
							// user may select it. Otherwise the current selection stays.
							if (this.Jobs.Contains(lastJobID) && this.Jobs[lastJobID].CanBeSelectedByCurrentUser)
							{
								JobSupport.SetJobID(this, lastJobID);
							}
							break;
						}
					}
					break;
				}
			}

            // Check whether the previously selected job is still valid for the (possibly new) user
            long jobID = JobSupport.GetJobID(this);
            // The ID is 1 when no job is selected. Any other selected job the current user may not
            // select falls back to that.
            if (jobID != noJobID && !this.Jobs[jobID].CanBeSelectedByCurrentUser)
            {
                JobSupport.SetJobID(this, noJobID);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Closes the connection from the Topobase database.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// A transaction is in process. The tranasaction must be commited or aborted before the connection is closed.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// Detaching job changes Data from topobasedatabase failed.
        /// </exception>
		public override void Close()
		{
            // Meta tables are cleared first, so nothing cached survives a close and reopen.
            this.ClearMetaTables();

			// A system connection passed in by the caller belongs to the caller and stays open.
			// Only one this class created itself is closed.
			if(_internalSysConnection && _sysConnection != null)
			{
				if (_sysConnection.IsOpen)
                {
				    _sysConnection.Close();
                }
			}

			if(_jobs != null)
			{
				// The held job lock is released before the job list is disposed.
				JobLockingStrategy.ReleaseLastLockedJob();

				_jobs.Dispose();
			}

            base.Close();
		}
		#endregion

		#region other public methods
        /// <summary>
        /// Loads the meta tables without status report.
        /// </summary>
        /// <seealso cref="LoadMetaTables(IStatusDisplay,bool)"/>
        /// <exception cref="DbException.ConnectionClosedException">The connection is closed.</exception>
        /// <exception cref="MetaTableMetaDataException">Table for feature class does not exist in database with undefined column id of type DataType.</exception>
        /// <exception cref="MetaTableMetaDataException">Table for feature class does not exist in database with undefined type.</exception>
        /// <exception cref="MetaTableMetaDataException">Spatial information for feature class does not exist in database.</exception>
        /// <exception cref="DbException.UndefinedOrMissingException">Label meta table instance underlying feature class is undefined.</exception>
        /// <exception cref="MetaTableMetaDataException">Missing dictionary entry for topic.</exception>
        /// <exception cref="MetaTableMetaDataException">No topics exist in database.</exception>
        /// <exception cref="MetaTableMetaDataException">Object Identifiers cannot be obtained from database.</exception>
        /// <exception cref="DbException.UndefinedOrMissingException"><paramref name="identifier"/> or <paramref name="sysConnection"/> are <see langword="null" />.</exception>
        /// <exception cref="MetaTableMetaDataException">Table for feature class does not exist in database.</exception>
        /// <exception cref="DbException.TableViewNotExistsException">Table for feature class does not exist in database.</exception>
        /// <exception cref="DbException.IncorrectNumberOfFeatureClassesException">Incorrect number of feature classes in database.</exception>
        /// <exception cref="MetaTableMetaDataException">Geometry field set for non-spatial feature class.</exception>
        /// <exception cref="Jobs3.DiffJobsIncompleteException">Jobs in DIFF-columns of TB_DICTIONARY refer to deleted jobs.</exception>
		/// <exception cref="Jobs3.DiffJobsInconsistentException">Jobs in DIFF-columns of TB_DICTIONARY are inconsistent.</exception>
		public void LoadMetaTables(bool loadSystemUserMeta = false)
		{
			this.LoadMetaTables(null, loadSystemUserMeta);
		}

		/// <summary>
		/// Loads the meta tables.
		/// </summary>
		/// <param name="status">The status object. Nothing is reported if value is <see langword="null" />.</param>
		/// <param name="loadSystemUserMeta"><see langword="true" /> to load TBSys meta tables; otherwise, <see langword="false" />.</param>
		/// <exception cref="DbException.ConnectionClosedException">The connection is closed.</exception>
		/// <exception cref="MetaTableMetaDataException">Table for feature class does not exist in database with undefined column id of type DataType.</exception>
		/// <exception cref="MetaTableMetaDataException">Table for feature class does not exist in database with undefined type.</exception>
		/// <exception cref="MetaTableMetaDataException">Spatial information for feature class does not exist in database.</exception>
		/// <exception cref="DbException.UndefinedOrMissingException">Label meta table instance underlying feature class is undefined.</exception>
		/// <exception cref="MetaTableMetaDataException">Missing dictionary entry for topic.</exception>
		/// <exception cref="MetaTableMetaDataException">No topics exist in database.</exception>
		/// <exception cref="MetaTableMetaDataException">Object Identifiers cannot be obtained from database.</exception>
		/// <exception cref="DbException.UndefinedOrMissingException"><paramref name="identifier" /> or <paramref name="sysConnection" /> are <see langword="null" />.</exception>
		/// <exception cref="MetaTableMetaDataException">Table for feature class does not exist in database.</exception>
		/// <exception cref="DbException.TableViewNotExistsException">Table for feature class does not exist in database.</exception>
		/// <exception cref="DbException.IncorrectNumberOfFeatureClassesException">Incorrect number of feature classes in database.</exception>
		/// <exception cref="MetaTableMetaDataException">Geometry field set for non-spatial feature class.</exception>
		/// <exception cref="Jobs3.DiffJobsIncompleteException">Jobs in DIFF-columns of TB_DICTIONARY refer to deleted jobs.</exception>
		/// <exception cref="Jobs3.DiffJobsInconsistentException">Jobs in DIFF-columns of TB_DICTIONARY are inconsistent.</exception>
		public void LoadMetaTables([CanBeNull] IStatusDisplay status, bool loadSystemUserMeta = false)
		{
            this.OnMetaTablesLoading(EventArgs.Empty);

		    // The maximum is 2 for the feature class and explorer steps, plus 1 when system meta
		    // tables are loaded too.
		    status = status ?? new DummyStatusDisplay();
		    status.Minimum = 0;
		    status.Maximum = 2;

            // start loading tables...
		    if (loadSystemUserMeta)
            {
                status.Maximum++;
                status.Status = Resources.LoadingSystemMetaTables;
                _sysConnection.LoadMetaTables();
                status.PerformStep();
            }

            // ... and meta tables
            this.LoadMetaTablesPrivate(status);
		}

		private void LoadMetaTablesPrivate([NotNull] IStatusDisplay progressForm)
        {
            // Clearing first lets the same connection reload meta tables repeatedly without stale
            // entries.
            this.ClearMetaTables();

            ILog performanceLogger = LogManager.GetLogger(PerformanceStrings.PerformanceLoggerName);

            Guid performanceGuid = Guid.Empty;

            try
            {
                if (performanceLogger.IsDebugEnabled)
                {
                    performanceGuid = Guid.NewGuid();

                    performanceLogger.DebugFormat(PerformanceStrings.BeginOperation, performanceGuid, "LoadMetaTables");
                    if (PerformanceStrings.LogStackTrace)
                    {
                        performanceLogger.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
                    }
                }

                // perform database preload before loading FeatureClasses list (perf hack)
                this.GetSchemaInfo().PreFetch(TableMetaData.tbMetaTableNamesPreFetch);

                #region load meta
                #region load document meta (no TB_DICTIONARY)
                // Existing list objects are reused after ClearMetaTables has reset them, so
                // references that callers hold stay valid. UFID, the tree explorer and the
                // reference rows are always rebuilt.
                if (_topics == null)
                    _topics = new Topics(this);

                if (_dataChecks == null)
                    _dataChecks = new DataChecks(this);

                if (_infos == null)
                    _infos = new Infos(this);

                if (_domains == null)
                    _domains = new Domains(this);

                if (_labels == null)
                    _labels = new Labels(this);


                if (_labelDefs == null)
                    _labelDefs = new LabelDefs(this);

                if (_regenerateLabelList == null)
                    _regenerateLabelList = new RegenerateLabelList(this);

                if (_compounds == null)
                    _compounds = new Compounds(this);

                if (_regenerates == null)
                    _regenerates = new Regenerates(this);

                _ufids = new UFID(this);
                #endregion

                #region load jobs meta (jobs before ff because of 31051777)        
                if(_jobPerimeterTypes == null)
                    _jobPerimeterTypes = new JobPerimeterTypes(this);

                if(_jobDictionary == null)
                    _jobDictionary = new JobDictionary(this);
            
                if(_jobTemplates == null)
			   _jobTemplates = new JobTemplateList(this);

                if(_jobTemplatesDefinitions == null)
                    _jobTemplatesDefinitions = new JobTemplateDefinitionList(this);

                IDisposable jobsToDispose = _jobs;
                if(jobsToDispose != null)
                {
                    jobsToDispose.Dispose();
                    _jobs = null;
                }
                if(_jobs == null)
                    _jobs = new Jobs(this);

                if(_jobStates == null)
                    _jobStates = new JobStates(this);

                if(_jobStateTransitionList == null)
                    _jobStateTransitionList = new Autodesk.Map.IM.Data.Jobs3.JobStateTransitionList(this);
                #endregion

                #region load explorer meta
                // The explorer depends on the selected system user, so it is rebuilt on every
                // load.
                _treeExplorer = new TreeExplorer(this, this.TBSysConnection.SelectedUser);
                #endregion

                if (_positionFinder == null)
                    _positionFinder = new PositionFinder(this);

                #region load rulebase meta
                if (_ruleGroups == null)
                    _ruleGroups = new RuleGroups(this);

                if (_variables == null)
                    _variables = new Variables(this);

                if (_utilities == null)
                    _utilities = new UtilityList(this);

                if (_dmCodes == null)
                    _dmCodes = new DMCodes(this);

                if (_utilDictionary == null)
                    _utilDictionary = new UtilityDictionary(this);

                _referenceRows = new Autodesk.Map.IM.Data.Reference.ReferenceRows(this);
            
                if (_workflowList == null)
                    _workflowList = new WorkflowList(this);
                #endregion

                #region feature class stuffs
                if (_featureClasses == null)
                    _featureClasses = new FeatureClasses(this);

                if (_relations == null)
                    _relations = new Relations(this);

                if(_topologies == null)
                    _topologies = new TopologyList(this);
                #endregion

                #region templates
                if (_templateList == null)
                    _templateList = new TemplateList(this);

                if (_templateExplorerList == null)
                    _templateExplorerList = new TemplateExplorerList(this);

                if (_locationDefList == null)
                    _locationDefList = new Autodesk.Map.IM.Data.Doc.LocationDefList(this);

                if (_schemaPlanList == null)
                    _schemaPlanList = new SchemaPlanList(this);

                if (_schemaSettingList == null)
                    _schemaSettingList = new SchemaSettingList(this);
                if (_pointNumberGroupList == null)
                    _pointNumberGroupList = new PointNumberGroupList(this);
                #endregion

                #region featurecontainerbase + funcional items
                if (_featureContainerBase == null)
                    _featureContainerBase = new FeatureContainerBase(this);

                if (_functionalItemList == null)
                    _functionalItemList = new FunctionalItemList(this);

                if (_functionalItemFilterList == null)
                    _functionalItemFilterList = new FunctionalItemFilterList(this);
                #endregion

                #region settings
                if (_settingList == null)
                    _settingList = new Autodesk.Map.IM.Data.Doc.TbSettingList(this);

                if (_settingCollectionList == null)
                    _settingCollectionList = new Autodesk.Map.IM.Data.Doc.TbSettingsCollectionList(this);
                #endregion

                #region user rule load (do last, because depend on fc+tp meta)
                // Rules are loaded after feature classes and topics, because they depend on them.
                if (_ruleDefs == null)
                    _ruleDefs = new RuleDefs(this);

                if (_ruleBases == null)
                    _ruleBases = new RuleBases(this);
                #endregion

                #region dialog list load
                if (_dialogList == null)
                    _dialogList = new DialogList(this);
                #endregion

                #region version load
                if (_versions == null)
                    _versions = new Versions(this);
                #endregion

                #region viewport load (depends on featureclasses)
                if (_viewportList == null)
                    _viewportList = new Autodesk.Map.IM.Data.Doc.ViewportList(this);
                #endregion

                #region intersections load (depends on featureclasses)
                if (_intersections == null)
                    _intersections = new Intersections(this);
                #endregion

                #region lrs meta
                if (_lrsList == null)
                    _lrsList = new LrsList(this);
                #endregion

                #region units meta
                if (_unitTypes == null)
                    _unitTypes = new UnitTypes(this);

                if (_units == null)
                    _units = new Units(this);
                #endregion

                #endregion load meta

                #region old validate logic, leaving here for compatibility
                // validate meta tables...
                // features...
                progressForm.Status = Resources.LoadingFeatureClasses;
                progressForm.PerformStep();
                // Reading Count forces the feature class list to load at this point.
                int featureClassesCount = _featureClasses.Count;
                #endregion

                #region old meta untarnished, leaving here for compatibility
                // ... and documentexplorer
                progressForm.Status = Resources.LoadingDocumentExplorer;
                progressForm.PerformStep();
                this._treeExplorer.LoadSimple(true);

                OnMetaTablesLoaded(EventArgs.Empty);
                #endregion
            }
            finally
            {
                // The end entry is logged on failure too, so begin and end entries stay paired.
                // With debug logging off the GUID is empty.
                performanceLogger.DebugFormat(PerformanceStrings.EndOperation, performanceGuid);
            }

            // try to free up memory after all this loading
            System.GC.Collect(2);
        }

	    private void ClearMetaTables()
		{
            // un-cache - could happen under certian conditions that metatables are loaded twice
            // clear here so we don't miss cleanup opps
		    Autodesk.Map.IM.Data.DAL.Extensions.ClearCachedSchemaInfo(this);

            if (_featureClasses != null)
            {
                _featureClasses.Reset();
            }
            if (_topics != null)
            {
                _topics.Reset();
            }
            if (_dataChecks != null)
            {
                _dataChecks.Reset();
            }
            if (_relations != null)
            {
                _relations.Reset();
            }
            if (_infos != null)
            {
                _infos.Reset();
            }
            if (_domains != null)
            {
                _domains.Reset();
            }
            if (_labels != null)
            {
                _labels.Reset();
            }
            if (_labelDefs != null)
            {
                _labelDefs.Reset();
            }
		    if (_regenerateLabelList != null)
			{
				_regenerateLabelList.Reset();
			}
            if (_compounds != null)
            {
                _compounds.Reset();
            }
            if (_topologies != null) 
			{ 
				_topologies.Reset();
			}
            if (_regenerates != null)
            {
                _regenerates.Reset();
            }
            if (_intersections != null)
            {
                _intersections.Reset();
            }
            if (_jobPerimeterTypes != null)
            {
                _jobPerimeterTypes.Reset();
            }
            if (_jobDictionary != null)
            {
                _jobDictionary.Reset();
            }
			if (_jobTemplates != null)
			{
				_jobTemplates.Reset();
			}
		    if (_jobTemplatesDefinitions != null)
		    {
		        _jobTemplatesDefinitions.Reset();
		    }
		    if (_jobs != null)
            {
                _jobs.Reset();
            }
            if (_jobStates != null)
            {
                _jobStates.Reset();
            }
			if (_jobStateTransitionList != null)
			{
				_jobStateTransitionList.Reset();
			}
            if (_positionFinder != null)
            {
                _positionFinder.Reset();
            }
            if (_ruleBases != null)
            {
                _ruleBases.Reset();
            }
            if (_ruleDefs != null)
            {
                _ruleDefs.Reset();
            }
            if (_ruleGroups != null)
            {
                _ruleGroups.Reset();
            }
            if (_variables != null)
            {
                _variables.Reset();
            }
            if (_utilities != null)
            {
                _utilities.Reset();
            }
            if (_dmCodes != null)
            {
                _dmCodes.Reset();
            }
            if (_utilDictionary != null)
            {
                _utilDictionary.Reset();
            }
            if (_referenceRows != null)
            {
                _workflowList.Reset();
            }
            if (_templateList != null)
            {
                _templateList.Reset();
            }
            if (_templateExplorerList != null)
            {
                _templateExplorerList.Reset();
            }
            if (_locationDefList != null)
            {
                _locationDefList.Reset();
            }
            if (_schemaPlanList != null)
            {
                _schemaPlanList.Reset();
            }
            if (_schemaSettingList != null)
            {
                _schemaSettingList.Reset();
            }
            if (_pointNumberGroupList != null)
            {
                _pointNumberGroupList.Reset();
            }
            if (_functionalItemList != null)
            {
                _functionalItemList.Reset();
            }
            if (_functionalItemFilterList != null)
            {
                _functionalItemFilterList.Reset();
            }
            if (_settingList != null)
            {
                _settingList.Reset();
            }
            if (_settingCollectionList != null) 
			{ 
				_settingCollectionList.Reset();
			}
            if (_dialogList != null)
            {
                _dialogList.Reset();
            }
            if (_versions != null)
            {
                _versions.Reset();
            }
            if (_viewportList != null)
            {
                _viewportList.Reset();
            }
            if (_lrsList != null)
            {
                _lrsList.Reset();
            }
            if (_unitTypes != null)
            {
                _unitTypes.Reset();
            }
            if (_units != null)
            {
                _units.Reset();
            }
            
            OnMetaTablesCleared(EventArgs.Empty);
		}

        /// <summary>
        /// [OBSOLETE. for programmer use only] Resets the fid sequence.
        /// </summary>
        public void ResetFIDSequence()
		{
            this.iTBConnection.ResetFIDSequence();
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only] Updates the Topobase compound. Compounds are needed by parcel argis support.
		/// </summary>
		/// <param name="fidsOfParentsToUpdate">FIDs of the parent feature, where the compound must be updated. If this parameter is <see langword="null"/> the corresponding
		/// task will be processed. You will get performance problems in HUB libs by using <code>null</code> as an parameter for this method.</param>
		/// <returns><see langword="true" /> if it was a successful operation; <see langword="false" /> if it failed.</returns>
		public bool UpdateCompounds([NotNull] IEnumerable<long> fidsOfParentsToUpdate)
		{
            if (fidsOfParentsToUpdate == null)
            {
                throw new System.ArgumentNullException("fidsOfParentsToUpdate");
            }

			foreach (long fidOfParent in fidsOfParentsToUpdate)
			{
				// Each FID is assumed to belong to a loaded feature class.
				FeatureClass fc = this.FeatureClasses.GetFeatureClassWithFID(fidOfParent);
				fc.BuildCompound(fidOfParent);
			}

			return true;
		}

        /// <summary>
        /// [OBSOLETE. for programmer use only] Takes spatial database into a meaningful state, by initializing its metadata tables, setting up the
        /// geometric spaces, etc.
        /// </summary>
		public void SpatialDataForSystemTables()
		{
            // Does nothing on a closed connection.
            if (IsOpen)
            {
                this.iTBConnection.SpatialDataForSystemTables();
            }
		}

        /// <summary>
        /// [OBSOLETE. for programmer use only] Recreates the policies.
        /// </summary>
        public void RecreatePolicies()
		{
            if (IsOpen)
            {
                this.iTBConnection.RecreatePolicies();
            }
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only] Analyzes and/or optimizes important system tables to improve query performance.
		/// </summary>
		public void OptimizeDatabaseForImportantSystemTables()
		{
			this.OptimizeDatabaseForImportantSystemTables(null);
		}

        /// <summary>
        /// [OBSOLETE. for programmer use only] Analyzes and/or optimizes important system tables to improve query performance.
        /// </summary>
        public void OptimizeDatabaseForImportantSystemTables([CanBeNull] IStatusDisplay statusDisplay)
        {
            if (!IsOpen)
            {
                return;
            }
            
            // optimize jobs etc.
            DBTable[] tables = new DBTable[] { this.UFID.Table, this.Jobs.JobTopicTable, this.Jobs.JobDictionaryTable,
                                               this.Jobs.JobPerimeterTable, this.Jobs.JobTopicStateTable,
                                               this.Jobs.JobTable, this.Jobs.JobVersionTable, this.TreeExplorer.Items.Table };
            this.OptimizeDatabaseForImportantSystemTablesBackground(statusDisplay, tables);
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Analyzes or/or optimizes given tables to improve query performance.
        /// </summary>
        /// <param name="tables">Tables to be optimized.</param>
        public void OptimizeDatabaseForImportantSystemTablesBackground([CanBeNull] IStatusDisplay statusDisplay, [NotNull] params DBTable[] tables)
        {
            if (tables == null)
            {
                throw new System.ArgumentNullException("tables");
            }

            statusDisplay = statusDisplay ?? new DummyStatusDisplay();
            statusDisplay.Minimum = 0;
            // The progress maximum equals the number of tables. Cancelling stops before the next
            // table.
            statusDisplay.Maximum = tables.Length;
            statusDisplay.Value = 0;

            foreach(DBTable table in tables)
            {
                if(statusDisplay.CancelRequested)
                {
                    return;
                }

                statusDisplay.Status = string.Format(CultureInfo.CurrentCulture, Resources.OptimizingTable, table.Name);
                table.OptimizeDatabase();
                statusDisplay.PerformStep();
            }
        }

		/// <summary>
		/// [OBSOLETE. for programmer use only] Inserts or updates SDO GEOM meta data (SDO_DIM_ARRAY) into MDSYS.USER_SDO_GEOM_METADATA table in Oracle.
		/// Tables composed of both attributes and geometry column or featureview are regarded. All geometries are marked as complete space.
		/// Metadata is derived from C_Parameters "DEFAULT_DIMENSION" (TB_INFO). Boundary values are derived from C_Parameters "DEFAULT_MIN_X"
		/// (TB_INFO) - "DEFAULT_MAX_Z" (TB_INFO).
		/// </summary>
        [Obsolete("Has been renamed to InsertOrUpdateSpatialMetaData.")]
		public void InsertOrUpdateSdoGeomMetaData()
		{
			this.InsertOrUpdateSpatialMetaData();
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only] Inserts or updates SDO GEOM meta data into product specific table (if supported - <see cref="ITopobaseSpatialSupport.SupportsProductSpecificSpatialMetadata"/>).
        /// </summary>
		public void InsertOrUpdateSpatialMetaData()
		{
			foreach (FeatureClass fc in this.FeatureClasses)
			{
				if (fc.Type != FeatureClassType.Attribute && fc.Type != FeatureClassType.Dimension)
				{
				    fc.InsertOrUpdateSpatialMetaData();
				}
			}
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only] Updates the sdo srids for geoms of system tables.
		/// </summary>
		/// <param name="srid">The general srid or <see langword="null" /> if it is not known (table defined).</param>
		public void UpdateSridForSystemTables(System.Nullable<long> srid)
		{
			UpdateSridForTable("TB_JOB_PERIMETER", srid);
			UpdateSridForTable("TB_PERIMETER", srid);
			UpdateSridForTable("TB_TMP_PERIMETER", srid);
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only] Drops the spatial index on system tables.
		/// </summary>
		public void DropSpatialIndicesOnSystemTables()
		{
			DropSpatialIndexOnTable("TB_JOB_PERIMETER");
			DropSpatialIndexOnTable("TB_PERIMETER");
			DropSpatialIndexOnTable("TB_TMP_PERIMETER");
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only] Creates the spatial index on system tables.
		/// </summary>
		/// <remarks>If a spatial index already exists the spatial index on system table is dropped and recreated.</remarks>
		/// <exception cref="MetaTableMetaDataException">Exception that is thrown on failure.</exception>
		public void CreateSpatialIndices()
		{
			this.CreateSpatialIndices(null);
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only] Creates the spatial index on system tables.
		/// </summary>
		/// <remarks>If a spatial index already exists the spatial index on system table is dropped and recreated.</remarks>
		/// <exception cref="MetaTableMetaDataException">Exception that is thrown on failure.</exception>
		public void CreateSpatialIndices([CanBeNull] IList<FeatureClass> featureClasses)
		{
            // don't create spatial index on error polygons
            var errorPolyFcs = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
			
            // Error polygon classes of area topologies and intersections never get a spatial
            // index.
            foreach(Topology topology in this.Topologies)
            {
                if(topology.Type == TopologyType.Area)
                {
                    errorPolyFcs.Add(((AreaTopology)topology).ErrorPolygonClass.ID);
                }
            }
            foreach(Intersection intersection in this.Intersections)
            {
                errorPolyFcs.Add(intersection.IntersectionErrorFeatureClass.ID);
            }

			foreach (FeatureClass fc in this.FeatureClasses)
            {
                // A null list covers all feature classes. Every listed class has its existing
                // index dropped first, so indexes are always rebuilt fresh.
                if(featureClasses != null && !featureClasses.Contains(fc))
                {
                    continue;
                }

			    if (fc.ExistsSpatialIndex)
			    {
				    fc.DropSpatialIndex();
			    }

                if (fc.Type != FeatureClassType.Attribute && fc.Type != FeatureClassType.Dimension && !errorPolyFcs.Contains(fc.ID) && !fc.TableDoesNotExist)
                {
                    fc.CreateSpatialIndex();
                }
			}
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only] Drops the spatial index.
		/// </summary>
		public void DropSpatialIndices()
		{
			foreach (FeatureClass fc in this.FeatureClasses)
			{
				if (fc.ExistsSpatialIndex)
				{
					fc.DropSpatialIndex();
				}
			}
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only] Updates the coordinate system of TBUser. This method will fail if called at Jobbased connection with wrong job.
		/// This method drops spatial indices and will recreate them.
		/// </summary>
		/// <param name="coordinateSystem">The coordinate system to apply.</param>
		/// <param name="lengthUnit">The length unit to apply.</param>
		/// <param name="fcFailedCreateSpatialIndex">FeatureClasses that their spatial index create of recreate process failed. The spatial index for the system tables were created or recreated.</param>
		/// <param name="form">The progress bar form.</param>
		/// <param name="errorMessage">if it method returns <see langword="true" /> errorMessage is <see langword="null" />; otherwise it describe the reason why the method returns <see langword="false" />.</param>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="lengthUnit">lengthUnit</paramref> is not valid length unit and is not <see cref="MeasuringUnit.Unknown"/>.</exception>
		/// <returns><see langword="true" /> if it was a successful operation; <see langword="false" /> if it was a unsuccessful operation.
		/// If it failed the method has cleared the spatial data from database.</returns>
		public bool UpdateCoordinateSystem([CanBeNull] ICsDescription coordinateSystem, MeasuringUnit lengthUnit, [NotNull] List<FeatureClass> fcFailedCreateSpatialIndex, [CanBeNull] IStatusDisplay form, [CanBeNull] out string errorMessage)
		{
		    // NotSet is allowed and leaves the length unit unchanged. Any other unit must measure
		    // distance.
		    if (lengthUnit != MeasuringUnit.Unknown && UnitDefinitions.UnitDef(lengthUnit).UnitType != MeasuringUnitType.Length)
		    {
		        throw new ArgumentOutOfRangeException("lengthUnit", lengthUnit, "Unit must be a length unit.");
		    }
		    
            if (fcFailedCreateSpatialIndex == null)
            {
                throw new ArgumentNullException("fcFailedCreateSpatialIndex");
            }

		    if (form == null)
		    {
		        form = new DummyStatusDisplay();
		    }

		    form.Status = Resources.UpdatingCoordinateSystem;

		    // The list is cleared first, so on return it holds only failures from this call.
		    fcFailedCreateSpatialIndex.Clear();

            CoordinateSystemCancelEventArgs args1 = new CoordinateSystemCancelEventArgs(coordinateSystem, lengthUnit);
            OnCoordinateSystemUpdating(args1);
            if (args1.Cancel)
		    {
                OnCoordinateSystemUpdatingCanceled(new CoordinateSystemEventArgs(coordinateSystem, lengthUnit));

                errorMessage = Resources.CoordinateSystemOperationCanceled;
		        return false;
		    }

		    // The job selected before the call is remembered. The finally block below reselects
		    // it.
		    Job job = Jobs.Selected;
		    // In job-enabled documents, changes must run under the maintenance job. If it cannot
		    // be selected, the method returns before anything has changed.
		    if (IsJobEnabled &&
				!Jobs.SetSelectedJob(Jobs.MaintenanceJob, out errorMessage))
			{
                errorMessage = string.Format(CultureInfo.InvariantCulture,
                                             Resources.ChangingSelectedJobTemporaryFailed,
                                             Environment.NewLine,
                                             errorMessage);
	            return false;
		    }

			bool otherTransactionError = false;
		    bool requiredAnyMetaTableChanges = false;
		    try
		    {
                form.Status = Resources.DroppingSpatialIndices;
		        // Spatial indexes are dropped outside the transaction and rebuilt after the
		        // commit, because changing geometry SRIDs with indexes in place would fail.
		        this.DropSpatialIndices();
		        this.DropSpatialIndicesOnSystemTables();

		        using (Transaction transaction = this.BeginTransaction())
		        {
		            try
		            {
		                // Triggers are disabled, so rewriting every geometry does not fire feature
		                // rules. The finally block turns them back on in every case.
		                this.DisableTriggers();

                        #region remember new settings

                        this.DefaultCoordinateSystem = coordinateSystem;

		                // make sure that we use the saved CS for data operations
		                coordinateSystem = this.DefaultCoordinateSystem;

                        MeasuringUnit currentLengthUnit = this.GetUnit(MeasuringUnitType.Length);
                        if (lengthUnit != MeasuringUnit.Unknown && lengthUnit != currentLengthUnit)
                        {
                            this.UpdateMeasuringUnit(MeasuringUnitType.Length, lengthUnit, out requiredAnyMetaTableChanges);

                            // The area unit follows the new length unit when a matching area unit
                            // exists. For example, meters give square meters.
                            UnitDefinition areaUnitDefinition = UnitDefinitions.GetAreaUnitDef(lengthUnit);
                            if (areaUnitDefinition.Unit != MeasuringUnit.Unknown)
                            {
                                bool areaReloadMetaTables;
                                this.UpdateMeasuringUnit(MeasuringUnitType.Area, areaUnitDefinition.Unit, out areaReloadMetaTables);
                                requiredAnyMetaTableChanges |= areaReloadMetaTables;
                            }
                        }

                        #endregion

                        #region update data
		                foreach (FeatureClass fc in this.FeatureClasses)
		                {
		                    form.Status = String.Format(Resources.UpdatingFeatureClass, fc.Caption);
		                    fc.UpdateCoordinateSystem(coordinateSystem);
		                }
                        #endregion

                        #region update system tables
		                form.Status = Resources.UpdatingSystemTables;
		                // A null coordinate system writes SRID 0 to the system tables.
		                UpdateSridForSystemTables(coordinateSystem == null ? 0 : coordinateSystem.Id);
                        #endregion

		                transaction.Commit();
		            }
		            catch
		            {
						// The flag tells the cleanup code below that an error is already
						// propagating, so its own failures are swallowed instead of replacing that
						// error.
						otherTransactionError = true;
						try
						{
							transaction.Rollback();
						}
						catch
						{
						}

		                throw;
		            }
		            finally
		            {
						// Try and enable triggers disregarding the success of the transaction
                        try
                        {
                            this.EnableTriggers();

		                    // maybe we changed the metatables internally, reload it if there any changes from JobSelected
                            if (requiredAnyMetaTableChanges || otherTransactionError)
                            {
                                this.LoadMetaTables(null);
                            }
                        }
// ReSharper disable EmptyGeneralCatchClause // well, we can't do anything if that happens, so swallow it here
						catch
// ReSharper restore EmptyGeneralCatchClause
						{
                            // This try-catch block was added as a last minute fix to the 
                            // error where a message dialog prompted us with not being able
                            // to rollback when trying to open an industry model following the
                            // UpdateCoordinateSystem() call used as part of the EmptyAndLoad
                            // call into PolicyTool (which fails if there's no industry model 
                            // present yet, so we try and roll back which throws the exception
                            // which we end up swallowing here...
						    if (!otherTransactionError)
                            {
                                otherTransactionError = true;
                                throw;
                            }
						}
		            }
		        }
		        
                // Create spatial indices for featureclasses
                Autodesk.Map.IM.Collections.Generic.HashSet<long> fcErrorPoly = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
				foreach (Topology topo in this.Topologies.Where(topo => topo.Type == TopologyType.Area))
                {
                    fcErrorPoly.Add(((AreaTopology) topo).ErrorPolygonClass.ID);
                }

                foreach (Intersection intersection in this.Intersections)
                {
                    fcErrorPoly.Add(intersection.IntersectionErrorFeatureClass.ID);
                }

                List<FeatureClass> fcList = this.FeatureClasses.ToList();

                // The index matters. After a lost connection, every remaining class from i+1
                // onward is also recorded as failed before rethrowing.
                for (int i = 0; i < this.FeatureClasses.Count; i++)
                {
                    FeatureClass fc = fcList[i];
                    if (fc.IsAttributeTable == false && fc.Type != FeatureClassType.Dimension && !fcErrorPoly.Contains(fc.ID) && !fc.TableDoesNotExist)
			        {
                        form.Status = String.Format(Resources.CreatingSpatialIncedForFeatureClass, fc.Caption);
                        try
                        {
                            fc.CreateSpatialIndex();
                        }
                        catch (IndustryModelException ex)
                        {
                            fcFailedCreateSpatialIndex.Add(fc);

                            if (ex is NotConnectedToDbException)
                            {
                                otherTransactionError = true;
                                errorMessage = String.Format(Resources.FailedToCreateSpatialIndecesForSystemTables, ex.Message);

                                // additional error handling
                                // error because no more connected to db, so we have to add the rest of fc who couldn't created spatial indeces
                                try
                                {
                                    for (int j = i + 1; j < fcList.Count; j++)
                                    {
                                        if (fcList[j].IsAttributeTable == false && fcList[j].Entry.TableDoesNotExist == false)
                                        {
                                            fcFailedCreateSpatialIndex.Add(fcList[j]);
                                        }
                                    }
                                }
// ReSharper disable EmptyGeneralCatchClause // well, we can't do anything if that happens, so swallow it here
                                catch
// ReSharper restore EmptyGeneralCatchClause
                                {
                                }

                                throw;
                            }
                        }
                    }
                }

			    try
			    {
			        this.SpatialDataForSystemTables();
			    }
				catch (IndustryModelException ex)
				{
                    otherTransactionError = true;
					errorMessage = String.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.FailedToCreateSpatialIndecesForSystemTables, ex.Message);

                    // in case if no more connected to db we can't do anything
                    if (ex is NotConnectedToDbException)
                    {
                        throw;
                    }

					// The system table failure is returned as false with a message, except for a
					// lost connection, which is rethrown.
					return false;
				}
			}
			finally
			{
			    if (this.IsJobEnabled)
			    {
			        try
			        {
                        // Select the previously selected job
                        this.Jobs.SetSelectedJob(job);
			        }
					catch
					{
                        // ReSharper disable once ConditionIsAlwaysTrueOrFalse // Acutally condition not always true...
						if (otherTransactionError == false)
						{
							throw;
						}
					}
			    }
			}

		    OnCoordinateSystemUpdated(new CoordinateSystemEventArgs(coordinateSystem, lengthUnit));

		    errorMessage = null;

		    return true;
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only] Creates all triggers on every feature class if it's possible (sufficient privileges). Existing triggers will be dropped and new created.
		/// </summary>
		public void CreateOrReplaceTriggers()
		{
			foreach (FeatureClass fc in this.FeatureClasses)
			{
				fc.CreateOrReplaceTriggers();
			}
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only] Enables triggers on every feature class, if it's possible (sufficient privileges).
		/// </summary>
		public void EnableTriggers()
		{
			foreach (FeatureClass fc in this.FeatureClasses)
			{
				fc.EnableTriggers();
			}
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only] Disables triggers on every feature class, if it's possible (sufficient privileges).
		/// </summary>
		public void DisableTriggers()
		{
			foreach (FeatureClass fc in this.FeatureClasses)
			{
				fc.DisableTriggers();
			}
		}

        /// <summary>
        /// Gets the server side feature rules state.
        /// </summary>
        /// <returns>The current state of the rules.</returns>
        /// <remarks>Added in 15.2 to allow write back behavior of plug-ins.</remarks>
        public bool GetServerSideFeatureRulesState()
        {
            return JobSupport.IsTriggerProcessingOn(this, this.TBSysConnection.Identifier);
        }

        /// <summary>
        /// Sets the server side feature rules.
        /// </summary>
        /// <param name="enabled">if set to <c>true</c> the feature rules are enabled, otherwise disabled.</param>
        /// <remarks>Added in 15.2 to allow write back behavior of plug-ins.</remarks>
        public void SetServerSideFeatureRulesState(bool enabled)
        {
            JobSupport.SetTriggerProcessing(this, this.TBSysConnection.Identifier, enabled);
        }


        /// <summary>
        /// [OBSOLETE. for programmer use only] Sets the session context.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
		public void SetSessionContext(string key, string value)
		{
			if (this.IsOpen)
			{
				this.iTBConnection.SetSessionContext(key, value);
			}
		}

        /// <summary>
        /// [OBSOLETE. for programmer use only] Sets the intersection calculator.
        /// </summary>
        /// <param name="newCalc">The new intersection calculator.</param>
		public void SetIntersectionCalculator(IIntersectionCalculator newCalc)
		{
			_intersectionCalculator = newCalc;
		}

        /// <summary>
        /// [OBSOLETE. for programmer use only] Calculates the intersections.
        /// </summary>
        /// <param name="inter">The intersection.</param>
        /// <param name="job">The job.</param>
        /// <exception cref="ArgumentNullException"><paramref name="inter"/> or <paramref name="job"/> is <see langword="null" />.</exception>
		public void CalculateIntersections([NotNull] Intersection inter, [NotNull] Job job)
		{
            if (inter == null)
            {
                throw new ArgumentNullException("inter");
            }

            if (job == null)
            {
                throw new ArgumentNullException("job");
            }

			if (this._intersectionCalculator == null)
			{
				throw new MissingIntersectionCalculatorException();
			}

			this._intersectionCalculator.Intersect(inter, job, this);
		}

        /// <summary>
        /// [OBSOLETE. for programmer use only] Sets the perimeter calculator.
        /// </summary>
        /// <param name="newCalc">The new perimeter calculator.</param>
		public void SetPerimeterCalculator(IPerimeterCalculator newCalc)
		{
			_perimeterCalulator = newCalc;
		}

        /// <summary>
        /// [OBSOLETE. for programmer use only] Calculates the perimeter.
        /// </summary>
        /// <param name="polygonFeature">The polygon feature.</param>
		public void CalculatePerimeter(FeatureList polygonFeature)
		{
			_perimeterCalulator.InsertPerimeter(polygonFeature, this);
		}

        /// <summary>
        /// [OBSOLETE. for programmer use only] Registers a topology feature rule with this connection.
        /// </summary>
        /// <param name="featureRule">The feature rule to register.</param>
		public void RegisterTopologyFeatureRule(ITopologyFeatureRule featureRule)
		{
			_topologyFeatureRules.Add(featureRule);
		}

        /// <summary>
        /// [OBSOLETE. for programmer use only] Unregisters the topology feature rule.
        /// </summary>
        /// <param name="featureRule">The feature rule. If the value is <see langword="null"/>, Nothing happens.</param>
		public void UnregisterTopologyFeatureRule([CanBeNull] ITopologyFeatureRule featureRule)
		{
			_topologyFeatureRules.Remove(featureRule);
		}

		/// <summary>
		/// [OBSOLETE. for programmer use only] Starts a transaction for a feature class.
		/// This must be called before any processing for a feature class and before any subsequent call
		/// to start a topology burst for another feature class that belongs to the same transaction.
		/// </summary>
		/// <param name="featureClass">The feature class.</param>
		/// <returns>The start topology burst.</returns>
		public ITopologyBurst StartTopologyBurst(FeatureClass featureClass)
		{
			// Only real bursts are kept. No rule gives the shared null burst, one rule gives that
			// rule's burst, and several give a combined burst.
			List<ITopologyBurst> bursts = new List<ITopologyBurst>();
			try
			{
				foreach (ITopologyFeatureRule featureRule in _topologyFeatureRules)
				{
					ITopologyBurst burst = featureRule.StartTopologyBurst(featureClass);
                    // At least look for the singleton NullTopologyBurst.Instance
				    if (!ReferenceEquals(burst, NullTopologyBurst.Instance))
				    {
				        bursts.Add(burst);
				    }
				}

				if (bursts.Count == 0)
				{
				    return NullTopologyBurst.Instance;
				}

				if (bursts.Count == 1)
				{
				    return bursts[0];
				}

			    return new CombinedTopologyBurst(bursts);
			}
			catch (System.Exception)
			{
				foreach (ITopologyBurst burst in bursts)
				{
					try
					{
						burst.Dispose();
					}
// ReSharper disable EmptyGeneralCatchClause
					catch (System.Exception)
// ReSharper restore EmptyGeneralCatchClause
					{
					}
				}

				throw;
			}
		}

        /// <summary>
        /// [OBSOLETE. for programmer use only] This operation starts a transaction for a collection of feature classes.
        /// This must be called before any processing for a feature class and before any subsequent call
        /// to start a topology burst for another feature class that belongs to the same transaction.
        /// </summary>
        /// <param name="featureClasses">A collection of feature classes involved in the transaction.</param>
        /// <returns>The start topology burst.</returns>
		public ITopologyBurst StartTopologyBurst(System.Collections.Generic.ICollection<FeatureClass> featureClasses)
		{
			List<ITopologyBurst> bursts = new List<ITopologyBurst>();
			try
			{
                foreach (ITopologyFeatureRule featureRule in _topologyFeatureRules)
                {
                    ITopologyBurst burst = featureRule.StartTopologyBurst(featureClasses);
                    if (!ReferenceEquals(burst, NullTopologyBurst.Instance))
                    {
                        bursts.Add(burst);
                    }
                }

                if (bursts.Count == 0)
                {
                    return NullTopologyBurst.Instance;
                }

			    if (bursts.Count == 1)
			    {
			        return bursts[0];
			    }

			    return new CombinedTopologyBurst(bursts);
			}
			catch (System.Exception)
			{
				foreach (ITopologyBurst burst in bursts)
				{
					try
					{
						burst.Dispose();
					}
// ReSharper disable EmptyGeneralCatchClause
					catch (System.Exception)
// ReSharper restore EmptyGeneralCatchClause
					{
					}
				}

				throw;
			}
		}

        /// <summary>
        /// [OBSOLETE. for programmer use only] Enables job processing with the specified locking type.
        /// </summary>
        /// <param name="lockingType">Type of the locking.</param>
        /// <exception cref="InvalidOperationException">
        /// <para>This connection is already job enabled.</para>
        /// -or-
        /// <para>the specified <paramref name="lockingType"/> is invalid</para>
        /// </exception>
        /// <include file='Inc/CommonExceptions.xml' path='CommonExceptions/Select[@name="DbAccessExceptions"]/*'/>
		public void JobEnable(FeatureLockingType lockingType)
		{
			JobEnable(lockingType, null);
		}

        /// <summary>
        /// Enables job processing with the specified locking type.
        /// </summary>
        /// <param name="lockingType">Type of the locking.</param>
        /// <param name="statusDisplay">TThe visual interface for status reporting to user. You may suppress this feature by passing <see langword="null"/>.</param>
        /// <exception cref="InvalidOperationException">
        /// <para>This connection is already job enabled.</para>
        /// -or-
        /// <para>the specified <paramref name="lockingType"/> is invalid</para>
        /// </exception>
        /// <include file='Inc/CommonExceptions.xml' path='CommonExceptions/Select[@name="DbAccessExceptions"]/*'/>
        public void JobEnable(FeatureLockingType lockingType, [CanBeNull] IStatusDisplay statusDisplay)
		{
            // check status
            if (IsJobEnabled)
            {
                throw new System.InvalidOperationException(Resources.DocumentAlreadyJobEnabled);
            }

		    if(lockingType == FeatureLockingType.Unknown || lockingType == FeatureLockingType.NotJobEnabled)
		    {
                throw new System.InvalidOperationException(Resources.InvalidLockingType);
		    }

			statusDisplay = statusDisplay ?? new DummyStatusDisplay();
			statusDisplay.Minimum = 0;
            statusDisplay.Value = 0;
			statusDisplay.Maximum = this.FeatureClasses.Count;
            statusDisplay.Status = Resources.JobEnableFeatureClasses;

			// enable jobs per default, if user calls this then he wants them
			this.DefaultFeatureLockingType = lockingType;

			// ok, go for each FC and enable
			foreach(FeatureClass featureClass in this.FeatureClasses)
            {
				if(statusDisplay.CancelRequested)
				{
					break;
				}

				statusDisplay.Status = string.Format(CultureInfo.CurrentCulture, Resources.JobEnableFeatureClass, featureClass.Caption);

			    // Classes that are already enabled, missing, or lack full DML privileges are
			    // skipped but still advance the progress.
			    if (featureClass.IsJobEnabled || featureClass.TableDoesNotExist || !featureClass.IsDatabaseOperationAllowed(
                    PrivilegeType.Select, PrivilegeType.Insert, PrivilegeType.Update, PrivilegeType.Delete) )
				{
				    statusDisplay.PerformStep();
				    continue;
				}

				featureClass.JobEnable(lockingType, false);

				statusDisplay.PerformStep();
			}

			// changed dict values
			this.JobDictionary.Reset();

			// changed fc structure
			this.Relations.Reset();
		}

		/// <summary>
		/// This operation will change the underlying database supporting the connection. The operation might
		/// fail due to weak privileges of the user object used to connect to the database.
        /// After this operation all feature classes, feature views and triggers should behave
        /// exactly as before. No data is lost (and not for any of the tables in Topobase System either).
		/// </summary>
		public void JobDisable()
		{
			JobDisable(null);
		}

		/// <summary>
		/// This operation will change the underlying database supporting the connection. The operation might
		/// fail due to weak privileges of the user object used to connect to the database.
        /// After this operation all feature classes, feature views and triggers should behave
        /// exactly as before. No data is lost (and not for any of the tables in Topobase System either).
		/// </summary>
		/// <param name="statusDisplay">The progress form.</param>
		public void JobDisable([CanBeNull] IStatusDisplay statusDisplay)
		{
            // check status
            if(!IsJobEnabled)
            {
                throw new System.InvalidOperationException(Resources.DocumentNotJobEnabled);
            }

			statusDisplay = statusDisplay ?? new DummyStatusDisplay();
			statusDisplay.Minimum = 0;
			statusDisplay.Value = 0;
			statusDisplay.Maximum = this.FeatureClasses.Count;
			statusDisplay.Status = Resources.JobDisableFeatureClasses;


			// better to check if we could disable the fcs even if it's meaningless
			// then this operation could fail and could lead to non-tracked
			string message;
		    FeatureClass blamableFc;
            // The method checks that every class can be disabled before changing any of them, so
            // the document is not left partly disabled.
            if(!JobDisablePossible(out message, out blamableFc))
            {
				// that would lead eventually to only partial disabled connection, that's really bad
                throw new JobFeatureClassDisableNotPossibleException(blamableFc);
            }

			foreach(FeatureClass featureClass in this.FeatureClasses)
			{
				if(statusDisplay.CancelRequested)
				{
					break;
				}

				statusDisplay.Status = string.Format(CultureInfo.CurrentCulture, Resources.JobDisableFeatureClass, featureClass.Caption);

				if (!featureClass.IsJobEnabled || featureClass.TableDoesNotExist || !featureClass.IsDatabaseOperationAllowed(
                    PrivilegeType.Select, PrivilegeType.Insert, PrivilegeType.Update, PrivilegeType.Delete) )
				{
				    statusDisplay.PerformStep();
				    continue;
				}

				featureClass.JobDisable(false);

				statusDisplay.PerformStep();
			}

			// changed dict values
			this.JobDictionary.Reset();

			// the job entries is gone
			this.Jobs.Reset();

			// changed fc structure
			this.Relations.Reset();

            // remove job settings
            foreach(Autodesk.Map.IM.Data.Doc.TbSetting setting in this.TbSettings.GetThemeSettings("TOPOBASE.JOBS.OPTIONS"))
            {
                this.TbSettings.Remove(setting);
            }

			// only now we finished the disable so change meta config
			this.DefaultFeatureLockingType = FeatureLockingType.NotJobEnabled;
		}

		/// <summary>
		/// Determines in advance (doesn't actually change connection) whether JobDisable operation is actually possible (or fails).
		/// </summary>
		/// <param name="message">The message describing why it's not possible to disable job enable.</param>
		/// <returns><c>true</c> if if is possible (and JobDisable should not fail); otherwise <c>false</c>.</returns>
		/// <remarks>This method doesn't actually prove that JobDisable() will succeed, as knowledge could change in the mean time.
		/// Yet it's at least quite an atomic check. Actually when this method doesn't fail, the next and immediate call to JobDisablePossible
		/// will not fail. But maybe already after another parallel user changed the work flow.</remarks>
		public bool JobDisablePossible([CanBeNull] out string message)
		{
		    FeatureClass dummyFc;
			return this.JobDisablePossible(out message, out dummyFc);
		}

		private bool JobDisablePossible([CanBeNull] out string message, [CanBeNull] out FeatureClass blamableFc)
		{
			// find check problems, unlocked features
			System.Collections.Generic.HashSet<long> suspiciousFcIds = new System.Collections.Generic.HashSet<long>();

			using(Command command = this.CreateCommand())
			{
				// Features that are still locked, or versioned in a state other than 1, mark their
				// feature class as possibly blocking disable.
				command.CommandText = "select distinct u.F_CLASS_ID from tb_ufid u where u.LOCKED is not null";

				using(DataReader reader = command.ExecuteReader())
				{
					while(reader.Read())
					{
						long fcId = reader.GetInt64(0);
						suspiciousFcIds.Add(fcId);
					}
				}
			}

			// find check problems, versioned features
			using(Command command = this.CreateCommand())
			{
				command.CommandText = "select distinct u.F_CLASS_ID from tb_job_version jv inner join tb_ufid u on jv.FID = u.FID where jv.STATE <> 1";

				using(DataReader reader = command.ExecuteReader())
				{
					while(reader.Read())
					{
						long fcId = reader.GetInt64(0);
						suspiciousFcIds.Add(fcId);
					}
				}
			}

			// now doublecheck each fc to print out nice message
			foreach(long fcId in suspiciousFcIds)
			{
				FeatureClass fc = this.FeatureClasses[fcId];
                // Only suspicious classes that are job enabled and exist are checked in detail.
                // The first class that fails is reported.
                if (fc != null && fc.IsJobEnabled && !fc.TableDoesNotExist)
                {
                    if (!fc.JobDisablePossible(out message))
                    {
                        blamableFc = fc;
                        return false;
                    }
                }
			}

			blamableFc = null;
			message = null;
			return true;
		}

		/// <summary>
		/// Gets a value indicating whether this connection is job enabled.
		/// </summary>
		/// <value><see langword="true" /> if this instance is job enabled; otherwise, <see langword="false" />.</value>
		public bool IsJobEnabled
		{
			get
			{
				// Only the optimistic and pessimistic types count as job enabled. Unknown and
				// NotJobEnabled do not.
				return (this.DefaultFeatureLockingType == FeatureLockingType.OptimisticLocking || this.DefaultFeatureLockingType == FeatureLockingType.PessimisticLocking);
			}
		}

		/// <summary>
		/// Checks whether the the jobbased triggers do exist. It does <b>not</b> validate the consistency of them.
		/// I.e. triggers might be wrong but true is returned!
		/// <param name="repairPossible">Indicates whether the errors could be repaired by <code>TryRepairJobConfiguration</code>. The details are given in 
		/// <code>RepairOperationDescriptions</code> and <code>UnreparableOperationDescriptions</code>.</param>
		/// </summary>
		/// <returns><c>TRUE = ok;</c> <c>FALSE = Job structure corrupted.</c></returns>
		/// <seealso cref="TryRepairJobConfiguration"/>
		public bool CheckJobConfiguration(out bool repairPossible)
		{
            ICollection<string> dummyRepairOperationDescriptions;
            ICollection<string> dummyUnreparableOperationDescriptions;
            return this.CheckJobConfiguration(out repairPossible, out dummyRepairOperationDescriptions, out dummyUnreparableOperationDescriptions);
		}

        /// <summary>
		/// Checks whether the the jobbased triggers do exist. It does <b>not</b> validate the consistency of them.
		/// I.e. triggers might be wrong but true is returned!
		/// <param name="repairPossible">Indicates whether the errors could be repaired by <code>TryRepairJobConfiguration</code>. The details are given in 
		/// <code>RepairOperationDescriptions</code> and <code>UnreparableOperationDescriptions</code>.</param>
        /// <param name="repairOperationDescriptions">If repair is possible these descriptions will be returned. These could be used by the UI.</param>
        /// <param name="unreparableOperationDescriptions">If repair is possible these descriptions will be returned. These could be used by the UI.</param>
		/// </summary>
		/// <returns><c>TRUE = ok;</c> <c>FALSE = Job structure corrupted.</c></returns>
		/// <seealso cref="TryRepairJobConfiguration"/>
		public bool CheckJobConfiguration(out bool repairPossible, [NotNull] out ICollection<string> repairOperationDescriptions, [NotNull] out ICollection<string> unreparableOperationDescriptions)
		{
            repairOperationDescriptions = new List<string>();
            unreparableOperationDescriptions = new List<string>();
			repairPossible = true;

			bool jobConfigOk = true;
			foreach(FeatureClass featureClass in this.FeatureClasses)
			{
				if (featureClass.TableDoesNotExist || !featureClass.IsDatabaseOperationAllowed(
											   PrivilegeType.Select,
											   PrivilegeType.Insert,
											   PrivilegeType.Update,
											   PrivilegeType.Delete))
				{
					continue;
				}

			    var e = new FeatureClassJobEnableStateChangeEventArgs(featureClass, this.DefaultFeatureLockingType, IsJobEnabled);

			    try
			    {
			        // Listeners may veto the document state for a single class. A cancel means the
			        // class should be in the opposite state, and e.LockingType gives the wanted
			        // locking type.
			        this.FeatureClasses.OnJobEnableStateChanging(e);

			        // note: to repair this operation we have to use e.LockingType and inverse e.Cancel
			        bool problemFound = false;
			        if (e.Cancel == true)
			        {
			            // yes, we want it to be enabled!
			            if (featureClass.IsJobEnabled == IsJobEnabled)
			            {
			                problemFound = true;
			            }
			        }
			        else
			        {
			            if (featureClass.IsJobEnabled != IsJobEnabled)
			            {
			                problemFound = true;
			            }
			        }

			        if (problemFound)
			        {
			            if (featureClass.IsJobEnabled)
			            {
                            string message;
                            if(!featureClass.JobDisablePossible(out message))
                            {
                                repairPossible = false;
                                unreparableOperationDescriptions.Add(string.Format(CultureInfo.CurrentCulture, Resources.FeatureClassNeedsToBeJobDisabledRepairNotPossible, featureClass.Caption, message));
                            }
                            else
                            {
                                repairOperationDescriptions.Add(string.Format(CultureInfo.CurrentCulture, Resources.FeatureClassNeedsToBeJobDisabled, featureClass.Caption));
                            }
			            }
			            else
			            {
                            repairOperationDescriptions.Add(string.Format(CultureInfo.CurrentCulture, Resources.FeatureClassNeedsToBeJobEnabled, featureClass.Caption));
			            }

			            jobConfigOk = false;
			        }

			        // changed and therefor not canceled, look in more detail
			        if (featureClass.IsJobEnabled)
			        {
			            // An enabled class can also be misconfigured when its stored locking type
			            // differs from the wanted one.
			            if (JobDictionary[featureClass].FeatureLockingType != e.LockingType)
			            {
                            string message;
                            if(!featureClass.JobDisablePossible(out message))
                            {
                                repairPossible = false;
                                unreparableOperationDescriptions.Add(string.Format(CultureInfo.CurrentCulture, Resources.FeatureClassWrongLockingTypeRepairNotPossible, featureClass.Caption, message));
                            }
                            else
                            {
                                repairOperationDescriptions.Add(string.Format(CultureInfo.CurrentCulture, Resources.FeatureClassWrongLockingType, featureClass.Caption));
                            }

                            jobConfigOk = false;
			            }
			        }
			    }
			    finally
			    {
			        // The cancel notification is always sent, so listeners see every changing call
			        // closed, even when an exception occurs.
			        this.FeatureClasses.OnJobEnableStateChangeCancel(e);
			    }
			}

			return jobConfigOk;
		}

		/// <summary>
		/// Tries to repair the job configurations (without data) triggers. Not yet implemented save.
		/// </summary>
		/// <returns>If the job configuration(s) are now ok.</returns>
		/// <seealso cref="CheckJobConfiguration"/>
		/// <seealso cref="TryRepairJobConfiguration(IStatusDisplay)"/>
		public bool TryRepairJobConfiguration()
		{
			return this.TryRepairJobConfiguration(null);
		}

		/// <summary>
		/// Tries to repair the job configurations (without data) triggers. Not yet implemented save.
		/// </summary>
		/// <param name="statusDisplay">The visual interface for status reporting to user. You may suppress this feature by passing <see langword="null"/>.</param>
		/// <returns>If the job configuration(s) are now ok.</returns>
		/// <seealso cref="CheckJobConfiguration"/>
		public bool TryRepairJobConfiguration([CanBeNull] IStatusDisplay statusDisplay)
		{
		    bool repairPossible;
            // Nothing happens when the configuration is already correct or when some class cannot
            // be repaired.
            if(this.CheckJobConfiguration(out repairPossible))
            {
                return true;
            }

            if(!repairPossible)
            {
                return false;
            }

            statusDisplay = statusDisplay ?? new DummyStatusDisplay();
            statusDisplay.Status = Resources.RepairJobConfiguration;

		    HashMap<FeatureClass, FeatureLockingType> fcs = new HashMap<FeatureClass, FeatureLockingType>();

            // cache desired state and vars
            foreach(FeatureClass featureClass in this.FeatureClasses)
            {
				if (featureClass.TableDoesNotExist || !featureClass.IsDatabaseOperationAllowed(
                                               PrivilegeType.Select, PrivilegeType.Insert, PrivilegeType.Update, PrivilegeType.Delete) )
                {
                    continue;
                }

				if(!featureClass.IsValidOnDb())
				{
					throw new TableNotFoundException(featureClass.Name);
				}

                FeatureClassJobEnableStateChangeEventArgs e = new FeatureClassJobEnableStateChangeEventArgs(featureClass, this.DefaultFeatureLockingType, IsJobEnabled);

                try
                {
                    this.FeatureClasses.OnJobEnableStateChanging(e);

                    FeatureLockingType? lockingType;
                    // NOTE: if false, then we want it to be enabled and
                    //       the LockingType field represents the new desired state
                    if (e.Cancel == false)
                    {
                        // Without a veto, the class follows the document state. With a veto, it
                        // takes the opposite state.
                        lockingType = ((IsJobEnabled == false) ? FeatureLockingType.NotJobEnabled : (FeatureLockingType)e.LockingType);
                    }
                    // NOTE: if true, then we do not wish to have an update so
                    //       the IsJobEnabled property represents the previous state
                    else
                    {
                        lockingType = (IsJobEnabled ? FeatureLockingType.NotJobEnabled : e.LockingType);
                    }

                    // state requested
                    if (lockingType == FeatureLockingType.NotJobEnabled)
                    {
                        // att: if outdated, not considered a change, at least not by job routines atm
                        if (featureClass.IsJobEnabled)
                        {
                            fcs.Add(featureClass, (FeatureLockingType)lockingType);
                        }
                    }
                    // state not requested but meta out of sync
					else if(!featureClass.IsJobEnabled || (JobDictionary[featureClass] == null || JobDictionary[featureClass].FeatureLockingType != lockingType))
                    {
                        fcs.Add(featureClass, (FeatureLockingType)lockingType);
                    }
                }
                finally
                {
                    this.FeatureClasses.OnJobEnableStateChangeCancel(e);
                }
            }

            // apply fcs
            statusDisplay.Minimum = 0;
            statusDisplay.Maximum = fcs.Count;
            foreach(KeyValuePair<FeatureClass, FeatureLockingType> keyValuePair in fcs)
            {
                FeatureClass featureClass = keyValuePair.Key;
                FeatureLockingType desiredState = keyValuePair.Value;

                if (desiredState == FeatureLockingType.NotJobEnabled)
                {
                    if (featureClass.IsJobEnabled == true)
                    {
                        // Repairs stop at the first class that cannot be disabled. Earlier changes
                        // are kept.
                        if(featureClass.JobDisablePossible())
                        {
                            statusDisplay.Status = string.Format(CultureInfo.CurrentCulture, Resources.JobDisableFeatureClass, featureClass.Caption);
                            featureClass.JobDisable();
                        }
                        else
                        {
                            // well, then we can't implement desired state
                            return false;
                        }
                    }
                }
				else if(featureClass.IsJobEnabled == false)
				{
                    statusDisplay.Status = string.Format(CultureInfo.CurrentCulture, Resources.JobEnableFeatureClass, featureClass.Caption);
					featureClass.JobEnable();
				}
                else
                {
					if(JobDictionary[featureClass] == null)
					{
						return false; // Let only one opening attempt fail, not the application.
					}
                    if (JobDictionary[featureClass].FeatureLockingType != desiredState)
                    {
                        if(featureClass.JobDisablePossible())
                        {
                            JobDictionary[featureClass].FeatureLockingType = desiredState;
                            JobDictionary[featureClass].Update();
                        }
                        else
                        {
                            // well, then we can't implement desired state
                            return false;
                        }
                    }
                }

                ++statusDisplay.Value;
            }

			return true;
		}

		/// <summary>
		/// Sets the TBSYS connection with a open <see cref="SysConnection"/> object.<br/>
		/// If the user has already opend the connection to TBConnection the TBSYS user connection will be opend in this method by calling of ReOpenWithLastUsedUser.
		/// </summary>
		/// <param name="sysConnection">The sys connection.</param>
		/// <exception cref="ArgumentNullException"><paramref name="sysConnection" /> is <see langword="null" />.</exception>
		/// <exception cref="SysUserDidntEnterPasswordException">No password was entered to perform a differnet login.</exception>
		public void SetTBSYS([NotNull] SysConnection sysConnection)
		{
            if (sysConnection == null)
            {
                throw new ArgumentNullException("sysConnection");
            }

            // A system connection this class created itself is disposed before it is replaced. The
            // new one belongs to the caller.
            if (this._internalSysConnection && this._sysConnection != null)
            {
                this._sysConnection.Dispose();
            }
            this._sysConnection = sysConnection;
            this._internalSysConnection = false;

            // For an Oracle system database, the system user name is passed to the session context
            // for use by the database side.
            var localdb = this._sysConnection.Identifier as Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.Oracle;
            if (localdb != null)
            {
                // this tells TB_BASE.QBASE_INSTALL.new_db_link which username to use on the main database for an issued db link... 
                this.SetSessionContext("TBSYS_NAME", localdb.UserName);
            }

            // If this connection is already open, the new system connection is opened as well, so
            // both stay usable.
            if(this.IsOpen && !this.TBSysConnection.IsOpen)
            {
                this.TBSysConnection.Open();
            }
		}

        private void UpdateSridForTable(string tableName, System.Nullable<long> srid)
		{
			// give fast exit for locally managed tables
			ITable table;
			// Tables that do not exist in this schema are skipped silently.
			if (!this.GetSchemaInfo().TryGetTable(tableName, out table))
            {
                return;
            }

            table.UpdateSridForGeom(srid);
		}

		private void DropSpatialIndexOnTable(string tableName)
		{
			// give fast exit for locally managed tables
			ITable table;
			if (!this.GetSchemaInfo().TryGetTable(tableName, out table))
			{
				return;
			}

		    IStructureSupport structureSupport = Factory.GetInstance(this).CreateStructureSupport(this);
			foreach(IAttribute attribute in table.Attributes)
			{
				if(attribute.TopobaseDataType == DataType.Geometry)
				{
                    structureSupport.DropSpatialIndex(attribute);
				}
			}
		}
        #endregion

		private void InvokeConnectionCreated()
		{
			ConnectionHelper.InvokeConnectionCreatedDelegates(this);
		}

	    /// <summary>
	    /// Override the OnBeginTransaction, to initialize a transaction scope.
	    /// </summary>
	    /// <param name="transaction">The transaction.</param>
	    protected override void OnBeginTransaction(Transaction transaction)
	    {
	        if(transaction == null)
	        {
	            return;
	        }

	        lock(transactionLocker)
	        {
	            Autodesk.Map.IM.Data.Doc.UserTagKey key = new Autodesk.Map.IM.Data.Doc.UserTagKey(typeof(FIDTIDOperationLogger));

	            FIDTIDOperationLogger currentFidtidOperationLogger;
	            // A logger already stored means a transaction is already running. The new logger
	            // wraps the old one as its outer logger, so the outer one comes back once this
	            // transaction ends.
	            if(UserTags.TryGetValue(key, out currentFidtidOperationLogger))
	            {
	                // nested transactions, replace it.
                    currentFidtidOperationLogger = new FIDTIDOperationLogger(transaction, currentFidtidOperationLogger);
                    UserTags.Remove(key);
                    UserTags.Add(key, currentFidtidOperationLogger);
	            }
	            else
	            {
	                currentFidtidOperationLogger = new FIDTIDOperationLogger(transaction);
                    UserTags.Add(key, currentFidtidOperationLogger);
	            }

	            // Commit and dispose share one handler. After the first of them fires,
	            // TryGetLogger unhooks all three handlers, so the logger is disposed only once.
	            transaction.RolledBack += TransactionOnRolledBack;
	            transaction.Commited += TransactionOnCommitedDisposed;
	            transaction.Disposed += TransactionOnCommitedDisposed;
	        }
	    }

	    private void TransactionOnCommitedDisposed([NotNull] object sender, [NotNull] EventArgs e)
	    {
	        lock(transactionLocker)
	        {
	            Transaction transaction = sender as Transaction;
	            if(transaction == null)
	            {
	                return;
	            }

	            FIDTIDOperationLogger fidtidOperationLogger;
	            if(!this.TryGetLogger(transaction, out fidtidOperationLogger))
	            {
	                return;
	            }

	            fidtidOperationLogger.Dispose();
	        }
	    }

	    private bool TryGetLogger([NotNull] Transaction transaction, [CanBeNull] out FIDTIDOperationLogger logger)
	    {
            if(transaction == null)
            {
                throw new ArgumentNullException("transaction");
            }

	        Autodesk.Map.IM.Data.Doc.UserTagKey key = new Autodesk.Map.IM.Data.Doc.UserTagKey(typeof(FIDTIDOperationLogger));
	        if(!UserTags.TryGetValue(key, out logger))
	        {
	            logger = null;
	            return false;
	        }

	        // Each logger links to the logger of the enclosing transaction. Loggers above the
	        // wanted transaction are unhooked and disposed, and the search repeats until the
	        // matching logger is found or none is left.
	        while(logger.Transaction != transaction)
	        {
	            // Not the transaction, this is a bug scenario, remove and look for next.
	            logger.Transaction.RolledBack -= TransactionOnRolledBack;
	            logger.Transaction.Commited -= TransactionOnCommitedDisposed;
	            logger.Transaction.Disposed -= TransactionOnCommitedDisposed;
	            logger.Dispose();

	            UserTags.Remove(key);
	            if(logger.OuterLogger != null)
	            {
	                UserTags.Add(key, logger.OuterLogger);
	            }

	            if(!this.TryGetLogger(transaction, out logger))
	            {
	                logger = null;
	                return false;
	            }
	        }

	        logger.Transaction.RolledBack -= TransactionOnRolledBack;
	        logger.Transaction.Commited -= TransactionOnCommitedDisposed;
	        logger.Transaction.Disposed -= TransactionOnCommitedDisposed;

	        // The matched logger leaves the tag map and the outer logger takes its place again, so
	        // nested transactions unwind like a stack.
	        UserTags.Remove(key);
	        logger.DetachHandlers();

	        if(logger.OuterLogger != null)
	        {
	            UserTags.Add(key, logger.OuterLogger);
	        }

	        return true;
	    }

	    private void TransactionOnRolledBack([NotNull] object sender, [NotNull] EventArgs args)
	    {
	        lock(transactionLocker)
	        {
	            Transaction transaction = sender as Transaction;
	            if(transaction == null)
	            {
	                return;
	            }

	            FIDTIDOperationLogger fidtidOperationLogger;
	            if(!this.TryGetLogger(transaction, out fidtidOperationLogger))
	            {
	                return;
	            }

	            fidtidOperationLogger.TransactionRolledBack = true;

	            try
	            {
                    // The outer logger's handlers are detached while the replay runs, so the
                    // compensating events raised here are not recorded again in the enclosing
                    // transaction.
                    if (fidtidOperationLogger.OuterLogger != null)
                    {
                        fidtidOperationLogger.OuterLogger.DetachHandlers();
                    }
	                using (fidtidOperationLogger)
	                {
	                    // The rollback is replayed as the inverse of each logged operation: an
	                    // insert is reported as a delete, a delete as an insert, and an update as
	                    // an update that reads the restored values back from the database.
	                    foreach(FidTidOperation fidTid in fidtidOperationLogger.OperationFidTid)
	                    {
	                        FeatureClass fc = this.FeatureClasses.Get(fidTid.TID);
	                        switch(fidTid.DBOperation)
	                        {
	                            case DBOperation.Update:
	                                {
                                        // note: this works different than OnDeleted and OnInserted because we have to notify
                                        // the listeners with the new values at the end of the operation
                                        // all updated values (feature's properties, spatial and so forth) will be read from DB
	                                    FeatureEventArgs fe = new FeatureEventArgs(fc, fidTid.FID, null, false, true);
	                                    fc.OnUpdated(fe);
	                                }
	                                break;
	                            case DBOperation.Insert:
	                                {
                                        // note: this works different than OnInserted and OnUpdated because we have to notify
                                        // the listeners before the feature is deleted from DB
	                                    FidEventArgs fe = new FidEventArgs(fc, fidTid.FID, null, false, true);
	                                    fc.OnDeleted(fe);
	                                }
	                                break;
	                            case DBOperation.Delete:
	                                {
                                        // note: this works different than OnDeleted and OnUpdated because we have to notify
                                        // the listeners with the new values at the end of the operation
                                        // the deleted features will again present in the DB and all their props (feature's properties, spatial and so forth) will be read as usual
	                                    FeatureEventArgs fe = new FeatureEventArgs(fc, fidTid.FID, null, false, true);
	                                    fc.OnInserted(fe);
	                                }
	                                break;
	                            default:
	                                // A logged operation other than insert, update or delete has
	                                // no inverse to report.
	                                throw new ArgumentOutOfRangeException();
	                        }
	                    }
	                }
	            }
	            finally
	            {
	                // The outer logger is reattached in every case, even when a listener throws
	                // during the replay.
	                if(fidtidOperationLogger.OuterLogger != null)
	                {
	                    fidtidOperationLogger.OuterLogger.AttachHandlers();
	                }
	            }
	        }
	    }

        private void SetLockingStrategyFromSettings()
        {
            // Do only for job enabled connections
            if (this.SupportsJobs == false || this.IsJobEnabled == false)
            {
			    return;
            }

            // Load the job locking setting
            Autodesk.Map.IM.Data.Doc.TbSetting jobLockingEnabled = this.TbSettings.GetSetting("TOPOBASE.JOBS.OPTIONS", "JOB_LOCKING_ENABLED", "ALL", null);
			if(jobLockingEnabled == null)// no settings object, used old topobase version
			{
				return;
			}

            long jobID;
            if (long.TryParse(jobLockingEnabled.Value, out jobID) == false)
            {
                return;
            }

            // If lock supported, then base class will use it
            if (System.Convert.ToBoolean(jobID) == false)
            {
                return;
            }

            // create lock using an opcon for now leased job 
            IDatabaseSession dbSession = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(this).CreateDatabaseSession(this._sysConnection, this);
            // Without a database session, locking cannot be set up. A warning is logged and the
            // default strategy stays.
            if (dbSession == null)
            {
                log4net.LogManager.GetLogger(typeof(ILock)).Warn("No IDatabaseSession could be created");
                return;
            }

            this.SetLockingStrategy(new PessimisticLock(dbSession, this));
        }

        //------------------------------------
        // internal methods
        internal void SetLockingStrategy([NotNull] ILock lockingStrategy)
        {
            if (lockingStrategy == null)
            {
                throw new ArgumentNullException("lockingStrategy");
            }

            // Set the lock
            this.iTBConnection.JobLockingStrategy = lockingStrategy;

            // Log the change to locking history (needed for verification)
            log4net.LogManager.GetLogger(typeof(ILock)).InfoFormat("Change job locking to {0}", lockingStrategy.GetType());
        }
        //------------------------------------

        public void SetEnvironment(IDatabaseSettings databaseSettings)
        {
            iTBConnection.SetEnvironment(databaseSettings);
        }

        [Obsolete("Use CheckIndustryModelStructure instead.")]
        public bool CheckTopobaseStructure()
        {
            return this.CheckIndustryModelStructure();
        }

        public bool CheckIndustryModelStructure()
        {
            try
            {
                // The query fails on databases without an industry model table or column. Only
                // those two failures mean no industry model structure. Any other error propagates.
                using (Command cmd = new Command("SELECT * FROM TB_DICTIONARY WHERE F_CLASS_ID < 0", this))
                {
                    using (cmd.ExecuteReader())
                    { }
                }
            }
            catch (TableViewNotExistsException)
            {
                return false;
            }
            catch (MissingOrInvalidColumnNameException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This method is obsolete, use <see cref="TBConnection.UpdateIndustryModel"/> instead.
        /// </summary>
        /// <returns>Returns <see lamguage="true"/> if it succeedes, <see lamguage="false"/> if it doesen't.</returns>
        [DelegationMethod]
        [Obsolete("Use UpdateIndustryModel instead")]
        public bool UpdateTBUserVersion()
        {
            return this.UpdateIndustryModel();
        }

		/// <summary>
		/// Updates the industry model.
		/// </summary>
		/// <returns>Returns <see lamguage="true"/> if it succeedes, <see lamguage="false"/> if it doesen't.</returns>
        /// <remarks>
        /// <see cref="TBConnection.CheckIndustryModelVersion"/> should always be performed prior and results that the industry model needs an update.
        /// </remarks>
        public bool UpdateIndustryModel()
        {
            IDbDataModel factoryDbDataModel = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(this).CreateDbDataModel(this);

            // Get a possible update sequence
            List<KeyValuePair<string, Action<Connection, IStatusDisplay>>> pendingUpdates;

            // Test if the data model has pending updates and apply them
            if (factoryDbDataModel.HasPendingUpdates(out pendingUpdates))
            {
                foreach (KeyValuePair<string, Action<Connection, IStatusDisplay>> update in pendingUpdates)
                {
                    update.Value(this, null);
                }
            }

            PlugInSupport.EnsurePlugInsLoaded(PlugInType.IndustryModelServices);

            var dataModelService = (IDataModelService)ServiceRegistry.GlobalServices.GetService(typeof(IDataModelService));

            if (dataModelService == null)
                throw new InvalidOperationException("The internal data model can't be loaded. No version number is available since no IDataModelService service is available.");

            // Do the update to the latest version
            return dataModelService.UpdateIndustryModelUser(this);
        }

        /// <summary>
        /// This method is obsolete, use <see cref="TBConnection.CheckIndustryModelVersion()"/> instead.
        /// </summary>
        /// <returns>-2 = obsolete version is newer then newest (no applicability), -1 means user version is newer than application (use update of application), 0 is ok, 1 means application is newer than user version (and it is compatible).</returns>
        /// <remarks>
        /// The value of -2 is returned to enable reuse of the industry model user
        /// from an obsolete release, detect this possibility before think about doing an update!
        /// </remarks>
        [Obsolete("Use CheckIndustryModelVersion() instead")]
        public int CheckTBUserVersion()
        {
            return this.CheckIndustryModelVersion();
        }

        /// <summary>
        /// Checks the industry model version.
        /// </summary>
        /// <returns>-2 = obsolete version is newer then newest (no applicability), -1 means user version is newer than application (use update of application), 0 is ok, 1 means application is newer than user version (and it is compatible).</returns>
        /// <remarks>
        /// The value of -2 is returned to enable reuse of the industry model user
        /// from an obsolete release, detect this possibility before think about doing an update!
        /// </remarks>
        /// <seealso cref="CheckTBUserVersion"/>
        public int CheckIndustryModelVersion()
        {
            string errorMessage;

            return this.CheckIndustryModelVersion(out errorMessage);
        }

        /// <summary>
        /// Checks the industry model version.
        /// </summary>
        /// <param name="errorMessage">If any, a reason for the mismatch.</param>
        /// <returns>-2 = obsolete version is newer then newest (no applicability), -1 means user version is newer than application (use update of application), 0 is ok, 1 means application is newer than user version (and it is compatible).</returns>
        /// <remarks>
        /// The value of -2 is returned to enable reuse of the industry model user
        /// from an obsolete release, detect this possibility before think about doing an update!
        /// </remarks>
        /// <seealso cref="CheckTBUserVersion"/>
        public int CheckIndustryModelVersion([CanBeNull] out string errorMessage)
        {
            string versionNumberDetails;
            return this.CheckIndustryModelVersion(out errorMessage, out versionNumberDetails);
        }

        /// <summary>
        /// Checks the industry model version.
        /// </summary>
        /// <param name="errorMessage">If any, a reason for the mismatch.</param>
        /// <param name="versionNumberDetails">If any, a text with details about the two version numbers (Version in connected user Db and current version).</param>
        /// <returns>-2 = obsolete version is newer then newest (no applicability), -1 means user version is newer than application (use update of application), 0 is ok, 1 means application is newer than user version (and it is compatible).</returns>
        /// <remarks>
        /// The value of -2 is returned to enable reuse of the industry model user
        /// from an obsolete release, detect this possibility before think about doing an update!
        /// </remarks>
        /// <seealso cref="CheckTBUserVersion"/>
        public int CheckIndustryModelVersion([CanBeNull] out string errorMessage, [CanBeNull] out string versionNumberDetails)
        {
            IDbDataModel factoryDbDataModel = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(this).CreateDbDataModel(this);

            // Check if even the structure version is ok
            if (!factoryDbDataModel.CheckDataModelCompatibility(out errorMessage))
            {
                versionNumberDetails = string.Empty;
                // A failed structure compatibility check is reported like a model that is newer
                // than the application.
                return -1;
            }

            string latestReleaseString;
            VersionNumber latestVersionNumber = this.GetLatestDataModelVersion(out latestReleaseString);

            string currentVersionReleaseString;
            VersionNumber minimalVersionNumber;
            string minimalVersionNumberReason;
            VersionNumber currentVersionNumber
                = this.GetCurrentDataModelVersion(
                  out currentVersionReleaseString,
                  out minimalVersionNumber,
                  out minimalVersionNumberReason);

            // If user version number is inconsistent resolve it to latest (even if connected user version number is the same... because
            // there could have been changes not increasing the version number)
            if (string.Equals(latestReleaseString, currentVersionReleaseString, StringComparison.CurrentCultureIgnoreCase) && latestVersionNumber != currentVersionNumber)
            {
                currentVersionReleaseString = null;
            }
            else if (!string.Equals(latestReleaseString, currentVersionReleaseString, StringComparison.CurrentCultureIgnoreCase) && latestVersionNumber == currentVersionNumber)
            {
                currentVersionReleaseString = latestReleaseString;
            }

            int? compareResult = null;

            // Ok, connected user object is compatible at all, version number based
            if (VersionNumber.CompatibleWith(latestVersionNumber, currentVersionNumber))
            {
                // Also the ability to connect a Db depends on an application given min version number, the Db level in practice
                // is given by the current version number, which might be larger than min version number to reuse the version number
                // with other additional changes.
                if (minimalVersionNumber != null && minimalVersionNumber > latestVersionNumber)
                {
                    // The reason stored in the database is preferred, with a generic text as
                    // fallback.
                    errorMessage = !string.IsNullOrEmpty(minimalVersionNumberReason) ? minimalVersionNumberReason : Resources.ApplicationTooOldToConnectToIndustryModelFallbackText;
                    compareResult = -1;
                }
                else
                {
                    errorMessage = null;
                    versionNumberDetails = null;
                    return 0;
                }
            }
            else
            {
                errorMessage = null;
            }

            latestReleaseString = latestReleaseString ?? latestVersionNumber.ToString();
            // Without a release string, the legacy release string for the number is looked up,
            // then the plain number is used.
            if (string.IsNullOrEmpty(currentVersionReleaseString))
            {
                IDataModelService dataModelService;
                if (ServiceRegistry.GlobalServices.TryGetService(out dataModelService))
                {
                    currentVersionReleaseString = dataModelService.GetLegacyReleaseStringForIndustryModelUserVersion(currentVersionNumber);
                }

                if(string.IsNullOrEmpty(currentVersionReleaseString))
                {
                    currentVersionReleaseString = currentVersionNumber.ToString(); 
                }
            }

            if (minimalVersionNumber == null || minimalVersionNumber <= latestVersionNumber)
            {
                versionNumberDetails = string.Format(
                    Resources.TBConnectionVersionNumberDetailsFormat,
                    latestReleaseString,
                    currentVersionReleaseString);
            }
            else
            {
                versionNumberDetails = string.Format(
                    Resources.TBConnectionVersionNumberDetailsFormatWithMinVersion,
                    latestReleaseString,
                    currentVersionReleaseString,
                    minimalVersionNumber);
            }

            // Reached only when the versions are not compatible by number. The ordering then gives
            // 1 when the application is newer and -1 when the model is newer.
            if (compareResult == null)
            {
                // Check if even the structure version is ok
                compareResult = latestVersionNumber.CompareTo(currentVersionNumber);

                if(compareResult > 0)
                {
                    if(ProductInfo.CurrentlyRunning == Product.GeoAus || ProductInfo.CurrentlyRunning == Product.BentleyUnderground)
                    {
                        errorMessage = Resources.ApplicationNewerThanIndustryModel;
                    }
                    else
                    {
                        errorMessage = string.Format(Resources.ApplicationNewerThanIndustryModelUpdateAdvice, Resources.ApplicationNewerThanIndustryModel);
                    }
                }
                else if (compareResult < 0)
                {
                    errorMessage = Resources.IndustryModelNewerThanApplication;
                }
                else
                {
                    versionNumberDetails = null;
                }
            }

            return compareResult.Value;
		}

        /// <summary>
        /// [OBSOLETE. for programmer use only]
        /// Register an event handler that will be called earlier that all others.
        /// This could be used to enforce canceling.
        /// </summary>
        /// <param name="newHandler">The new handler.</param>
        internal void RegisterPriorityEventHandlerForJobSelecting([NotNull] JobCancelEventHandler newHandler)
        {
            if (newHandler == null)
            {
                throw new ArgumentNullException("newHandler");
            }

            // Putting the new handler first in the delegate chain makes it run before every
            // handler already subscribed.
            this.JobSelecting = newHandler + this.JobSelecting;
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only]
        /// Register an event handler that will be called earlier that all others.
        /// This could be used to enforce canceling.
        /// </summary>
        /// <param name="newHandler">The new handler.</param>
        internal void RegisterPriorityEventHandlerForJobAdding([NotNull] JobCancelEventHandler newHandler)
        {
            if (newHandler == null)
            {
                throw new ArgumentNullException("newHandler");
            }

            this.JobAdding = newHandler + this.JobAdding;
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only]
        /// Register an event handler that will be called earlier that all others.
        /// This could be used to enforce canceling.
        /// </summary>
        /// <param name="newHandler">The new handler.</param>
        internal void RegisterPriorityEventHandlerForJobDeleting([NotNull] JobCancelEventHandler newHandler)
        {
            if (newHandler == null)
            {
                throw new ArgumentNullException("newHandler");
            }

            this.JobDeleting = newHandler + this.JobDeleting;
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only]
        /// Register an event handler that will be called earlier that all others.
        /// This could be used to enforce canceling.
        /// </summary>
        /// <param name="newHandler">The new handler.</param>
        internal void RegisterPriorityEventHandlerForJobStateChanging([NotNull] JobStateCancelEventHandler newHandler)
        {
            if (newHandler == null)
            {
                throw new ArgumentNullException("newHandler");
            }

            this.JobStateChanging = newHandler + this.JobStateChanging;
        }


		#region Events

		/// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after a feature is inserted into a <see cref="FeatureClass"/> and evokes the refresh of the 
        /// statistic values at the end.
		/// </summary>
        public event FeatureCancelEventHandler FeatureInserting;

		/// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after a feature inserting into a <see cref="FeatureClass"/> was canceled.
		/// </summary>
        public event FeatureEventHandler FeatureInsertingCanceled;

		/// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after a feature is inserted into a <see cref="FeatureClass"/>.
		/// </summary>
        public event FeatureEventHandler FeatureInserted;

		/// <summary>
        /// [OBSOLETE. for programmer use only] Occurs before a label feature is inserted into a feature class.
		/// </summary>
        public event FidCancelEventHandler LabelFeatureInserting;

		/// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after a label feature inserting into a <see cref="FeatureClass"/> was canceled.
		/// </summary>
        public event FidEventHandler LabelFeatureInsertingCanceled;

		/// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after a label feature is inserted into a <see cref="FeatureClass"/>.
		/// </summary>
        public event FeatureEventHandler LabelFeatureInserted;

		/// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after a feature is updated in a <see cref="FeatureClass"/> and evokes the refresh of the 
        /// statistic values at the end.
		/// </summary>
        public event FeatureCancelEventHandler FeatureUpdating;

		/// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after a feature updating in a <see cref="FeatureClass"/> was canceled.
		/// </summary>
        public event FeatureEventHandler FeatureUpdatingCanceled;

		/// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after a feature is updated in a <see cref="FeatureClass"/>.
		/// </summary>
        public event FeatureEventHandler FeatureUpdated;

		/// <summary>
        /// [OBSOLETE. for programmer use only] Occurs before a feature is deleted in a <see cref="FeatureClass"/> and evokes the refresh of the 
        /// statistic values at the end.
		/// </summary>
        public event FidCancelEventHandler FeatureDeleting;

		/// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after a feature deletion in a <see cref="FeatureClass"/> was canceled.
		/// </summary>
        public event FidEventHandler FeatureDeletingCanceled;

		/// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after a feature is deleted in a <see cref="FeatureClass"/>.
		/// </summary>
        public event FidEventHandler FeatureDeleted;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs before the connection starts to split a feature into two features.
        /// </summary>
        public event FeatureSplitCancelEventHandler FeatureSplitting;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after the connection finish a split of a feature but shouldn't do anymore database operations, 
        /// so the event is called before a next step and allows canceling of place label points on split lines.
        /// </summary>
        public event FeatureSplitEventHandler FeatureSplittingCanceled;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after the connection finish a split of a feature and please note that it's a known 
        /// inconsistent behaviour of one of the new features' labels is left in the original featureclass.
        /// </summary>
        public event FeatureSplitEventHandler FeatureSplit;

        /// <summary>
        /// Occurs before the connection start joins of features.
        /// </summary>
        public event FeatureJoinCancelEventHandler FeatureJoining;

        /// <summary>
        /// Occurs after the connection finish a joins of features and please note that it's a known inconsistent behaviour of the
        /// new label feature of the connection feature is deleted.
        /// </summary>
        public event FeatureJoinEventHandler FeatureJoined;

        /// <summary>
        /// Occurs after the connection finish a cancelation of joines features and please note that it's a known inconsistent behaviour of the
        /// label features of the joined features are deleted.
        /// </summary>
	    public event FeatureJoinEventHandler FeatureJoiningCanceled;

        /// <summary>
        /// Occurs after a non explicit confirmation clone handler confirmed the behaviour
        /// </summary>
        public event FeaturesCloneCancelEventHandler FeatureCloning;

        /// <summary>
        /// Occurs after cloning is canceled
        /// </summary>
        public event FeaturesCloneEventHandler FeatureCloningCanceled;

        /// <summary>
        /// Occurs after cloning has finished
        /// </summary>
        public event FeaturesCloneEventHandler FeatureCloned;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs before meta tables are getting loaded.
        /// </summary>
        public event System.EventHandler MetaTablesLoading;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after meta tables are loaded.
        /// </summary>
        public event System.EventHandler MetaTablesLoaded;

        /// <summary>
        /// Occurs once meta tables are cleared (i.e. on a open/close operation)
        /// </summary>
        public event System.EventHandler MetaTablesCleared;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs when the connected Topobase database will be emptied. It shows by supplied cancel interface that
        /// this operation could be canceled.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.CancelEventArgs> ConnectionEmptying;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs when the connected Topobase was emptied.
        /// </summary>
        public event System.EventHandler ConnectionEmptied;

        /// <summary>
        /// Occurs before a job gets added to the database, can be cancelled.
        /// </summary>
        public event JobCancelEventHandler JobAdding;

	    /// <summary>
        /// Occurs after a job is inserted into the database.
	    /// </summary>
	    public event JobEventHandler JobAdded;

	    /// <summary>
	    /// [OBSOLETE. for programmer use only] Occurs after a job is canceled its insert event.
	    /// </summary>
	    public event JobEventHandler JobAddingCanceled;



	    /// <summary>
        /// Occurs before a job gets updated in the database, can be cancelled.
	    /// </summary>
	    public event JobCancelEventHandler JobUpdating;

	    /// <summary>
        /// Occurs after a job is updated in the database.
	    /// </summary>
	    public event JobEventHandler JobUpdated;

	    /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after a job is canceled its update event.
	    /// </summary>
	    public event JobEventHandler JobUpdatingCanceled;



	    /// <summary>
        /// Occurs before a job gets deleted from the database, can be cancelled.
	    /// </summary>
	    public event JobCancelEventHandler JobDeleting;

	    /// <summary>
        /// Occurs after a job is deleted from the database.
	    /// </summary>
	    public event JobEventHandler JobDeleted;

	    /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after a job is canceled its delete event.
	    /// </summary>
	    public event JobEventHandler JobDeletingCanceled;



	    /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs before a job is selected, can be cancelled.
	    /// </summary>
	    public event JobCancelEventHandler JobSelecting;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after a job is selected.
	    /// </summary>
	    public event JobEventHandler JobSelected;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after a job is canceled its select event.
        /// </summary>
	    public event JobEventHandler JobSelectingCanceled;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after the historical view of a job changed.
        /// </summary>
        public event JobHistoricalViewChangedEventHandler JobHistoricalViewChanged;



        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs before a job state is going to change.
        /// </summary>
        public event JobStateCancelEventHandler JobStateChanging;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs before a job state is going to change in case of continuing last work.
        /// </summary>
        public event JobStateChangeLastWorkEventHandler JobStateChangeLastWork;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after a job state is changed.
        /// </summary>
        public event JobStateEventHandler JobStateChanged;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after a job state canceled is changed.
        /// </summary>
        public event JobStateEventHandler JobStateChangingCanceled;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs before a Topology job state is going to change and logical consistency is checked.
        /// </summary>
        public event JobStateTopologyHandler JobStateTopologyBeforeChange;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after a Topology job state is changed and logical consistency is checked.
        /// </summary>
        public event JobStateTopologyHandler JobStateTopologyAfterChange;


        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs before a job is rolled back.
        /// </summary>
        public event JobBeforeRollbackHandler JobBeforeRollback;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after a job is rolled back.
        /// </summary>
        public event JobAfterRollbackHandler JobAfterRollback;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs before connection starts to extract features from one <see cref="Job"/>
        /// to another <see cref="Job"/>.
        /// </summary>
        public event System.EventHandler<ExtractFeaturesEventArgs> FeaturesExtracting;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after connection finish to extract features from one <see cref="Job"/> to another <see cref="Job"/>.
        /// </summary>
        public event System.EventHandler<ExtractFeaturesEventArgs> FeaturesExtracted;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after connection was cancelled to extract features from one <see cref="Job"/> to another <see cref="Job"/>.
        /// </summary>
        public event System.EventHandler<ExtractFeaturesEventArgs> FeaturesExtractCancelled;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after connection finishes lock feature for editing.
        /// </summary>
        public event System.EventHandler<FeatureLockedManuallyEventArgs> FeatureLockedManually;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after connection finishes unlock feature for editing.
        /// </summary>
        public event System.EventHandler<FeatureUnLockedManuallyEventArgs> FeatureUnLockedManually;

		/// <summary>
        /// [OBSOLETE. for programmer use only] Occurs before connection starts to select a location.
	    /// </summary>
	    public event System.EventHandler<LocationCancelEventArgs> LocationSelecting;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after connection finish to select a location.
	    /// </summary>
	    public event System.EventHandler<LocationEventArgs> LocationSelected;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after selecting a location was canceled.
        /// </summary>
	    public event System.EventHandler<LocationEventArgs> LocationSelectingCanceled;

        /// <summary>
        /// This event is obsolete, use UtilitDictionary events instead.
        /// </summary>
        [Obsolete("Use UtilitDictionary events instead.", true)]
        public event System.EventHandler<UtilityEntityCancelEventArgs> UtilityEntityInserting;

        /// <summary>
        /// This event is obsolete, use UtilitDictionary events instead.
        /// </summary>
        [Obsolete("Use UtilitDictionary events instead.", true)]
        public event System.EventHandler<UtilityEntityEventArgs> UtilityEntityInserted;

        /// <summary>
        /// This event is obsolete, use UtilitDictionary events instead.
        /// </summary>
        [Obsolete("Use UtilitDictionary events instead.", true)]
        public event System.EventHandler<UtilityEntityEventArgs> UtilityEntityInsertingCanceled;

        /// <summary>
        /// This event is obsolete, use UtilitDictionary events instead.
        /// </summary>
        [Obsolete("Use UtilitDictionary events instead.", true)]
        public event System.EventHandler<UtilityEntityCancelEventArgs> UtilityEntityRemoving;

        /// <summary>
        /// This event is obsolete, use UtilitDictionary events instead.
        /// </summary>
        [Obsolete("Use UtilitDictionary events instead.", true)]
        public event System.EventHandler<UtilityEntityEventArgs> UtilityEntityRemoved;

        /// <summary>
        /// This event is obsolete, use UtilitDictionary events instead.
        /// </summary>
        [Obsolete("Use UtilitDictionary events instead.", true)]
        public event System.EventHandler<UtilityEntityEventArgs> UtilityEntityRemovingCanceled;

        /// <summary>
        /// [OBSOLETE. for programmer use only] 
        /// This event informs all client plugins to regenerate there views, as something changed
        /// base on compiled rules and the database.
        /// </summary>
        public event System.EventHandler RegenerateGraphic;

        /// <summary>
        /// Occurs after an attribute was removed from the industry model.
        /// </summary>
        public event AttributeEventHandler AttributeRemoved;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs before a coordinate system was updated.
        /// </summary>
        public event System.EventHandler<CoordinateSystemCancelEventArgs> CoordinateSystemUpdating;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after a coordinate system update was canceled.
        /// </summary>
        public event System.EventHandler<CoordinateSystemEventArgs> CoordinateSystemUpdatingCanceled;

        /// <summary>
        /// [OBSOLETE. for programmer use only] Occurs after a coordinate system was updated.
        /// </summary>
        public event System.EventHandler<CoordinateSystemEventArgs> CoordinateSystemUpdated;



        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the feature inserting event.
        /// </summary>
        /// <param name="e"><see cref="FeatureCancelEventArgs" /> instance containing the event data.</param>
        internal virtual void OnFeatureInserting([NotNull] FeatureCancelEventArgs e)
        {
            if (this.FeatureInserting != null)
            {
                this.FeatureInserting(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the feature inserted event.
        /// </summary>
        /// <param name="e"><see cref="FeatureEventArgs" /> instance containing the event data.</param>
        internal virtual void OnFeatureInserted([NotNull] FeatureEventArgs e)
        {
            if (this.FeatureInserted != null)
            {
                this.FeatureInserted(this, e);
            }
        }
        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the feature inserting canceled event.
        /// </summary>
        /// <param name="e"><see cref="FeatureEventArgs" /> instance containing the event data.</param>
        internal virtual void OnFeatureInsertingCanceled([NotNull] FeatureEventArgs e)
        {
            if (this.FeatureInsertingCanceled != null)
            {
                this.FeatureInsertingCanceled(this, e);
            }
        }



        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the label feature inserting event.
        /// </summary>
        /// <param name="e"><see cref="FidCancelEventArgs" /> instance containing the event data.</param>
        internal virtual void OnLabelFeatureInserting([NotNull] FidCancelEventArgs e)
        {
            if (this.LabelFeatureInserting != null)
            {
                this.LabelFeatureInserting(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the label feature inserted event.
        /// </summary>
        /// <param name="e"><see cref="FeatureEventArgs" /> instance containing the event data.</param>
        internal virtual void OnLabelFeatureInserted([NotNull] FeatureEventArgs e)
        {
            if (this.LabelFeatureInserted != null)
            {
                this.LabelFeatureInserted(this, e);
            }
        }
        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the label feature inserting canceled event.
        /// </summary>
        /// <param name="e"><see cref="FidEventArgs" /> instance containing the event data.</param>
        internal virtual void OnLabelFeatureInsertingCanceled([NotNull] FidEventArgs e)
        {
            if (this.LabelFeatureInsertingCanceled != null)
            {
                this.LabelFeatureInsertingCanceled(this, e);
            }
        }



		/// <summary>
        /// [OBSOLETE. for programmer use only] Raises the features updating event.
		/// </summary>
		/// <param name="e"><see cref="FeatureCancelEventArgs" /> instance containing the event data.</param>
		internal virtual void OnFeatureUpdating([NotNull] FeatureCancelEventArgs e)
        {
            if (this.FeatureUpdating != null)
            {
                this.FeatureUpdating(this, e);
            }
        }

		/// <summary>
        /// [OBSOLETE. for programmer use only] Raises the features updated event.
		/// </summary>
		/// <param name="e"><see cref="FeatureEventArgs" /> instance containing the event data.</param>
		internal virtual void OnFeatureUpdated([NotNull] FeatureEventArgs e)
        {
            if (this.FeatureUpdated != null)
            {
                this.FeatureUpdated(this, e);
            }
        }

		/// <summary>
        /// [OBSOLETE. for programmer use only] Raises the updating canceled event.
		/// </summary>
		/// <param name="e"><see cref="FeatureEventArgs" /> instance containing the event data.</param>
        internal virtual void OnFeatureUpdatingCanceled([NotNull] FeatureEventArgs e)
        {
            if (this.FeatureUpdatingCanceled != null)
            {
                this.FeatureUpdatingCanceled(this, e);
            }
        }

		/// <summary>
        /// [OBSOLETE. for programmer use only] Raises the features deleting event.
		/// </summary>
		/// <param name="e"><see cref="FidCancelEventArgs" /> instance containing the event data.</param>
		internal virtual void OnFeatureDeleting([NotNull] FidCancelEventArgs e)
        {
            if (this.FeatureDeleting != null)
            {
                this.FeatureDeleting(this, e);
            }
        }

		/// <summary>
        /// [OBSOLETE. for programmer use only] Raises the features deleted event.
		/// </summary>
		/// <param name="e"><see cref="FidEventArgs" /> instance containing the event data.</param>
		internal virtual void OnFeatureDeleted([NotNull] FidEventArgs e)
        {
            if (this.FeatureDeleted != null)
            {
                this.FeatureDeleted(this, e);
            }
        }

		/// <summary>
        /// [OBSOLETE. for programmer use only] Raises the features deleting canceled event.
		/// </summary>
		/// <param name="e"><see cref="FidEventArgs" /> instance containing the event data.</param>
        internal virtual void OnFeatureDeletingCanceled([NotNull] FidEventArgs e)
        {
            if (this.FeatureDeletingCanceled != null)
            {
                this.FeatureDeletingCanceled(this, e);
            }
        }



        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the features splitting event.
        /// </summary>
        /// <param name="e"><see cref="FeatureSplitCancelEventArgs" /> instance containing the event data.</param>
        internal void OnFeatureSplitting([NotNull] FeatureSplitCancelEventArgs e)
        {
            if (this.FeatureSplitting != null)
            {
                this.FeatureSplitting(this, e);
            }
        }


        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the features split event.
        /// </summary>
        /// <param name="e"><see cref="FeatureSplitEventArgs" /> instance containing the event data.</param>
        internal void OnFeatureSplit([NotNull] FeatureSplitEventArgs e)
        {
            if (this.FeatureSplit != null)
            {
                this.FeatureSplit(this, e);
            }
        }


        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the features split canceled event.
        /// </summary>
        /// <param name="e"><see cref="FeatureSplitEventArgs" /> instance containing the event data.</param>
        internal void OnFeatureSplittingCanceled([NotNull] FeatureSplitEventArgs e)
        {
            if (this.FeatureSplittingCanceled != null)
            {
                this.FeatureSplittingCanceled(this, e);
            }
        }

        /// <summary>
        /// Raises the features joining event.
        /// </summary>
        /// <param name="e"><see cref="FeatureJoinCancelEventArgs" /> instance containing the event data.</param>
        internal void OnFeatureJoining([NotNull] FeatureJoinCancelEventArgs e)
        {
            if (this.FeatureJoining != null)
            {
                this.FeatureJoining(this, e);
            }
        }


        /// <summary>
        /// Raises the features joined event.
        /// </summary>
        /// <param name="e"><see cref="FeatureJoinEventArgs" /> instance containing the event data.</param>
        internal void OnFeatureJoined([NotNull] FeatureJoinEventArgs e)
        {
            if (this.FeatureJoined != null)
            {
                this.FeatureJoined(this, e);
            }
        }


        /// <summary>
        /// Raises the features joined canceled event.
        /// </summary>
        /// <param name="e"><see cref="FeatureJoinEventArgs" /> instance containing the event data.</param>
        internal void OnFeatureJoiningCanceled([NotNull] FeatureJoinEventArgs e)
        {
            if (this.FeatureJoiningCanceled != null)
            {
                this.FeatureJoiningCanceled(this, e);
            }
        }

        /// <summary>
        /// Rasies the features cloning event
        /// </summary>
        /// <param name="e"><see cref="FeatureCloneCancelHandledEventArgs"/> instance containing the event data.</param>
        public void OnFeatureCloning([NotNull] FeatureCloneCancelHandledEventArgs e)
        {
            if (this.FeatureCloning != null)
            {
                this.FeatureCloning(this, e);
            }
        }

        /// <summary>
        /// Rasies the features clone event
        /// </summary>
        /// <param name="e"><see cref="FeatureCloneEventArgs"/> instance containing the event data.</param>
        public void OnFeatureCloned([NotNull] FeatureCloneEventArgs e)
        {
            if (this.FeatureCloned != null)
            {
                this.FeatureCloned(this, e);
            }
        }

        /// <summary>
        /// Raises the feature clone canceled event.
        /// </summary>
        /// <param name="e"><see cref="FeatureCloneEventArgs"/> instance containing the event data.</param>
        public void OnFeatureCloningCanceled([NotNull] FeatureCloneEventArgs e)
        {
            if (this.FeatureCloningCanceled != null)
            {
                this.FeatureCloningCanceled(this, e);
            }
        }


        /// <summary>
        /// Raises the feature class cloning allowed.
        /// </summary>
        /// <param name="e"><see cref="FeatureClassModelEnablerAllowedEventArgs"/> instance containing the event data.</param>
        public void OnFeatureClassCloningAllowed([NotNull] FeatureClassModelEnablerAllowedEventArgs e)
        {
            if (this.CloningAllowed != null)
            {
                CloningAllowed(this, e);
            }
        }


        /// <summary>
        /// Raises the extract backward allowed.
        /// </summary>
        /// <param name="e"><see cref="FeatureClassModelEnablerAllowedEventArgs"/> instance containing the event data.</param>
        public void OnExtractBackwardAllowed([NotNull] FeatureClassModelEnablerAllowedEventArgs e)
        {
            if (this.ExtractBackwardAllowed != null)
            {
                ExtractBackwardAllowed(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the meta tables loading event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        internal virtual void OnMetaTablesLoading([NotNull] EventArgs e)
        {
            if (this.MetaTablesLoading != null)
            {
                this.MetaTablesLoading(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the meta tables loaded event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        internal virtual void OnMetaTablesLoaded([NotNull] EventArgs e)
        {
            if (this.MetaTablesLoaded != null)
            {
                this.MetaTablesLoaded(this, e);
            }
        }

		/// <summary>
        /// Raises the meta table cleared event.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        internal virtual void OnMetaTablesCleared([NotNull] EventArgs e)
		{
            // User tags tied to meta data are cleared before listeners hear of the clearing.
            this._userTags.ClearMeta();

            if (this.MetaTablesCleared != null)
			{
                this.MetaTablesCleared(this, e);
			}
		}



        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the jobs adding event.
        /// </summary>
        /// <param name="e"><see cref="JobCancelEventArgs" /> instance containing the event data.</param>
        internal virtual void OnJobAdding([NotNull] JobCancelEventArgs e)
        {
            if (this.JobAdding != null)
            {
                this.JobAdding(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the jobs added event.
        /// </summary>
        /// <param name="e"><see cref="JobEventArgs" /> instance containing the event data.</param>
        internal virtual void OnJobAdded([NotNull] JobEventArgs e)
        {
            if (this.JobAdded != null)
            {
                this.JobAdded(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the job adding canceled event.
        /// </summary>
        /// <param name="e"><see cref="JobEventArgs" /> instance containing the event data.</param>
        internal virtual void OnJobAddingCanceled([NotNull] JobEventArgs e)
        {
            if (this.JobAddingCanceled != null)
            {
                this.JobAddingCanceled(this, e);
            }
        }



        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the jobs updating event.
        /// </summary>
        /// <param name="e"><see cref="JobCancelEventArgs" /> instance containing the event data.</param>
        internal virtual void OnJobUpdating([NotNull] JobCancelEventArgs e)
        {
            if (this.JobUpdating != null)
            {
                this.JobUpdating(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the jobs updated event.
        /// </summary>
        /// <param name="e"><see cref="JobEventArgs" /> instance containing the event data.</param>
        internal virtual void OnJobUpdated([NotNull] JobEventArgs e)
        {
            if (this.JobUpdated != null)
            {
                this.JobUpdated(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the job updating canceled event.
        /// </summary>
        /// <param name="e"><see cref="JobEventArgs" /> instance containing the event data.</param>
        internal virtual void OnJobUpdatingCanceled([NotNull] JobEventArgs e)
        {
            if (this.JobUpdatingCanceled != null)
            {
                this.JobUpdatingCanceled(this, e);
            }
        }



        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the jobs deleting event.
        /// </summary>
        /// <param name="e"><see cref="JobCancelEventArgs" /> instance containing the event data.</param>
        internal virtual void OnJobDeleting([NotNull] JobCancelEventArgs e)
        {
            if (this.JobDeleting != null)
            {
                this.JobDeleting(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the jobs deleted event.
        /// </summary>
        /// <param name="e"><see cref="JobEventArgs" /> instance containing the event data.</param>
        internal virtual void OnJobDeleted([NotNull] JobEventArgs e)
        {
            if (this.JobDeleted != null)
            {
                this.JobDeleted(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the job deleting canceled event.
        /// </summary>
        /// <param name="e"><see cref="JobEventArgs" /> instance containing the event data.</param>
        internal virtual void OnJobDeletingCanceled([NotNull] JobEventArgs e)
        {
            if (this.JobDeletingCanceled != null)
            {
                this.JobDeletingCanceled(this, e);
            }
        }



        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the jobs select event.
        /// </summary>
        /// <param name="e"><see cref="JobCancelEventArgs" /> instance containing the event data.</param>
        internal virtual void OnJobSelecting([NotNull] JobCancelEventArgs e)
        {
            if (this.JobSelecting != null)
            {
                this.JobSelecting(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the jobs select event.
        /// </summary>
        /// <param name="e"><see cref="JobEventArgs" /> instance containing the event data.</param>
        internal virtual void OnJobSelected([NotNull] JobEventArgs e)
        {
            if (this.JobSelected != null)
            {
                this.JobSelected(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the job select canceled event.
        /// </summary>
        /// <param name="e"><see cref="JobEventArgs" /> instance containing the event data.</param>
        internal virtual void OnJobSelectingCanceled([NotNull] JobEventArgs e)
        {
            if (this.JobSelectingCanceled != null)
            {
                this.JobSelectingCanceled(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the job historical view changed event.
        /// </summary>
        /// <param name="historicalDate"></param>
        internal virtual void OnJobHistoricalViewChanged(string historicalDate)
        {
            if (this.JobHistoricalViewChanged != null)
            {
                this.JobHistoricalViewChanged(this, historicalDate);
            }
        }



        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the job state changing event.
        /// </summary>
        /// <param name="e"><see cref="JobStateCancelEventArgs" /> instance containing the event data.</param>
        internal void FireJobStateChanging([NotNull] JobStateCancelEventArgs e)
        {
            if (this.JobStateChanging != null)
            {
                this.JobStateChanging(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the job state changing in case of continuing last work event.
        /// </summary>
        /// <param name="e"><see cref="JobStateChangeLastWorkEventArgs" /> instance containing the event data.</param>
        internal void FireJobStateChangeLastWork([NotNull] JobStateChangeLastWorkEventArgs e)
        {
            if (this.JobStateChangeLastWork != null)
            {
                this.JobStateChangeLastWork(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the job state changed event.
        /// </summary>
        /// <param name="e"><see cref="JobStateEventArgs" /> instance containing the event data.</param>
        internal void FireJobStateChanged([NotNull] JobStateEventArgs e)
        {
            if (this.JobStateChanged != null)
            {
                this.JobStateChanged(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the job state changing canceled event.
        /// </summary>
        /// <param name="e"><see cref="JobStateEventArgs" /> instance containing the event data.</param>
        internal void FireJobStateChangingCanceled([NotNull] JobStateEventArgs e)
        {
            if (this.JobStateChangingCanceled != null)
            {
                this.JobStateChangingCanceled(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the job state topology before change event.
        /// </summary>
        /// <param name="e"><see cref="JobStateTopologyEventArgs" /> instance containing the event data.</param>
        internal void FireJobStateTopologyBeforeChange([NotNull] JobStateTopologyEventArgs e)
        {
            if (this.JobStateTopologyBeforeChange != null)
            {
                this.JobStateTopologyBeforeChange(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the job state topology after change event.
        /// </summary>
        /// <param name="e"><see cref="JobStateTopologyEventArgs" /> instance containing the event data.</param>
        internal void FireJobStateTopologyAfterChange([NotNull] JobStateTopologyEventArgs e)
        {
            if (this.JobStateTopologyAfterChange != null)
            {
                this.JobStateTopologyAfterChange(this, e);
            }
        }



        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the jobs rollback event.
        /// </summary>
        /// <param name="e"><see cref="JobRollbackEventArgs" /> instance containing the event data.</param>
        internal void FireJobBeforeRollback([NotNull] JobRollbackEventArgs e)
        {
            if (this.JobBeforeRollback != null)
            {
                this.JobBeforeRollback(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the jobs rollback event.
        /// </summary>
        /// <param name="e"><see cref="JobRollbackEventArgs" /> instance containing the event data.</param>
        internal void FireJobAfterRollback([NotNull] JobRollbackEventArgs e)
        {
            if (this.JobAfterRollback != null)
            {
                this.JobAfterRollback(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the feature locked manually event.
        /// </summary>
        /// <param name="e"><see cref="FeatureLockedManuallyEventArgs" /> instance containing the event data.</param>
        internal void FireFeatureLockedManually([NotNull] FeatureLockedManuallyEventArgs e)
        {
            if (this.FeatureLockedManually != null)
            {
                this.FeatureLockedManually(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the feature unlocked manually event.
        /// </summary>
        /// <param name="e"><see cref="FeatureUnLockedManuallyEventArgs" /> instance containing the event data.</param>
        internal void FireFeatureUnLockedManually([NotNull] FeatureUnLockedManuallyEventArgs e)
        {
            if (this.FeatureUnLockedManually != null)
            {
                this.FeatureUnLockedManually(this, e);
            }
        }



        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the features extracting event.
        /// </summary>
        /// <param name="e"><see cref="ExtractFeaturesEventArgs" /> instance containing the event data.</param>
        internal void OnFeaturesExtracting([NotNull] ExtractFeaturesEventArgs e)
        {
            if (this.FeaturesExtracting != null)
            {
                this.FeaturesExtracting(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the features extracted event.
        /// </summary>
        /// <param name="e"><see cref="ExtractFeaturesEventArgs" /> instance containing the event data.</param>
        internal void OnFeaturesExtracted([NotNull] ExtractFeaturesEventArgs e)
        {
            if (this.FeaturesExtracted != null)
            {
                this.FeaturesExtracted(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the features extraction cancelledvent.
        /// </summary>
        /// <param name="e"><see cref="ExtractFeaturesEventArgs" /> instance containing the event data.</param>
        internal void OnFeaturesExtractionCancelled([NotNull] ExtractFeaturesEventArgs e)
        {
            if (this.FeaturesExtractCancelled != null)
            {
                this.FeaturesExtractCancelled(this, e);
            }
        }

		/// <summary>
        /// [OBSOLETE. for programmer use only] Raises the locations selecting event.
		/// </summary>
		/// <param name="e"><see cref="LocationCancelEventArgs" /> instance containing the event data.</param>
        internal virtual void OnLocationSelecting([NotNull] LocationCancelEventArgs e)
        {
            if (this.LocationSelecting != null)
            {
                this.LocationSelecting(this, e);
            }
        }

		/// <summary>
        /// [OBSOLETE. for programmer use only] Raises the locations selected event.
		/// </summary>
		/// <param name="e"><see cref="LocationEventArgs" /> instance containing the event data.</param>
		internal virtual void OnLocationSelected([NotNull] LocationEventArgs e)
        {
            if (this.LocationSelected != null)
            {
                this.LocationSelected(this, e);
            }
        }

		/// <summary>
        /// [OBSOLETE. for programmer use only] Raises the location selecting canceled event.
		/// </summary>
		/// <param name="e"><see cref="LocationEventArgs" /> instance containing the event data.</param>
		internal virtual void OnLocationSelectingCanceled([NotNull] LocationEventArgs e)
        {
            if (this.LocationSelectingCanceled != null)
            {
                this.LocationSelectingCanceled(this, e);
            }
        }



        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the emptying event.
        /// </summary>
        /// <param name="e"><see cref="CancelEventArgs" /> instance containing the event data.</param>
        internal virtual void OnConnectionEmptying([NotNull] CancelEventArgs e)
        {
            if (this.ConnectionEmptying != null)
            {
                this.ConnectionEmptying(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the emptied event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs" /> instance containing the event data.</param>
        internal virtual void OnConnectionEmptied([NotNull] EventArgs e)
        {
            if (this.ConnectionEmptied != null)
            {
                this.ConnectionEmptied(this, e);
            }
        }

        /// <summary>
        /// Raises the regenerate graphic.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        public virtual void OnRegenerateGraphic([NotNull] EventArgs e)
        {
            if (this.RegenerateGraphic != null)
            {
                this.RegenerateGraphic(this, e);
            }
        }

        /// <summary>
        /// Raises the attribute removed event.
        /// </summary>
        /// <param name="e"><see cref="AttributeEventArgs"/> instance containing the event data.</param>
        internal virtual void OnAttributeRemoved([NotNull] AttributeEventArgs e)
        {
            if (this.AttributeRemoved != null)
            {
                this.AttributeRemoved(this, e);
            }
        }



        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the coordinate system updating event.
        /// </summary>
        /// <param name="e"><see cref="CoordinateSystemCancelEventArgs" /> instance containing the event data.</param>
        internal virtual void OnCoordinateSystemUpdating([NotNull] CoordinateSystemCancelEventArgs e)
        {
            if (this.CoordinateSystemUpdating != null)
            {
                this.CoordinateSystemUpdating(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the coordinate system updating canceled event.
        /// </summary>
        /// <param name="e"><see cref="CoordinateSystemEventArgs" /> instance containing the event data.</param>
        internal virtual void OnCoordinateSystemUpdatingCanceled([NotNull] CoordinateSystemEventArgs e)
        {
            if (this.CoordinateSystemUpdatingCanceled != null)
            {
                this.CoordinateSystemUpdatingCanceled(this, e);
            }
        }

        /// <summary>
        /// [OBSOLETE. for programmer use only] Raises the coordinate system updated event.
        /// </summary>
        /// <param name="e"><see cref="CoordinateSystemEventArgs" /> instance containing the event data.</param>
        internal virtual void OnCoordinateSystemUpdated([NotNull] CoordinateSystemEventArgs e)
        {
            if (this.CoordinateSystemUpdated != null)
            {
                this.CoordinateSystemUpdated(this, e);
            }
        }

        /// <summary>
        /// Delegates to base.
        /// </summary>
        [NotNull]
        internal CanHandleException FixedExaminingException
        {
            get
            {
                // Extender handlers run first, followed by this class's own handler, which leaves
                // the result unchanged.
                return this.ExaminingException.Fixed(this) + this.CanHandleException;
            }
        }

        /// <summary>
        /// Occurs when a potentially survivable error occurs while working with this instance.
        /// </summary>
        /// <remarks>
        /// <para>The <see cref="ExaminingException"/> event allows extenders to give hints that the encapsulating activity
        /// should succeed even if a certain exception type was thrown.</para>
        /// <para>This is usable for the extender to get the core to continue after an unexpected error.</para>
        /// <para>Example scenario: The underlying object(s) are no longer valid or can't be successfully operated on,
        /// even if the exception thrown could or should abort the actual operation. The extender knows more about
        /// the desired *future* exception processing then the core.</para>
        /// <para>
        /// In general exception handling over an eventing mechanism is heavy. The extender should
        /// take rationele measures to minimize the impact on the code flow.
        /// </para>
        /// <para>
        ///  Example:
        /// <code>
        /// tbConnection.ExaminingException += tbConnection.Fixed(
        ///    delegate(Exception ahandler, CancelExceptionEventArgs e)
        ///    {
        ///       NoRelationTableEntryHandledException nrtex = ahandler as NoRelationTableEntryHandledException;
        ///       if (nrtex != null &amp;&amp; ( nrtex.SourceTable == "TB_ATTRIBUTE" &amp;&amp; nrtex.TargetTable == "TB_SCHEMA_FC_LOOKUP"))
        ///       {
        ///          e.Cancel = true; // THIS IS INDEED NON SENSE!
        ///       }
        ///   })
        /// </code>
        /// Obviously this won't fix the problem, it just gives the hint to the core that the
        /// exception thrown has been examined by an extender and perhaps corrective actions taken.
        /// It will not hide the exception but only tells the exception to cancel the handling.
        /// This is different to the handleable exception, that kind of exceptions can be examined
        /// and handled down to being ignored. I.e. 
        /// It's the extenders' responsibility not to alter the exceptions ability to handle itself.
        /// </para>
        /// <para>
        /// It is to note that the extender gets notified for each returning modifiable exception throne.
        /// Those are most of the nested <see cref="IndustryModelException"/>s (see <see cref="ExceptionClassAttribute"/>)
        /// combined with <see cref="ExceptionTypeAttribute"/> <b>and</b> <see cref="TypeOfException.Warning"/>.<br/>
        /// Respectively all warnings are being notified to the examining exceptions lsiteners.
        /// </para>
        /// </remarks>
        public event CanHandleException<TBConnection> ExaminingException;

        /// <summary>
        /// Gets called when the core thinks it can handle the exception draw back by listening to
        /// the <see cref="ExaminingException"/> event.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <param name="result">The is used to tell the core the decesion.</param>
        private void CanHandleException([NotNull] System.Exception ex, [NotNull] CanHandleExceptionResult result)
        {
        }

        /// <summary>
        /// Occurs when [cloning allowed] for Feature classes.
        /// </summary>
        public event EventHandler<FeatureClassModelEnablerAllowedEventArgs> CloningAllowed;

        /// <summary>
        /// Occurs when [cloning extract backward allowed] for Feature classes.
        /// </summary>
        public event EventHandler<FeatureClassModelEnablerAllowedEventArgs> ExtractBackwardAllowed;


        /// <summary>
        /// [OBSOLETE. for programmer use only] Represents a callback which lets the user decide if an OpenTbConnection() should cause an industry model update
        /// </summary>
		/// <param name="errorMessage">Error message.</param>
        /// <param name="versionNumberDetails">A text containing details about version numbers.</param>
        /// <example>
        ///  <code>true</code> - Allow update.
        ///  <code>false</code> - Don't allow, exception will be thrown.
        /// </example>
		public delegate bool AllowIndustryModelUpdateDelegate([NotNull] string errorMessage, [NotNull] string versionNumberDetails);

		// ReSharper restore RedundantNameQualifier
		// ReSharper restore InconsistentNaming
		// ReSharper restore EventNeverSubscribedTo.Global
		#endregion
	}
}
