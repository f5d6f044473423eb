/*
 * Decides whether a feature class belongs to the electric topology, answering false when the class
 * or the inherited topology is missing.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.Validation;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.ElectricNA.Validation
{
    public class ValidationDialogPlugIn : Autodesk.Map.IM.Modules.Electric.Common.Validation.ValidationDialogPlugIn
    {
        protected override bool IsElectricFeatureClass([CanBeNull] FeatureClass featureClass)
        {
            if (featureClass == null)
            {
                return false;
            }

            if (electricTopology == null)
            {
                return false;
            }

            // Membership is tested against the topology's defining feature classes only.
            return electricTopology.DefiningFeatureClasses.Contains(featureClass);
        }
    }
}
