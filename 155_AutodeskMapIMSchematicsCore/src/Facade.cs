namespace Autodesk.Map.IM.Schematics.Core
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Collections;
    using System.Reflection;
    using System.Threading;
    using log4net;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.Util;
    using Autodesk.Map.IM.LogicalTopology;
    using Autodesk.Map.IM.Graphic;
    using Autodesk.Map.IM.PlaneGeometry;
    using BackingPoint2D = Autodesk.Map.IM.PlaneGeometry.Point2D;
    using Autodesk.Map.IM.Schematics.Core.Commands;
    using Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Conditioning;
    using Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Initializing;
    using Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Layouting;
    using Autodesk.Map.IM.Schematics.Core.DataStructures;
    using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
    using Autodesk.Map.IM.Schematics.Core.PlugInFramework;

    /// <summary>
    /// Represents the visible interface of the schematics core.
    /// The Facade class follow the singleton design pattern, 
    /// which means there can be only one instanceof the core.<br/>
    /// </summary>
    public class Facade
    {
        /// <summary>
        /// The delegate object to handle the cancel task request.
        /// </summary>
        /// <returns></returns>
        public delegate bool IsCancelRequested();

        /// <summary>
        /// project wide logger object (initialized once)
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(Facade));

        /// <summary>
        /// semaphor to ensure singleton property in multithreaded environment
        /// </summary>
        private static object semaphor = new object();

        /// <summary>
        /// The instance of the schematics plug-in.
        /// </summary>
        internal SchematicsPlugInManager plugInManager = SchematicsPlugInManager.Instance;

        /// <summary>
        /// <see cref="GraphBuilder"/>
        /// </summary>
        internal GraphBuilder graphBuilder;
        /// <summary>
        /// <see cref="GraphConditioner"/>
        /// </summary>
        internal GraphConditioner graphConditioner;
        /// <summary>
        /// <see cref="GraphLayoutManager"/>
        /// </summary>
        internal GraphLayoutManager layoutManager;

        /// <summary>
        /// <see cref="GeometryHelper"/>
        /// </summary>
        internal GeometryHelper geomHelper;

        /// <summary>
        /// instance of the core (singleton)
        /// </summary>
        private static Facade instance;

        /// <summary>
        /// Initializes a new instance of the <see cref="Facade"/>
        /// class.
        /// </summary>
        private Facade()
        {
            // Each workflow helper is created once here and shared by every caller of the
            // singleton, so any state they keep lives for the whole process.
            this.graphBuilder = new GraphBuilder();
            this.graphConditioner = new GraphConditioner();
            this.layoutManager = new GraphLayoutManager();
            this.geomHelper = new GeometryHelper();
        }

        /// <summary>
        /// Gets the singleton instance of the schematics core.
        /// </summary>
        public static Facade Instance
        {
            get
            {
                // Double-checked locking: the first null test skips the lock on the common path,
                // and the second test inside the lock stops two threads that both saw null from
                // creating two cores.
                if (instance == null)
                {
                    lock (semaphor)
                    {
                        if (instance == null)
                        {
                            instance = new Facade();
                        }
                    }
                }

                // After the first successful call this always returns the same object.
                return instance;
            }
        }

        /// <summary>
        /// Creates a new schematize command.
        /// </summary>
        /// <param name="statusDisplay">The schematicing status display.</param>
        /// <param name="plan">The schema plan used for schematicing.</param>
        /// <param name="features">The feature collection to schematicing.</param>
        /// <returns>The analysis command.</returns>
        public SchematizeCommand CreateSchematizeCommand(IStatusDisplay statusDisplay, SchemaPlan plan, FeatureList features)
        {
            SchematizeCommand command = new SchematizeCommand(plan, features);
            // The status display is set after construction, so the command holds no display until
            // this line runs.
            command.StatusDisplay = statusDisplay;

            return command;
        }

        /// <summary>
        /// <see cref="Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Layouting.GeometryHelper.MultiplyGeometry(LineString, int, ref LeftRightOffset,
        /// double, MultilineDistribution)"/>
        /// </summary>
        /// <param name="templateLineString"></param>
        /// <param name="factor"></param>
        /// <param name="startOffsets"></param>
        /// <param name="offset"></param>
        /// <param name="distribution"></param>
        /// <returns></returns>
        public List<Geometry> MultiplyGeometry(LineString templateLineString, int factor, ref LeftRightOffset startOffsets, double offset, MultilineDistribution distribution)
        {
            // Stays 0 for any distribution value other than the three handled below.
            double maxStartOffset = 0.0;

            // get max start offset - necessary because If the LineString is already parallel, the original distance should be increased
            switch (distribution)
            {
                case MultilineDistribution.Symmetric:
                    // Symmetric lines spread to both sides, so only half the total width lies on
                    // one side; for example factor 4 and offset 2 give 0.5 * 4 * 2 = 4.
                    maxStartOffset = 0.5 * factor * offset;
                    break;
                case MultilineDistribution.Left:
                    // Left and right stack on top of any offset already used on that side; for
                    // example an existing left offset of 3 with factor 2 and offset 1.5 gives 3 +
                    // 3 = 6.
                    maxStartOffset = startOffsets.MaxOffsetLeft + factor * offset;
                    break;
                case MultilineDistribution.Right:
                    maxStartOffset = startOffsets.MaxOffsetRight + factor * offset;
                    break;
            }

            // The computed maximum is passed in the radius slot with point radial switched off.
            return geomHelper.MultiplyGeometry(templateLineString, factor, ref startOffsets, offset, distribution,
                false, maxStartOffset);
        }

        /// <summary>
        /// <see cref="Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Layouting.GeometryHelper.PointRadial(Line2D, Point2D, Point2D, double)"/>
        /// </summary>
        /// <param name="lineGeom"></param>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        public Geometry PointRadial(Geometry lineGeom, BackingPoint2D startPoint, BackingPoint2D endPoint, double radius)
        {
            // Only line strings can be clipped into radial ends; any other geometry type ends in
            // an ArgumentException.
            LineString lineString = (lineGeom as LineString);
            if (lineString == null)
            {
                throw new ArgumentException();
            }

            Line2D tempLine = geomHelper.PointRadial(lineString.ToLine2D(), startPoint, endPoint, radius);
            return GeomFactory.Default.BuildGeometry(tempLine);
        }

        /// <summary>
        /// <see cref="Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Layouting.OrthogonalLayouter.CreateOrthogonalLine(LineString, DirectionPriority)"/>
        /// </summary>
        /// <param name="templateLineString"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        public LineString CreateOrthogonalLine(LineString templateLineString, DirectionPriority direction)
        {
            // The layout manager creates at most one orthogonal layouter and reuses it across
            // calls.
            OrthogonalLayouter layouter = (layoutManager.GetLayouter(Autodesk.Map.IM.Schematics.Core.SchemaTypes.Orthogonal) as OrthogonalLayouter);
            return layouter.CreateOrthogonalLine(templateLineString, direction);
        }

        /// <summary>
        /// Validates the topology.
        /// Checks whether one or more FC splittings exist between the same
        /// type of FCs, i.e. PoI &lt;--&gt; PoI or Line &lt;--&gt; Line.
        /// </summary>
        /// <param name="topology">A topology.</param>
        /// <returns>
        /// <c>true</c>, if topology is valid, otherwise <c>false</c>.
        /// </returns>
        public bool IsTopologyValid(Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology)
        {
            return TopologyValidator.IsTopologyValid(topology);
        }

        /// <summary>
        /// Validates if a connection is valid, i.e. it does not interconnect
        /// two the same geometry types, e.g. PoI --- PoI or Line --- Line.
        /// </summary>
        /// <param name="fc1"></param>
        /// <param name="fc2"></param>
        /// <returns>
        /// <c>true</c>, if connection is valid, otherwise <c>false</c>.
        /// </returns>
        public bool IsConnectionValid(FeatureClass fc1, FeatureClass fc2)
        {
            return TopologyValidator.IsConnectionValid(fc1, fc2);
        }

        /// <summary>
        /// Registers the settings for all schematic types available.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        public void RegisterSettings(TBConnection connection)
        {
            SchemaSettingList<SchemaSetting> settings = new SchemaSettingList<SchemaSetting>(connection);
            // Scans this assembly only, so layouters defined in other assemblies never register
            // default settings here.
            IEnumerable<Type> settingProviders = (from Type type in typeof(Facade).Assembly.GetTypes() where typeof(IGraphLayouter).IsAssignableFrom(type) select type);

            foreach (Type type in settingProviders)
            {
                // The interface type is assignable to itself and would otherwise be handed on as a
                // setting provider.
                if (!typeof(IGraphLayouter).Equals(type))
                {
                    this.RegisterSettings(settings, type);
                }
            }
        }

        /// <summary>
        /// Registers the settings for one type.
        /// </summary>
        /// <param name="settings">The schema settings.</param>
        /// <param name="type">The setting provider type.</param>
        internal void RegisterSettings(SchemaSettingList<SchemaSetting> settings, Type type)
        {
            // Captions and descriptions are looked up in the resources of the assembly that
            // declares the layouter type, not in the core assembly.
            var resources = new System.Resources.ResourceManager(type.Assembly.GetName().Name + ".Properties.Resources", type.Assembly);
            System.Globalization.CultureInfo cult = System.Threading.Thread.CurrentThread.CurrentUICulture;

            foreach (DefaultSettingAttribute attr in type.GetCustomAttributes(typeof(DefaultSettingAttribute), inherit: false))
            {
                // Each attribute may name a different schema type, so the list is switched before
                // every lookup.
                settings.SetSchemaType(attr.SchemaType);

                SchemaSetting setting;
                // An existing setting keeps its stored value; it is only given a setting type and
                // migrated when it has none.
                if (settings.TryGetValue(attr.Key, out setting))
                {
                    if (setting.SettingType == null)
                    {
                        setting.SettingType = attr.SettingType;
                        setting.Migrate();
                    }
                }
                else
                {
                    // A missing resource only logs a warning and skips that setting, so the other
                    // attributes still register.
                    try
                    {
                        setting = new SchemaSetting(settings, attr.SchemaType);
                        setting.New = true;
                        setting.Key = attr.Key;
                        setting.Caption = resources.GetString(attr.CaptionKey, cult);
                        setting.Description = resources.GetString(attr.DescriptionKey, cult);
                        setting.Value = attr.Value;
                        setting.SettingType = attr.SettingType;
                        setting.UnitType = attr.UnitType;
                        settings.Add(setting);
                    }
                    catch (System.Resources.MissingManifestResourceException ex)
                    {
                        // The setting object built before the failure is never added to the list.
                        logger.Warn(ex.Message);
                        continue;
                    }
                }
            }
        }
    }
}
