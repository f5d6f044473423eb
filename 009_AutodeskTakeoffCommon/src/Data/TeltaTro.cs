/*
 * Plain public fields that pair a dimension name with a mapped property name and value.
 */
namespace Autodesk.Takeoff.Common.Data
{
    public class TeltaTro
    {
        public string DimensionName;
        public string MappingPropertyName; 
        public double MappingPropertyVaue;
    }
}
