/*
 * Registers a read-only view feature class for the electric elements view in the connection's
 * feature class dictionary, and offers a helper that runs a CREATE OR REPLACE VIEW statement.
 * CreateOrUpdate builds a template feature class from the connection's default dimension,
 * tolerance, coordinate system and extents. It then hands the template to AddFeatureClassForView,
 * which copies those settings into a new entry named EL_V_ELECTRIC_ELEMENTS. The methods report
 * progress through the updater's info messages and raise failures as StructureUpdateException,
 * passing one already of that type through unchanged.
 */
using System;
using Autodesk.Map.IM.Utilities.App;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.ElectricCE.Properties;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    internal static class CreateOrReplaceViews
    {
        internal const string EL_V_ELECTRIC_ELEMENTS = "EL_V_ELECTRIC_ELEMENTS";

        internal static void CreateOrUpdate(DocumentStructureUpdateVersionBase updater)
        {
            if (updater == null)
            {
                throw new ArgumentNullException("updater");
            }

            FeatureClass fc = null;

            // AddFeatureClassForView only reads this template's properties, and this method never
            // calls Create on it, so its own name is not the one registered. Its caption comes
            // from a resource, and its spatial mask and extents come from the connection defaults.
            fc = new FeatureClass(updater.TBConnection,
                                              "FOO",
                                              Resources.ElectricElementsView,
                                              FeatureClassType.View,
                                              updater.TBConnection.Topics["DEVICE"],
                                              updater.TBConnection.DefaultDimension,
                                              updater.TBConnection.DefaultSpatialTolerance,
                                              updater.TBConnection.DefaultCoordinateSystem,
                                              "anyinteract",
                                              updater.TBConnection.DefaultMinX,
                                              updater.TBConnection.DefaultMaxX,
                                              updater.TBConnection.DefaultMinY,
                                              updater.TBConnection.DefaultMaxY,
                                              updater.TBConnection.DefaultMinZ,
                                              updater.TBConnection.DefaultMaxZ);

            fc.ReadOnly = true;
            fc.TableDoesNotExist = true;

            // The electric features do not use the FC_ORIENTATION attribute for the Horizontal position as default.
            fc.UserDefinedOrientation = false;

            // Registers or patches the entry; if the entry already exists, only its read-only flag
            // is enforced and the template's other values are ignored.
            AddFeatureClassForView(updater, EL_V_ELECTRIC_ELEMENTS, fc);

            // Called after the entry may have been added, so the connection's feature class
            // collection is reset once the dictionary has changed.
            updater.TBConnection.FeatureClasses.Reset();
        }

        internal static void CreateOrReplaceView(DocumentStructureUpdateVersionBase updater, string viewName, string sql)
        {
            // The view name and SQL are inserted as given; for example, viewName X and sql SELECT
            // 1 yield CREATE OR REPLACE VIEW X AS SELECT 1.
            string str = string.Format("CREATE OR REPLACE VIEW {0} AS {1}",
                                       viewName,
                                       sql);

            using (Autodesk.Map.IM.Data.Provider.Command c = new Autodesk.Map.IM.Data.Provider.Command(str, updater.TBConnection))
            {
                try
                {
                    c.ExecuteNonQuery();
                    updater.SendUpdateInfoMessage(UpdateMessageType.Information, String.Format(Properties.Resources.UpdateMessageViewCreated, viewName));              
                }
                catch (System.Exception exc)
                {
                    // A StructureUpdateException is rethrown as is so it is not wrapped twice; any
                    // other error is wrapped with a message naming the view and kept as the inner
                    // exception.
                    if (exc is StructureUpdateException)
                    {
                        throw;
                    }
                    throw new StructureUpdateException(String.Format(Properties.Resources.UpdateMessageViewCreationFailed, viewName), exc);
                }
            }
        }

        internal static void AddFeatureClassForView(Autodesk.Map.IM.Update.DocumentStructureUpdateVersionBase updater, string viewName, FeatureClass parentFc)
        {
            // An existing entry is not rebuilt: only a missing read-only flag is set and saved
            // with Update, and a message is sent only when that change happens.
            if (updater.TBConnection.FeatureClasses.Contains(viewName))
            {
                FeatureClass fc = updater.TBConnection.FeatureClasses[viewName];
                if (!fc.ReadOnly)
                {
                    fc.ReadOnly = true;
                    fc.Update();
                    updater.SendUpdateInfoMessage(UpdateMessageType.Information, String.Format(Properties.Resources.UpdateMessageTBDictionaryEntryUpdated, viewName));
                }

                return;
            }

            try
            {
                // The caption is the resource pattern filled with the parent's caption under the
                // current culture; the type, topic, dimensions, tolerance, coordinate system,
                // spatial mask and all six extent bounds are copied from the parent.
                FeatureClass fc = new FeatureClass(updater.TBConnection,
                                                   viewName,
                                                   String.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                                 Resources.ViewWithPlaceholderForCaption,
                                                                 parentFc.Caption),
                                                   parentFc.Type,
                                                   parentFc.ParentTopic,
                                                   parentFc.Dimensions,
                                                   parentFc.Tolerance,
                                                   parentFc.CoordinateSystem,
                                                   parentFc.SpatialMask,
                                                   parentFc.MinX,
                                                   parentFc.MaxX,
                                                   parentFc.MinY,
                                                   parentFc.MaxY,
                                                   parentFc.MinZ,
                                                   parentFc.MaxZ);

                fc.ReadOnly = true;

                // Create runs after ReadOnly is set, so the new entry is created with the
                // read-only flag already in place.
                fc.Create(true);
                updater.SendUpdateInfoMessage(UpdateMessageType.Information, String.Format(Properties.Resources.UpdateMessageTBDictionaryEntryCreated, viewName));
            }
            catch (System.Exception exc)
            {
                if (exc is StructureUpdateException)
                {
                    throw;
                }
                throw new StructureUpdateException(String.Format(Properties.Resources.UpdateMessageTBDictionaryEntryCreationFailed, viewName), exc);
            }
        }
    }
}
