namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
    /// <summary>
    /// The value equality and ordering that SimpleAccess and its reader and editor share: two
    /// accessors compare by the values they read, and a null one is never equal and sorts first.
    /// </summary>
    public abstract partial class SimpleAccess<SimpleFieldType, SimpleType>
    {
        protected bool EquatableEquals(SimpleAccess<SimpleFieldType, SimpleType> rhs)
        {
            if ((object)rhs == null) return false;
            return ComparableCompareTo(rhs) == 0;
        }

        protected int ComparableCompareTo(SimpleAccess<SimpleFieldType, SimpleType> rhs)
        {
            if ((object)rhs == null) return 1;
            SimpleType lhsValue = SimpleValue;
            SimpleType rhsValue = rhs.SimpleValue;
            if (lhsValue == null) return rhsValue == null ? 0 : -1;
            return lhsValue.CompareTo(rhsValue);
        }
    }
}
