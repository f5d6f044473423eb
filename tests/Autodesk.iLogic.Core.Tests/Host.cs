/*
 * Builds the host objects the tests give the add-in. Each object is a transparent remoting proxy
 * whose calls go to a lambda that switches on the member name. State such as attribute lists,
 * attribute values, flags and the current transaction lives in locals those lambdas capture.
 * Documents, attribute sets and attributes nest this way, and each set or attribute removes itself
 * from its owner's list on Delete. The part proxy answers its own members and forwards the rest by
 * reflection to a plain document. HostEvents records add_ and remove_ calls so tests can fetch and
 * raise the combined handler. Most lambdas throw NotSupportedException for a member they don't
 * name.
 */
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
            // A braced, upper-case GUID string, unique for each document.
            string internalName = "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}";
            // Declared before the lambda that captures them. The sets need the finished document
            // as parent, so they are assigned afterwards, and get_AttributeSets reads the variable
            // only when called.
            AttributeSets sets = null;
            Document doc = null;
            doc = HostObject.Create<Document>((name, args) =>
            {
                switch (name)
                {
                    case "get_FullFileName":
                    case "get_FullDocumentName": return fullFileName;
                    // Drops folder and extension: "/parts/Bracket.ipt" gives "Bracket".
                    case "get_DisplayName": return System.IO.Path.GetFileNameWithoutExtension(fullFileName);
                    case "get_InternalName": return internalName;
                    case "get_DocumentType": return type;
                    case "get_AttributeSets": return sets;
                    case "get_ReferencedDocuments": return null;
                    case "get_ReferencingDocuments": return null;
                    default: throw new NotSupportedException(name);
                }
            });
            sets = NewAttributeSets(doc);
            return doc;
        }

        /// <summary>
        /// The parameter with a reference key: its name, which the part's key manager binds back.
        /// </summary>
        internal static Parameter WithReferenceKey(Parameter parameter)
        {
            // Every member other than GetReferenceKey is invoked by reflection on the wrapped
            // parameter.
            return HostObject.Create<Parameter>((name, args) =>
            {
                if (name != "GetReferenceKey")
                    return typeof(Parameter).GetMethod(name).Invoke(parameter, args);
                // The key is written into the first argument. HostObject passes that array back as
                // the out arguments, so the caller receives the bytes.
                args[0] = System.Text.Encoding.UTF8.GetBytes(parameter.Name);
                return null;
            });
        }

        internal static AttributeSets NewAttributeSets(object parent)
        {
            var list = new List<AttributeSet>();
            AttributeSets sets = null;
            // sets is captured so each new AttributeSet can return this collection as its parent.
            sets = HostObject.Create<AttributeSets>((name, args) =>
            {
                switch (name)
                {
                    case "get_Count": return list.Count;
                    // Integer indexes are one-based: 1 returns list[0]. A string index searches by
                    // name, and First throws if nothing matches.
                    case "get_Item": return args[0] is int i ? list[i - 1] : list.First(s => s.Name == (string)args[0]);
                    case "Add":
                        // The new set gets the owning list so its Delete can remove it from there.
                        var set = NewAttributeSet((string)args[0], list, sets);
                        list.Add(set);
                        return set;
                    case "get_Parent": return parent;
                    // NameIsUsed is an indexed property, so it returns an object whose get_Item
                    // answers for a given name.
                    case "get_NameIsUsed": return NameLookup(n => list.Any(s => s.Name == n));
                    // Enumerates a copy, so deleting sets inside a foreach does not make List
                    // throw for a modified collection.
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
                    // Same one-based and by-name lookup as for sets; a missing name makes First
                    // throw.
                    case "get_Item": return args[0] is int i ? attributes[i - 1] : attributes.First(a => a.Name == (string)args[0]);
                    case "Add":
                        // Add's arguments are name, value type and value, in that order.
                        var attribute = NewAttribute((string)args[0], (ValueTypeEnum)args[1], args[2], attributes);
                        attributes.Add(attribute);
                        return attribute;
                    case "get_NameIsUsed": return NameLookup(n => attributes.Any(a => a.Name == n));
                    case "get_Parent": return parent;
                    // Removes the set from the collection's list; its attributes go with it.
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
                    // Replaces the captured value, so a later get_Value returns what was set.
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
            // Ids start at 1 and rise by one with each started transaction.
            int nextId = 1;
            var transactions = HostObject.Create<TransactionManager>((name, args) =>
            {
                switch (name)
                {
                    case "get_CurrentTransaction": return null;
                    // StartTransaction's second argument is taken as the display name.
                    case "StartTransaction": return NewTransaction(nextId++, (string)args[1]);
                    default: throw new NotSupportedException(name);
                }
            });
            // Every member other than get_TransactionManager returns null here instead of
            // throwing.
            return HostObject.Create<InventorServerObject>((name, args) =>
                name == "get_TransactionManager" ? transactions : null);
        }

        /// <summary>
        /// A part document of the host with both attribute sets (where rules are stored) and
        /// model parameters.
        /// </summary>
        internal static PartDocument NewPart(string fullFileName, HostEvents events, params Parameter[] parameters)
        {
            Document doc = NewDocument(fullFileName, DocumentTypeEnum.kPartDocumentObject);
            var list = HostObject.Create<Inventor.Parameters>((name, args) =>
                name == "GetEnumerator" ? parameters.ToList().GetEnumerator() : throw new NotSupportedException(name));
            var definition = HostObject.Create<PartComponentDefinition>((name, args) =>
            {
                switch (name)
                {
                    case "get_Parameters": return list;
                    case "get_ModelStates": return null;
                    default: throw new NotSupportedException(name);
                }
            });
            // A parameter's reference key binds back to the parameter whose name it holds.
            var keys = HostObject.Create<ReferenceKeyManager>((name, args) =>
                name == "BindKeyToObject"
                    ? parameters.FirstOrDefault(p => p.Name == System.Text.Encoding.UTF8.GetString((byte[])args[0]))
                    : throw new NotSupportedException(name));
            return HostObject.Create<PartDocument>((name, args) =>
            {
                switch (name)
                {
                    case "get_ComponentDefinition": return definition;
                    case "get_ReferenceKeyManager": return keys;
                    case "get_PartEvents": return events.Source<PartEvents>();
                    case "get_DocumentEvents": return events.Source<DocumentEvents>();
                    default: return typeof(Document).GetInterfaces().Concat(new[] { typeof(Document) })
                        .Select(t => t.GetMethod(name)).First(m => m != null).Invoke(doc, args);
                }
            });
        }

        /// <summary>
        /// The desktop host: an application object with a transaction manager that knows its
        /// current transaction, and event sources whose handlers the test can raise.
        /// </summary>
        internal static Application NewDesktopApplication(HostEvents events)
        {
            int nextId = 1;
            // The one open transaction. StartTransaction replaces it, End or Abort clears it, and
            // get_CurrentTransaction throws while none is open.
            Transaction current = null;
            var transactions = HostObject.Create<TransactionManager>((name, args) =>
            {
                switch (name)
                {
                    case "get_CurrentTransaction": return current ?? throw new InvalidOperationException("no transaction");
                    case "StartTransaction":
                        int id = nextId++;
                        // Recorded so a test can learn the id of the transaction the add-in opened
                        // last.
                        events.LastTransactionId = id;
                        return current = HostObject.Create<Transaction>((n, a) =>
                        {
                            switch (n)
                            {
                                case "get_Id": return id;
                                // The inner lambda captures StartTransaction's arguments, so the
                                // second of them is the display name.
                                case "get_DisplayName": return (string)args[1];
                                case "End":
                                case "Abort": current = null; return null;
                                default: throw new NotSupportedException(n);
                            }
                        });
                    case "get_TransactionEvents": return events.Source<TransactionEvents>();
                    // Reports no undone transactions: Count is always 0.
                    case "get_UndoneTransactions": return HostObject.Create<Transactions>((n, a) => n == "get_Count" ? (object)0 : throw new NotSupportedException(n));
                    default: throw new NotSupportedException(name);
                }
            });
            // Silent operation and status bar text are kept in locals so a value that is set is
            // read back.
            bool silent = false;
            string statusBar = string.Empty;
            return HostObject.Create<Application>((name, args) =>
            {
                switch (name)
                {
                    case "get_TransactionManager": return transactions;
                    case "get_SilentOperation": return silent;
                    case "set_SilentOperation": silent = (bool)args[0]; return null;
                    case "get_IsCIPEnabled": return false;
                    case "get_StatusBarText": return statusBar;
                    case "set_StatusBarText": statusBar = (string)args[0]; return null;
                    case "get_ApplicationEvents": return events.Source<ApplicationEvents>();
                    case "get_ModelStateEvents": return events.Source<ModelStateEvents>();
                    case "get_ClientOperationEvents": return events.Source<ClientOperationEvents>();
                    case "get_ModelingEvents": return events.Source<ModelingEvents>();
                    case "get_AssemblyEvents": return events.Source<AssemblyEvents>();
                    case "get_DesignProjectManager": return null;
                    default: throw new NotSupportedException(name);
                }
            });
        }

        private static Transaction NewTransaction(int id, string displayName)
        {
            return HostObject.Create<Transaction>((name, args) =>
            {
                switch (name)
                {
                    case "get_Id": return id;
                    case "get_DisplayName": return displayName;
                    // A top-level transaction with no children; End, Abort and ParentTransaction
                    // all return null.
                    case "get_HasParentTransaction": return false;
                    case "get_ChildTransactions": return HostObject.Create<Transactions>((n, a) => n == "get_Count" ? (object)0 : throw new NotSupportedException(n));
                    case "End":
                    case "Abort":
                    case "get_ParentTransaction": return null;
                    default: throw new NotSupportedException(name);
                }
            });
        }
    }

    /// <summary>
    /// The host's event sources: the handlers the add-in connects, by event name, for the test
    /// to raise.
    /// </summary>
    internal sealed class HostEvents
    {
        /// <summary>
        /// Combined handlers keyed as handler type name, a dot and the event name, for example
        /// DrawingViewEventsSink_OnViewUpdateEventHandler.OnViewUpdate.
        /// </summary>
        private readonly Dictionary<string, Delegate> _handlers = new Dictionary<string, Delegate>();

        /// <summary>
        /// The id of the transaction the host started last.
        /// </summary>
        internal int LastTransactionId { get; set; }

        internal T Source<T>()
        {
            // For add_OnViewUpdate with a handler, the key takes the text after the first
            // underscore, "OnViewUpdate", behind the handler's type name.
            return HostObject.Create<T>((name, args) =>
            {
                // Keyed by the handler's type too, as two sources may have events of one name.
                string eventName = args.Length == 1 && args[0] is Delegate d
                    ? d.GetType().Name + "." + name.Substring(name.IndexOf('_') + 1) : name;
                // A missing key leaves handlers null. Delegate.Combine with null stores just the
                // new handler, and removing the last handler stores null.
                _handlers.TryGetValue(eventName, out Delegate handlers);
                if (name.StartsWith("add_"))
                    _handlers[eventName] = Delegate.Combine(handlers, (Delegate)args[0]);
                else if (name.StartsWith("remove_"))
                    _handlers[eventName] = Delegate.Remove(handlers, (Delegate)args[0]);
                else
                    throw new NotSupportedException(name);
                return null;
            });
        }

        internal T Handler<T>(string eventName) where T : class
        {
            // Returns null when the event was never subscribed or its last handler was removed.
            return _handlers.TryGetValue(typeof(T).Name + "." + eventName, out Delegate handler) ? handler as T : null;
        }
    }

    /// <summary>
    /// A host object of interface type T whose members are answered by a handler, by member name.
    /// </summary>
    internal sealed class HostObject : RealProxy, IRemotingTypeInfo
    {
        private readonly Type _type;
        private readonly Func<string, object[], object> _handler;
        /// <summary>
        /// The transparent proxy itself, kept so Equals can compare a call's argument with it.
        /// </summary>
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
            // Callers only ever hold the transparent proxy; each call on it arrives in Invoke as a
            // message.
            host._proxy = host.GetTransparentProxy();
            return (T)host._proxy;
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            // All arguments, so that a handler can set the ref and out ones.
            object[] args = call.Args;
            object result;
            switch (call.MethodName)
            {
                // Object members are answered here rather than by the handler: the hash is this
                // HostObject's identity hash, equality is reference identity with the proxy, and
                // ToString gives the interface name.
                case "GetHashCode": result = RuntimeHelpers.GetHashCode(this); break;
                case "Equals": result = ReferenceEquals(call.InArgs[0], _proxy); break;
                case "GetType": result = _type; break;
                case "ToString": result = _type.Name; break;
                default: result = _handler(call.MethodName, args); break;
            }
            // Returning args as out arguments copies any ref or out values the handler set back to
            // the caller.
            return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
        }

        public string TypeName { get; set; }

        public bool CanCastTo(Type fromType, object o)
        {
            // The proxy casts to any type the proxied interface is assignable to, including the
            // interfaces it extends.
            return fromType.IsAssignableFrom(_type);
        }
    }
}
