using Inventor;
using System;
using System.Collections.Generic;

namespace iLogic
{
public static class CadWorkFeatureUtil
{
    #region Methods: FindWorkFeature, GetCanonicalName

    // Canonical work feature names.
    static readonly string[] WorkPlaneNames = new string[] { "YZ Plane", "XZ Plane", "XY Plane" };
    /// <summary>
    /// Array order matches the 1-based index of the default planes, axes and point in the
    /// definition: name i maps to collection item i + 1.
    /// </summary>
    static readonly string[] WorkAxisNames = new string[] { "X Axis", "Y Axis", "Z Axis" };
    static readonly string WorkPointName = "Center Point";

    /// <summary>
    /// Finds a work feature in a component definition by name.
    /// </summary>
    /// <param name="componentDefinition">The component to search.</param>
    /// <param name="workFeatureName">The name of the work feature.</param>
    /// <returns>If the work feature is found, the work feature object is returned, otherwise null is returned.</returns>
    internal static dynamic FindWorkFeature(ComponentDefinition componentDefinition, string workFeatureName)
    {
        return FindWorkFeature(new CadComponentDefinition(componentDefinition), workFeatureName);
    }

    /// <summary>
    /// Finds a work feature in a component definition by name.
    /// </summary>
    /// <param name="cadCompDef">The component to search.</param>
    /// <param name="workFeatureName">The name of the work feature.</param>
    /// <returns>If the work feature is found, the work feature object is returned, otherwise null is returned.</returns>
    internal static dynamic FindWorkFeature(CadComponentDefinition cadCompDef, string workFeatureName)
    {
        // Planes are searched before axes and axes before points, so when names clash a plane
        // wins. Comparison is case-insensitive. Returns null when nothing matches.
        foreach (WorkPlane wp in cadCompDef.WorkPlanes)
        {
            if (string.Equals(wp.Name, workFeatureName, StringComparison.OrdinalIgnoreCase) == true)
            {
                return wp;
            }
        }
        foreach (WorkAxis wa in cadCompDef.WorkAxes)
        {
            if (string.Equals(wa.Name, workFeatureName, StringComparison.OrdinalIgnoreCase) == true)
            {
                return wa;
            }
        }
        foreach (WorkPoint wp in cadCompDef.WorkPoints)
        {
            if (string.Equals(wp.Name, workFeatureName, StringComparison.OrdinalIgnoreCase) == true)
            {
                return wp;
            }
        }

        return null;
    }

    /// <summary>
    /// Attempts to find or create a work feature with the name of a coordinate system element.
    /// </summary>
    /// <param name="cadCompDef">The component to search.</param>
    /// <param name="workFeatureName">The name of the work feature.</param>
    /// <returns>If the work feature is found, the work feature object is returned, otherwise null is returned.</returns>
    internal static dynamic FindCoordinateSystemWorkFeature(CadComponentDefinition cadCompDef, string workFeatureName)
    {
        // Check to see if we are looking for a saved coordinate system work feature
        if (workFeatureName.Equals(WorkPointName, StringComparison.OrdinalIgnoreCase))
        {
            // The first work point is taken to be the origin point. The lookup works whatever the
            // point has been renamed to.
            return cadCompDef.WorkPoints[1];
        }
        for (int i = 0; i < WorkPlaneNames.Length; i++)
        {
            if (workFeatureName.Equals(WorkPlaneNames[i], StringComparison.OrdinalIgnoreCase))
            {
                // Example: "xz plane" matches index 1 and returns WorkPlanes[2].
                return cadCompDef.WorkPlanes[i + 1];
            }
        }
        for (int i = 0; i < WorkAxisNames.Length; i++)
        {
            if (workFeatureName.Equals(WorkAxisNames[i], StringComparison.OrdinalIgnoreCase))
            {
                return cadCompDef.WorkAxes[i + 1];
            }
        }
        return null;
    }

    /// <summary>
    /// Attempt to get the work feature by name.
    /// </summary>
    /// <param name="componentDefinition">The component to search.</param>
    /// <param name="workFeatureName">The name of the work feature.</param>
    /// <returns>If the work feature is found, the work feature object is returned, otherwise null is returned.</returns>
    internal static dynamic TryToGetWorkFeature(ComponentDefinition componentDefinition, string workFeatureName)
    {
        return TryToGetWorkFeature(new CadComponentDefinition(componentDefinition), workFeatureName);
    }

