/*
 * WPF validation rule that accepts a value only when it is a LogicalTopology that the schematics
 * Facade reports as valid. Anything else, null included, fails with the SchemaPlanTopologyNotValid
 * message.
 */
using System.Globalization;
using System.Windows.Controls;

using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Schematics.Core;

using Autodesk.Map.IM.Administrator;
using Autodesk.Map.IM.Administrator.Properties;

namespace Autodesk.Map.IM.Administrator.Schematics
{
    public class SchemaPlanTopologyValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            Data.Doc.Topologies.LogicalTopology topology = value as Data.Doc.Topologies.LogicalTopology;
            if ((topology == null) || (!Facade.Instance.IsTopologyValid(topology)))
            {
                return new ValidationResult(false, Resources.SchemaPlanTopologyNotValid);
            }
            return new ValidationResult(true, null);
        }
    }
}
