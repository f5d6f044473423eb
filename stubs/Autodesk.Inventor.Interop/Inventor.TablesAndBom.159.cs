// Stands in for the parametric CAD host's COM API (namespace Inventor): the tables of iParts,
// iAssemblies and iFeatures, and an assembly's bill of materials. Plain interfaces implemented
// by the host program; only the members that iLogic calls.
using System.Collections;

namespace Inventor
{
    public enum FileFormatEnum
    {
        kMicrosoftExcelFormat = 70401,
        kdBASEIVFormat = 70402,
        kdBASEIIIFormat = 70403,
        kTextFileTabDelimitedFormat = 70404,
        kTextFileCommaDelimitedFormat = 70405,
        kUnicodeTextFileTabDelimitedFormat = 70406,
        kUnicodeTextFileCommaDelimitedFormat = 70407,
    }

    public enum BOMViewTypeEnum
    {
        kModelDataBOMViewType = 62465,
        kStructuredBOMViewType = 62466,
        kPartsOnlyBOMViewType = 62467,
    }

    public enum BOMStructureEnum
    {
        kDefaultBOMStructure = 51969,
        kNormalBOMStructure = 51970,
        kPhantomBOMStructure = 51971,
        kReferenceBOMStructure = 51972,
        kPurchasedBOMStructure = 51973,
        kInseparableBOMStructure = 51974,
        kVariesBOMStructure = 51975,
    }

    public partial interface BOM
    {
        BOMViews BOMViews { get; }
    }

    public partial interface BOMViews : IEnumerable
    {
        BOMView this[object Index] { get; }
    }

    public partial interface BOMView
    {
        BOMViewTypeEnum ViewType { get; }
        /// <summary>
        /// BOMRowsEnumerator here can only be enumerated, with no Count or indexer, unlike
        /// Inventor's, which has both; rows are reached by foreach.
        /// </summary>
        BOMRowsEnumerator BOMRows { get; }
        void Export(string FileName, FileFormatEnum FileFormat, object Options = null);
    }

    public partial interface BOMRowsEnumerator : IEnumerable
    {
    }

    public partial interface BOMRow
    {
        BOMStructureEnum BOMStructure { get; }
        string TotalQuantity { get; set; }
        bool TotalQuantityOverridden { get; set; }
        ComponentDefinitionsEnumerator ComponentDefinitions { get; }
    }

    public partial interface ComponentDefinitionsEnumerator : IEnumerable
    {
    }

    public partial interface AssemblyComponentDefinition
    {
        BOM BOM { get; }
        iAssemblyFactory iAssemblyFactory { get; }
        iAssemblyMember iAssemblyMember { get; }
    }

    public partial interface PartComponentDefinition
    {
        iPartFactory iPartFactory { get; }
        iPartMember iPartMember { get; }
    }

    public partial interface ComponentOccurrence
    {
        bool IsiPartMember { get; }
        bool IsiAssemblyMember { get; }
        void ChangeRowOfiPartMember(object NewRow, object CustomInput = null);
        void ChangeRowOfiAssemblyMember(object NewRow, object Options = null);
    }

    public partial interface iPartFactory
    {
        iPartTableRows TableRows { get; }
        iPartTableColumns TableColumns { get; }
        iPartTableRow DefaultRow { get; set; }
        string MemberCacheDir { get; }
        bool CustomFactory { get; }
        iPartMember CreateMember(object Row = null);
        iPartMember CreateCustomMember(string FullFileName, object Row, object CustomInput);
    }

    public partial interface iAssemblyFactory
    {
        iAssemblyTableRows TableRows { get; }
        iAssemblyTableColumns TableColumns { get; }
        iAssemblyTableRow DefaultRow { get; set; }
    }

    public partial interface iPartMember
    {
        iPartTableRow Row { get; }
        bool CustomMember { get; }
        PartComponentDefinition Parent { get; }
    }

    public partial interface iAssemblyMember
    {
        iAssemblyTableRow Row { get; }
    }

    public partial interface iPartTableRows : IEnumerable
    {
        int Count { get; }
        iPartTableRow this[object Index] { get; }
    }

    public partial interface iAssemblyTableRows : IEnumerable
    {
        int Count { get; }
        iAssemblyTableRow this[object Index] { get; }
    }

    public partial interface iPartTableRow : IEnumerable
    {
        int Index { get; }
        string MemberName { get; }
        string PartName { get; }
        iPartTableCell this[object Index] { get; }
    }

    public partial interface iAssemblyTableRow : IEnumerable
    {
        int Index { get; }
        string MemberName { get; }
        iAssemblyTableCell this[object Index] { get; }
    }

    public partial interface iPartTableCell
    {
        string Value { get; }
    }

    public partial interface iAssemblyTableCell
    {
        string Value { get; }
    }

    public partial interface iPartTableColumns : IEnumerable
    {
        /// <summary>
        /// Neither this collection nor iFeatureTableColumns has an indexer here, unlike Inventor's
        /// column collections, which have Item; columns are reached only by enumerating them.
        /// </summary>
        int Count { get; }
    }

    public partial interface iAssemblyTableColumns : IEnumerable
    {
        int Count { get; }
    }

    public partial interface iPartTableColumn
    {
        int Index { get; }
        string Heading { get; }
    }

    public partial interface iAssemblyTableColumn
    {
        int Index { get; }
        string Heading { get; }
    }

    public partial interface iFeature : PartFeature
    {
        iFeatureDefinition iFeatureDefinition { get; }
    }

    public partial interface PunchToolFeature : PartFeature
    {
        iFeatureDefinition iFeatureDefinition { get; }
    }

    public partial interface iFeatureDefinition
    {
        bool IsTableDriven { get; }
        iFeatureTable iFeatureTable { get; }
        iFeatureTableRow ActiveTableRow { get; set; }
    }

    public partial interface iFeatureTable
    {
        iFeatureTableRows iFeatureTableRows { get; }
        iFeatureTableColumns iFeatureTableColumns { get; }
    }

    public partial interface iFeatureTableRows : IEnumerable
    {
        int Count { get; }
        iFeatureTableRow this[object Index] { get; }
    }

    public partial interface iFeatureTableRow : IEnumerable
    {
        int Index { get; }
        string MemberName { get; }
        iFeatureTableCell this[object Index] { get; }
    }

    public partial interface iFeatureTableCell
    {
        string Value { get; }
        iFeatureTableColumn Column { get; }
    }

    public partial interface iFeatureTableColumns : IEnumerable
    {
        int Count { get; }
    }

    public partial interface iFeatureTableColumn
    {
        int Index { get; }
        string Heading { get; }
        string DisplayHeading { get; }
        string FormattedHeading { get; }
    }
}
