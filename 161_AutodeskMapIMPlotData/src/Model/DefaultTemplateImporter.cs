using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.ImportExport.Exceptions;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Plot.Data.ImportExport;
using Autodesk.Map.IM.Templates;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;
using UnitConversion = Autodesk.Map.IM.Data.UnitSupport;

#pragma warning disable 1591

namespace Autodesk.Map.IM.Plot.Data.Model
{
    /// <summary>
    /// Installs the embedded default plot template during a structure update. It picks the resource
    /// by database type, converts orientation and length units, and moves the template so its paper
    /// area sits inside the CRS area of use. If the paper area does not fit, the import is skipped
    /// quietly.
    /// </summary>
    public class DefaultTemplateImporter
    {
        #region private fields

        /// <summary>
        /// Plot template stream location
        /// </summary>
        private const string PlotTemplateResource = "Autodesk.Map.IM.Plot.Data.Properties.A4_Landscape_PlotTemplate.tbplx";
        /// <summary>
        /// This is the SQL Server variant of the same template. The choice between the two
        /// resources is made in ImportTemplate by comparing DatabaseType.
        /// </summary>
        private const string PlotTemplateResourceSqlServer = "Autodesk.Map.IM.Plot.Data.Properties.A4_Landscape_PlotTemplate_SQLServer.tbplx";

        /// <summary>
        /// Plot SRID Areas location
        /// </summary>
        private const string PlotSridAreasResouce = "Autodesk.Map.IM.Plot.Data.Model.SridAreas.xml";

        /// <summary>
        /// The length unit of the target document
        /// </summary>
        private UnitConversion.MeasuringUnit targetDocLengthUnit;

        /// <summary>
        /// The orientation unit of the target document
        /// </summary>
        private UnitConversion.MeasuringUnit targetDocOrientationUnit;

        /// <summary>
        /// The length unit defined in the file being imported
        /// </summary>
        private UnitConversion.MeasuringUnit xmlLengthUnit;

        /// <summary>
        /// The orientation unit defined in the file being imported
        /// </summary>
        private UnitConversion.MeasuringUnit xmlOrientationUnit;

        /// <summary>
        /// True if orientation should be converted due to difference between the orientation units of the
        /// importing file and the target document
        /// </summary>
        private bool convertOrientation;

        /// <summary>
        /// Indicates whether input geometries from the XML file should be transformed.
        /// A null-value, e.g when this is still null, means that this has not yet been determined.
        /// </summary>
        /// <remarks>When the mapimport is done, this field will be set to a value that is not null</remarks>
        private bool? transformPlot;

        /// <summary>
        /// The transformation to be used for the plot, if transformPlot is set to true
        /// </summary>
        /// <remarks>If this property is null, then no transformation needs to be done, usually this means that
        /// the transformation is also an IdentityTransformation</remarks>
        private GeometryTransformation plotTransformation;

        private readonly TBConnection connection;

        private readonly DocumentStructure structure;

        #endregion

        #region constructor

        /// <summary>
        /// Neither argument is null-checked here. Both are dereferenced during ImportTemplate.
        /// </summary>
        public DefaultTemplateImporter(TBConnection connection, DocumentStructure structure)
        {
            this.connection = connection;
            this.structure = structure;
        }

        #endregion

        #region public methods

