/*
 * Defines the XML shape that the working folder manager reads and writes: a WorkingFolders root
 * holding one Folder element per mapping. Each mapping pairs a vault path (VirtualPath) with a
 * local folder (PhysicalPath). XmlSerializer builds it through the parameterless constructors and
 * then fills the public properties.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection.Implementation
{
    /// <summary>
    /// Container and serializer for Working Folders data.
    /// Do not use.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    [XmlRoot("WorkingFolders",
     Namespace = "http://schemas.autodesk.com/msd/plm/WorkingFolders/2004-08-09")]
    public class WorkingFoldersSerializer
    {
        public class WorkingFolder
        {
            string m_virtualPath = string.Empty;
            string m_physicalPath = string.Empty;

            /// <summary>
            /// XmlSerializer needs this constructor to create each Folder before it sets the
            /// properties; a property missing from the XML stays an empty string.
            /// </summary>
            public WorkingFolder()
            {
            }

            /// <summary>
            /// Used when saving: the manager passes each dictionary key as the vault path and its
            /// value as the local folder.
            /// </summary>
            public WorkingFolder(string virtualPath, string physicalPath)
            {
                m_virtualPath = virtualPath;
                m_physicalPath = physicalPath;
            }

            public string VirtualPath
            {
                get
                {
                    return m_virtualPath;
                }

                set
                {
                    m_virtualPath = value;
                }
            }

            public string PhysicalPath
            {
                get
                {
                    return m_physicalPath;
                }

                set
                {
                    m_physicalPath = value;
                }
            }
        }

        //required container for all the working folder folders 
        List<WorkingFolder> m_wfList = new List<WorkingFolder>();
        public WorkingFoldersSerializer()
        {
        }

        /// <summary>
        /// Each list item is written as a repeated Folder element directly under the root, with no
        /// wrapping list element.
        /// </summary>
        [XmlElement("Folder", typeof(WorkingFolder))]
        public List<WorkingFolder> Folders
        {
            get
            {
                return m_wfList;
            }

            set
            {
                m_wfList = value;
            }
        }
    }
}
