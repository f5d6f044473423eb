/*
 * For a part that is a model-state member, finds the factory-document entity that corresponds to a
 * member entity, using a reference key saved in the member and bound in the factory. If the
 * factory's active model state differs from the member's, the member's state is activated in the
 * factory, and Dispose switches it back, so the pair should be disposed only after the factory
 * entity has been used. For a non-member part the constructor stops early, and the document and
 * entity properties stay null.
 */
using System;
using System.Runtime.CompilerServices;
using Inventor;

namespace Autodesk.iLogic.Core.CaptureCurrentState;

internal class ModelStateEntityPair : IDisposable
{
    private readonly string _originalModelState;
    private bool _disposed;

    internal bool IsMemberDocument { get; }
    internal PartDocument FactoryDocument { get; }
    internal PartDocument MemberDocument { get; }
    internal dynamic MemberEntity { get; }
    internal dynamic FactoryEntity { get; }

    internal ModelStateEntityPair(PartDocument partDoc, dynamic entity)
    {
        var pcd = partDoc.ComponentDefinition;

        IsMemberDocument = pcd.IsModelStateMember;
        if (!IsMemberDocument)
        {
            return;
        }

        MemberDocument = partDoc;
        MemberEntity = entity;
        FactoryDocument = pcd.FactoryDocument as PartDocument;

        var memberState = MemberDocument.ModelStateName;
        var factoryState = FactoryDocument.ModelStateName;

        // The old state is remembered only when the states differ; Dispose checks it, so when the
        // states are equal there is nothing to restore.
        if (memberState != factoryState)
        {
            _originalModelState = factoryState;
            FactoryDocument.ComponentDefinition.ModelStates[memberState].Activate();
        }

        FactoryEntity = FindInFactory();
    }

    private dynamic FindInFactory()
    {
        var refMan = MemberDocument.ReferenceKeyManager;
        var ctx = refMan.CreateKeyContext();
        
        byte[] keyArray = [];
        MemberEntity.GetReferenceKey(ref keyArray, ctx);

        byte[] contextArray = [];
        refMan.SaveContextToArray(ctx, ref contextArray);

        // Switch the propagation direction of the reference key manager by loading context in the 'to' document.
        var factoryRefMan = FactoryDocument.ReferenceKeyManager;
        var destContext = factoryRefMan.LoadContextFromArray(ref contextArray);

        if (factoryRefMan.CanBindKeyToObject(ref keyArray, destContext, out object entity, out _))
        {
            if (entity is ObjectCollection col)
            {
                // A collection result is reduced to its first item, or to null if the collection
                // is empty.
                entity = col.Count > 0 ? col[0] : null;
            }

            return entity;
        }

        return null;
    }

    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        try
        {
            if (!string.IsNullOrEmpty(_originalModelState))
            {
                FactoryDocument.ComponentDefinition.ModelStates[_originalModelState].Activate();
            }
        }
        finally
        {
            _disposed = true;
        }
    }
}
