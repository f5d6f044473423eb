// Stand-in for the map platform's (OSGeo.MisaLor) disposable base and collection: plain managed
// objects, no native handle.
using System;
using System.Collections.Generic;

namespace OSGeo.MisaLor
{
    public partial class MgDisposable : IDisposable
    {
        public bool IsDisposed { get; private set; }

        public virtual void Dispose()
        {
            IsDisposed = true;
        }
    }

    public partial class MgDisposableCollection : MgDisposable
    {
        private readonly List<MgDisposable> items = new List<MgDisposable>();

        public void Add(MgDisposable item)
        {
            items.Add(item);
        }

        public int GetCount()
        {
            return items.Count;
        }

        public MgDisposable GetItem(int index)
        {
            return items[index];
        }
    }
}
