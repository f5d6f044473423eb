using System;
using System.Collections.Generic;
using Microsoft.CSharp.RuntimeBinder;
using Inventor;

namespace iLogic.EntityNameStorage
{
    // In-memory lookup for object to key mapping.
    // When reopening a busted assembly or export iPart factory unloads it.  Persistent EntityHandleAttributeSet
    // only works if the geometry is always loaded.
    //
    // The context key is set in a DocumentAtt attribute set to allow persistance, but then nulled out to allow the document to be unloaded.
    // The same document can be inserted under different context keys by reusing the DocumentAtt attribute set.
    // Most importantly when an assembly is then busted the parts match up to the correct context keys.
    // Without this the key context is forgotten and all the references are lost.
    //
    // Even when a document isn't unloaded the context key is lost so this should never be the sole mechanism.
    // The persistant EntityHandleAttributeSet shoudl always be updated for edited entities.


    public class EntityKeyRefAttributeSet : EntityAttributeSetBase
    {
        // NOTE: for ASM part the attribute byte array corresponds to the FatherReferenceKey (i.e. parent assembly)
        private const string ContextKeyByteAtt = "iLogicPartContextKeyByte";
        private const string ContextKeyValAtt = "iLogicPartContextKeyVal";

        readonly Inventor.PartDocument m_partDoc;

        public EntityKeyRefAttributeSet(Inventor.AssemblyDocument assemblyDoc, Inventor.PartDocument partDoc) : base(assemblyDoc)
        {
            m_partDoc = partDoc;
        }

        //Getter

        public override string GetEntityName(object entityObject)
        {
            // See if have a previously used key for this object.
            var key = FindInCache(entityObject);
            // An empty string means the entity was not cached. Cached entities skip the attribute
            // writes and the transaction.
            if (key != string.Empty)
                return key;

            Inventor.Transaction txn = null;
            try
            {
                int ContextKey = GetContextKey();

                byte[] refKey = new byte[] { };
                switch (CadObjectUtil.GetObjectType(entityObject))
                {
                    case Inventor.ObjectTypeEnum.kFaceProxyObject:
                    case Inventor.ObjectTypeEnum.kEdgeProxyObject:
                    case Inventor.ObjectTypeEnum.kUserCoordinateSystemProxyObject:
                        ((dynamic)entityObject).GetReferenceKey(ref refKey, ContextKey);
                        break;
                    // Only face, edge and coordinate-system proxies get names. Other objects
                    // return an empty string and write nothing.
                    default:
                        return string.Empty;
                }

                // One time per document create a cache of the names.  The attributes don't change because the same key is always
                // mapped to the same name.  If a name is added it will be unique.
                m_usedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                var HandleSet = m_doc.AttributeSets;
                if (HandleSet.get_NameIsUsed(EntitySetName))
                {
                    foreach (Inventor.Attribute attribute in HandleSet[EntitySetName])
                        if (attribute.ValueType == Inventor.ValueTypeEnum.kByteArrayType)
                            m_usedNames.Add(GetKeyFromAttributeName(attribute.Name));         // convert back to a normal key
                }

                // Generate a unique key name (without file name).  We only want a portable attribute.
                key = new EntityNaming(this, entityObject).AutoName();

                var name = GetAttributeNameFromKey(key);

                // Store a new attribute in both the assembly document.
                txn = StartTxn();

                // Store the key so can resolve when reopen the document
                GetAttribute(m_doc.AttributeSets, EntitySetName, name, CreateAtt.New, refKey, Inventor.ValueTypeEnum.kByteArrayType);
                // Store the contextKey that is needed to lookup the key for the part.
                var bytes = new byte[] { };
                // The context is serialized into the assembly because the integer key alone is
                // lost once the part is closed or unloaded. GetEntity restores it from these
                // bytes.
                m_partDoc.ReferenceKeyManager.SaveContextToArray(ContextKey, ref bytes);
                GetAttribute(m_doc.AttributeSets, EntitySetName, name + ContextKeyByteAtt, CreateAtt.New, bytes, Inventor.ValueTypeEnum.kByteArrayType);
                // Store the contextKey that allows is to lookup the key in a transient attribute in a transient attribute set that will be deleted when the part document is closed.
                GetAttribute(m_partDoc.AttributeSets, EntitySetNameTransient, name + ContextKeyValAtt, CreateAtt.NewTransient, ContextKey, Inventor.ValueTypeEnum.kIntegerType);

                // Save in the cache.
                AddToCache(entityObject, key);
            }
            catch
            {
                // The transaction is handled and then the exception is rethrown, so callers still
                // see the failure. The cache is not updated on failure.
                OnCatchTxnError(ref txn);
                throw;
            }
            // Reached only on success. A plain return exits early for unsupported types, and that
            // happens before a transaction starts.
            OnEndTxn(txn);

            return key;
        }

        //Setter

