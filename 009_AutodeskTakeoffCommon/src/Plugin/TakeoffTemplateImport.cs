using System.Collections.Generic;

namespace Autodesk.Takeoff.Plugin
{
    /// <summary>
    /// A node of the tree a template importer builds: groups holding groups and items.
    /// </summary>
    public abstract class TakeoffTemplateImportEntity
    {
        public string Name { get; set; }

        public string Id { get; set; }

        public string Remarks { get; set; }

        public TakeoffTemplateImportGroup Parent { get; set; }
    }

    public class TakeoffTemplateImportGroup : TakeoffTemplateImportEntity
    {
        private readonly List<TakeoffTemplateImportEntity> mChildren = new List<TakeoffTemplateImportEntity>();

        public IList<TakeoffTemplateImportEntity> Children
        {
            get { return mChildren; }
        }

        public void AppendGroup(TakeoffTemplateImportGroup group)
        {
            group.Parent = this;
            mChildren.Add(group);
        }

        public void AppendItem(TakeoffTemplateImportItem item)
        {
            item.Parent = this;
            mChildren.Add(item);
        }
    }

    /// <summary>
    /// The top of an imported template: the file it came from and its currency.
    /// </summary>
    public class TakeoffTemplateImportRoot : TakeoffTemplateImportGroup
    {
        public string Path { get; set; }

        public string TemplateCurrency { get; set; }
    }

    /// <summary>
    /// A user-defined value of an imported item.
    /// </summary>
    public class TakeoffTemplateImportItemField
    {
        public TakeoffTemplateImportItemField(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
    }

    /// <summary>
    /// A catalog parameter of an imported item, as an assignment entity keeps it by name (its value,
    /// units and type are read only by the template import, which is not built yet).
    /// </summary>
    public class TakeoffTemplateImportItemCatalogParameter
    {
    }

    public abstract class TakeoffTemplateImportItem : TakeoffTemplateImportEntity
    {
        private readonly Dictionary<string, TakeoffTemplateImportItemField> mUserFields = new Dictionary<string, TakeoffTemplateImportItemField>();

        public string Quantity2Type { get; set; }

        public string QuantityUOM2 { get; set; }

        public double UnitCost { get; set; }

        public double TimeCost { get; set; }

        public double LaborCost { get; set; }

        public double SubcontractorCost { get; set; }

        public double EquipmentCost { get; set; }

        public IDictionary<string, TakeoffTemplateImportItemField> UserFields
        {
            get { return mUserFields; }
        }

        public void AddUserField(string name, TakeoffTemplateImportItemField field)
        {
            mUserFields[name] = field;
        }
    }

    public class TakeoffTemplateImportCountItem : TakeoffTemplateImportItem
    {
        public string LengthUOM { get; set; }

        public string HeightUOM { get; set; }

        public string ThicknessUOM { get; set; }
    }

    public class TakeoffTemplateImportLinearItem : TakeoffTemplateImportItem
    {
        public string HeightUOM { get; set; }

        public string ThicknessUOM { get; set; }
    }

    public class TakeoffTemplateImportAreaItem : TakeoffTemplateImportItem
    {
        public string ThicknessUOM { get; set; }
    }

    public class TakeoffTemplateImportVolumeItem : TakeoffTemplateImportItem
    {
    }

    public class TakeoffTemplateImportUndefinedItem : TakeoffTemplateImportItem
    {
    }
}
