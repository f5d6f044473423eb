/*
 * Publishes one shared provider for Primavera P6 activity data and the fixed set of activity
 * fields it can import. The static constructor builds that set once, localising each field name
 * through the singleton. It also reflects over the web-service Activity type to pair each value
 * property with its Specified companion, keyed by ActivityFieldType. The COM proxy calls
 * Initialise with the host container, which captures the host main window that ParentWindow
 * returns, and CreateProject hands out projects bound to this provider. The field list, the
 * property pairs and the previous connection are static and shared by every project.
 */
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Timeliner.Api;
using PelvotorTimeLiner;
using Primavera.Ws.P6.Activity;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    public class ProjectProviderPrimaveraP6 : BaseProjectProvider
    {
        /// <summary>
        /// Holds one reflected pair from Activity: valueProperty is a property such as StartDate,
        /// and specifiedProperty is its companion whose name adds the Specified suffix, here
        /// StartDateSpecified.
        /// </summary>
        public class ActivityProperties
        {
            public PropertyInfo specifiedProperty;
            public PropertyInfo valueProperty;
        }
        public const string PleaseWait_Title_ID = "tlplug_PrimaveraWS_PleaseWait_Title";
        public const string PleaseWait_Cancel_ID = "tlplug_PrimaveraWS_PleaseWait_Cancel";

        /// <summary>
        /// Joined to a short field name to form a resource ID, so "StartDate" is looked up as
        /// tlplug_PrimaveraWS_FieldName_StartDate by LocaliseFieldName.
        /// </summary>
        const string PVP6_Localise_FieldName_Stub = "tlplug_PrimaveraWS_FieldName_";

        /// <summary>
        /// These three fields are kept as statics so that AddRequiredFields can test for these
        /// exact instances in a caller's list.
        /// </summary>
        static BaseProjectField m_fieldName = null;
        static BaseProjectField m_fieldObjectId = null;
        static BaseProjectField m_fieldWBSObjectId = null;
        /// <summary>
        /// Filled once by the static constructor, and only with the ActivityFieldType values whose
        /// name matches an Activity property that also has a Specified companion.
        /// </summary>
        static Dictionary<ActivityFieldType, ActivityProperties> s_activityProperties = new Dictionary<ActivityFieldType, ActivityProperties>();

        //variables used to pass parent information around a non-managed code
        PluginParentWindow m_parentWindow;
        /// <summary>
        /// Set by Initialise; the second and third interfaces come from casting with as, so each is
        /// null when the host object does not implement it.
        /// </summary>
        InwTimeLinerContainer m_tlContainer;
        InwTimeLinerContainer2 m_tlContainer2;
        InwTimeLinerContainer3 m_tlContainer3;

        /// <summary>
        /// Static, so the connection last stored here is shared by every project this provider
        /// creates.
        /// </summary>
        static P6Connection m_previousConnection = null;

        //create a singlton instance of the provider
        static ProjectProviderPrimaveraP6 s_provderPrimaveraP6 = new ProjectProviderPrimaveraP6();
        /// <summary>
        /// Static field initialisers run in textual order before the static constructor body, so
        /// this list and the singleton above already exist when the body fills the list and calls
        /// LocaliseFieldName.
        /// </summary>
        static List<BaseProjectField> s_projectFields = new List<BaseProjectField>();
        /// <summary>
        /// Runs once, before the type is first used, in three passes: build the field list, pair
        /// the Activity properties by reflection, then key those pairs by ActivityFieldType.
        /// </summary>
        static ProjectProviderPrimaveraP6()
        {
            AbortOnException.CallAction(
           () =>
           {
               // ObjectId is the only field given FieldUse.TextTaskId; Name and WBSObjectId are
               // Unused with no legacy flags, yet they are still required.
               m_fieldName = new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Unused, LocaliseFieldName("Name"),
                   0, ActivityFieldType.Name);
               m_fieldObjectId = new ProjectFieldPrimaveraP6(typeof(Int32), FieldUse.TextTaskId, LocaliseFieldName("ObjectId"),
                   (Legacy_nwETLFieldFlags)2, ActivityFieldType.ObjectId);
               m_fieldWBSObjectId = new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Unused, LocaliseFieldName("WBSObjectId"),
                   0, ActivityFieldType.WBSObjectId);

               //the first three fields are common to all projects, so code relies in 
               //them being in this order
               s_projectFields.Add(m_fieldName);
               s_projectFields.Add(m_fieldObjectId);
               s_projectFields.Add(m_fieldWBSObjectId);
               // Each start-date variant is added with FieldUse.DateStart and one shared flag
               // value, and each finish-date variant with FieldUse.DateEnd and a second value, in
               // start/finish pairs.
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(DateTime), FieldUse.DateStart, LocaliseFieldName("StartDate"),
                   (Legacy_nwETLFieldFlags)4, ActivityFieldType.StartDate));
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(DateTime), FieldUse.DateEnd, LocaliseFieldName("FinishDate"),
                   (Legacy_nwETLFieldFlags)8, ActivityFieldType.FinishDate));
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(DateTime), FieldUse.DateStart, LocaliseFieldName("EarlyStartDate"),
                   (Legacy_nwETLFieldFlags)4, ActivityFieldType.EarlyStartDate));
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(DateTime), FieldUse.DateEnd, LocaliseFieldName("EarlyFinishDate"),
                   (Legacy_nwETLFieldFlags)8, ActivityFieldType.EarlyFinishDate));
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(DateTime), FieldUse.DateStart, LocaliseFieldName("BaselineStartDate"),
                   (Legacy_nwETLFieldFlags)4, ActivityFieldType.BaselineStartDate));
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(DateTime), FieldUse.DateEnd, LocaliseFieldName("BaselineFinishDate"),
                   (Legacy_nwETLFieldFlags)8, ActivityFieldType.BaselineFinishDate));
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(DateTime), FieldUse.DateStart, LocaliseFieldName("PlannedStartDate"),
                   (Legacy_nwETLFieldFlags)4, ActivityFieldType.PlannedStartDate));
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(DateTime), FieldUse.DateEnd, LocaliseFieldName("PlannedFinishDate"),
                   (Legacy_nwETLFieldFlags)8, ActivityFieldType.PlannedFinishDate));
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(DateTime), FieldUse.DateStart, LocaliseFieldName("ActualStartDate"),
                   (Legacy_nwETLFieldFlags)4, ActivityFieldType.ActualStartDate));
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(DateTime), FieldUse.DateEnd, LocaliseFieldName("ActualFinishDate"),
                   (Legacy_nwETLFieldFlags)8, ActivityFieldType.ActualFinishDate));
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(DateTime), FieldUse.DateStart, LocaliseFieldName("LateStartDate"),
                   (Legacy_nwETLFieldFlags)4, ActivityFieldType.LateStartDate));
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(DateTime), FieldUse.DateEnd, LocaliseFieldName("LateFinishDate"),
                   (Legacy_nwETLFieldFlags)8, ActivityFieldType.LateFinishDate));
               // ProjectId and ProjectObjectId are typed Int32 like ObjectId, while the remaining
               // fields, including PercentComplete and LevelingPriority, are typed as strings.
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(Int32), FieldUse.Unused, LocaliseFieldName("ProjectId"),
                   0, ActivityFieldType.ProjectId));
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(Int32), FieldUse.Unused, LocaliseFieldName("ProjectObjectId"),
                   0, ActivityFieldType.ProjectObjectId));
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Unused, LocaliseFieldName("Status"),
                   (Legacy_nwETLFieldFlags)1, ActivityFieldType.Status));
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Unused, LocaliseFieldName("Type"),
                   0, ActivityFieldType.Type));
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Unused, LocaliseFieldName("WBSCode"),
                   0, ActivityFieldType.WBSCode));
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Unused, LocaliseFieldName("WBSName"),
                   0, ActivityFieldType.WBSName));
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Unused, LocaliseFieldName("GUID"),
                   0, ActivityFieldType.GUID));
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Unused, LocaliseFieldName("Id"),
                   0, ActivityFieldType.Id));
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Unused, LocaliseFieldName("NotesToResources"),
                   0, ActivityFieldType.NotesToResources));
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Unused, LocaliseFieldName("LevelingPriority"),
                   0, ActivityFieldType.LevelingPriority));
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Unused, LocaliseFieldName("ReviewStatus"),
                   (Legacy_nwETLFieldFlags)1, ActivityFieldType.ReviewStatus));
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Unused, LocaliseFieldName("PrimaryResourceName"),
                   0, ActivityFieldType.PrimaryResourceName));
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Unused, LocaliseFieldName("PercentComplete"),
                   0, ActivityFieldType.PercentComplete));
               s_projectFields.Add(new ProjectFieldPrimaveraP6(typeof(string), FieldUse.Unused, LocaliseFieldName("CalendarName"),
                   0, ActivityFieldType.CalendarName));


               // Reflection pass that splits the public properties of the web-service Activity
               // type into Specified companions and plain value properties keyed by name.
               PropertyInfo[] value_value_properties = typeof(Activity).GetProperties();
               List<PropertyInfo> specifiedProperties = new List<PropertyInfo>();
               Dictionary<string, PropertyInfo> valueProperties = new Dictionary<string, PropertyInfo>();
               foreach (PropertyInfo kvp in value_value_properties)
               {
                   if (kvp.Name.EndsWith("Specified"))
                   {
                       specifiedProperties.Add(kvp);
                   }
                   else
                   {
                       valueProperties.Add(kvp.Name, kvp);
                   }
               }

               //create a dictionary of pairs of properties from the Activity class X & XSpecified
               Dictionary<string, ActivityProperties> propertyPairs = new Dictionary<string, ActivityProperties>();
               foreach (PropertyInfo spec in specifiedProperties)
               {
                   ActivityProperties activityProperty = new ActivityProperties();
                   PropertyInfo val;
                   // Strips Specified to find the partner, so StartDateSpecified gives StartDate;
                   // Replace removes every occurrence rather than only the suffix, and a Specified
                   // property with no partner is skipped.
                   if (valueProperties.TryGetValue(spec.Name.Replace("Specified", ""), out val))
                   {
                       activityProperty.specifiedProperty = spec;
                       activityProperty.valueProperty = val;
                       propertyPairs.Add(activityProperty.valueProperty.Name, activityProperty);
                   }
               }

               // Keeps only enum values whose name equals a paired property name, so
               // ActivityFieldType.StartDate is kept only if Activity has both StartDate and
               // StartDateSpecified.
               Array enums = Enum.GetValues(typeof(ActivityFieldType));
               ActivityProperties activity_property;
               foreach (object enum_value in enums)
               {
                   ActivityFieldType fields = (ActivityFieldType)enum_value;
                   if (propertyPairs.TryGetValue(fields.ToString(), out activity_property))
                   {
                       s_activityProperties.Add(fields, activity_property);
                   }
               }
           });
        }

        public override BaseProject CreateProject()
        {
            return new ProjectPrimaveraP6(this);
        }

        public override bool ProviderAvailable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Looks up the resource string for an ID, and every field name in the default list is
        /// localised through here.
        /// </summary>
        public override string LocaliseString(string stringID)
        {
            return LcUResource.FindString(stringID);
        }

        public override PluginParentWindow ParentWindow
        {
            get
            {
                return m_parentWindow;
            }
        }

        /// <summary>
        /// Returns the shared static list itself rather than a copy, so adding to or removing from
        /// it changes the defaults for every later caller.
        /// </summary>
        public override List<BaseProjectField> DefaultFields
        {
            get
            {
                return s_projectFields;
            }
        }

        /// <summary>
        /// Called during static construction, where it relies on the singleton already having been
        /// assigned by its field initialiser.
        /// </summary>
        private static string LocaliseFieldName(string shortID)
        {
            return s_provderPrimaveraP6.LocaliseString(PVP6_Localise_FieldName_Stub + shortID);
        }

        //Called by COM interface to retrieve a pointer to the singleton instance of this class
        public static ProjectProviderPrimaveraP6 Provider
        {
            get
            {
                return s_provderPrimaveraP6;
            }
        }

        /// <summary>
        /// Appends to the end of the list whichever of the Name, ObjectId and WBSObjectId fields
        /// Contains does not find, in that order; fields already present stay where they are, so a
        /// second call adds nothing.
        /// </summary>
        public static void AddRequiredFields(List<BaseProjectField> fields)
        {
            if (!fields.Contains(m_fieldName))
                fields.Add(m_fieldName);

            if (!fields.Contains(m_fieldObjectId))
                fields.Add(m_fieldObjectId);

            if (!fields.Contains(m_fieldWBSObjectId))
                fields.Add(m_fieldWBSObjectId);
        }

        /// <summary>
        /// Exposes the shared map built by the static constructor; a field type missing from it has
        /// no Specified pair on Activity.
        /// </summary>
        public static Dictionary<ActivityFieldType, ActivityProperties> ActivityPropertyPairs
        {
            get
            {
                return s_activityProperties;
            }
        }

        public static P6Connection PreviousConnection
        {
            get
            {
                return m_previousConnection;
            }
            set
            {
                m_previousConnection = value;
            }
        }

        //called by the com version of the provider to setup the container pointer
        public void Initialise(InwTimeLinerContainer container)
        {
            // Until this runs, m_parentWindow stays null and ParentWindow returns null. The host's
            // main window handle comes back through a ref int and is widened to IntPtr to build
            // the parent window.
            AbortOnException.CallAction(
                () =>
                {
                    m_tlContainer = container;
                    m_tlContainer2 = container as InwTimeLinerContainer2;
                    m_tlContainer3 = container as InwTimeLinerContainer3;

                    int parent = 0;
                    m_tlContainer3.GetMainWindow(ref parent);
                    m_parentWindow = new PluginParentWindow((IntPtr)parent);
                });
        }
    }
}