        public virtual void ImportTemplate()
        {
            Stream resource = null;
            // Only "Oracle" and "SQL Server" are recognised, ignoring case. Any other database
            // type leaves resource null and ends in the not-found exception below.
            if (string.Equals("Oracle", connection.Identifier.DatabaseType, StringComparison.OrdinalIgnoreCase))
            {
                resource = VersionUtils.ReadEmbeddedFileStream(PlotTemplateResource);
            }
            else if (string.Equals("SQL Server", connection.Identifier.DatabaseType, StringComparison.OrdinalIgnoreCase))
            {
                resource = VersionUtils.ReadEmbeddedFileStream(PlotTemplateResourceSqlServer);
            }

            // This throw happens before the try block, so the finally that closes the stream never
            // sees a null resource.
            if (resource == null)
            {
                throw new StructureUpdateException(Properties.Resources.error_PlotDefaultTemplateNotFoundInAssembly);
            }

            try
            {
                var plotConnection = PlotConnectionFactory.Instance.CreateDetachedConnection(connection);
                var importer = new XmlPlotLibraryImporter(plotConnection);
                // The units must be read before the handlers are wired. PrepareForImportStart
                // reads importer.RootNode, which ReadIn populates.
                importer.ReadIn(resource, false);
                PrepareForImportStart(importer);

                var plotLibraryRoot = plotConnection.Library.Root;
                var templateGroupName = Properties.Resources.text_defaultJalranixPlotGroupName;
                // The group is reused if it already exists, so a repeated update does not create a
                // second group with the same name.
                var templateGroup = plotLibraryRoot.GetChildGroup(templateGroupName) ?? plotLibraryRoot.CreateChildGroup(templateGroupName);

                ICollection<IPlotLibraryItem> importedTemplateList;
                importer.ImportAll(templateGroup, false, out importedTemplateList);
                // An empty result is reported as skipped rather than as an error.
                if (importedTemplateList.Count == 0)
                {
                    this.structure.SendUpdateInfoMessage(Properties.Resources.MsgSkippingImportOfDefaultTemplate);
                }
                else
                {
                    this.structure.SendUpdateInfoMessage(Properties.Resources.MsgImportOfDefaultTemplateDone(Properties.Resources.text_defaultJalranixPlotGroupName));
                }
                return;
            }
            catch (TemplateImportSkippedException)
            {
                //import has been skipped, so we do nothing, not even notify the user
                return;
            }
            catch (Autodesk.Map.IM.Exception.DbException.InvalidSpatialIndexException invalidSpatialIndexException)
            {
                var tableName = invalidSpatialIndexException.TableName;
                if (!string.IsNullOrEmpty(tableName))
                {
                    throw new StructureUpdateException(Properties.Resources.error_InvalidSpatialIndexCouldNotImportTemplate(tableName), invalidSpatialIndexException);
                }
                else
                {
                    throw new StructureUpdateException(Properties.Resources.error_InvalidSpatialIndexCouldNotImportTemplateNoTableName, invalidSpatialIndexException);
                }
            }
            catch (Autodesk.Map.IM.Exception.DbException.MissingSpatialIndexException missingSpatialIndexException)
            {
                var tableName = missingSpatialIndexException.TableName;
                if (!string.IsNullOrEmpty(tableName))
                {
                    throw new StructureUpdateException(Properties.Resources.error_MissingSpatialIndexCouldNotImportTemplate(tableName), missingSpatialIndexException);
                }
                else
                {
                    throw new StructureUpdateException(Properties.Resources.error_MissingSpatialIndexCouldNotImportTemplateNoTableName, missingSpatialIndexException);
                }
            }
            catch (System.Exception exception)
            {
                // Generic failures go through the plot handler chain with DirectOutput off. Errors
                // are collected instead of displayed, and then rethrown as a single
                // StructureUpdateException.
                var handler = (PlotDataExceptionHandler)PlotDataExceptionHandler.GetHandler(true);
                var importExportHandler = new ImportExportExceptionHandler((Autodesk.Map.IM.Forms.Application)null, false);
                handler.AddToHandlerChain(importExportHandler);
                handler.DirectOutput = false;
                if (handler.Handle(exception))
                {
                    StringBuilder errors = new StringBuilder();
                    IEnumerator<string> errEnumerator = handler.Errors.GetEnumerator();
                    while (errEnumerator.MoveNext())
                    {
                        errors.AppendLine(Properties.Resources.text_errorMessageListPattern(errEnumerator.Current));
                    }

                    throw new StructureUpdateException(Properties.Resources.error_PlotTemplateNotImportedImportExportError(errors));
                }
                throw new StructureUpdateException(Properties.Resources.error_DefaultPlotTemplateImportFailed, exception);
            } finally
            {
                // The stream is closed on every path, including a skip and every rethrow.
                resource.Close();
            }
        }

