using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.Common.Events.Documents
{
    /// <summary>
    /// Reports section renames, together with whether they came from a copy-and-paste operation.
    /// </summary>
    public class SectionNamesChangedEventArgs : DocumentEventArgs
    {
        private IDictionary<string, string> mChangedSectionsNameDic = null;
        private bool mIsCopyPaste;

        /// <summary>
        /// Initializes a new instance of the SectionNamesChangedEventArgs.
        /// </summary>
        /// <param name="changedSectionsNameDic">The changed section names.</param>
        /// <param name="isCopyPaste">Whether the names changed by copy and paste.</param>
        /// <param name="processor">Provide the DocumentManager as event triggers.</param>
        public SectionNamesChangedEventArgs(IDictionary<string, string> changedSectionsNameDic, 
            bool isCopyPaste, IDocumentManager processor)
            : base(processor)
		{
            // The dictionary is kept by reference, so handlers see the same instance the raiser
            // passed in.
            mChangedSectionsNameDic = changedSectionsNameDic;
            mIsCopyPaste = isCopyPaste;
        }

        public IDictionary<string, string> ChangedSectionsName
        {
            get { return mChangedSectionsNameDic; }
        }

        public bool IsCopyPaste
        {
            get { return mIsCopyPaste; }
        }

    }//SectionNamesChangedEventArgs
}
