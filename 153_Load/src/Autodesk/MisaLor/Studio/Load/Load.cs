/*
 * Models drawing files for loading: a file component pairs a file name with a collection of layer
 * components, and each layer component pairs a layer name with a changeable selected flag. Both
 * collections derive from ArrayList and override its main mutators to throw NotSupportedException
 * while a private readOnly flag is set. Their public Internal methods clear the flag, call the
 * overridden mutator and set the flag again, so after the first Internal call only those methods
 * can change the list. Error records and event arguments carry load failures, a task description,
 * an error list and a cancel request between the loader and its handlers.
 */
using System;
using System.Collections;

namespace Autodesk.MisaLor.Studio.Load
{
    /// <summary>
    /// A layer entry whose name is fixed at construction while its selection state can be changed
    /// later.
    /// </summary>
    public class DwgLayerComponent : IDisposable
    {
        #region Private Member Variables
        private string m_layerName;
        private bool m_selected;
        #endregion

        #region Constructor Declaration
        public DwgLayerComponent(string layername, bool selected)
        {
            // The name is stored as given, so a null layername makes LayerName return null.
            this.m_layerName = layername;
            this.m_selected = selected;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// The disposing branch is empty, so Dispose has no effect beyond suppressing finalization;
        /// a derived class can override this method to release its own resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
            }
        }

        /// <summary>
        /// Calls Dispose(true) and then GC.SuppressFinalize, so no finalizer runs for this instance
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Properties
        public string LayerName
        {
            get
            {
                return m_layerName;
            }
        }
        #endregion

        #region Accessors
        /// <summary>
        /// Unlike LayerName, this has an unguarded setter, so the selection can be toggled even
        /// when the owning collection is read-only, because the guard covers only the list and not
        /// its elements.
        /// </summary>
        public bool Selected
        {
            get
            {
                return m_selected;
            }
            set
            {
                m_selected = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// A new instance starts with readOnly false and can be edited freely until the first Internal
    /// call. Reads such as Count, the indexer getter and Capacity getter are never blocked, and
    /// ArrayList members not overridden here, such as Sort and Reverse, are not blocked either.
    /// </summary>
    public class DwgLayerComponentCollection : ArrayList
    {
        /// <summary>
        /// Defaults to false; only the Internal methods set it, and after each of them it is left
        /// true.
        /// </summary>
        private bool readOnly;

        /// <summary>
        /// Returns the index from Add, for example 0 for the first item and 1 for the second. If
        /// Add throws, the line that sets the flag back is not reached, so the list stays writable.
        /// </summary>
        public int AddInternal(object value)
        {
            this.readOnly = false;
            int ret = Add(value);
            this.readOnly = true;
            return ret;
        }

        /// <summary>
        /// The items of c are appended in their enumeration order; a null c makes AddRange throw,
        /// which leaves the flag false.
        /// </summary>
        public void AddRangeInternal(ICollection c)
        {
            this.readOnly = false;
            AddRange(c);
            this.readOnly = true;
        }

        /// <summary>
        /// ArrayList.Remove drops only the first item equal to obj and does nothing if none
        /// matches. DwgLayerComponent does not override Equals, so a layer is matched by reference
        /// and not by name.
        /// </summary>
        public void RemoveInternal(object obj)
        {
            this.readOnly = false;
            Remove(obj);
            this.readOnly = true;
        }

        /// <summary>
        /// Empties the list but leaves Capacity unchanged, and the list is read-only again
        /// afterwards.
        /// </summary>
        public void ClearInternal()
        {
            this.readOnly = false;
            Clear();
            this.readOnly = true;
        }

        /// <summary>
        /// Each override below follows the same check: throw while readOnly is true, otherwise
        /// defer to ArrayList. For example, after AddInternal(a), a direct Add(b) throws and
        /// AddInternal(b) returns 1.
        /// </summary>
        public override int Add(object value)
        {
            if (readOnly)
            {
                throw new NotSupportedException();
            }
            return base.Add(value);
        }

        public override void AddRange(ICollection c)
        {
            if (readOnly)
            {
                throw new NotSupportedException();
            }
            base.AddRange(c);
        }

        public override void Remove(object value)
        {
            if (readOnly)
            {
                throw new NotSupportedException();
            }
            base.Remove(value);
        }

        public override void Clear()
        {
            if (readOnly)
            {
                throw new NotSupportedException();
            }
            base.Clear();
        }

        public override void Insert(int index, object value)
        {
            if (readOnly)
            {
                throw new NotSupportedException();
            }
            base.Insert(index, value);
        }

        public override void InsertRange(int index, ICollection c)
        {
            if (readOnly)
            {
                throw new NotSupportedException();
            }
            base.InsertRange(index, c);
        }

        /// <summary>
        /// Reports the flag, so it is false for a new collection and true after any Internal call
        /// has completed.
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                return readOnly;
            }
        }

        public override void RemoveAt(int index)
        {
            if (readOnly)
            {
                throw new NotSupportedException();
            }
            base.RemoveAt(index);
        }

        public override void RemoveRange(int index, int count)
        {
            if (readOnly)
            {
                throw new NotSupportedException();
            }
            base.RemoveRange(index, count);
        }

        public override void SetRange(int index, ICollection c)
        {
            if (readOnly)
            {
                throw new NotSupportedException();
            }
            base.SetRange(index, c);
        }

        /// <summary>
        /// Reading by index is always allowed, but replacing an element is blocked while read-only.
        /// </summary>
        public override object this[int index]
        {
            get
            {
                return base[index];
            }
            set
            {
                if (readOnly)
                {
                    throw new NotSupportedException();
                }
                base[index] = value;
            }
        }

        /// <summary>
        /// Setting Capacity is guarded because ArrayList reallocates its backing store when the
        /// capacity changes; reading it is not guarded.
        /// </summary>
        public override int Capacity
        {
            get
            {
                return base.Capacity;
            }
            set
            {
                if (readOnly)
                {
                    throw new NotSupportedException();
                }
                base.Capacity = value;
            }
        }
    }