        /// <summary>
        /// Called before the import of the template is started
        /// </summary>
        protected void PrepareForImportStart([NotNull] XmlPlotLibraryImporter importer)
        {
            // Both target units come from the connection. A unit missing from the file, or set to
            // MUNone, falls back to the target unit, which means no conversion is done.
            this.targetDocLengthUnit = this.connection.GetUnit(UnitConversion.MeasuringUnitType.Length);
            this.targetDocOrientationUnit = this.connection.GetUnit(UnitConversion.MeasuringUnitType.Orientation);
            IndustryModelPlots root = importer.RootNode;
            UnitConversion.MeasuringUnit unit;
            if (root.Units.TryGetValue(UnitConversion.MeasuringUnitType.Length, out unit) && unit != UnitConversion.MeasuringUnit.MUNone)
            {
                this.xmlLengthUnit = unit;
            }
            else
            {
                this.xmlLengthUnit = this.targetDocLengthUnit;
            }
            UnitConversion.MeasuringUnit orUnit;
            if (root.Units.TryGetValue(UnitConversion.MeasuringUnitType.Orientation, out orUnit) && orUnit != UnitConversion.MeasuringUnit.MUNone)
            {
                this.xmlOrientationUnit = orUnit;
            }
            else
            {
                this.xmlOrientationUnit = this.targetDocOrientationUnit;
            }

            // Orientation is converted only when the units differ. For example, converting degrees
            // to radians would turn 90 into about 1.5708.
            this.convertOrientation = !this.xmlOrientationUnit.Equals(this.targetDocOrientationUnit);

            importer.RowNodeImporting += this.HandleRowNodeImporting;
            importer.FeatureInserting += this.HandleFeatureInserting;
        }

        /// <summary>
        /// These cells are dropped from every source row before import, so they take their database
        /// defaults instead of values in an unknown unit.
        /// </summary>
        private void HandleRowNodeImporting(object sender, RowNodeImportingEventArgs e)
        {
            RowNode srcRowNode = e.SourceRowNode;
            CellNode cell;
            // as of now, the LENGTH attribute in the PLT_PLOT table is not defined as MEASURABLE, so we'll just
            // remove it from the source, since we cannot be sure about its unit
            if (srcRowNode.Cells.TryGetByName("LENGTH", out cell))
            {
                srcRowNode.Cells.Remove(cell);
            }

            if (srcRowNode.Cells.TryGetByName("Z", out cell))
            {
                srcRowNode.Cells.Remove(cell);
            }
        }

        private void HandleFeatureInserting(object sender, FeatureInsertingEventArgs e)
        {
            Feature newPlotFeature = e.InsertingFeature;
            // Only a finite, non-null double ORIENTATION is converted. NaN, infinity and other
            // types pass through unchanged.
            if (this.convertOrientation)
            {
                Attribute newAttr = newPlotFeature.Attributes["ORIENTATION"];
                if (newAttr != null && !newAttr.IsDBNull && (DataType.Double == newAttr.Type))
                {
                    double orientation = newAttr.ValueDouble;
                    if (!(double.IsNaN(orientation) || double.IsInfinity(orientation)))
                    {
                        double convertedOrientation = UnitConversion.Conversion.FromUnitToUnit(orientation, this.xmlOrientationUnit, this.targetDocOrientationUnit);
                        newAttr.Value = convertedOrientation;
                    }
                }
            }

            //find out whether we need to transform the geometries (PLT_PLOT might need this)
            if (!this.transformPlot.HasValue)
            {
                FeatureClass featureClass = newPlotFeature.FeatureClass;
                if (!featureClass.Equals(connection.GetPlotFeatureClass("PLT_PLOT")))
                {
                    throw new StructureUpdateException(Properties.Resources.error_TemplateNotValidImportAborted);
                }

                // plot class
                bool success = this.InitializePlotTransformation(newPlotFeature);

                if (!success)
                {
                    throw new TemplateImportSkippedException("Importing the default Plot template has been skipped");
                }

                // A null plotTransformation means identity. In that case geometries are left
                // untouched and Transform is never called on null.
                this.transformPlot = (plotTransformation != null);
            }

            if (this.transformPlot.Value)
            {
                var geometry = newPlotFeature.Geometry;
                if (null != geometry)
                {
                    geometry = this.plotTransformation.Transform(geometry);
                    newPlotFeature.Geometry = geometry;
                }
            }
        }