    /// <summary>
    /// Attempt to get the work feature by name.
    /// </summary>
    /// <param name="cadCompDef">The component to search.</param>
    /// <param name="workFeatureName">The name of the work feature.</param>
    /// <returns>If the work feature is found, the work feature object is returned, otherwise null is returned.</returns>
    internal static dynamic TryToGetWorkFeature(CadComponentDefinition cadCompDef, string workFeatureName)
    {
        // Try to get the saved coordinate system work feature
        object workFeature = FindCoordinateSystemWorkFeature(cadCompDef, workFeatureName);
        if (workFeature != null)
        {
            return workFeature;
        }

        // First try to get as a work plane, if that fails then work axis, then work point

        try
        {
            return cadCompDef.WorkPlanes[workFeatureName];
        }
        catch
        { /* do nothing */
        }

        try
        {
            return cadCompDef.WorkAxes[workFeatureName];
        }
        catch
        { /* do nothing */
        }

        try
        {
            return cadCompDef.WorkPoints[workFeatureName];
        }
        catch
        { /* do nothing */
        }

        return null;
    }

    #endregion

    /// <summary>
    /// Returns the offset or angle parameter for those two definition types, an empty list for any
    /// other, and null when reading the definition throws a COM or argument error.
    /// </summary>
    static public List<Inventor.Parameter> GetParams(Inventor.WorkPlane wp)
    {
        try
        {
            object wpdef = wp.Definition;

            Inventor.WorkPlaneDefinitionEnum def = wp.DefinitionType;
            List<Inventor.Parameter> ret = new List<Inventor.Parameter>();

            Inventor.Parameter param = null;
            if (def == Inventor.WorkPlaneDefinitionEnum.kPlaneAndOffsetWorkPlane)
            {
                param = ((Inventor.PlaneAndOffsetWorkPlaneDef)wpdef).Offset;
                ret.Add(param);
            }
            else if (def == Inventor.WorkPlaneDefinitionEnum.kLinePlaneAndAngleWorkPlane)
            {
                param = ((Inventor.LinePlaneAndAngleWorkPlaneDef)wpdef).Angle;
                ret.Add(param);
            }

            return ret;
        }
        catch (System.Runtime.InteropServices.COMException)
        {
            return null;
        }
        catch (System.ArgumentException)
        {
            return null;
        }
    }

    static public WorkAxis FindWorkaxis(PartComponentDefinition compDef, string workAxisName)
    {
        foreach (WorkAxis workAxis in compDef.WorkAxes)
        {
            if (string.Equals(workAxis.Name, workAxisName, StringComparison.OrdinalIgnoreCase) == true)
            {
                return workAxis;
            }
        }
        return null;
    }

    /// <summary>
    /// Default coordinate system features get their fixed canonical name, regardless of their
    /// display name; any other feature gets its own Name.
    /// </summary>
    internal static string GetCanonicalName(object workFeature, Inventor.ComponentDefinition compDef)
    {
        // Try sorting this out in the definition
        if (((dynamic)workFeature).IsCoordinateSystemElement)
        {
            CadComponentDefinition cadCompDef = new CadComponentDefinition(compDef);
            ObjectTypeEnum workFeatureType = CadObjectUtil.GetObjectType(workFeature);

            if (workFeatureType == ObjectTypeEnum.kWorkPlaneObject)
            {
                // Matches by COM object identity against the first three planes; a
                // coordinate-system plane not found there falls through to its Name.
                for (int i = 0; i < 3; i++)
                {
                    if (workFeature == (object)cadCompDef.WorkPlanes[i + 1])
                    {
                        return WorkPlaneNames[i];
                    }
                }
            }
            else if (workFeatureType == ObjectTypeEnum.kWorkAxisObject)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (workFeature == (object)cadCompDef.WorkAxes[i + 1])
                    {
                        return WorkAxisNames[i];
                    }
                }
            }
            else if (workFeatureType == ObjectTypeEnum.kWorkPointObject)
            {
                if (workFeature == (object)cadCompDef.WorkPoints[1])
                {
                    return WorkPointName;
                }
            }
        }

        return ((dynamic)workFeature).Name;
    }

    /// <summary>
    /// For a proxy, the name is looked up on the native object inside the definition of the
    /// occurrence that holds it.
    /// </summary>
    internal static string GetCanonicalName(object workFeatureProxy)
    {
        dynamic proxy = workFeatureProxy;
        Inventor.ComponentOccurrence occurrence = proxy.ContainingOccurrence;
        return GetCanonicalName((object)proxy.NativeObject, occurrence.Definition);
    }
}
}