    /// <summary>
    /// Holds the name of one drawing file together with its layer list.
    /// </summary>
    public class DwgFileComponent : IDisposable
    {
        #region Private Member Variables
        private string m_fileName;
        private DwgLayerComponentCollection m_layers;
        #endregion

        #region Constructor Declaration
        public DwgFileComponent(string filename, DwgLayerComponentCollection layers)
        {
            this.m_fileName = filename;
            // The collection is stored by reference and not copied, so changes made through the
            // caller's reference or through Layers affect the same list.
            this.m_layers = layers;
        }
        #endregion

        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Properties
        public string FileName
        {
            get
            {
                return m_fileName;
            }
        }

        /// <summary>
        /// Returns the stored instance, so callers can still edit it through the public Internal
        /// methods even when direct edits are blocked.
        /// </summary>
        public DwgLayerComponentCollection Layers
        {
            get
            {
                return m_layers;
            }
        }
        #endregion
    }

    /// <summary>
    /// Repeats the read-only pattern of the layer collection for file entries. No element type is
    /// checked, so any object, including null, can be added.
    /// </summary>
    public class DwgFileComponentCollection : ArrayList
    {
        private bool readOnly;

        public int AddInternal(object value)
        {
            this.readOnly = false;
            int ret = Add(value);
            this.readOnly = true;
            return ret;
        }

        public void AddRangeInternal(ICollection c)
        {
            this.readOnly = false;
            AddRange(c);
            this.readOnly = true;
        }

        public void RemoveInternal(object obj)
        {
            this.readOnly = false;
            Remove(obj);
            this.readOnly = true;
        }

        public void ClearInternal()
        {
            this.readOnly = false;
            Clear();
            this.readOnly = true;
        }

        public override int Add(object value)
        {
            if (readOnly)
            {
                throw new NotSupportedException();
            }
            return base.Add(value);
        }

        public override void AddRange(ICollection c)
        {
            if (readOnly)
            {
                throw new NotSupportedException();
            }
            base.AddRange(c);
        }

        public override void Remove(object value)
        {
            if (readOnly)
            {
                throw new NotSupportedException();
            }
            base.Remove(value);
        }

        public override void Clear()
        {
            if (readOnly)
            {
                throw new NotSupportedException();
            }
            base.Clear();
        }

        public override void Insert(int index, object value)
        {
            if (readOnly)
            {
                throw new NotSupportedException();
            }
            base.Insert(index, value);
        }

        public override void InsertRange(int index, ICollection c)
        {
            if (readOnly)
            {
                throw new NotSupportedException();
            }
            base.InsertRange(index, c);
        }

        public override bool IsReadOnly
        {
            get
            {
                return readOnly;
            }
        }

        public override void RemoveAt(int index)
        {
            if (readOnly)
            {
                throw new NotSupportedException();
            }
            base.RemoveAt(index);
        }