        /// <summary>
        /// Initializes <see cref="plotTransformation"/> based on the plot insertion point and the
        /// envelope of the plot.
        /// </summary>
        /// <remarks>Returns false if the default extents cannot accommodate the default paper size.</remarks>
        private bool InitializePlotTransformation([NotNull] Feature newPlotFeature)
        {
            Point plotInsertionPoint;
            Scale plotScale;
            double paperModelWidth, paperModelHeight;
            ReadPlotDefaultData(newPlotFeature, out plotInsertionPoint, out plotScale, out paperModelWidth, out paperModelHeight);
            // This is the paper extent in model units, anchored at the insertion point as the
            // lower-left corner. For example, a 297×210 mm sheet at 1:1000 in metres spans 297×210
            // m.
            double maxX = plotInsertionPoint.X + paperModelWidth;
            double maxY = plotInsertionPoint.Y + paperModelHeight;
            BoundingCube bc = new BoundingCube(plotInsertionPoint.X, plotInsertionPoint.Y, maxX, maxY);
            BoundingCube validExtents = GetValidExtents();

            //create a poylgon that has the size and lower left corner position of the paper (maximum) area
            Polygon paperArea = new Polygon
                {
                    new LinePoint(plotInsertionPoint.X, plotInsertionPoint.Y),
                    new LinePoint(maxX, plotInsertionPoint.Y),
                    new LinePoint(maxX, maxY),
                    new LinePoint(plotInsertionPoint.X, maxY),
                    new LinePoint(plotInsertionPoint.X, plotInsertionPoint.Y)
                };

            //calculate transformation if we need one, which moves the centers of the paperBc and the validExtents
            //together, so the paper area covers as much space as possible, the moving vector might be NullVector though
            Vector2D moveVector = new Vector2D(bc.CenterPoint.ToPoint2D(), validExtents.CenterPoint.ToPoint2D());
            // The move vector points from the paper centre to the valid-extent centre. Centring
            // maximises the margin on every side before the containment test.
            bool doNeedTransformation = !moveVector.IsNullVector;
            if (doNeedTransformation)
            {
                paperArea = GeometryTransformation.Move(moveVector).Transform(paperArea);
            }

            //finally check whether the default extents of the document are covering the transformed paper area
            Predicate<Geometry> extentsEncompassPaperArea = validExtents.Contains2DPredicate(this.connection.DefaultSpatialTolerance);
            // The test uses the connection's spatial tolerance, so edges that touch within that
            // tolerance still count as inside.
            if (!extentsEncompassPaperArea(paperArea))
            {
                this.structure.SendUpdateInfoMessage(Properties.Resources.MsgSkippingImportOfTemplateExtentsTooNarrow);
                return false;
            }

            //if the thing above was cool, we can go on constructing the plot transformation...
            //translation available?
            AffineTransformation combinedTransformation = null;
            if (doNeedTransformation)
            {
                combinedTransformation = AffineTransformation.CreateTranslation(moveVector);
            }

            //potential scaling?
            AffineTransformation scale = null;
            // This is the factor from the file's length unit to the document's length unit. For
            // example, millimetres to metres gives 0.001, and a factor of 1 skips scaling.
            double unitFactor = UnitConversion.Conversion.FromUnitToUnit(1, this.xmlLengthUnit, this.targetDocLengthUnit);
            if (1 != unitFactor)
            {
                // Scaling is done about the original insertion point, and only then is the
                // translation combined in. The move vector was computed in target units, so
                // reversing this order would scale the translation as well.
                var scaleTransform = GeometryTransformation.Scale(plotInsertionPoint, unitFactor);
                AffineTransformation tmpScale = scaleTransform.AffineTransformation;
                if (combinedTransformation != null)
                {
                    tmpScale.CombineWith(combinedTransformation);
                }

                scale = tmpScale;
            }
            else
            {
                scale = combinedTransformation;
            }

            // A combined identity becomes null, so transformPlot ends up false and no geometry is
            // rewritten.
            this.plotTransformation = ((scale == null) || scale.IsIdentity) ? null : new GeometryTransformation(scale);
            return true;
        }

        /// <summary>
        /// Calculates valid extents to import the template into, based on settings of the document being imported into
        /// and CS Extents found in embedded resources
        /// </summary>
        [NotNull]
        private BoundingCube GetValidExtents()
        {
            // The document's default extents are the fallback whenever there is no CRS, or when
            // the SRID is missing from the area-of-use resource.
            BoundingCube validExtents = new BoundingCube(this.connection.DefaultMinX, this.connection.DefaultMinY, this.connection.DefaultMaxX, this.connection.DefaultMaxY);

            ICsDescription cs = this.connection.DefaultCoordinateSystem;
            if (cs == null)
            {
                this.structure.SendUpdateInfoMessage(Properties.Resources.MsgNoCsSetUsingDefaultSpatialExtentsForTemplateImport);
                return validExtents;
            }

            long srid = cs.Id;

            CsArea csArea;
            CsInfo csInfo = ReadCsAreaInformation();
            if (!csInfo.TryGetBySrid(srid, out csArea))
            {
                string csName = cs.Name;
                if (string.IsNullOrEmpty(csName))
                {
                    csName = srid.ToString();
                }
                this.structure.SendUpdateInfoMessage(Properties.Resources.MsgAreaOfUseInformationNotFoundForCs(csName));
                return validExtents;
            }

            // The BoundingCube argument order is minX, minY, maxX, maxY, so easting maps to X and
            // northing maps to Y.
            return new BoundingCube(csArea.MinEasting, csArea.MinNorthing, csArea.MaxEasting, csArea.MaxNorthing);
        }

