using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Data;

using JetBrains.Annotations;


namespace Autodesk.Map.IM.Update
{
    /// <summary>
    /// The event arguments of the <see cref="DataUpdatePlugInBase.LoadingXmlBasedUpdatePlugIns"/> event.
    /// </summary>
    public class LoadingXmlBasedUpdatePlugInsEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LoadingXmlBasedUpdatePlugInsEventArgs"/> class.
        /// </summary>
        /// <param name="connection">The <see cref="TBConnection"/> to the database determining the version.</param>
        public LoadingXmlBasedUpdatePlugInsEventArgs([CanBeNull] TBConnection connection)
        {
            // A null connection is accepted, so handlers must check Connection before using it.
            Connection = connection;
            // The list starts empty and is never replaced; handlers add their genx file names to
            // this same instance rather than assigning a new list.
            ThirdPartyGenxFileNames = new List<string>();
        }


        /// <summary>
        /// Gets the <see cref="TBConnection"/> in consideration.
        /// </summary>
        /// <value>The <see cref="TBConnection"/>.</value>
        [CanBeNull]
        public TBConnection Connection { get; private set; }

        /// <summary>
        /// Gets the third party genx filenames. Manipulate this variable in callbacks to this event.
        /// </summary>
        /// <value>The third party genx filenames.</value>
        [NotNull]
        public List<string> ThirdPartyGenxFileNames { get; private set; }
    }
}
