// Stands in for the memory of the map platform's native MdfModel library (the C++ object model of
// map, layer and style definitions). Every native object is a small block of unmanaged memory; its
// fields live in a plain managed table keyed by the block's address, so what is stored is what is
// read back, and a pointer cast between "base" and "derived" structs names the same object.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MdfModel
{
    public static unsafe partial class Native
    {
        private sealed class Node
        {
            public string Kind;
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
            public readonly Dictionary<string, IntPtr> CStrings = new Dictionary<string, IntPtr>();
        }

        private static readonly Dictionary<IntPtr, Node> nodes = new Dictionary<IntPtr, Node>();

        /// <summary>Allocates a native object of kind T (the C++ operator new).</summary>
        public static T* New<T>() where T : unmanaged
        {
            IntPtr p = Marshal.AllocHGlobal(IntPtr.Size);
            lock (nodes)
                nodes[p] = new Node { Kind = typeof(T).Name };
            return (T*)p;
        }

        /// <summary>Whether p is a live native object made as a T (the C++ dynamic_cast).</summary>
        public static bool Is<T>(void* p) where T : unmanaged
        {
            return p != null && Find(p).Kind == typeof(T).Name;
        }

        /// <summary>Frees a native object (the C++ operator delete).</summary>
        public static void Delete(void* p)
        {
            if (p == null)
                return;
            Node n = Find(p);
            foreach (IntPtr s in n.CStrings.Values)
                Marshal.FreeHGlobal(s);
            lock (nodes)
                nodes.Remove((IntPtr)p);
            Marshal.FreeHGlobal((IntPtr)p);
        }

        internal static void* Addr<T>(ref T t) where T : unmanaged
        {
            fixed (T* p = &t)
                return p;
        }

        private static Node Find(void* p)
        {
            lock (nodes)
            {
                Node n;
                if (p == null || !nodes.TryGetValue((IntPtr)p, out n))
                    throw new AccessViolationException("Not a live MdfModel object.");
                return n;
            }
        }

        internal static T Get<T>(void* p, string key, T dflt = default(T))
        {
            object v;
            return Find(p).Values.TryGetValue(key, out v) ? (T)v : dflt;
        }

        internal static void Set(void* p, string key, object v)
        {
            Find(p).Values[key] = v;
        }

        /// <summary>The field as a null-terminated wide string that stays valid until the field changes.</summary>
        internal static char* GetStr(void* p, string key)
        {
            Node n = Find(p);
            IntPtr s;
            if (!n.CStrings.TryGetValue(key, out s))
            {
                object v;
                n.Values.TryGetValue(key, out v);
                s = Marshal.StringToHGlobalUni((string)v ?? "");
                n.CStrings[key] = s;
            }
            return (char*)s;
        }

        internal static void SetStr(void* p, string key, char* s)
        {
            Store(Find(p), key, s == null ? null : new string(s));
        }

        /// <summary>Stores a field, dropping the wide string handed out for its old value.</summary>
        private static void Store(Node n, string key, object v)
        {
            IntPtr old;
            if (n.CStrings.TryGetValue(key, out old))
            {
                n.CStrings.Remove(key);
                Marshal.FreeHGlobal(old);
            }
            n.Values[key] = v;
        }

        /// <summary>A member object that the native object holds by value: made with its owner.</summary>
        internal static T* Member<T>(void* p, string key) where T : unmanaged
        {
            IntPtr m = Get<IntPtr>(p, key);
            if (m == IntPtr.Zero)
            {
                m = (IntPtr)New<T>();
                Set(p, key, m);
            }
            return (T*)m;
        }

        /// <summary>Copies every field of src into dst (a C++ copy assignment).</summary>
        internal static void CopyFields(void* dst, void* src)
        {
            Node d = Find(dst), s = Find(src);
            foreach (KeyValuePair<string, object> kv in s.Values)
                if (!(kv.Value is IntPtr))
                    Store(d, kv.Key, kv.Value);
        }

        internal static List<IntPtr> Items(void* collection)
        {
            List<IntPtr> items = Get<List<IntPtr>>(collection, "Items");
            if (items == null)
                Set(collection, "Items", items = new List<IntPtr>());
            return items;
        }
    }
}