        /// <summary>
        /// Walking all SRID areas from embedded resources
        /// </summary>
        /// <returns>List of CsArea Entries</returns>
        private CsInfo ReadCsAreaInformation()
        {
            Stream resource = VersionUtils.ReadEmbeddedFileStream(PlotSridAreasResouce);
            if (resource == null)
            {
                throw new StructureUpdateException(Properties.Resources.error_AreaOfUseResourceNotFound);
            }
            try
            {
                // The embedded XML is parsed on every call, with no caching. It is called once per
                // import, from the first-feature initialisation.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(CsInfo), new Type[] { typeof(CsArea) });
                return (CsInfo)xmlSerializer.Deserialize(resource);
            }
            finally
            {
                resource.Close();
            }
        }

        /// <summary>
        /// Reads the scale, the insertion point and the paper size in model units from the plot feature.
        /// </summary>
        private void ReadPlotDefaultData([NotNull] Feature newPlotFeature, out Point plotInsertionPoint, out Scale plotScale, out double paperModelWidth, out double paperModelHeight)
        {
            double scaleNumerator = newPlotFeature.GetPlotAttribute("SCALE_NUMERATOR", true).ValueDouble;
            double scaleDenominator = newPlotFeature.GetPlotAttribute("SCALE_DENOMINATOR", true).ValueDouble;

            // scale has to be set
            if (Double.IsNaN(scaleNumerator) || Double.IsInfinity(scaleNumerator) || scaleNumerator <= 0 ||
                Double.IsNaN(scaleDenominator) || Double.IsInfinity(scaleDenominator) || scaleDenominator <= 0)
            {
                throw new StructureUpdateException(Properties.Resources.error_TemplateNotValidImportAborted);
            }

            // The plot geometry must be a point. It is used as the insertion point and as the
            // lower-left corner of the paper.
            plotInsertionPoint = newPlotFeature.Geometry as Point;
            if (null == plotInsertionPoint)
            {
                throw new StructureUpdateException(Properties.Resources.error_TemplateNotValidImportAborted);
            }

            double paperWidth = newPlotFeature.GetPlotAttribute("PAPER_WIDTH", true).ValueDouble;
            double paperHeight = newPlotFeature.GetPlotAttribute("PAPER_HEIGHT", true).ValueDouble;
            if (Double.IsNaN(paperWidth) || Double.IsInfinity(paperWidth) || paperWidth <= 0 || Double.IsNaN(paperHeight) || Double.IsInfinity(paperHeight) || paperHeight <= 0)
            {
                throw new StructureUpdateException(Properties.Resources.error_TemplateNotValidImportAborted);
            }

            plotScale = new Scale(scaleNumerator, scaleDenominator);
            UnitConversion.MeasuringUnit targetLengthUnit = this.connection.GetUnit(UnitConversion.MeasuringUnitType.Length);
            // Paper sizes are read as millimetres and scaled into the document's length unit.
            paperModelWidth = plotScale.GetModelLength(paperWidth, UnitConversion.MeasuringUnit.MUMillimeter, targetLengthUnit);
            paperModelHeight = plotScale.GetModelLength(paperHeight, UnitConversion.MeasuringUnit.MUMillimeter, targetLengthUnit);
        }

        /// <summary>
        /// Internal exception that is thrown and caught if the template is not imported because the
        /// default extents cannot accommodate the paper area.
        /// </summary>
        private class TemplateImportSkippedException : System.Exception
        {
            /// <summary>
            /// This exception is private to the class, so only ImportTemplate can catch it. It
            /// marks a deliberate silent skip rather than a failure.
            /// </summary>
            public TemplateImportSkippedException([NotNull] string message)
                : base(message)
            {
            }
        }

        #endregion
    }
}
