namespace Autodesk.Map.IM.Map.GWS.WebConfiguration.Properties;

using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Resources;

[DebuggerNonUserCode]
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
internal class Resources
{
    private static ResourceManager resourceMan;

    private static CultureInfo resourceCulture;

    internal Resources()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager
    {
        get
        {
            if (resourceMan == null)
            {
                var temp = new ResourceManager("Autodesk.Map.IM.Map.GWS.WebConfiguration.Properties.Resources", typeof(Resources).Assembly);
                resourceMan = temp;
            }

            return resourceMan;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static CultureInfo Culture
    {
        get
        {
            return resourceCulture;
        }

        set
        {
            resourceCulture = value;
        }
    }

    internal static string ApplicationLabel_AppMenus => ResourceManager.GetString("ApplicationLabel_AppMenus", resourceCulture);

    internal static string ApplicationLabel_Toolbar => ResourceManager.GetString("ApplicationLabel_Toolbar", resourceCulture);

    internal static string ApplicationName_AppMenus => ResourceManager.GetString("ApplicationName_AppMenus", resourceCulture);

    internal static string ApplicationName_FeatureInspector => ResourceManager.GetString("ApplicationName_FeatureInspector", resourceCulture);

    internal static string ApplicationName_QuickPlot => ResourceManager.GetString("ApplicationName_QuickPlot", resourceCulture);

    internal static string ApplicationName_ToolbarCogo => ResourceManager.GetString("ApplicationName_ToolbarCogo", resourceCulture);

    internal static string ApplicationName_ToolbarCommon => ResourceManager.GetString("ApplicationName_ToolbarCommon", resourceCulture);

    internal static string Exception_InitError => ResourceManager.GetString("Exception_InitError", resourceCulture);

    internal static string Exception_LayerPublishError => ResourceManager.GetString("Exception_LayerPublishError", resourceCulture);

    internal static string Exception_LayoutPublishError => ResourceManager.GetString("Exception_LayoutPublishError", resourceCulture);

    internal static string Exception_PostPublishError => ResourceManager.GetString("Exception_PostPublishError", resourceCulture);

    internal static string FeatureInspectorLabel => ResourceManager.GetString("FeatureInspectorLabel", resourceCulture);

    internal static string FeatureInspectorTooltip => ResourceManager.GetString("FeatureInspectorTooltip", resourceCulture);

    internal static string QuickPlotLabel => ResourceManager.GetString("QuickPlotLabel", resourceCulture);

    internal static string QuickPlotTooltip => ResourceManager.GetString("QuickPlotTooltip", resourceCulture);

    internal static string TaskDialogButtonText_BasicWebLayout => ResourceManager.GetString("TaskDialogButtonText_BasicWebLayout", resourceCulture);

    internal static string TaskDialogButtonText_FlexibleWebLayout => ResourceManager.GetString("TaskDialogButtonText_FlexibleWebLayout", resourceCulture);

    internal static string TaskDialogButtonText_Neither => ResourceManager.GetString("TaskDialogButtonText_Neither", resourceCulture);

    internal static string TaskDialogDetail_ConfirmUser => ResourceManager.GetString("TaskDialogDetail_ConfirmUser", resourceCulture);

    internal static string TaskDialogMainDetail_NotAdmin => ResourceManager.GetString("TaskDialogMainDetail_NotAdmin", resourceCulture);

    internal static string TaskDialogMainDetail_NoTopobaseConfiguration => ResourceManager.GetString("TaskDialogMainDetail_NoTopobaseConfiguration", resourceCulture);

    internal static string TaskDialogMainInstruction_ConfirmUser => ResourceManager.GetString("TaskDialogMainInstruction_ConfirmUser", resourceCulture);

    internal static string TaskDialogMainInstruction_NotAdmin => ResourceManager.GetString("TaskDialogMainInstruction_NotAdmin", resourceCulture);

    internal static string TaskDialogMainInstruction_NoTopobaseConfiguration => ResourceManager.GetString("TaskDialogMainInstruction_NoTopobaseConfiguration", resourceCulture);

    internal static string TaskDialogMainInstruction_SetWebLayout => ResourceManager.GetString("TaskDialogMainInstruction_SetWebLayout", resourceCulture);

    internal static string TaskDialogTitle_ConfirmUser => ResourceManager.GetString("TaskDialogTitle_ConfirmUser", resourceCulture);

    internal static string TaskDialogTitle_NotAdmin => ResourceManager.GetString("TaskDialogTitle_NotAdmin", resourceCulture);

    internal static string TaskDialogTitle_NoTopobaseConfiguration => ResourceManager.GetString("TaskDialogTitle_NoTopobaseConfiguration", resourceCulture);

    internal static string TaskDialogTitle_SetWebLayout => ResourceManager.GetString("TaskDialogTitle_SetWebLayout", resourceCulture);
}
