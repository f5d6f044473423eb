/*
 * Carries the data for one invocation of a web service method. The identity, method name and
 * parameters are fixed when the object is built. The return value and exception can be set
 * afterwards, and the internal members hold a pre-invoke exception and the previous session.
 */
using System;
using System.ComponentModel;

namespace Autodesk.Connectivity.WebServices
{
    public sealed class WebServiceInvokeEventArgs : EventArgs
    {
        private readonly Guid m_guid;
        public Guid Guid { get { return m_guid; } }
        
        private readonly string m_methodName;
        public string MethodName { get { return m_methodName; } }

        /// <summary>
        /// The array is stored and returned as the same reference, so changes made to its elements
        /// are seen by every holder of these args.
        /// </summary>
        private readonly object[] m_parameters;
        public Object[] Parameters { get { return m_parameters; } }

        public Object[] ReturnValue { get; set; }
        
        public Exception Exception { get; set; }
       
        internal Exception PreInvokeException { get; set; }
        
        internal Session PreviousSessionInvokeValue { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public WebServiceInvokeEventArgs(string methodName, Object[] parameters)
            : base()
        {
            // Each instance gets a new Guid, which tells apart two calls to the same method with
            // the same parameters.
            m_guid = Guid.NewGuid();
            m_methodName = methodName;
            m_parameters = parameters;
        }
    }
}
