using System;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api.Interop
{
    public static class DocumentTakeoffExtensions
    {
        public static Autodesk.Pelvotor.Api.Takeoff.TakeoffTable GetTakeoffTable(this Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff doc, string DBTableName)
        {
            // The name is mapped to a table enum here, so a name that maps to no table returns
            // null from the overload below, not an exception.
            LcTkTableEnum tableEnum = LcTkTableUtility.ConvertDBTableNameToTableEnum(DBTableName);
            return GetTakeoffTable(doc, tableEnum);
        }
        /// <summary>
        /// Only the eleven listed tables are reachable; any other enum value falls through to
        /// default and returns null, so callers must check for null.
        /// </summary>
        public static Autodesk.Pelvotor.Api.Takeoff.TakeoffTable GetTakeoffTable(this Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff doc, LcTkTableEnum tableEnum)
        {
            Autodesk.Pelvotor.Api.Takeoff.TakeoffTable table = null;
            switch (tableEnum)
            {
                case LcTkTableEnum.ColumnVisibility:
                    table = doc.ColumnVisibilities;
                    break;
                case LcTkTableEnum.ObjectResource:
                    table = doc.ObjectResources;
                    break;
                case LcTkTableEnum.StepResource:
                    table = doc.StepResources;
                    break;
                case LcTkTableEnum.ObjectStep:
                    table = doc.ObjectSteps;
                    break;
                case LcTkTableEnum.Step:
                    table = doc.Steps;
                    break;
                case LcTkTableEnum.Object:
                    table = doc.Objects;
                    break;
                case LcTkTableEnum.Item:
                    table = doc.Items;
                    break;
                case LcTkTableEnum.ItemGroup:
                    table = doc.ItemGroups;
                    break;
                case LcTkTableEnum.Resource:
                    table = doc.Resources;
                    break;
                case LcTkTableEnum.ResourceGroup:
                    table = doc.ResourceGroups;
                    break;
                case LcTkTableEnum.Settings:
                    table = doc.Settings;
                    break;
                default:
                    break;
            }
            return table;
        }
        /// <summary>
        /// Throws NullReferenceException for any enum value that GetTakeoffTable does not map,
        /// because the null table is dereferenced directly.
        /// </summary>
        public static string ConvertTableEnumToDBTableName(this Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff doc, LcTkTableEnum tableEnum)
        {
            return GetTakeoffTable(doc, tableEnum).DbTableName;
        }
        /// <summary>
        /// The document argument is unused; it only lets the conversion be called as an extension
        /// next to ConvertTableEnumToDBTableName.
        /// </summary>
        public static LcTkTableEnum ConvertDBTableNameToTableEnum(this Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff doc, string DBTableName)
        {
            return LcTkTableUtility.ConvertDBTableNameToTableEnum(DBTableName);
        }
        /// <summary>
        /// Accesses the dictionary of column visibilities for each table.
        /// </summary>
        public static ColumnVisiblityTable GetColumnVisibilityTable(this Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff doc)
        {
            return doc.ColumnVisibilities;
        }
        /// <summary>
        /// Accesses the dictionary of configuation settings.
        /// </summary>
        public static SettingsTable GetSettingsTable(this Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff doc)
        {
            return doc.Settings;
        }
        /// <summary>
        /// Accesses the takeoff database mapping from model items to their sheet ids.
        /// </summary>
        public static SheetIdTable GetSheetIdTable(this Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff doc)
        {
            return doc.SheetId;
        }
        /// <summary>
        /// Initialises the tables.
        /// </summary>
        public static void InitializeDatabase(this Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff doc)
        {
            doc.InitializeDatabase();
        }

        /// <summary>
        /// Destructs the tables.
        /// </summary>
        public static void DestructorInternalTables(this Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff doc)
        {
            doc.DestructorInternalTables();
        }

        /// <summary>
        /// Add event handler to database unloading event.
        /// This event will fire just before the database is unloaded.
        /// Handlers will allow you to clean up prior to unload
        /// </summary>
        public static void AddDatabaseUnloadingEvent(this Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff doc, EventHandler<EventArgs> handler)
        {
            doc.DatabaseUnloading += handler;
        }

        /// <summary>
        /// Remove event handler to database unloading event.
        /// </summary>
        public static void RemoveDatabaseUnloadingEvent(this Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff doc, EventHandler<EventArgs> handler)
        {
            doc.DatabaseUnloading -= handler;
        }

        /// <summary>
        /// Add event handler to database loaded event.
        /// This event will fire after the database is loaded.
        /// Handlers will allow you to set up your tables
        /// </summary>
        public static void AddDatabaseloadedEvent(this Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff doc, EventHandler<EventArgs> handler)
        {
            doc.DatabaseLoaded += handler;
        }

        /// <summary>
        /// Remove event handler to database loaded event.
        /// </summary>
        public static void RemoveDatabaseloadedEvent(this Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff doc, EventHandler<EventArgs> handler)
        {
            doc.DatabaseLoaded -= handler;
        }

        /// <summary>
        /// Returns the HasSetUp property of the document.
        /// </summary>
        public static bool GetHasSetUp(this Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff doc)
        {
            return doc.HasSetUp;
        }

        /// <summary>
        /// Sets HasSetUp property to the given value.
        /// </summary>
        public static void SetHasSetUp(this Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff doc, bool value)
        {
            doc.HasSetUp = value;
        }

        /// <summary>
        /// Add event handler to setup changed event.
        /// Whenever the HasSetUp property changes
        /// </summary>
        public static void AddHasSetUpChangedEvent(this Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff doc, EventHandler<EventArgs> handler)
        {
            doc.HasSetUpChanged += handler;
        }

        /// <summary>
        /// Remove event handler to setup changed event.
        /// </summary>
        public static void RemoveHasSetUpChangedEvent(this Autodesk.Pelvotor.Api.Takeoff.DocumentTakeoff doc, EventHandler<EventArgs> handler)
        {
            doc.HasSetUpChanged -= handler;
        }
    }
}
