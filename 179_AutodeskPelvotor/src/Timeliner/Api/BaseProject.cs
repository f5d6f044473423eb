/*
 * Abstract project that holds the provider given to its constructor; subclasses implement project
 * selection by identification string and activity retrieval for a field list, and expose the
 * activities, their count and the fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Timeliner.Api
{
    public abstract class BaseProject
    {
        BaseProjectProvider m_provider;

        public BaseProject(BaseProjectProvider provider)
        { m_provider = provider;  }
        
        public BaseProjectProvider Provider { get { return m_provider; } }
        
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract Boolean SelectProject(String identificationString);
        /// <summary>
        /// Both methods return a bool marshalled as one byte.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract Boolean RetrieveActivities(List<BaseProjectField> fields);


        public abstract List<BaseProjectField> ProjectFields { get; }
        public abstract String IndentificationString { get; }
        public abstract int ActivityCount { get; }
        public abstract List<BaseProjectActivity> Activities { get; }
    }
}
