/*
 * Drives the single comment entity returned by LcTkCommentEntity.GetCommentEntity: it refreshes
 * the entity, points it at a table row, or clears it.
 */
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class TakeoffCommentUtility
    {
        public static unsafe void RefreshCommentEntity()
        {
            LcTkCommentEntity.RefreshCommentEntity(LcTkCommentEntity.GetCommentEntity());
        }
        public static unsafe void ClearCommentEntity()
        {
            // Clearing passes NO_CONFIG_TABLE with -1 for both id and index.
            LcTkCommentEntity.ChangeCommentEntity(LcTkCommentEntity.GetCommentEntity(), global::LcTkUtility.ConfigTableName.NO_CONFIG_TABLE, -1, -1);
        }
        public static unsafe void ChangeCommentEntity(LcTkTableEnum type, long id, int index)
        {
            // LcTkTableEnum is cast straight to ConfigTableName, so the numeric values of the two
            // enums must line up.
            LcTkCommentEntity.ChangeCommentEntity(LcTkCommentEntity.GetCommentEntity(), ((global::LcTkUtility.ConfigTableName)type), id, index);
        }
        public static unsafe void ChangeCommentEntity(LcTkTableEnum type, long id)
        {
            // This behaves like the three-argument overload called with index -1.
            LcTkCommentEntity.ChangeCommentEntity(LcTkCommentEntity.GetCommentEntity(), ((global::LcTkUtility.ConfigTableName)type), id, -1);
        }
    }
}
