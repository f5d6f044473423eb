/*
 * Carries the arguments of an import request to a command handler: a list of file paths, the
 * document element they target, a paste style and a folder flag. The constructor stores the
 * references as given, and read-only properties expose them. The list is not copied, so later
 * changes to the caller's list show through FileList.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class ImportFileContext: CmdContext
    {
        private IList<string> mFileList;
        private IDocumentElement mTargetElement;
        private PasteStyle mAddStyle;
        private bool mInFolder;
        public ImportFileContext(IList<string> fileList, IDocumentElement targetElement, PasteStyle addStyle, bool inFolder)
        {
            mFileList = fileList;
            mTargetElement = targetElement;
            mAddStyle = addStyle;
            mInFolder = inFolder;
        }

        public IList<string> FileList
        {
            get
            {
                return mFileList;
            }
        }
        public IDocumentElement TargetElement
        {
            get
            {
                return mTargetElement;
            }
        }
        public PasteStyle AddStyle
        {
            get
            {
                return mAddStyle;
            }
        }
        public bool InFolder
        {
            get
            {
                return mInFolder;
            }
        }
    }
}
