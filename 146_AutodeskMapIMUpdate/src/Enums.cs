/*
 * Declares enums for update message kinds, structure-update error handling and category kinds.
 */
namespace Autodesk.Map.IM.Update
{
    public enum UpdateMessageType { UserAndLog, User, Log, Error, Append, COLUMN_ADD, COLUMN_MODIFY, TABLE_ADD, SEQ_START_VALUE_CHANGE, INDEX_ADD, Default, Information }

    /// <summary>
    /// Skip has value zero, so it is the default handling when none is set.
    /// </summary>
    public enum StructureUpdateExceptionHandling { Skip, ThrowException }

    public enum CategoryType { Module, Extension }
}
