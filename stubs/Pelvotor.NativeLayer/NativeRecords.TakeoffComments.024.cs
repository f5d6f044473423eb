// Stands in for the host's take-off comment entity behind part 024's TakeoffCommentUtility: the
// one row (its table, id and cell index) whose comments the take-off comments show. Kept for
// real: the entity keeps the row it was last pointed at, nothing at first (no table, id and index
// -1). The host's comments view cannot be had: a refresh has nothing to redraw.
public unsafe partial struct LcTkCommentEntity
{
    private static readonly LcTkCommentEntity* s_entity = NewEntity();

    private LcTkUtility.ConfigTableName m_table;
    private long m_id;
    private int m_index;

    private static LcTkCommentEntity* NewEntity()
    {
        LcTkCommentEntity* entity = (LcTkCommentEntity*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(LcTkCommentEntity)).ToPointer();
        ChangeCommentEntity(entity, LcTkUtility.ConfigTableName.NO_CONFIG_TABLE, -1, -1);
        return entity;
    }

    public static LcTkCommentEntity* GetCommentEntity() { return s_entity; }

    public static void ChangeCommentEntity(LcTkCommentEntity* entity, LcTkUtility.ConfigTableName table, long id, int index)
    {
        entity->m_table = table;
        entity->m_id = id;
        entity->m_index = index;
    }

    public static void RefreshCommentEntity(LcTkCommentEntity* entity) { }
}
