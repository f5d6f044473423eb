// Stands in for the parametric CAD host's COM API (namespace Inventor): the document, its
// attribute sets and the host objects that iLogic code calls. Plain interfaces: the host
// program implements them; these stand-ins let the add-in code compile and run against
// whatever object the host (or a test) hands in.
using System.Collections;

namespace Inventor
{
    public partial interface _Document
    {
        string FullFileName { get; }
        string DisplayName { get; }
        string InternalName { get; }
        DocumentTypeEnum DocumentType { get; }
        AttributeSets AttributeSets { get; }
        ReferenceKeyManager ReferenceKeyManager { get; }
        DocumentsEnumerator ReferencedDocuments { get; }
    }

    public partial interface ReferenceKeyManager
    {
        object BindKeyToObject(ref byte[] ReferenceKey, int KeyContext, out object MatchType);
    }

    public partial interface DocumentsEnumerator : IEnumerable
    {
        int Count { get; }
    }

    public partial interface Document : _Document
    {
    }

    public partial interface Attribute
    {
        string Name { get; }
        object Value { get; set; }
        ValueTypeEnum ValueType { get; }
        void Delete();
    }

    public partial interface AttributeSet : IEnumerable
    {
        string Name { get; }
        int Count { get; }
        Attribute this[object index] { get; }
        Attribute Add(string AttributeName, ValueTypeEnum ValueType, object Value);
        NameIsUsedLookup NameIsUsed { get; }
        object Parent { get; }
        void Delete();
    }

    public partial interface AttributeSets : IEnumerable
    {
        int Count { get; }
        AttributeSet this[object index] { get; }
        AttributeSet Add(string AttributeSetName, bool CopyWithOwner = false);
        object Parent { get; }
        NameIsUsedLookup NameIsUsed { get; }
    }

    /// <summary>
    /// The indexed property NameIsUsed[name] of attribute sets and their collection.
    /// </summary>
    public partial interface NameIsUsedLookup
    {
        bool this[string name] { get; }
    }

    public partial interface Documents : IEnumerable
    {
        int Count { get; }
    }

    public partial interface TransactionManager
    {
        Transaction CurrentTransaction { get; }
        Transaction StartTransaction(_Document Document, string DisplayName);
    }

    public partial interface Transaction
    {
        int Id { get; }
        string DisplayName { get; }
        bool HasParentTransaction { get; }
        Transaction ParentTransaction { get; }
        Transactions ChildTransactions { get; }
        void End();
        void Abort();
    }

    public partial interface Transactions : IEnumerable
    {
        int Count { get; }
    }

    public enum ValueTypeEnum
    {
        kIntegerType,
        kDoubleType,
        kStringType,
        kByteArrayType,
    }

    public enum DocumentTypeEnum
    {
        kUnknownDocumentObject,
        kPartDocumentObject,
        kAssemblyDocumentObject,
        kDrawingDocumentObject,
        kPresentationDocumentObject,
        kDesignElementDocumentObject,
        kForeignModelDocumentObject,
        kSATFileDocumentObject,
        kNoDocument,
        kNestingDocument,
    }
}
