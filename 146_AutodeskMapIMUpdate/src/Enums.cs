namespace Autodesk.Map.IM.Update
{
    public enum UpdateMessageType { UserAndLog, User, Log, Error, Append}

    /// <summary>
    /// Skip is the first member, so an unset value means skip.
    /// </summary>
    public enum StructureUpdateExceptionHandling { Skip, ThrowException }

    public enum CategoryType { Module, Extension }
}
