using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Inventor;

namespace Autodesk.iLogic.Core.Tests
{
    /// <summary>
    /// What the host hands to the add-in in these tests: a document whose attribute sets live in
    /// memory, and an application object with a transaction manager. The host's objects are
    /// proxies that answer the members used here by name, so members added to the host API later
    /// need no change here.
    /// </summary>
    internal static class Host
    {
        internal static Document NewDocument(string fullFileName, DocumentTypeEnum type)
        {
            string internalName = "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}";
            AttributeSets sets = null;
            Document doc = null;
            doc = HostObject.Create<Document>((name, args) =>
            {
                switch (name)
                {
                    case "get_FullFileName":
                    case "get_FullDocumentName": return fullFileName;
                    case "get_DisplayName": return System.IO.Path.GetFileNameWithoutExtension(fullFileName);
                    case "get_InternalName": return internalName;
                    case "get_DocumentType": return type;
                    case "get_AttributeSets": return sets;
                    case "get_ReferencedDocuments": return null;
                    default: throw new NotSupportedException(name);
                }
            });
            sets = NewAttributeSets(doc);
            return doc;
        }

        private static AttributeSets NewAttributeSets(object parent)
        {
            var list = new List<AttributeSet>();
            AttributeSets sets = null;
            sets = HostObject.Create<AttributeSets>((name, args) =>
            {
                switch (name)
                {
                    case "get_Count": return list.Count;
                    case "get_Item": return args[0] is int i ? list[i - 1] : list.First(s => s.Name == (string)args[0]);
                    case "Add":
                        var set = NewAttributeSet((string)args[0], list, sets);
                        list.Add(set);
                        return set;
                    case "get_Parent": return parent;
                    case "get_NameIsUsed": return NameLookup(n => list.Any(s => s.Name == n));
                    case "GetEnumerator": return list.ToList().GetEnumerator();
                    default: throw new NotSupportedException(name);
                }
            });
            return sets;
        }

        private static AttributeSet NewAttributeSet(string setName, List<AttributeSet> owner, AttributeSets parent)
        {
            var attributes = new List<Inventor.Attribute>();
            AttributeSet set = null;
            set = HostObject.Create<AttributeSet>((name, args) =>
            {
                switch (name)
                {
                    case "get_Name": return setName;
                    case "get_Count": return attributes.Count;
                    case "get_Item": return args[0] is int i ? attributes[i - 1] : attributes.First(a => a.Name == (string)args[0]);
                    case "Add":
                        var attribute = NewAttribute((string)args[0], (ValueTypeEnum)args[1], args[2], attributes);
                        attributes.Add(attribute);
                        return attribute;
                    case "get_NameIsUsed": return NameLookup(n => attributes.Any(a => a.Name == n));
                    case "get_Parent": return parent;
                    case "Delete": owner.Remove(set); return null;
                    case "GetEnumerator": return attributes.ToList().GetEnumerator();
                    default: throw new NotSupportedException(name);
                }
            });
            return set;
        }

        private static Inventor.Attribute NewAttribute(string attributeName, ValueTypeEnum type, object value, List<Inventor.Attribute> owner)
        {
            Inventor.Attribute attribute = null;
            attribute = HostObject.Create<Inventor.Attribute>((name, args) =>
            {
                switch (name)
                {
                    case "get_Name": return attributeName;
                    case "get_Value": return value;
                    case "set_Value": value = args[0]; return null;
                    case "get_ValueType": return type;
                    case "Delete": owner.Remove(attribute); return null;
                    default: throw new NotSupportedException(name);
                }
            });
            return attribute;
        }

        private static NameIsUsedLookup NameLookup(Func<string, bool> isUsed)
        {
            return HostObject.Create<NameIsUsedLookup>((name, args) =>
                name == "get_Item" ? (object)isUsed((string)args[0]) : throw new NotSupportedException(name));
        }

        internal static InventorServerObject NewApplication()
        {
            int nextId = 1;
            var transactions = HostObject.Create<TransactionManager>((name, args) =>
            {
                switch (name)
                {
                    case "get_CurrentTransaction": return null;
                    case "StartTransaction": return NewTransaction(nextId++, (string)args[1]);
                    default: throw new NotSupportedException(name);
                }
            });
            return HostObject.Create<InventorServerObject>((name, args) =>
                name == "get_TransactionManager" ? transactions : null);
        }

        private static Transaction NewTransaction(int id, string displayName)
        {
            return HostObject.Create<Transaction>((name, args) =>
            {
                switch (name)
                {
                    case "get_Id": return id;
                    case "get_DisplayName": return displayName;
                    case "get_HasParentTransaction": return false;
                    case "End":
                    case "Abort":
                    case "get_ParentTransaction":
                    case "get_ChildTransactions": return null;
                    default: throw new NotSupportedException(name);
                }
            });
        }
    }

    /// <summary>
    /// A host object of interface type T whose members are answered by a handler, by member name.
    /// </summary>
    internal sealed class HostObject : RealProxy, IRemotingTypeInfo
    {
        private readonly Type _type;
        private readonly Func<string, object[], object> _handler;
        private object _proxy;

        private HostObject(Type type, Func<string, object[], object> handler)
            : base(type)
        {
            _type = type;
            _handler = handler;
        }

        internal static T Create<T>(Func<string, object[], object> handler)
        {
            var host = new HostObject(typeof(T), handler);
            host._proxy = host.GetTransparentProxy();
            return (T)host._proxy;
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            object result;
            switch (call.MethodName)
            {
                case "GetHashCode": result = RuntimeHelpers.GetHashCode(this); break;
                case "Equals": result = ReferenceEquals(call.InArgs[0], _proxy); break;
                case "GetType": result = _type; break;
                case "ToString": result = _type.Name; break;
                default: result = _handler(call.MethodName, call.InArgs); break;
            }
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }

        public string TypeName { get; set; }

        public bool CanCastTo(Type fromType, object o)
        {
            return fromType.IsAssignableFrom(_type);
        }
    }
}
