using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    /// <summary>
    /// A node of the structure topology (custom structures, manholes, poles and towers). A node whose
    /// feature class carries the <see cref="ATTRIBUTE_HOR"/> and <see cref="ATTRIBUTE_VER"/> attributes
    /// can hold internals: its internal cell is a square of the configured cell width whose lower left
    /// corner is (HOR, VER). Electric features inside it point to the node through
    /// <see cref="ElectricFeature.ATTRIBUTE_FID_EXTERNAL_STRUCTURE"/>, its outline is a
    /// <see cref="StructureDecoration"/> whose FID_FEATURE is the node.
    /// </summary>
    public abstract class StructuralNode : StructuralFeature, IStructuralNode, IExternalStructureFeatureItem
    {
        /// <summary>The horizontal position of the internal cell.</summary>
        public const string ATTRIBUTE_HOR = "HOR";

        /// <summary>The vertical position of the internal cell.</summary>
        public const string ATTRIBUTE_VER = "VER";

        private static readonly ILog Log = LogManager.GetLogger(typeof(StructuralNode));

        /// <summary>
        /// The connection's user tag that holds the structure whose internals are being edited.
        /// </summary>
        public static readonly UserTagKey ActiveStructureUserTagKey = new UserTagKey(typeof(StructuralNode), "ActiveStructure");

        /// <summary>The connection's user tag that holds the open internal documents.</summary>
        private static readonly UserTagKey InternalDocumentsUserTagKey = new UserTagKey(typeof(StructuralNode), "InternalDocuments");

        #region Constructors

        protected StructuralNode([NotNull] Feature feature)
            : base(feature)
        {
        }

        protected StructuralNode([NotNull] Feature feature, [NotNull] LogicalTopology topology)
            : base(feature, topology)
        {
        }

        protected StructuralNode([NotNull] UtilityFeature utilityFeature)
            : base(utilityFeature)
        {
        }

        #endregion

        #region IPointFeatureItem

        /// <summary>Gets or sets the height of the structure; null when it has none.</summary>
        [FeatureAttribute(Device.ATTRIBUTE_Z)]
        public double? Z
        {
            get
            {
                Attribute attribute = GeomFeature.Attributes[Device.ATTRIBUTE_Z];
                return attribute == null || attribute.IsDBNull ? (double?)null : attribute.ValueDouble;
            }
            set
            {
                Attribute attribute = GeomFeature.Attributes.Get(Device.ATTRIBUTE_Z);
                attribute.Value = value.HasValue ? (object)value.Value : DBNull.Value;
            }
        }

        /// <summary>Gets or sets the orientation of the structure.</summary>
        [FeatureAttribute(Device.ATTRIBUTE_ORIENTATION)]
        public double Orientation
        {
            get
            {
                Attribute attribute = GeomFeature.Attributes[Device.ATTRIBUTE_ORIENTATION];
                return attribute == null || attribute.IsDBNull ? 0.0 : attribute.ValueDouble;
            }
            set { GeomFeature.Attributes.Get(Device.ATTRIBUTE_ORIENTATION).Value = value; }
        }

        /// <summary>Gets or sets the orientation in the document's angle unit; a value in another unit is converted.</summary>
        public DocumentOrientation DocumentOrientation
        {
            get { return new DocumentOrientation(Orientation, Connection.GetUnit(MeasuringUnitType.Angle)); }
            set { Orientation = Conversion.FromUnitToUnit(value.Value, value.Unit, Connection.GetUnit(MeasuringUnitType.Angle)); }
        }

        /// <summary>Gets or sets the point of the structure.</summary>
        [CanBeNull]
        public new Point Geometry
        {
            get { return (Point)base.Geometry; }
            set { base.Geometry = value; }
        }

        /// <summary>Gets the segments connected to the structure.</summary>
        public LineStringFeatureItemCollection<ILineStringLogicalTopologyFeatureItem> GetConnectedLines([CanBeNull] IFeatureItemFetcher featureItemFetcher)
        {
            var result = new LineStringFeatureItemCollection<ILineStringLogicalTopologyFeatureItem>(Connection);
            foreach (ISegment segment in GetConnectedSegments())
            {
                result.Add(segment);
            }
            return result;
        }

        #endregion

        #region Feature classes

        /// <summary>
        /// Gets the feature classes of the structure topology (nodes and segments).
        /// </summary>
        [NotNull]
        public static IList<FeatureClass> GetStructuralFeatureClasses([NotNull] TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }
            return ElectricHelper.GetInstance(connection).GetStructuralFeatureClasses();
        }

        /// <summary>
        /// Gets the point feature classes of the structure topology, the classes of the structural nodes.
        /// </summary>
        [NotNull]
        public static IList<FeatureClass> GetStructuralNodeFeatureClasses([NotNull] TBConnection connection)
        {
            var result = new List<FeatureClass>();
            foreach (FeatureClass featureClass in GetStructuralFeatureClasses(connection))
            {
                if (GetGeometryType(featureClass) == FeatureClassType.Point)
                {
                    result.Add(featureClass);
                }
            }
            return result;
        }

        private static FeatureClassType GetGeometryType([NotNull] FeatureClass featureClass)
        {
            if (featureClass.IsAttributeTable)
            {
                UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(featureClass);
                if (utilityFeatureClass != null)
                {
                    return utilityFeatureClass.GeometryType;
                }
            }
            return featureClass.Type;
        }

        /// <summary>
        /// The attribute class that holds HOR/VER: the attribute class of a utility class, else the class itself.
        /// </summary>
        [NotNull]
        private static FeatureClass GetAttributeFeatureClass([NotNull] FeatureClass featureClass)
        {
            if (!featureClass.IsAttributeTable)
            {
                UtilityFeatureClass[] utilityFeatureClasses = UtilityFeatureClassFactory.GetInstances(featureClass);
                if (utilityFeatureClasses.Length == 1)
                {
                    return utilityFeatureClasses[0].AttrFeatureClass;
                }
            }
            return featureClass;
        }

        /// <summary>
        /// Determines whether the structures of the feature class can hold internals (the class has HOR and VER).
        /// </summary>
        public static bool CanHaveInternals([NotNull] FeatureClass featureClass)
        {
            if (featureClass == null)
            {
                throw new ArgumentNullException(nameof(featureClass));
            }
            FeatureClass attrFeatureClass = GetAttributeFeatureClass(featureClass);
            return attrFeatureClass.Attributes.Contains(ATTRIBUTE_HOR) && attrFeatureClass.Attributes.Contains(ATTRIBUTE_VER);
        }

        /// <summary>
        /// Determines whether this structure can hold internals.
        /// </summary>
        public bool CanHaveInternals()
        {
            return CanHaveInternals(FeatureClass);
        }

        #endregion

        #region Get

        /// <summary>
        /// Checks whether the feature is a structural node: a feature of one of the structure topology's point classes.
        /// </summary>
        public static bool IsValidFeature([CanBeNull] Feature feature)
        {
            if (feature == null)
            {
                Log.Debug("argument is null");
                return false;
            }

            FeatureClass featureClass = feature.FeatureClass;
            FeatureClass attrFeatureClass = GetAttributeFeatureClass(featureClass);
            foreach (FeatureClass nodeClass in GetStructuralNodeFeatureClasses(featureClass.Connection))
            {
                if (nodeClass.ID == featureClass.ID || nodeClass.ID == attrFeatureClass.ID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the structural node of the feature: a <see cref="Pole"/>, a <see cref="Tower"/> or an
        /// <see cref="UnknownStructuralNode"/>; null for a feature that is no structural node.
        /// </summary>
        [CanBeNull]
        public static StructuralNode Get([CanBeNull] Feature feature)
        {
            if (!IsValidFeature(feature))
            {
                return null;
            }
            if (Pole.IsValidFeature(feature))
            {
                return new Pole(feature);
            }
            if (Tower.IsValidFeature(feature))
            {
                return new Tower(feature);
            }
            return UnknownStructuralNode.Get(feature);
        }

        /// <summary>
        /// Gets the structural node with the FID; null if there is none.
        /// </summary>
        [CanBeNull]
        public static StructuralNode Get([NotNull] TBConnection connection, long fid)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }
            FeatureClass featureClass = connection.FeatureClasses.GetFeatureClassWithFID(fid);
            if (featureClass == null)
            {
                return null;
            }
            return Get(featureClass.GetFeature(fid));
        }

        #endregion

        #region HOR / VER

        /// <summary>
        /// Gets or sets the horizontal position of the internal cell; null when the structure has no cell.
        /// </summary>
        public long? Hor
        {
            get { return GetLong(ATTRIBUTE_HOR); }
            set { SetLong(ATTRIBUTE_HOR, value); }
        }

        /// <summary>
        /// Gets or sets the vertical position of the internal cell; null when the structure has no cell.
        /// </summary>
        public long? Ver
        {
            get { return GetLong(ATTRIBUTE_VER); }
            set { SetLong(ATTRIBUTE_VER, value); }
        }

        private long? GetLong(string name)
        {
            Attribute attribute = Feature.Attributes[name];
            if (attribute == null || attribute.IsDBNull)
            {
                return null;
            }
            return attribute.ValueLong;
        }

        private void SetLong(string name, long? value)
        {
            Attribute attribute = Feature.Attributes[name];
            if (attribute == null)
            {
                throw new InvalidOperationException(string.Format("The structure class {0} has no attributes {1} and {2}.", FeatureClass.Caption, ATTRIBUTE_VER, ATTRIBUTE_HOR));
            }
            attribute.Value = value.HasValue ? (object)value.Value : null;
        }

        #endregion

        #region Internal cell

        private StructureInternalSettings GetSettings()
        {
            return StructureInternalSettings.GetInstance(Connection, Dependency.AllUsers);
        }

        /// <summary>
        /// Determines whether the structure has an internal cell.
        /// </summary>
        public bool HasInternalCell()
        {
            return CanHaveInternals() && Hor.HasValue && Ver.HasValue;
        }

        /// <summary>
        /// Gets the bounds of the internal cell, null when the structure has none.
        /// </summary>
        [CanBeNull]
        public BoundingCube GetInternalBounds()
        {
            if (!HasInternalCell())
            {
                return null;
            }
            int width = GetSettings().CellWidth;
            long hor = Hor.Value;
            long ver = Ver.Value;
            return new BoundingCube(hor, ver, hor + width, ver + width);
        }

        /// <summary>
        /// Gives the structure an internal cell at the first free place of the cell grid and draws its outline.
        /// A structure that has a cell keeps it.
        /// </summary>
        public void CreateInternalCell()
        {
            if (!CanHaveInternals())
            {
                throw new InvalidOperationException(string.Format("The structure class {0} has no attributes {1} and {2}.", FeatureClass.Caption, ATTRIBUTE_VER, ATTRIBUTE_HOR));
            }
            if (HasInternalCell())
            {
                return;
            }

            StructureInternalSettings settings = GetSettings();
            int width = settings.CellWidth;
            var basePoint = new Point(settings.BaseInternalsHor, settings.BaseInternalsVer);
            var used = new HashSet<long>();
            foreach (InternalCell cell in InternalCell.GetAllInternalCells(Connection, basePoint, width))
            {
                used.Add(InternalCell.GetIndex(cell.Hor, cell.Ver, basePoint, width));
            }
            long index = 0;
            while (used.Contains(index))
            {
                index++;
            }

            Point origin = InternalCell.GetOrigin(index, basePoint, width);
            Hor = (long)origin.X;
            Ver = (long)origin.Y;
            Update();
            CreateOutline(origin, width);
        }

        private void CreateOutline([NotNull] Point origin, int width)
        {
            FeatureClass decorationClass = Connection.FeatureClasses[StructureDecoration.FEATURE_CLASS_NAME];
            if (decorationClass == null)
            {
                return;
            }
            Feature decoration = decorationClass.CreateFeature();
            decoration.Attributes[StructureDecoration.ATTRIBUTE_FID_FEATURE].Value = FID;
            decoration.Geometry = InternalCell.GetOutline(origin, width);
            decorationClass.InsertFeature(ref decoration);
        }

        /// <summary>
        /// Gets the electric features inside the structure.
        /// </summary>
        [NotNull]
        public GeometryFeatureItemCollection<IStructureInternalFeatureItem> GetInternalElectricFeatures()
        {
            var result = new GeometryFeatureItemCollection<IStructureInternalFeatureItem>(Connection);
            foreach (FeatureClass featureClass in ElectricHelper.GetInstance(Connection).GetElectricalFeatureClasses())
            {
                if (!featureClass.Attributes.Contains(ElectricFeature.ATTRIBUTE_FID_EXTERNAL_STRUCTURE))
                {
                    continue;
                }
                foreach (Feature feature in featureClass.GetFeatures(true, new QField(ElectricFeature.ATTRIBUTE_FID_EXTERNAL_STRUCTURE) == FID))
                {
                    if (ElectricFeature.Get(feature) is IStructureInternalFeatureItem item)
                    {
                        result.Add(item);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the outline of the internal cell; null when there is none.
        /// </summary>
        [CanBeNull]
        public StructureDecoration GetInternalStructureDecoration()
        {
            FeatureClass decorationClass = Connection.FeatureClasses[StructureDecoration.FEATURE_CLASS_NAME];
            if (decorationClass == null)
            {
                return null;
            }
            foreach (Feature feature in decorationClass.GetFeatures(true, new QField(StructureDecoration.ATTRIBUTE_FID_FEATURE) == FID))
            {
                return StructureDecoration.Get(feature);
            }
            return null;
        }

        /// <summary>
        /// Gets the geometry features of the internals and of the outline.
        /// </summary>
        [NotNull]
        public FeatureList GetInternalGeomFeatures()
        {
            var result = new FeatureList();
            foreach (IStructureInternalFeatureItem internalFeature in GetInternalElectricFeatures())
            {
                if (internalFeature.GeomFeature != null)
                {
                    result.Add(internalFeature.GeomFeature);
                }
            }
            StructureDecoration decoration = GetInternalStructureDecoration();
            if (decoration != null)
            {
                result.Add(decoration.Feature);
            }
            return result;
        }

        /// <summary>
        /// Deletes the internal features and the outline of the structure.
        /// </summary>
        public void DeleteInternalFeatures()
        {
            foreach (IStructureInternalFeatureItem internalFeature in GetInternalElectricFeatures())
            {
                internalFeature.Delete();
            }
            GetInternalStructureDecoration()?.Delete();
        }

        /// <summary>
        /// Determines whether the internals fit into a cell of the given size.
        /// </summary>
        public bool CanResize(int size)
        {
            if (!HasInternalCell())
            {
                return true;
            }
            double maxX = Hor.Value + size;
            double maxY = Ver.Value + size;
            foreach (IStructureInternalFeatureItem internalFeature in GetInternalElectricFeatures())
            {
                BoundingCube bounds = internalFeature.Geometry?.Bounds;
                if (bounds != null && bounds.IsValid2D && (bounds.MaxX > maxX || bounds.MaxY > maxY))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Moves the devices into the internal cell (made first when there is none), one beside the other
        /// on the cell's middle row after the internals already there.
        /// </summary>
        public void AddDevices([NotNull] ICollection<IDevice> devices)
        {
            if (devices == null)
            {
                throw new ArgumentNullException(nameof(devices));
            }
            CreateInternalCell();

            int width = GetSettings().CellWidth;
            int placed = GetInternalElectricFeatures().Count;
            int slots = Math.Max(placed + devices.Count, 1) + 1;
            double step = (double)width / slots;
            foreach (IDevice device in devices)
            {
                placed++;
                var target = new Point(Hor.Value + step * placed, Ver.Value + width / 2.0);
                device.Geometry = target;
                device.ExternalStructureFID = FID;
                device.Update();
            }
        }

        private static void Translate([NotNull] Geometry geometry, double dx, double dy)
        {
            if (geometry is LineString lineString)
            {
                foreach (LinePoint point in lineString)
                {
                    point.X += dx;
                    point.Y += dy;
                }
            }
            else if (geometry is Point point)
            {
                point.X += dx;
                point.Y += dy;
            }
        }

        #endregion

        #region Active structure and internal documents

        /// <summary>
        /// Gets the structure whose internals are being edited; null when there is none.
        /// </summary>
        [CanBeNull]
        public static StructuralNode GetActiveStructure([NotNull] TBConnection connection)
        {
            if (connection.UserTags.TryGetValue(ActiveStructureUserTagKey, out IStructuralNode structure))
            {
                return structure as StructuralNode;
            }
            return null;
        }

        /// <summary>
        /// Gets the internal documents opened on the connection.
        /// </summary>
        [NotNull]
        internal static IList<StructureInternalDocument> GetStructureInternalDocuments([NotNull] TBConnection connection)
        {
            if (!connection.UserTags.TryGetValue(InternalDocumentsUserTagKey, out List<StructureInternalDocument> documents))
            {
                documents = new List<StructureInternalDocument>();
                connection.UserTags.Add(InternalDocumentsUserTagKey, documents, true);
            }
            documents.RemoveAll(d => d.Closed);
            return documents;
        }

        /// <summary>
        /// Gets the open internal document of the active structure; null when there is none.
        /// </summary>
        [CanBeNull]
        internal static StructureInternalDocument GetActiveInternalDocument([NotNull] TBConnection connection)
        {
            StructuralNode active = GetActiveStructure(connection);
            if (active == null)
            {
                return null;
            }
            return GetStructureInternalDocuments(connection).FirstOrDefault(d => d.Structure.FID == active.FID);
        }

        [Obsolete("Use the method with application.", true)]
        public void OpenInMap([NotNull] MapLogic map)
        {
            throw new NotSupportedException("Use the method with application.");
        }

        /// <summary>
        /// Opens the internal cell in the map: the cell is made when there is none, the structure becomes the
        /// active structure and the map goes to the cell.
        /// </summary>
        public void OpenInMap([NotNull] Application application, [NotNull] MapLogic map)
        {
            OpenInMap(application, map, true);
        }

        /// <summary>
        /// Opens the internal cell in the map; <paramref name="zoom"/> tells whether the map goes to the cell.
        /// </summary>
        public void OpenInMap([NotNull] Application application, [NotNull] MapLogic map, bool zoom)
        {
            if (map == null)
            {
                throw new ArgumentNullException(nameof(map));
            }
            CreateInternalCell();
            Connection.UserTags.Remove(ActiveStructureUserTagKey);
            Connection.UserTags.Add(ActiveStructureUserTagKey, this, true);

            BoundingCube bounds = GetInternalBounds();
            if (zoom && bounds != null)
            {
                map.ZoomGoTo(new Point(bounds.MinX, bounds.MinY), new Point(bounds.MaxX, bounds.MaxY));
            }
        }

        /// <summary>
        /// Closes the internal cell: its documents are closed and it is no longer the active structure.
        /// </summary>
        public void CloseMap([NotNull] MapLogic map)
        {
            foreach (StructureInternalDocument document in GetStructureInternalDocuments(Connection).ToList())
            {
                if (document.Structure.FID == FID)
                {
                    document.Close(true);
                }
            }
            StructuralNode active = GetActiveStructure(Connection);
            if (active != null && active.FID == FID)
            {
                Connection.UserTags.Remove(ActiveStructureUserTagKey);
            }
        }

        #endregion

        #region External structure

        /// <summary>
        /// Gets the structure whose internal cell holds the geometry (all its points); null when there is none.
        /// </summary>
        [CanBeNull]
        public static StructuralNode GetExternalStructure([NotNull] TBConnection connection, [CanBeNull] Geometry geometry)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }
            BoundingCube bounds = geometry?.Bounds;
            if (bounds == null || !bounds.IsValid2D)
            {
                return null;
            }

            StructureInternalSettings settings = StructureInternalSettings.GetInstance(connection, Dependency.AllUsers);
            int width = settings.CellWidth;
            var basePoint = new Point(settings.BaseInternalsHor, settings.BaseInternalsVer);
            foreach (InternalCell cell in InternalCell.GetAllInternalCells(connection, basePoint, width))
            {
                if (bounds.MinX >= cell.Hor && bounds.MaxX <= cell.Hor + width &&
                    bounds.MinY >= cell.Ver && bounds.MaxY <= cell.Ver + width)
                {
                    return Get(connection, cell.FID);
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the structure whose internal cell holds the feature's geometry; null when there is none.
        /// </summary>
        [CanBeNull]
        public static StructuralNode GetExternalStructure([NotNull] TBConnection connection, [CanBeNull] Feature feature)
        {
            if (feature == null)
            {
                return null;
            }
            Geometry geometry = feature.Geometry;
            if (geometry == null && MixedTopologyFeatureItem.IsUtilityFeature(feature, out UtilityFeature utilityFeature) && utilityFeature != null)
            {
                geometry = utilityFeature.GeomFeature?.Geometry;
            }
            return GetExternalStructure(connection, geometry);
        }

        #endregion

        #region Job perimeter

        /// <summary>
        /// Determines whether the selected job has a field sketch perimeter for the structure's class.
        /// </summary>
        public bool CheckJobPerimeterSet()
        {
            return Connection.CheckJobPerimeterSet(GeomFeature?.FeatureClass ?? FeatureClass);
        }

        /// <summary>
        /// Updates the structure unchanged, so that the job perimeter check runs on it again when one is set.
        /// </summary>
        public void JobPerimeterCheckDummyUpdate()
        {
            if (CheckJobPerimeterSet())
            {
                Update();
            }
        }

        /// <summary>
        /// Determines whether the internals may be changed: the structure must be writable.
        /// </summary>
        public bool IsInternalModifiable([CanBeNull] out string message)
        {
            if (!IsDatabaseOperationAllowed(PrivilegeType.Update))
            {
                message = string.Format(Resources.exception_ExternalStructure01NotModifiable, FeatureClass.Caption, FID);
                return false;
            }
            message = null;
            return true;
        }

        #endregion

        #region Cell layout

        /// <summary>
        /// Works out the cell layout from the cells stored: the base is the lowest cell corner, the width the
        /// smallest distance between two cell corners. Values without cells to derive them from stay.
        /// </summary>
        public static void CalculateCellsDefaultValues([NotNull] TBConnection connection, ref int width, ref long hor, ref long ver)
        {
            List<InternalCell> cells = InternalCell.GetAllInternalCells(connection).ToList();
            if (cells.Count == 0)
            {
                return;
            }
            hor = cells.Min(c => c.Hor);
            ver = cells.Min(c => c.Ver);

            long distance = long.MaxValue;
            foreach (long[] values in new[] { cells.Select(c => c.Hor).Distinct().OrderBy(v => v).ToArray(), cells.Select(c => c.Ver).Distinct().OrderBy(v => v).ToArray() })
            {
                for (int i = 1; i < values.Length; i++)
                {
                    distance = Math.Min(distance, values[i] - values[i - 1]);
                }
            }
            if (distance != long.MaxValue && distance <= int.MaxValue)
            {
                width = (int)distance;
            }
        }

        /// <summary>
        /// Lays the cells out again for a new cell width: each cell keeps its place in the grid, its internals
        /// move with it and its outline gets the new size. Throws when the internals of a structure don't fit.
        /// </summary>
        public static void ResizeInternalCells([NotNull] TBConnection connection, int newCellWidth)
        {
            if (newCellWidth <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(newCellWidth));
            }
            StructureInternalSettings settings = StructureInternalSettings.GetInstance(connection, Dependency.AllUsers);
            int oldWidth = settings.CellWidth;
            var basePoint = new Point(settings.BaseInternalsHor, settings.BaseInternalsVer);

            var structures = new List<StructuralNode>();
            foreach (InternalCell cell in InternalCell.GetAllInternalCells(connection, basePoint, oldWidth))
            {
                StructuralNode structure = Get(connection, cell.FID);
                if (structure == null)
                {
                    continue;
                }
                if (!structure.CanResize(newCellWidth))
                {
                    throw new InvalidOperationException(string.Format(Resources.exception_InternalFeature01OutOfArea2345,
                        structure.FeatureClass.Caption, structure.FID, cell.Hor, cell.Ver, cell.Hor + newCellWidth, cell.Ver + newCellWidth));
                }
                structures.Add(structure);
            }

            foreach (StructuralNode structure in structures)
            {
                long index = InternalCell.GetIndex(structure.Hor.Value, structure.Ver.Value, basePoint, oldWidth);
                Point origin = InternalCell.GetOrigin(index, basePoint, newCellWidth);
                double dx = origin.X - structure.Hor.Value;
                double dy = origin.Y - structure.Ver.Value;

                foreach (IStructureInternalFeatureItem internalFeature in structure.GetInternalElectricFeatures())
                {
                    Geometry geometry = internalFeature.Geometry;
                    if (geometry != null)
                    {
                        geometry = (Geometry)geometry.Clone();
                        Translate(geometry, dx, dy);
                        internalFeature.Geometry = geometry;
                        internalFeature.Update();
                    }
                }

                StructureDecoration decoration = structure.GetInternalStructureDecoration();
                if (decoration != null)
                {
                    decoration.Geometry = InternalCell.GetOutline(origin, newCellWidth);
                    decoration.Update();
                }

                structure.Hor = (long)origin.X;
                structure.Ver = (long)origin.Y;
                structure.Update();
            }
        }

        #endregion

        /// <summary>
        /// The internal cell of a structure: the structure's FID and the cell's lower left corner.
        /// </summary>
        public sealed class InternalCell
        {
            /// <summary>Cells per row of the cell grid.</summary>
            private const int CellsPerRow = 100;

            private InternalCell(long fid, long hor, long ver)
            {
                FID = fid;
                Hor = hor;
                Ver = ver;
            }

            /// <summary>The FID of the structure.</summary>
            public long FID { get; }

            /// <summary>The horizontal position of the cell.</summary>
            public long Hor { get; }

            /// <summary>The vertical position of the cell.</summary>
            public long Ver { get; }

            /// <summary>
            /// Gets the cells of all structures that lie on the grid given by the base point and the cell width.
            /// </summary>
            [NotNull]
            public static IEnumerable<InternalCell> GetAllInternalCells([NotNull] TBConnection connection, [NotNull] Point basePoint, int cellWidth)
            {
                if (cellWidth <= 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(cellWidth));
                }
                return GetAllInternalCells(connection).Where(c =>
                    c.Hor >= basePoint.X && c.Ver >= basePoint.Y &&
                    (c.Hor - (long)basePoint.X) % cellWidth == 0 &&
                    (c.Ver - (long)basePoint.Y) % cellWidth == 0).ToList();
            }

            /// <summary>
            /// Gets the cells of all structures that have one.
            /// </summary>
            [NotNull]
            internal static IEnumerable<InternalCell> GetAllInternalCells([NotNull] TBConnection connection)
            {
                if (connection == null)
                {
                    throw new ArgumentNullException(nameof(connection));
                }
                var result = new List<InternalCell>();
                var done = new HashSet<long>();
                foreach (FeatureClass nodeClass in GetStructuralNodeFeatureClasses(connection))
                {
                    FeatureClass featureClass = GetAttributeFeatureClass(nodeClass);
                    if (!done.Add(featureClass.ID) || !CanHaveInternals(featureClass))
                    {
                        continue;
                    }
                    Condition condition = new QField(ATTRIBUTE_HOR).IsNotNull & new QField(ATTRIBUTE_VER).IsNotNull;
                    foreach (Feature feature in featureClass.GetFeatures(false, condition))
                    {
                        result.Add(new InternalCell(feature.FID,
                            feature.Attributes[ATTRIBUTE_HOR].ValueLong,
                            feature.Attributes[ATTRIBUTE_VER].ValueLong));
                    }
                }
                return result;
            }

            /// <summary>The place of a cell corner in the grid (row by row).</summary>
            internal static long GetIndex(long hor, long ver, [NotNull] Point basePoint, int cellWidth)
            {
                long column = (hor - (long)basePoint.X) / cellWidth;
                long row = (ver - (long)basePoint.Y) / cellWidth;
                return row * CellsPerRow + column;
            }

            /// <summary>The cell corner at a place of the grid.</summary>
            [NotNull]
            internal static Point GetOrigin(long index, [NotNull] Point basePoint, int cellWidth)
            {
                return new Point(basePoint.X + (index % CellsPerRow) * cellWidth, basePoint.Y + (index / CellsPerRow) * cellWidth);
            }

            /// <summary>The outline of a cell: a closed square of five points starting at the corner.</summary>
            [NotNull]
            internal static LineString GetOutline([NotNull] Point origin, int cellWidth)
            {
                var outline = new LineString();
                outline.Add(new LinePoint(origin.X, origin.Y));
                outline.Add(new LinePoint(origin.X + cellWidth, origin.Y));
                outline.Add(new LinePoint(origin.X + cellWidth, origin.Y + cellWidth));
                outline.Add(new LinePoint(origin.X, origin.Y + cellWidth));
                outline.Add(new LinePoint(origin.X, origin.Y));
                return outline;
            }
        }

        /// <summary>
        /// A structural node of a class with no item type of its own (custom structures, manholes).
        /// </summary>
        public class UnknownStructuralNode : StructuralNode
        {
            protected UnknownStructuralNode([NotNull] Feature feature)
                : base(feature)
            {
            }

            protected UnknownStructuralNode([NotNull] Feature feature, [NotNull] LogicalTopology topology)
                : base(feature, topology)
            {
            }

            protected UnknownStructuralNode([NotNull] UtilityFeature utilityFeature)
                : base(utilityFeature)
            {
            }

            protected override bool IsValidFeatureClass([CanBeNull] FeatureClass featureClass)
            {
                if (featureClass == null)
                {
                    return false;
                }
                FeatureClass attrFeatureClass = GetAttributeFeatureClass(featureClass);
                return GetStructuralNodeFeatureClasses(featureClass.Connection).Any(c => c.ID == featureClass.ID || c.ID == attrFeatureClass.ID);
            }

            /// <summary>
            /// Gets the structural node of the feature; null for a feature that is no structural node.
            /// </summary>
            [CanBeNull]
            public new static StructuralNode Get([CanBeNull] Feature feature)
            {
                if (!IsValidFeature(feature))
                {
                    return null;
                }
                if (IsUtilityFeature(feature, out UtilityFeature utilityFeature) && utilityFeature != null)
                {
                    return new UnknownStructuralNode(utilityFeature);
                }
                return new UnknownStructuralNode(feature);
            }

            /// <summary>
            /// Creates a new, not yet inserted structure of the feature class.
            /// </summary>
            [NotNull]
            public static StructuralNode CreateNew([NotNull] TBConnection connection, [NotNull] string featureClassName)
            {
                if (connection == null)
                {
                    throw new ArgumentNullException(nameof(connection));
                }
                if (string.IsNullOrEmpty(featureClassName))
                {
                    throw new ArgumentNullException(nameof(featureClassName));
                }
                FeatureClass featureClass = connection.FeatureClasses.Get(featureClassName);
                if (featureClass.IsAttributeTable)
                {
                    var utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(featureClass);
                    return new UnknownStructuralNode((UtilityFeature)utilityFeatureClass.Create());
                }
                return new UnknownStructuralNode(featureClass.CreateFeature(), (LogicalTopology)GetTopology(connection));
            }
        }
    }
}