        public override void RemoveRange(int index, int count)
        {
            if (readOnly)
            {
                throw new NotSupportedException();
            }
            base.RemoveRange(index, count);
        }

        public override void SetRange(int index, ICollection c)
        {
            if (readOnly)
            {
                throw new NotSupportedException();
            }
            base.SetRange(index, c);
        }

        public override object this[int index]
        {
            get
            {
                return base[index];
            }
            set
            {
                if (readOnly)
                {
                    throw new NotSupportedException();
                }
                base[index] = value;
            }
        }

        public override int Capacity
        {
            get
            {
                return base.Capacity;
            }
            set
            {
                if (readOnly)
                {
                    throw new NotSupportedException();
                }
                base.Capacity = value;
            }
        }
    }

    #region Error Classes
    /// <summary>
    /// Wraps a message string so that readers get an empty string instead of null.
    /// </summary>
    public class InternalDetails
    {
        private string m_message;

        public InternalDetails(string message)
        {
            m_message = message;
        }

        public string Message
        {
            get
            {
                if (m_message == null)
                {
                    return string.Empty;
                }
                return m_message;
            }
        }
    }

    /// <summary>
    /// One load failure, made of an error type, an error code, related data and a details message.
    /// </summary>
    public class DwgLoadError
    {
        private ErrorTypes m_type;
        private ErrorCodes m_code;
        private string m_data;
        private InternalDetails m_details;

        // exception constructor
        public DwgLoadError(ErrorTypes errType, ErrorCodes code, string data, Exception e)
        {
            // Built as the full exception type name, a colon and the message, for example
            // "System.IO.IOException: Access denied". A null e throws NullReferenceException when
            // GetType is called on it.
            string errMessage = null;
            m_type = errType;
            m_code = code;
            m_data = data;
            errMessage = e.GetType().ToString() + ": " + e.Message;
            m_details = new InternalDetails(errMessage);
        }

        // detail message constructor
        public DwgLoadError(ErrorTypes type, ErrorCodes code, string data, string messageDetail)
        {
            // A null messageDetail is allowed, because ErrorDetails.Message then returns an empty
            // string.
            m_type = type;
            m_code = code;
            m_data = data;
            m_details = new InternalDetails(messageDetail);
        }

        public ErrorTypes ErrorType
        {
            get
            {
                return m_type;
            }
        }

        public ErrorCodes ErrorCode
        {
            get
            {
                return m_code;
            }
        }

        /// <summary>
        /// A null m_data is returned as an empty string, so callers do not need a null check.
        /// </summary>
        public string ErrorData
        {
            get
            {
                if (m_data == null)
                {
                    return string.Empty;
                }
                return m_data;
            }
        }

        /// <summary>
        /// Always non-null, because both constructors create a details object.
        /// </summary>
        public InternalDetails ErrorDetails
        {
            get
            {
                return m_details;
            }
        }
    }

    /// <summary>
    /// Carries the current task and its description to event handlers, with an error list they can
    /// read or extend and a cancel request they can raise.
    /// </summary>
    public class DwgLoadEventArgs : EventArgs
    {
        private Tasks task;
        private string description;
        private bool cancel;
        private ArrayList errors;

        /// <summary>
        /// The errors list is kept by reference, so entries added by a handler are visible to
        /// whoever passed the list in. A null list is stored unchanged.
        /// </summary>
        public DwgLoadEventArgs(Tasks task, string description, ArrayList errors)
        {
            this.task = task;
            this.description = description;
            this.cancel = false;
            this.errors = errors;
        }

        /// <summary>
        /// Creates its own empty list, so Errors is never null when this constructor is used.
        /// </summary>
        public DwgLoadEventArgs(Tasks task, string description)
        {
            this.task = task;
            this.description = description;
            this.cancel = false;
            this.errors = new ArrayList();
        }

        public Tasks Task
        {
            get
            {
                return task;
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
        }

        public ArrayList Errors
        {
            get
            {
                return this.errors;
            }
        }

        /// <summary>
        /// Cancelling cannot be undone: no member sets the flag back to false, so every later
        /// Cancelled call returns true.
        /// </summary>
        public void Cancel()
        {
            this.cancel = true;
        }

        /// <summary>
        /// Returns whether any handler has called Cancel on this instance.
        /// </summary>
        public bool Cancelled()
        {
            return this.cancel;
        }
    }
    #endregion
}