        public override object GetEntity(string name)
        {
            var sourceName = GetAttributeNameFromKey(name);

            // When the key is stored in the assembyly ASM part keys are saved with a saved context key.
            // But the context key is not retained.  When there is is opportunity to lookup the entity in a part document
            // a transient context is gerenated and stashed in an attribute.
            //
            var keyAtt = GetAttribute(m_doc.AttributeSets, EntitySetName, sourceName + ContextKeyByteAtt, CreateAtt.No, null, Inventor.ValueTypeEnum.kIntegerType);
            // A name without stored context bytes is not a proxy key saved by this class, so null
            // is returned.
            if (keyAtt != null)
            {
                var attributeSet = m_doc.AttributeSets[EntitySetName];
                if (attributeSet.get_NameIsUsed(sourceName))
                {
                    var nameAtt = attributeSet[sourceName];
                    if (nameAtt.ValueType == Inventor.ValueTypeEnum.kByteArrayType)
                    {
                        object solutionNature;
                        int ContextKey;

                        // Look for an existing transient context key to use.
                        var ctxkeyAtt = GetAttribute(m_partDoc.AttributeSets, EntitySetNameTransient, sourceName + ContextKeyValAtt, CreateAtt.No, null, Inventor.ValueTypeEnum.kIntegerType);
                        // A transient key from an earlier call in this session wins over reloading
                        // from the saved bytes. Both paths end with the same integer context key
                        // used for binding.
                        if (ctxkeyAtt == null)
                        {
                            byte[] bytes = (byte[])keyAtt.Value;
                            // The saved context bytes become a live context key only within this
                            // session, so it is stashed in a transient attribute on the part, and
                            // later lookups reuse it instead of loading the context again.
                            ContextKey = m_partDoc.ReferenceKeyManager.LoadContextFromArray(ref bytes);
                            GetAttribute(m_partDoc.AttributeSets, EntitySetNameTransient, sourceName + ContextKeyValAtt, CreateAtt.NewTransient, ContextKey, Inventor.ValueTypeEnum.kIntegerType);
                        }
                        else
                            ContextKey = (int)ctxkeyAtt.Value;

                        var attval = (byte[])(nameAtt.Value);
                        var ret = m_partDoc.ReferenceKeyManager.BindKeyToObject(ref attval, ContextKey, out solutionNature);
                        // Any other solution nature returns null, the same result as a name that
                        // was never stored.
                        switch ((Inventor.SolutionNatureEnum)solutionNature)
                        {
                            case Inventor.SolutionNatureEnum.kSingleObjectNature:
                                return ret;
                            // When the key resolves to several objects, the first one is returned;
                            // ObjectCollection indexing starts at 1. An empty collection falls
                            // through and returns null.
                            case Inventor.SolutionNatureEnum.kObjectCollectionNature:
                                var col = ret as Inventor.ObjectCollection;
                                if (col != null && col.Count != 0)
                                    return col[1];
                                break;
                        }
                    }
                }
            }
            return null;
        }

        //Cache

        private class DocumentCache
        {
            public readonly Dictionary<object, string> m_cachedPairs;
            public readonly Inventor.AssemblyDocument m_doc;

            public DocumentCache(object entity, string name, Inventor.AssemblyDocument doc)
            {
                m_cachedPairs = new Dictionary<object, string>();
                m_cachedPairs.Add(entity, name);
                m_doc = doc;
            }
        }

        /// <summary>
        /// This is static, so it is shared by all instances. Entries are kept for each assembly
        /// document until ClearCache removes them.
        /// </summary>
        private static List<DocumentCache> m_cachedData;

        /// <summary>
        /// Removes only the first entry that matches. AddToCache never adds a second entry for the
        /// same document.
        /// </summary>
        public static void ClearCache(Inventor.AssemblyDocument document)
        {
            if (m_cachedData != null)
            {
                for (int i = 0; i < m_cachedData.Count; i++)
                {
                    if (m_cachedData[i].m_doc == document)
                    {
                        m_cachedData.RemoveAt(i);
                        return;
                    }
                }
            }
        }

        //Helpers

        private int GetContextKey()
        {
            // Any integer attribute in the part's transient set is taken as the context key. All
            // names for this part therefore share one context, the one created first or restored
            // first.
            if (m_partDoc.AttributeSets.get_NameIsUsed(EntitySetNameTransient))
            {
                foreach (Inventor.Attribute attribute in m_partDoc.AttributeSets[EntitySetNameTransient])
                {
                    if (attribute.ValueType == Inventor.ValueTypeEnum.kIntegerType)
                        return (int)attribute.Value;
                }
            }
            // A new context is created only when the part holds no transient key yet.
            // GetEntityName then records it transiently, so the next call finds it.
            return m_partDoc.ReferenceKeyManager.CreateKeyContext();
        }

        private string GetAttributeNameFromKey(string key)
        {
            // Attribute names use "Proxy_" where keys use AssemblyKeyStr. GetKeyFromAttributeName
            // reverses this mapping.
            return key.Replace(EntityNaming.AssemblyKeyStr, "Proxy_");
        }

        private string GetKeyFromAttributeName(string key)
        {
            return key.Replace("Proxy_", EntityNaming.AssemblyKeyStr);
        }

        private void AddToCache(object entity, string name)
        {
            if (m_cachedData == null)
                m_cachedData = new List<DocumentCache>();

            // Uses reference equality on the document, which matches the check in FindInCache.
            var cachedData = m_cachedData.Find(x => (object)x.m_doc == (object)m_doc);
            if (cachedData == null)
                m_cachedData.Add(new DocumentCache(entity, name, (Inventor.AssemblyDocument)m_doc));
            else
                cachedData.m_cachedPairs.Add(entity, name);

        }

        private string FindInCache(object entity)
        {
            if (m_cachedData != null)
            {
                var cachedData = m_cachedData.Find(x => (object)x.m_doc == (object)m_doc);
                if (cachedData != null)
                {
                    if (cachedData.m_cachedPairs.ContainsKey(entity))
                        return cachedData.m_cachedPairs[entity];
                }
            }
            return string.Empty;
        }
    }
}
