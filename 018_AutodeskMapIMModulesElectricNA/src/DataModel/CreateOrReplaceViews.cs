/*
 * Registers the electric module's database views as rows in the TB_DICTIONARY table, and builds
 * the SQL view that unions the electric element tables. CreateOrUpdate acts only on documents
 * older than Version40002. For those, it passes either an existing feature class or a feature
 * class built in memory to AddFeatureClassForView, which copies that parent's settings into a new
 * dictionary row. It then resets the connection's feature class collection. CreateOrReplaceView
 * and CreateOrUpdateElectricElementsView write SQL views directly, and both report failures as
 * StructureUpdateException.
 */
using System;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Modules.ElectricNA.Tracing;
using Autodesk.Map.IM.Update;
using Resources = Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources;
#pragma warning disable 618

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    internal static class CreateOrReplaceViews
    {
        /// <summary>
        /// Names of the views. AddFeatureClassForView stores each one as F_CLASS_NAME, and the same
        /// name is checked first to avoid inserting a second row.
        /// </summary>
        internal const string EL_V_CS_DECORATION_L = "EL_V_CS_DECORATION_L";
        internal const string EL_V_CS_DECORATION = "EL_V_CS_DECORATION";
        internal const string EL_V_CS_DUCT = "EL_V_CS_DUCT";
        internal const string EL_V_CS_CONDUCTOR = "EL_V_CS_CONDUCTOR";
        internal const string EL_V_SNAPPOINT = "EL_V_SNAPPOINT";
        internal const string EL_V_ELECTRIC_ELEMENTS = "EL_V_ELECTRIC_ELEMENTS";
        internal const string EL_V_ELECTRIC_ELEMENTS_CIRCUIT = "EL_V_ELECTRIC_ELEMENTS_CIRCUIT";
        internal const string EL_V_ELECTRIC_ELEMENTS_VOLTAGE = "EL_V_ELECTRIC_ELEMENTS_VOLTAGE";
        internal const string EL_V_ELECTRIC_ELEM_NON_CONN = "EL_V_ELECTRIC_ELEM_NON_CONN";
        /// <summary>
        /// Sequence that supplies the F_CLASS_ID of each inserted dictionary row.
        /// </summary>
        internal const string DICTIONARY_SEQUENCE_NAME = "TB_DICTIONARY_S";

        /// <summary>
        /// Adds the dictionary rows for all view names in a fixed order. A null updater throws
        /// before any work is done.
        /// </summary>
        internal static void CreateOrUpdate(DocumentStructureUpdateVersionBase updater)
        {
            if (updater == null)
            {
                throw new ArgumentNullException("updater");
            }

            FeatureClass fc = null;

            var version40002 = new Version40002();
            // The whole block is skipped once the document reaches Version40002. The comparison is
            // done on the updater objects themselves through CompareTo, and a result of zero or
            // more counts as reached.
            if (!DocumentHasMinimumVersion(updater, version40002))
            {
                // The existing feature class is used only as a template: its caption, type, topic,
                // extents, tolerance, dimension, coordinate system and orientation are copied into
                // the view's row.
                fc = updater.TBConnection.FeatureClasses.Get("EL_CS_DECORATION_L");
                AddFeatureClassForView(updater, EL_V_CS_DECORATION_L, fc);

                fc = updater.TBConnection.FeatureClasses.Get("EL_CS_DECORATION");
                AddFeatureClassForView(updater, EL_V_CS_DECORATION, fc);

                // The duct, conductor and snap point views are added only when the document is at
                // least 2.0.11. So a 2.0.10 document gets just the two decoration views plus the
                // four element views below.
                var version20011 = new VersionNumber(2, 0, 11);
                if (DocumentHasMinimumVersion(updater, version20011))
                {
                    fc = updater.TBConnection.FeatureClasses.Get("EL_CS_DUCT");
                    AddFeatureClassForView(updater, EL_V_CS_DUCT, fc);
                }

                if (DocumentHasMinimumVersion(updater, version20011))
                {
                    fc = updater.TBConnection.FeatureClasses.Get("EL_CS_CONDUCTOR");
                    AddFeatureClassForView(updater, EL_V_CS_CONDUCTOR, fc);
                }

                if (DocumentHasMinimumVersion(updater, version20011))
                {
                    fc = updater.TBConnection.FeatureClasses.Get("EL_SNAPPOINT");
                    AddFeatureClassForView(updater, EL_V_SNAPPOINT, fc);
                }

                // Create View for ElectricElements    
                fc = new FeatureClass( // don't add to the extents so we avoid spatial / non spatial differences
                    updater.TBConnection,
                    "FOO",
                    Resources.ElectricElementsView,
                    FeatureClassType.Collection,
                    updater.TBConnection.Topics["COMPLEX"],
                    updater.TBConnection.DefaultDimension,
                    updater.TBConnection.DefaultSpatialTolerance,
                    updater.TBConnection.DefaultCoordinateSystem,
                    "anyinteract",
                    updater.TBConnection.DefaultMinX,
                    updater.TBConnection.DefaultMaxX,
                    updater.TBConnection.DefaultMinY,
                    updater.TBConnection.DefaultMaxY,
                    updater.TBConnection.DefaultMinZ,
                    updater.TBConnection.DefaultMaxZ)
                {
                    ReadOnly = true,
                    TableDoesNotExist = true,
                    UserDefinedOrientation = false
                };

                // This parent is built in memory rather than fetched. AddFeatureClassForView
                // therefore writes a null PARENT_F_CLASS_ID unless the connection's collection
                // contains this object. The row's caption is formed from the ElectricElementsView
                // resource, its type is Collection, and its spatial mask is "anyinteract".
                AddFeatureClassForView(updater, EL_V_ELECTRIC_ELEMENTS, fc);

                // Create View for EL_V_ELECTRIC_ELEMENTS_CIRCUIT    
                fc = new FeatureClass( // don't add to the extents so we avoid spatial / non spatial differences
                    updater.TBConnection,
                    "FOO",
                    Resources.ElectricElementsCircuitView,
                    FeatureClassType.Collection,
                    updater.TBConnection.Topics["COMPLEX"],
                    updater.TBConnection.DefaultDimension,
                    updater.TBConnection.DefaultSpatialTolerance,
                    updater.TBConnection.DefaultCoordinateSystem,
                    "anyinteract",
                    updater.TBConnection.DefaultMinX,
                    updater.TBConnection.DefaultMaxX,
                    updater.TBConnection.DefaultMinY,
                    updater.TBConnection.DefaultMaxY,
                    updater.TBConnection.DefaultMinZ,
                    updater.TBConnection.DefaultMaxZ)
                {
                    ReadOnly = true,
                    TableDoesNotExist = true,
                    UserDefinedOrientation = false
                };

                // Same in-memory parent pattern as the previous view; only the caption resource
                // differs.
                AddFeatureClassForView(updater, EL_V_ELECTRIC_ELEMENTS_CIRCUIT, fc);

                // Create View for EL_V_ELECTRIC_ELEMENTS_VOLTAGE    
                fc = new FeatureClass(// don't add to the extents so we avoid spatial / non spatial differences
                    updater.TBConnection,
                    "FOO",
                    Resources.ElectricElementsVoltageView,
                    FeatureClassType.Collection,
                    updater.TBConnection.Topics["COMPLEX"],
                    updater.TBConnection.DefaultDimension,
                    updater.TBConnection.DefaultSpatialTolerance,
                    updater.TBConnection.DefaultCoordinateSystem,
                    "anyinteract",
                    updater.TBConnection.DefaultMinX,
                    updater.TBConnection.DefaultMaxX,
                    updater.TBConnection.DefaultMinY,
                    updater.TBConnection.DefaultMaxY,
                    updater.TBConnection.DefaultMinZ,
                    updater.TBConnection.DefaultMaxZ)
                {
                    ReadOnly = true,
                    TableDoesNotExist = true,
                    UserDefinedOrientation = false
                };

                // Same pattern again, with the caption taken from the voltage view resource.
                AddFeatureClassForView(updater, EL_V_ELECTRIC_ELEMENTS_VOLTAGE, fc);

                // Create View for EL_V_ELECTRIC_ELEM_NON_CONN   
                fc = new FeatureClass(// don't add to the extents so we avoid spatial / non spatial differences
                    updater.TBConnection,
                    "FOO",
                    Resources.ElectricElementsNonConnView,
                    FeatureClassType.Collection,
                    updater.TBConnection.Topics["COMPLEX"],
                    updater.TBConnection.DefaultDimension,
                    updater.TBConnection.DefaultSpatialTolerance,
                    updater.TBConnection.DefaultCoordinateSystem,
                    "anyinteract",
                    updater.TBConnection.DefaultMinX,
                    updater.TBConnection.DefaultMaxX,
                    updater.TBConnection.DefaultMinY,
                    updater.TBConnection.DefaultMaxY,
                    updater.TBConnection.DefaultMinZ,
                    updater.TBConnection.DefaultMaxZ)
                {
                    ReadOnly = true,
                    TableDoesNotExist = true,
                    UserDefinedOrientation = false
                };

                // Last dictionary row written by the version-gated block.
                AddFeatureClassForView(updater, EL_V_ELECTRIC_ELEM_NON_CONN, fc);
            }

            // clear all featureclasses to prevent, we use some new and existing classes in one document structure
            updater.TBConnection.FeatureClasses.Reset();

        }

        /// <summary>
        /// Compares the document's updater version with another updater version; equal counts as
        /// having the minimum.
        /// </summary>
        private static bool DocumentHasMinimumVersion(DocumentStructureUpdateVersionBase currentVersion,
                                                      DocumentStructureUpdateVersionBase minimumVersion)
        {
            return currentVersion.CompareTo(minimumVersion) >= 0;
        }

        /// <summary>
        /// Compares the document's Version with a plain version number. For example, a document at
        /// 2.0.11 checked against 2.0.11 gives CompareTo 0, so the result is true.
        /// </summary>
        private static bool DocumentHasMinimumVersion(DocumentStructureUpdateVersionBase currentVersion,
                                                      VersionNumber minimumVersion)
        {
            return currentVersion.Version.CompareTo(minimumVersion) >= 0;
        }

        /// <summary>
        ///     Try to create the view using CreateOrReplace
        ///     Theoretically, this should never fail because we use CreateOrReplace
        ///     if we get an exception, it will bubble up and we will receive a detailed exception about why this failed
        /// </summary>
        /// <param name="updater"> The structure updater </param>
        /// <param name="viewName"> the name of the view </param>
        /// <param name="sql"> the sql for creating the view, SELECT ... </param>
        internal static void CreateOrReplaceView(DocumentStructureUpdateVersionBase updater,
                                                 string viewName,
                                                 string sql)
        {
            // The view name and select text are inserted as literal text. For example, name V and
            // sql "SELECT 1 FROM T" give "CREATE OR REPLACE VIEW V AS SELECT 1 FROM T".
            var sqlCreateOrReplaceView = string.Format("CREATE OR REPLACE VIEW {0} AS {1}", viewName, sql);
            using (var command = new Data.Provider.Command(sqlCreateOrReplaceView, updater.TBConnection))
            {
                try
                {
                    command.ExecuteNonQuery();
                    // The information message is sent only after the statement succeeds.
                    updater.SendUpdateInfoMessage(UpdateMessageType.Information, string.Format(Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.UpdateMessageViewCreated, viewName));
                }
                catch (System.Exception ex)
                {
                    // A StructureUpdateException is rethrown unchanged so it is not wrapped twice.
                    // Any other exception is wrapped with the view name in the message and kept as
                    // the inner exception.
                    if (ex is StructureUpdateException)
                    {
                        throw;
                    }

                    throw new StructureUpdateException(string.Format(Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.UpdateMessageViewCreationFailed, viewName), ex);
                }
            }
        }

        /// <summary>
        /// Inserts one TB_DICTIONARY row describing viewName, with its settings taken from
        /// parentFc.
        /// </summary>
        internal static void AddFeatureClassForView(DocumentStructureUpdateVersionBase updater, string viewName, FeatureClass parentFc)
        {
            // If a feature class with this name is already known, the method returns before
            // reading the sequence. Repeated calls therefore neither consume keys nor insert
            // duplicate rows.
            if (updater.TBConnection.FeatureClasses.Contains(viewName))
            {
                return;
            }

            // get the new pimary key
            var structureSupport = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(updater.TBConnection).CreateStructureSupport(updater.TBConnection);
            // The key is read and incremented before the insert is built, so every row that is
            // inserted gets a fresh value.
            var primaryKey = structureSupport.GetSequenceValueAndIncrement(DICTIONARY_SEQUENCE_NAME);

            // Parameters are bound by the names after the colons, so the order of Add calls below
            // need not match the column list.
            var insertString =
                "INSERT INTO TB_DICTIONARY (F_CLASS_ID, F_CLASS_NAME, CAPTION, F_CLASS_TYPE, READ_ONLY, ACTIVE,\r\n" +
                "TABLE_DOES_NOT_EXIST, TOPIC_ID, PARENT_F_CLASS_ID, SPATIAL_RELATE,\r\n" +
                "MIN_X, MIN_Y, MAX_X, MAX_Y, MIN_Z, MAX_Z, TOLERANCE,\r\n" +
                "DIMENSION, SRID, USER_DEFINED_ORIENTATION)\r\n" +
                "VALUES( :primaryKey, :fClassName, :caption, :fClassType, :readonly, :active,\r\n" +
                ":tableDoesNotExist, :topicId, :parentFClassId, :spatialRelate,\r\n" +
                ":minX, :minY, :maxX, :maxY, :minZ, :maxZ, :tolerance,\r\n" +
                ":dimension, :srid, :userDefinedOrientation)";

            using (var command = new Data.Provider.Command(insertString, updater.TBConnection))
            {
                command.Parameters.Add("primaryKey", Data.Provider.DbDataType.Int32, primaryKey, System.Data.ParameterDirection.Input);
                command.Parameters.Add("fClassName", Data.Provider.DbDataType.String, viewName, System.Data.ParameterDirection.Input);
                // The caption is the resource template filled with the parent's caption, formatted
                // in the current culture.
                command.Parameters.Add("caption",
                                       Data.Provider.DbDataType.String,
                                       string.Format(CultureInfo.CurrentCulture,
                                                     Resources.ViewWithPlaceholderForCaption,
                                                     parentFc.Caption),
                                       System.Data.ParameterDirection.Input);
                // The parent's type enum is stored as its string form.
                command.Parameters.Add("fClassType", Data.Provider.DbDataType.String, FeatureClass.GetFeatureClassType(parentFc.Type), System.Data.ParameterDirection.Input);
                // READ_ONLY, ACTIVE and TABLE_DOES_NOT_EXIST are always written as true, whatever
                // values the parent carries.
                command.Parameters.Add("readonly", Data.Provider.DbDataType.Boolean, true, System.Data.ParameterDirection.Input);
                command.Parameters.Add("active", Data.Provider.DbDataType.Boolean, true, System.Data.ParameterDirection.Input);
                command.Parameters.Add("tableDoesNotExist", Data.Provider.DbDataType.Boolean, true, System.Data.ParameterDirection.Input);
                // The topic is the parent's topic, so the view appears under the same topic as its
                // template.
                command.Parameters.Add("topicId", Data.Provider.DbDataType.Int32, parentFc.ParentTopicID, System.Data.ParameterDirection.Input);

                var parentFClassIdParameter = new DataParameter("parentFClassId", Data.Provider.DbDataType.Int32, System.Data.ParameterDirection.Input);
                // The parent id is written only when the parent belongs to its connection's
                // feature class collection; otherwise the column is null.
                if (parentFc.Connection.FeatureClasses.Contains(parentFc))
                {
                    parentFClassIdParameter.Value = parentFc.ID;
                }
                else
                {
                    parentFClassIdParameter.Value = null;
                }

                command.Parameters.Add(parentFClassIdParameter);

                // The spatial relate mask is copied from the parent, for example "anyinteract" for
                // the in-memory parents.
                command.Parameters.Add("spatialRelate", Data.Provider.DbDataType.String, parentFc.SpatialMask, System.Data.ParameterDirection.Input);

                // The six extent bounds are copied unchanged from the parent.
                command.Parameters.Add("minX", Data.Provider.DbDataType.Double, parentFc.MinX, System.Data.ParameterDirection.Input);
                command.Parameters.Add("minY", Data.Provider.DbDataType.Double, parentFc.MinY, System.Data.ParameterDirection.Input);
                command.Parameters.Add("maxX", Data.Provider.DbDataType.Double, parentFc.MaxX, System.Data.ParameterDirection.Input);
                command.Parameters.Add("maxY", Data.Provider.DbDataType.Double, parentFc.MaxY, System.Data.ParameterDirection.Input);
                command.Parameters.Add("minZ", Data.Provider.DbDataType.Double, parentFc.MinZ, System.Data.ParameterDirection.Input);
                command.Parameters.Add("maxZ", Data.Provider.DbDataType.Double, parentFc.MaxZ, System.Data.ParameterDirection.Input);
                command.Parameters.Add("tolerance", Data.Provider.DbDataType.Double, parentFc.Tolerance, System.Data.ParameterDirection.Input);
                // The dimension is written as a 16-bit integer.
                command.Parameters.Add("dimension", Data.Provider.DbDataType.Int16, parentFc.Dimensions, System.Data.ParameterDirection.Input);

                var sridParameter = new DataParameter("srid", Data.Provider.DbDataType.Int32, System.Data.ParameterDirection.Input);
                // When the parent has no coordinate system, 0 is written as the SRID; otherwise
                // the coordinate system's Id is used.
                if (parentFc.CoordinateSystem == null)
                {
                    sridParameter.Value = 0L;
                }
                else
                {
                    sridParameter.Value = parentFc.CoordinateSystem.Id;
                }

                command.Parameters.Add(sridParameter);

                var userDefinedOrientationParameter = new DataParameter("userDefinedOrientation", Data.Provider.DbDataType.Int16, System.Data.ParameterDirection.Input);
                // The boolean orientation flag is stored as 1 for true and 0 for false.
                if (parentFc.UserDefinedOrientation)
                {
                    userDefinedOrientationParameter.Value = 1;
                }
                else
                {
                    userDefinedOrientationParameter.Value = 0;
                }

                command.Parameters.Add(userDefinedOrientationParameter);

                try
                {
                    // The same pattern as CreateOrReplaceView applies: a message on success, and
                    // any other error is wrapped with the view name.
                    command.ExecuteNonQuery();
                    updater.SendUpdateInfoMessage(UpdateMessageType.Information, string.Format(Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.UpdateMessageTBDictionaryEntryCreated, viewName));
                }
                catch (System.Exception ex)
                {
                    if (ex is StructureUpdateException)
                    {
                        throw;
                    }

                    throw new StructureUpdateException(string.Format(Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.UpdateMessageTBDictionaryEntryCreationFailed, viewName), ex);
                }
            }
        }

        /// <summary>
        /// Rebuilds EL_V_ELECTRIC_ELEMENTS as a UNION ALL of the qualifying base classes of the
        /// "Electric" topology.
        /// </summary>
        internal static void CreateOrUpdateElectricElementsView(TBConnection connection)
        {
            // A missing "Electric" topology, or one that is not a LogicalTopology, stops the
            // method before the schema is touched.
            var topologyElectric = connection.Topologies["Electric"];
            if (topologyElectric == null)
            {
                throw new StructureUpdateException(string.Format(Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.errorMsg_TopologyNotFound, "Electric"));
            }

            var electric = topologyElectric as Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
            if (electric == null)
            {
                throw new StructureUpdateException(string.Format(Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.exception_Topology0IsNotALogicalTopology, "Electric"));
            }

            var componentNames = new System.Collections.Generic.List<string>();


            // Only classes that have all four of GEOM, FID_CIRCUIT, ID_PHASE and ID_VOLTAGE are
            // included; a class lacking any one of them is left out of the view.
            foreach (var fc in electric.BaseClasses)
            {
                if (fc.Attributes.Contains("GEOM") &&
                    fc.Attributes.Contains("FID_CIRCUIT") &&
                    fc.Attributes.Contains("ID_PHASE") &&
                    fc.Attributes.Contains("ID_VOLTAGE"))
                {
                    componentNames.Add(fc.Name);
                }
            }

            // Sorting by ordinal, ignoring case, fixes the order of the union branches,
            // independent of the order in which BaseClasses lists the classes.
            componentNames.Sort(StringComparer.OrdinalIgnoreCase);

            var sb = new System.Text.StringBuilder();
            foreach (string electricElementClassName in componentNames)
            {
                // Each branch also tags its rows with the class name. For classes A and B the text
                // becomes "select ... 'A' AS F_CLASS_NAME from A union all select ... 'B' AS
                // F_CLASS_NAME from B union all ".
                sb.AppendFormat(
                    CultureInfo.InvariantCulture,
                    "select FID, GEOM, FID_CIRCUIT, ID_PHASE, ID_VOLTAGE, '{0}' AS F_CLASS_NAME from {0}",
                    electricElementClassName);
                sb.Append(" union all ");
            }

            string query = null;
            // The 11 characters removed are the trailing " union all ", made of space, five
            // letters, space, three letters and space. This leaves a valid query.
            if (sb.Length != 0)
            {
                // remove the last ' union all ' from the sb
                sb.Length -= 11;
                query = sb.ToString();
            }

            var schemaInfo = connection.GetSchemaInfo();

            ITable view;
            // An existing view is dropped first. If no class qualifies, query stays null, so the
            // view is dropped and not recreated.
            if (schemaInfo.TryGetTable(CreateOrReplaceViews.EL_V_ELECTRIC_ELEMENTS, out view))
            {
                view.Drop(true);
            }

            if (!string.IsNullOrEmpty(query))
            {
                view = schemaInfo.CreateView(CreateOrReplaceViews.EL_V_ELECTRIC_ELEMENTS, query, true);
            }
        }
    }
}
