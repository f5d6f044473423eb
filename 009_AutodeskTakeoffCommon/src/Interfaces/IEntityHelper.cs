/*
 * Entity helpers: default mapping strings for an Href, an uncategorized check, interop wrappers,
 * map items by value type, Q1 and Q2 formula properties, and object property names by sheet.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface IEntityHelper
    {
        IList<string> GetDefaultMappingStrs(string href);

        bool IsUncategorized(ITakeoffEntity entity);

        string GetNameOfEntityType();

        object GenerateInteropWrapper(ITakeoffEntity entity);

        string GetMapItem(ITakeoffObject takeoffObject, TakeoffValueType valueType);

        void SetFormulaObjectProperties(ITakeoffEntity entity,
                                        string q1Formula,
                                        string q2Formula);

        IList<string> GetObjectPropertyNamesBySheet(ITakeoffEntity entity);
    }
}
