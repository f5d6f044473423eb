// Stands in for the host's native functions behind the managed saved items, groups, comments and
// item paths. The host cannot be had: every function does nothing and returns the default value
// (no name, no parent, not a group, nothing found).
public static unsafe partial class NativeMethods
{
    public static bool SavedItemIsGroup(LcOpSavedItem* item) { return default; }
    public static LcOpSavedItem* SavedItemCreateCopy(LcOpSavedItem* item) { return default; }
    public static char* SavedItemGetName(LcOpSavedItem* item) { return default; }
    public static void SavedItemSetName(LcOpSavedItem* item, char* name) { }
    public static LcOpCommentList* SavedItemGetComments(LcOpSavedItem* item) { return default; }
    public static LcOpGroupItem* SavedItemGetParent(LcOpSavedItem* item) { return default; }
    public static void SavedItemGetGuid(LcOpSavedItem* item, System.Guid* guid) { *guid = default; }
    public static void SavedItemSetGuid(LcOpSavedItem* item, System.Guid* guid) { }
    public static bool GroupItemCanAddType(LcOpGroupItem* group, int savedItemType) { return default; }
    public static void GroupItemRemoveAllChildren(LcOpGroupItem* group) { }
    public static int GroupItemFindChildByName(LcOpGroupItem* group, char* name) { return -1; }
    public static int GroupItemFindChildByGuid(LcOpGroupItem* group, System.Guid* guid) { return -1; }
    public static void GroupItemSort(LcOpGroupItem* group, bool recurse) { }
    public static int CommentGetStatus(LcOpComment* comment) { return default; }
    public static char* CommentGetUser(LcOpComment* comment) { return default; }
    public static long CommentGetTime(LcOpComment* comment) { return default; }
    public static long CommentGetId(LcOpComment* comment) { return default; }
    public static bool ElementItemPathIsNull(LcOpElementItemPath* path) { return true; }
    public static char* ElementItemPathGetPath(LcOpElementItemPath* path) { return default; }
}

public static unsafe partial class NativeFunctions
{
    public static LcOpSavedItem.GuiState unv(LcOpSavedItem* item) { return default; }
}
