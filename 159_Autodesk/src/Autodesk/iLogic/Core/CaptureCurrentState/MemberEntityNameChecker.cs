/*
 * Records a member-document entity as a reference key plus a key context, then later checks
 * whether that key still binds in the member document to an entity with a given name.
 */
using System.Runtime.CompilerServices;
using Inventor;
using iLogic.EntityNameStorage;

namespace Autodesk.iLogic.Core.CaptureCurrentState;

internal class MemberEntityNameChecker
{
    private readonly ReferenceKeyManager _refMan;
    private byte[] _keyArray;
    private byte[] _keyContextArray;

    internal MemberEntityNameChecker(ModelStateEntityPair modelStatePair)
    {
        _refMan = modelStatePair.MemberDocument.ReferenceKeyManager;
        var ctx = _refMan.CreateKeyContext();
        
        _keyArray = [];
        modelStatePair.MemberEntity.GetReferenceKey(ref _keyArray, ctx);
        
        _keyContextArray = [];
        _refMan.SaveContextToArray(ctx, ref _keyContextArray);
    }

    internal bool NewEntityMatchesName(string entityName)
    {
        // The context is reloaded from the saved bytes on each call, so the check can run any
        // number of times.
        var destContext = _refMan.LoadContextFromArray(ref _keyContextArray);

        if (_refMan.CanBindKeyToObject(ref _keyArray, destContext, out object entity, out _))
        {
            if (entity is ObjectCollection col)
            {
                // A collection result stands for its first item; an empty one counts as no match.
                entity = col.Count > 0 ? col[0] : null;
            }

            if (entity != null)
            {
                return EntityNameUtil.GetEntityName(entity) == entityName;
            }
        }

        return false;
    }
}
